/*
 * Loads the shipped tables from the Resources folder beside the test assembly and checks them
 * through the client's own statics: table contents, caption look-up, card queries against a
 * hand-built check-in, and the page stack. Every test calls LoadTables first, so no test depends
 * on another having run before it.
 */
using System;
using System.IO;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using UnityEngine;
using Xunit;

/// <summary>
/// The client's core rules as the title loads them: the shipped tables, captions, card look-ups and the page stack.
/// </summary>
public class CoreTests
{
    static void LoadTables()
    {
        Engine.Reset();
        // Points the engine at the Resources folder copied beside the test assembly; the two Init
        // calls below come after it.
        Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        ConfigData.InitCaptionSystem();
        ConfigData.InitConfigData();
    }

    [Fact]
    public void Shipped_tables_load_as_the_title_loads_them()
    {
        LoadTables();
        Assert.Contains(ConfigData.theCaptainCardDataTable.card_list, c => c.cidx == 1001);
        Assert.Contains(ConfigData.theLanguageDataTable.language, l => l.language == SystemLanguage.English);
        Assert.NotEmpty(ConfigData.theBattleBoardDataTable.tileList);
        Assert.NotEmpty(ConfigData.theShop_StableProductsDataTable.corner_common);
    }

    [Fact]
    public void Caption_is_the_languages_text_and_an_unknown_key_shows_itself()
    {
        LoadTables();
        Assert.NotEqual("caption_system_0005", Util.GetCaption("caption_system_0005"));
        // A known key yields text that differs from the key, while an unknown key comes back
        // unchanged rather than as null or empty.
        Assert.Equal("no_such_caption", Util.GetCaption("no_such_caption"));
    }

    [Fact]
    public void Card_look_ups_follow_the_users_cards_deck_and_level_table()
    {
        LoadTables();
        var checkIn = new Response_CheckIn();
        checkIn.captainCardList.Add(new CaptainCardItem { SID = 7, ID = 1001, Lv = 1, Cnt = 1 });
        checkIn.crewCardList.Add(new CrewCardItem { SID = 8, ID = 3001, Lv = 1, Cnt = 0 });
        var deck = new Deck { idx = 1 };
        deck.deckdata.InitEmpty();
        deck.deckdata.captainSlots[0].card_sid = 7;
        checkIn.deckList.Add(deck);
        // The Util look-ups below read this check-in: one captain (SID 7, ID 1001) in the deck's
        // first captain slot, and one crew card (SID 8, ID 3001) in no slot.
        MyUserData.instance.srvData = checkIn;

        Assert.True(Util.IsMyCard_ID(1001));
        Assert.False(Util.IsMyCard_ID(1002));
        Assert.True(Util.IsMyDeckCard_ID(1001));
        // 3001 is held, but no deck slot carries its SID 8, so it counts as mine but not as in my
        // deck.
        Assert.False(Util.IsMyDeckCard_ID(3001));
        Assert.Equal(1001, Util.GetCardID_SID(RewardType.Reward_ITM_CaptainCard, 7));
        // Level 2 needs 2 cards and level 3 four more; one is held.
        Assert.Equal(2, Util.GetCardMaxCount_ID(1001));
        // Five is the 2 + 4 cards for levels 2 and 3, less the one already held.
        Assert.Equal(5, Util.GetRemainCardCount(1001));
        Assert.Equal(28, Util.GetCardHPGOLD_ID_Level(1001, 2));
        Assert.Equal(-1, Util.GetCardHPGOLD_ID_Level(1001, 9));
    }

    [Fact]
    public void Pages_stack_and_closing_the_top_one_returns_to_the_one_below()
    {
        LoadTables();
        bool closed = false;
        PageManager.Instance.OpenPage("Popup_Common0", "first");
        PageManager.Instance.OpenPage("Ingame_notice", "second", () => closed = true);
        Assert.Equal(2, PageManager.Instance.pageCount);
        Assert.NotNull(PageManager.Instance.GetCurrentPageGameObject().GetComponent<PageController_Ingame_notice>());

        // Closing the top page runs the callback given when it opened. It also makes the page
        // below current and hides the closed page's object rather than removing it.
        PageManager.Instance.ClosePage("Ingame_notice");
        Assert.True(closed);
        Assert.Equal("Popup_Common0", PageManager.Instance.GetCurrentPageName());
        Assert.False(PageManager.Instance.GetPageGameObject("Ingame_notice").activeSelf);
    }
}
