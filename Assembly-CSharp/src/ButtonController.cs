/*
 * Drives one in-game skill-card button through idle, selected and used states. The first click
 * calls Set_Select, which plays the select animation, shows the shared skill-description panel and
 * highlights the skill range. A second click while selected uses the card if it is the player's
 * turn, and Click_Target does the same for a chosen tile. Subclasses fill skills, skillDesc and
 * the cooldown counters in their Init overrides and supply UseCard and UseTarget. CheckSkill
 * combines the cooldown, the used state and the skills' tile ranges to report whether the card
 * could hit any target now.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DLL_Common;
using Enums = DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.InGames;
using DLL_DataTables.UserAssets;

public class ButtonController : MonoBehaviour
{
	/// <summary>
	/// In the used state, Set_Idle, Set_SIdle, End_Cancel and CheckSkill do nothing or return false
	/// until SetCardState(false) puts the button back to idle.
	/// </summary>
	public enum STATE_BT
	{
		idle = 0,
		select = 1,
		used = 2
	}

	public int level;

	public int cidx;

	/// <summary>
	/// Card serial from the deck slot; the subclasses pass it to InGameManager when the card is
	/// used.
	/// </summary>
	protected long sid;

	public bool turn_skill = true;

	public Enums.RewardType type;

	public ButtonController.STATE_BT state;

	protected Animator anim;

	private UIButton bt;

	/// <summary>
	/// Skill effect rows filled by subclass Init; while this is null, CheckSkill returns false.
	/// </summary>
	protected List<CardSkillEffectDesc> skills;

	private GameObject goUseSprite;

	private GameObject goSkillAll;

	protected string skillDesc;

	/// <summary>
	/// CheckSkill treats the card as charged once cool_cur reaches cool_max; Init zeroes both, and
	/// while both stay at 0 this check does not block.
	/// </summary>
	public int cool_cur;

	public int cool_max;

	private BoxCollider collider;

	public virtual void Init(DeckData.CardSlot _slot)
	{
		this.cool_cur = 0;
		this.cool_max = 0;
		this.level = _slot.card_lv;
		this.cidx = _slot.card_idx;
		this.sid = _slot.card_sid;
		this.anim = base.gameObject.GetComponentInChildren<Animator>();
		this.bt = base.gameObject.GetComponentInChildren<UIButton>();
		// NGUI EventDelegate binds by method name, so renaming OnClickCard breaks the click;
		// clearing first keeps repeated Init calls from stacking handlers.
		EventDelegate clickDelegate = new EventDelegate(this, "OnClickCard");
		this.bt.onClick.Clear();
		this.bt.onClick.Add(clickDelegate);
		// The panel is found under the shared GUI root, so every button writes into the same
		// object; it stays hidden until a button is selected.
		this.goSkillAll = Util.FindChildRecursive(GameGUIManager.Instance.ui, "SKill_All");
		this.goSkillAll.SetActive(false);
		this.collider = Util.FindChildRecursive(base.gameObject, "button").GetComponent<BoxCollider>();
		this.goUseSprite = Util.FindChildRecursive(base.gameObject, "Sprite_Btn_Use");
		// Picks the localized "use" label sprite; IndiaEnglish and any unlisted language fall back
		// to the English sprite.
		string spriteName = "Text_Btn_Use_Eng";
		switch (MonoSingleton<MyUserData>.instance.language)
		{
		case Enums.SystemLanguage.Korean:
			spriteName = "Text_Btn_Use_Kor";
			break;
		case Enums.SystemLanguage.English:
			spriteName = "Text_Btn_Use_Eng";
			break;
		case Enums.SystemLanguage.Portuguese:
			spriteName = "Text_Btn_Use_Por";
			break;
		case Enums.SystemLanguage.Spanish:
			spriteName = "Text_Btn_Use_Spa";
			break;
		case Enums.SystemLanguage.German:
			spriteName = "Text_Btn_Use_Ger";
			break;
		case Enums.SystemLanguage.French:
			spriteName = "Text_Btn_Use_Fra";
			break;
		case Enums.SystemLanguage.Russian:
			spriteName = "Text_Btn_Use_Rus";
			break;
		case Enums.SystemLanguage.ChinaSimlified:
			spriteName = "Text_Btn_Use_ChaCN";
			break;
		case Enums.SystemLanguage.ChinaTraditional:
			spriteName = "Text_Btn_Use_ChaTW";
			break;
		case Enums.SystemLanguage.Indonesia:
			spriteName = "Text_Btn_Use_Ind";
			break;
		case Enums.SystemLanguage.Vietnam:
			spriteName = "Text_Btn_Use_Vie";
			break;
		case Enums.SystemLanguage.Thailand:
			spriteName = "Text_Btn_Use_Tha";
			break;
		case Enums.SystemLanguage.Japanese:
			spriteName = "Text_Btn_Use_Jpn";
			break;
		case Enums.SystemLanguage.IndiaEnglish:
			spriteName = "Text_Btn_Use_Eng";
			break;
		default:
			spriteName = "Text_Btn_Use_Eng";
			break;
		}
		Util.FindChildRecursive(base.gameObject, "Sprite_Use").GetComponent<UISprite>().spriteName = spriteName;
	}

	protected void SetIconSkill(int _cidx)
	{
		// A current skill id of -1 falls back to the card's level-1 skill id before the three
		// skill tables are searched.
		int skillId = Util.GetCardCurSkill_ID(_cidx);
		List<CardSkillEffectDesc> captainSkills;
		List<CardSkillEffectDesc> shipSkills;
		List<CardSkillEffectDesc> crewSkills;
		List<CardSkillEffectDesc> foundSkills = null;
		if (skillId == -1)
		{
			skillId = Util.GetCardLv1Skill_ID(_cidx);
			captainSkills = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
			shipSkills = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
			crewSkills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
		}
		else
		{
			captainSkills = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
			shipSkills = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
			crewSkills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == skillId);
		}
		// Tables are checked captain, ship, crew, so an id found in more than one table takes the
		// type and icons of the later one; with no match, type and icons are left unchanged.
		if (captainSkills.Count > 0)
		{
			this.type = Enums.RewardType.Reward_ITM_CaptainCard;
			foundSkills = captainSkills;
		}
		if (shipSkills.Count > 0)
		{
			this.type = Enums.RewardType.Reward_ITM_ShipCard;
			foundSkills = shipSkills;
		}
		if (crewSkills.Count > 0)
		{
			this.type = Enums.RewardType.Reward_ITM_CrewCard;
			foundSkills = crewSkills;
		}
		if (foundSkills == null)
		{
			return;
		}
		Transform iconRoot = Util.FindChildRecursive(base.gameObject.transform, "Skill_Icon");
		if (iconRoot == null)
		{
			return;
		}
		// Every icon slot is reset to "-" so slots beyond the skill count do not keep earlier
		// icons.
		for (int i = 0; i < iconRoot.childCount; i++)
		{
			iconRoot.GetChild(i).GetComponent<UISprite>().spriteName = "-";
		}
		int slot = 0;
		foreach (CardSkillEffectDesc skill in foundSkills)
		{
			// Skills beyond the number of icon slots all land on the last slot, so its icon ends
			// up as the last skill's; 3 slots and 4 skills write slots 0, 1, 2, 2.
			if (slot > iconRoot.childCount - 1)
			{
				slot = iconRoot.childCount - 1;
			}
			iconRoot.GetChild(slot).GetComponent<UISprite>().spriteName = skill.icon1;
			slot++;
		}
	}

	public virtual void OnClickCard()
	{
		if (GameGUIManager.Instance.IsLockButtons())
		{
			return;
		}
		// A click on an already selected button is the use attempt; outside the player's turn a
		// NotYourTurn code goes to InGameManager instead, and either way the range highlight and
		// all selections are cleared.
		if (this.state == ButtonController.STATE_BT.select)
		{
			if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn())
			{
				this.UseCard();
			}
			else
			{
				CommonErrorResponse commonErrorResponse = new CommonErrorResponse();
				commonErrorResponse.reqn = 0;
				commonErrorResponse.emsg = null;
				commonErrorResponse.rt = (int)Enums.ErrorCode.NotYourTurn;
				InGameManager.Instance.OnCanNotUseSkill(commonErrorResponse.rt);
			}
			GameGUIManager.Instance.SetSkillRangeOff();
			GameGUIManager.Instance.AllButtonCancle();
		}
		else
		{
			this.Set_Select();
		}
	}

	/// <summary>
	/// Only a selected button plays the cancel animation and sound, but the panel and range
	/// highlight are cleared in every state.
	/// </summary>
	public virtual void Set_Cancel()
	{
		if (this.state == ButtonController.STATE_BT.select)
		{
			this.state = ButtonController.STATE_BT.idle;
			this.anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
			this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
			SoundManager.Instance.PlayEffect_ID("EF_39", false);
		}
		this.goSkillAll.SetActive(false);
		GameGUIManager.Instance.SetSkillRangeOff();
	}

	/// <summary>
	/// Layer 0 carries the select and cancel clips, layer 1 the usable or disabled look, and layer
	/// 2 the selected-idle overlay; the "able" bool set here is read by Set_Select and End_Cancel.
	/// </summary>
	public virtual void Set_Idle()
	{
		if (this.state == ButtonController.STATE_BT.used)
		{
			return;
		}
		if (this.state == ButtonController.STATE_BT.select)
		{
			this.anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
		}
		this.state = ButtonController.STATE_BT.idle;
		this.anim.Play("Captain_skill_btn_use_able_start", 1, 0f);
		this.anim.SetBool("able", true);
		this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
	}

	/// <summary>
	/// Same as Set_Idle but sets "able" to false, so a later selection hides the Use sprite.
	/// </summary>
	public virtual void Set_SIdle()
	{
		if (this.state == ButtonController.STATE_BT.used)
		{
			return;
		}
		if (this.state == ButtonController.STATE_BT.select)
		{
			this.anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
		}
		this.state = ButtonController.STATE_BT.idle;
		this.anim.Play("Captain_skill_btn_use_disable", 1, 0f);
		this.anim.SetBool("able", false);
		this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
	}

	/// <summary>
	/// Disables the collider so the used card takes no more clicks, then opens the
	/// Ingame_Character_Skill page with the card index and sends it the level; Captain and Ship
	/// override this with an empty body.
	/// </summary>
	public virtual void Set_Use(DelegateClose _dele = null)
	{
		this.collider.enabled = false;
		this.state = ButtonController.STATE_BT.used;
		this.anim.Play("Captain_skill_btn_used", 1, 0f);
		PageManager.Instance.OpenPageParam<int>("Ingame_Character_Skill", this.cidx, _dele);
		PageManager.Instance.GetPageGameObject("Ingame_Character_Skill").SendMessage("PlaySkillCharacter_Me", this.level, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Restores idle or used without visible playback, since a normalizedTime of 1 jumps each clip
	/// to its end.
	/// </summary>
	public virtual void SetCardState(bool _used)
	{
		if (!_used)
		{
			this.collider.enabled = true;
			this.state = ButtonController.STATE_BT.idle;
			this.anim.Play("Captain_skill_btn_selcet_cancel", 0, 1f);
			this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 1f);
		}
		else
		{
			this.collider.enabled = false;
			this.state = ButtonController.STATE_BT.used;
			this.anim.Play("Captain_skill_btn_used", 1, 1f);
		}
	}

	public virtual void UseCard()
	{
	}

	public virtual void UseTarget(int _seq)
	{
	}

	/// <summary>
	/// Registers this button with the button manager before showing the range; objects on layer 10
	/// use the tutorial range variant.
	/// </summary>
	public virtual void Set_Select()
	{
		this.state = ButtonController.STATE_BT.select;
		this.anim.Play("Captain_skill_btn_selcet", 0, 0f);
		if (this.anim.GetBool("able"))
		{
			this.anim.Play("Captain_skill_btn_selcet_idle", 2, 0f);
			this.goUseSprite.SetActive(true);
		}
		else
		{
			this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
			this.goUseSprite.SetActive(false);
		}
		SoundManager.Instance.PlayEffect_ID("EF_110", false);
		GameGUIManager.Instance.buttonManager.ClickCard(this);
		if (base.gameObject.layer == 10)
		{
			GameGUIManager.Instance.SetSkillRange_Tutorial(ref this.skills);
		}
		else
		{
			GameGUIManager.Instance.SetSkillRange(ref this.skills);
		}
		this.goSkillAll.SetActive(true);
		this.goSkillAll.transform.GetChild(0).GetComponent<UILabel>().text = this.skillDesc;
	}

	/// <summary>
	/// Replays the unselected look only for idle buttons.
	/// </summary>
	public virtual void End_Cancel()
	{
		if (this.state == ButtonController.STATE_BT.select)
		{
			return;
		}
		if (this.state == ButtonController.STATE_BT.used)
		{
			return;
		}
		this.anim.Play("Captain_skill_btn_selcet_cancel", 0, 0f);
		this.anim.Play("Captain_skill_btn_selcet_disable_idle", 2, 0f);
		if (this.anim.GetBool("able"))
		{
			this.anim.Play("Captain_skill_btn_use_able_start", 1, 0f);
		}
		else
		{
			if (this.cidx == 2005)
			{
				UnityEngine.Debug.Log(this.state);
			}
			this.anim.Play("Captain_skill_btn_use_disable", 1, 0f);
		}
	}

	private void OnCompleteSkillCancel()
	{
		GameGUIManager.Instance.buttonManager.End_Cancel(this);
	}

	/// <summary>
	/// Tile-click path: acts only while this button is selected, passes the tile seq to UseTarget,
	/// then clears the range and all selections.
	/// </summary>
	public virtual void Click_Target(int _seq)
	{
		if (GameGUIManager.Instance.IsLockButtons())
		{
			return;
		}
		if (this.state != ButtonController.STATE_BT.select)
		{
			return;
		}
		this.UseTarget(_seq);
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
	}

	public virtual void Set_CoolTurn(int _cur, int _max)
	{
	}

	public virtual void Set_CoolTurnMax()
	{
	}

	public virtual void Set_CoolTurnInit()
	{
	}

	/// <summary>
	/// The card must be enabled, have skills, be charged and unused, and at least one skill must
	/// have a candidate tile inside the combined range.
	/// </summary>
	public bool CheckSkill()
	{
		if (!this.turn_skill)
		{
			return false;
		}
		if (this.skills == null)
		{
			return false;
		}
		if (this.cool_cur < this.cool_max)
		{
			return false;
		}
		if (this.state == ButtonController.STATE_BT.used)
		{
			return false;
		}
		bool result = false;
		int tileCount = TileManager.Instance.GetTileCount();
		int range = 0;
		// Range bitmasks of every skill are ORed, so each skill's candidates are tested against
		// the union, not only its own range.
		foreach (CardSkillEffectDesc skill in this.skills)
		{
			range |= Util.CalculateRange(skill.rangetype, skill.rangeinfo);
		}
		foreach (CardSkillEffectDesc skill in this.skills)
		{
			// The trimmed effect type selects its rule row, whose target type, team and skill type
			// pick the candidate tiles; the first skill with a hit ends the search.
			string skillType = skill.eftype.Trim();
			SkillEffectRuleDesc ske = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((SkillEffectRuleDesc p) => p.effectname.Equals(skillType));
			result = this.CheckTarget(GameGUIManager.Instance.GetSelect(ske.targettype, ske.teamspec, ske.skilltype), tileCount, range);
			if (result)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Bit i of range stands for the tile at offset i - 15 from the player's captain, and offsets
	/// wrap with a ring length of _maxTilesCount - 1. With 20 tiles and the captain on tile 2, bit
	/// 10 gives -3, which wraps to 16. Outside the player's turn nothing matches and the result is
	/// false.
	/// </summary>
	private bool CheckTarget(List<int> skill, int _maxTilesCount, int range)
	{
		bool result = false;
		for (int i = 0; i < 32; i++)
		{
			if (0 < (range & 1 << i))
			{
				int seq = GameGUIManager.Instance.GetSeqCaptinMe() + (i - 15);
				if (seq < 0)
				{
					seq = _maxTilesCount - 1 + seq;
				}
				if (seq > _maxTilesCount - 1 - 1)
				{
					seq -= _maxTilesCount - 1;
				}
				if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn())
				{
					foreach (int target in skill)
					{
						if (target == seq)
						{
							result = true;
							break;
						}
					}
				}
			}
		}
		return result;
	}
}
