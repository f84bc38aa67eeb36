/*
 * Fills the league reward table from config data. Each league grade in ConfigData.theLeagueTable
 * maps to one pre-built row under Grid. That grade's reward list sets the row's gem count and,
 * when there is a TC box reward, the row's box icon and count. Open stores the page count and
 * builds the display, and the close button wired in Awake asks PageManager to close this page by
 * name.
 */
using UnityEngine;

using DLL_Common.Protocol.Lobby;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_Leaderboard_Reward : PageController
{
    protected override void Awake()
    {
        base.Awake();
        var cbClose = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(cbClose);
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
    void SetDisplay()
    {
        Transform tr = Util.FindChildRecursive(gameObject, "Grid").transform;
        int rowCount = tr.childCount;
        foreach (var grade in ConfigData.theLeagueTable.league_grade)
        {
            // Rows are picked from the end: grade g uses child rowCount - g. With 7 rows, grade 1
            // fills child 6 and grade 7 fills child 0, so a grade outside 1..rowCount has no row.
            GameObject go = Util.FindChildRecursive(tr.GetChild((rowCount) - grade.grade), "Reward_Box").gameObject;
            // The box stays hidden unless a TC box reward is found for this grade.
            go.SetActive(false);
            foreach (var reward in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == grade.reward))
            {
                if (reward.reward_t == DLL_Common.Enums.RewardType.Reward_FC_Gem)
                {                    
                    Util.FindChildRecursive(tr.GetChild((rowCount) - grade.grade), "Label_RewardGemNum").GetComponent<UILabel>().text = reward.reward_v1.ToString("N0");
                }
                if (reward.reward_t == DLL_Common.Enums.RewardType.Reward_Pack_TCBox)
                {
                    // Falls back to "-" when the box index is not in the TC box table.
                    string tc_icon = "-";
                    DLL_DataTables.DropContainers.TCBoxPrimeInfo info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.reward_v1);
					if (info != null)
						tc_icon = info.icon;

                    go.SetActive(true);
                    Util.FindChildRecursive(go, "Sprite_Box").GetComponent<UISprite>().spriteName = tc_icon;
                    Util.FindChildRecursive(go, "Label_RewardBoxNum").GetComponent<UILabel>().text = "x" + reward.reward_v2.ToString();
                }
            }
        }
    }
    void SetPageData(string _result)
    {
       
    }
    public override void PageRefresh(string _name)
    {
     
    }
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
