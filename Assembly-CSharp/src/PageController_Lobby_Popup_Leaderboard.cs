/*
 * Leaderboard popup with five tabs. Opening it or switching tabs clears both grids, shows the
 * loading object and requests the tab's top list through WebSocketStateLobby. GetLeaderboardList
 * hides the loading object and fills either the league view (goTopLeague) or the view shared by
 * the other four tabs (goOtherLeague) from the lists held in MyUserData. It creates one row per
 * rank node and shows or hides the empty and own-rank rows. The tab field holds the current tab,
 * so clicking the active tab sends no new request.
 */
using System;
using DLL_Common;
using DLL_Common.Protocol.Lobby;
using DLL_Common.RankGames;
using UnityEngine;

public class PageController_Lobby_Popup_Leaderboard : PageController
{
	protected override void Awake()
	{
		base.Awake();
		this.goTopLeague = Util.FindChildRecursive(base.gameObject, "TopLeaguer");
		this.goOtherLeague = Util.FindChildRecursive(base.gameObject, "Strainght");
		this.goLoading = Util.FindChildRecursive(base.gameObject, "Loading");
		this.top_sv = this.goTopLeague.GetComponentInChildren<UIScrollView>();
		this.other_sv = this.goOtherLeague.GetComponentInChildren<UIScrollView>();
		this.grid_top = this.goTopLeague.GetComponentInChildren<UIGrid>();
		this.grid_other = this.goOtherLeague.GetComponentInChildren<UIGrid>();
		// Both grids use Sort_Ranking, so Reposition orders rows by ranking whatever order they
		// were created in.
		this.grid_top.sorting = UIGrid.Sorting.Custom;
		this.grid_top.onCustomSort = new Comparison<Transform>(this.Sort_Ranking);
		this.grid_other.sorting = UIGrid.Sorting.Custom;
		this.grid_other.onCustomSort = new Comparison<Transform>(this.Sort_Ranking);
		EventDelegate eventDelegate = new EventDelegate(this, "OnClickClose");
		UIButton btnClose = Util.FindChildRecursive(base.gameObject, "Button_Close").GetComponent<UIButton>();
		btnClose.onClick.Add(eventDelegate);
		// One handler serves all five toggles. parameters[0] carries the toggle name, which must
		// match the strings compared in OnClick_WinType.
		eventDelegate = new EventDelegate(this, "OnClick_WinType");
		eventDelegate.parameters[0].value = "Toggle_Bounty";
		Util.FindChildRecursive(base.gameObject, "Toggle_Bounty").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.toggle1 = Util.FindChildRecursive(base.gameObject, "Toggle_Bounty").GetComponent<UIToggle>();
		eventDelegate = new EventDelegate(this, "OnClick_WinType");
		eventDelegate.parameters[0].value = "Toggle_TopLeaguer";
		Util.FindChildRecursive(base.gameObject, "Toggle_TopLeaguer").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.toggle2 = Util.FindChildRecursive(base.gameObject, "Toggle_TopLeaguer").GetComponent<UIToggle>();
		eventDelegate = new EventDelegate(this, "OnClick_WinType");
		eventDelegate.parameters[0].value = "Toggle_K.O.";
		Util.FindChildRecursive(base.gameObject, "Toggle_K.O.").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.toggle3 = Util.FindChildRecursive(base.gameObject, "Toggle_K.O.").GetComponent<UIToggle>();
		eventDelegate = new EventDelegate(this, "OnClick_WinType");
		eventDelegate.parameters[0].value = "Toggle_WinningStreak";
		Util.FindChildRecursive(base.gameObject, "Toggle_WinningStreak").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.toggle4 = Util.FindChildRecursive(base.gameObject, "Toggle_WinningStreak").GetComponent<UIToggle>();
		eventDelegate = new EventDelegate(this, "OnClick_WinType");
		eventDelegate.parameters[0].value = "Toggle_BossKill";
		Util.FindChildRecursive(base.gameObject, "Toggle_BossKill").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.toggle5 = Util.FindChildRecursive(base.gameObject, "Toggle_BossKill").GetComponent<UIToggle>();
		this.lbLeagueTime = Util.FindChildRecursive(base.gameObject, "Label_Time").GetComponent<UILabel>();
		this.lbLeagueTimeNum = Util.FindChildRecursive(base.gameObject, "Label_Time_Num").GetComponent<UILabel>();
		this.lbLeagueDesc = Util.FindChildRecursive(base.gameObject, "Label_Description").GetComponent<UILabel>();
		eventDelegate = new EventDelegate(this, "OnClickLeaderboardReward");
		Util.FindChildRecursive(base.gameObject, "Button_Reward").GetComponent<UIButton>().onClick.Add(eventDelegate);
		this.tab = LeaderBoardTabType.BTPT;
	}

	protected override void Open(int _pageCount)
	{
		this.PageCount = _pageCount;
		// Rows left from an earlier showing are cleared. The popup always starts on the Bounty
		// tab, which uses the goOtherLeague view.
		this.RemoveGridItem();
		this.goTopLeague.SetActive(false);
		this.goOtherLeague.SetActive(true);
		this.tab = LeaderBoardTabType.BTPT;
		this.toggle1.Set(true, true);
		this.goLoading.SetActive(true);
		// Rows appear only once GetLeaderboardList runs for the response; until then the loading
		// object stays visible.
		WebSocketStateLobby.Instance.Request_LeaderBoards_TopList(this.tab);
	}

	public override void Close()
	{
		base.Close();
		// Close resets the tab, the toggles and the rows, so the next Open starts from the Bounty
		// tab with empty grids.
		this.tab = LeaderBoardTabType.BTPT;
		this.toggle1.Set(true, true);
		this.toggle2.Set(false, true);
		this.toggle3.Set(false, true);
		this.toggle4.Set(false, true);
		this.toggle5.Set(false, true);
		this.RemoveGridItem();
	}

	private void SetPageData(string _result)
	{
	}

	public override void PageRefresh(string _name)
	{
	}

	private void OnClickClose()
	{
		PageManager.Instance.ClosePage(base.name);
	}

	private void OnClickLeaderboardReward()
	{
		PageManager.Instance.OpenPage("Popup_Leaderboard_Reward", string.Empty, null);
	}

	private void OnClick_WinType(string _name)
	{
		// Each branch needs both a matching name and a different current tab. For example,
		// clicking Toggle_K.O. while tab is KOWins does nothing, and unknown names are ignored.
		if (_name.Equals("Toggle_Bounty") && this.tab != LeaderBoardTabType.BTPT)
		{
			this.ProcessClickWinType(false, LeaderBoardTabType.BTPT);
		}
		if (_name.Equals("Toggle_TopLeaguer") && this.tab != LeaderBoardTabType.League)
		{
			this.ProcessClickWinType(true, LeaderBoardTabType.League);
		}
		if (_name.Equals("Toggle_BossKill") && this.tab != LeaderBoardTabType.BossKill)
		{
			this.ProcessClickWinType(false, LeaderBoardTabType.BossKill);
		}
		if (_name.Equals("Toggle_K.O.") && this.tab != LeaderBoardTabType.KOWins)
		{
			this.ProcessClickWinType(false, LeaderBoardTabType.KOWins);
		}
		if (_name.Equals("Toggle_WinningStreak") && this.tab != LeaderBoardTabType.StraightWins)
		{
			this.ProcessClickWinType(false, LeaderBoardTabType.StraightWins);
		}
	}

	/// <summary>
	/// Only the League tab passes true, which selects the goTopLeague view; all other tabs use
	/// goOtherLeague.
	/// </summary>
	private void ProcessClickWinType(bool _isTop, LeaderBoardTabType _tab)
	{
		this.RemoveGridItem();
		this.goTopLeague.SetActive(false);
		this.goOtherLeague.SetActive(false);
		if (_isTop)
		{
			this.goTopLeague.SetActive(true);
		}
		else
		{
			this.goOtherLeague.SetActive(true);
		}
		this.tab = _tab;
		this.goLoading.SetActive(true);
		WebSocketStateLobby.Instance.Request_LeaderBoards_TopList(this.tab);
	}

	private void GetLeaderboardList(LeaderBoardTabType _tab)
	{
		this.goLoading.SetActive(false);
		// Chooses the view from the tab passed in rather than from this.tab.
		if (_tab == LeaderBoardTabType.League)
		{
			this.SetTopLeague(_tab);
		}
		else
		{
			this.SetOtherLeague(_tab);
		}
	}

	/// <summary>
	/// Reads srvLeaderBoard_League whatever _tab is. It clears every toggle, then selects toggle2,
	/// the TopLeaguer toggle.
	/// </summary>
	private void SetTopLeague(LeaderBoardTabType _tab)
	{
		this.toggle1.Set(false, true);
		this.toggle2.Set(false, true);
		this.toggle3.Set(false, true);
		this.toggle4.Set(false, true);
		this.toggle5.Set(false, true);
		this.toggle2.Set(true, true);
		// The None and Calculate states show the description caption. Normal shows the remaining
		// time, formatted from remainSec. Any other state leaves the labels as they were.
		if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat == LeagueState.None)
		{
			this.lbLeagueTime.gameObject.SetActive(false);
			this.lbLeagueTimeNum.gameObject.SetActive(false);
			this.lbLeagueDesc.gameObject.SetActive(true);
			this.lbLeagueDesc.text = Util.GetCaption("lobby_leaderboard_sub");
		}
		if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat == LeagueState.Calculate)
		{
			this.lbLeagueTime.gameObject.SetActive(false);
			this.lbLeagueTimeNum.gameObject.SetActive(false);
			this.lbLeagueDesc.gameObject.SetActive(true);
			this.lbLeagueDesc.text = Util.GetCaption("lobby_leaderboard_sub");
		}
		if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.leaguestat == LeagueState.Normal)
		{
			this.lbLeagueTime.gameObject.SetActive(true);
			this.lbLeagueTimeNum.gameObject.SetActive(true);
			this.lbLeagueDesc.gameObject.SetActive(false);
			this.lbLeagueTime.text = Util.GetCaption("lobby_leaderboard_sub_time01");
			this.lbLeagueTimeNum.text = Util.GetStringTimerUnit_Day(MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.remainSec);
		}
		foreach (LeaderBoardRankNode node in MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.ranklist)
		{
			// Each row is a fresh prefab instance parented under grid_top. Turning it off and on
			// after SetNode runs its OnDisable and OnEnable again.
			GameObject goUser = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Leaderboard_User");
			Util.AttachTransform(goUser, this.grid_top.transform);
			LeaderboardUserController leaderboardUserController = goUser.GetComponent<LeaderboardUserController>();
			leaderboardUserController.SetNode(node, MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.tab);
			goUser.SetActive(false);
			goUser.SetActive(true);
		}
		// Reposition applies Sort_Ranking to the new rows.
		this.grid_top.Reposition();
		this.grid_top.enabled = true;
		if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.ranklist.Count < 1)
		{
			Util.FindChildRecursive(this.goTopLeague, "Empty_TopLeaguer").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(this.goTopLeague, "Empty_TopLeaguer").SetActive(false);
		}
		// In the league view the own row is chosen by a positive myRank.uid, and only Me_Empty is
		// toggled.
		if (MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.myRank.uid > 0L)
		{
			Util.FindChildRecursive(this.goTopLeague, "Me_Empty").SetActive(false);
			GameObject goMe = Util.FindChildRecursive(this.goTopLeague, "me");
			LeaderboardUserController myUserController = goMe.GetComponent<LeaderboardUserController>();
			// Adds the row controller to "me" if the object lacks one, so SetNode has a target.
			if (myUserController == null)
			{
				myUserController = goMe.AddComponent<LeaderboardUserController>();
			}
			myUserController.SetNode(MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.myRank, MonoSingleton<MyUserData>.instance.srvLeaderBoard_League.tab);
		}
		else
		{
			Util.FindChildRecursive(this.goTopLeague, "Me_Empty").SetActive(true);
		}
		// Scrolls back to the top after the content changes.
		this.top_sv.ResetPosition();
	}

	private void SetOtherLeague(LeaderBoardTabType _tab)
	{
		this.toggle1.Set(false, true);
		this.toggle2.Set(false, true);
		this.toggle3.Set(false, true);
		this.toggle4.Set(false, true);
		this.toggle5.Set(false, true);
		Response_LeaderBoards_TopList leaderBoard = null;
		// Tabs outside this switch, League included, leave leaderBoard null. The method then
		// returns with every toggle cleared.
		switch (_tab)
		{
		case LeaderBoardTabType.BTPT:
			this.toggle1.Set(true, true);
			leaderBoard = MonoSingleton<MyUserData>.instance.srvLeaderBoard_Bounty;
			break;
		case LeaderBoardTabType.KOWins:
			this.toggle3.Set(true, true);
			leaderBoard = MonoSingleton<MyUserData>.instance.srvLeaderBoard_KOWins;
			break;
		case LeaderBoardTabType.StraightWins:
			this.toggle4.Set(true, true);
			leaderBoard = MonoSingleton<MyUserData>.instance.srvLeaderBoard_StraightWins;
			break;
		case LeaderBoardTabType.BossKill:
			this.toggle5.Set(true, true);
			leaderBoard = MonoSingleton<MyUserData>.instance.srvLeaderBoard_BossKill;
			break;
		}
		if (leaderBoard == null)
		{
			return;
		}
		foreach (LeaderBoardRankNode node in leaderBoard.ranklist)
		{
			GameObject goUser = ObjectLoader.Instance.MakeGO("LobbyItem/Popup_Leaderboard_User");
			Util.AttachTransform(goUser, this.grid_other.transform);
			LeaderboardUserController leaderboardUserController = goUser.GetComponent<LeaderboardUserController>();
			leaderboardUserController.SetNode(node, leaderBoard.tab);
			goUser.SetActive(false);
			goUser.SetActive(true);
		}
		this.grid_other.Reposition();
		this.grid_other.enabled = true;
		GameObject goMe = Util.FindChildRecursive(this.goOtherLeague, "me");
		LeaderboardUserController myUserController = goMe.GetComponent<LeaderboardUserController>();
		if (myUserController == null)
		{
			myUserController = goMe.AddComponent<LeaderboardUserController>();
		}
		if (leaderBoard.ranklist.Count < 1)
		{
			Util.FindChildRecursive(this.goOtherLeague, "Empty_Strainght").SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(this.goOtherLeague, "Empty_Strainght").SetActive(false);
		}
		// Here the own row depends on a positive myRank.ranking. Exactly one of goMe and
		// Me_Empty_other is shown.
		if (leaderBoard.myRank.ranking > 0L)
		{
			goMe.SetActive(true);
			Util.FindChildRecursive(this.goOtherLeague, "Me_Empty_other").SetActive(false);
			myUserController.SetNode(leaderBoard.myRank, leaderBoard.tab);
		}
		else
		{
			goMe.SetActive(false);
			Util.FindChildRecursive(this.goOtherLeague, "Me_Empty_other").SetActive(true);
		}
		this.other_sv.ResetPosition();
	}

	/// <summary>
	/// Takes every row out of both grids and hands it to ObjectLoader.Unload. Open, Close and each
	/// tab switch call this before new rows are added.
	/// </summary>
	private void RemoveGridItem()
	{
		foreach (Transform trItem in this.grid_top.GetChildList())
		{
			this.grid_top.RemoveChild(trItem);
			ObjectLoader.Instance.Unload(trItem.gameObject);
		}
		foreach (Transform trItem in this.grid_other.GetChildList())
		{
			this.grid_other.RemoveChild(trItem);
			ObjectLoader.Instance.Unload(trItem.gameObject);
		}
	}

	/// <summary>
	/// Sorts rows in ascending ranking. For example, rankings 3 and 1 return 1, so rank 1 is placed
	/// first.
	/// </summary>
	public int Sort_Ranking(Transform a, Transform b)
	{
		if (a.GetComponent<LeaderboardUserController>().ranking == b.GetComponent<LeaderboardUserController>().ranking)
		{
			return 0;
		}
		if (a.GetComponent<LeaderboardUserController>().ranking > b.GetComponent<LeaderboardUserController>().ranking)
		{
			return 1;
		}
		if (a.GetComponent<LeaderboardUserController>().ranking < b.GetComponent<LeaderboardUserController>().ranking)
		{
			return -1;
		}
		return 0;
	}

	private UIScrollView top_sv;

	private UIScrollView other_sv;

	private UIGrid grid_top;

	private UIGrid grid_other;

	private GameObject goTopLeague;

	private GameObject goOtherLeague;

	private GameObject goLoading;

	/// <summary>
	/// The tab currently shown or requested; BTPT is the Bounty tab.
	/// </summary>
	public LeaderBoardTabType tab = LeaderBoardTabType.BTPT;

	/// <summary>
	/// toggle1 to toggle5 map in order to Bounty, TopLeaguer, K.O., WinningStreak and BossKill.
	/// </summary>
	private UIToggle toggle1;

	private UIToggle toggle2;

	private UIToggle toggle3;

	private UIToggle toggle4;

	private UIToggle toggle5;

	/// <summary>
	/// These three labels are used only by the league view, to show either the remaining time or a
	/// description.
	/// </summary>
	private UILabel lbLeagueTime;

	private UILabel lbLeagueTimeNum;

	private UILabel lbLeagueDesc;
}
