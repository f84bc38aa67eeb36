/*
 * Shows a waiting popup while the lobby looks for a league match. It draws the captain of the
 * current deck, the player's league points and grade, and the rewards tied to that grade, then
 * asks the lobby socket to find a game. Awake wires the close button once, and Open runs
 * SetDisplay. The close button cancels the match search before it closes the page.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_DataTables;
using DLL_DataTables.League;
using DLL_DataTables.DropContainers;

public class PageController_Lobby_Popup_Ranking_Loading : PageController
{
	private GameObject	goClose;	
	protected override void Awake()
	{
		base.Awake ();

		goClose = Util.FindChildRecursive(gameObject, "Button_close");
		UIButton buttonClose = goClose.GetComponent<UIButton>();
		// Clearing first leaves exactly one handler on the button, so a click closes the page
		// once.
		buttonClose.onClick.Clear();
		EventDelegate eventClose = new EventDelegate(this, "OnClickClose");
		buttonClose.onClick.Add(eventClose);
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		SetDisplay();
		
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	private void SetPageData(string _result)
	{
		
	}

	public override void PageRefresh(string _name)
	{

	}

	void SetDisplay()
	{

		// deckid counts from 1, so deckid 1 reads deckList[0]. Only the first captain slot is
		// used, and the next line turns its card sid into a card id.
		long captain_csid = MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots[0].card_sid;

		int captain_id = Util.GetCardID_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, captain_csid);

		// Both names come from the card id: id 3 gives prefab "Horse3_blue" and sprite
		// "captain_3_blue_b". The loaded prefab carries the atlas that holds that sprite.
		string ResName = string.Format("Horse{0}_blue", captain_id);
		string SpriteName = string.Format("captain_{0}_blue_b", captain_id);

		GameObject CaptainPrefab = ObjectLoader.Instance.Load("horse", ResName) as GameObject;
		UIAtlas CaptainAtlas = CaptainPrefab.GetComponent<UIAtlas>();
		UISprite CaptainSprite = Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();
		CaptainSprite.atlas = CaptainAtlas;
		CaptainSprite.spriteName = SpriteName;

		int bounty_point = MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_btpt;
		int grade_id = MonoSingleton<MyUserData>.instance.srvData.leagueSummary.lg_grade;

		Util.FindChildRecursive(gameObject, "Label_BountyNum").GetComponent<UILabel>().text = bounty_point.ToString();
		// Find returns null when no row matches lg_grade, so the player's grade must exist in the
		// league table for the lines below.
		LeagueGrade grade_info = ConfigData.theLeagueTable.league_grade.Find(delegate(LeagueGrade p){ return (p.grade == grade_id); });
		Util.FindChildRecursive(gameObject, "Sprite_Top50").GetComponent<UISprite>().spriteName = grade_info.icon + "_b";
		Util.FindChildRecursive(gameObject, "Label_Condition").GetComponent<UILabel>().text = Util.GetCaption(grade_info.league_name);

		UIGrid grid_reward = Util.FindChildRecursive(gameObject, "Grid_Reward").GetComponent<UIGrid>();

		// Every reward slot is hidden first, and only slots whose type appears in this grade's
		// rewards are shown again below. This keeps slots from an earlier opening from staying
		// visible.
		foreach(Transform trReward in grid_reward.GetChildList())
		{
			trReward.gameObject.SetActive(false);
		}

		// All rows that share the grade's reward index make up its reward set. Each row turns on
		// one slot by reward_t, and any type other than gem, gold or box shows nothing.
		List<LeagueReward> list_reward = ConfigData.theLeagueTable.reward_list.FindAll(delegate(LeagueReward p){ return (p.idx == grade_info.reward); });

		foreach(LeagueReward reward_info in list_reward)
		{
			if(reward_info.reward_t == RewardType.Reward_FC_Gem)
			{
				Util.FindChildRecursive(grid_reward.gameObject, "Reward_Gem").SetActive(true);
				// reward_v1 is the amount. "N0" adds group separators in the current culture, so
				// 12000 shows as 12,000.
				Util.FindChildRecursive(Util.FindChildRecursive(grid_reward.gameObject, "Reward_Gem"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
			}

			if(reward_info.reward_t == RewardType.Reward_FC_Gold)
			{
				Util.FindChildRecursive(grid_reward.gameObject, "Reward_Gold").SetActive(true);
				Util.FindChildRecursive(Util.FindChildRecursive(grid_reward.gameObject, "Reward_Gold"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
			}

			if(reward_info.reward_t == RewardType.Reward_Pack_TCBox)
			{
				Util.FindChildRecursive(grid_reward.gameObject, "Reward_Box").SetActive(true);
				string SpriteName_Box = string.Empty;
				// Here reward_v1 is a box index, not an amount. If no box matches, the sprite name
				// stays empty. The count comes from reward_v2, so 3 shows as "x3".
				TCBoxPrimeInfo tcbox_finished = ConfigData.theTCBoxDataTable.tcbox_list.Find(delegate(TCBoxPrimeInfo p){ return (p.tcbox_idx == reward_info.reward_v1); });
				if(tcbox_finished != null)
				{
					SpriteName_Box = tcbox_finished.icon;
				}
				Debug.Log(SpriteName_Box);
				Util.FindChildRecursive(Util.FindChildRecursive(grid_reward.gameObject, "Reward_Box"), "Sprite_Box").GetComponent<UISprite>().spriteName = SpriteName_Box;
				Util.FindChildRecursive(Util.FindChildRecursive(grid_reward.gameObject, "Reward_Box"), "Label_RewardNum").GetComponent<UILabel>().text = "x" + reward_info.reward_v2.ToString("N0");
			}
			
		}

		// Re-lays the grid after slots were shown or hidden.
		grid_reward.Reposition();

		// The match search starts only after the whole display is filled.
		WebSocketStateLobby.Instance.AskFindGame();
	}
	
	public void OnClickClose()
	{
		WebSocketStateLobby.Instance.Request_GameMatch_CancelFind();
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
