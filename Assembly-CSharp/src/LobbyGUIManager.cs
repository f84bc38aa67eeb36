/*
 * Builds and drives the lobby screen: Awake loads the Deck, Lobby and Shop pages side by side in
 * one grid and binds every button to a handler on this component. Start fills in player data,
 * opens any pending upgrade or tutorial popup and reports lobby entry to the server. Switching
 * pages goes through the grid's center component and a SpringPanel, and OnCenterPage keeps the
 * bottom toggles in step with the page that ends up centered. Server data in MyUserData feeds the
 * gold and gem labels, the three medal chest progress bars, the ad timers, the banner and the
 * notification dots. Short notices wait in a queue and play one at a time once the lobby intro has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LobbyGUIManager : MonoBehaviour
{
	/// <summary>
	/// One queued bottom notice; its type picks which background sprite SetNiticeMini shows.
	/// </summary>
	public class NoticeMini
	{
		public enum NoticeType
		{
			FIND,
			COMPLETE
		}

		public LobbyGUIManager.NoticeMini.NoticeType type;

		public string title;

		public string desc;
	}

	/// <summary>
	/// Whether a mini notice animation is playing; a new notice is only dequeued while this is
	/// complete.
	/// </summary>
	private enum NoticeMiniState
	{
		play,
		complete
	}

	/// <summary>
	/// Cached by Instance; filled on the first access that finds or creates the component.
	/// </summary>
	private static LobbyGUIManager _instance;

	/// <summary>
	/// Reused by OnCenterPage to build toggle names without allocating a new builder each time.
	/// </summary>
	private StringBuilder sb;

	/// <summary>
	/// Spring on the main scroll panel; its target decides which page is centered. Found lazily in
	/// Start.
	/// </summary>
	private SpringPanel spring;

	private SpringPanel spring_shop;

	private Transform trBase;

	private Transform trCamera;

	private Transform tran;

	private Transform trMain;

	public Transform trCommon;

	public Transform trMedalStart;

	public UIAtlas atlas_cap;

	public UIAtlas atlas_crew;

	/// <summary>
	/// Tracks the centered page index: 0 is Deck, 1 is Lobby, 2 is Shop, matching the order the
	/// pages are attached in Awake.
	/// </summary>
	private UICenterOnChildStep centerComp;

	public DeckController deck;

	public ShopController shop;

	private GameObject goCommon;

	private GameObject goDeck;

	private GameObject goLobby;

	private GameObject goShop;

	public Transform trLobby;

	private UILabel lbGold;

	private UILabel lbGem;

	private FCPlayer fcPlayer;

	private Timer timer;

	public Transform trFront;

	public RoadmapContrller roadmap;

	public Tutorial_Controller tutorial;

	/// <summary>
	/// True while deck tutorial step 4 is still pending; cleared the first time the deck page is
	/// reached by click or swipe, so the tutorial plays once.
	/// </summary>
	private bool deck_tuto;

	public Animator anim_lobby;

	/// <summary>
	/// Made once in Awake so the exit popup opened from Update always calls back into
	/// ApplicationEnd.
	/// </summary>
	private DeleGenericOneParam<int> dele_endgame;

	private UIGrid gridBase;

	private UILabel lbBannerTimer;

	private Transform trDummyBanner;

	/// <summary>
	/// Set by OnCompleteLobbyAppear; until it is true, FixedUpdate leaves queued notices waiting.
	/// </summary>
	private bool completeAppear;

	/// <summary>
	/// Timer for the free gem ad button, set up in SetFreeGemAD.
	/// </summary>
	private Timer_Slider timer_slider;

	/// <summary>
	/// Timer for the free chest ad button, set up in SetFreeChestAD.
	/// </summary>
	private Timer_Slider timer_ad_chest;

	private GameObject goMiniNotice;

	/// <summary>
	/// Inverse of this object's x scale, set in Start; a scale of 0.0025 gives 400.
	/// </summary>
	public float ratio = 1f;

	/// <summary>
	/// Notices added by SetNoticeBottom, shown in first-in order by FixedUpdate.
	/// </summary>
	private Queue<LobbyGUIManager.NoticeMini> qNoticeMini = new Queue<LobbyGUIManager.NoticeMini>();

	/// <summary>
	/// Starts as complete so the first queued notice can show as soon as the lobby intro ends.
	/// </summary>
	private LobbyGUIManager.NoticeMiniState state_mini = LobbyGUIManager.NoticeMiniState.complete;

	/// <summary>
	/// Returns the cached instance, else the first LobbyGUIManager in the scene, else a new
	/// GameObject named "LobbyGUIManager" holding a fresh component.
	/// </summary>
	public static LobbyGUIManager Instance
	{
		get
		{
			if (!LobbyGUIManager._instance)
			{
				LobbyGUIManager._instance = (UnityEngine.Object.FindObjectOfType(typeof(LobbyGUIManager)) as LobbyGUIManager);
				if (!LobbyGUIManager._instance)
				{
					GameObject goContainer = new GameObject();
					goContainer.name = "LobbyGUIManager";
					LobbyGUIManager._instance = (goContainer.AddComponent(typeof(LobbyGUIManager)) as LobbyGUIManager);
				}
			}
			return LobbyGUIManager._instance;
		}
	}

	/// <summary>
	/// The steps run in a set order: the grid and its three pages must exist before the lobby
	/// labels, buttons, timers and controllers are looked up under them, and the scroll view init
	/// messages go out last, after all pages are attached.
	/// </summary>
	private void Awake()
	{
		this.dele_endgame = new DeleGenericOneParam<int>(this.ApplicationEnd);
		this.sb = new StringBuilder();
		this.tutorial = base.gameObject.AddComponent<Tutorial_Controller>();
		this.tran = base.gameObject.transform;
		// Each Util.FindChildRecursive lookup in this method searches by name, so renaming a child
		// in a prefab breaks the matching line.
		this.trFront = Util.FindChildRecursive(this.tran, "FrontPanel");
		this.trBase = Util.FindChildRecursive(this.tran, "UIGrid");
		this.trCamera = Util.FindChildRecursive(this.tran, "Camera");
		this.gridBase = this.trBase.GetComponent<UIGrid>();
		this.goDeck = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck");
		this.goLobby = ObjectLoader.Instance.MakeGO("UI/Lobby/Lobby");
		this.goShop = ObjectLoader.Instance.MakeGO("UI/Lobby/Shop");
		this.goDeck.name = "Deck";
		this.goLobby.name = "Lobby";
		this.goShop.name = "Shop";
		Util.AttachTransform(this.goDeck, this.trBase);
		Util.AttachTransform(this.goLobby, this.trBase);
		Util.AttachTransform(this.goShop, this.trBase);
		// The deck sits one cell to the left and the shop one cell to the right of the lobby; the
		// page-switch handlers move the spring to the negated offset to center each page.
		this.goDeck.transform.localPosition = new Vector3(-this.gridBase.cellWidth, 0f, 0f);
		this.goLobby.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.goShop.transform.localPosition = new Vector3(this.gridBase.cellWidth, 0f, 0f);
		this.trLobby = this.goLobby.transform;
		this.spring_shop = Util.FindChildRecursive(this.goShop, "ScrollViewGoogs").GetComponent<SpringPanel>();
		// Needs goLobby, because it places the captain under the lobby's "Captain_Dummy".
		this.UpdateCaptainLobby();
		this.atlas_cap = (Resources.Load("Captain_Ship_Thumnail0", typeof(UIAtlas)) as UIAtlas);
		this.atlas_crew = (Resources.Load("Crew00_Thumnail0", typeof(UIAtlas)) as UIAtlas);
		this.anim_lobby = this.goLobby.GetComponent<Animator>();
		this.goCommon = ObjectLoader.Instance.MakeGO("UI/Lobby/Lobby_Common");
		// The common bar hangs under the camera's first child, not the grid, so it stays in place
		// while the pages scroll.
		Util.AttachTransform(this.goCommon, this.trCamera.GetChild(0));
		this.goCommon.name = "Lobby_Common";
		this.trCommon = this.goCommon.transform;
		this.trMedalStart = Util.FindChildRecursive(Util.FindChildRecursive(this.trCommon, "Start"), "Background");
		this.goMiniNotice = Util.FindChildRecursive(this.goCommon, "Adventure_notice");
		this.trMain = Util.FindChildRecursive(this.tran, "MainPanel");
		this.lbGold = Util.FindChildRecursive(this.goCommon, "Label_LobbyGold_Num").GetComponent<UILabel>();
		this.lbGem = Util.FindChildRecursive(this.goCommon, "Label_Gem_Num").GetComponent<UILabel>();
		EventDelegate eventClick = null;
		UIButton btStart = Util.FindChildRecursive(this.trCommon, "Toggle_Start").GetComponent<UIButton>();
		UIButton btLobby = Util.FindChildRecursive(this.trCommon, "Toggle_Lobby").GetComponent<UIButton>();
		UIButton btShop = Util.FindChildRecursive(this.trCommon, "Toggle_Shop").GetComponent<UIButton>();
		UIButton btDeck = Util.FindChildRecursive(this.trCommon, "Toggle_Deck").GetComponent<UIButton>();
		// Clearing first keeps the bar buttons bound to exactly one handler each, even if the
		// prefab came with onClick entries.
		btStart.onClick.Clear();
		btDeck.onClick.Clear();
		btLobby.onClick.Clear();
		btShop.onClick.Clear();
		// EventDelegate binds by method name, so renaming any OnClick handler here silently stops
		// its button.
		eventClick = new EventDelegate(this, "OnClickStart");
		btStart.onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickDeck");
		btDeck.onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickLobby");
		btLobby.onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickShop");
		btShop.onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickShop_Gold");
		Util.FindChildRecursive(this.trCommon, "Button_LobbyGold").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickShop_Gem");
		Util.FindChildRecursive(this.trCommon, "Button_Gem").GetComponent<UIButton>().onClick.Add(eventClick);
		this.centerComp = Util.FindChildRecursive(this.trMain, "UIGrid").GetComponent<UICenterOnChildStep>();
		// Any page that comes to rest in the center, by a drag or a click, is reported to
		// OnCenterPage.
		this.centerComp.onCenter = new UICenterOnChildStep.OnCenterCallback(this.OnCenterPage);
		eventClick = new EventDelegate(this, "OnClickRums");
		Util.FindChildRecursive(this.goCommon, "Button_Rum").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickOption");
		Util.FindChildRecursive(this.goCommon, "Button_Option").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickMailbox");
		Util.FindChildRecursive(this.goCommon, "Button_Message").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickMiniNoti");
		Util.FindChildRecursive(this.goCommon, "Adventure_notice_button").GetComponent<UIButton>().onClick.Add(eventClick);
		Util.FindChildRecursive(this.goLobby, "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
		Util.FindChildRecursive(this.goLobby, "Label_Bounty_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt.ToString();
		// The league icon only shows when the player's grade appears in the league table;
		// otherwise the plain picture background shows instead.
		DLL_DataTables.League.LeagueGrade leagueGrade = ConfigData.theLeagueTable.league_grade.Find((DLL_DataTables.League.LeagueGrade p) => p.grade == MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_grade);
		if (leagueGrade != null)
		{
			Util.FindChildRecursive(this.goLobby, "Sprite_Icon_League").SetActive(true);
			Util.FindChildRecursive(this.goLobby, "Sprite_MyPicBg").SetActive(false);
			Util.FindChildRecursive(this.goLobby, "Sprite_Icon_League").GetComponent<UISprite>().spriteName = leagueGrade.icon;
		}
		else
		{
			Util.FindChildRecursive(this.goLobby, "Sprite_Icon_League").SetActive(false);
			Util.FindChildRecursive(this.goLobby, "Sprite_MyPicBg").SetActive(true);
		}
		Util.FindChildRecursive(this.goLobby, "Label_Bounty_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt.ToString();
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Battleboard"), "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption("caption_battleboard");
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Battleboard"), "Label_Leaderboard_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid.ToString();
		Transform trMaskCaptain = Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Battleboard"), "Mask_other_captain").transform;
		// All captain masks are hidden, then only the one for the player's battleboard is shown;
		// bbid is 1-based and capped at the child count, so bbid 7 with 5 children shows child
		// index 4.
		int childCount = trMaskCaptain.childCount;
		for (int i = 0; i < childCount; i++)
		{
			trMaskCaptain.GetChild(i).gameObject.SetActive(false);
		}
		int bbid = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
		if (bbid > childCount)
		{
			bbid = childCount;
		}
		trMaskCaptain.GetChild(bbid - 1).gameObject.SetActive(true);
		GameObject goPointNone = Util.FindChildRecursive(this.goLobby, "Point_-");
		GameObject goPointDown = Util.FindChildRecursive(this.goLobby, "Point_Down");
		GameObject goPointUp = Util.FindChildRecursive(this.goLobby, "Point_Up");
		goPointNone.SetActive(false);
		goPointDown.SetActive(false);
		goPointUp.SetActive(false);
		// The three checks pick one indicator by the sign of the bounty point change: zero, below
		// zero or above zero, and write the raw number into its label.
		if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg == 0)
		{
			goPointNone.SetActive(true);
			Util.FindChildRecursive(goPointNone, "Label_-Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
		}
		if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg < 0)
		{
			goPointDown.SetActive(true);
			Util.FindChildRecursive(goPointDown, "Label_UpNum").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
		}
		if (MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg > 0)
		{
			goPointUp.SetActive(true);
			Util.FindChildRecursive(goPointUp, "Label_UpNum").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
		}
		Util.FindChildRecursive(this.goLobby, "Label_VictoryNum").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.srt_cur.ToString();
		eventClick = new EventDelegate(this, "OnClickBattleboard");
		Util.FindChildRecursive(this.goLobby, "Button_Battleboard").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickProfile");
		Util.FindChildRecursive(this.goLobby, "Button_Me").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickAdventure");
		Util.FindChildRecursive(this.goLobby, "Button_Adventure").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickLeaderboard");
		Util.FindChildRecursive(this.goLobby, "Button_Leaderboard").GetComponent<UIButton>().onClick.Add(eventClick);
		// The free chest countdown lives on "Label_Time"; SetFree_Box starts it and
		// Get_FreeChestTime reads it.
		this.timer = Util.FindChildRecursive(this.goLobby, "Label_Time").AddComponent<Timer>();
		this.SetFreeChestAD();
		eventClick = new EventDelegate(this, "OnClickReward_KO");
		Util.FindChildRecursive(this.goLobby, "Button_Ko").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickReward_SlayerBoss");
		Util.FindChildRecursive(this.goLobby, "Button_Boss").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClickReward_Combo");
		Util.FindChildRecursive(this.goLobby, "Button_Combo").GetComponent<UIButton>().onClick.Add(eventClick);
		eventClick = new EventDelegate(this, "OnClick_Forum");
		Util.FindChildRecursive(this.goLobby, "Button_Forum").GetComponent<UIButton>().onClick.Add(eventClick);
		this.SetFreeGemAD();
		eventClick = new EventDelegate(this, "OnClickReward_DailyCheck");
		Util.FindChildRecursive(this.goLobby, "Button_Daily").GetComponent<UIButton>().onClick.Add(eventClick);
		this.deck = this.goDeck.GetComponent<DeckController>();
		this.deck.SetDisplay();
		this.shop = this.goShop.GetComponent<ShopController>();
		this.fcPlayer = base.gameObject.AddComponent<FCPlayer>();
		GameObject goRoadmap = Util.FindChildRecursive(this.goLobby, "Button_Roadmap");
		eventClick = new EventDelegate(this, "OnClickRoadmap");
		goRoadmap.GetComponent<UIButton>().onClick.Add(eventClick);
		this.roadmap = goRoadmap.AddComponent<RoadmapContrller>();
		this.roadmap.Init();
		// Runs after all pages and controllers are in place so the scroll view sees its full
		// content.
		this.trMain.GetChild(0).BroadcastMessage("InitScrollView", SendMessageOptions.DontRequireReceiver);
		this.trMain.SendMessage("InitScrollState", SendMessageOptions.DontRequireReceiver);
		this.trDummyBanner = Util.FindChildRecursive(this.goLobby, "Dummy_Lobby_Banner").transform;
	}

	/// <summary>
	/// For content created after Awake: sends the "_Add" versions of the Awake init messages, with
	/// _root as the argument, first to _root's own subtree, then to the scroll view and the main
	/// panel.
	/// </summary>
	public void RefreshDrag(GameObject _root)
	{
		_root.BroadcastMessage("InitScrollView_Add", _root, SendMessageOptions.DontRequireReceiver);
		this.trMain.GetChild(0).SendMessage("InitScrollView_Add", _root, SendMessageOptions.DontRequireReceiver);
		this.trMain.SendMessage("InitScrollState_Add", _root, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Runs after Awake, so every reference found there can be used here.
	/// </summary>
	private void Start()
	{
		MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
		MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Players_Battleboard_{0}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));
		this.ratio = 1f / base.transform.localScale.x;
		if (this.spring == null)
		{
			this.spring = Util.FindChildRecursive(base.gameObject, "MainPanel").transform.GetChild(0).GetComponent<SpringPanel>();
		}
		this.completeAppear = false;
		// Started by name; it hides the loading screen after the intro animations begin.
		base.StartCoroutine("ShowLobbyUI");
		this.UpdateItem();
		this.SetFree_Box();
		SoundManager.Instance.BGMOn_Name("BGM_1");
		SoundManager.Instance.PlayEffectAmbient("EF_210");
		// Only one upgrade popup opens: clupgrade 1 opens the league start popup, any higher value
		// opens league up, and bbupgrade is only checked when clupgrade is 0 or less.
		if (MonoSingleton<MyUserData>.instance.clupgrade > 0)
		{
			if (MonoSingleton<MyUserData>.instance.clupgrade == 1)
			{
				PageManager.Instance.OpenPage("Popup_LeagueStart", string.Empty, null);
			}
			else
			{
				PageManager.Instance.OpenPage("Popup_League_Up", string.Empty, null);
			}
		}
		else if (MonoSingleton<MyUserData>.instance.bbupgrade > 0)
		{
			PageManager.Instance.OpenPage("Popup_Battleboard_Up", string.Empty, null);
		}
		this.deck_tuto = false;
		// Step 4 is the deck tutorial and step 3 the lobby tutorial; a step counts as pending only
		// when it is in the list and not done.
		DLL_Common.UserAssets.TutorialInfo deckTutoInfo = MonoSingleton<MyUserData>.instance.srvData.tuto_list.Find((DLL_Common.UserAssets.TutorialInfo p) => p.tuto_step == 4);
		if (deckTutoInfo != null && !deckTutoInfo.bDone)
		{
			this.deck_tuto = true;
		}
		bool lobbyTuto = false;
		DLL_Common.UserAssets.TutorialInfo lobbyTutoInfo = MonoSingleton<MyUserData>.instance.srvData.tuto_list.Find((DLL_Common.UserAssets.TutorialInfo p) => p.tuto_step == 3);
		if (lobbyTutoInfo != null && !lobbyTutoInfo.bDone)
		{
			lobbyTuto = true;
		}
		// When the lobby tutorial is pending, its popup reports completion on close and the
		// activated-lobby request is not sent here; otherwise it is sent only when coming from the
		// title.
		if (lobbyTuto)
		{
			PageManager.Instance.OpenPageParam<DLL_Common.UserAssets.TutorialInfo>("Popup_Tutorial", lobbyTutoInfo, new DelegateClose(this.CompleteLobbyTutorial));
		}
		else if (MonoSingleton<GameManager>.instance.FromTitle)
		{
			this.ActivateedLobby();
		}
		this.SetMiniBanner();
		this.UpdateMail_Dot();
		this.UpdateShop_Dot();
		this.CheckAppPar();
	}

	/// <summary>
	/// Clears the banner slot, then builds the server's banner (if any) from its bundle and prefab.
	/// A banner with a "Label_Time" child gets either a live countdown or a fixed caption, and a
	/// banner with a UIButton opens the shop package on click.
	/// </summary>
	public void SetMiniBanner()
	{
		int childCount = this.trDummyBanner.childCount;
		if (childCount > 0)
		{
			// Goes from the last child back to the first and detaches each one before Destroy,
			// which only takes effect at the end of the frame, so the slot is empty at once.
			for (int i = childCount; i > 0; i--)
			{
				Transform child = this.trDummyBanner.GetChild(i - 1);
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		if (MonoSingleton<MyUserData>.instance.srvData.banner != null)
		{
			GameObject goBanner = ObjectLoader.Instance.MakeGO(MonoSingleton<MyUserData>.instance.srvData.banner.bundle, MonoSingleton<MyUserData>.instance.srvData.banner.prefab);
			if (null == goBanner)
			{
				return;
			}
			Util.AttachTransform(goBanner, this.trDummyBanner);
			GameObject goBannerTime = Util.FindChildRecursive(goBanner, "Label_Time");
			if (null != goBannerTime)
			{
				this.lbBannerTimer = goBannerTime.GetComponent<UILabel>();
				if (MonoSingleton<MyUserData>.instance.srvData.banner.isExpire)
				{
					// Started and stopped by name so a second call to this method replaces the
					// running countdown instead of adding another one.
					base.StopCoroutine("BannerTimer");
					base.StartCoroutine("BannerTimer", MonoSingleton<MyUserData>.instance.srvData.banner.remainsec);
				}
				else if (this.lbBannerTimer != null)
				{
					this.lbBannerTimer.text = Util.GetCaption("caption_pack_time_one");
				}
			}
			UIButton btBanner = goBanner.GetComponent<UIButton>();
			if (btBanner != null)
			{
				btBanner.onClick.Add(new EventDelegate(this, "OnClickMiniBanner"));
			}
		}
	}

	/// <summary>
	/// Counts down _time seconds from now on the game clock, writing the day-formatted remainder
	/// once a second. With _time 3, the labels go 3, 2, 1, then 0 on the last pass, before the loop
	/// exits. Does nothing if no timer label was found.
	/// </summary>
	private IEnumerator BannerTimer(int _time)
	{
		if (this.lbBannerTimer == null)
		{
			yield break;
		}
		int end_time = GameManager.GametimeSinceStartup + _time;
		int remain = end_time - GameManager.GametimeSinceStartup;
		while (remain > 0)
		{
			remain = end_time - GameManager.GametimeSinceStartup;
			this.lbBannerTimer.text = Util.GetStringTimerUnit_Day(remain);
			yield return Util.GetWaitForSeconds(1f);
		}
		yield return null;
	}

	/// <summary>
	/// Same page switch as OnClickShop, wrapped by the shop's package-tab calls so the shop opens
	/// on packages.
	/// </summary>
	private void OnClickMiniBanner()
	{
		this.shop.OnClickPackage();
		this.centerComp.currentIndex = 2;
		this.spring.target = new Vector3(-this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
		WebSocketStateLobby.Instance.Request_Shop_Enter();
		this.shop.OnClickPackage_GO();
	}

	public void ActivateedLobby()
	{
		WebSocketStateLobby.Instance.Request_ActivatedLobby();
	}

	/// <summary>
	/// Asks for an app rating only while checkAppPar is 1 or less, and only when the win count
	/// exactly equals one of the six RateApp constants; between those counts nothing happens.
	/// </summary>
	private void CheckAppPar()
	{
		if (MonoSingleton<MyUserData>.instance.checkAppPar > 1)
		{
			return;
		}
		if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_1)
		{
			SDKManager.Instance.AppRate();
		}
		else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_2)
		{
			SDKManager.Instance.AppRate();
		}
		else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_3)
		{
			SDKManager.Instance.AppRate();
		}
		else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_4)
		{
			SDKManager.Instance.AppRate();
		}
		else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_5)
		{
			SDKManager.Instance.AppRate();
		}
		else if (MonoSingleton<MyUserData>.instance.wins == DLL_Common.Constraints.CommonConstraints.RateApp_CT_6)
		{
			SDKManager.Instance.AppRate();
		}
	}

	/// <summary>
	/// Comparer for List.Sort that puts nodes in ascending daycode order; equal daycodes compare as
	/// 0.
	/// </summary>
	private int SortHistoryDay(DLL_Common.Protocol.Lobby.Response_CheckIn.DailyScoreNode a, DLL_Common.Protocol.Lobby.Response_CheckIn.DailyScoreNode b)
	{
		if (a.daycode == b.daycode)
		{
			return 0;
		}
		if (a.daycode < b.daycode)
		{
			return -1;
		}
		if (a.daycode > b.daycode)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Close callback for the lobby tutorial popup opened in Start; reports step 3 as done.
	/// </summary>
	private void CompleteLobbyTutorial()
	{
		WebSocketStateLobby.Instance.Request_Complete_LB_Tutorial(3);
	}

	/// <summary>
	/// Waits 0.3 seconds, then plays the "appear" animation from its first frame on the lobby page
	/// and the common bar, and hides the shared loading object.
	/// </summary>
	private IEnumerator ShowLobbyUI()
	{
		yield return Util.GetWaitForSeconds(0.3f);
		Util.FindChildRecursive(this.trMain, "Lobby").GetComponent<Animator>().Play("appear", 0, 0f);
		this.trCommon.GetComponent<Animator>().Play("appear", 0, 0f);
		MonoSingleton<GameManager>.instance.goLoading.SetActive(false);
		yield break;
	}

	public void EnterShopMakeList()
	{
		this.shop.EnterShopMakeList();
	}

	/// <summary>
	/// Rebuilds the shop list and then refreshes it, for when the player comes back from a game.
	/// </summary>
	public void UpdateShopList_FromInGame()
	{
		this.shop.EnterShopMakeList();
		this.shop.UpdateShopList();
	}

	/// <summary>
	/// Refreshes every currency-driven display: gold and gem labels, each medal chest from the
	/// config table, the shop daily cards and packages, and the deck totals for the current deck
	/// (deckid is 1-based).
	/// </summary>
	public void UpdateItem()
	{
		this.SetGold();
		this.SetGem();
		foreach (DLL_DataTables.Rewards.BonusChests_GamePointChestDesc chestDesc in ConfigData.theBonusChestsDataTable.gpChest_List)
		{
			this.SetReward_Box(chestDesc.chidx);
		}
		this.RefreshShopDailyCard();
		this.RefreshShopPackage();
		this.deck.Refresh_HP_Gold_Total(MonoSingleton<MyUserData>.instance.deckid - 1);
	}

	public void SetNickName()
	{
		Util.FindChildRecursive(this.goLobby, "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
	}

	public void RefreshShopPackage()
	{
		this.shop.RefreshPackage();
	}

	public void RefreshShopDailyCard()
	{
		this.shop.RefreshDailyCard();
		this.UpdateNewCard_Dot();
	}

	public void RefreshShopDailyCard_Price()
	{
		this.shop.RefreshDailyCard_Price();
	}

	public void RefreshShopDiceCard()
	{
		this.shop.RefreshDiceCard();
		this.UpdateNewCard_Dot();
	}

	/// <summary>
	/// Shows the captain of the current deck's first captain slot. The prefab path ends with the
	/// card id, and the captain goes under the "Captain_Dummy" child named after that id, or
	/// straight under "Captain_Dummy" if there is none. Captains already under any slot are
	/// unloaded first; the new one is attached after that loop, so it is not unloaded with them.
	/// </summary>
	public void UpdateCaptainLobby()
	{
		int dataID = Util.GetCardID_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots[0].card_sid);
		GameObject goCaptain = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Captain/Spine/Captain_" + dataID.ToString());
		Transform trCaptainDummy = Util.FindChildRecursive(this.goLobby, "Captain_Dummy").transform;
		Transform trCaptainSlot = Util.FindChildRecursive(trCaptainDummy, dataID.ToString());
		int childCount = trCaptainDummy.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = trCaptainDummy.GetChild(i);
			if (child.childCount > 0)
			{
				ObjectLoader.Instance.Unload(child.GetChild(0).gameObject);
			}
		}
		if (trCaptainSlot == null)
		{
			Util.AttachTransform(goCaptain, trCaptainDummy);
		}
		else
		{
			Util.AttachTransform(goCaptain, trCaptainSlot);
		}
		goCaptain.GetComponent<AnimController>().InitAnim("idle", true, 2, true);
	}

	/// <summary>
	/// New cards win over upgrades: if any new card exists, the "new" mark shows and the upgrade
	/// count hides; otherwise the count shows only when at least one card can be upgraded.
	/// </summary>
	public void UpdateNewCard_Dot()
	{
		if (MonoSingleton<MyUserData>.instance.GetNewCardList().Count < 1)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Sprite_New").SetActive(false);
			int upgradeCardCount = this.deck.GetUpgradeCardCount();
			if (upgradeCardCount > 0)
			{
				Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Label_Upgrade_Count").SetActive(true);
				Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Label_Upgrade_Count").GetComponent<UILabel>().text = upgradeCardCount.ToString();
			}
			else
			{
				Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Label_Upgrade_Count").SetActive(false);
			}
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Sprite_New").SetActive(true);
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Deck"), "Label_Upgrade_Count").SetActive(false);
		}
	}

	public void UpdateAdventure_Dot(int _count)
	{
		if (_count > 0)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Adventure"), "Sprite_New").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Adventure"), "Sprite_New").SetActive(false);
		}
	}

	/// <summary>
	/// Reads the server's new-mail count; the overload below takes the count from the caller
	/// instead.
	/// </summary>
	public void UpdateMail_Dot()
	{
		if (MonoSingleton<MyUserData>.instance.srvData.Mail_NewCount > 0)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Button_Message"), "Sprite_New").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Button_Message"), "Sprite_New").SetActive(false);
		}
	}

	public void ShowMail_Dot()
	{
		Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Button_Message"), "Sprite_New").SetActive(true);
	}

	public void UpdateMail_Dot(int _count)
	{
		if (_count > 0)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Button_Message"), "Sprite_New").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Button_Message"), "Sprite_New").SetActive(false);
		}
	}

	/// <summary>
	/// Compares the server date packed as month times 100 plus day against the stored shop visit
	/// date, so 7 March gives 307; the shop dot shows on any day the shop has not been entered.
	/// </summary>
	public void UpdateShop_Dot()
	{
		int monthday = MonoSingleton<MyUserData>.instance.srvData.srvTime.Month * 100 + MonoSingleton<MyUserData>.instance.srvData.srvTime.Day;
		if (MonoSingleton<MyUserData>.instance.EnterShopDate != monthday)
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Shop"), "Sprite_New").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(Util.FindChildRecursive(this.goCommon, "Shop"), "Sprite_New").SetActive(false);
		}
	}

	public void UpdateCard(DLL_Common.UserAssets.CaptainCardItem _card)
	{
		this.deck.UpdateCard(_card);
	}

	public void UpdateCard(DLL_Common.UserAssets.ShipCardItem _card)
	{
		this.deck.UpdateCard(_card);
	}

	public void UpdateCard(DLL_Common.UserAssets.DiceItem _card)
	{
		this.deck.UpdateCard(_card);
	}

	public void UpdateCard(DLL_Common.UserAssets.CrewCardItem _card)
	{
		this.deck.UpdateCard(_card);
	}

	/// <summary>
	/// "N0" formats with group separators and no decimals for the current culture, so 1234567 shows
	/// as 1,234,567 where the separator is a comma.
	/// </summary>
	public void SetGem()
	{
		this.lbGem.text = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency.ToString("N0");
	}

	public void SetGold()
	{
		this.lbGold.text = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency.ToString("N0");
	}

	/// <summary>
	/// These setters only change the labels; the stored currency is not touched, so effects can
	/// count up to a value before UpdateItem sets the real one.
	/// </summary>
	public void SetDisplayGold_WithSound(long _value)
	{
		this.lbGold.text = _value.ToString("N0");
		SoundManager.Instance.PlayEffect_ID("EF_76", false);
	}

	public void SetDisplayGold(long _value)
	{
		this.lbGold.text = _value.ToString("N0");
	}

	public void SetDisplayGem_WithSound(long _value)
	{
		this.lbGem.text = _value.ToString("N0");
		SoundManager.Instance.PlayEffect_ID("EF_77", false);
	}

	public void SetDisplayGem(long _value)
	{
		this.lbGem.text = _value.ToString("N0");
	}

	public void SetDisplayIngameGold(long _value)
	{
		this.deck.lbTotalGOLD.text = _value.ToString("N0");
		SoundManager.Instance.PlayEffect_ID("EF_77", false);
	}

	/// <summary>
	/// The effect methods below run FCPlayer coroutines on this component, so they stop if this
	/// object is disabled or destroyed.
	/// </summary>
	public void GetGameGoldPlay(Transform _tr, int _count)
	{
		base.StartCoroutine(this.fcPlayer.GetGameGoldEffectPlay(_tr, _count));
	}

	public void GetGoldPlay_Shop(long _sicode)
	{
		base.StartCoroutine(this.fcPlayer.GetGoldEffectPlay_Shop(_sicode));
	}

	public void GetGemPlay_Shop(long _sicode)
	{
		base.StartCoroutine(this.fcPlayer.GetGemEffectPlay_Shop(_sicode));
	}

	public void GetGoldPlay(Transform _tr, int _count)
	{
		base.StartCoroutine(this.fcPlayer.GetGoldEffectPlay(_tr, _count));
	}

	public void GetGoldPlay(Vector3 _pos, int _count)
	{
		base.StartCoroutine(this.fcPlayer.GetGoldEffectPlay(_pos, _count));
	}

	public void GetGemPlay(Transform _tr, int _count)
	{
		base.StartCoroutine(this.fcPlayer.GetGemEffectPlay(_tr, _count));
	}

	public void GetGold(int _gold)
	{
		this.fcPlayer.GetGoldLabelPlay(_gold);
	}

	public void GetGem(long _gem)
	{
		this.fcPlayer.GetGemLabelPlay(_gem);
	}

	public void GetGameGold(int _gamegold)
	{
		this.fcPlayer.GetGameGoldLabelPlay(_gamegold);
	}

	private void OnClickWins()
	{
		PageManager.Instance.OpenPage("Popup_WinningStreak", string.Empty, null);
	}

	/// <summary>
	/// Marks the intro as finished, which lets FixedUpdate start showing notices. If the server
	/// sent medals, the start button plays its throw animation once and each medal type with a
	/// count above zero starts its own fly effect.
	/// </summary>
	private void OnCompleteLobbyAppear()
	{
		this.completeAppear = true;
		if (MonoSingleton<MyUserData>.instance.srvMedal == null)
		{
			return;
		}
		if (MonoSingleton<MyUserData>.instance.srvMedal.ko > 0 || MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals > 0 || MonoSingleton<MyUserData>.instance.srvMedal.combo > 0)
		{
			this.goCommon.GetComponentInChildren<Animator>().Play("lobby_start_btn_throw", 2, 0f);
		}
		if (MonoSingleton<MyUserData>.instance.srvMedal.ko > 0)
		{
			base.StartCoroutine(this.fcPlayer.GetKOEffectPlay());
		}
		if (MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals > 0)
		{
			base.StartCoroutine(this.fcPlayer.GetBossEffectPlay());
		}
		if (MonoSingleton<MyUserData>.instance.srvMedal.combo > 0)
		{
			base.StartCoroutine(this.fcPlayer.GetComboEffectPlay());
		}
	}

	private void OnClick_Forum()
	{
		MonoSingleton<NaverCafeManager>.instance.ExecuteHome();
	}

	private void TestAd(bool _value)
	{
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
		Debug.Log(_value);
	}

	/// <summary>
	/// Resets both ad timers from the current server list; a timer whose ad type is not in the list
	/// keeps its old state.
	/// </summary>
	public void Update_AD()
	{
		DLL_Common.UserAssets.ViewAdInfo gemAdInfo = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find((DLL_Common.UserAssets.ViewAdInfo p) => p.type == DLL_Common.UserAssets.ViewAdType.FreeGem);
		if (gemAdInfo != null)
		{
			this.timer_slider.SetTimer(gemAdInfo.type, gemAdInfo.remaincnt, gemAdInfo.remainsec, gemAdInfo.maxsec, gemAdInfo.timesec);
		}
		DLL_Common.UserAssets.ViewAdInfo chestAdInfo = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find((DLL_Common.UserAssets.ViewAdInfo p) => p.type == DLL_Common.UserAssets.ViewAdType.OpenChestFree);
		if (chestAdInfo != null)
		{
			this.timer_ad_chest.SetTimer(chestAdInfo.type, chestAdInfo.remaincnt, chestAdInfo.remainsec, chestAdInfo.maxsec, chestAdInfo.timesec);
		}
	}

	/// <summary>
	/// Attaches the free gem ad timer to "Button_Free"; if the server list has no FreeGem entry,
	/// the timer is left with no time set and only the list size is logged.
	/// </summary>
	private void SetFreeGemAD()
	{
		this.timer_slider = Util.FindChildRecursive(this.goLobby, "Button_Free").AddComponent<Timer_Slider>();
		this.timer_slider.Init(string.Empty, "OnClick_FreeGemAD", string.Empty, "Label_Free");
		DLL_Common.UserAssets.ViewAdInfo viewAdInfo = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find((DLL_Common.UserAssets.ViewAdInfo p) => p.type == DLL_Common.UserAssets.ViewAdType.FreeGem);
		if (viewAdInfo != null)
		{
			this.timer_slider.SetTimer(viewAdInfo.type, viewAdInfo.remaincnt, viewAdInfo.remainsec, viewAdInfo.maxsec, viewAdInfo.timesec);
		}
		else
		{
			UnityEngine.Debug.Log(MonoSingleton<MyUserData>.instance.srvData.viewad_list.Count);
		}
	}

	/// <summary>
	/// Passes the reward response to the free gem timer only.
	/// </summary>
	public void Handle_Response_ViewAd_Take(DLL_Common.UserAssets.ViewAdType _type)
	{
		this.timer_slider.Handle_Response_ViewAd_Take(_type);
	}

	/// <summary>
	/// Same setup as SetFreeGemAD for the free chest button, which uses a progress bar instead of a
	/// label; with no matching entry nothing is set.
	/// </summary>
	private void SetFreeChestAD()
	{
		this.timer_ad_chest = Util.FindChildRecursive(this.goLobby, "Button_Freechest").AddComponent<Timer_Slider>();
		this.timer_ad_chest.Init(string.Empty, "OnClick_FreeChest", "Progress Bar_AD", string.Empty);
		DLL_Common.UserAssets.ViewAdInfo viewAdInfo = MonoSingleton<MyUserData>.instance.srvData.viewad_list.Find((DLL_Common.UserAssets.ViewAdInfo p) => p.type == DLL_Common.UserAssets.ViewAdType.OpenChestFree);
		if (viewAdInfo != null)
		{
			this.timer_ad_chest.SetTimer(viewAdInfo.type, viewAdInfo.remaincnt, viewAdInfo.remainsec, viewAdInfo.maxsec, viewAdInfo.timesec);
		}
	}

	private void OnClickReward_DailyCheck()
	{
		WebSocketStateLobby.Instance.Request_Attendance_GetList();
	}

	/// <summary>
	/// Seconds left on the free chest countdown, as held by the Timer on "Label_Time".
	/// </summary>
	public long Get_FreeChestTime()
	{
		return this.timer.remain;
	}

	/// <summary>
	/// Does nothing when the server list has no free chest. When the countdown has reached zero,
	/// the gacha popup opens and plays the refresh animation on close; otherwise a locally built
	/// error response is shown in the common popup.
	/// </summary>
	public void OnClickReward_FreeChest()
	{
		if (MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list.Count < 1)
		{
			return;
		}
		if (this.timer.remain <= 0)
		{
			DeleGenericOneParam<int> acc = new DeleGenericOneParam<int>(this.Complete_RewardFreeChest);
			PageManager.Instance.OpenPageParamDele<DLL_Common.Enums.FreeBonusChestType, int>("Popup_Gacha_Open", DLL_Common.Enums.FreeBonusChestType.Common, acc);
		}
		else
		{
			PageManager.Instance.OpenPageParam<DLL_Common.Protocol.Lobby.CommonErrorResponse>("Popup_Common0", new DLL_Common.Protocol.Lobby.CommonErrorResponse
			{
				reqn = 0,
				emsg = null,
				rt = 35
			}, null);
		}
	}

	/// <summary>
	/// Needs a live network. Chest 1 is KO: below the needed points it shows the chest info popup;
	/// otherwise it opens the gacha and hides the chest icon until Complete_RewardChest or
	/// Error_RewardChest turns it back on.
	/// </summary>
	private void OnClickReward_KO()
	{
		if (!MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck())
		{
			return;
		}
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chestNode = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 1);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(chestNode.chidx, chestNode.bbid, chestNode.tcbox_idx);
		if (chestNode.cnt < rewardDesc.needpoint)
		{
			PageManager.Instance.OpenPageParam<DLL_Common.Enums.GamePointBonusChestType>("Popup_Box", DLL_Common.Enums.GamePointBonusChestType.KO, null);
		}
		else
		{
			DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType> acc = new DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType>(this.Complete_RewardChest);
			PageManager.Instance.OpenPageParamDele<DLL_Common.Enums.GamePointBonusChestType, DLL_Common.Enums.GamePointBonusChestType>("Popup_Gacha_Open", DLL_Common.Enums.GamePointBonusChestType.KO, acc);
			this.HideBox_KO();
		}
	}

	/// <summary>
	/// Same flow as OnClickReward_KO for chest 2, the boss chest.
	/// </summary>
	private void OnClickReward_SlayerBoss()
	{
		if (!MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck())
		{
			return;
		}
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chestNode = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 2);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(chestNode.chidx, chestNode.bbid, chestNode.tcbox_idx);
		if (chestNode.cnt < rewardDesc.needpoint)
		{
			PageManager.Instance.OpenPageParam<DLL_Common.Enums.GamePointBonusChestType>("Popup_Box", DLL_Common.Enums.GamePointBonusChestType.SlayerBoss, null);
		}
		else
		{
			DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType> acc = new DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType>(this.Complete_RewardChest);
			PageManager.Instance.OpenPageParamDele<DLL_Common.Enums.GamePointBonusChestType, DLL_Common.Enums.GamePointBonusChestType>("Popup_Gacha_Open", DLL_Common.Enums.GamePointBonusChestType.SlayerBoss, acc);
			this.HideBox_BOSS();
		}
	}

	/// <summary>
	/// Same flow as OnClickReward_KO for chest 3, the combo chest.
	/// </summary>
	private void OnClickReward_Combo()
	{
		if (!MonoSingleton<WebSocketManager>.instance.IsNetWorkStateCheck())
		{
			return;
		}
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chestNode = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 3);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(chestNode.chidx, chestNode.bbid, chestNode.tcbox_idx);
		if (chestNode.cnt < rewardDesc.needpoint)
		{
			PageManager.Instance.OpenPageParam<DLL_Common.Enums.GamePointBonusChestType>("Popup_Box", DLL_Common.Enums.GamePointBonusChestType.Combo, null);
		}
		else
		{
			DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType> acc = new DeleGenericOneParam<DLL_Common.Enums.GamePointBonusChestType>(this.Complete_RewardChest);
			PageManager.Instance.OpenPageParamDele<DLL_Common.Enums.GamePointBonusChestType, DLL_Common.Enums.GamePointBonusChestType>("Popup_Gacha_Open", DLL_Common.Enums.GamePointBonusChestType.Combo, acc);
			this.HideBox_COMBO();
		}
	}

	private void Complete_RewardFreeChest(int _a)
	{
		this.anim_lobby.Play("loby_chest_free_reflesh", 1, 0f);
	}

	/// <summary>
	/// Animator layers are split per chest, the same as in SetReward_Box: free chest 1, combo 2, KO
	/// 3, boss 4. After the matching refresh clip plays, all three chest icons are shown again
	/// whichever chest was opened.
	/// </summary>
	public void Complete_RewardChest(DLL_Common.Enums.GamePointBonusChestType _type)
	{
		if (_type == DLL_Common.Enums.GamePointBonusChestType.Combo)
		{
			this.anim_lobby.Play("loby_chest_combo_reflesh", 2, 0f);
		}
		else if (_type == DLL_Common.Enums.GamePointBonusChestType.KO)
		{
			this.anim_lobby.Play("loby_chest_ko_reflesh", 3, 0f);
		}
		else if (_type == DLL_Common.Enums.GamePointBonusChestType.SlayerBoss)
		{
			this.anim_lobby.Play("loby_chest_boss_reflesh", 4, 0f);
		}
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Ko"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Boss"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Combo"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
	}

	/// <summary>
	/// Shows all three chest icons again so a failed open doesn't leave one hidden.
	/// </summary>
	public void Error_RewardChest()
	{
		Debug.Log("Error_RewardChest");
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Ko"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Boss"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Combo"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = true;
	}

	public void HideBox_KO()
	{
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Ko"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = false;
	}

	public void HideBox_BOSS()
	{
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Boss"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = false;
	}

	public void HideBox_COMBO()
	{
		Util.FindChildRecursive(Util.FindChildRecursive(this.goLobby, "Button_Combo"), "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().enabled = false;
	}

	/// <summary>
	/// Starts the lobby countdown from the first free chest's remaining time; with no free chest
	/// the timer is left as it is.
	/// </summary>
	public void SetFree_Box()
	{
		if (MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list.Count < 1)
		{
			return;
		}
		this.timer.SetFreeBoxTimer(MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC.list[0].RemainTime);
	}

	public void SetReward_Box_All()
	{
		foreach (DLL_DataTables.Rewards.BonusChests_GamePointChestDesc chestDesc in ConfigData.theBonusChestsDataTable.gpChest_List)
		{
			this.SetReward_Box(chestDesc.chidx);
		}
	}

	public void SetFreeBoxFullIdle()
	{
		this.anim_lobby.Play("open_able_idle", 1, 0f);
	}

	/// <summary>
	/// chidx 1, 2 and 3 are KO, boss and combo. Medals just earned are subtracted from the stored
	/// count so the fly effects can add them visibly: a count of 7 with 2 new medals and 10 needed
	/// gives 5, shown as "5/10" and a half-full bar. A current value or requirement below 1 shows
	/// zero, which also covers a zero requirement. At 1 or more the chest's layer plays its ready
	/// idle, the "ready" child (index 3) shows and the label switches to the available caption.
	/// </summary>
	public void SetReward_Box(int _chidx)
	{
		int newMedalCount = 0;
		if (MonoSingleton<MyUserData>.instance.srvMedal != null)
		{
			if (_chidx == 1)
			{
				newMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.ko;
			}
			if (_chidx == 2)
			{
				newMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals;
			}
			if (_chidx == 3)
			{
				newMedalCount = MonoSingleton<MyUserData>.instance.srvMedal.combo;
			}
		}
		GameObject root = null;
		if (_chidx == 1)
		{
			root = Util.FindChildRecursive(this.goLobby, "Button_Ko");
		}
		if (_chidx == 2)
		{
			root = Util.FindChildRecursive(this.goLobby, "Button_Boss");
		}
		if (_chidx == 3)
		{
			root = Util.FindChildRecursive(this.goLobby, "Button_Combo");
		}
		// The server list must hold a node for this chidx; its bbid and tcbox_idx pick the reward
		// row and the chest icon.
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == _chidx);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(_chidx, chest.bbid, chest.tcbox_idx);
		int curPoint = chest.cnt - newMedalCount;
		int needpoint = rewardDesc.needpoint;
		float progress = (float)curPoint / needpoint;
		if (curPoint < 1 || needpoint < 1)
		{
			progress = 0f;
		}
		UIProgressBar progressBar = Util.FindChildRecursive(root, "Progress Bar").GetComponent<UIProgressBar>();
		progressBar.value = progress;
		if (progress >= 1f)
		{
			if (_chidx == 1)
			{
				this.anim_lobby.Play("open_able_idle", 3, 0f);
			}
			if (_chidx == 2)
			{
				this.anim_lobby.Play("open_able_idle", 4, 0f);
			}
			if (_chidx == 3)
			{
				this.anim_lobby.Play("open_able_idle", 2, 0f);
			}
			progressBar.transform.GetChild(3).gameObject.SetActive(true);
			Util.FindChildRecursive(root, "Label_Quest_Num").GetComponent<UILabel>().text = Util.GetCaption("chest_point_available");
		}
		else
		{
			progressBar.transform.GetChild(3).gameObject.SetActive(false);
			Util.FindChildRecursive(root, "Label_Quest_Num").GetComponent<UILabel>().text = curPoint.ToString() + "/" + needpoint.ToString();
		}
		DLL_DataTables.DropContainers.TCBoxPrimeInfo tcBoxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find((DLL_DataTables.DropContainers.TCBoxPrimeInfo p) => p.tcbox_idx == chest.tcbox_idx);
		if (tcBoxInfo != null)
		{
			Util.FindChildRecursive(root, "Sprite_Icon_Rewardbox0").GetComponent<UISprite>().spriteName = tcBoxInfo.icon;
		}
	}

	/// <summary>
	/// Sets the KO bar from a point value that can be part way through an effect, without
	/// subtracting new medals; with 4.6 of 10 the bar reads 0.46 and the label "5/10", since "0"
	/// rounds. Here the label is child 0 of the bar and child 3 is the ready mark.
	/// </summary>
	public void SetDisplayMedal_KO(float value)
	{
		GameObject goKo = Util.FindChildRecursive(this.goLobby, "Button_Ko");
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 1);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(1, chest.bbid, chest.tcbox_idx);
		int needpoint = rewardDesc.needpoint;
		float progress = value / needpoint;
		UIProgressBar progressBar = Util.FindChildRecursive(goKo, "Progress Bar").GetComponent<UIProgressBar>();
		progressBar.value = progress;
		if (progress >= 1f)
		{
			this.anim_lobby.Play("open_able_idle", 3, 0f);
			progressBar.transform.GetChild(3).gameObject.SetActive(true);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("chest_point_available");
		}
		else
		{
			progressBar.transform.GetChild(3).gameObject.SetActive(false);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = value.ToString("0") + "/" + needpoint.ToString();
		}
	}

	/// <summary>
	/// Same as SetDisplayMedal_KO for the boss chest, animator layer 4.
	/// </summary>
	public void SetDisplayMedal_BOSS(float value)
	{
		GameObject goBoss = Util.FindChildRecursive(this.goLobby, "Button_Boss");
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 2);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(2, chest.bbid, chest.tcbox_idx);
		int needpoint = rewardDesc.needpoint;
		float progress = value / needpoint;
		UIProgressBar progressBar = Util.FindChildRecursive(goBoss, "Progress Bar").GetComponent<UIProgressBar>();
		progressBar.value = progress;
		if (progress >= 1f)
		{
			this.anim_lobby.Play("open_able_idle", 4, 0f);
			progressBar.transform.GetChild(3).gameObject.SetActive(true);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("chest_point_available");
		}
		else
		{
			progressBar.transform.GetChild(3).gameObject.SetActive(false);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = value.ToString("0") + "/" + needpoint.ToString();
		}
	}

	/// <summary>
	/// Same as SetDisplayMedal_KO for the combo chest, animator layer 2.
	/// </summary>
	public void SetDisplayMedal_COMBO(float value)
	{
		GameObject goCombo = Util.FindChildRecursive(this.goLobby, "Button_Combo");
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode chest = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == 3);
		DLL_DataTables.Rewards.BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(3, chest.bbid, chest.tcbox_idx);
		int needpoint = rewardDesc.needpoint;
		float progress = value / needpoint;
		UIProgressBar progressBar = Util.FindChildRecursive(goCombo, "Progress Bar").GetComponent<UIProgressBar>();
		progressBar.value = progress;
		if (progress >= 1f)
		{
			this.anim_lobby.Play("open_able_idle", 2, 0f);
			progressBar.transform.GetChild(3).gameObject.SetActive(true);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("chest_point_available");
		}
		else
		{
			progressBar.transform.GetChild(3).gameObject.SetActive(false);
			progressBar.transform.GetChild(0).GetComponent<UILabel>().text = value.ToString("0") + "/" + needpoint.ToString();
		}
	}

	public void SetDisplayIngameGold(float value)
	{
	}

	private void OnClickGolds()
	{
	}

	private void OnClickGems()
	{
	}

	private void OnClickRums()
	{
		LobbyManager.Instance.ShopFreeRums();
	}

	private void OnClickOption()
	{
		LobbyManager.Instance.Option();
	}

	private void OnClickMailbox()
	{
		LobbyManager.Instance.Mailbox();
	}

	private void OnClickAdventure()
	{
		LobbyManager.Instance.Adventure();
	}

	private void OnClickLeaderboard()
	{
		LobbyManager.Instance.Leaderboard();
	}

	private void OnClickProfile()
	{
		LobbyManager.Instance.Profile();
	}

	private void OnClickRoadmap()
	{
		PageManager.Instance.OpenPage("Popup_Battleboard_Loadmap", string.Empty, null);
	}

	private void OnClickBattleboard()
	{
		LobbyManager.Instance.Battleboard();
	}

	private void OnClickStart()
	{
		this.Result_Start(1);
	}

	/// <summary>
	/// Only a positive value plays the start sound and joins a game; OnClickStart always passes 1.
	/// </summary>
	private void Result_Start(int _value)
	{
		if (0 < _value)
		{
			SoundManager.Instance.PlayEffect_ID("EF_103", false);
			LobbyManager.Instance.JoinIngame();
		}
	}

	/// <summary>
	/// Centers the shop (index 2) by moving the panel one cell left, then asks the server to enter
	/// the shop.
	/// </summary>
	private void OnClickShop()
	{
		this.centerComp.currentIndex = 2;
		this.spring.target = new Vector3(-this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
		WebSocketStateLobby.Instance.Request_Shop_Enter();
	}

	/// <summary>
	/// The shop goods tab is selected before the page moves, and the gold section is shown after
	/// the shop entry request goes out.
	/// </summary>
	private void OnClickShop_Gold()
	{
		this.shop.OnClickGoogs();
		this.centerComp.currentIndex = 2;
		this.spring.target = new Vector3(-this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
		WebSocketStateLobby.Instance.Request_Shop_Enter();
		this.shop.OnClickGOLD_GO();
	}

	/// <summary>
	/// Same as OnClickShop_Gold but ends on the gem section.
	/// </summary>
	public void OnClickShop_Gem()
	{
		this.shop.OnClickGoogs();
		this.centerComp.currentIndex = 2;
		this.spring.target = new Vector3(-this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
		WebSocketStateLobby.Instance.Request_Shop_Enter();
		this.shop.OnClickGEM_GO();
	}

	/// <summary>
	/// Index 1 and target zero center the lobby, which sits at the grid origin.
	/// </summary>
	private void OnClickLobby()
	{
		this.centerComp.currentIndex = 1;
		this.spring.target = new Vector3(0f, 0f, 0f);
		this.spring.enabled = true;
	}

	/// <summary>
	/// The deck sits one cell left, so the panel moves one cell right. The first visit while step 4
	/// is pending plays the deck tutorial.
	/// </summary>
	private void OnClickDeck()
	{
		this.centerComp.currentIndex = 0;
		this.spring.target = new Vector3(this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
		if (this.deck_tuto)
		{
			this.tutorial.PlayDeckTutorial();
			this.deck_tuto = false;
		}
	}

	/// <summary>
	/// Runs when a page comes to rest in the center. The page name picks its bar toggle ("Shop"
	/// gives "Toggle_Shop"). The switch sound plays only if that toggle was off, the shop page asks
	/// the server to enter, and the deck page can play the pending deck tutorial here as well as
	/// from OnClickDeck.
	/// </summary>
	public void OnCenterPage(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		this.sb.Remove(0, this.sb.Length);
		this.sb.Append("Toggle_");
		this.sb.Append(go.name);
		UIToggle toggle = Util.FindChildRecursive(this.trCommon, this.sb.ToString()).GetComponent<UIToggle>();
		if (!toggle.value)
		{
			SoundManager.Instance.PlayEffect_ID("EF_47", false);
		}
		toggle.Set(true, true);
		if (go.name.Equals("Shop"))
		{
			WebSocketStateLobby.Instance.Request_Shop_Enter();
		}
		if (this.deck_tuto && go.name.Equals("Deck"))
		{
			this.tutorial.PlayDeckTutorial();
			this.deck_tuto = false;
		}
	}

	public void DeckTutoPage()
	{
		this.centerComp.currentIndex = 0;
		this.spring.target = new Vector3(this.gridBase.cellWidth, 0f, 0f);
		this.spring.enabled = true;
	}

	/// <summary>
	/// Only queues the notice; FixedUpdate shows it once the intro is done and no other notice is
	/// playing.
	/// </summary>
	public void SetNoticeBottom(LobbyGUIManager.NoticeMini.NoticeType _type, string _title, string _desc)
	{
		LobbyGUIManager.NoticeMini noticeMini = new LobbyGUIManager.NoticeMini();
		noticeMini.type = _type;
		noticeMini.title = _title;
		noticeMini.desc = _desc;
		this.qNoticeMini.Enqueue(noticeMini);
	}

	/// <summary>
	/// Takes the next notice, marks the queue as playing until OnCompleteNoticeMini runs, fills
	/// both labels, shows the FIND background or the complete background, and plays the notice clip
	/// on animator layer 1.
	/// </summary>
	private void SetNiticeMini()
	{
		this.state_mini = LobbyGUIManager.NoticeMiniState.play;
		LobbyGUIManager.NoticeMini noticeMini = this.qNoticeMini.Dequeue();
		Util.FindChildRecursive(this.goMiniNotice, "Label_Title00").GetComponent<UILabel>().text = noticeMini.title;
		Util.FindChildRecursive(this.goMiniNotice, "Label_Title01").GetComponent<UILabel>().text = noticeMini.desc;
		if (noticeMini.type == LobbyGUIManager.NoticeMini.NoticeType.FIND)
		{
			Util.FindChildRecursive(this.goMiniNotice, "Sprite_Acventure_Bg").SetActive(true);
			Util.FindChildRecursive(this.goMiniNotice, "Sprite_Acventure_Bg_Complete").SetActive(false);
		}
		else
		{
			Util.FindChildRecursive(this.goMiniNotice, "Sprite_Acventure_Bg").SetActive(false);
			Util.FindChildRecursive(this.goMiniNotice, "Sprite_Acventure_Bg_Complete").SetActive(true);
		}
		this.goCommon.GetComponentInChildren<Animator>().Play("lobby_achievement_notice", 1, 0f);
	}

	/// <summary>
	/// Shows at most one notice per call, and only while none is playing, so notices never overlap.
	/// </summary>
	private void FixedUpdate()
	{
		if (!this.completeAppear)
		{
			return;
		}
		if (this.qNoticeMini.Count > 0 && this.state_mini == LobbyGUIManager.NoticeMiniState.complete)
		{
			this.SetNiticeMini();
		}
	}

	/// <summary>
	/// Back/Escape closes the top page when one is open. With none open it offers an exit popup
	/// whose answer goes to ApplicationEnd, but not while the deck tutorial is running.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (PageManager.Instance.GetCurrentPageGameObject() != null)
			{
				PageManager.Instance.ClosePage(PageManager.Instance.GetCurrentPageName());
			}
			else
			{
				if (this.tutorial.deckTutorial)
				{
					return;
				}
				PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_221"), this.dele_endgame);
				// The popup's buttons and title are set after it opens, since it is looked up
				// again by name.
				PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), Util.GetCaption("common_popup_btn02"));
				PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_220"), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// A value below 1 means the exit was cancelled. Otherwise memory and unused assets are freed
	/// before the process is killed.
	/// </summary>
	private void ApplicationEnd(int _ok)
	{
		if (_ok < 1)
		{
			UnityEngine.Debug.Log("게임종료 취소.");
		}
		else
		{
			UnityEngine.Debug.Log("게임을 종료합니다.");
			GC.Collect();
			Resources.UnloadUnusedAssets();
			Process.GetCurrentProcess().Kill();
		}
	}

	/// <summary>
	/// Ends the current notice so FixedUpdate can show the next one.
	/// </summary>
	private void OnCompleteNoticeMini()
	{
		this.state_mini = LobbyGUIManager.NoticeMiniState.complete;
	}

	private void OnClickMiniNoti()
	{
		PageManager.Instance.OpenPage("Popup_Adventure", string.Empty, null);
	}

	public void OnClickCardUse(int _index)
	{
		this.deck.CardUseClick(_index);
	}

	public void RefreshDeck()
	{
		this.deck.Refresh_Deck();
	}
}
