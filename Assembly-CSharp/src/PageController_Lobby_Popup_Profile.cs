/*
 * Shows a lobby profile popup with one player's rank-game record, and lets the viewing player
 * change their own nickname. SetPageData sends a profile request by sid. GetProfile fills the
 * labels, deck summary, daily score graph and league panels from that response type; when the
 * viewed uid is the local account, it takes the deck from local user data instead. The nickname
 * flow runs OnClickNickNameChange to show the input, OnClickNickNameChange_OK to validate it and
 * open a confirmation, SubmintNickName to send it, and Response_Nickname_Change or Recv_Error to
 * redraw from the stored account nickname. OnClickNickNameChange_NO is the shared reset, and
 * change_nick carries the typed name from the OK step to the confirmation callback.
 */
using UnityEngine;
using System;
using DLL_Common;

public class PageController_Lobby_Popup_Profile : PageController
{
    
    /// <summary>
    /// Container of the league panel, cached in Awake; GetProfile writes its icon and three labels.
    /// </summary>
    private GameObject goLeague;
    /// <summary>
    /// Loading indicator: Open turns it on and GetProfile turns it off once response data starts
    /// being drawn.
    /// </summary>
    private GameObject goLoading;
    /// <summary>
    /// Set to true at the end of Awake, after the buttons are bound and the cached objects are
    /// found.
    /// </summary>
    private bool isLoaded = false;

    
    /// <summary>
    /// Nickname captured in OnClickNickNameChange_OK and read later by SubmintNickName when the
    /// confirmation popup answers, so it must keep its value between those two calls.
    /// </summary>
    private string change_nick = string.Empty;

    protected override void Awake()
    {
        base.Awake();

        {
            // EventDelegate binds by method name string, so renaming OnClickClose or the other two
            // handlers breaks the binding without a compile error.
            EventDelegate onClick = new EventDelegate(this, "OnClickClose");
            // Child objects are located by their names in the hierarchy, so these names are part
            // of the contract with the prefab.
            UIButton btn = Util.FindChildRecursive(this.gameObject, "Button_Close").GetComponent<UIButton>();
            btn.onClick.Add(onClick);
        }

        {
            EventDelegate onClick = new EventDelegate(this, "OnClickNickNameChange");
            UIButton btn = Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").GetComponent<UIButton>();
            btn.onClick.Add(onClick);
        }

        {
            EventDelegate onClick = new EventDelegate(this, "OnClickNickNameChange_OK");
            UIButton btn = Util.FindChildRecursive(this.gameObject, "Button_OK").GetComponent<UIButton>();
            btn.onClick.Add(onClick);
        }

        goLeague = Util.FindChildRecursive(this.gameObject, "Container_league");
        goLoading = Util.FindChildRecursive(this.gameObject, "Loading");

        // Puts the nickname widgets into the idle state (entry button shown, input hidden and
        // emptied) before the page is first used.
        OnClickNickNameChange_NO();

        isLoaded = true;
    }

    /// <summary>
    /// Shows the loading indicator until profile data is drawn and records PageCount, which
    /// GetProfile later uses for line sort order; it also cancels any nickname edit left from a
    /// previous opening.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        goLoading.SetActive(true);
        this.PageCount = _pageCount;

        OnClickNickNameChange_NO();
    }

    public override void Close()
    {
        // Resets the nickname input after the base close so a reopened popup starts idle.
        base.Close();

        OnClickNickNameChange_NO();
    }

    /// <summary>
    /// Sends the profile request for the given sid; its response type is the one GetProfile takes
    /// as input.
    /// </summary>
    private void SetPageData(long _sid)
    {
        WebSocketStateLobby.Instance.Request_LeaderBoards_GetPlayerRankGameProfile(_sid);
    }

    /// <summary>
    /// Draws the whole profile from one response: header, bounty, deck totals, a daily score graph,
    /// and two league displays.
    /// </summary>
    private void GetProfile(DLL_Common.Protocol.Lobby.Response_LeaderBoards_GetPlayerRankGameProfile _res)
    {
        goLoading.SetActive(false);
        // The rename entry button is offered only on the local account's own profile and only
        // while nick_chg is above zero; for other players, or with no changes left, the plain
        // label button is shown.
        if(_res.destuid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid &&
           0 < MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg)
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(true);
        }

        
        // Both nickname buttons get the name, so whichever one is active shows it.
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = _res.summary.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = _res.summary.nick;
        Util.FindChildRecursive(this.gameObject, "Label_VictoryNum").GetComponent<UILabel>().text = _res.summary.srt_cur.ToString();

        // A negative bounty change goes to the low label, zero or positive to the high one: -15
        // shows "-15" on Label_LowNum, while 0 shows "0" on Label_HighNum.
        if (_res.summary.btpt_chg < 0)
        {
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").GetComponent<UILabel>().text = _res.summary.btpt_chg.ToString();
        }
        else
        {
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").GetComponent<UILabel>().text = _res.summary.btpt_chg.ToString();
        }
        
        Util.FindChildRecursive(this.gameObject, "Label_High").transform.GetChild(0).GetComponent<UILabel>().text = _res.todayScore.high.ToString();
        Util.FindChildRecursive(this.gameObject, "Label_Low").transform.GetChild(0).GetComponent<UILabel>().text = _res.todayScore.low.ToString();
        
        Util.FindChildRecursive(this.gameObject, "Label_Bounty_Num").GetComponent<UILabel>().text = _res.summary.btpt.ToString();
        // bbid is formatted with two digits into the caption key, so bbid 3 reads caption
        // bb_n2_03.
        Util.FindChildRecursive(this.gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", _res.summary.bbid));
        // All mask children are hidden, then child bbid - 1 is shown, so bbid must be from 1 to
        // the child count or GetChild throws.
        Transform tf = Util.FindChildRecursive(this.gameObject, "Mask_other_captain").transform;
        for (int i = 0; i < tf.childCount; i++)
        {
            tf.GetChild(i).gameObject.SetActive(false);
        }
        tf.GetChild(_res.summary.bbid - 1).gameObject.SetActive(true);

        Util.FindChildRecursive(this.gameObject, "Label_TotalWin_Num").GetComponent<UILabel>().text = _res.totalstats.maxbtpt.ToString();
        Util.FindChildRecursive(this.gameObject, "Label_Monopoly_Num").GetComponent<UILabel>().text = _res.totalstats.win.ToString();
        Util.FindChildRecursive(this.gameObject, "Label_WinningStreak_Num").GetComponent<UILabel>().text = _res.totalstats.maxwinningstreak.ToString();
        Util.FindChildRecursive(this.gameObject, "Label_KO_Num").GetComponent<UILabel>().text = _res.totalstats.kowin.ToString();
        
        Util.FindChildRecursive(this.gameObject, "Label_Combo_Num").GetComponent<UILabel>().text = _res.totalstats.combo.ToString();
        Util.FindChildRecursive(this.gameObject, "Label_Boss_Num").GetComponent<UILabel>().text = _res.totalstats.bosskill.ToString();

        // Deck widgets are found once here and reused by both branches below.
        GameObject containerDeck = Util.FindChildRecursive(this.gameObject, "Container_Deck");
        GameObject goCaptain = Util.FindChildRecursive(containerDeck, "Captain");
        GameObject goShip = Util.FindChildRecursive(containerDeck, "Ship");
        GameObject goDice = Util.FindChildRecursive(containerDeck, "Dice");
        UIGrid GridCrew = Util.FindChildRecursive(containerDeck, "Grid").GetComponent<UIGrid>();
        Transform crewTr = GridCrew.transform;

        // Running totals: HP adds captain and crew cards, gold adds ship cards only.
        int allHp = 0;
        int allGold = 0;

        // For the local account, the deck comes from the stored deck list at deckid - 1 (deckid is
        // 1-based) and card stats are looked up by card sid. Other players' decks come from the
        // response and are looked up by card index and level.
        if(_res.destuid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            // Captain, ship and dice widgets are single objects, so if a slot list holds several
            // entries each overwrites the previous icon and level and the last one stays on
            // screen; every captain still adds to allHp.
            foreach(var o in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.captainSlots)
            {
                allHp += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid);
                Util.FindChildRecursive(goCaptain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid);
                Util.FindChildRecursive(goCaptain, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid));
            }

            foreach (var o in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.shipSlots)
            {
                allGold += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid);
                Util.FindChildRecursive(goShip, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid);
                Util.FindChildRecursive(goShip, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid));
            }

            foreach (var o in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.mdiceSlots)
            {
                Util.FindChildRecursive(goDice, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_MovingDice, o.dice_sid);
            }

            // Crew entries fill grid children from index 3 upward, one per crew slot, so the grid
            // needs at least 3 plus the crew count children or GetChild throws.
            int crewSlotNumber = 3;
            foreach(var o in MonoSingleton<MyUserData>.instance.srvData.deckList[MonoSingleton<MyUserData>.instance.deckid - 1].deckdata.crewSlots)
            {
                allHp += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid));
                
                // Grade picks the frame sprite: 2 and 3 get their own frames, 4 the 4star frame,
                // and 1, 5, 6 or any other value fall back to Frame_Character00.
                int grade = Util.GetCardGrade_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
                string spFrame = "Frame_Character00";
                switch (grade)
                {
                    case 1:
                        spFrame = "Frame_Character00";
                        break;
                    case 2:
                        spFrame = "Frame_Character02";
                        break;
                    case 3:
                        spFrame = "Frame_Character03";
                        break;
                    case 4:
                        spFrame = "Frame_Character00_4star";
                        break;
                    case 5:
                        spFrame = "Frame_Character00";
                        break;
                    case 6:
                        spFrame = "Frame_Character00";
                        break;
                }
                
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Frame").GetComponent<UISprite>().spriteName = spFrame;
                
                crewSlotNumber++;
            }
        }
        else
        {
            // Other players: the level comes straight from the response slot, not from a local
            // card lookup.
            foreach(var o in _res.deckData.captainSlots)
            {
                allHp += Util.GetCardHPGOLD_ID_Level(o.card_idx, o.card_lv);
                Util.FindChildRecursive(goCaptain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(o.card_idx);
                Util.FindChildRecursive(goCaptain, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), o.card_lv);
            }

            foreach (var o in _res.deckData.shipSlots)
            {
                allGold += Util.GetCardHPGOLD_ID_Level(o.card_idx, o.card_lv);
                Util.FindChildRecursive(goShip, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(o.card_idx);
                Util.FindChildRecursive(goShip, "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), o.card_lv);
            }

            foreach (var o in _res.deckData.mdiceSlots)
            {
                Util.FindChildRecursive(goDice, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(o.dice_idx);
            }

            // Same slot offset of 3 and same grade-to-frame mapping as the local branch above.
            int crewSlotNumber = 3;
            foreach (var o in _res.deckData.crewSlots)
            {
                allHp += Util.GetCardHPGOLD_ID_Level(o.card_idx, o.card_lv);
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_ID(o.card_idx);
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Label_Lv").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), o.card_lv);

                int grade = Util.GetCardGrade_ID(o.card_idx);
                string spFrame = "Frame_Character00";
                switch (grade)
                {
                    case 1:
                        spFrame = "Frame_Character00";
                        break;
                    case 2:
                        spFrame = "Frame_Character02";
                        break;
                    case 3:
                        spFrame = "Frame_Character03";
                        break;
                    case 4:
                        spFrame = "Frame_Character00_4star";
                        break;
                    case 5:
                        spFrame = "Frame_Character00";
                        break;
                    case 6:
                        spFrame = "Frame_Character00";
                        break;
                }

                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Frame").GetComponent<UISprite>().spriteName = spFrame;

                crewSlotNumber++;
            }
        }

        // Totals are written after both branches, so a deck with no captain and no crew shows 0
        // HP.
        Util.FindChildRecursive(containerDeck, "Label_HP_Num").GetComponent<UILabel>().text = allHp.ToString();
        Util.FindChildRecursive(containerDeck, "Label_Gold_Num").GetComponent<UILabel>().text = allGold.ToString();

        // The graph's vertical range is read from two dummy markers, and scores map linearly
        // between downPosy and upPosy.
        float downPosy = Util.FindChildRecursive(this.gameObject, "Dummy_Left_Bottom").transform.localPosition.y;
        float upPosy = Util.FindChildRecursive(this.gameObject, "Dummy_Left_Top").transform.localPosition.y;

        // Min and max are taken over the high field of each day. An empty history leaves them at
        // int.MaxValue and 0, and the plotting loop below then never runs.
        int lowestScore = int.MaxValue;
        int highestScore = 0;

        foreach (var o in _res.dailyScoreHistory)
        {
            if(lowestScore > o.high)
            {
                lowestScore = o.high;
            }
            if(highestScore < o.high)
            {
                highestScore = o.high;
            }
        }

        float StandardPosy;

        // StandardPosy is the height per score point. With downPosy -100, upPosy 100 and scores
        // from 200 to 400, the scale is 200 / 200 = 1. Equal min and max would divide by zero, so
        // the scale is 0 and every point sits at downPosy.
        if (highestScore == lowestScore)
        {
            StandardPosy = 0f;
        }
        else
        {
            StandardPosy = (upPosy - downPosy) / (highestScore - lowestScore);
        }

        

        // Every circle and its four markers start hidden; the loop re-enables only as many circles
        // as there are history days.
        Transform circleTr = Util.FindChildRecursive(this.gameObject, "Grid_circle").transform;
        foreach(Transform t in circleTr)
        {
            t.GetChild(0).gameObject.SetActive(false);
            t.GetChild(1).gameObject.SetActive(false);
            t.GetChild(2).gameObject.SetActive(false);
            t.GetChild(3).gameObject.SetActive(false);
            t.gameObject.SetActive(false);
        }

        // 이력 Day날짜표시.
        Transform dayTr = Util.FindChildRecursive(this.gameObject, "Grid_Day").transform;
        // Day labels are cleared so slots past the history count show nothing.
        foreach (Transform t in dayTr)
        {
            t.GetComponent<UILabel>().text = string.Empty;
        }

        float NowPosy = 0f;
        Vector3 NowVec = Vector3.zero;

        int lowestIndex = 0;
        int highestIndex = 0;

        // Sorting reorders the response list in place by ascending daycode, so circle i and day
        // label i show the i-th oldest day; the min and max gathered above do not depend on order.
        _res.dailyScoreHistory.Sort(SortHistoryDay);
        
        for (int i = 0; i < _res.dailyScoreHistory.Count; i++)
        {
            // Circle and day grids are indexed by history position, so each needs at least as many
            // children as history entries.
            circleTr.GetChild(i).gameObject.SetActive(true);

            // Only the last four digits are used, as month and day, printed without zero padding:
            // a daycode ending in 0305 gives mm 3 and dd 5, shown as "3.5".
            long mmdd = _res.dailyScoreHistory[i].daycode % 10000;
            long mm = mmdd / 100;
            long dd = mmdd % 100;
            dayTr.GetChild(i).GetComponent<UILabel>().text = mm.ToString() + "." + dd.ToString();

            // Children 0 and 1 both carry the plain score, and children 2 and 3 carry captioned
            // forms; which one stays visible is decided below.
            circleTr.GetChild(i).GetChild(0).GetComponent<UILabel>().text = _res.dailyScoreHistory[i].high.ToString();
            circleTr.GetChild(i).GetChild(1).GetComponent<UILabel>().text = _res.dailyScoreHistory[i].high.ToString();
            circleTr.GetChild(i).GetChild(2).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_112"), _res.dailyScoreHistory[i].high);
            circleTr.GetChild(i).GetChild(3).GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_111"), _res.dailyScoreHistory[i].high);

            // With the numbers above, a 300 day lands at (300 - 200) * 1 - 100 = 0 and a 400 day
            // at 100, the top marker.
            NowPosy = (_res.dailyScoreHistory[i].high - lowestScore) * StandardPosy + downPosy;
            NowVec = circleTr.GetChild(i).localPosition;
            NowVec.y = NowPosy;
            circleTr.GetChild(i).localPosition = NowVec;

            // Marker choice: before the last day, child 1 if the next day scores higher, otherwise
            // child 0. The last day uses child 1 when it is the only day or lower than the day
            // before, otherwise child 0.
            if(i == _res.dailyScoreHistory.Count - 1)
            {
                if(i == 0)
                {
                    circleTr.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else if(_res.dailyScoreHistory[i].high < _res.dailyScoreHistory[i - 1].high)
                {
                    circleTr.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    circleTr.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
            }
            else if(_res.dailyScoreHistory[i].high < _res.dailyScoreHistory[i + 1].high)
            {
                circleTr.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                circleTr.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }

            // On ties the later day wins, since each match overwrites the index; with all days
            // equal, both indexes end on the last day.
            if(lowestScore == _res.dailyScoreHistory[i].high)
            {
                lowestIndex = i;
            }
            if(highestScore == _res.dailyScoreHistory[i].high)
            {
                highestIndex = i;
            }
        }

        Transform containerGraphTr = Util.FindChildRecursive(this.gameObject, "Container_graph").transform;
        // Fewer than three days shows only graph child 0; three or more hides it and shows
        // children 1 to 4.
        if(3 > _res.dailyScoreHistory.Count)
        {
            containerGraphTr.GetChild(0).gameObject.SetActive(true);
            
            containerGraphTr.GetChild(1).gameObject.SetActive(false);
            containerGraphTr.GetChild(2).gameObject.SetActive(false);
            containerGraphTr.GetChild(3).gameObject.SetActive(false);
            containerGraphTr.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            containerGraphTr.GetChild(0).gameObject.SetActive(false);

            containerGraphTr.GetChild(1).gameObject.SetActive(true);
            containerGraphTr.GetChild(2).gameObject.SetActive(true);
            containerGraphTr.GetChild(3).gameObject.SetActive(true);
            containerGraphTr.GetChild(4).gameObject.SetActive(true);
        }

        // With two or more days, the lowest day shows only child 3 and the highest only child 2,
        // replacing the marker chosen above. Highest is applied second, so when both indexes name
        // the same day, child 2 stays visible.
        if(1 < _res.dailyScoreHistory.Count)
        {
            circleTr.GetChild(lowestIndex).GetChild(0).gameObject.SetActive(false);
            circleTr.GetChild(lowestIndex).GetChild(1).gameObject.SetActive(false);
            circleTr.GetChild(lowestIndex).GetChild(2).gameObject.SetActive(false);
            circleTr.GetChild(lowestIndex).GetChild(3).gameObject.SetActive(true);

            circleTr.GetChild(highestIndex).GetChild(0).gameObject.SetActive(false);
            circleTr.GetChild(highestIndex).GetChild(1).gameObject.SetActive(false);
            circleTr.GetChild(highestIndex).GetChild(2).gameObject.SetActive(true);
            circleTr.GetChild(highestIndex).GetChild(3).gameObject.SetActive(false);
        }

        // Lines are drawn only after every circle is placed and toggled, with a sort order of
        // PageCount * basePer + 1 taken from the PageCount stored in Open.
        LineController[] lineController = this.GetComponentsInChildren<LineController>();
        foreach (var o in lineController)
        {
            o.SetSortOrder(this.PageCount * basePer + 1);
            o.DrawLine();
        }

        #region 리그정보
        // The season's league grade is looked up in the league table; a missing grade shows the
        // Icon_Loading_ship sprite and dashes instead of numbers.
        DLL_DataTables.League.LeagueGrade g = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _res.leagueSeason.lg_grade);
        if (g != null)
        {
            Debug.Log(Util.FindChildRecursive(goLeague, "Sprite_Icon_League"));
            Debug.Log(g.icon);

            // Found grades use the table icon with a _b suffix here, while the top container below
            // uses the bare icon name.
            Util.FindChildRecursive(goLeague, "Sprite_Icon_League").GetComponent<UISprite>().spriteName = g.icon + "_b";
            Util.FindChildRecursive(goLeague, "Label_TotalWin_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.rank.ToString();
            Util.FindChildRecursive(goLeague, "Label_WinningStreak_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.btpt.ToString();
            // Season record shown as win/draw/lose, for example 12/3/5.
            Util.FindChildRecursive(goLeague, "Label_Combo_Num_LG").GetComponent<UILabel>().text = _res.leagueSeason.tot_win.ToString() + "/" + _res.leagueSeason.tot_draw.ToString() + "/" + _res.leagueSeason.tot_lose.ToString();
        }
        else
        {
            Util.FindChildRecursive(goLeague, "Sprite_Icon_League").GetComponent<UISprite>().spriteName = "Icon_Loading_ship";
            Util.FindChildRecursive(goLeague, "Label_TotalWin_Num_LG").GetComponent<UILabel>().text = "-";
            Util.FindChildRecursive(goLeague, "Label_WinningStreak_Num_LG").GetComponent<UILabel>().text = "-";
            Util.FindChildRecursive(goLeague, "Label_Combo_Num_LG").GetComponent<UILabel>().text = "-";
        }
        #endregion

        #region 프로필 사진 리그 표시

        // Same lookup repeated: with a grade, all three Container_Top children hide Sprite_MyPicBg
        // and show the league icon, and without one the reverse; Container_Top needs at least
        // three children.
        var containerTopTr = Util.FindChildRecursive(this.gameObject, "Container_Top").transform;
        DLL_DataTables.League.LeagueGrade lg = ConfigData.theLeagueTable.league_grade.Find(p => p.grade == _res.leagueSeason.lg_grade);
        if (lg != null)
        {
            Util.FindChildRecursive(containerTopTr.GetChild(0), "Sprite_MyPicBg").gameObject.SetActive(false);
            Util.FindChildRecursive(containerTopTr.GetChild(1), "Sprite_MyPicBg").gameObject.SetActive(false);
            Util.FindChildRecursive(containerTopTr.GetChild(2), "Sprite_MyPicBg").gameObject.SetActive(false);

            Util.FindChildRecursive(containerTopTr.GetChild(0), "Sprite_Icon_League").gameObject.SetActive(true);
            Util.FindChildRecursive(containerTopTr.GetChild(1), "Sprite_Icon_League").gameObject.SetActive(true);
            Util.FindChildRecursive(containerTopTr.GetChild(2), "Sprite_Icon_League").gameObject.SetActive(true);

            Util.FindChildRecursive(containerTopTr.GetChild(0), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lg.icon;
            Util.FindChildRecursive(containerTopTr.GetChild(1), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lg.icon;
            Util.FindChildRecursive(containerTopTr.GetChild(2), "Sprite_Icon_League").GetComponent<UISprite>().spriteName = lg.icon;
        }
        else
        {
            Util.FindChildRecursive(containerTopTr.GetChild(0), "Sprite_MyPicBg").gameObject.SetActive(true);
            Util.FindChildRecursive(containerTopTr.GetChild(1), "Sprite_MyPicBg").gameObject.SetActive(true);
            Util.FindChildRecursive(containerTopTr.GetChild(2), "Sprite_MyPicBg").gameObject.SetActive(true);

            Util.FindChildRecursive(containerTopTr.GetChild(0), "Sprite_Icon_League").gameObject.SetActive(false);
            Util.FindChildRecursive(containerTopTr.GetChild(1), "Sprite_Icon_League").gameObject.SetActive(false);
            Util.FindChildRecursive(containerTopTr.GetChild(2), "Sprite_Icon_League").gameObject.SetActive(false);
        }


        #endregion
    }

    /// <summary>
    /// Comparison for List.Sort giving ascending daycode. The trailing return only satisfies the
    /// compiler, since one of the three tests always matches two long values.
    /// </summary>
    private int SortHistoryDay(DLL_Common.Protocol.Lobby.Response_LeaderBoards_GetPlayerRankGameProfile.DailyScoreNode a, DLL_Common.Protocol.Lobby.Response_LeaderBoards_GetPlayerRankGameProfile.DailyScoreNode b)
    {
        if (a.daycode == b.daycode) return 0;
        if (a.daycode < b.daycode) return -1;
        if (a.daycode > b.daycode) return 1;
        return 0;
    }

    /// <summary>
    /// Fills the profile from local user data alone: the nickname, plus bounty and bbid from
    /// rankGameSummary, with the remaining counters set to "0" and the current local deck. It
    /// differs from GetProfile's local branch: crew starts at grid child 2, levels read "Lv " plus
    /// the number, Sprite_FrameBg is also set, only grade 4 is special, and dice are not drawn.
    /// </summary>
    private void SetDiaplay()
    {
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(this.gameObject, "Label_VictoryNum").GetComponent<UILabel>().text = "0";

        Util.FindChildRecursive(this.gameObject, "Label_High").transform.GetChild(0).GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(this.gameObject, "Label_Low").transform.GetChild(0).GetComponent<UILabel>().text = "0";

        Util.FindChildRecursive(this.gameObject, "Label_Leaderboard").GetComponent<UILabel>().text = Util.GetCaption(string.Format("bb_n2_{0:00}", MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid));
        Transform tf = Util.FindChildRecursive(this.gameObject, "Mask_other_captain").transform;
        for (int i = 0; i < tf.childCount; i++)
        {
            tf.GetChild(i).gameObject.SetActive(false);
        }
        // As in GetProfile, bbid must be from 1 to the mask child count.
        tf.GetChild(MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid - 1).gameObject.SetActive(true);
        Util.FindChildRecursive(this.gameObject, "Label_Bounty_Num").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt.ToString();

        // Same sign split as GetProfile: negative to the low label, zero or positive to the high
        // one.
        if(MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg < 0)
        {
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
        }
        else
        {
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Label_LowNum").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Label_HighNum").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt_chg.ToString();
        }
        
        Util.FindChildRecursive(this.gameObject, "Label_TotalWin_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(this.gameObject, "Label_Monopoly_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(this.gameObject, "Label_WinningStreak_Num").GetComponent<UILabel>().text = "0";
        Util.FindChildRecursive(this.gameObject, "Label_KO_Num").GetComponent<UILabel>().text = "0";

        GameObject containerDeck = Util.FindChildRecursive(this.gameObject, "Container_Deck");
        GameObject goCaptain = Util.FindChildRecursive(containerDeck, "Captain");
        GameObject goShip = Util.FindChildRecursive(containerDeck, "Ship");
        UIGrid GridCrew = Util.FindChildRecursive(containerDeck, "Grid").GetComponent<UIGrid>();
        Transform crewTr = GridCrew.transform;

        int allHp = 0;
        int allGold = 0;

        // deckid is 1-based, so it is shifted by one to index deckList.
        int deckID = MonoSingleton<MyUserData>.instance.deckid - 1;

        foreach(var o in MonoSingleton<MyUserData>.instance.srvData.deckList[deckID].deckdata.captainSlots)
        {
            allHp += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid);
            Util.FindChildRecursive(goCaptain, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid);
            Util.FindChildRecursive(goCaptain, "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard, o.card_sid);
        }

        foreach (var o in MonoSingleton<MyUserData>.instance.srvData.deckList[deckID].deckdata.shipSlots)
        {
            allGold += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid);
            Util.FindChildRecursive(goShip, "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid);
            Util.FindChildRecursive(goShip, "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_ShipCard, o.card_sid);
        }

        int crewSlotNumber = 2;
        foreach(var o in MonoSingleton<MyUserData>.instance.srvData.deckList[deckID].deckdata.crewSlots)
        {
            allHp += Util.GetCardHPGOLD_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
            Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Character").GetComponent<UISprite>().spriteName = Util.GetCardIcon_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
            Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Label_Lv").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);

            int grade = Util.GetCardGrade_SID(DLL_Common.Enums.RewardType.Reward_ITM_CrewCard, o.card_sid);
            // Grade 4 gets the 4star frame and background; every other grade gets the default
            // pair.
            if(grade == 4)
            {
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00_4star";
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_FrameBg").GetComponent<UISprite>().spriteName = "Frame_Character01_4star";
            }
            else
            {
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_Frame").GetComponent<UISprite>().spriteName = "Frame_Character00";
                Util.FindChildRecursive(crewTr.GetChild(crewSlotNumber), "Sprite_FrameBg").GetComponent<UISprite>().spriteName = "Frame_Character01";
            }

            crewSlotNumber++;
        }

        Util.FindChildRecursive(containerDeck, "Label_HP_Num").GetComponent<UILabel>().text = allHp.ToString();
        Util.FindChildRecursive(containerDeck, "Label_Gold_Num").GetComponent<UILabel>().text = allGold.ToString();
    }

    /// <summary>
    /// Accepts the base refresh call and does nothing for this page.
    /// </summary>
    public override void PageRefresh(string _name)
    {

    }

    // 닫기 버튼 누른 경우.
    private void OnClickClose()
    {
        // Closes through the page manager, using this GameObject's name as the page key.
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    /// <summary>
    /// Swaps the rename entry button for the edit input; OnClickNickNameChange_NO reverses this.
    /// </summary>
    private void OnClickNickNameChange()
    {
        Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(false);
        Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname2").SetActive(true);
    }

    /// <summary>
    /// Validates the typed name and opens Popup_Common0, either with an error message or with a
    /// confirmation whose answer reaches SubmintNickName.
    /// </summary>
    private void OnClickNickNameChange_OK()
    {
        // The text is read from the Label_ID label under the edit input rather than from
        // UIInput.value. With nothing typed it can hold the placeholder caption set by
        // OnClickNickNameChange_NO, hence the check below.
        change_nick = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname2"), "Label_ID").GetComponent<UILabel>().text;

        // Matching the placeholder caption lobby_profile_popup_sub03 counts as no input and gets
        // the sub06 message with a single button.
        if (change_nick.Equals(Util.GetCaption("lobby_profile_popup_sub03")))
        {
            PageManager.Instance.OpenPageParam<string>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub06"), null);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
        else
        {
            // Whitespace-only names are rejected the same way; otherwise the untrimmed text stays
            // in change_nick.
            if (string.IsNullOrEmpty(change_nick.Trim()))
            {
                PageManager.Instance.OpenPageParam<string>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub06"), null);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
            }
            else
            {
                // The confirmation popup gets SubmintNickName as its int callback, with a confirm
                // button and a second button.
                DeleGenericOneParam<int> Dele = new DeleGenericOneParam<int>(SubmintNickName);
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("lobby_profile_popup_sub01"), Dele);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_118"));
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("lobby_profile_popup_btn01"), Util.GetCaption("common_popup_btn02"));
                // The title is also sent by SendMessage; DontRequireReceiver makes this a no-op
                // when no component has SetTitle.
                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_118"), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Returns the nickname widgets to idle: entry button on, edit input off, placeholder set to
    /// lobby_profile_popup_sub03 and the typed value cleared. It leaves Button_Edit_Nickname3 as it
    /// was.
    /// </summary>
    private void OnClickNickNameChange_NO()
    {
        Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(true);
        Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname2").SetActive(false);
        Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname2").GetComponent<UIInput>().defaultText = Util.GetCaption("lobby_profile_popup_sub03");
        Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname2").GetComponent<UIInput>().value = string.Empty;
    }

    /// <summary>
    /// Callback from the confirmation popup: values below 1 cancel and reset, and 1 or more submit.
    /// </summary>
    private void SubmintNickName(int _ok)
    {
        if (_ok < 1) OnClickNickNameChange_NO();
        else
        {
            // Both labels show the new name at once, before the server answers;
            // Response_Nickname_Change or Recv_Error later rewrite them from the stored account
            // nickname.
            Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = change_nick;
            Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = change_nick;
            WebSocketStateLobby.Instance.Request_Nickname_Change(change_nick);
            // The reset re-enables Button_Check_Nickname1, so the next line must come after it to
            // keep the entry button hidden while the request is pending.
            OnClickNickNameChange_NO();
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(false);
        }
    }

    /// <summary>
    /// Redraws both nickname labels from the account data and shows the entry button while nick_chg
    /// is above zero, otherwise the plain label button. It reads the account data rather than res,
    /// and it does not check whose profile is open.
    /// </summary>
    private void Response_Nickname_Change(DLL_Common.Protocol.Lobby.Response_Nickname_Change res)
    {
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;

        if (0 < MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg)
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(true);
        }
    }

    /// <summary>
    /// Every error code gets the same restore as a rename reply, undoing the new name that
    /// SubmintNickName wrote into the labels; _rt itself is not read.
    /// </summary>
    public override void Recv_Error(int _rt)
    {
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;
        Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3"), "Label_ID").GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick;

        if (0 < MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick_chg)
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(true);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(this.gameObject, "Button_Check_Nickname1").SetActive(false);
            Util.FindChildRecursive(this.gameObject, "Button_Edit_Nickname3").SetActive(true);
        }
    }
}
