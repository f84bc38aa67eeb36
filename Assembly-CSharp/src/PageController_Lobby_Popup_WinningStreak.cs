/*
 * Lists the win-streak rewards. Awake builds one slot for each row of the win-streak reward table
 * under the page's first grid and lays them out once. The list is therefore not rebuilt when the
 * page opens again. Its only button closes the page.
 */
using UnityEngine;
using DLL_DataTables.RankGames;

public class PageController_Lobby_Popup_WinningStreak : PageController
{
	protected override void Awake()
	{
		base.Awake ();

		EventDelegate eventClose = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(eventClose);

		UIGrid targetGrid = gameObject.GetComponentInChildren<UIGrid>();
		GameObject go_winningStreak_slot = Resources.Load("LobbyItem/Frame_WinningStreak_slot") as GameObject;
		
		// Each slot is attached to the grid and given its row. Reposition after the loop arranges
		// all of them in one pass.
		foreach(RankGame_WinStreak_RewardInfo item in ConfigData.theRankGame_RankRules_DataTable.winstreak_reward_list)
		{
			GameObject go = GameObject.Instantiate(go_winningStreak_slot);
			Util.AttachTransform(go, targetGrid.transform);
			Controller_Frame_WinningStreak_slot wss = go.GetComponent<Controller_Frame_WinningStreak_slot>();
			wss.SetItem(item);
		}
		targetGrid.Reposition();
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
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

	void OnClickFreeAD()
	{
	}	
	
	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
