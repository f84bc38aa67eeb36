/*
 * Fills the matchmaking loading page from the player's server data and the data tables, then asks
 * the server to find a game. Each Open and PageRefresh redraws everything through SetDisplay: the
 * current deck's captain card, the battle board's caption labels, a random boss line and tip, the
 * board grade image, the starting bounty, and the attack and heal building counts with their
 * highest level-2 hit points. SetReady switches the label from ready to complete, and the close
 * button cancels the search before closing the page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_DataTables;

public class PageController_Lobby_Loading : PageController
{
    private GameObject goReady      = null;
    private GameObject goComplete   = null;
    private GameObject goClose      = null;

    private GameObject goPre        = null;

    protected override void Awake()
    {
        base.Awake();

        goClose = Util.FindChildRecursive(gameObject, "Button_close");
        
        UIButton popupClose = goClose.GetComponent<UIButton>();
        popupClose.onClick.Clear();
        EventDelegate sceneConfirm = new EventDelegate(this, "OnClickClose");
        popupClose.onClick.Add(sceneConfirm);

        goReady = Util.FindChildRecursive(gameObject, "Label_ready");
        goComplete = Util.FindChildRecursive(gameObject, "Label_complete");

        goPre = Util.FindChildRecursive(gameObject, "Container_Pre");
        goPre.SetActive(false);

        goReady.SetActive(true);
        goComplete.SetActive(false);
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

    public override void PageRefresh(string _name)
    {        
        SetDisplay();        
    }

    void SetDisplay()
    {
        // deckid is one-based, so deckid 1 reads deckList[0]. The first captain slot's card sid
        // becomes a card id that names both the atlas and the sprite, e.g. id 3 gives atlas
        // "Horse3_blue" and sprite "captain_3_blue_b".
        long horseSid = MyUserData.instance.srvData.deckList[MyUserData.instance.deckid - 1].deckdata.captainSlots[0].card_sid;
        int horseid = Util.GetCardID_SID(RewardType.Reward_ITM_CaptainCard, horseSid);

        string atlas = string.Format("Horse{0}_blue", horseid);
        string sprite = string.Format("captain_{0}_blue_b", horseid);

        GameObject atlasLoad = ObjectLoader.Instance.Load("horse", atlas) as GameObject;
        UIAtlas resultAtlas = atlasLoad.GetComponent<UIAtlas>();

        UISprite horse = Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();

        horse.atlas = resultAtlas;
        horse.spriteName = sprite;

        goReady.SetActive(true);
        goComplete.SetActive(false);

        UILabel label_BattleBoard02 = Util.FindChildRecursive(gameObject, "Label_Battleboard02").GetComponent<UILabel>();

        // Caption keys use the board id padded to two digits, e.g. bbid 3 reads "bb_n_03_color1",
        // "bb_n_03_color2", "bb_n_03" and "bb_n2_03".
        label_BattleBoard02.text = Util.GetCaption(string.Format("bb_n_{0:00}_color1", MyUserData.instance.srvData.rankGameSummary.bbid));
        Util.FindChildRecursive(gameObject, "Label_Battleboard02-1").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}_color2", MyUserData.instance.srvData.rankGameSummary.bbid));
        Util.FindChildRecursive(gameObject, "Label_Battleboard02-2").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n_{0:00}", MyUserData.instance.srvData.rankGameSummary.bbid));

        Util.FindChildRecursive(gameObject, "Label_BoardName").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", MyUserData.instance.srvData.rankGameSummary.bbid));

        List<DLL_DataTables.Clients.BossCaptionDesc> loadingbosslist = ConfigData.theCaptionScriptDataTable.loading_boss_script.FindAll(p => p.bbgrade == MyUserData.instance.srvData.rankGameSummary.bbid);
        // Unity's integer Random.Range excludes its upper bound, so the index lies in 0..Count-1
        // and picks one of the boss lines whose bbgrade matches the board id.
        int loadbossIndex = UnityEngine.Random.Range(0, loadingbosslist.Count);

        Util.FindChildRecursive(gameObject, "Label_description").GetComponent<UILabel>().text = Util.GetCaption(loadingbosslist[loadbossIndex].caption);

        int boardGrade = MyUserData.instance.srvData.rankGameSummary.bbid;

        Transform mask_other_captain = Util.FindChildRecursive(gameObject, "Mask_other_captain").transform;
        int cntChild = mask_other_captain.childCount;
        // All grade images under Mask_other_captain are hidden first. The board id, clamped to
        // 1..childCount, then picks the single child that is shown: with 5 children, bbid 7 shows
        // child 4 and bbid 0 shows child 0.
        for (int i = 0; i < cntChild; ++i)
        {
            mask_other_captain.GetChild(i).gameObject.SetActive(false);
        }

        if(boardGrade > cntChild)
        {
            boardGrade = cntChild;
        }
        if (boardGrade < 1)
        {
            boardGrade = 1;
        }

        mask_other_captain.GetChild(boardGrade - 1).gameObject.SetActive(true);

        // goPre is set here only when the clamped grade is 6, and it is shown when league_season
        // is 0 or less. For any other grade it keeps its prior state, which is inactive after
        // Awake.
        if (boardGrade == 6)
        {
            if (MyUserData.instance.srvData.league_season > 0)
            {
                goPre.SetActive(false);
            }
            else
            {
                goPre.SetActive(true);
            }
        }

        DLL_DataTables.RankGames.BattleBoardGradeInfo gradeInfo = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find(p=>p.gradeidx == MyUserData.instance.srvData.rankGameSummary.bbid);
        // The bounty label shows the grade's startBounty followed by "+", e.g. 500 becomes "500+".
        Util.FindChildRecursive(gameObject, "Label_bounty").GetComponent<UILabel>().text = gradeInfo.startBounty.ToString() + "+";

        GameObject goBuilding_attack = Util.FindChildRecursive(gameObject, "Building_attack");
        GameObject goBuilding_heal = Util.FindChildRecursive(gameObject, "Building_heal");

        // Random.Range(1, 41) yields 1..40, so the tip key runs from "caption_tip_001" to
        // "caption_tip_040".
        Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>().text = Util.GetCaption(string.Format("caption_tip_{0:000}", UnityEngine.Random.Range(1, 41)));

        int defCnt = 0;
        int healCnt = 0;

        List<DLL_DataTables.BattleBoards.BattleBoardTile> tileList = ConfigData.theBattleBoardDataTable.tileList.FindAll(p => p.kidx == MyUserData.instance.srvData.rankGameSummary.bbid);
        List<DLL_DataTables.BattleBoards.BattleBoardTile> tileList_defCnt = tileList.FindAll(p => p.fortbuildtype == BattleBoardTileFortBuildType.Atk);
        List<DLL_DataTables.BattleBoards.BattleBoardTile> tileList_healCnt = tileList.FindAll(p => p.fortbuildtype == BattleBoardTileFortBuildType.Heal);

        if (tileList_defCnt != null)
            defCnt = tileList_defCnt.Count;

        if (tileList_healCnt != null)
            healCnt = tileList_healCnt.Count;

        // defCnt counts the board's Atk tiles and is shown on the attack building, while healCnt
        // counts the Heal tiles; each label shows "x" followed by the count.
        Util.FindChildRecursive(goBuilding_attack, "Label_Num").GetComponent<UILabel>().text = "x" + defCnt.ToString();
        Util.FindChildRecursive(goBuilding_heal, "Label_Num").GetComponent<UILabel>().text = "x" + healCnt.ToString();

        //defense
        int defNum = 0;
        int healNum = 0;

        // For each tile, the level-2 BuildingHp cost rule that shares its bdcost_refid is looked
        // up, and the largest costvalue is kept. Tiles without such a rule are skipped, so a list
        // with none leaves 0; e.g. values 300 and 450 show 450.
        foreach (var tile in tileList_defCnt)
        {
            DLL_DataTables.BattleBoards.BuildingCostRule rule = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == tile.bdcost_refid && p.lv == 2 && p.type == DLL_DataTables.BattleBoards.BuildingCostRule.ContextType.BuildingHp);

            if (rule != null)
            {
                if (defNum < rule.costvalue)
                    defNum = rule.costvalue;
            }
        }

        foreach (var tile in tileList_healCnt)
        {
            DLL_DataTables.BattleBoards.BuildingCostRule rule = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == tile.bdcost_refid && p.lv == 2 && p.type == DLL_DataTables.BattleBoards.BuildingCostRule.ContextType.BuildingHp);

            if (rule != null)
            {
                if (healNum < rule.costvalue)
                    healNum = rule.costvalue;
            }
        }

        Util.FindChildRecursive(goBuilding_attack, "Label_DefNum").GetComponent<UILabel>().text = defNum.ToString();
        Util.FindChildRecursive(goBuilding_heal, "Label_DefNum").GetComponent<UILabel>().text = healNum.ToString();

        // Every redraw sends a find-game request, and OnClickClose sends the matching cancel.
        WebSocketStateLobby.Instance.AskFindGame();
    }

    public void SetReady()
    {
        // Switches the label to complete; the next SetDisplay switches it back to ready.
        goReady.SetActive(false);
        goComplete.SetActive(true);
    }

    public void OnClickClose()
    {
        WebSocketStateLobby.Instance.Request_GameMatch_CancelFind();
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
