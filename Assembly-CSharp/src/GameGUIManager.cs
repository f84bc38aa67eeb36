/*
 * Runs the in-match interface of a two-player board game. It builds the HUD, board map, roll
 * control and two captain pieces, then offers calls that the game flow uses to animate health,
 * gold, rounds, turns, dice fights, skills and end-of-match effects. The single component is
 * reached through the lazily created Instance. Awake finds the UI, animators and prefab templates,
 * SetBattleBoard loads the map and dice, and SetHorse must run for both sides before any captain
 * call, because most "_Me"/"_You" methods forward to myHorseController or yourHorseController.
 * Health, gold and boss visuals go to helper components added in SetUIComp, and battle popups are
 * reached by page name through PageManager and SendMessage. Skill targeting turns TileManager
 * tiles, InGameManager.dicEffect and captain positions into lists of tile indices, which
 * SetTargetMark draws as range and selection marks.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.UserAssets;
using DLL_DataTables;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.InGames;
using DLL_DataTables.UserAssets;
using DLL_DataTables._CommonClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameGUIManager : MonoBehaviour {
	/// <summary>
	/// Cached reference returned by Instance, filled on first access by a scene search or by
	/// creating a new object.
	/// </summary>
	private static GameGUIManager _instance;
	/// <summary>
	/// Reset to false in Awake and set to true in Start, so it reads true only after this
	/// component's Start has run.
	/// </summary>
	public bool isLoadedGUI = false;

	public CheatController cheat;
	public GameObject ui;
	public Transform trMapRoot;
	public GameObject map;

	/// <summary>
	/// HUD roots named "me" and "other" under ui, found in SetUIComp. Every per-side lookup below
	/// (gold, pass cards, crew, captain and ship panels) searches under these, so SetUIComp must
	/// run before those methods.
	/// </summary>
	private Transform trMy;
	private Transform trYour;

	public RollController roll;
	/// <summary>
	/// Assigned only by SetHorse. Until SetHorse has run for a side, every method that forwards to
	/// that side's controller has no controller to call.
	/// </summary>
	private HorseController myHorseController;
	private HorseController yourHorseController;

	/// <summary>
	/// Helper components added to this same GameObject in SetUIComp. The health, gold and boss
	/// methods here forward to them.
	/// </summary>
	private HealthPlayer hp_player;
	private GoldPlayer gold_player;
	private BossPlayer boss_player;
	private AnchorPlayer anchor_player;

	/// <summary>
	/// HUD animator. Methods play states on separate layers (0 appear and disappear, 2 turn, 4
	/// gold, 5 skill time, 6 pass cards, 7 warning, 8 and 9 hits, 10 start and round labels), so
	/// animations on different layers can run at the same time.
	/// </summary>
	private Animator animGUI;
	private Animator animQuake;
	private Animator animROUND;
	/// <summary>
	/// Plain round label plus the front and back warning labels. SetRound writes the round number
	/// to all three, and the enabled flags decide which one is seen.
	/// </summary>
	private UILabel lbROUND = null;
	private Animator animROUND_Warning;
	private UILabel lbROUND_Warning_F = null;
	private UILabel lbROUND_Warning_B = null;

	/// <summary>
	/// Captain ids stored by SetMyCaptainID and SetOtherCaptainID.
	/// </summary>
	public int capID_Me;
	public int capID_You;
	public int bbidx;
	public int tilelistKey;
	public int boss_id;
	/// <summary>
	/// Chooses my horse's icon color in SetHorse. The opponent always gets the negated value, so
	/// the two sides never share a color.
	/// </summary>
	public bool red_my_color = false;

	/// <summary>
	/// Inverse of this object's x scale, computed in Start.
	/// </summary>
	public float ratio = 1f;

	/// <summary>
	/// Number of sides of the battle die. It is 6 until SetBattleBoard finds a dice table entry,
	/// and it also sets the hit-light threshold in SetHealthMeDown and SetHealthYouDown.
	/// </summary>
	public int dice_max = 6;

	public ButtonManager buttonManager;

	// Tutorial
	private GameObject Tile_Text = null;
	private UILabel lbTileText;
	private UILabel lbTileTextB;
	public Tutorial_Controller tutorial;

	/// <summary>
	/// Die prefab loaded in SetBattleBoard from a path built from dice_max.
	/// </summary>
	public GameObject pre_battle_dice;

	/// <summary>
	/// Fixed child of the HUD found in Awake. Only WarningNetWork_On and WarningNetWork_Off toggle
	/// it.
	/// </summary>
	private GameObject goNetwork;

	public static GameGUIManager Instance {
		get {
			// Unity's overloaded bool treats a destroyed component as false too, so a destroyed
			// instance leads to a fresh scene search.
			if (!_instance) {
				_instance = FindObjectOfType(typeof(GameGUIManager)) as GameGUIManager;

				// With none in the scene, a new GameObject gets the component. Awake runs during
				// AddComponent, so it then looks for children such as MapRoot under this new,
				// empty object.
				if (!_instance) {
					var goContainer = new GameObject();
					goContainer.name = "GameGUIManager";
					_instance = goContainer.AddComponent(typeof(GameGUIManager)) as GameGUIManager;
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Set by ShowGUI and cleared by ShowGUI_Reconnect. Whether it is null decides if
	/// OnCompleteAnimation goes on to the start label.
	/// </summary>
	private DeleGenericNoParam deleStartGUIComplete;

	/// <summary>
	/// Pass ball prefab loaded in Awake and instantiated by SetPassCount_Me and SetPassCount_Other.
	/// </summary>
	private GameObject pre_passball;

	/// <summary>
	/// Builds the in-match UI. If an Ingame_Player object already exists it is reused as ui, and
	/// the animators and round labels are looked up in either case.
	/// </summary>
	private void Awake() {
		isLoadedGUI = false;

		// Added first, because SetUIComp and the deck methods register their button controllers
		// with it.
		buttonManager = gameObject.AddComponent<ButtonManager>();

		// trMapRoot is the first child of MapRoot, not MapRoot itself. Horses and the map are
		// attached under it, while the quake animator sits on MapRoot, so shaking moves everything
		// below.
		trMapRoot = Util.FindChildRecursive(gameObject, "MapRoot").transform.GetChild(0);

		// Searching by name lets an existing HUD be reused instead of duplicated. A new one goes
		// under the first child of Camera at unit scale and is renamed so this same Find matches
		// it later.
		if (null == GameObject.Find("Ingame_Player")) {
			ui = ObjectLoader.Instance.MakeGO("UI/Ingame/GUI/Ingame_Player");
			var trParent = Util.FindChildRecursive(gameObject.transform, "Camera").GetChild(0);
			ui.transform.parent = trParent;
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector3.one;
			ui.name = "Ingame_Player";
		} else {
			ui = GameObject.Find("Ingame_Player");
		}

		animGUI = Util.FindChildRecursive(ui, "Ingame_Player").GetComponent<Animator>();
		animQuake = Util.FindChildRecursive(gameObject, "MapRoot").GetComponent<Animator>();

		animROUND = Util.FindChildRecursive(ui, "Round").GetComponent<Animator>();
		lbROUND = Util.FindChildRecursive(animROUND.gameObject, "Label_RoundNum").GetComponent<UILabel>();
		// Starts at round 1. SetRound rewrites it.
		lbROUND.text = "1";

		animROUND_Warning = Util.FindChildRecursive(ui, "RoundWarning").GetComponent<Animator>();
		lbROUND_Warning_F = Util.FindChildRecursive(animROUND_Warning.transform, "Label_RoundNum_warning").GetComponent<UILabel>();
		lbROUND_Warning_B = Util.FindChildRecursive(animROUND_Warning.transform, "Label_RoundNum_warning_W").GetComponent<UILabel>();
		
		// Only the plain round label shows at first. SetRound switches to the warning labels at
		// round 7, turn 1.
		lbROUND.enabled = true;
		lbROUND_Warning_F.enabled = false;
		lbROUND_Warning_B.enabled = false;

		// Fixed child path: the tenth child of the HUD's first child. Reordering the prefab's
		// children changes which object the network warning calls toggle.
		goNetwork = ui.transform.GetChild(0).GetChild(9).gameObject;

		// Needs ui, assigned above, because it searches for the me and other roots beneath it.
		SetUIComp();

		// Cheat
		cheat = GetComponentInChildren<CheatController>();
		red_my_color = false;

		// Prefab templates kept for the AttachTrap and AttachEffect methods, which instantiate a
		// new copy for each effect.
		pre_attach_effect = Resources.Load("UI/Ingame/Unit/Building/Building_Skill") as GameObject;
		pre_attach_effect_captain = Resources.Load("UI/Ingame/Unit/Captain/Horse_Skill") as GameObject;
		pre_attach_trap = Resources.Load("UI/Ingame/Unit/Building/Building_Skill_Trap") as GameObject;
		pre_passball = Resources.Load("FX_pass_ball") as GameObject;

		// One anchor player is created once and attached under the HUD. DropAnchor and
		// CompleteDropAnchor check it against null before use.
		anchor_player = Instantiate(Resources.Load("UI/Ingame/GUI/Ingame_Anchor") as GameObject).GetComponent<AnchorPlayer>();
		Util.AttachTransform(anchor_player.gameObject, ui.transform);

		// ###### Attach Tile Text
		Tile_Text = Instantiate(Resources.Load("UI/Ingame/Unit/Tile/Tile_Text")) as GameObject;
		lbTileText = Util.FindChildRecursive(Tile_Text, "Label_Tile_Text").GetComponent<UILabel>();
		lbTileTextB = Util.FindChildRecursive(Tile_Text, "Label_Tile_Text01").GetComponent<UILabel>();
	}

	/// <summary>
	/// Steps of 0 or less add nothing and leave tutorial null. HideRoll and SetRound check tutorial
	/// against null to decide on tutorial behavior.
	/// </summary>
	public void SetTutorial(int _tutoStep) {
		if(_tutoStep > 0) {
			tutorial = gameObject.AddComponent<Tutorial_Controller>();
			tutorial.SetTutorialStep(_tutoStep);
		}
	}

	public void SetMyCaptainID(int _id) {
		capID_Me = _id;
	}

	public void SetOtherCaptainID(int _id) {
		capID_You = _id;
	}

	/// <summary>
	/// Plays the appear state on layer 0 from its start and stores the delegate. That delegate is
	/// called only after the start label that follows has finished (see OnCompleteAnimation).
	/// </summary>
	public void ShowGUI(Notice_StartGame _notice, DeleGenericNoParam _dele) {
		deleStartGUIComplete = _dele;
		animGUI.Play("ingame_start_ui_appear", 0, 0);
	}

	/// <summary>
	/// Starts the appear state at normalized time 1, so the HUD shows as already appeared. Clearing
	/// the delegate stops OnCompleteAnimation from chaining to the start label or calling a stale
	/// delegate.
	/// </summary>
	public void ShowGUI_Reconnect() {
		deleStartGUIComplete = null;
		animGUI.Play("ingame_start_ui_appear", 0, 1f);
	}

	/// <summary>
	/// Takes the name of a finished animation and moves the sequence on: appear leads to the start
	/// label only when a start delegate is stored, and the start label leads to that delegate. The
	/// half-round and final-round labels call the delegates stored by ShowHalfRound and
	/// ShowFinalRound.
	/// </summary>
	private void OnCompleteAnimation(string _animName) {
		if(_animName.Equals("ingame_start_ui_appear") && deleStartGUIComplete != null) {
			SoundManager.Instance.PlayEffect_ID("EF_221", false);
			animGUI.Play("start_label_appear", 10, 0);
		}

		// Reached only after the start label was played, which needed a non-null delegate. The
		// label runs on layer 10, which the round labels share.
		if(_animName.Equals("start_label_appear")) {
			deleStartGUIComplete();
		}

		if(_animName.Equals("4round_label_appear")) {
			completeHalfRound();
		}

		if(_animName.Equals("final_round_label_appear")) {
			completeFinalRound();
		}
	}

	/// <summary>
	/// Creates the roll control under the camera's first child and hides it until ShowRoll. Adds
	/// the health, gold and boss helpers to this object, then clears the pass cards, which needs
	/// trMy and trYour found first.
	/// </summary>
	private void SetUIComp() {
		trMy = Util.FindChildRecursive(ui, "me").transform;
		trYour = Util.FindChildRecursive(ui, "other").transform;

		var goRoll = ObjectLoader.Instance.MakeGO("Roll");
		var trParent = Util.FindChildRecursive(gameObject.transform, "Camera").GetChild(0);
		goRoll.transform.parent = trParent;
		goRoll.transform.localPosition = Vector3.zero;
		goRoll.transform.localScale = Vector3.one;
		this.roll = goRoll.GetComponent<RollController>();
		this.roll.Hide();

		hp_player = this.gameObject.AddComponent<HealthPlayer>();
		gold_player = this.gameObject.AddComponent<GoldPlayer>();
		boss_player = this.gameObject.AddComponent<BossPlayer>();

		InitPassCount();
	}

	public void InitHealth(int _myMaxHealth, int _yourMaxHealth) {
		hp_player.Init(_myMaxHealth, _yourMaxHealth);
	}

	public Transform GetHorseModelTran_Me() {
		return myHorseController.modelTran;
	}

	public Transform GetHorseModelTran_You() {
		return yourHorseController.modelTran;
	}

	public void ShowCaptainMe() {
		myHorseController.Show();
	}

	public void ShowCaptainYou() {
		yourHorseController.Show();
	}
	
	public void HideCaptainMe() {
		myHorseController.Hide();
	}
	
	public void HideCaptainYou() {
		yourHorseController.Hide();
	}

	public void Start_Idle_Captain_Me() {
		myHorseController.Start_Idle();
	}

	public void Start_Idle_Captain_You() {
		yourHorseController.Start_Idle();
	}

	public void Start_Scale_Captain_Me() {
		myHorseController.Start_Scale();
	}

	public void Start_Scale_Captain_You() {
		yourHorseController.Start_Scale();
	}

	public void Start_Fall_Captain_Me() {
		myHorseController.Start_Fall();
	}

	public void Start_Fall_Captain_You() {
		yourHorseController.Start_Fall();
	}

	public void Start_Fall_Idle_Captain_Me() {
		myHorseController.Start_Fall_Idle();
	}

	public void Start_Fall_Idle_Captain_You() {
		yourHorseController.Start_Fall_Idle();
	}

	public void ShowCaptainMeTitle() {
		myHorseController.ShowMeTitle();
	}

	public void HideCaptainMeTitle() {
		myHorseController.HideMeTitle();
	}

	public Vector3 GetPosTileCaptainMe(int _tileidx) {
		return myHorseController.GetTilePos(_tileidx);
	}

	public Vector3 GetPosTileCaptainYou(int _tileidx) {
		return yourHorseController.GetTilePos(_tileidx);
	}

	public Transform GetTransformCaptainMe() {
		return myHorseController.transform;
	}

	public Transform GetTransformCaptainYou() {
		return yourHorseController.transform;
	}

	/// <summary>
	/// nowTileIndex is the tile sequence number the captain stands on. The targeting code compares
	/// it with the seq values of tiles.
	/// </summary>
	public int GetSeqCaptinMe() {
		return myHorseController.nowTileIndex;
	}

	public int GetSeqCaptinYou() {
		return yourHorseController.nowTileIndex;
	}

	/// <summary>
	/// Reports the chosen horse's moved state. SetRound resets both sides through InitMoved at the
	/// start of each turn.
	/// </summary>
	public bool IsMoved(bool _isMe) {
		if(_isMe) {
			return myHorseController.IsMoved();
		} else {
			return yourHorseController.IsMoved();
		}
	}

	/// <summary>
	/// Labels are looked up under trYour on each call. The league grade is searched in the league
	/// table, and with no match the icon sprite is set to the name "-".
	/// </summary>
	public void SetInfoOther(string _name, int _btpt, int _stwins, int _league) {
		var lb_Your_name = Util.FindChildRecursive(trYour, "Label_ID").GetComponent<UILabel>();
		var lb_Your_bounty = Util.FindChildRecursive(trYour, "Label_Bounty").GetComponent<UILabel>();
		var lb_Your_wins = Util.FindChildRecursive(trYour, "Label_wins_Num").GetComponent<UILabel>();

		lb_Your_name.text = _name;
		lb_Your_bounty.text = _btpt.ToString();
		lb_Your_wins.text = _stwins.ToString();
		var league = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _league);
		if(null == league) {
			Util.FindChildRecursive(trYour, "Sprite_Icon_League_empty").GetComponent<UISprite>().spriteName = "-";
		} else {
			Util.FindChildRecursive(trYour, "Sprite_Icon_League_empty").GetComponent<UISprite>().spriteName = league.icon;
		}
	}

	/// <summary>
	/// Spawns a horse under the camera, sets it up for one side, publishes it to InGameManager and
	/// finally moves it under trMapRoot. Call once for each side before any captain method.
	/// </summary>
	public void SetHorse(bool _my, int _cap, float _offset) {
		var trParent = Util.FindChildRecursive(gameObject.transform, "Camera").GetChild(0);
		var goHorse = ObjectLoader.Instance.MakeGO("Horse");
		goHorse.transform.parent = trParent;
		goHorse.transform.localPosition = Vector3.zero;
		goHorse.transform.localScale = Vector3.one;
		// Each horse gets its own UIPanel. Mine uses depth and sorting order 51 and the other uses
		// 50, so my horse and its effects draw above the opponent's.
		var panel = goHorse.AddComponent<UIPanel>();
		var horseController = goHorse.GetComponent<HorseController>();
		// Tile positions are set up from _offset before the controller is stored for later
		// GetTilePos and move calls.
		horseController.SetTilesTran(_offset);
		if(_my) {
			goHorse.name = "my";

			horseController.SetIcon(_my, _cap, red_my_color);
			this.myHorseController = horseController;
			// Also stored on InGameManager so other systems can reach the horse object.
			InGameManager.Instance.myHorse = myHorseController.gameObject;

			// UI, FX Depth - My
			panel.depth = 51;
			panel.sortingOrder = 51;
		} else {
			goHorse.name = "other";

			// The negated flag keeps the two sides on opposite colors.
			horseController.SetIcon(_my, _cap, !red_my_color);
			this.yourHorseController = horseController;
			InGameManager.Instance.yourHorse = yourHorseController.gameObject;

			// UI, FX Depth - Your
			panel.depth = 50;
			panel.sortingOrder = 50;
		}

		// Moved under trMapRoot last, after name and depth are set, so it moves with the map root
		// and its quake.
		Util.AttachTransform(goHorse, trMapRoot);
	}

	private void Start() {
		// For example, a scale of 0.5 gives a ratio of 2. This runs in Start, after Awake and
		// after any scale set when the object was created.
		ratio = 1f / transform.localScale.x;

		isLoadedGUI = true;
	}

	/// <summary>
	/// Loads the board for a match: it records the ids, picks the ambient sound from the map's
	/// boss, places the map, initializes TileManager and the boss HP, hooks the background click,
	/// and chooses the die.
	/// </summary>
	public void SetBattleBoard(int _bbidx, int _tileListKey) {
		string strTileName = "Ingame_tile_Stage01";
		this.bbidx = _bbidx;
		this.tilelistKey = _tileListKey;

		// boss_id keeps its previous value (0 on a fresh manager) when no map entry matches, and
		// then uses the default ambient.
		var mapInfo = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == _tileListKey);
		if (null != mapInfo) {
			this.boss_id = mapInfo.boss_id;
		}

		// Boss ids 1 to 5 each pick their own ambient. Any other value, including 0, uses the same
		// ambient as id 1.
		switch(boss_id) {
		case 1:
			SoundManager.Instance.PlayEffectAmbient("EF_205");
			break;
		case 2:
			SoundManager.Instance.PlayEffectAmbient("EF_206");
			break;
		case 3:
			SoundManager.Instance.PlayEffectAmbient("EF_207");
			break;
		case 4:
			SoundManager.Instance.PlayEffectAmbient("EF_208");
			break;
		case 5:
			SoundManager.Instance.PlayEffectAmbient("EF_209");
			break;
		default:
			SoundManager.Instance.PlayEffectAmbient("EF_205");
			break;
		}

		// Same map lookup again. With no match the default tile prefab name stays.
		var bmap = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == _tileListKey);
		if (null != bmap) {
			strTileName = bmap.background_prefab;
		}

		// A map object already in the scene with this name is reused. A new one is named after the
		// prefab so this Find matches it next time.
		if (null == GameObject.Find(strTileName)) {
			map = ObjectLoader.Instance.MakeGO("map", strTileName);
			var trParent = Util.FindChildRecursive(gameObject.transform, "Camera").GetChild(0);
			Util.AttachTransform(map, trParent);
			map.name = strTileName;
		} else {
			map = GameObject.Find(strTileName);
		}

		// Whether new or reused, the map ends up under trMapRoot, next to the horses.
		Util.AttachTransform(map, trMapRoot);

		// TileManager is initialized only after the map is in place under the map root.
		TileManager.Instance.Init(_bbidx, _tileListKey);

		// Boss HP
		boss_player.SetBoss();

		// Clicking the map background calls OnClickBackground by name, which resets card buttons
		// through ButtonManager.ClickCard.
		EventDelegate del = new EventDelegate(this, "OnClickBackground");
		Util.FindChildRecursive(map, "Bg").transform.GetChild(0).GetComponent<UIButton>().onClick.Add(del);

		// Reset to 6 before the lookup, so a board without a dice entry does not keep the previous
		// board's side count. For example, an entry with side 8 loads UI/Dice/dice_8.
		dice_max = 6;
		var dice = ConfigData.theDiceDataTable.battledice_list.Find(p => p.bbid == _bbidx);
		if (null != dice) {
			dice_max = dice.side;
		}

		pre_battle_dice = Resources.Load(string.Format("UI/Dice/dice_{0}", dice_max)) as GameObject;

		// Both battle popups are told to SetDice after pre_battle_dice has been assigned above.
		var battlePage = PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>();
		var bossBattlePage = PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>();
		battlePage.SetDice();
		bossBattlePage.SetDice();
	}

	public void CaptainHit_Me() {
		myHorseController.PlayHit();
	}
	
	public void CaptainHit_You() {
		yourHorseController.PlayHit();
	}

	/// <summary>
	/// With slow true, SetSlow(false) starts the time-scale dip first, which also clears
	/// FinishCaptainFight and hides boss health, and then the hit plays with the given effect and
	/// delegate.
	/// </summary>
	public void CaptainHit_Me(string _effectName, DeleGenericNoParam _dele, bool playHit = true, bool slow = false) {
		if(slow) {
			SetSlow(false);
		}
		myHorseController.PlayHit(_effectName, _dele, playHit);
	}

	/// <summary>
	/// Same as the overload above, but the horse gets a delegate that takes the damage notice, with
	/// the notice passed along.
	/// </summary>
	public void CaptainHit_Me(string _effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false) {
		if(slow) {
			SetSlow(false);
		}
		myHorseController.PlayHit(_effectName, _dele, _notice, playHit);
	}
	
	public void CaptainHit_You(string _effectName, DeleGenericNoParam _dele, bool playHit = true, bool slow = false) {
		if(slow) {
			SetSlow(false);
		}
		yourHorseController.PlayHit(_effectName, _dele, playHit);
	}

	public void CaptainHit_You(string _effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false) {
		if(slow) {
			SetSlow(false);
		}
		yourHorseController.PlayHit(_effectName, _dele, _notice, playHit);
	}

	public void CaptainHeal_Me() {
		myHorseController.PlayHeal();
	}
	
	public void CaptainHeal_You() {
		yourHorseController.PlayHeal();
	}

	public void CaptainGoldUp_Me() {
		myHorseController.PlayGoldUp();
	}
	
	public void CaptainGoldUp_You() {
		yourHorseController.PlayGoldUp();
	}

	public void CaptainGoldDown_Me() {
		myHorseController.PlayGoldDown();
	}

	public void CaptainGoldDown_You() {
		yourHorseController.PlayGoldDown();
	}

	/// <summary>
	/// _situation 0 to 6 picks a pair of caption keys (the main key and its _nc variant) for the
	/// two tile text labels. Any other value uses the same pair as 0.
	/// </summary>
	public void ShowBuildingInfo(long _who, Transform _trDummy, int _situation) {
		string descKey = "ingame_bug";
		string descKeyB = "ingame_bug_nc";
		switch(_situation) {
		case 0:
			descKey = "ingame_bug";
			descKeyB = "ingame_bug_nc";
			break;
		case 1:
			descKey = "ingame_build";
			descKeyB = "ingame_build_nc";
			break;
		case 2:
			descKey = "ingame_fortressupgrade";
			descKeyB = "ingame_fortressupgrade_nc";
			break;
		case 3:
			descKey = "ingame_goldshortage";
			descKeyB = "ingame_goldshortage_nc";
			break;
		case 4:
			descKey = "ingame_fortressLvMax";
			descKeyB = "ingame_fortressLvMax_nc";
			break;
		case 5:
			descKey = "ingame_fortressget";
			descKeyB = "ingame_fortressget_nc";
			break;
		case 6:
			descKey = "ingame_fortresslost";
			descKeyB = "ingame_fortresslost_nc";
			break;
		default:
			descKey = "ingame_bug";
			descKeyB = "ingame_bug_nc";
			break;
		}

		lbTileText.text = Util.GetCaption(descKey);
		lbTileTextB.text = Util.GetCaption(descKeyB);

		// The shared Tile_Text is moved under the given dummy. Turning it off and on again
		// restarts it before the show state is played from time 0.
		Util.AttachTransform(Tile_Text, _trDummy);
		Tile_Text.SetActive(false);
		Tile_Text.SetActive(true);

		Tile_Text.GetComponentInChildren<Animator>().Play("Tile_Text_show", 0, 0);
	}

	public void UpdateBuildingCount() {
		// Counts come from TileManager and are written to the B label for me and the R label for
		// the opponent.
		int mycnt = TileManager.Instance.GetBuildingCount_Me();
		int yourcnt = TileManager.Instance.GetBuildingCount_Other();

		Util.FindChildRecursive(ui, "Label_Building_B").GetComponent<UILabel>().text = mycnt.ToString();
		Util.FindChildRecursive(ui, "Label_Building_R").GetComponent<UILabel>().text = yourcnt.ToString();
	}

	/// <summary>
	/// Hides the first two pass card objects on each side. ShowPassCard_Me and ShowPassCard_Other
	/// turn them on again by count.
	/// </summary>
	private void InitPassCount() {
		Util.FindChildRecursive(trMy, "Pass").transform.GetChild(0).gameObject.SetActive(false);
		Util.FindChildRecursive(trMy, "Pass").transform.GetChild(1).gameObject.SetActive(false);
		Util.FindChildRecursive(trYour, "Pass").transform.GetChild(0).gameObject.SetActive(false);
		Util.FindChildRecursive(trYour, "Pass").transform.GetChild(1).gameObject.SetActive(false);
	}

	/// <summary>
	/// Spawns a pass ball at the roll's pass dummy, then clears its parent so it travels to my
	/// horse in world space instead of moving with the roll UI. Count, hp, damage and the delegate
	/// go to PassBallController.
	/// </summary>
	public void SetPassCount_Me(int _count, int _hp, int _dmg, DeleGenericNoParam _dele) {
		var ball = Instantiate(pre_passball) as GameObject;
		Util.AttachTransform(ball, roll.trDummyPass);
		ball.transform.parent = null;
		ball.GetComponent<PassBallController>().Set_Target(myHorseController.transform, true, _count, _hp, _dmg, _dele);
	}

	public void SetPassCount_Other(int _count, int _hp, int _dmg, DeleGenericNoParam _dele) {
		var ball = Instantiate(pre_passball) as GameObject;
		Util.AttachTransform(ball, roll.trDummyPass);
		ball.transform.parent = null;
		ball.GetComponent<PassBallController>().Set_Target(yourHorseController.transform, false, _count, _hp, _dmg, _dele);
	}

	/// <summary>
	/// A count of 1 shows child 0 and a count of 2 shows child 1. Counts below 1 do nothing. The
	/// state name pads to two digits, so 2 gives ingame_pass_02, played on layer 6. On reconnect it
	/// starts at normalized time 1 so the card appears without replaying.
	/// </summary>
	public void ShowPassCard_Me(int _count, bool reconnect = false) {
		if(_count < 1) return;

		Util.FindChildRecursive(trMy, "Pass").transform.GetChild(_count - 1).gameObject.SetActive(true);
		if(reconnect) {
			animGUI.Play(string.Format("ingame_pass_{0:00}", _count), 6, 1f);
		} else {
			animGUI.Play(string.Format("ingame_pass_{0:00}", _count), 6, 0f);
		}
	}

	/// <summary>
	/// Same as ShowPassCard_Me, but on the opponent's Pass node and with states ending in _other.
	/// </summary>
	public void ShowPassCard_Other(int _count, bool reconnect = false) {
		if(_count < 1) return;

		Util.FindChildRecursive(trYour, "Pass").transform.GetChild(_count - 1).gameObject.SetActive(true);
		if(reconnect) {
			animGUI.Play(string.Format("ingame_pass_{0:00}_other", _count), 6, 1f);
		} else {
			animGUI.Play(string.Format("ingame_pass_{0:00}_other", _count), 6, 0f);
		}
	}

	// 캡틴 HP UI 처리

	public void SetPlayerHealthMe() {
		hp_player.SetHealthMe();
	}

	public void SetMaxHealthMe(int _value) {
		hp_player.SetMaxHealthMe(_value);
	}

	/// <summary>
	/// The threshold is dice_max / 2 with integer division. With 6 sides, 4 or more plays light_02
	/// and 3 or less plays light_01, and with 7 sides the threshold is still 3. The bar change and
	/// its delegate go to HealthPlayer, and the floating number on my horse shows only when
	/// _horseAnim is true.
	/// </summary>
	public void SetHealthMeDown(int _value, DeleGenericNoParam _dele, bool _horseAnim = true) {
		animGUI.Play("ingame_ui_hit_me", 8, 0);

		if(_value > (dice_max / 2)) {
			animGUI.Play("ingame_ui_hit_light_02", 9, 0);
		} else {
			animGUI.Play("ingame_ui_hit_light_01", 9, 0);
		}
		hp_player.SetHealthMeDown(_value, _dele);
		if(_horseAnim) {
			myHorseController.PlayLabel_Hit(_value);
		}
	}

	/// <summary>
	/// Unlike the opponent's version, this takes no completion delegate.
	/// </summary>
	public void SetHealthMeUp(int _value) {
		hp_player.SetHealthMeUp(_value);
		myHorseController.PlayLabel_Heal(_value);
	}

	public void SetPlayerHealthYou() {
		hp_player.SetHealthYou();
	}

	public void SetMaxHealthYou(int _value) {
		hp_player.SetMaxHealthYou(_value);
	}

	/// <summary>
	/// Mirror of SetHealthMeDown with the other-side hit state and the same dice_max / 2 threshold.
	/// </summary>
	public void SetHealthYouDown(int _value, DeleGenericNoParam _dele, bool _horseAnim = true) {
		animGUI.Play("ingame_ui_hit_other", 8, 0);

		if(_value > (dice_max / 2)) {
			animGUI.Play("ingame_ui_hit_light_02", 9, 0);
		} else {
			animGUI.Play("ingame_ui_hit_light_01", 9, 0);
		}
		hp_player.SetHealthYouDown(_value, _dele);
		if(_horseAnim) {
			yourHorseController.PlayLabel_Hit(_value);
		}
	}

	public void SetHealthYouUp(int _value, DeleGenericNoParam _dele) {
		hp_player.SetHealthYouUp(_value, _dele);
		yourHorseController.PlayLabel_Heal(_value);
	}

	public void SetHealthBoss() {
		hp_player.SetHealthBoss();
	}

	public void SetHealthBossMax(int _value) {
		hp_player.SetMaxHealthBoss(_value);
	}

	/// <summary>
	/// Private handlers that forward to the matching HealthPlayer handlers.
	/// </summary>
	private void OnAnim_hp_down() {
		hp_player.OnAnim_hp_down_Player();
	}

	private void OnAnim_hp_up() {
		hp_player.OnAnim_hp_up_Player();
	}

	private void OnAnim_hp_down_you() {
		hp_player.OnAnim_hp_down_you_Player();
	}

	private void OnAnim_hp_up_you() {
		hp_player.OnAnim_hp_up_you_Player();
	}

	private void Complete_hp_up() {
		Debug.Log("Complete_hp_up");
		hp_player.Complete_hp_up();
	}

	// 골드
	public void SetPlayerGold() {
		// Reads both totals from InGameManager rather than taking parameters, so those gold fields
		// must be updated before calling.
		var lbGoldMy = Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>();
		lbGoldMy.text = InGameManager.Instance.myGold.ToString();

		var lbGoldYou = Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>();
		lbGoldYou.text = InGameManager.Instance.yourGold.ToString();
	}

	public void SetPlayerGoldMe() {
		var lbGoldMy = Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>();
		lbGoldMy.text = InGameManager.Instance.myGold.ToString();
	}

	public void SetPlayerGoldYou() {
		var lbGoldYou = Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>();
		lbGoldYou.text = InGameManager.Instance.yourGold.ToString();
	}

	/// <summary>
	/// Only the change amount is written here, on the up label. The total label is refreshed later
	/// by OnAnim_gold_up_me from InGameManager.myGold, so the layer 4 animation decides when the
	/// new total appears.
	/// </summary>
	public void SetGoldMeUp(int _value) {
		Util.FindChildRecursive(trMy, "Label_Gold_up").GetComponent<UILabel>().text = string.Format("{0}", _value);
		animGUI.Play("ingame_gold_up_me", 4, 0);
		SoundManager.Instance.PlayEffect_ID("EF_34", false);
	}

	public void OnAnim_gold_up_me() {
		Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.myGold.ToString();
	}

	/// <summary>
	/// Same pattern as SetGoldMeUp: the amount goes to the down label now, and OnAnim_gold_down_me
	/// later writes the total.
	/// </summary>
	public void SetGoldMeDown(int _value) {
		var boatMy = Util.FindChildRecursive(trMy, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trMy, "Label_Gold_down").GetComponent<UILabel>().text = string.Format("{0}", _value);
		animGUI.Play("ingame_gold_down_me", 4, 0);
		SoundManager.Instance.PlayEffect_ID("EF_35", false);
	}

	public void OnAnim_gold_down_me() {
		Util.FindChildRecursive(trMy, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.myGold.ToString();
	}

	/// <summary>
	/// The opponent's up and down labels have names ending in " (1)". These lookups must match the
	/// prefab's names exactly.
	/// </summary>
	public void SetGoldYouUp(int _value) {
		var boatYou = Util.FindChildRecursive(trYour, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trYour, "Label_Gold_up (1)").GetComponent<UILabel>().text = string.Format("{0}", _value);
		animGUI.Play("ingame_gold_up_other", 4, 0);
		SoundManager.Instance.PlayEffect_ID("EF_34", false);
	}

	public void OnAnim_gold_up_you() {
		Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.yourGold.ToString();
	}

	public void SetGoldYouDown(int _value) {
		var boatYou = Util.FindChildRecursive(trYour, "Ship").GetComponent<Animator>();
		Util.FindChildRecursive(trYour, "Label_Gold_down (1)").GetComponent<UILabel>().text = string.Format("{0}", _value);
		animGUI.Play("ingame_gold_down_other", 4, 0);
		SoundManager.Instance.PlayEffect_ID("EF_35", false);
	}

	public void OnAnim_gold_down_you() {
		Util.FindChildRecursive(trYour, "Label_Gold").GetComponent<UILabel>().text = InGameManager.Instance.yourGold.ToString();
	}

	/// <summary>
	/// Stolen gold is handled by GoldPlayer, which gets the notice and the completion delegate.
	/// </summary>
	public void Set_Stolen(SNotice_SEN_Gold_Stolen _notice, DeleGenericNoParam _dele) {
		gold_player.SetStolen(_notice, _dele);
	}

	// 감정 표현
	public void SetEmotionSelect_Other() {
		yourHorseController.Emotion_Select();
	}

	/// <summary>
	/// Stops any running timer first, so only one countdown runs at a time. Starting it by name is
	/// what lets StopCoroutine("EmotionSelectTimer") stop it here, in SetEmotionIdle_Other and in
	/// SetTurn.
	/// </summary>
	public void SetEmotionSelect_Roll_Other(int _timeOut) {
		StopCoroutine("EmotionSelectTimer");
		StartCoroutine("EmotionSelectTimer", _timeOut);
	}

	/// <summary>
	/// Shows the selecting emotion at once, then switches to the red variant 3 seconds before the
	/// timeout. For example, a 10 second timeout turns red after 7 seconds.
	/// </summary>
	private IEnumerator EmotionSelectTimer(int _timeOut) {
		Debug.Log("EmotionSelectTimer1");
		yourHorseController.Emotion_Select();
		yield return Util.GetWaitForSeconds(_timeOut - 3);
		Debug.Log("EmotionSelectTimer1");
		yourHorseController.Emotion_Select_Red();
	}

	/// <summary>
	/// Stops the countdown before idling, so a pending red switch cannot fire after the opponent
	/// has acted.
	/// </summary>
	public void SetEmotionIdle_Other() {
		StopCoroutine("EmotionSelectTimer");
		yourHorseController.Emotion_Idle();
	}

	// 턴
	public void SetTurn(bool _red) {
		// _red true is my turn: my horse takes the turn, the opponent's emotion timer stops and
		// goes idle, and all buttons become usable. false gives the opponent the turn, shows their
		// selecting emotion and puts the buttons into the All_SIdle state.
		if(_red) {
			myHorseController.SetTurn(true);
			yourHorseController.SetTurn(false);
			
			StopCoroutine("EmotionSelectTimer");
			SetEmotionIdle_Other();

			animGUI.Play("ingame_turn_me", 2, 0);
			buttonManager.All_Idle_Able();
		} else {
			myHorseController.SetTurn(false);
			yourHorseController.SetTurn(true);

			SetEmotionSelect_Other();

			animGUI.Play("ingame_turn_other", 2, 0);
			buttonManager.All_SIdle();
		}
	}

	/// <summary>
	/// Last turn and round passed to SetRound.
	/// </summary>
	public int round;
	public int turn;

	public void SetRound(int _turn, int _round) {
		// Round 7, turn 1 switches the BGM and the round display to the warning labels. Every call
		// then writes the round to all three labels, so whichever one is enabled stays current.
		if(_round == 7 && _turn == 1) {
			SoundManager.Instance.BGMOn_Name("BGM_3");
			lbROUND.enabled = false;
			lbROUND_Warning_F.enabled = true;
			lbROUND_Warning_B.enabled = true;
			animROUND_Warning.gameObject.SetActive(true);
			animROUND_Warning.Play("warning", 0, 0);
		}

		turn = _turn;
		round = _round;
		lbROUND.text = _round.ToString();
		lbROUND_Warning_F.text = _round.ToString();
		lbROUND_Warning_B.text = _round.ToString();
		// Turns 1 and 2 each play their own round animation and sounds. Other turn values only
		// update the labels.
		if(_turn == 1) {
			animROUND.Play("turn1", 0, 0);
			SoundManager.Instance.PlayEffect_ID("EF_10", false);

			SoundManager.Instance.PlayEffect_ID("EF_187", false);
		}
		if(_turn == 2) {
			animROUND.Play("turn2", 0, 0);
			SoundManager.Instance.PlayEffect_ID("EF_11", false);

			SoundManager.Instance.PlayEffect_ID("EF_187", false);
		}

		// Logs progress only during a tutorial and only on turn 1. For example, step 2 in round 3
		// gives Tutorial_Game2_Round_3.
		if(tutorial != null && _turn == 1) {
			MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Tutorial_Game{0}_Round_{1}", tutorial.tutoStep, _round));
		}

		// 카운트다운 Idle
		buttonManager.ClickCard();

		// 멈춰있는 캡틴 나오게
		myHorseController.InitMoved();
		yourHorseController.InitMoved();
	}

	// UI 사라짐
	public void HideUI() {
		// Plays the disappear state on layer 0, the same layer as the appear states.
		animGUI.Play("ingame_ui_disappear", 0, 0);
	}
	
	// Roll
	public void ShowRoll() {
		roll.Show();
	}

	/// <summary>
	/// Hiding the roll also switches the tutorial display off when a tutorial is present.
	/// </summary>
	public void HideRoll() {
		if(null != tutorial) {
			tutorial.SetTutorialOff();
		}

		roll.Hide();
	}

	public void SetRollTimeout(int _sec) {
		roll.SetTimeout(_sec);
	}

	public void UnLockRoll() {
		roll.Lock(false);
	}

	public void LockRoll() {
		roll.Lock(true);
	}

	// 전투 팝업
	public void CloseCaptainFight() {
		// SendMessage with DontRequireReceiver means nothing happens, and no error is raised, when
		// the popup has no method with that name. The same holds for every SendMessage call below.
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("HideBattlePopupPage", SendMessageOptions.DontRequireReceiver);
	}

	public void CaptainFightResult(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele) {
		// The popup plays the fight result with both dice totals, both health values and the
		// damage, then calls _dele.
		var pc = PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>();
		pc.PlayResultDamagedMeYou(_me, _you, _meHP, _youHP, _dmg, _dele);
	}

	public void ResultFortressFight(Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele) {
		var pc = PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>();
		pc.PlayResultFortress(_notice, _dele);
	}

	public void ResultBossFight(Notice_BossCombat _notice, DeleGenericNoParam _dele) {
		var pc = PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>();
		pc.PlayResultBoss(_notice, _dele);
	}

	// BOSS
	public void BossKill(DeleGenericNoParam _dele) {
		boss_player.BossKill(_dele);
	}

	public void BossTalk(DeleGenericNoParam _dele, string _comment = "") {
		boss_player.BossTalk(_dele, _comment);
	}

	public void BossMedalGet_Attack() {
		boss_player.BossMedalGet_Attack();
	}

	/// <summary>
	/// Plays only when InGameManager reports that a skill can be used, on layer 5.
	/// </summary>
	public void ShowSkillTime() {
		if(InGameManager.Instance.canSkill) {
			SoundManager.Instance.PlayEffect_ID("EF_37", false);
			animGUI.Play("ingame_skilltime_show", 5, 0);
		}
	}

	/// <summary>
	/// Stored by ShowHalfRound and ShowFinalRound and called from OnCompleteAnimation when the
	/// matching label finishes.
	/// </summary>
	private DeleGenericNoParam completeHalfRound;
	private DeleGenericNoParam completeFinalRound;

	/// <summary>
	/// The caption is a format string filled with _remain and written to both the label and its
	/// first child label. Layer 10 is shared with the start and final labels, so starting one
	/// switches away from another still playing there.
	/// </summary>
	public void ShowHalfRound(int _remain, DeleGenericNoParam _dele) {
		completeHalfRound = _dele;
		var Round4Label = Util.FindChildRecursive(animGUI.gameObject, "RoundLeft").transform.GetChild(0).GetChild(0).GetComponent<UILabel>();
		Round4Label.text = string.Format(Util.GetCaption("caption_round_4"), _remain);
		Round4Label.transform.GetChild(0).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_round_4"), _remain);
		animGUI.Play("4round_label_appear", 10, 0);
	}

	public void ShowFinalRound(DeleGenericNoParam _dele) {
		completeFinalRound = _dele;
		animGUI.Play("final_round_label_appear", 10, 0);
	}

	public void HideFightRoll() {
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("HideRoll", SendMessageOptions.DontRequireReceiver);
	}

	public void HideFightBossRoll() {
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("HideRoll", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The completion delegate is sent before the dice so the popup already holds it when the roll
	/// begins. The crit flag follows as a separate message after the dice list.
	/// </summary>
	public void RollDiceFightMe(List<int> _diceList, bool _cri, DeleGenericNoParam _dele) {
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("SetCompleteDeleMe", _dele, SendMessageOptions.DontRequireReceiver);

		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightMe", _diceList, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightMe_Cri", _cri, SendMessageOptions.DontRequireReceiver);
	}

	public void RollDiceFightYou(List<int> _diceList, DeleGenericNoParam _dele) {
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("SetCompleteDeleYou", _dele, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle").SendMessage("RollDiceFightYou", _diceList, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// In a boss fight every user's dice go to RollDiceFightUser, but the crit flag is forwarded
	/// only when _uid is the local account.
	/// </summary>
	public void RollDiceFightBoss_User(long _uid, List<int> _diceList, bool _cri, DeleGenericNoParam _dele) {
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleUser", _dele, SendMessageOptions.DontRequireReceiver);

		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightUser", _diceList, SendMessageOptions.DontRequireReceiver);

		if (_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightMe_Cri", _cri, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RollDiceFightBoss_Boss(List<int> _diceList, DeleGenericNoParam _dele) {
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleBoss", _dele, SendMessageOptions.DontRequireReceiver);
		PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("RollDiceFightBoss", _diceList, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Passes the roll input value straight to InGameManager.RollDice.
	/// </summary>
	public void OnClickRoll(float _value) {
		InGameManager.Instance.RollDice(_value);
	}

	public void RollDice_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele) {
		DiceManager.Instance.RollDice_Me(_dice1, _dice2, _bTwinkle, _dele);
	}

	/// <summary>
	/// Clears the opponent's selecting emotion, and its countdown, before their dice roll.
	/// </summary>
	public void RollDice_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele) {
		SetEmotionIdle_Other();

		DiceManager.Instance.RollDice_Other(_dice1, _dice2, _bTwinkle, _dele);
	}

	/// <summary>
	/// Does nothing when no anchor player exists. Awake creates one.
	/// </summary>
	public void DropAnchor(int _tseq, DeleGenericNoParam _dele) {
		if(null == this.anchor_player) {
			return;
		}
		anchor_player.DropAnchor(_tseq, _dele);
	}

	public void CompleteDropAnchor() {
		if (null == this.anchor_player) {
			return;
		}
		anchor_player.CompleteDropAnchor();
	}

	public void DisappearAnchor() {
		anchor_player.DisappearAnchor();
	}

	public void ResetDice() {
		DiceManager.Instance.Reset();
	}

	/// <summary>
	/// Resets both captains for a game already in progress, so both controllers must exist.
	/// </summary>
	public void InitCaptainInRunningGame() {
		myHorseController.InitInRunningGame();
		yourHorseController.InitInRunningGame();
	}

	/// <summary>
	/// owner is compared with the local account uid. Any other value, including 0, moves the
	/// opponent's captain.
	/// </summary>
	public void DirectMoveCaptain(long owner, int _index) {
		if (owner == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.SetDirectMoveTile(_index);
		} else {
			yourHorseController.SetDirectMoveTile(_index);
		}
	}

	/// <summary>
	/// Same side choice as DirectMoveCaptain, using the reconnect variant of the move.
	/// </summary>
	public void DirectMoveCaptain_Reconnect(long owner, int _index) {
		if(owner == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.SetDirectMoveTile_Reconnect(_index);
		} else {
			yourHorseController.SetDirectMoveTile_Reconnect(_index);
		}
	}

	/// <summary>
	/// Same side choice, moving to an explicit position along with the tile index.
	/// </summary>
	public void DirectMovePosCaptain(long owner, int tidx, Vector3 _pos) {
		if(owner == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.SetDirectMovePos(tidx, _pos);
		} else {
			yourHorseController.SetDirectMovePos(tidx, _pos);
		}
	}

	/// <summary>
	/// The flag tells MoveCaptainFight which side is moving: true for mine and false for the
	/// opponent's.
	/// </summary>
	public void MoveCaptainFight_Me(DeleGenericNoParam _dele) {
		myHorseController.MoveCaptainFight(_dele, true);
	}

	public void MoveCaptainFight_Other(DeleGenericNoParam _dele) {
		yourHorseController.MoveCaptainFight(_dele, false);
	}

	public void MoveCaptainBoss_Me(DeleGenericNoParam _dele) {
		myHorseController.MoveBoss(_dele);
	}

	public void MoveCaptainBoss_You(DeleGenericNoParam _dele) {
		yourHorseController.MoveBoss(_dele);
	}

	public void MoveCaptainEnter_Me(DeleGenericNoParam _dele) {
		myHorseController.MoveEnter(_dele);
	}

	public void MoveCaptainEnter_You(DeleGenericNoParam _dele) {
		yourHorseController.MoveEnter(_dele);
	}

	/// <summary>
	/// The move takes a CompleteSubNotification delegate instead of the no-argument kind used by
	/// the other moves.
	/// </summary>
	public void MoveCaptain_Me(int _tile, CompleteSubNotification _dele) {
		myHorseController.Move(_tile, _dele);
	}

	public void MoveCaptain_You(int _tile, CompleteSubNotification _dele) {
		yourHorseController.Move(_tile, _dele);
	}

	public void WarpStart_Me(DeleGenericNoParam _dele) {
		myHorseController.WarpStart(_dele);
	}

	public void WarpStart_Other(DeleGenericNoParam _dele) {
		yourHorseController.WarpStart(_dele);
	}

	/// <summary>
	/// Private callback that tells both horses the warp start has finished, whichever side warped.
	/// </summary>
	private void CompleteWarpStart() {
		myHorseController.CompleteWarpStart_Horse();
		yourHorseController.CompleteWarpStart_Horse();
	}

	public void WarpArrive_Me(int _totile, DeleGenericNoParam _dele) {
		myHorseController.WarpArrive(_totile, _dele);
	}

	public void WarpArrive_Other(int _totile, DeleGenericNoParam _dele) {
		yourHorseController.WarpArrive(_totile, _dele);
	}

	/// <summary>
	/// Same as CompleteWarpStart, for the warp arrival.
	/// </summary>
	private void CompleteWarpArrive() {
		myHorseController.CompleteWarpArrive_Horse();
		yourHorseController.CompleteWarpArrive_Horse();
	}

	/// <summary>
	/// The kicked side is chosen by comparing _uid with the local account uid, as in
	/// DirectMoveCaptain.
	/// </summary>
	public void KickCaptain(long _uid, int _fromTile, int _toTile, DeleGenericNoParam _dele) {
		if(_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.Kicked(_fromTile, _toTile, _dele);
		} else {
			yourHorseController.Kicked(_fromTile, _toTile, _dele);
		}
	}

	/// <summary>
	/// Creates a button for each captain and ship slot, and one for each crew slot in order. The
	/// crew position is passed along so the nth crew goes into the nth slot under Crew.
	/// </summary>
	public void SetMyDeck(DeckData deck) {
		foreach(var slot in deck.captainSlots) {
			SetMyDeckCaptain(slot);
		}
		foreach(var slot in deck.shipSlots) {
			SetMyDeckShip(slot);
		}
		var seq = 0;
		foreach(var slot in deck.crewSlots) {
			SetMyDeckCrew(seq, slot);
			++seq;
		}
	}

	/// <summary>
	/// The opponent gets display-only UI here: captain info and ship info, with no buttons and no
	/// crew slots. Their crew count is shown through SetCrewDeckCountYou and RemoveCrewDeck.
	/// </summary>
	public void SetOtherDeck(DeckData deck) {
		foreach(var slot in deck.captainSlots) {
			SetOtherDeckCaptain(slot);
		}

		foreach(var slot in deck.shipSlots) {
			SetDeckShip("other", slot.card_idx);
		}
	}

	/// <summary>
	/// Captain and ship share one button prefab. The controller type added decides its behavior,
	/// and each controller is registered with buttonManager for cool turns, use and clicks.
	/// </summary>
	private void SetMyDeckCaptain(DeckData.CardSlot _slot) {
		var buttonCaptain = Instantiate(Resources.Load("UI/Ingame/GUI/Button_Captain_Ship")) as GameObject;
		var dummy = Util.FindChildRecursive(Util.FindChildRecursive(ui, "me"), "Dummy_Captain").transform;
		Util.AttachTransform(buttonCaptain, dummy);
		var captainButtonController = buttonCaptain.AddComponent<ButtonController_Captain>();
		captainButtonController.Init(_slot);
		buttonManager.AddButtonController(captainButtonController);
	}

	private void SetMyDeckShip(DeckData.CardSlot _slot) {
		var buttonShip = Instantiate(Resources.Load("UI/Ingame/GUI/Button_Captain_Ship")) as GameObject;
		var dummy = Util.FindChildRecursive(Util.FindChildRecursive(ui, "me"), "Dummy_Ship").transform;
		Util.AttachTransform(buttonShip, dummy);
		var shipButtonController = buttonShip.AddComponent<ButtonController_Ship>();
		shipButtonController.Init(_slot);
		buttonManager.AddButtonController(shipButtonController);
	}

	/// <summary>
	/// Fills the opponent's captain panel from the card tables: the icon comes from the card entry,
	/// and the skill effects from the as_id of the matching level entry. dis and me_character hold
	/// optional copies of the character sprite, and the skill labels are filled only when
	/// SKill_captain exists.
	/// </summary>
	private void SetOtherDeckCaptain(DeckData.CardSlot _slot) {

		var trCaptain = Util.FindChildRecursive(trYour, "Captain");
		var dis = Util.FindChildRecursive(trCaptain, "dis");
		var me_character = Util.FindChildRecursive(trCaptain, "me_character");
		var trSKill_captain = Util.FindChildRecursive(trCaptain, "SKill_captain");

		CaptainCardDesc cinfo = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _slot.card_idx);
		// The skill id comes from the level row for this card index and level, so the description
		// matches the card's level.
		var curStatInfo = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _slot.card_idx && p.clv == _slot.card_lv);
		int id = curStatInfo.as_id;
		List<CardSkillEffectDesc> lEffectIDs = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == id);

		Util.FindChildRecursive(trCaptain, "Sprite_Character").GetComponent<UISprite>().spriteName = cinfo.icon;
		if(dis != null) {
			Util.FindChildRecursive(dis, "Sprite_Character").GetComponent<UISprite>().spriteName = cinfo.icon;
		}
		if(me_character != null) {
			Util.FindChildRecursive(me_character, "Sprite_Character").GetComponent<UISprite>().spriteName = cinfo.icon;
		}

		// Util.sb is a shared builder and is cleared before use. Each effect's caption is
		// formatted with ev1 to ev5 and appended with no separator.
		Util.sb.Remove(0, Util.sb.Length);
		foreach(var effect in lEffectIDs) {
			Util.sb.Append(string.Format(Util.GetCaption(effect.c_ingame_skill_desc), effect.ev1, effect.ev2, effect.ev3, effect.ev4, effect.ev5));
		}
		// For example, card level 3 appends (Lv3) to the skill name.
		string skillName = Util.GetCaption(cinfo.c_skill_name) + string.Format("(Lv{0})", _slot.card_lv);
		string skillDesc = Util.sb.ToString();

		if(trSKill_captain != null) {
			Util.FindChildRecursive(trSKill_captain, "Label_SkillName").GetComponent<UILabel>().text = skillName + " : ";
			Util.FindChildRecursive(trSKill_captain, "Label_SkillDescription").GetComponent<UILabel>().text = skillDesc;
		}
		// Skill Icon
		SetIconSkill(_slot.card_idx, trCaptain);
	}

    /// <summary>
    /// Sets the ship thumbnail from _shipIndex (12 gives ship_12_thumnail). The skill text comes
    /// from the first ship slot of player_info's deck for "me", and of other_info's deck otherwise.
    /// </summary>
    private void SetDeckShip(String _who, int _shipIndex)
    {
        Transform trUI = Util.FindChildRecursive(ui, _who).transform;
        // Deck Info
        Transform trShip = Util.FindChildRecursive(trUI, "Ship");
        var trSKill_ship = Util.FindChildRecursive(trShip, "SKill_ship");

        Util.FindChildRecursive(trShip, "Sprite_Ship").GetComponent<UISprite>().spriteName = "ship_" + _shipIndex.ToString() + "_thumnail";

        int cardIndex, cardLevel;
        if (_who.Equals("me")) {
            cardIndex = InGameManager.Instance.player_info.deck.shipSlots[0].card_idx;
            cardLevel = InGameManager.Instance.player_info.deck.shipSlots[0].card_lv;
        } else {
            cardIndex = InGameManager.Instance.other_info.deck.shipSlots[0].card_idx;
            cardLevel = InGameManager.Instance.other_info.deck.shipSlots[0].card_lv;
        }
        var cinfo = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == cardIndex);
        var curStatInfo = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == cardIndex && p.lv == cardLevel);
        var as_id = curStatInfo.as_id;
        var lEffectIDs = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == as_id);
        Util.sb.Remove(0, Util.sb.Length);
        foreach (var effect in lEffectIDs) {
            Util.sb.Append(string.Format(Util.GetCaption(effect.c_ingame_skill_desc), effect.ev1, effect.ev2, effect.ev3, effect.ev4, effect.ev5));
        }
        string skillName = Util.GetCaption(cinfo.c_skill_name) + string.Format("(Lv{0})", cardLevel);
        string skillDesc = Util.sb.ToString();

        if (trSKill_ship != null) {
            Util.FindChildRecursive(trSKill_ship, "Label_SkillName").GetComponent<UILabel>().text = skillName + " : ";
            Util.FindChildRecursive(trSKill_ship, "Label_SkillDescription").GetComponent<UILabel>().text = skillDesc;
        }
        // Skill Icon
        SetIconSkill(_shipIndex, trShip);
    }

	/// <summary>
	/// Crew buttons go, by position, into the children of the first child of my Crew node. A _seq
	/// at or above that child count gets no controller and is not registered.
	/// </summary>
	private void SetMyDeckCrew(int _seq, DeckData.CardSlot _slot) {
		var buttonCrew = Instantiate(Resources.Load("UI/Ingame/GUI/Button_Crew")) as GameObject;
		var dummy = Util.FindChildRecursive(trMy, "Crew").GetChild(0);
		if(_seq < dummy.childCount) {
			Util.AttachTransform(buttonCrew, dummy.GetChild(_seq));
			var crewButtonController = buttonCrew.AddComponent<ButtonController_Crew>();
			crewButtonController.Init(_slot);
			buttonManager.AddButtonController(crewButtonController);
		}
	}

	/// <summary>
	/// Uses the card's current skill id, or its level-1 skill id when the current lookup returns
	/// -1. The id is searched in the captain, ship and crew effect tables, and a later non-empty
	/// table wins, so crew beats ship and ship beats captain. With no effects or no Skill_Icon node
	/// nothing changes.
	/// </summary>
	private void SetIconSkill(int _cidx, Transform trObject) {
		int skill_id = Util.GetCardCurSkill_ID(_cidx);
		if(skill_id == -1) {
			skill_id = Util.GetCardLv1Skill_ID(_cidx);
		}

		var lEffectIDs_Captain = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		var lEffectIDs_Ship = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
		var lEffectIDs_Crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);

		List<CardSkillEffectDesc> lEffectIDs = null;
		if(lEffectIDs_Captain.Count > 0) {
			lEffectIDs = lEffectIDs_Captain;
		}
		if(lEffectIDs_Ship.Count > 0) {
			lEffectIDs = lEffectIDs_Ship;
		}
		if(lEffectIDs_Crew.Count > 0) {
			lEffectIDs = lEffectIDs_Crew;
		}

		if(lEffectIDs == null) {
			return;
		}

		var trSkill_Icon = Util.FindChildRecursive(trObject, "Skill_Icon");
		if(trSkill_Icon == null) {
			return;
		}

		// All icons are reset to "-" first. Effects then fill children in order, and any extra
		// effects keep overwriting the last child: with 2 children and 3 effects, child 1 ends up
		// with the third effect's icon.
		for(int i = 0; i < trSkill_Icon.childCount; ++i) {
			trSkill_Icon.GetChild(i).GetComponent<UISprite>().spriteName = "-";
		}
		int seq = 0;
		foreach(var effect in lEffectIDs) {
			if(seq > trSkill_Icon.childCount - 1) {
				seq = trSkill_Icon.childCount - 1;
			}
			trSkill_Icon.GetChild(seq).GetComponent<UISprite>().spriteName = effect.icon1;
			++seq;
		}
	}

	/// <summary>
	/// Cool turn state is kept per card index in ButtonManager.
	/// </summary>
	public void SetCoolTurn(int _cidx, int _cur, int _max) {
		buttonManager.Set_CoolTurn(_cidx, _cur, _max);
	}

	public void SetCoolTurnMax(int _cidx) {
		buttonManager.Set_CoolTurnMax(_cidx);
	}

	public void SetCoolTurnInit(int _cidx) {
		buttonManager.Set_CoolTurnInit(_cidx);
	}

	/// <summary>
	/// Shows the caption, plays the refusal animation from time 0 and resets the card selection
	/// through ClickCard.
	/// </summary>
	public void OnCanNotUseSkill(string _caption) {
		Util.FindChildRecursive(ui, "Label_SKill_X").GetComponent<UILabel>().text = _caption;
		Util.FindChildRecursive(ui, "skill_x").GetComponent<Animator>().Play("ingame_skill_x", 0, 0);
		buttonManager.ClickCard();
	}

	private void SetSkillCrew_Me() {
	}

	private void SetSkillCrew_Other() {
	}

	public void OnUseSkill_CaptainShip(int _cidx) {
		buttonManager.Set_Use(_cidx);
	}

	public void OnUseSkill_Crew(int _cidx, DelegateClose _dele) {
		buttonManager.Set_Use(_cidx, _dele);
	}

	/// <summary>
	/// Opens the character skill page for the opponent's crew card, then sends the level to it. The
	/// message is dropped quietly if the page has no receiver.
	/// </summary>
	public void OnUseSkillYou_Crew(int _cidx, int _lv, DelegateClose _dele) {
		PageManager.Instance.OpenPageParam<int>("Ingame_Character_Skill", _cidx, _dele);
		PageManager.Instance.GetPageGameObject("Ingame_Character_Skill").SendMessage("PlaySkillCharacter_Other", _lv, SendMessageOptions.DontRequireReceiver);
	}

	public void OnCompleteUseSkill() {
	}

	/// <summary>
	/// Scans the opponent's crew icons from the last child backwards and hides the first visible
	/// one, so the highest-index shown icon goes first. For example, with children 0 and 1 visible
	/// out of 3, child 1 is hidden. With none visible nothing changes.
	/// </summary>
	public void RemoveCrewDeck() {
		var crew = Util.FindChildRecursive(trYour, "Crew").transform.GetChild(0);
		var cnt = crew.childCount;
		while(--cnt >= 0) {
			if(crew.GetChild(cnt).gameObject.GetComponent<UISprite>().enabled) {
				crew.GetChild(cnt).gameObject.GetComponent<UISprite>().enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Hides every icon, then shows the first _cnt. For example, 2 shows children 0 and 1.
	/// </summary>
	public void SetCrewDeckCountYou(int _cnt) {
		var crew = Util.FindChildRecursive(trYour, "Crew").transform.GetChild(0);
		var cnt = crew.childCount;
		for(int i = 0; i < cnt; ++i) {
			crew.GetChild(i).gameObject.GetComponent<UISprite>().enabled = false;
		}

		for(int i = 0; i < _cnt; ++i) {
			crew.GetChild(i).gameObject.GetComponent<UISprite>().enabled = true;
		}
	}

	/// <summary>
	/// Registered by name as the map background's click handler in SetBattleBoard.
	/// </summary>
	private void OnClickBackground() {
		buttonManager.ClickCard();
	}

	public void AllButtonCancle() {
		OnClickBackground();
	}

	/// <summary>
	/// Returns the tile seq numbers a skill effect may target. The key is _target + "_" + _team, so
	/// "Fortress" and "Enemy" give Fortress_Enemy, and unknown keys return an empty list. For Equip
	/// skills CheckEquip then removes tiles that already carry an effect of the same kind.
	/// </summary>
	public List<int> GetSelect(string _target, string _team, EffectSkillType _type) {
		int tileIdxMe = myHorseController.nowTileIndex;
		int tileIdxYou = yourHorseController.nowTileIndex;

		string targetTeam = _target + "_" + _team;
		List<int> _select = new List<int>();
		_select.Clear();
		switch(targetTeam) {
		// Captain targets yield only the tile the chosen captain stands on.
		case "Captain_My":
			_select.Add(tileIdxMe);
			break;
		case "Captain_Enemy":
			_select.Add(tileIdxYou);
			break;
		case "MapTile_None":
			MapTile_None(ref _select);
			break;
		case "MapTile_Empty":
			MapTile_Empty(ref _select);
			break;
		case "Fortress_My":
			Fortress_My(ref _select);
			break;
		case "Fortress_Enemy":
			Fortress_Enemy(ref _select);
			break;
		case "Fortress_EnemyWithoutCaptain":
			Fortress_EnemyWithoutCaptain(ref _select);
			break;
		case "Fortress_MyWithoutCaptain":
			Fortress_MyWithoutCaptain(ref _select);
			break;
		case "BuffCaptain_My":
			BuffCaptain_My(ref _select);
			break;
		case "BuffCaptain_Enemy":
			BuffCaptain_Enemy(ref _select);
			break;
		case "BuffCaptain_All":
			BuffCaptain_All(ref _select);
			break;
		case "BuffTile_My":
			BuffTile_My(ref _select);
			break;
		case "BuffTile_Enemy":
			BuffTile_Enemy(ref _select);
			break;
		case "BuffTile_All":
			BuffTile_All(ref _select);
			break;
		default:
			break;
		}

		switch(_type) {
		case EffectSkillType.Instance:
			break;
		case EffectSkillType.Equip:
			CheckEquip(_target, ref _select);
			break;
		case EffectSkillType.Aura:
			CheckAura(_target, ref _select);
			break;
		}

		return _select;
	}

	/// <summary>
	/// Captain targets pass through unchanged. MapTile targets lose tiles that already hold a shark
	/// trap, and Fortress targets lose tiles that already hold a fortress effect, found by scanning
	/// InGameManager.dicEffect. Each List.Remove drops one occurrence per matching effect.
	/// </summary>
	private void CheckEquip(string _target, ref List<int> list) {
		if(_target.Equals("Captain")) {
			return;
		}

		if(_target.Equals("MapTile")) {
			foreach(var item in InGameManager.Instance.dicEffect) {
				var atrap = item.Value.GetComponent<AttachTrap_Shark>();
				if(null != atrap) {
					if(list.Contains((int)atrap.target)) {
						list.Remove((int)atrap.target);
					}
				}
			}
		}

		if(_target.Equals("Fortress")) {
			foreach(var item in InGameManager.Instance.dicEffect) {
				var eft = item.Value.GetComponent<AttachEffect_Fortress>();
				if(null != eft) {
					if(list.Contains((int)eft.target)) {
						list.Remove((int)eft.target);
					}
				}
			}
		}
	}

	private void CheckAura(string _target, ref List<int> list) {
		return;
	}

	/// <summary>
	/// Adds my captain's tile once for each captain effect whose target is my uid, so two such
	/// effects add the tile twice.
	/// </summary>
	private void BuffCaptain_My(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var captainEffect = item.Value.GetComponent<AttachEffect_Captain>();
			if(null == captainEffect) continue;
			if(captainEffect.target == MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add(myHorseController.nowTileIndex);
			}
		}
	}

	/// <summary>
	/// Counts effects that target any positive uid other than mine. A target of 0 or less is
	/// ignored.
	/// </summary>
	private void BuffCaptain_Enemy(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var captainEffect = item.Value.GetComponent<AttachEffect_Captain>();
			if(null == captainEffect) continue;
			if(captainEffect.target != MyUserData.instance.srvData.accPrimeIf.uid && captainEffect.target > 0) {
				list.Add(yourHorseController.nowTileIndex);
			}
		}
	}

	/// <summary>
	/// Combines both: each effect with a positive target adds my tile when the target is my uid and
	/// the opponent's tile otherwise.
	/// </summary>
	private void BuffCaptain_All(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var captainEffect = item.Value.GetComponent<AttachEffect_Captain>();
			if(null == captainEffect) continue;
			if(captainEffect.target > 0) {
				if(captainEffect.target == MyUserData.instance.srvData.accPrimeIf.uid) {
					list.Add(myHorseController.nowTileIndex);
				} else {
					list.Add(yourHorseController.nowTileIndex);
				}
			}
		}
	}

	/// <summary>
	/// One object may carry both a fortress effect and a shark trap. Each is checked separately and
	/// can add its own target tile. Targets are long values cast to int tile indices.
	/// </summary>
	private void BuffTile_My(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var eft = item.Value.GetComponent<AttachEffect_Fortress>();
			var atrap = item.Value.GetComponent<AttachTrap_Shark>();
			if(null == eft && null == atrap) continue;
			if(null != eft && eft.caster == MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add((int)eft.target);
			}
			if(null != atrap && atrap.caster == MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add((int)atrap.target);
			}
		}
	}

	/// <summary>
	/// Like BuffTile_My, but keeps effects whose caster is positive and not my uid.
	/// </summary>
	private void BuffTile_Enemy(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var eft = item.Value.GetComponent<AttachEffect_Fortress>();
			var atrap = item.Value.GetComponent<AttachTrap_Shark>();
			if(null == eft && null == atrap) continue;
			if(null != eft && eft.caster != MyUserData.instance.srvData.accPrimeIf.uid && eft.caster > 0) {
				list.Add((int)eft.target);
			}
			if(null != atrap && atrap.caster != MyUserData.instance.srvData.accPrimeIf.uid && atrap.caster > 0) {
				list.Add((int)atrap.target);
			}
		}
	}

	/// <summary>
	/// Keeps every effect with a positive caster, whichever side cast it.
	/// </summary>
	private void BuffTile_All(ref List<int> list) {
		foreach(var item in InGameManager.Instance.dicEffect) {
			var eft = item.Value.GetComponent<AttachEffect_Fortress>();
			var atrap = item.Value.GetComponent<AttachTrap_Shark>();
			if(null == eft && null == atrap) continue;
			if(null != eft && eft.caster > 0) {
				list.Add((int)eft.target);
			}
			if(null != atrap && atrap.caster > 0) {
				list.Add((int)atrap.target);
			}
		}
	}

	/// <summary>
	/// Collects every tile flagged as attack, heal or attack-heal, with no owner filter.
	/// </summary>
	private void MapTile_None(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(!item.attackTile
				&& !item.healTile
				&& !item.attackHealTile
				) continue;
			list.Add(item.seq);
		}
	}

	/// <summary>
	/// Same tile kinds, but only tiles whose owner is below 1 and with neither captain standing on
	/// them.
	/// </summary>
	private void MapTile_Empty(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(item.owner < 1) {
				if(!item.attackTile
				   && !item.healTile
				   && !item.attackHealTile
				   ) continue;
				if(myHorseController.nowTileIndex == item.seq) continue;
				if(yourHorseController.nowTileIndex == item.seq) continue;

				list.Add(item.seq);
			}
		}
	}

	/// <summary>
	/// Any tile whose owner equals my uid, with no tile-kind check.
	/// </summary>
	private void Fortress_My(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(item.owner == MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add(item.seq);
			}
		}
	}

	/// <summary>
	/// Tiles with a positive owner other than my uid.
	/// </summary>
	private void Fortress_Enemy(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(item.owner < 1) continue;

			if(item.owner != MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add(item.seq);
			}
		}
	}

	/// <summary>
	/// Like Fortress_Enemy, but it also skips the tiles under both captains.
	/// </summary>
	private void Fortress_EnemyWithoutCaptain(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(item.owner < 1) continue;

			if(myHorseController.nowTileIndex == item.seq) continue;
			if(yourHorseController.nowTileIndex == item.seq) continue;

			if(item.owner != MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add(item.seq);
			}
		}
	}

	private void Fortress_MyWithoutCaptain(ref List<int> list) {
		foreach(var item in TileManager.Instance.lsTiles) {
			if(yourHorseController.nowTileIndex == item.seq) continue;
			if(item.owner == MyUserData.instance.srvData.accPrimeIf.uid) {
				list.Add(item.seq);
			}
		}
	}

	// 타겟표시
	private void SetSkillRangeCaptain(int _seq) {
		// _seq indexes my deck's captain slots. The level row matching index and level gives the
		// skill id whose effects are marked.
		int _CardIndex = InGameManager.Instance.player_info.deck.captainSlots[_seq].card_idx;
		int _CardLv = InGameManager.Instance.player_info.deck.captainSlots[_seq].card_lv;
		CaptainCardLevelStatDesc _CardLevelInfo = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _CardIndex && p.clv == _CardLv);
		var as_id = _CardLevelInfo.as_id;
		var lEffectIDs = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == as_id);
		SetSkillRange(ref lEffectIDs);
	}

	// 타겟표시
	private void SetSkillRangeShip(int _seq) {
		// Same as the captain version, using the ship tables, whose level field is lv.
		int _CardIndex = InGameManager.Instance.player_info.deck.shipSlots[_seq].card_idx;
		int _CardLv = InGameManager.Instance.player_info.deck.shipSlots[_seq].card_lv;
		ShipCardLevelStatDesc _CardLevelInfo = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _CardIndex && p.lv == _CardLv);
		var as_id = _CardLevelInfo.as_id;
		var lEffectIDs = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == as_id);
		SetSkillRange(ref lEffectIDs);
	}

	// 타겟표시
	private void SetSkillRangeCrew(int _seq) {
		// Same as the captain version, using the crew tables.
		int _CardIndex = InGameManager.Instance.player_info.deck.crewSlots[_seq].card_idx;
		int _CardLv = InGameManager.Instance.player_info.deck.crewSlots[_seq].card_lv;
		CrewCardLevelStatDesc _CardLevelInfo = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _CardIndex && p.clv == _CardLv);
		var as_id = _CardLevelInfo.as_id;
		var lEffectIDs = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == as_id);
		SetSkillRange(ref lEffectIDs);
	}

    // 타겟표시
    public void SetSkillRange(ref List<CardSkillEffectDesc> skills)
    {
        // A null list marks nothing.
        if (skills == null)
        {
            return;
        }

        // The board's tile count, which SetTargetMark uses to wrap offsets around the board.
        int max = TileManager.Instance.GetTileCount();
        int calRange = 0;
        foreach (var skill in skills)
        {
            // The ranges of all effects are OR-ed into one 32-bit mask, so each effect marks the
            // union of all ranges. For example, a mask with bits 16 and 17 and a mask with bit 14
            // combine into bits 14, 16 and 17.
            calRange = calRange | 
				Util.CalculateRange(skill.rangetype, skill.rangeinfo);
        }

        foreach (var skill in skills)
        {
            // eftype is trimmed before it is matched against the rule table by effectname. The
            // rule supplies target type, team and skill type for GetSelect, and the small and big
            // mark names.
            string skill_type = skill.eftype.Trim();
            var ruleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.effectname.Equals(skill_type));

            SetTargetMark(GetSelect(ruleDesc.targettype, ruleDesc.teamspec, ruleDesc.skilltype), max, calRange, ruleDesc.mark_small, ruleDesc.mark_big);
        }
    }

	// 타겟표시
	public void SetSkillRange_Tutorial(ref List<CardSkillEffectDesc> skills) {
		// Same as SetSkillRange, but passes the tutorial flag on to TileManager.
		if(skills == null) {
			return;
		}

		int max = TileManager.Instance.GetTileCount();
		int calRange = 0;
		foreach(var skill in skills) {
			calRange = calRange |
				Util.CalculateRange(skill.rangetype, skill.rangeinfo);
		}

		foreach(var skill in skills) {
			string skill_type = skill.eftype.Trim();
			var ruleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.effectname.Equals(skill_type));

			SetTargetMark(GetSelect(ruleDesc.targettype, ruleDesc.teamspec, ruleDesc.skilltype), max, calRange, ruleDesc.mark_small, ruleDesc.mark_big, true);
		}
	}

	/// <summary>
	/// Bit k of range stands for the tile k - 15 steps from my captain, so bit 15 is my own tile
	/// and bit 16 the next. Offsets wrap over _maxTilesCount - 1 positions: with 29 tiles and my
	/// captain on 2, bit 10 gives -3, which becomes 25; with my captain on 26, bit 18 gives 29,
	/// which becomes 1.
	/// </summary>
	private void SetTargetMark(List<int> skill, int _maxTilesCount, int range, string _mark_s, string _mark_b, bool _isTuto = false) {
		for(int k = 0; k < 32; k++) {
			if(0 != (range & (1 << k))) {
				int idx = myHorseController.nowTileIndex + (k - 15);
				if(idx < 0) {
					idx = _maxTilesCount - 1 + idx;
				}
				if(idx > (_maxTilesCount - 1) - 1) {
					idx -= _maxTilesCount - 1;
				}

				bool bTarget = false;

				// Selection marks are drawn only on my turn. Otherwise every tile in range gets
				// the plain range mark.
				if(WebSocketGameManager.instance.IsMyTurn()) {
					foreach(var item in skill) {
						if(item == idx) {
							TileManager.Instance.SetTileSelect(idx, _mark_s, _mark_b, _isTuto);
							bTarget = true;
							break;
						}
					}
				}

				if(!bTarget) {
					TileManager.Instance.SetTileRange(idx, _isTuto);
				} else {
					// Removing the matched index means a tile reached again through wrapping gets
					// only a range mark the second time, unless the list held that index twice.
					skill.Remove(idx);
				}
			}
		}
	}

	/// <summary>
	/// Clears every range and selection mark through TileManager.
	/// </summary>
	public void SetSkillRangeOff() {
		TileManager.Instance.SetTileRangeOff();
	}

	// 캡틴 클릭시 바다타일도 똑같이 클릭 되는 처리
	public void Click_Target(int _seq) {
		// Clears the range marks before forwarding the click, so the marks of the earlier
		// selection are gone when the button handles it.
		TileManager.Instance.SetTileRangeOff();
		buttonManager.Click_Target(_seq);
	}

	// Dummy UI Prefabs
	private GameObject pre_attach_trap;

	/// <summary>
	/// Each trap is a new copy of the trap prefab with its own UIPanel at depth 46, below both
	/// horses (50 and 51). The returned object is left for the caller to keep.
	/// </summary>
	public GameObject AttachTrap(long _caster, int _tileidx, int _efidx, string _icon) {
		var efTrap = Instantiate<GameObject>(pre_attach_trap);
		var pnl = efTrap.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var sharkTrap = efTrap.AddComponent<AttachTrap_Shark>();
		sharkTrap.SetAttachEffectTrap(_caster, _tileidx, _efidx, _icon);
		return efTrap;
	}

	/// <summary>
	/// The notice overloads take caster, tile and effect index from the notice and pass an empty
	/// icon.
	/// </summary>
	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndGoldBurn _notice, CompleteSubNotification _dele) {
		var efTrap = Instantiate<GameObject>(pre_attach_trap);
		var pnl = efTrap.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var sharkTrap = efTrap.AddComponent<AttachTrap_Shark>();
		sharkTrap.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return efTrap;
	}

	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndBuff _notice, CompleteSubNotification _dele) {
		var efTrap = Instantiate<GameObject>(pre_attach_trap);
		var pnl = efTrap.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var sharkTrap = efTrap.AddComponent<AttachTrap_Shark>();
		sharkTrap.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return efTrap;
	}

	public GameObject AttachTrap(SNotice_SEN_Trap_SharkAndMagnet _notice, CompleteSubNotification _dele) {
		var efTrap = Instantiate<GameObject>(pre_attach_trap);
		var pnl = efTrap.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var sharkTrap = efTrap.AddComponent<AttachTrap_Shark>();
		sharkTrap.SetAttachEffectTrap(_notice.caster, _notice.tileidx, _notice.efidx, string.Empty);
		return efTrap;
	}

	/// <summary>
	/// Same setup as AttachTrap, through the reconnect initializer, which takes no icon.
	/// </summary>
	public GameObject AttachTrap_Reconnect(long _caster, int _tileidx, int _efidx) {
		var efTrap = Instantiate<GameObject>(pre_attach_trap);
		var pnl = efTrap.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var sharkTrap = efTrap.AddComponent<AttachTrap_Shark>();
		sharkTrap.SetAttachEffectTrap_Reconnect(_caster, _tileidx, _efidx);
		return efTrap;
	}

	private GameObject pre_attach_effect;
	private GameObject pre_attach_effect_captain;

	/// <summary>
	/// Dispatches by target type. None and boss create nothing and return null, while Captain and
	/// Fortress build effect objects.
	/// </summary>
	public GameObject AttachEffect(SkillEffect_TargetType _type, long _caster, long _t_idx, int _efidx, int _curturn, int _maxturn, eDestroyedWise _wise, long _efseqid, string _icon, EffectSkillType _sType) {
		GameObject go = null;

		switch(_type) {
		case SkillEffect_TargetType.None:
			break;
		case SkillEffect_TargetType.Captain:
			go = AttachEffect_Captain(_caster, _t_idx, _efidx, _curturn, _efseqid, _icon);
			break;
		case SkillEffect_TargetType.Fortress:
			go = AttachEffect_Fortress(_caster, _t_idx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon, _sType);
			break;
		case SkillEffect_TargetType.boss:
			break;
		}

		return go;
	}

	/// <summary>
	/// Builds a fortress effect from the trap notice, using its turn count and effect sequence id
	/// along with the delegate.
	/// </summary>
	public GameObject AttachEffect(SNotice_SEN_Trap_BuildAndStolen _notice, DeleGenericNoParam _dele) {
		return AttachEffect_Fortress(_notice.caster, _notice.tileidx, _notice.efidx, _notice.turncnt, _notice.efseqid, _dele);
	}

	/// <summary>
	/// Plays the attach sound, then builds a fortress effect at panel depth 46 with the given
	/// completion delegate.
	/// </summary>
	private GameObject AttachEffect_Fortress(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele) {
		SoundManager.Instance.PlayEffect_ID("EF_1015", false);
		var eft = Instantiate<GameObject>(pre_attach_effect);		
		var pnl = eft.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var fortressEffect = eft.AddComponent<AttachEffect_Fortress>();
		fortressEffect.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _dele);
		return eft;
	}

	/// <summary>
	/// Equip builds from the fortress effect prefab. Aura instead creates an object named by _icon
	/// through ObjectLoader and adds the aura component. Any other skill type returns null after
	/// the sound.
	/// </summary>
	private GameObject AttachEffect_Fortress(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, eDestroyedWise _wise, long _efseqid, string _icon, EffectSkillType _sType) {
		SoundManager.Instance.PlayEffect_ID("EF_1015", false);
		GameObject go = null;
		if(_sType == EffectSkillType.Equip) {
			go = Instantiate<GameObject>(pre_attach_effect);		
			var pnl = go.AddComponent<UIPanel>();
			pnl.depth = 46;
			pnl.sortingOrder = 46;

			var fortressEffect = go.AddComponent<AttachEffect_Fortress>();
			fortressEffect.SetAttachEffect(_uid, _tidx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon);
		}

		if(_sType == EffectSkillType.Aura) {
			go = ObjectLoader.Instance.MakeGO(_icon);
			var auraEffect = go.AddComponent<AttachEffect_Fortress_Aura>();
			auraEffect.SetAttachEffect(_uid, _tidx, _efidx, _efseqid, _icon);
		}
		
		return go;
	}

	/// <summary>
	/// Rebuilds a fortress effect with its current and maximum turns after reconnecting, with no
	/// sound.
	/// </summary>
	public GameObject AttachEffect_Fortress_Reconnect(long _uid, int _tidx, int _efidx, int _curturn, int _maxturn, eDestroyedWise _wise, long _efseqid, EffectEquipType _type) {
		var eft = Instantiate<GameObject>(pre_attach_effect);		
		var pnl = eft.AddComponent<UIPanel>();
		pnl.depth = 46;
		pnl.sortingOrder = 46;

		var fortressEffect = eft.AddComponent<AttachEffect_Fortress>();
		fortressEffect.SetAttachEffect_Reconnect(_uid, _tidx, _efidx, _curturn, _maxturn, _wise, _efseqid, _type);
		return eft;
	}
	
	/// <summary>
	/// Captain effects get no UIPanel here, unlike fortress and trap effects.
	/// </summary>
	private GameObject AttachEffect_Captain(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele) {
		var eft = Instantiate<GameObject>(pre_attach_effect_captain);
		var captainEffect = eft.AddComponent<AttachEffect_Captain>();
		captainEffect.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _dele);
		return eft;
	}

	private GameObject AttachEffect_Captain(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, string _icon) {
		var eft = Instantiate<GameObject>(pre_attach_effect_captain);
		var captainEffect = eft.AddComponent<AttachEffect_Captain>();
		captainEffect.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid, _icon);
		return eft;
	}

	public GameObject AttachEffect_Captain_Reconnect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid) {
		var eft = Instantiate<GameObject>(pre_attach_effect_captain);
		var captainEffect = eft.AddComponent<AttachEffect_Captain>();
		captainEffect.SetAttachEffect(_uid, _tidx, _efidx, _turn, _efseqid);
		return eft;
	}

	// 배경 연출
	public void SetWarning(int _myHealth, int _yourHealth, int _warningHealth) {
		// A side is in warning when its health is at or below _warningHealth, for example 3 with a
		// threshold of 3. Two sides in warning pick the both state, one side picks that side's
		// state, and neither picks idle.
		bool warningMy = false;
		if(_myHealth <= _warningHealth) {
			warningMy = true;
		}

		bool warningYou = false;
		if(_yourHealth <= _warningHealth) {
			warningYou = true;
		}

		string stateWarning = string.Empty;
		if(warningMy && warningYou) {
			stateWarning = "ingame_warning_both";
		} else {
			if(warningMy) {
				stateWarning = "ingame_warning_me";
			}

			if(warningYou) {
				stateWarning = "ingame_warning_other";
			}
		}

		if(string.IsNullOrEmpty(stateWarning)) {
			stateWarning = "ingame_warning_idle";
		}

		// Layer 7 is left alone when it is already in the wanted state, so repeated calls do not
		// restart the animation. The alert sound plays only when leaving the idle state.
		if(animGUI.GetCurrentAnimatorStateInfo(7).IsName("warning." + stateWarning)) {
			return;
		}

		if(animGUI.GetCurrentAnimatorStateInfo(7).IsName("warning.ingame_warning_idle")) {
			SoundManager.Instance.PlayEffect_ID("EF_28", false);
		}

		animGUI.Play(stateWarning, 7, 0f);
	}

	/// <summary>
	/// Set by SetSlow from its argument. The CaptainHit overloads always pass false.
	/// </summary>
	public bool FinishCaptainFight;

	/// <summary>
	/// Stores the flag and hides boss health. It then tweens Time.timeScale from 1 to 0.1 over 0.1
	/// with in-out easing, and CompleteKOWin tweens it back to 1 over 0.9.
	/// </summary>
	public void SetSlow(bool _FinishCaptainFight = false) {
		FinishCaptainFight = _FinishCaptainFight;
		hp_player.HideHealthBoss();

		var slow = DOVirtual.Float(1f, 0.1f, 0.1f, OnKOWin).SetEase(Ease.InOutQuad);
		slow.OnComplete(CompleteKOWin);
	}

	private void OnKOWin(float _value) {
		Time.timeScale = _value;
	}

	private void CompleteKOWin() {
		var slow = DOVirtual.Float(0.1f, 1f, 0.9f, OnKOWinNext).SetEase(Ease.InOutQuad);
		slow.OnComplete(CompleteKOWinNext);
	}

	private void OnKOWinNext(float _value) {
		Time.timeScale = _value;
	}

	private void CompleteKOWinNext() {
		// Setting exactly 1 ends the dip at normal speed, whatever value the last tween step left.
		Time.timeScale = 1f;
	}

	// 감정 표현
	public void GameStartTalk_Me() {
		myHorseController.StartTalk();
	}

	public void GameStartTalk_You() {
		yourHorseController.StartTalk();
	}

	// 결과 연출
	public void SetEmotion_Me(Emotion _emotion) {
		// With health below 1 my horse shows the KO lose emotion, whatever emotion was asked for.
		// Emotions outside the listed cases do nothing.
		if(InGameManager.Instance.myHealth < 1) {
			myHorseController.Emotion_KoLose();
			return;
		}

		switch(_emotion) {
		case Emotion.joy:
			myHorseController.Emotion_Joy();
			break;
		case Emotion.fluster:
			myHorseController.Emotion_Fluster();
			break;
		case Emotion.sarcasm:
			myHorseController.Emotion_Sarcasm();
			break;
		case Emotion.disappointment:
			myHorseController.Emotion_Disappointment();
			break;
		case Emotion.win:
			myHorseController.Emotion_Win();
			break;
		case Emotion.decision_lose:
			myHorseController.Emotion_DecisionLose();
			break;
		}
	}

	public void SetEmotion_Other(Emotion _emotion) {
		// Same rule for the opponent, checked against InGameManager.yourHealth.
		if(InGameManager.Instance.yourHealth < 1) {
			yourHorseController.Emotion_KoLose();
			return;
		}
		
		switch(_emotion) {
		case Emotion.joy:
			yourHorseController.Emotion_Joy();
			break;
		case Emotion.fluster:
			yourHorseController.Emotion_Fluster();
			break;
		case Emotion.sarcasm:
			yourHorseController.Emotion_Sarcasm();
			break;
		case Emotion.disappointment:
			yourHorseController.Emotion_Disappointment();
			break;
		case Emotion.win:
			yourHorseController.Emotion_Win();
			break;
		case Emotion.decision_lose:
			yourHorseController.Emotion_DecisionLose();
			break;
		}
	}

	private void OnAnim_Legend_Skill_Use() {
		// Relays the callback to the legend skill page by message name.
		PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").SendMessage("OnAnim_Legend_Skill_Use", SendMessageOptions.DontRequireReceiver);
	}

	// Camera Shake
	public void Quake() {
		// Plays the shake on the MapRoot animator from time 0, so the map, horses and effects
		// under it all move.
		animQuake.Play("ingame_camera_shake", 0, 0);
	}

	private void OnBlizzardEnd() {
		// Sent to both horses. A horse without a handler ignores it.
		myHorseController.SendMessage("OnBlizzardEnd", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnBlizzardEnd", SendMessageOptions.DontRequireReceiver);
	}

	private void OnGround() {
		myHorseController.SendMessage("OnGround", SendMessageOptions.DontRequireReceiver);
		yourHorseController.SendMessage("OnGround", SendMessageOptions.DontRequireReceiver);
	}

	private void OnCompleteCaptainFall() {
		// Relays the fall completion to the Game_Start page.
		PageManager.Instance.GetPageGameObject("Game_Start").SendMessage("OnCompleteCaptainFall", SendMessageOptions.DontRequireReceiver);
	}

	public void WinnerHide(long _uid) {
		// Hides the horse of the given uid, comparing it with the local account uid.
		if(_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.WinnerHIde();
		} else {
			yourHorseController.WinnerHIde();
		}
	}

	public void WinnerHIde_Skip(long _uid) {
		if(_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			myHorseController.WinnerHIde_Skip();
		} else {
			yourHorseController.WinnerHIde_Skip();
		}
	}

	public void FinishBlowPlay(long _uid) {
		// When _uid is the local account, the opponent's horse runs FinshedBlow with my horse's
		// cap. Otherwise my horse runs it with the opponent's cap.
		if(_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			yourHorseController.FinshedBlow(myHorseController.cap);
		} else {
			myHorseController.FinshedBlow(yourHorseController.cap);
		}
	}

	public void FinshedBlow_Skip(long _uid) {
		if(_uid == MyUserData.instance.srvData.accPrimeIf.uid) {
			yourHorseController.FinshedBlow_Skip(myHorseController.cap);
		} else {
			myHorseController.FinshedBlow_Skip(yourHorseController.cap);
		}
	}

	private void OnCompleteFinishBlow() {
		PageManager.Instance.GetPageGameObject("Popup_GameOver_Notice").SendMessage("OnCompleteFinishBlow", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Throw_BOUNTY_GOLD() {
		// The OnAnim_GameResult handlers relay to the game-over popup by message name.
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Throw_BOUNTY_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Throw_GOLD() {
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Throw_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Lable_BOUNTY() {
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Lable_BOUNTY", SendMessageOptions.DontRequireReceiver);
	}

	private void OnAnim_GameResult_Lable_GOLD() {
		PageManager.Instance.GetPageGameObject("Popup_GameOver").SendMessage("OnAnim_GameResult_Lable_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	private void OnExit_LoadingDisappear() {
		// Hides the loading object held by GameManager.
		GameManager.instance.goLoading.SetActive(false);
	}

	public void WarningNetWork_On() {
		goNetwork.SetActive(true);
	}

	public void WarningNetWork_Off() {
		goNetwork.SetActive(false);
	}

	/// <summary>
	/// Plain flag set by LockButtons and UnLockButtons and returned by IsLockButtons for callers to
	/// check.
	/// </summary>
	private bool lockButton;
	public void LockButtons() {
		lockButton = true;
	}

	public void UnLockButtons() {
		lockButton = false;
	}

	public bool IsLockButtons() {
		return lockButton;
	}

	public void DispalyCheat1(int _value) {
		// Shows the cheat values through CheatController, found among the children in Awake.
		cheat.DisplayCheatDice1(_value);
	}

	public void DispalyCheat2(int _value) {
		cheat.DisplayCheatDice2(_value);
	}
}
