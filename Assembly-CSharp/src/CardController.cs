/*
 * Drives one card tile in a deck list. The InitCard overloads fill it as a greyed, unowned
 * catalogue entry for a captain, ship, crew or dice card, and SetMyCard or the SetMyDeck overloads
 * then overwrite it with an owned item found in the player's server data. Tile clicks are routed
 * to the DeckController, and SetFocusOn and SetFocusOff create and unload a select panel whose
 * Info and Use buttons call back into this tile. All depth methods share one scheme on the cached
 * widgets: depth modulo 100 is the base, plus 100 while focused or 300 while in use. Awake must
 * run first, since it fills that widget cache.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;

public partial class CardController : MonoBehaviour
{
	/// <summary>
	/// my marks a tile filled by SetMyDeck, list one filled by InitCard; SetFocusOn picks its panel
	/// and whether to scroll from this value.
	/// </summary>
	public enum CATEGORY
	{
		my,
		list,
	};

	// common 
	public long sid;
	/// <summary>
	/// Table id of the card (cidx, or idx for dice); skill icons, card counts, the new badge, the
	/// detail page and the use handler are all keyed on it.
	/// </summary>
	public int index;
	public int level;
	public int hp;
	public int gold;
	/// <summary>
	/// Set only by the crew InitCard, from the catalogue row, and compared with the player's rank
	/// bbid to choose the lock or unlock hint.
	/// </summary>
	public int bbid;
	public int grade;
	public int health;
	public CATEGORY category;
	public string type;
	public bool isMyCard;
	public bool isMyDeck;
	/// <summary>
	/// Copied from the deck slot's idx by SetMyDeck; list tiles never set it.
	/// </summary>
	public int seq;
	/// <summary>
	/// The select panel created by SetFocusOn; while it is non-null SetUseOff leaves the depths
	/// alone.
	/// </summary>
	public GameObject goFocus;
	/// <summary>
	/// Cached in Awake, including inactive children, so later depth shifts also reach widgets that
	/// are hidden at the time.
	/// </summary>
	private UIWidget[] widgets;
	private Transform tran;
	/// <summary>
	/// Upper and lower scroll limits for the list ancestor, recomputed on every SetFocusOn of a
	/// list tile.
	/// </summary>
	public float fHeight;
	public float fMinHeight;

	public void Awake()
	{
		isMyDeck = false;
		widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
		tran = transform;
	}

	// captain
	public void InitCard(CaptainCardDesc _card, DeckController dc)
	{
		// The level-1 stat row supplies the HP label; if it is missing the method logs and returns
		// before touching the tile or setting any field.
		CaptainCardLevelStatDesc mycard = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.clv == 1);
		if (mycard == null)
		{
			Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
			return;
		}

		// set
		Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = mycard.maxhp.ToString();
		// Unowned look: grayscale plus a 137/255 tint; SetMyCard and SetMyDeckDice undo both with
		// GrayScale(false) and white.
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1);

		// Skill icons, HP and level stay hidden on unowned tiles, while SetIconSkill below still
		// fills the hidden icon sprites.
		Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(false);
		Util.FindChildRecursive(gameObject, "Label_HP").SetActive(false);
		Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(false);
		Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0;

		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";
		Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

		SetIconSkill(mycard.cidx);

		// set
		sid = -1;
		index = _card.cidx;
		level = 1;
		category = CATEGORY.list;
		type = "captain";
		isMyCard = false;
		isMyDeck = false;

		// set event
		EventDelegate ed = new EventDelegate(dc, "OnClickDeckListCard");
		ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
		Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);

		UISprite spFrame = Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>();
		spFrame.spriteName = "Frame_Character00";

		Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
	}

	// ship
	public void InitCard(ShipCardDesc _card, DeckController dc)
	{
		// The ship table's level column is lv, not clv; the row's cidx feeds SetIconSkill.
		ShipCardLevelStatDesc mycard = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.lv == 1);
		if (mycard == null)
		{
			Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
			return;
		}

		// set
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1);

		Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0;

		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";
		Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

		SetIconSkill(mycard.cidx);

		// set
		sid = -1;
		index = _card.cidx;
		level = 1;
		category = CATEGORY.list;
		type = "ship";
		isMyCard = false;
		isMyDeck = false;

		// set event
		EventDelegate ed = new EventDelegate(dc, "OnClickDeckListCard");
		ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
		Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);

		Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
	}

	// dice
	public void InitCard(MoveDiceDesc _card, DeckController dc)
	{
		// Dice have no stat row, so the icon comes straight from the description and nothing can
		// abort the setup.
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1);

		// set
		sid = -1;
		index = _card.idx;
		level = 1;
		category = CATEGORY.list;
		type = "dice";
		isMyCard = false;
		isMyDeck = false;

		// Runs after index is assigned, and shows option icons when the player owns this dice even
		// on an unowned-style tile.
		SetIconSkill_Dice(index);

		// set event
		EventDelegate ed = new EventDelegate(dc, "OnClickDeckListCard");
		ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
		Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);

		Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
	}

	// crew
	public void InitCard(CrewCardDesc _card, DeckController dc)
	{
		// Two lookups: the catalogue row for bb_id and the level-1 stat row for HP; only the stat
		// row is checked before use.
		CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _card.cidx);
		CrewCardLevelStatDesc mycard = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _card.cidx && p.clv == 1);
		if (mycard == null)
		{
			Debug.LogError("테이블에 꼭 있어야 하는 데이터가 없습니다.");
			return;
		}

		// set
		Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = mycard.maxhp.ToString();
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = _card.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(true);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1);

		Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(false);
		Util.FindChildRecursive(gameObject, "Label_HP").SetActive(false);
		Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(false);
		Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = 0;

		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = "0/0";
		Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);

		SetIconSkill(mycard.cidx);

		// set
		sid = -1;
		index = _card.cidx;
		level = 1;
		category = CATEGORY.list;
		type = "crew";
		isMyCard = false;
		isMyDeck = false;

		UISprite spFrame = Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>();
		Color framecol = Color.white;
		string sFrame = "Frame_Character00";
		string sFrame2 = "Frame_Character01";
		// Grades 1 to 4 choose the frame sprite; any other grade keeps Frame_Character00.
		switch (_card.grade)
		{
            case 1:
			framecol = ConfigData.Color_Grade1Dis;
			sFrame = "Frame_Character00";
			break;
		case 2:
			framecol = ConfigData.Color_Grade2Dis;
			sFrame = "Frame_Character02";
			break;
		case 3:
			framecol = ConfigData.Color_Grade3Dis;
			sFrame = "Frame_Character03";
			break;
		case 4:
			framecol = ConfigData.Color_Grade4Dis;
			sFrame = "Frame_Character00_4star";
			sFrame2 = "Frame_Character01_4star";
			break;
		default:
			sFrame = "Frame_Character00";
			break;
		}
		spFrame.spriteName = sFrame;

		// set event
		EventDelegate ed = new EventDelegate(dc, "OnClickDeckListCard");
		ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
		Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);

		// Crew tiles swap the progress bar for the NotFound block, which holds the lock and unlock
		// hints.
		Util.FindChildRecursive(gameObject, "Progress Bar").SetActive(false);

		Transform trNotFound = Util.FindChildRecursive(gameObject, "NotFound").transform;
		trNotFound.gameObject.SetActive(true);

		bbid = card.bb_id;
		// Example: card bbid 5 against player bbid 3 shows only the lock label (child 0); with
		// player bbid 5 or more, children 1 and 2 show instead, and child 1 gets the unlock
		// caption.
		if (bbid > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid)
		{
			trNotFound.GetChild(0).gameObject.SetActive(true);
			trNotFound.GetChild(1).gameObject.SetActive(false);
			trNotFound.GetChild(2).gameObject.SetActive(false);
			trNotFound.GetChild(0).GetComponent<UILabel>().text = string.Format(Util.GetCaption("deck_lock_crew"), bbid);
		}
		else
		{
			trNotFound.GetChild(0).gameObject.SetActive(false);
			trNotFound.GetChild(1).gameObject.SetActive(true);
			trNotFound.GetChild(2).gameObject.SetActive(true);
			trNotFound.GetChild(1).GetComponent<UILabel>().text = string.Format(Util.GetCaption("deck_unlock_crew"), bbid);
		}

		grade = _card.grade;
		hp = mycard.maxhp;

		Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
	}

	// common

	void SetIconSkill(int _cidx)
	{
		// 0. 스킬 id 검색
		int skill_id = Util.GetCardCurSkill_ID(_cidx);
		// The skill id comes from the card's current skill, and effect rows are then gathered by
		// that id from the captain, ship and crew effect tables.
		List<CardSkillEffectDesc> captainEffects, shipEffects, crewEffects;
		List<CardSkillEffectDesc> effects = null;
		// A result of -1 falls back to the level-1 skill id; both branches then run the same three
		// searches.
		if (skill_id == -1)
		{
			skill_id = Util.GetCardLv1Skill_ID(_cidx);
			captainEffects = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			shipEffects = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			crewEffects = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		}
		else
		{
			captainEffects = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			shipEffects = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
			crewEffects = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		}
		// Each non-empty result replaces the previous one, so crew rows win over ship rows and
		// ship rows over captain rows; if all three are empty the icons keep their old sprites.
		if (captainEffects.Count > 0)
		{
			effects = captainEffects;
		}
		if (shipEffects.Count > 0)
		{
			effects = shipEffects;
		}
		if (crewEffects.Count > 0)
		{
			effects = crewEffects;
		}
		if (effects == null)
		{
			return;
		}

		// 1. 스킬 리스트 검색
		Transform trSkillIcon = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
		if (trSkillIcon == null)
		{
			return;
		}
		// Every slot is reset to "-" first, so slots beyond the effect count show that
		// placeholder.
		for (int i = 0; i < trSkillIcon.childCount; i++)
		{
			trSkillIcon.GetChild(i).GetComponent<UISprite>().spriteName = "-";
		}
		int j = 0;
		foreach (CardSkillEffectDesc _item in effects)
		{
			// Extra effects pile onto the last slot: with 3 slots and 5 effects, effects 3, 4 and
			// 5 all go to slot 2 and the fifth stays visible.
			if (j > trSkillIcon.childCount - 1)
			{
				j = trSkillIcon.childCount - 1;
			}
			trSkillIcon.GetChild(j).GetComponent<UISprite>().spriteName = _item.icon1;
			j++;
		}
	}
	void SetIconSkill_Dice(int _idx)
	{
		// Uses the first two children of Skill_Icon as the base and added option slots.
		Transform trSkillIcon = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
		DiceItem my_dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.ID == _idx);

		// 옵션이 없음. (업뎃된 기본 주사위)
		if (my_dice == null)
		{
			// Without an owned dice, slot 0 shows the table's base option icon and slot 1 a fixed
			// placeholder icon.
			MoveDiceDesc diceDesc = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _idx);
			OptCaptionDesc dice_opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == diceDesc.base_opt);
			trSkillIcon.GetChild(0).GetComponent<UISprite>().spriteName = dice_opt.opt_icon_mini;
			trSkillIcon.GetChild(1).GetComponent<UISprite>().spriteName = "Icon_Skill_Dice_before";
		}
		// 옵션이 있음.
		else
		{
			// An owned dice shows only the first base and the first added option; an empty list
			// leaves its slot at "-".
			trSkillIcon.GetChild(0).GetComponent<UISprite>().spriteName = "-";
			trSkillIcon.GetChild(1).GetComponent<UISprite>().spriteName = "-";
			if (my_dice.opts.base_list.Count > 0)
			{
				OptCaptionDesc dice_opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.base_list[0].dice_opt);
				trSkillIcon.GetChild(0).GetComponent<UISprite>().spriteName = dice_opt.opt_icon_mini;
			}
			if (my_dice.opts.add_list.Count > 0)
			{
				OptCaptionDesc dice_opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == my_dice.opts.add_list[0].dice_opt);
				trSkillIcon.GetChild(1).GetComponent<UISprite>().spriteName = dice_opt.opt_icon_mini;
			}
		}
	}
	/// <summary>
	/// Turns the tile into an owned dice: full colour, server id and level, with hp and gold
	/// zeroed.
	/// </summary>
	public void SetMyCard(DiceItem _card)
	{
		MoveDiceDesc mycard = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _card.ID);
		if (mycard == null)
		{
			Util.Log("테이블에 꼭 있어야 하는 데이터가 없습니다.", LogOption.LOGERROR, "FF0000");
			return;
		}

		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = mycard.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(false);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = Color.white;

		sid = _card.SID;
		level = _card.Lv;
		hp = 0;
		gold = 0;
		isMyCard = true;

		// The new-badge check reads index, which this method never sets, so InitCard(MoveDiceDesc)
		// must have run first.
		if (MonoSingleton<MyUserData>.instance.GetNewCardList().Contains(index))
		{
			Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
		}

		SetIconSkill_Dice(_card.ID);
	}

	/// <summary>
	/// Fills a deck slot tile from the owned dice whose SID matches the slot's dice_sid, then
	/// dispatches on _type.
	/// </summary>
	public void SetMyDeck(DeckData.DiceSlot _slot, DeckController _dc, string _type)
	{
		category = CATEGORY.my;
		type = _type;
		isMyCard = true;
		isMyDeck = true;

		DiceItem card = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.SID == _slot.dice_sid);
		sid = card.SID;
		index = card.ID;
		level = card.Lv;
		seq = _slot.idx;

		// The handler is added only when the list is empty, so refilling a reused tile does not
		// stack OnClickDeckMyCard calls.
		if (Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Count < 1)
		{
			// set event
			EventDelegate ed = new EventDelegate(_dc, "OnClickDeckMyCard");
			ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
			Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);
		}

		// Character and frame are cleared before the type-specific fill; an unknown _type leaves
		// them cleared.
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = string.Empty;
		Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";
		
		switch (_type)
		{
		case "captain":
			SetMyDeckCaptain(sid);
			break;
		case "ship":
			SetMyDeckShip(sid);
			break;
		case "dice":
			SetMyDeckDice(sid);
			break;
		case "crew":
			SetMyDeckCrew(sid);
			break;
		default:
			break;
		}
	}
	public void SetMyDeck(DeckData.CardSlot _slot, DeckController _dc, string _type)
	{
		// 1. get card info
		if (_type == "captain")
		{
			CaptainCardItem card = MonoSingleton<MyUserData>.instance.srvData.captainCardList.Find(p => p.SID == _slot.card_sid);
			sid = card.SID;
			index = card.ID;
			level = card.Lv;
		}
		if (_type == "ship")
		{
			ShipCardItem card = MonoSingleton<MyUserData>.instance.srvData.shipCardList.Find(p => p.SID == _slot.card_sid);
			sid = card.SID;
			index = card.ID;
			level = card.Lv;
		}
		if (_type == "crew")
		{
			CrewCardItem card = MonoSingleton<MyUserData>.instance.srvData.crewCardList.Find(p => p.SID == _slot.card_sid);
			sid = card.SID;
			index = card.ID;
			level = card.Lv;
		}

		// 2. set variable
		category = CATEGORY.my;
		type = _type;
		isMyCard = true;
		isMyDeck = true;
		seq = _slot.idx;

		// set event
		if (Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Count < 1)
		{
			// set event
			EventDelegate ed = new EventDelegate(_dc, "OnClickDeckMyCard");
			ed.parameters[0] = Util.MakeParameter(this, typeof(CardController));
			Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().onClick.Add(ed);
		}

		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = string.Empty;
		Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";

		switch (_type)
		{
		case "captain":
			SetMyDeckCaptain(sid);
			break;
		case "ship":
			SetMyDeckShip(sid);
			break;
		case "dice":
			SetMyDeckDice(sid);
			break;
		case "crew":
			SetMyDeckCrew(sid);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Returns without changes if the SID is not owned or its idx has no dice table row; otherwise
	/// it refreshes icons and restores full colour.
	/// </summary>
	public void SetMyDeckDice(long _sid)
	{
		DiceItem card = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(p => p.SID == _sid);
		if (card == null)
		{
			return;
		}
		sid = card.SID;
		index = card.ID;
		level = card.Lv;

		MoveDiceDesc dicecard = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == index);
		if (card == null)
		{
			return;
		}
		if (dicecard == null)
		{
			return;
		}

		SetIconSkill_Dice(index);

		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = dicecard.icon;
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().GrayScale(false);
		Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().color = Color.white;
	}

	/// <summary>
	/// The bar's value picks the animation: below 1 always idle; full plays the fill animation, or,
	/// when _isMax, idle plus the MAX foreground.
	/// </summary>
	void SetMaxProgress(bool _isMax)
	{
		// 기본 비활성화
		Util.FindChildRecursive(gameObject, "Foreground_MAX").SetActive(false);

		Animator ani = null;
		string sAniName = string.Empty;
		if (Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value < 1)
		{
			ani = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();
			sAniName = "deck_progress_full_idle";
		}
		else
		{
			ani = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();
			sAniName = "deck_progress_full";
			if (_isMax)
			{
				sAniName = "deck_progress_full_idle";
				Util.FindChildRecursive(gameObject, "Foreground_MAX").SetActive(true);
			}
		}
		if (ani != null)
		{
			// Layer 0, normalized time 0, so the state restarts even if already playing.
			ani.Play(sAniName, 0, 0);
		}
	}

	/// <summary>
	/// Example: depth 105 becomes 5 and then 305, and calling it twice still gives 305.
	/// </summary>
	public void SetUseOn()
	{
		foreach (UIWidget item in widgets)
		{
			item.depth = item.depth % 100;
			item.depth += 300;
		}
	}
	public void SetUseOff()
	{
		// A focused tile keeps its +100 depths until SetFocusOff.
		if (goFocus != null)
		{
			return;
		}

		foreach (UIWidget item in widgets)
		{
			item.depth = item.depth % 100;
		}
	}
	public void SetFocusOn()
	{
		// Panel choice: deck tiles get the My panel; owned list tiles not in the deck get the
		// plain panel; every other list tile gets the equip panel with Use hidden.
		SoundManager.Instance.PlayEffect_ID("EF_51", false);

		if (category == CATEGORY.my)
		{
			goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_My");
		}
		else
		{
            if (isMyCard)
			{
				if (isMyDeck)
				{
					goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_equip");
					Util.FindChildRecursive(goFocus, "Button_Use").SetActive(false);
				}
				else
				{
					goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select");
				}
			}
			else
			{
				goFocus = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character_Select_equip");
				Util.FindChildRecursive(goFocus, "Button_Use").SetActive(false);
			}
		}

		// set event

		UIButton btnInfo = Util.FindChildRecursive(goFocus, "Button_Info").GetComponent<UIButton>();
		UIButton btnUse = Util.FindChildRecursive(goFocus, "Button_Use").GetComponent<UIButton>();

		EventDelegate ed = new EventDelegate(this, "OnClickInfo");
		// Clearing first replaces any handlers the panel prefab carries, so each button calls only
		// this tile.
		btnInfo.onClick.Clear();
		btnInfo.onClick.Add(ed);

		// Example: 3 of 5 shows caption_all_134, 0 of 0 also shows caption_all_134, and 5 of 5
		// shows caption_all_131.
		int cardCurCount = Util.GetCardCurCount_ID(index);
		int cardMaxCount = Util.GetCardMaxCount_ID(index);
		if (cardCurCount < cardMaxCount)
		{
			btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_134");
		}
		else if (cardMaxCount < 1)
		{
			btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_134");
		}
		else
		{
			btnInfo.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_131");
		}

		btnUse.GetComponentInChildren<UILabel>().text = Util.GetCaption("caption_all_135");

		EventDelegate edUse = new EventDelegate(this, "OnClickUse");
		btnUse.onClick.Clear();
		btnUse.onClick.Add(edUse);

		// The panel is attached under a child named Deck_Character_Select, or under the tile
		// itself if there is none.
		Transform parent = Util.FindChildRecursive(tran, "Deck_Character_Select");
		if (parent == null)
		{
			parent = tran;
		}
		Util.AttachTransform(goFocus, parent);
		foreach (UIWidget item in widgets)
		{
			item.depth = item.depth % 100;
			item.depth += 100;
		}

		// Turning the panel off and on runs its components' OnDisable and OnEnable again under the
		// new parent.
		goFocus.SetActive(false);
		goFocus.SetActive(true);

		// Deck tiles stop here: they do not scroll, and their new badge is not cleared.
		if (category == CATEGORY.my)
		{
			return;
		}

		// Sums the local y of the tile and its first two ancestors; tr ends on the third ancestor,
		// which is the object moved below.
		float fCurrentY = 0;
		Transform tr = tran;
		for (int i = 0; i < 3; i++)
		{
			fCurrentY += tr.localPosition.y;
			tr = tr.parent;
		}

		// 최상
		fHeight = 16 - (fCurrentY - 225);
		// 최하
		fMinHeight = fHeight - 279;
		if (tr.localPosition.y > fHeight)
		{
			// A SpringPanel is added on first use and reused afterwards; enabling it animates the
			// ancestor toward the target.
			SpringPanel sp = tr.GetComponent<SpringPanel>();
			if (sp == null)
			{
				sp = tr.gameObject.AddComponent<SpringPanel>();
			}
			sp.target = new Vector3(0, fHeight, 0);
			sp.enabled = true;
		}
		if (tr.localPosition.y < fMinHeight)
		{
			SpringPanel sp = tr.GetComponent<SpringPanel>();
			if (sp == null)
			{
				sp = tr.gameObject.AddComponent<SpringPanel>();
			}
			sp.target = new Vector3(0, fMinHeight, 0);
			sp.enabled = true;
		}

		// new ui 해제하기
		if (MonoSingleton<MyUserData>.instance.GetNewCardList().Contains(index))
		{
			MonoSingleton<MyUserData>.instance.RemoveCard(index);
			Util.FindChildRecursive(gameObject, "Sprite_new").SetActive(false);
			LobbyGUIManager.Instance.UpdateNewCard_Dot();
		}
	}
	public void SetFocusOff()
	{
		// 4. remove
		if (goFocus != null)
		{
			// Drops the panel and resets widgets to their base depth, dropping both the focus and
			// the use offsets.
			ObjectLoader.Instance.Unload(goFocus);
        }

		foreach (UIWidget item in widgets)
		{
			item.depth = item.depth % 100;
		}
	}

	void OnClickInfo()
	{
		// The detail page receives the card's table id as a string.
		PageManager.Instance.OpenPage("Popup_Character_Detail", index.ToString(), null);
	}
	void OnClickUse()
    {
		// Unowned cards ignore Use; owned ones pass their table id to the lobby handler.
		if (!isMyCard)
		{
			return;
		}
		LobbyGUIManager.Instance.OnClickCardUse(index);
	}

	public void SetInMyDeckOn()
	{
		// The flag always changes; the check mark and half-transparent character apply only when
		// the tile has a Check child.
		isMyDeck = true;
		GameObject go = Util.FindChildRecursive(gameObject, "Check");
		if (go != null)
		{
			go.SetActive(true);
			Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().alpha = 0.5f;
		}
	}
	public void SetInMyDeckOff()
	{
		// Reverses SetInMyDeckOn: the flag is cleared and, with a Check child, the mark is hidden
		// and full opacity restored.
		isMyDeck = false;
		GameObject go = Util.FindChildRecursive(gameObject, "Check");
		if (go != null)
		{
			go.SetActive(false);
			Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().alpha = 1f;
		}
	}
}
