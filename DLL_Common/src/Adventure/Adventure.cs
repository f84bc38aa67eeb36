/*
 * Declares the enumerations used for adventures: guide find conditions, categories, event types,
 * groups, the action types that get counted, and a UI destination. They hold no logic. Other code
 * stores and compares them by their integer values, so the explicit numbers matter more than the
 * names.
 */
namespace DLL_Common.Adventure
{
    /// <summary>
    /// The number in each guide member's name matches its value, 1 to 6. none is 0, so a field left
    /// at its default reads as none.
    /// </summary>
    public enum AdvenFindCondition
    {
        none = 0,
        guide_1_lobby_tuto = 1,
        guide_2_lobby_tuto = 2,
        guide_3_ingame_nick = 3,
        guide_4_ingame_streakwin = 4,
        guide_5_ingame_bbup = 5,
        guide_6_ingame_boss = 6
    }

    /// <summary>
    /// Only record has an explicit value (1). timelimit and daily follow implicitly as 2 and 3, so
    /// a member inserted before them would shift both.
    /// </summary>
    public enum AdventureCategory
    {
        None = 0,
        record = 1,
        timelimit,
        daily,
    }

    /// <summary>
    /// Here timelimit is 3, while AdventureCategory.timelimit is 2, so the two enums cannot be cast
    /// into each other by value.
    /// </summary>
    public enum AdventureEventType
    {
        none = 0,
        hidden = 1,
        outbreak = 2,
        timelimit = 3,
        guide = 4,
    }

    public enum AdventureGroup
    {
        none = 0,
        initialize = 1,
        stacktype = 2,
    }

    /// <summary>
    /// Values are explicit and contiguous from 1 to 55. The ingame_ or lobby_ prefix names where
    /// the action takes place. Renumbering a member would change the meaning of any integer already
    /// held for it.
    /// </summary>
    public enum AdventureType
    {
        none = 0,
        ingame_play_game = 1,
        ingame_battle_win = 2,
        ingame_build_fortress = 3,
        ingame_build_atk_fortess = 4,
        ingame_build_heal_fortess = 5,
        ingame_dice_double = 6,
        ingame_kill_boss = 7,
        ingame_win_ko = 8,
        ingame_lose = 9,
        ingame_fortress_def_success = 10,
        ingame_captin_battle_win = 11,
        lobby_have_captain_card = 12,
        lobby_have_crew_card = 13,
        lobby_gain_gold = 14,
        ingame_use_skill = 15,
        ingame_gain_medal_ko = 16,
        ingame_gain_medal_combo = 17,
        ingame_gain_medal_boss_kill = 18,
        lobby_have_ship_card = 19,
        lobby_have_dice = 20,
        ingame_achieve_battleboard = 21,
        ingame_find_hidden_advt = 22,
        ingame_complete_timelimit_advt = 23,
        ingame_complete_outbreak_advt = 24,
        ingame_complete_daily_advt = 25,
        lobby_changedeck_captin = 26,
        lobby_changedeck_crew = 27,
        lobby_changedeck_ship = 28,
        lobby_changedeck_mdice = 29,
        lobby_changedeck_bdice = 30,
        lobby_openchest_boss = 31,
        lobby_openchest_ko = 32,
        lobby_openchest_combo = 33,
        ingame_best_streakwin = 34,
        lobby_have_legendcard = 35,
        lobby_levelup_legendcard = 36,
        lobby_levelup_captin = 37,
        lobby_levelup_ship = 38,
        lobby_change_nickname = 39,
        lobby_watching_ad = 40,
        ingame_draw = 41,
        ingame_tko = 42,
        ingame_build_fortress_ach = 43,
        ingame_tutorial_complete = 44,
        lobby_tutorial_complete = 45,
        lobby_buy_dailycard = 46,
        lobby_openchest_medal = 47,
        ingame_gain_medal_all = 48,
        lobby_openchest_free = 49,
        lobby_levelup_allcard = 50,
        ingame_time_streakwin = 51,
        ingame_capture_fortress = 52,
        ingame_upgrade_fortress = 53,
        ingame_fortress_battle_win = 54,
        lobby_guide_changedeck = 55,
    }

    /// <summary>
    /// None is 0; InGame, Shop, Lobby and Deck take 1 to 4.
    /// </summary>
    public enum UIAdvenDirec
    {
        None = 0,
        InGame = 1,
        Shop = 2,
        Lobby = 3,
        Deck = 4,
    }
}
