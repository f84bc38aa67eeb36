/*
 * Drives a paged popup that describes each battle board, with one page per board and the last page
 * switching to a league reward layout. Awake loads the card and page-dot prefabs, wires the
 * close/previous/next buttons, builds one dot per board and starts on the board index from the
 * user's rank summary. SetBattleborad is the single render path. It highlights the current dot,
 * clears and rebuilds the card grid, swaps between stage and league layouts, and fills captions,
 * bounty, building counts and defense values from the config tables. curPage and maxPage are the
 * shared state that the arrow handlers clamp and pass to it.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common;
using DLL_Common.Enums;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.DropContainers;
using DLL_DataTables.RankGames;
using DLL_DataTables.UserAssets;

public class PageController_Lobby_Popup_Battleboard : PageController
{
    /// <summary>
    /// Prefab instantiated once for every captain, ship and crew card tied to the shown board.
    /// </summary>
    private GameObject pre_card;
    private GameObject pre_dot;
    /// <summary>
    /// Grid holding the board's cards, which is emptied and refilled on every page change.
    /// </summary>
    private UIGrid grid_char;
    /// <summary>
    /// Holds one dot per board, and dot i-1 represents page i.
    /// </summary>
    private UIGrid grid_page;
    /// <summary>
    /// 1-based page number that equals the board idx looked up in boardList.
    /// </summary>
    private int curPage = 1;
    /// <summary>
    /// Set to the number of boards; the last page doubles as the league page.
    /// </summary>
    private int maxPage = 1;
    /// <summary>
    /// "Coming soon" overlay for the league page, shown only when no league season is active.
    /// </summary>
    private GameObject goPre;

    protected override void Awake()
    {
        base.Awake();

        goPre = Util.FindChildRecursive(gameObject, "Container_League_Commingsoon");

        pre_card = Resources.Load("LobbyItem/Popup_Battleboard_Crew") as GameObject;
        pre_dot = Resources.Load("LobbyItem/Popup_Battleboard_page_dot") as GameObject;

        grid_char = Util.FindChildRecursive(gameObject, "Grid_character").GetComponent<UIGrid>();
        grid_char.repositionNow = true;

        var ev = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(ev);

        ev = new EventDelegate(this, "OnClickLeft");
        Util.FindChildRecursive(gameObject, "Button_Pre").GetComponent<UIButton>().onClick.Add(ev);

        ev = new EventDelegate(this, "OnClickRight");
        Util.FindChildRecursive(gameObject, "Button_next").GetComponent<UIButton>().onClick.Add(ev);

        // The starting page is the board index the server reports for the user, so the popup opens
        // on the user's current board.
        curPage = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
        grid_page = Util.FindChildRecursive(gameObject, "Grid_page").GetComponent<UIGrid>();
        grid_page.repositionNow = true;

        maxPage = ConfigData.theBattleBoardDataTable.boardList.Count;
        // One dot is created for each board; SetBattleborad relies on grid_page having at least
        // maxPage children.
        for (int i = 0; i < maxPage; i++)
        {
            GameObject goDot = Instantiate(pre_dot) as GameObject;
            Util.AttachTransform(goDot, grid_page.transform);
        }
        grid_page.Reposition();

        SetBattleborad(curPage);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        // Re-renders the stored page on every open, so a page left by the arrow buttons is kept.
        SetBattleborad(curPage);
    }

    public override void Close()
    {
        base.Close();
    }

    void SetPageData(string _result)
    {

    }

    public override void PageRefresh(string _name)
    {

    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    void OnClickLeft()
    {
        // Paging clamps at 1 and maxPage rather than wrapping, so pressing past either end just
        // re-renders the same page.
        curPage--;
        if (curPage < 1)
            curPage = 1;
        SetBattleborad(curPage);
    }

    void OnClickRight()
    {
        curPage++;
        if (curPage > maxPage)
            curPage = maxPage;
        SetBattleborad(curPage);
    }

    private void SetBattleborad(int _index)
    {
        // Each dot's first child is its highlight. All highlights are cleared, then only the
        // current page's highlight is turned back on.
        for (int i = 0; i < maxPage; i++)
        {
            grid_page.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        // Clamps the page to the dot count so the highlight lookup stays in range.
        if (_index > grid_page.transform.childCount)
            _index = grid_page.transform.childCount;

        grid_page.transform.GetChild(_index - 1).GetChild(0).gameObject.SetActive(true);

        // Each old card is detached from the grid and unparented before Destroy, because Destroy
        // only takes effect at frame end and the grid would otherwise still lay it out in this
        // frame.
        foreach (var child in grid_char.GetChildList())
        {
            grid_char.RemoveChild(child);

            child.parent = null;

            Destroy(child.gameObject);
        }

        // The final page uses the league layout and every other page the stage layout; the shared
        // fields below are filled in either case.
        if (_index == maxPage)
        {
            SetLeaguePage();
        }
        else
        {
            SetBattleBoardPage();
        }

        BattleBoardDesc board = ConfigData.theBattleBoardDataTable.boardList.Find(p => p.idx == _index);

        // Caption keys embed the board idx padded to two digits, so board 3 reads
        // "bb_n_03_color1", "bb_n_03_color2", "bb_n_03" and "bb_n2_03". The description key is
        // offset by 118, giving "caption_all_121".
        Util.FindChildRecursive(gameObject, "Label_Battleboard").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color1", board.idx));
        Util.FindChildRecursive(gameObject, "Label_Battleboard01").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color2", board.idx));
        Util.FindChildRecursive(gameObject, "Label_Battleboard02").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}", board.idx));
        Util.FindChildRecursive(gameObject, "Label_BoardName").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", board.idx));
        Util.FindChildRecursive(gameObject, "Label_description_Battle").GetComponent<UILabel>().text = Util.GetCaption(string.Format("caption_all_{0}", 118 + board.idx));

        Transform trans_captain = Util.FindChildRecursive(gameObject, "Mask_other_captain").transform;
        int count = trans_captain.childCount;

        // Only one captain portrait under the mask is visible: board idx is clamped to [1,
        // childCount] and child idx-1 is shown, so board 7 with 5 portraits shows the fifth.
        for (int i = 0; i < count; i++)
        {
            trans_captain.GetChild(i).gameObject.SetActive(false);
        }

        int idx = board.idx;
        if (idx > count)
            idx = count;
        if (idx < 1)
            idx = 1;

        trans_captain.GetChild(idx - 1).gameObject.SetActive(true);

        BattleBoardGradeInfo gradeInfo = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find(p => p.gradeidx == board.idx);

        // The bounty is shown as a lower bound, for example startBounty 1500 displays "1500+".
        Util.FindChildRecursive(gameObject, "Label_bounty").GetComponent<UILabel>().text = gradeInfo.startBounty.ToString() + "+";

        GameObject building_atk = Util.FindChildRecursive(gameObject, "Building_attack");
        GameObject building_heal = Util.FindChildRecursive(gameObject, "Building_heal");

        int building_atk_count = 0;
        int building_heal_count = 0;

        // The board's tiles are split into attack and heal fort tiles, and their counts show as
        // "x" plus the number, for example "x4".
        List<BattleBoardTile> board_tiles = ConfigData.theBattleBoardDataTable.tileList.FindAll(p => p.kidx == board.idx);
        List<BattleBoardTile> atk_tiles = board_tiles.FindAll(p => p.fortbuildtype == BattleBoardTileFortBuildType.Atk);
        List<BattleBoardTile> heal_tiles = board_tiles.FindAll(p => p.fortbuildtype == BattleBoardTileFortBuildType.Heal);

        if (atk_tiles != null)
            building_atk_count = atk_tiles.Count;
        if (heal_tiles != null)
            building_heal_count = heal_tiles.Count;

        Util.FindChildRecursive(building_atk, "Label_Num").GetComponent<UILabel>().text = "x" + building_atk_count.ToString();
        Util.FindChildRecursive(building_heal, "Label_Num").GetComponent<UILabel>().text = "x" + building_heal_count.ToString();

        int building_atk_def = 0;
        int building_heal_def = 0;

        // The shown defense is the highest level-2 DEF cost value among the board's attack tiles.
        // Tiles with no matching cost row are skipped, and the value stays 0 if none match; costs
        // 300 and 450 display "450".
        foreach (var tile in atk_tiles)
        {
            var cost = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == tile.bdcost_refid && p.lv == 2 && p.type == DLL_DataTables.BattleBoards.BuildingCostRule.ContextType.DEF);
            if (cost == null)
                continue;
            if (building_atk_def < cost.costvalue)
                building_atk_def = cost.costvalue;
        }

        foreach (var tile in heal_tiles)
        {
            var cost = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == tile.bdcost_refid && p.lv == 2 && p.type == DLL_DataTables.BattleBoards.BuildingCostRule.ContextType.DEF);
            if (cost == null)
                continue;
            if (building_heal_def < cost.costvalue)
                building_heal_def = cost.costvalue;
        }

        Util.FindChildRecursive(building_atk, "Label_DefNum").GetComponent<UILabel>().text = building_atk_def.ToString();
        Util.FindChildRecursive(building_heal, "Label_DefNum").GetComponent<UILabel>().text = building_heal_def.ToString();

        // Captain, ship and crew cards tied to this board all use the same prefab and controller;
        // InitCard has an overload per card type.
        List<CaptainCardDesc> captain_card = ConfigData.theCaptainCardDataTable.card_list.FindAll(p => p.bb_id == board.idx);

        foreach (var card in captain_card)
        {
            GameObject new_card = Instantiate(pre_card) as GameObject;

            Util.AttachTransform(new_card, grid_char.transform);

            var ctrlCardPopup = new_card.GetComponent<Controller_Popup_Battleboard_Crew>();
            ctrlCardPopup.InitCard(card);
        }

        List<ShipCardDesc> ship_card = ConfigData.theShipCardDataTable.card_list.FindAll(p => p.bb_id == board.idx);

        foreach (var card in ship_card)
        {
            GameObject new_card = Instantiate(pre_card) as GameObject;

            Util.AttachTransform(new_card, grid_char.transform);

            var ctrlCardPopup = new_card.GetComponent<Controller_Popup_Battleboard_Crew>();
            ctrlCardPopup.InitCard(card);
        }

        List<CrewCardDesc> crew_card = ConfigData.theCrewCardDataTable.card_list.FindAll(p => p.bb_id == board.idx);

        foreach (var card in crew_card)
        {
            GameObject new_card = Instantiate(pre_card) as GameObject;

            Util.AttachTransform(new_card, grid_char.transform);

            var ctrlCardPopup = new_card.GetComponent<Controller_Popup_Battleboard_Crew>();
            ctrlCardPopup.InitCard(card);
        }

        // The custom comparer is assigned before Reposition so the new cards are laid out by grade
        // and index, not by name.
        grid_char.sorting = UIGrid.Sorting.Custom;
        grid_char.onCustomSort = Sort_Grade;
        grid_char.Reposition();

        // Outside the last page the overlay is always hidden; on it, the overlay is shown only
        // while league_season is 0 or less.
        if (_index == maxPage)
        {
            if (MonoSingleton<MyUserData>.instance.srvData.league_season > 0)
                goPre.SetActive(false);
            else
                goPre.SetActive(true);
        }
        else
            goPre.SetActive(false);
    }

    /// <summary>
    /// Orders higher grades first, then lower index first within a grade: grade 3 sorts before
    /// grade 2 (returns -1), and at equal grade index 5 sorts before index 7.
    /// </summary>
    public int Sort_Grade(Transform a, Transform b)
    {
        if (a.GetComponent<Controller_Popup_Battleboard_Crew>().grade < b.GetComponent<Controller_Popup_Battleboard_Crew>().grade)
            return 1;
        else if (a.GetComponent<Controller_Popup_Battleboard_Crew>().grade > b.GetComponent<Controller_Popup_Battleboard_Crew>().grade)
            return -1;

        if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index == b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
            return 0;
        else if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index > b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
            return 1;
        else if (a.GetComponent<Controller_Popup_Battleboard_Crew>().index < b.GetComponent<Controller_Popup_Battleboard_Crew>().index)
            return -1;

        return 0;
    }

    private void SetLeaguePage()
    {
        // Hides the stage content and shows the league content, the reverse of SetBattleBoardPage.
        Util.FindChildRecursive(gameObject, "Container_Middle_Stage").SetActive(false);

        GameObject containerLeagueMiddle = Util.FindChildRecursive(gameObject, "Container_middle_League");
        containerLeagueMiddle.SetActive(true);

        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Battle_Mask_stage"), "Stage").SetActive(false);
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Battle_Mask_stage"), "League_Reward").SetActive(true);

        // The league bounty comes from the grade row whose gradeidx equals maxPage, which is the
        // board shown on this last page.
        BattleBoardGradeInfo gradeInfo = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find(p => p.gradeidx == maxPage);

        Util.FindChildRecursive(gameObject, "Label_BountyNum").GetComponent<UILabel>().text = gradeInfo.startBounty.ToString() + "+";

        Transform trans_reward = Util.FindChildRecursive(containerLeagueMiddle, "Grid_League_Reward").transform;
        int count = trans_reward.childCount;

        foreach (var item in ConfigData.theLeagueTable.league_grade)
        {
            // Rows are filled from the end of the reward grid: grade g uses child count - g, so
            // with 5 rows grade 1 fills the last row and grade 5 the first. Each row's box starts
            // hidden and is shown again only if that grade has a box reward.
            GameObject goRewardBox = Util.FindChildRecursive(trans_reward.GetChild(count - item.grade), "Reward_Box").gameObject;
            goRewardBox.SetActive(false);

            foreach (var reward in ConfigData.theLeagueTable.reward_list.FindAll(p => p.idx == item.reward))
            {
                if (reward.reward_t == RewardType.Reward_FC_Gem)
                {
                    Util.FindChildRecursive(trans_reward.GetChild(count - item.grade), "Label_RewardGemNum").GetComponent<UILabel>().text = reward.reward_v1.ToString("N0");
                }

                if (reward.reward_t == RewardType.Reward_Pack_TCBox)
                {
                    // Falls back to the sprite name "-" when the box index has no entry in the box
                    // table.
                    string boxIcon = "-";

                    TCBoxPrimeInfo curBoxType = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.reward_v1);
                    if (curBoxType != null)
                        boxIcon = curBoxType.icon;

                    goRewardBox.SetActive(true);
                    Util.FindChildRecursive(goRewardBox, "Sprite_Box").GetComponent<UISprite>().spriteName = boxIcon;
                    // reward_v2 is shown as the box quantity, for example "x2".
                    Util.FindChildRecursive(goRewardBox, "Label_RewardBoxNum").GetComponent<UILabel>().text = "x" + reward.reward_v2.ToString();
                }
            }
        }
    }

    private void SetBattleBoardPage()
    {
        // Restores the stage layout that SetLeaguePage replaces, so leaving the last page reverses
        // each of its visibility changes.
        Util.FindChildRecursive(gameObject, "Container_Middle_Stage").SetActive(true);
        Util.FindChildRecursive(gameObject, "Container_middle_League").SetActive(false);
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Battle_Mask_stage"), "Stage").SetActive(true);
        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Battle_Mask_stage"), "League_Reward").SetActive(false);
    }
}
