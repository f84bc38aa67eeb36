/*
 * Shows the result of the last league season. SetPageData with a Notice_LastLeagueSeasonInfo
 * writes the grade and ranking into captioned labels. It then looks up that grade in
 * ConfigData.theLeagueTable for its icon, name and reward index, and shows one grid slot per gem,
 * gold or TC box reward. Open only stores the page count, so the content comes from that overload,
 * and the yellow button closes the page through PageManager.
 */
using UnityEngine;

using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_LeagueEnd : PageController
{
    protected override void Awake()
    {
        base.Awake();
        var cbClose = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(cbClose);
	}
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }
    public override void Close()
    {
        base.Close();
    }
    void SetPageData(string _result)
    {

    }
    void SetPageData(Notice_LastLeagueSeasonInfo _notice)
    {
        // The caption is a format string whose first placeholder takes the grade number.
        Util.FindChildRecursive(gameObject, "Label_Title_Grade_Up").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_board_end_league_sub"), _notice.lg_grade);

        var grade_info = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _notice.lg_grade);

        // The large sprite is the grade's icon name with "_b" appended.
        Util.FindChildRecursive(gameObject, "Sprite_Top7").GetComponent<UISprite>().spriteName = grade_info.icon + "_b";

        Util.FindChildRecursive(gameObject, "Label_Condition").GetComponent<UILabel>().text = Util.GetCaption(grade_info.league_name);
        Util.FindChildRecursive(gameObject, "Label_record").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_board_end_league_record"), _notice.ranking);
        // Both record labels get the same ranking text.
        Util.FindChildRecursive(gameObject, "Label_record_01").GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_board_end_league_record"), _notice.ranking);

        UIGrid go = Util.FindChildRecursive(gameObject, "Grid_Reward").GetComponent<UIGrid>();
        // Every slot is hidden first, so only the reward types this grade has end up visible. A
        // reward of any other type leaves nothing shown.
        foreach (Transform child in go.GetChildList())
        {
            child.gameObject.SetActive(false);
        }

        // Rewards are linked to the grade by idx == grade_info.reward. Two rewards of the same
        // type share one slot, so the later one overwrites the label.
        foreach (var reward_info in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == grade_info.reward))
        {
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.Reward_FC_Gem)
            {
                Util.FindChildRecursive(go.gameObject, "Reward_Gem").SetActive(true);
                Util.FindChildRecursive(Util.FindChildRecursive(go.gameObject, "Reward_Gem"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
            }
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.Reward_FC_Gold)
            {
                Util.FindChildRecursive(go.gameObject, "Reward_Gold").SetActive(true);
                Util.FindChildRecursive(Util.FindChildRecursive(go.gameObject, "Reward_Gold"), "Label_RewardNum").GetComponent<UILabel>().text = reward_info.reward_v1.ToString("N0");
            }
            if (reward_info.reward_t == DLL_Common.Enums.RewardType.Reward_Pack_TCBox)
            {
                Util.FindChildRecursive(go.gameObject, "Reward_Box").SetActive(true);

                // An unknown box index leaves the sprite name empty.
                string tc_icon = string.Empty;
                DLL_DataTables.DropContainers.TCBoxPrimeInfo info = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward_info.reward_v1);
                if (info != null)
                    tc_icon = info.icon;

                Util.FindChildRecursive(Util.FindChildRecursive(go.gameObject, "Reward_Box"), "Sprite_Box").GetComponent<UISprite>().spriteName = tc_icon;
                Util.FindChildRecursive(Util.FindChildRecursive(go.gameObject, "Reward_Box"), "Label_RewardNum").GetComponent<UILabel>().text = "x" + reward_info.reward_v2.ToString("N0");
            }
        }

        // Lays the grid out again after slot visibility changed.
        go.Reposition();
    }
    void SetDisplay()
    {
       
    }
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
