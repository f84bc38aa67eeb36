/*
 * Runs the client end to end against ScenarioServer. Enter starts the server through Play.Start
 * and clicks from the title into the main scene; Start then waits for my first roll. The To...
 * helpers chain one on another, so each test reaches its point by replaying every earlier step.
 * Tests that need another course copy the example's game section, edit entries by index and pass
 * it in. Because the server hands out each message type's entries in order, an inserted or removed
 * entry shifts which reply every later message gets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;
using DLL_Common.Protocol.GameRoom;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The game, end to end: the program as the Host joins it, against the server stand-in playing the example scenario's
/// game (stubs/GameServer/scenario.json "game"). Round 1: my captain skill, a roll 0 -> 7 and the land bought; the
/// other sets a shark trap on tile 9 and builds on tile 5. Round 2: my crew skill raises tile 7, I roll over the trap to
/// 14; the other lands on me (captain combat). Round 3: I roll past the start onto tile 5 (siege war). Round 4: a roll to
/// 10, a warp to 16, the boss, the end and the result.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Waits through Play.Until and, on failure, gives Engine.Tree() as the message, so a timeout
    /// reports the scene as it stood.
    /// </summary>
    static void Until(Func<bool> done) { Assert.True(Play.Until(done), Engine.Tree()); }

    /// <summary>
    /// Sends OnClick straight to the component's object; DontRequireReceiver lets a tap on an
    /// object with no handler pass silently.
    /// </summary>
    static void Tap(Component c) { c.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); }

    static void Click(string name) { Assert.True(Engine.Tap(name), name); }

    static string Page() { return PageManager.Instance.GetCurrentPageName(); }

    // The label at the end of that path under the game's UI (or under root); looking makes no placeholder.
    static string Label(string path, GameObject root = null)
    {
        // Searches inactive labels too. It matches the path suffix after a '/', so 'me/Label_HP'
        // cannot match a longer name that merely ends in 'me'. Returns null when no label matches.
        return (root ?? GameGUIManager.Instance.ui).GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => PathOf(l.transform).EndsWith("/" + path))?.text;
    }

    /// <summary>
    /// Builds '/root/.../name' by recursing up the parents; the empty string returned at a null
    /// parent gives the leading slash.
    /// </summary>
    static string PathOf(Transform t) { return t == null ? "" : PathOf(t.parent) + "/" + t.name; }

    static TileController Tile(int seq) { return TileManager.Instance.GetTileController(seq); }

    static HorseController Horse(bool me) { return (me ? InGameManager.Instance.myHorse : InGameManager.Instance.yourHorse).GetComponent<HorseController>(); }

    static bool RollReady()
    {
        // My roll is ready only when all three hold: it is my turn, the roll button's collider
        // takes clicks, and no actor is still playing.
        return WebSocketGameManager.instance.IsMyTurn() && GameGUIManager.Instance.roll.btRoll.GetComponent<BoxCollider>().enabled && ActorManager.Instance.lsActiveActor.Count == 0;
    }

    static bool Round(int round) { return GameGUIManager.Instance.round == round && RollReady(); }

    // From the title through the lobby's match into the game.
    static WebApplication Enter(JObject game = null)
    {
        // A given game section is wrapped as the scenario's only key.
        var server = Play.Start(game == null ? null : new JObject { ["game"] = game }.ToString());
        // The title is ready once its ID label shows the player name. The match starts from the
        // Toggle_Start click and ends in the main scene.
        Until(() => GameObject.Find("Label_ID")?.GetComponent<UILabel>().text == "Blackbeard");
        Play.Frames(10);
        Click("Toggle_Start");
        Until(() => SceneManager.GetActiveScene().name == "main");
        return server;
    }

    // Up to my first turn.
    static WebApplication Start(JObject game = null)
    {
        var server = Enter(game);
        Until(RollReady);
        return server;
    }

    // The example's game section, for a test to change.
    static JObject Example() { return (JObject)Play.Example()["game"]; }

    /// <summary>
    /// The body travels as a JSON string inside the description, typed by its protocol value.
    /// </summary>
    static SubNotificationDesc Desc(GameRoomProtocolType type, object body) { return new SubNotificationDesc { t_idx = type, jsondata = JsonConvert.SerializeObject(body) }; }

    static JObject Sub(GameRoomProtocolType type, object body) { return JObject.FromObject(Desc(type, body)); }

    // One group a sub-notice.
    static JArray Groups(params JObject[] subs) { return JArray.FromObject(subs.Select(s => new[] { s })); }

    /// <summary>
    /// Returns the body of one push: the list for message on, its entry-th entry, then that entry's
    /// push-th push.
    /// </summary>
    static JToken Body(JObject game, string on, int entry, int push = 0) { return game[on][entry]["push"][push]["body"]; }

    /// <summary>
    /// Finds the OK button by path, inactive children included, and taps it.
    /// </summary>
    static void Confirm() { Tap(PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponentsInChildren<Transform>(true).First(t => PathOf(t).EndsWith("Container_Button1/Button_OK"))); }

    static void UseSkill(int cidx)
    {
        // Two taps on the card fire its skill. The wait then holds until the skill is spent and
        // the roll is ready again.
        ButtonController card = GameGUIManager.Instance.buttonManager.bcs.First(b => b.cidx == cidx);
        Tap(card);
        Tap(card);
        Until(() => !InGameManager.Instance.canSkill && RollReady());
    }

    static void Roll() { Click("Button_Roll"); }

    /// <summary>
    /// Each To... step runs every earlier one first, so reaching a deep state costs a full replay
    /// from the match start.
    /// </summary>
    static void ToLandBuy() { UseSkill(1001); Roll(); Until(() => Page() == "Popup_purchase"); }

    static void ToRound2() { ToLandBuy(); Click("Button_Buy"); Until(() => Round(2)); }

    static void ToCaptainCombat() { ToRound2(); UseSkill(3002); Roll(); Until(() => Page() == "popup_battle"); }

    static void ToRound3() { ToCaptainCombat(); Click("Button_Battl_Roll"); Until(() => Round(3)); }

    static void ToSiegeWar() { ToRound3(); Roll(); Until(() => Page() == "popup_use_skill_attack"); }

    static void ToRound4()
    {
        ToSiegeWar();
        Click("Button_Attack");
        Until(() => Page() == "popup_battle");
        Click("Button_Battl_Roll");
        Until(() => Round(4));
    }

    static void ToWarp() { ToRound4(); Roll(); Until(() => Page() == "Popup_freemove"); }

    /// <summary>
    /// Arriving at the boss page is not enough: the boss dice ask must also have finished acting
    /// before a roll is taken.
    /// </summary>
    static void ToBoss() { ToWarp(); Click("Tile_16"); Until(() => Page() == "popup_battle_Boss" && ActorManager.Instance.lsActiveActor.All(a => a.name != "Notice_RollCombatDiceForBossCombatAsk")); }

    [Fact]
    public void Match_start_readies_both_captains_and_opens_my_first_turn()
    {
        using var server = Start();
        // These are the starting figures later tests count from: my HP 24 against the other's 36,
        // the boss at 30, my gold at 100, round 1, and both horses on tile 0.
        Assert.Equal("24", Label("me/Label_HP"));
        Assert.Equal("36", Label("other/Label_HP"));
        Assert.Equal("30", Label("boss/Label_HP"));
        Assert.Equal("100", Label("me/Label_Gold"));
        Assert.Equal("Redhook", Label("other/Label_ID"));
        Assert.Equal("1", Label("Round/Label_RoundNum"));
        Assert.Equal("Blackbeard", Label("me/Label_CaptainName", PageManager.Instance.GetPageGameObject("Game_Start")));
        Assert.Equal(0, Horse(true).nowTileIndex);
        Assert.Equal(0, Horse(false).nowTileIndex);
    }

    [Fact]
    public void My_captain_skill_goes_to_the_server_and_its_notice_hits_the_other_captain()
    {
        using var server = Start();
        UseSkill(1001);
        // The other captain drops from the starting 36 to 33.
        Assert.Equal("33", Label("other/Label_HP"));
        Assert.Equal(3, GameGUIManager.Instance.buttonManager.bcs.First(b => b.cidx == 1001).cool_max);
        Assert.False(InGameManager.Instance.canSkill);
    }

    [Fact]
    public void My_roll_goes_to_the_server_and_moves_my_captain_by_the_dice_shown()
    {
        using var server = Start();
        ToLandBuy();
        Assert.Equal(7, Horse(true).nowTileIndex);
        // The dice show 3 and 4, and 3 + 4 = 7 is the tile reached from 0.
        Assert.Equal("3", Label("Dice_Me_1/Label_Num", DiceManager.Instance.gameObject));
        Assert.Equal("4", Label("Dice_Me_2/Label_Num", DiceManager.Instance.gameObject));
        Assert.False(GameGUIManager.Instance.roll.btRoll.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Buying_the_land_builds_my_fortress_and_the_others_turn_builds_its_own()
    {
        using var server = Start();
        ToRound2();
        Assert.Equal(1L, Tile(7).owner);
        Assert.Equal(1, Tile(7).level);
        // Both captains pay 30 of their starting 100 gold for their land, and each side's building
        // count becomes one.
        Assert.Equal("70", Label("me/Label_Gold"));
        Assert.Equal(2L, Tile(5).owner);
        Assert.Equal("70", Label("other/Label_Gold"));
        Assert.Equal("1", Label("Label_Building_B"));
        Assert.Equal("1", Label("Label_Building_R"));
    }

    [Fact]
    public void Skill_effects_set_a_trap_raise_a_fortress_and_the_trap_hurts_the_captain_passing_it()
    {
        using var server = Start();
        ToRound2();
        // The trap is keyed by its effect sequence id 501 and targets tile 9, which lies between
        // my tile 7 and tile 14.
        Assert.Equal(9L, InGameManager.Instance.dicEffect[501].GetComponent<AttachTrap_Shark>().target);
        UseSkill(3002);
        // After the crew skill, tile 7's fortress shows the raised defence.
        Assert.Equal("152", Label("LabelDef", Tile(7).gameObject));
        Roll();
        Until(() => Page() == "popup_battle");
        // Passing the trap costs 2 HP (24 to 22), and the triggered trap is removed from
        // dicEffect.
        Assert.Equal("22", Label("me/Label_HP"));
        Assert.Empty(InGameManager.Instance.dicEffect);
    }

    [Fact]
    public void Captain_combat_on_the_others_turn_takes_my_roll_and_hurts_the_loser()
    {
        using var server = Start();
        ToRound3();
        // After the combat the other has lost 3 more HP (33 to 30). My HP is still 22, and the
        // other's horse stands on tile 14 with mine.
        Assert.Equal("30", Label("other/Label_HP"));
        Assert.Equal("22", Label("me/Label_HP"));
        Assert.Equal(14, Horse(false).nowTileIndex);
    }

    [Fact]
    public void Moving_past_the_start_wraps_my_captain_round_and_the_start_tile_pays()
    {
        using var server = Start();
        ToSiegeWar();
        // The start tile pays 20: my gold goes from 70 to 90 as my captain wraps round to tile 5.
        Assert.Equal(5, Horse(true).nowTileIndex);
        Assert.Equal("90", Label("me/Label_Gold"));
    }

    [Fact]
    public void Siege_war_on_the_others_fortress_takes_my_roll_and_the_won_tile()
    {
        using var server = Start();
        ToRound4();
        // Winning the siege moves tile 5 to me, so the building counts go from 1 and 1 to 2 and 0.
        Assert.Equal(1L, Tile(5).owner);
        Assert.Equal("2", Label("Label_Building_B"));
        Assert.Equal("0", Label("Label_Building_R"));
    }

    [Fact]
    public void Paying_the_toll_instead_of_the_siege_moves_my_gold_to_the_fortress_owner()
    {
        JObject game = Example();
        var toll = new { bNeedAck = true, nSeq = 28, giver = new { uid = 1, curHP = 22, curGold = 70 }, receiver = new { uid = 2, curHP = 30, curGold = 90 }, toll = 20 };
        game["Reply_SiegeWarAsk"][0]["push"][0] = JObject.FromObject(new { type = "Notice_ReplySiegeWarAsk_PayToll", body = toll });
        // Reads are answered in list order. Dropping three reads at index 27 moves every later
        // read forward three places, to fit the shorter toll course.
        for (int i = 0; i < 3; i++) ((JArray)game["Ack_NoticeRead"]).RemoveAt(27);
        using var server = Start(game);
        ToSiegeWar();
        Click("Button_TurnEnd");
        Until(() => !WebSocketGameManager.instance.IsMyTurn());
        Assert.Equal(70, InGameManager.Instance.myGold);
        Assert.Equal("90", Label("other/Label_Gold"));
        Assert.Equal(2L, Tile(5).owner);
    }

    [Fact]
    public void The_others_fortress_fires_on_my_captain_landing_there_before_the_siege()
    {
        JObject game = Example();
        var acks = (JArray)game["Ack_NoticeRead"];
        // Cloning read 26 into place 27 keeps its original content one place later, so the
        // fortress fire pushed at 26 comes in before it.
        acks.Insert(27, acks[26].DeepClone());
        var fire = new { bNeedAck = true, nSeq = 28, fortress = new { owner = 2, tileidx = 5, lv = 1, st = 150 }, target = new { idx = 1 }, fort_dmg = 3, target_hp = 19 };
        acks[26]["push"][0] = JObject.FromObject(new { type = "Notice_FortressAttackInvader", body = fire });
        using var server = Start(game);
        ToRound3();
        Roll();
        Until(() => Page() == "popup_battle_Tile");
        Until(() => Page() == "popup_use_skill_attack");
        // The fortress deals 3 damage, taking my HP from 22 to 19, both on the label and in
        // InGameManager.
        Assert.Equal("19", Label("me/Label_HP"));
        Assert.Equal(19, InGameManager.Instance.myHealth);
    }

    [Fact]
    public void The_skill_ask_counts_down_and_my_card_answers_it_with_the_skill()
    {
        JObject game = Example();
        // The third read now pushes only a skill ask with a 10-second timeout, which the page
        // shows as its countdown. The test enters the game without waiting for a roll.
        game["Ack_NoticeRead"][2] = JObject.FromObject(new { push = new[] { new { type = "Notice_UsingSkillAsk", body = new { who = 1, timeoutsec = 10 } } } });
        using var server = Enter(game);
        Until(() => Page() == "popup_use_skill");
        Assert.Equal("10", Label("Label_TurnNum", PageManager.Instance.GetPageGameObject("popup_use_skill")));
        ButtonController card = GameGUIManager.Instance.buttonManager.bcs.First(b => b.cidx == 1001);
        Tap(card);
        Tap(card);
        // Answering the ask with the card fires the same skill as on my turn (the other's HP goes
        // from 36 to 33) and closes the ask page.
        Until(() => Label("other/Label_HP") == "33");
        Assert.Equal("", Page());
        Assert.False(InGameManager.Instance.canSkill);
    }

    [Fact]
    public void A_double_readies_my_dice_again_and_the_second_roll_moves_on()
    {
        JObject game = Example();
        JToken first = Body(game, "Request_RollMovingDice", 0), again = first.DeepClone();
        // The first roll becomes a double, 2 + 2 to tile 4, and pos_anchor is set to the same
        // tile.
        first["rmdResult"] = JObject.FromObject(new { resultNoLis = new[] { 2, 2 }, bTwinkle = true, destTileIdx = 4 });
        first["pos_anchor"] = 4;
        again["rmdResult"] = JObject.FromObject(new { resultNoLis = new[] { 1, 2 }, destTileIdx = 7 });
        // The first roll drops the three sub-notices from index 4 on, and the second roll drops
        // the first three. A new second Request_RollMovingDice entry answers the extra roll with 1
        // + 2, from tile 4 to 7. Read 5 now asks for the double's extra roll.
        for (int i = 0; i < 3; i++)
        {
            ((JArray)first["notilist"]).RemoveAt(4);
            ((JArray)again["notilist"]).RemoveAt(0);
        }
        ((JArray)game["Request_RollMovingDice"]).Insert(1, new JObject { ["push"] = new JArray(new JObject { ["type"] = "Notice_RollMovingDice", ["body"] = again }) });
        ((JArray)game["Ack_NoticeRead"]).Insert(5, JObject.FromObject(new { push = new[] { new { type = "Notice_RollMovingDiceByDoubleAsk", body = new { ownerUID = 1 } } } }));
        using var server = Start(game);
        UseSkill(1001);
        Roll();
        Until(() => Horse(true).nowTileIndex == 4 && RollReady());
        Roll();
        Until(() => Page() == "Popup_purchase");
        Assert.Equal(7, Horse(true).nowTileIndex);
        // The first die shows 1 from the second roll, not the 2 from the double.
        Assert.Equal("1", Label("Dice_Me_1/Label_Num", DiceManager.Instance.gameObject));
    }

    [Fact]
    public void My_ships_skill_at_once_on_a_marked_tile_warps_my_captain_there()
    {
        JObject game = Example();
        // My deck's first ship slot now holds 2002, whose skill is used at once on a tile.
        Body(game, "Request_JoinGame", 0)["playerinfolist"][0]["deck"]["shipSlots"][0]["card_idx"] = 2002;
        var warp = new { bNeedAck = true, nSeq = 4, who = 1, cidx = 2002, totile = 3 };
        // The ship skill request is answered by a warp to tile 3, the tile tapped below.
        game["Request_UsingShipSkillAtOnce"] = JArray.FromObject(new[] { new { push = new[] { new { type = "Notice_WarpMovingAtOnce", body = warp } } } });
        using var server = Start(game);
        Tap(GameGUIManager.Instance.buttonManager.bcs.First(b => b.cidx == 2002));
        Tap(Tile(3));
        Until(() => Horse(true).nowTileIndex == 3 && RollReady());
        Assert.Equal(Util.GetCaption("cd_s_2002"), Label("Label_ShipSkill", PageManager.Instance.GetPageGameObject("Ingame_ShipSkill")));
    }

    [Fact]
    public void A_warp_offers_its_tiles_and_my_pick_moves_my_captain_there()
    {
        using var server = Start();
        ToWarp();
        // The warp marks its choices by activating each tile's Select child: tiles 12, 13 and 16.
        Assert.Equal(new[] { 12, 13, 16 }, TileManager.Instance.lsTiles.Where(t => t.transform.Find("Select").gameObject.activeSelf).Select(t => t.seq));
        Click("Tile_16");
        Until(() => ActorManager.Instance.IsActiveActor("Notice_RollCombatDiceForBossCombatAsk"));
        Assert.Equal(16, Horse(true).nowTileIndex);
        // Picking a tile closes the warp page, and the game moves on to the boss dice ask.
        Assert.Equal("", Page());
    }

    [Fact]
    public void Boss_combat_takes_my_roll_and_the_boss_loses_health()
    {
        using var server = Start();
        ToBoss();
        Click("Button_Battl_Roll");
        Until(() => Page() == "Popup_GameOver_Notice");
        // The boss drops from 30 to 27.
        Assert.Equal("27", Label("boss/Label_HP"));
        Assert.Equal(27, InGameManager.Instance.bossHealth);
        Assert.Equal(16, Horse(true).nowTileIndex);
    }

    [Fact]
    public void The_game_ends_with_its_result_and_goes_back_to_the_lobby()
    {
        using var server = Start();
        ToBoss();
        Click("Button_Battl_Roll");
        Until(() => Page() == "Popup_GameOver");
        GameObject result = PageManager.Instance.GetPageGameObject("Popup_GameOver");
        // The game over notice shows my final building count of 2: tile 7 and the won tile 5.
        Assert.Equal("2", Label("Label_Building_B", PageManager.Instance.GetPageGameObject("Popup_GameOver_Notice")));
        Assert.Equal("+15", Label("Label_Bounty", result));
        Assert.Equal("300", Label("Label_Gold_change", result));
        Assert.Equal("3", Label("Label_wins_Num", result));

        Click("Button_lobby1");
        // Back in the lobby the bounty shows 365, and the game socket manager is in its closed
        // state.
        Until(() => SceneManager.GetActiveScene().name == "lobby" && GameObject.Find("Label_Bounty_Num")?.GetComponent<UILabel>().text == "365");
        Assert.Equal(WebSocketGameStateClose.Instance, WebSocketGameManager.instance.state);
    }

    [Fact]
    public void A_lost_game_socket_reconnects_rejoins_the_room_and_rebuilds_the_board()
    {
        // No using here, because this server is disposed by hand to drop the game socket.
        var server = Start();
        // rCntIf holds the game room's host:port. The game socket listens on port+2, so
        // subtracting 2 gives the base port for the new server.
        int port = int.Parse(WebSocketGameManager.instance.gamematch.rCntIf.Split(':')[1]) - 2;
        server.DisposeAsync().AsTask().Wait();
        Until(() => WebSocketGameManager.instance.IsReconnect());

        // Each player's maxHP is two above its current HP, with one captain card, one ship card
        // and no crews.
        object Player(long uid, int hp, int cap, int ship) => new { uid, curHP = hp, curGold = 70, maxHP = hp + 2, passcnt = 0, cardinfos = new[] { new {
            captains = new[] { new { cidx = cap, curCharge = 1, maxCharge = 3 } }, ships = new[] { new { cidx = ship, curCharge = 2, maxCharge = 4 } }, crews = new object[0] } } };
        // The rejoin state mirrors round 2 of the example: my fortress on tile 7, the other's
        // fortress raised to level 2 on tile 5, its trap on tile 9, and the boss at 27.
        var rejoin = new
        {
            curTurnIdx = 1, curRound = 2,
            players = new[] { Player(1, 22, 1001, 2001), Player(2, 30, 1002, 2002) },
            boss = new { curHP = 27 },
            tiles = new[] { new { fort = new { owner = 1, tileidx = 7, lv = 1, st = 150 } }, new { fort = new { owner = 2, tileidx = 5, lv = 2, st = 250 } } },
            horse = new[] { new { oweruid = 1, idx = 14 }, new { oweruid = 2, idx = 5 } },
            fort_equips = new[] { new { category = EffectCategory.trap, casteruid = 2, tileidx = 9, efidx = 12002, efseqid = 501 } },
        };
        // The new scenario answers only Request_ReJoinGame: the state as its reply, then pushes
        // that prepare and start the turn for me.
        var game = new JObject { ["Request_ReJoinGame"] = JArray.FromObject(new[] { new { reply = rejoin, push = new[] {
            new { type = "Notice_PrepareTurn", body = (object)new { uid = 1, curTurn = 1, curRound = 2 } },
            new { type = "Notice_StartTurn", body = (object)new { ownerUID = 1, timeout = 30 } } } } }) };
        string file = Path.GetTempFileName();
        File.WriteAllText(file, new JObject { ["game"] = game }.ToString());
        // The new server takes the old ports from a temporary scenario file, so the client's
        // reconnect reaches it.
        using var again = ScenarioServer.Start(port, file);

        Until(() => GameGUIManager.Instance.round == 2 && RollReady());
        Assert.Equal("22", Label("me/Label_HP"));
        Assert.Equal("30", Label("other/Label_HP"));
        Assert.Equal("27", Label("boss/Label_HP"));
        Assert.Equal(14, Horse(true).nowTileIndex);
        Assert.Equal((1L, 1), (Tile(7).owner, Tile(7).level));
        Assert.Equal((2L, 2), (Tile(5).owner, Tile(5).level));
        Assert.Equal(9L, InGameManager.Instance.dicEffect[501].GetComponent<AttachTrap_Shark>().target);
    }

    [Fact]
    public void A_tutorial_game_shows_its_pop_up_points_at_the_roll_and_can_be_skipped()
    {
        JObject game = Example();
        // Join and ready both carry tutorial step 1. The first read pushes the tutorial pop-up as
        // a sub-notice, and the second read carries the same step.
        Body(game, "Request_JoinGame", 0)["tuto_step"] = 1;
        Body(game, "Request_ReadyGame", 0)["tuto_step"] = 1;
        var step = new { tuto_step = 1, instep = 1, popup_step = 1 };
        Body(game, "Ack_NoticeRead", 0)["alarm_list"] = Groups(Sub(GameRoomProtocolType.SNotice_Tutorial_PopUp, step));
        Body(game, "Ack_NoticeRead", 1)["tuto"] = JObject.FromObject(step);
        using var server = Enter(game);
        Until(() => Page() == "Popup_Tutorial");
        Assert.Equal(Util.GetCaption("tuto_t_11"), Label("Label_Title", PageManager.Instance.GetPageGameObject("Popup_Tutorial")));
        Assert.Equal(1, GameGUIManager.Instance.tutorial.tutoStep);

        Click("Button_OK_1");
        Until(RollReady);
        Tutorial_Controller tutorial = GameGUIManager.Instance.tutorial;
        Assert.True(tutorial.goTutorial.activeSelf);
        Assert.Equal(1001, GameGUIManager.Instance.roll.btRoll.GetComponent<UIPanel>().depth);

        GameObject prompt = tutorial.goTutorial.transform.Find("Popup_Tutorial_End").gameObject;
        Assert.False(prompt.activeSelf);
        // Skip's first child is the tap target; it opens the end prompt, and Cancel on that prompt
        // leaves for the lobby.
        Tap(tutorial.goTutorial.transform.Find("Skip").GetChild(0));
        Assert.True(prompt.activeSelf);
        Click("Button_Cancel");
        Until(() => SceneManager.GetActiveScene().name == "lobby");
    }

    [Fact]
    public void Tile_levels_and_owners_follow_the_build_and_its_sub_notices()
    {
        JObject game = Example();
        // The build reply now carries two groups of one notice each: my fortress on tile 7 rises
        // to level 2, then passes to the other.
        Body(game, "Reply_FortressBuildAsk", 0)["notilist"] = Groups(
            Sub(GameRoomProtocolType.SNotice_SEN_FortressLvUP, new { owner = 1, fort = 7, lv = 2 }),
            Sub(GameRoomProtocolType.SNotice_SEN_FortressChangeOwner, new { reciver = 2, fort = 7 }));
        using var server = Start(game);
        ToRound2();
        Assert.Equal((2L, 2), (Tile(7).owner, Tile(7).level));
        // At level 2 the defence reads 250, and with tile 7 lost the building counts become 0 and
        // 2.
        Assert.Equal("250", Label("LabelDef", Tile(7).gameObject));
        Assert.Equal("0", Label("Label_Building_B"));
        Assert.Equal("2", Label("Label_Building_R"));
    }

    [Fact]
    public void My_choices_reach_the_server_through_the_mode_object_and_a_declined_land_stays_free()
    {
        JObject game = Example();
        // Declining is answered by a bare Nothing notice, which gets the server's default {"rt":0}
        // body.
        game["Reply_FortressBuildAsk"][0]["push"] = JArray.FromObject(new[] { new { type = "Notice_ReplyFortressBuildAsk_Nothing" } });
        TextWriter stdout = Console.Out;
        var log = new StringWriter();
        // The server logs each frame to the console from its own threads, so the capture is
        // synchronized; the finally block restores the real output.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            using var server = Start(game);
            ToLandBuy();
            Click("Button_Cancel");
            Until(() => log.ToString().Contains("game -> Notice_ReplyFortressBuildAsk_Nothing"));
        }
        finally
        {
            Console.SetOut(stdout);
        }
        // Server lines read 'game <- NAME (n bytes)'. The 'R' prefix keeps requests and replies,
        // and the third word is the name.
        string[] sent = log.ToString().Split('\n').Where(l => l.StartsWith("game <- R")).Select(l => l.Split(' ')[2]).ToArray();
        // My decline goes out as Reply_FortressBuildAsk. The land stays unowned, and my 100 gold
        // is untouched.
        Assert.Equal(new[] { "Request_JoinGame", "Request_ReadyGame", "Request_UsingSkill", "Request_RollMovingDice", "Reply_FortressBuildAsk" }, sent);
        Assert.Equal(0L, Tile(7).owner);
        Assert.Equal("100", Label("me/Label_Gold"));
        Assert.Equal("", Page());
    }

    [Fact]
    public void A_page_opens_by_name_with_its_controller_and_its_countdown_closes_it_unanswered()
    {
        using var server = Start();
        var answers = new List<bool>();
        // Opens the siege ask page by name with a 2-second countdown and collects each answer.
        void Ask() { PageManager.Instance.OpenPageParamDele<Notice_SiegeWarAsk, bool>("popup_use_skill_attack", new Notice_SiegeWarAsk { timeout = 2 }, answers.Add); }

        Ask();
        GameObject page = PageManager.Instance.GetPageGameObject("popup_use_skill_attack");
        Assert.NotNull(page.GetComponent<PageController_Ingame_Use_Skill_Attack>());
        Assert.Equal("2", Label("Label_TurnNum", page));
        // A hundred frames run the countdown out: the page closes and no answer is given.
        Play.Frames(100);
        Assert.Equal("", Page());
        Assert.Empty(answers);

        Ask();
        // Opening the page again reuses the same object, and the Attack button answers true and
        // hides it.
        Assert.Same(page, PageManager.Instance.GetPageGameObject("popup_use_skill_attack"));
        Click("Button_Attack");
        Assert.Equal(new[] { true }, answers);
        Assert.False(page.activeSelf);
    }

    [Fact]
    public void The_notification_queue_holds_each_group_until_it_completes_then_finishes()
    {
        using var server = Start();
        bool finished = false;
        // Two groups: a tutorial pop-up, then a gold gain of 50.
        GameNotificationManager.Instance.SubNotification(new List<List<SubNotificationDesc>>
        {
            new() { Desc(GameRoomProtocolType.SNotice_Tutorial_PopUp, new { tuto_step = 1, instep = 1, popup_step = 1 }) },
            new() { Desc(GameRoomProtocolType.SNotice_SEN_Gold_Plus, new { who = 1, efidx = 13001, amount = 50, post = 150 }) },
        }, () => finished = true);
        Until(() => Page() == "Popup_Tutorial");
        Play.Frames(30);
        // The pop-up holds the queue: even after 30 frames the gold is still 100 and the finish
        // callback has not run.
        Assert.True(GameNotificationManager.Instance.wait);
        Assert.Equal("100", Label("me/Label_Gold"));
        Assert.False(finished);

        Click("Button_OK_1");
        Until(() => finished);
        // OK releases the second group, so the gold goes from 100 to 150 and the queue empties.
        Assert.Equal("150", Label("me/Label_Gold"));
        Assert.Equal(0, GameNotificationManager.Instance.q_count);
    }

    [Fact]
    public void An_error_frame_shows_its_caption_and_a_lost_room_leads_back_to_the_lobby()
    {
        JObject game = Example();
        // The skill request is answered by an error frame saying it is not my turn, and the roll
        // by one for a missing room.
        game["Request_UsingSkill"][0] = JObject.FromObject(new { type = "ErrorResponse", reply = new { rt = (int)ErrorCode.NotYourTurn } });
        game["Request_RollMovingDice"][0] = JObject.FromObject(new { type = "ErrorResponse", reply = new { rt = (int)ErrorCode.NoSuchGameRoom } });
        using var server = Start(game);
        ButtonController card = GameGUIManager.Instance.buttonManager.bcs.First(b => b.cidx == 1001);
        Tap(card);
        Tap(card);
        Until(() => Label("Label_SKill_X") == Util.GetCaption("error_7"));
        // The refused skill shows caption error_7 and stays usable.
        Assert.True(InGameManager.Instance.canSkill);

        Roll();
        Until(() => Page() == "Popup_Common0");
        // A lost room opens a common pop-up with caption e_5. Its OK leads back to the lobby and
        // leaves the game socket in its closed state.
        Assert.Equal(Util.GetCaption("e_5"), Label("Label_description", PageManager.Instance.GetPageGameObject("Popup_Common0")));
        Confirm();
        Until(() => SceneManager.GetActiveScene().name == "lobby");
        Assert.Equal(WebSocketGameStateClose.Instance, WebSocketGameManager.instance.state);
    }
}
