/*
 * End-to-end tests that drive the title and lobby scenes against a scripted game server and check
 * what the UI and the user data show after each exchange. Play.Start runs the server on a
 * scenario, or on JSON whose sections replace parts of it. Each test then waits for the lobby,
 * taps buttons by name and polls with Play.Until. Helpers look up pages through PageManager and
 * the deck through LobbyGUIManager, both shared singletons, so every check reads the live state of
 * the running program. Numbers are compared as the labels render them, with thousands separators,
 * or as fields in MyUserData.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using DLL_Common.Protocol.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The title and the lobby, end to end: the program as the Host joins it, against the server stand-in playing the
/// example scenario (stubs/GameServer/scenario.json, sections replaced where a test needs other replies).
/// </summary>
public class LobbyTests
{
    /// <summary>
    /// SendMessage calls OnClick on every component of this object only, not its children;
    /// DontRequireReceiver makes a tap on an object with no handler pass silently.
    /// </summary>
    static void Tap(GameObject g) { g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); }

    // The first object of that name under root; looking makes no placeholder.
    static GameObject Under(GameObject root, string name) { return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }

    /// <summary>
    /// Throws if the object has no UILabel; Under throws if no object has that name, so a missing
    /// widget fails the test at once.
    /// </summary>
    static string Text(GameObject root, string name) { return Under(root, name).GetComponent<UILabel>().text; }

    static GameObject Page(string name) { return PageManager.Instance.GetPageGameObject(name); }

    static GameObject Deck { get { return LobbyGUIManager.Instance.deck.gameObject; } }

    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden or absent label yields null and a
    /// Play.Until condition keeps waiting.
    /// </summary>
    static string Label(string name) { return GameObject.Find(name)?.GetComponent<UILabel>().text; }

    /// <summary>
    /// Matches CardController.index against the id and searches only active cards; First throws
    /// when no card in the deck has that index.
    /// </summary>
    static GameObject Card(int id) { return Deck.GetComponentsInChildren<CardController>().First(c => c.index == id).gameObject; }

    // The card's detail page, through its select panel's Info.
    static void OpenDetail(int id)
    {
        // The first tap opens the card's select panel; Button_Info only exists to be tapped once
        // that panel is built, so the order matters.
        Tap(Under(Card(id), "Button"));
        Tap(Under(Card(id), "Button_Info"));
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Character_Detail"));
    }

    static bool Lobby()
    {
        // Blackbeard is the check-in user's nick, so its appearance in Label_ID means check-in
        // finished; the ten extra frames let the rest of the lobby settle.
        bool shown = Play.Until(() => Label("Label_ID") == "Blackbeard");
        Play.Frames(10);
        return shown;
    }

    // Opens the profile, types the nick into its input and confirms it.
    static void ChangeNick(string nick)
    {
        Engine.Tap("Button_Me");
        // The profile's Loading object must be hidden first; the nickname buttons are tapped only
        // after that.
        Assert.True(Play.Until(() => !Under(Page("Popup_Profile"), "Loading").activeSelf));
        Engine.Tap("Button_Check_Nickname1");
        Assert.True(Engine.TypeText("Button_Edit_Nickname2", nick));
        Tap(Under(Page("Popup_Profile"), "Button_OK"));
        // Two frames let the confirm popup appear before its OK, inside the two-button container,
        // is tapped.
        Play.Frames(2);
        Tap(Under(Under(Page("Popup_Common0"), "Container_Button2"), "Button_OK"));
    }

    [Fact]
    public void Title_reaches_the_lobby_with_the_check_ins_user()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Assert.Equal("lobby", SceneManager.GetActiveScene().name);
        // The check-in currencies as rendered: gold 6,500 with a separator, gems 320 and bounty
        // 350.
        Assert.Equal("6,500", Label("Label_LobbyGold_Num"));
        Assert.Equal("320", Label("Label_Gem_Num"));
        Assert.Equal("350", Label("Label_Bounty_Num"));
    }

    [Fact]
    public void Shop_lists_the_goods_buys_gold_and_refuses_an_unpaid_gem_purchase()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Toggle_Shop");
        // Two children under Container_Gold means the shop list has been filled from the server's
        // goods.
        Assert.True(Play.Until(() => GameObject.Find("Container_Gold")?.transform.childCount == 2));

        Tap(GameObject.Find("Container_Gold").transform.GetChild(0).GetChild(0).gameObject);
        Play.Frames(2);
        Engine.Tap("Button_Purchase");
        // Buying the first gold pack moves gold from 6,500 to 7,500 and gems from 320 to 310, so
        // the pack trades 10 gems for 1,000 gold.
        Assert.True(Play.Until(() => Label("Label_LobbyGold_Num") == "7,500"));
        Assert.Equal("310", Label("Label_Gem_Num"));

        Tap(GameObject.Find("Container_Gem").transform.GetChild(0).GetChild(0).gameObject);
        Play.Frames(5);
        Assert.Equal("Popup_Common0", PageManager.Instance.GetCurrentPageName());
        Assert.Equal(Util.GetCaption("caption_all_283"), Label("Label_description"));
        // The refused gem purchase must leave the stored gem count at the 310 left after the gold
        // purchase.
        Assert.Equal(310, MyUserData.instance.srvData.fcPack.GEM.Currency);
    }

    [Fact]
    public void A_full_ko_chest_opens_and_its_rewards_reach_the_lobby()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Assert.Equal(Util.GetCaption("chest_point_available"), Label("Label_Quest_Num"));
        Engine.Tap("Button_Ko");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Gacha"));
        // Opening the chest adds 300 gold (6,500 to 6,800), gives crew card 31 a count of 3 and
        // resets the chest counter to 0/3.
        Assert.Equal("6,800", Label("Label_LobbyGold_Num"));
        Assert.Equal(3, MyUserData.instance.srvData.crewCardList.Find(c => c.SID == 31).Cnt);
        Assert.Equal("0/3", Label("Label_Quest_Num"));

        // Each tap turns the next reward card; after the last the page closes and offers the chest's ad.
        Assert.True(Play.Until(() => { Engine.Tap("Sprite_touch"); Play.Frames(30); return PageManager.Instance.GetCurrentPageName() == "Popup_Show_AD"; }));
    }

    [Fact]
    public void The_free_chest_opens_once_its_time_is_up_and_not_before()
    {
        JToken checkIn = Play.Example()["lobby"]["Request_CheckIn"];
        // A next_dt in the past makes the free chest ready at check-in; only this check-in section
        // is replaced in the scenario.
        checkIn[0]["reply"]["BCC"]["freeBC"]["list"][0]["next_dt"] = "2020-01-01T09:00:00";
        using var server = Play.Start(new JObject { ["lobby"] = new JObject { ["Request_CheckIn"] = checkIn } }.ToString());
        Assert.True(Lobby());
        Assert.True(Engine.Tap("Button_Freechest_Open"));
        Assert.True(Play.Until(() => Label("Label_Item_Num") == "x100"));
        // The 100-gold reward shown as x100 lifts gold from 6,500 to 6,600.
        Assert.Equal("6,600", Label("Label_LobbyGold_Num"));

        Engine.Tap("Button_Freechest_Open");
        Play.Frames(2);
        Assert.Equal("Popup_Common0", PageManager.Instance.GetCurrentPageName());
        // A second open right after the first brings up the error_35 popup instead of a reward.
        Assert.Equal(Util.GetCaption("error_35"), Label("Label_description"));
    }

    [Fact]
    public void A_treasure_box_bought_in_the_shop_opens_with_its_rewards()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Toggle_Shop");
        Assert.True(Play.Until(() => GameObject.Find("Container_Chest")?.transform.childCount == 2));
        Tap(GameObject.Find("Container_Chest").transform.GetChild(0).GetChild(0).gameObject);
        Play.Frames(2);
        Assert.Equal("Wooden Chest", Text(Page("Popup_Box"), "Label_Name"));
        // The box's price label reads 30, which matches the drop in gems from 320 to 290 after
        // buying.
        Assert.Equal("30", Text(Page("Popup_Box"), "Label_Num"));

        Engine.Tap("Button_Buy");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Gacha"));
        Assert.True(Play.Until(() => Label("Label_Item_Num") == "x200"));
        Assert.Equal("290", Label("Label_Gem_Num"));
        // The opened box leaves crew card 32 with a count of 4.
        Assert.Equal(4, MyUserData.instance.srvData.crewCardList.Find(c => c.SID == 32).Cnt);
    }

    [Fact]
    public void Watching_the_free_gem_ad_adds_gems_and_the_free_chest_ad_moves_the_chests_timer()
    {
        JToken lobby = Play.Example()["lobby"];
        // The clone is edited so the example's check-in reply keeps its own BCC.
        JToken bcc = lobby["Request_CheckIn"][0]["reply"]["BCC"].DeepClone();
        bcc["freeBC"]["list"][0]["rct_dt"] = "2020-01-01T09:10:00";
        bcc["freeBC"]["list"][0]["next_dt"] = "2020-01-01T09:25:00";
        JToken ads = lobby["Request_ViewAd_Take"];
        // The second ViewAd reply is replaced and the first is left for the gem ad. Its BCC times
        // are fifteen minutes apart, the span the chest timer label is then expected to show.
        ads[1] = new JObject { ["reply"] = new JObject { ["view_type"] = "OpenChestFree", ["assetsUpdates"] = new JObject { ["BCC"] = bcc } } };
        using var server = Play.Start(new JObject { ["lobby"] = new JObject { ["Request_ViewAd_Take"] = ads } }.ToString());
        Assert.True(Lobby());
        Assert.Equal("3", Label("Label_Free"));
        Engine.Tap("Button_Free");
        // The free gem ad adds 5 gems (320 to 325) and lowers the free count from 3 to 2.
        Assert.True(Play.Until(() => Label("Label_Gem_Num") == "325"));
        Play.Frames(2);
        Assert.Equal("2", Label("Label_Free"));
        Assert.Equal(600, MyUserData.instance.srvData.viewad_list[0].remainsec);

        Assert.Equal("00:30:00", Label("Label_Time"));
        Engine.Tap("Button_Freechest");
        Assert.True(Play.Until(() => Label("Label_Time") == "00:15:00"));
        Play.Frames(5);
        // An empty current page name means the chest ad left no popup open.
        Assert.Equal("", PageManager.Instance.GetCurrentPageName());
    }

    [Fact]
    public void Mailbox_lists_the_mails_and_taking_one_pays_it_out()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Message");
        Assert.True(Play.Until(() => Label("Label_Sender") == "Harbour Master"));
        Assert.Equal("Gold 3,000", Label("Label_Message"));
        Engine.Tap("Button_Receive");
        // Taking the "Gold 3,000" mail lifts gold from 6,500 to 9,500. The reward page opens and
        // the next mail, from Quartermaster, takes its place.
        Assert.True(Play.Until(() => Label("Label_LobbyGold_Num") == "9,500"));
        Assert.Equal("Popup_Gacha", PageManager.Instance.GetCurrentPageName());
        Assert.Equal("Quartermaster", Label("Label_Sender"));
    }

    [Fact]
    public void A_dice_taken_from_the_mail_shows_the_dice_and_looks_up_no_unnamed_part()
    {
        // The replaced take reply carries a single reward entry, with the type, v1 and v2 values
        // as given.
        using var server = Play.Start(@"{""lobby"":{""Request_MailBox_TakeItems"":[{""reply"":{""rt"":0,""takeids"":[{""ridx"":9001}],""assetsUpdates"":{""rcvinfos"":[{""type"":2004,""v1"":4002,""v2"":1}]}}}]}}");
        Assert.True(Lobby());
        Engine.Tap("Button_Message");
        Assert.True(Play.Until(() => Label("Label_Sender") == "Harbour Master"));
        Engine.Tap("Button_Receive");
        Assert.True(Play.Until(() => Label("Label_Item_Name") == "Bounty Dice"));
        // No object under the reward item container may have an empty name.
        Assert.DoesNotContain(Under(Page("Popup_Gacha"), "Container_middle_item").GetComponentsInChildren<Transform>(true), t => t.name == "");
    }

    [Fact]
    public void The_season_end_notice_shows_the_league_and_the_ranking()
    {
        JToken checkIn = Play.Example()["lobby"]["Request_CheckIn"];
        // The notice is pushed with the check-in reply, so the popup is awaited directly, without
        // first waiting for the lobby.
        checkIn[0]["push"] = JArray.Parse(@"[{""type"":""Notice_LastLeagueSeasonInfo"",""body"":{""lg_grade"":2,""ranking"":17}}]");
        using var server = Play.Start(new JObject { ["lobby"] = new JObject { ["Request_CheckIn"] = checkIn } }.ToString());
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_LeagueEnd"));
        // League grade 2 is expected to render as Silver League, and the ranking as "Ranking: 17".
        Assert.Equal("Silver League", Text(Page("Popup_LeagueEnd"), "Label_Condition"));
        Assert.Equal("Ranking: 17", Text(Page("Popup_LeagueEnd"), "Label_record"));
    }

    [Fact]
    public void Leaderboard_shows_the_bounty_ranks_and_the_league_tab()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Leaderboard");
        Assert.True(Play.Until(() => !Under(Page("Popup_Leaderboard"), "Loading").activeSelf));
        // Strainght, spelled as the scene names it, holds the bounty rows; rows 0 and 2 and the
        // player's own "me" row are checked.
        GameObject rows = Under(Page("Popup_Leaderboard"), "Strainght");
        Assert.Equal("Anne Bonny", Text(rows.transform.GetChild(0).gameObject, "Label_ID"));
        Assert.Equal("Mary Read", Text(rows.transform.GetChild(2).gameObject, "Label_ID"));
        Assert.Equal("1,820", Text(rows.transform.GetChild(0).gameObject, "Label_Point"));
        Assert.Equal("12", Text(Under(rows, "me"), "Label_Rank"));

        Engine.Tap("Toggle_TopLeaguer");
        Assert.True(Play.Until(() => !Under(Page("Popup_Leaderboard"), "Loading").activeSelf));
        GameObject league = Under(Page("Popup_Leaderboard"), "TopLeaguer");
        Assert.Equal("Calico Jack", Text(league.transform.GetChild(0).gameObject, "Label_ID"));
        // The remaining time is compared with the game's own day formatter applied to 259200
        // seconds, not with a fixed string.
        Assert.Equal(Util.GetStringTimerUnit_Day(259200), Text(Page("Popup_Leaderboard"), "Label_Time_Num"));
        Assert.Equal(LeaderBoardTabType.League, MyUserData.instance.srvLeaderBoard_League.tab);
    }

    [Fact]
    public void Profile_shows_the_record_and_a_nickname_change_reaches_the_lobby()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        ChangeNick("Captain Kidd");
        Assert.Equal("3", Text(Page("Popup_Profile"), "Label_KO_Num"));
        Assert.Equal("2", Text(Page("Popup_Profile"), "Label_TotalWin_Num_LG"));
        Assert.True(Play.Until(() => Label("Label_ID") == "Captain Kidd"));
        // A successful change brings nick_chg to 0; compare the refused change below, where it
        // stays 1.
        Assert.Equal(0, MyUserData.instance.srvData.accPrimeIf.nick_chg);
        Assert.True(Under(Page("Popup_Profile"), "Button_Edit_Nickname3").activeSelf);
    }

    [Fact]
    public void A_card_upgrades_from_its_detail_page_and_a_crew_card_goes_into_the_deck()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        OpenDetail(1001);
        // Botton_1, spelled as the scene names it, holds the upgrade button of the detail page.
        Tap(Under(Under(Page("Popup_Character_Detail"), "Botton_1"), "Button_Upgrade"));
        Assert.True(Play.Until(() => Text(Deck, "Label_Total_HP") == "40"));
        // The upgrade raises the captain to level 2 and total HP to 40, and costs 100 gold (6,500
        // to 6,400) in both the data and the label.
        Assert.Equal(2, MyUserData.instance.srvData.captainCardList[0].Lv);
        Assert.Equal(6400, MyUserData.instance.srvData.fcPack.GOLD.Currency);
        Assert.Equal("6,400", Label("Label_LobbyGold_Num"));
        // The detail page is closed so the deck's card buttons can be tapped next.
        PageManager.Instance.ClosePage("Popup_Character_Detail");

        Tap(Under(Card(3003), "Button"));
        Tap(Under(Card(3003), "Button_Use"));
        // Card, Use, then the target slot: each tap only works after the one before it.
        Tap(Under(Under(Deck, "Slot_Crew_2"), "Button"));
        Assert.True(Play.Until(() => Text(Deck, "Label_Total_HP") == "41"));
        // Slot_Crew_2 is crew slot index 1 in the saved deck; the slot shows card index 3003 while
        // the deck data stores card_sid 33.
        Assert.Equal(33, MyUserData.instance.srvData.deckList[0].deckdata.crewSlots[1].card_sid);
        Assert.Equal(3003, Under(Deck, "Slot_Crew_2").GetComponentInChildren<CardController>().index);
    }

    [Fact]
    public void A_die_rerolls_from_its_detail_page_and_shows_the_new_options()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        OpenDetail(4002);
        GameObject dice = Under(Page("Popup_Character_Detail"), "Text_Dice");
        Assert.Equal("5", Text(Under(dice, "Container_Skill_0"), "Label_SkillNum"));

        // Transform.Find looks only at direct children, so Button_Reroll must sit right under
        // Text_Dice.
        Tap(dice.transform.Find("Button_Reroll").gameObject);
        Assert.True(Play.Until(() => Text(Under(dice, "Container_Skill_0"), "Label_SkillNum") == "17"));
        Assert.True(Play.Until(() => Text(Under(dice, "Container_Skill_1"), "Label_SkillNum") == "2"));
        Assert.Equal("240", Label("Label_Gem_Num"));
        // The reroll costs 80 gems (320 to 240) and stores 17 as the first base option of die SID
        // 42.
        Assert.Equal(17, MyUserData.instance.srvData.diceList.Find(d => d.SID == 42).opts.base_list[0].value);
    }

    [Fact]
    public void Adventure_lists_the_tasks_and_a_done_one_pays_out_and_moves_on()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Adventure");
        // A non-null srvAdventure means the adventure reply has arrived and the page can be read.
        Assert.True(Play.Until(() => MyUserData.instance.srvAdventure != null));
        Assert.Equal("Daily wins", Text(Page("Popup_Adventure"), "Label_Title"));
        Assert.Equal("Win 3 games.", Text(Page("Popup_Adventure"), "Label_Description"));
        Assert.True(Engine.Tap("Button_Reward"));
        Assert.True(Play.Until(() => Label("Label_LobbyGold_Num") == "7,000"));
        Assert.Equal("Popup_Gacha", PageManager.Instance.GetCurrentPageName());
        Assert.Equal("Use skills 10 times.", Text(Page("Popup_Adventure"), "Label_Description"));
        // With the finished task replaced by "Use skills 10 times.", the test expects Engine.Tap
        // to return false for Button_Reward.
        Assert.False(Engine.Tap("Button_Reward"));
    }

    [Fact]
    public void Daily_reward_board_shows_the_days_checked_so_far()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Daily");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_DailyReward"));
        var days = Page("Popup_DailyReward").GetComponentsInChildren<Controller_Popup_DailyReward_Daily>();
        Assert.Equal(7, days.Length);
        Assert.Equal("300", Text(days[0].gameObject, "Label_Num"));
        // Day index 2 is checked and day index 3 is not, so the board marks the days checked so
        // far.
        Assert.True(Under(days[2].gameObject, "Sprite_Check").activeSelf);
        Assert.False(Under(days[3].gameObject, "Sprite_Check").activeSelf);
    }

    [Fact]
    public void Road_map_pays_out_a_reached_reward_once()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Roadmap");
        Assert.True(Play.Until(() => MyUserData.instance.srvRoadmap != null));
        var first = Page("Popup_Battleboard_Loadmap").GetComponentsInChildren<Controller_Popup_Battleboard_Loadmap_Item>()[0];
        Tap(Under(first.gameObject, "Reward"));
        // The first reached reward adds 500 gold (6,500 to 7,000) and records roadmap step 1.
        Assert.True(Play.Until(() => Label("Label_LobbyGold_Num") == "7,000"));
        Assert.Equal(new[] { 1 }, MyUserData.instance.srvData.roadmap_list);
        // The first item is looked up again after the reply instead of reusing the earlier
        // reference, and then its Bg's third child must be active.
        first = Page("Popup_Battleboard_Loadmap").GetComponentsInChildren<Controller_Popup_Battleboard_Loadmap_Item>()[0];
        Assert.True(Under(first.gameObject, "Bg").transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void Start_finds_a_match_and_the_notice_hands_the_room_over_and_loads_the_game()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Toggle_Start");
        Play.Frames(2);
        Assert.Equal("Popup_Ranking_Loading", PageManager.Instance.GetCurrentPageName());
        Assert.Equal("Bronze League", Text(Page("Popup_Ranking_Loading"), "Label_Condition"));
        Assert.True(Play.Until(() => SceneManager.GetActiveScene().name == "main"));
        Assert.Equal(5001, WebSocketGameManager.instance.gamematch.rID);
        // The lobby URI is split on ':' and taken as host:port, so the port is its second part.
        int lobbyPort = int.Parse(MessageManager.instance.lobbyuri.Split(':')[1]);
        // The room connect info is expected to be localhost at one port above the lobby's.
        Assert.Equal("127.0.0.1:" + (lobbyPort + 1), WebSocketGameManager.instance.gamematch.rCntIf);
        // Once the game scene loads, the socket manager has left the lobby state.
        Assert.False(WebSocketManager.instance.IsLobbyState());
    }

    [Fact]
    public void A_pending_lobby_tutorial_pops_up_and_closing_it_completes_the_step()
    {
        JObject scenario = Play.Example();
        JArray checkIn = (JArray)scenario["lobby"]["Request_CheckIn"];
        // Only tutorial entry 2 is marked pending, so this is the step expected to pop up after
        // check-in.
        checkIn[0]["reply"]["tuto_list"][2]["bDone"] = false;
        using var server = Play.Start(new JObject { ["lobby"] = new JObject { ["Request_CheckIn"] = checkIn } }.ToString());
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Tutorial"));
        Assert.Equal(Util.GetCaption("tuto_t_31"), Text(Page("Popup_Tutorial"), "Label_Title"));

        PageManager.Instance.ClosePage("Popup_Tutorial");
        // Closing the popup must lead to entry 2 being stored as done.
        Assert.True(Play.Until(() => MyUserData.instance.srvData.tuto_list[2].bDone));
    }

    [Fact]
    public void The_deck_tutorial_leads_a_crew_card_into_the_empty_third_slot()
    {
        JObject scenario = Play.Example();
        JArray checkIn = (JArray)scenario["lobby"]["Request_CheckIn"];
        checkIn[0]["reply"]["tuto_list"][3]["bDone"] = false;
        JArray save = (JArray)scenario["lobby"]["Request_Deck_Save"];
        // The deck save reply puts the card in slot idx 3, to match the tutorial's third slot.
        save[0]["reply"]["cardSlot"]["idx"] = 3;
        using var server = Play.Start(new JObject { ["lobby"] = new JObject { ["Request_CheckIn"] = checkIn, ["Request_Deck_Save"] = save } }.ToString());
        Assert.True(Lobby());
        Engine.Tap("Toggle_Deck");
        Tutorial_Controller tutorial = LobbyGUIManager.Instance.tutorial;
        Assert.True(Play.Until(() => tutorial.goTutorial.activeSelf));
        // The Skip object is hidden during this tutorial.
        Assert.False(tutorial.goTutorial.transform.Find("Skip").gameObject.activeSelf);

        // The card, its Use, the third slot.
        for (int i = 0; i < 3; i++)
        {
            Engine.Tap("Finger");
            Play.Frames(5);
        }
        // Entry 3 counts as done only after all three finger taps, and the HP total then reads 43.
        Assert.True(Play.Until(() => MyUserData.instance.srvData.tuto_list[3].bDone));
        Assert.Equal("43", Label("Label_Total_HP"));
        Assert.False(tutorial.goTutorial.activeSelf);
    }

    [Fact]
    public void Lobby_music_fades_in_from_the_bgm_prefab()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        SoundController bgm = SoundManager.Instance.mainBGM;
        // Unity names instantiated copies with "(Clone)", so this is an instance of the BGM_1
        // prefab.
        Assert.Equal("BGM_1(Clone)", bgm.name);
        // Volume is compared exactly with 1, so the fade must end at full volume.
        Assert.True(Play.Until(() => bgm.GetComponent<AudioSource>().volume == 1f, 5));
        Assert.True(bgm.GetComponent<AudioSource>().loop);
    }

    [Fact]
    public void The_options_switch_music_and_effects_off_and_on_again()
    {
        using var server = Play.Start();
        Assert.True(Lobby());
        Engine.Tap("Button_Option");
        Engine.Tap("Toggle_BGM");
        Engine.Tap("Toggle_SFX");
        Play.Frames(2);
        // GameObject.Find returns null for inactive or destroyed objects, so with music off no
        // active BGM instance is left.
        Assert.Null(GameObject.Find("BGM_1(Clone)"));
        // The default of 1 means a missing key fails; only a stored 0 passes.
        Assert.Equal(0, PlayerPrefs.GetInt("SFX", 1));

        Tap(Under(Page("Popup_Option"), "Button_Close"));
        Engine.Tap("Button_Option");
        // Reopening the options shows the BGM toggle still off, so the setting outlives the popup.
        Assert.False(Under(Page("Popup_Option"), "Toggle_BGM").GetComponent<UIToggle>().value);
        Engine.Tap("Toggle_BGM");
        Engine.Tap("Toggle_SFX");
        Assert.True(Play.Until(() => GameObject.Find("BGM_1(Clone)") != null));
        // The default of 0 here means only a stored 1 passes.
        Assert.Equal(1, PlayerPrefs.GetInt("SFX", 0));
    }

    [Fact]
    public void An_error_frame_reaches_the_open_page_and_the_error_popup()
    {
        // Only the nickname change reply is replaced, by an error frame carrying rt 38.
        using var server = Play.Start(@"{""lobby"":{""Request_Nickname_Change"":[{""type"":""ErrorResponse"",""reply"":{""rt"":38,""reqn"":100040,""emsg"":""nick in use""}}]}}");
        Assert.True(Lobby());
        ChangeNick("Captain Kidd");
        // Right after confirming, before the error arrives, the profile already shows the new
        // nick.
        Assert.Equal("Captain Kidd", Text(Under(Page("Popup_Profile"), "Button_Edit_Nickname3"), "Label_ID"));

        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Common0"));
        // After the error popup, the profile falls back to Blackbeard and shows the check button
        // again. The stored nick and its change count of 1 are left as they were.
        Assert.Equal("Blackbeard", Text(Under(Page("Popup_Profile"), "Button_Edit_Nickname3"), "Label_ID"));
        Assert.True(Under(Page("Popup_Profile"), "Button_Check_Nickname1").activeSelf);
        Assert.Equal("Blackbeard", MyUserData.instance.srvData.accPrimeIf.nick);
        Assert.Equal(1, MyUserData.instance.srvData.accPrimeIf.nick_chg);
    }

    [Fact]
    public void A_refused_login_shows_the_popup_and_goes_no_further()
    {
        // The http LogIn reply is replaced with rt 46.
        using var server = Play.Start(@"{""http"":{""LogIn"":[{""reply"":{""rt"":46}}]}}");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Common0"));
        Assert.Equal(Util.GetCaption("caption_system_0023"), Label("Label_description"));
        Assert.Equal(Util.GetCaption("caption_system_0010"), Label("Label_Title"));
        Play.Frames(30);
        Assert.Equal("title", SceneManager.GetActiveScene().name);
        // After 30 frames the program is still on the title: no lobby URI was set and no socket
        // state exists.
        Assert.Equal(string.Empty, MessageManager.instance.lobbyuri);
        Assert.Null(WebSocketManager.instance.state);
    }

    [Fact]
    public void A_missing_asset_list_shows_the_popup_and_signs_in_no_further()
    {
        // The asset list file named in the reply is not served, so the download is expected to
        // fail.
        using var server = Play.Start(@"{""http"":{""CheckStatus"":[{""reply"":{""rt"":0,""cdnurlfull"":""http://${host}/"",""filelist_filename"":""missing.json""}}]}}");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Common0"));
        Assert.Equal(Util.GetCaption("caption_system_0005"), Label("Label_description"));
        // Within the given bound the lobby URI must stay empty, so Play.Until is expected to
        // return false.
        Assert.False(Play.Until(() => MessageManager.instance.lobbyuri != string.Empty, 3));
    }

    [Fact]
    public void With_no_server_listening_the_title_shows_the_error_popup()
    {
        // The server is disposed before the title connects, so nothing is listening.
        Play.Start().DisposeAsync().AsTask().Wait();
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Popup_Common0"));
        Assert.Equal(Util.GetCaption("caption_system_0005"), Label("Label_description"));
    }

    [Fact]
    public void A_lost_lobby_socket_is_noticed_and_confirming_goes_back_to_the_title()
    {
        // Not in a using block, so the server can be shut down partway through the test.
        var server = Play.Start();
        Assert.True(Lobby());
        server.DisposeAsync().AsTask().Wait();
        Play.Frames(10);
        Engine.Tap("Button_Ko");
        // The popup is checked right after the tap, with no wait, so the lost socket shows the
        // error as soon as the tap is made.
        Assert.Equal("Popup_Common0", PageManager.Instance.GetCurrentPageName());
        Assert.Equal(Util.GetCaption("caption_system_0005"), Label("Label_description"));
        // Nothing for opening the chest may have been created.
        Assert.Null(PageManager.Instance.GetPageGameObject_EmptyNull("Popup_Gacha_Open"));

        Tap(Under(Under(Page("Popup_Common0"), "Container_Button1"), "Button_OK"));
        Assert.True(Play.Until(() => SceneManager.GetActiveScene().name == "title"));
        // Going back to the title clears srvData. A notice added there must still open its
        // Lobby_notice page.
        Assert.Null(MyUserData.instance.srvData);
        GameManager.instance.AddNotice("Storm ahead");
        Assert.True(Play.Until(() => PageManager.Instance.GetCurrentPageName() == "Lobby_notice", 3));
    }
}
