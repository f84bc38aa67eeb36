/*
 * Checks the shared library's plain data rules without the engine: an empty deck's slots, a mini
 * banner's conversion for the client, view-ad rewards resetting, and gold-to-gem conversion.
 */
using System;
using DLL_Common.Constraints;
using DLL_Common.UserAssets;
using DLL_Common.UserAssets.KeyValueProperties;
using Xunit;

public class DLLCommonTests
{
    [Fact]
    public void Empty_deck_has_numbered_slots_up_to_each_maximum()
    {
        var deck = new DeckData();
        deck.InitEmpty();
        Assert.Equal(CommonConstraints.Deck_CaptainSlot_Max, deck.captainSlots.Count);
        Assert.Equal(CommonConstraints.Deck_ShipSlot_Max, deck.shipSlots.Count);
        Assert.Equal(CommonConstraints.Deck_CrewSlot_Max, deck.crewSlots.Count);
        Assert.Equal(CommonConstraints.Deck_MDiceSlot_Max, deck.mdiceSlots.Count);
        // Slot numbers start at 1, so the crew slots read 1, 2, 3; this also pins the crew maximum
        // at three.
        Assert.Equal(new[] { 1, 2, 3 }, deck.crewSlots.ConvertAll(s => s.idx));
        Assert.All(deck.captainSlots, s => Assert.Equal(0, s.card_sid));
    }

    [Fact]
    public void Mini_banner_goes_to_the_client_with_its_remaining_seconds()
    {
        var now = new DateTime(2026, 1, 1, 12, 0, 0);
        var kv = new kvMiniBanner { SICODE = 77, bundle = "b", prefab = "p", cur_dt = now, end_dt = now.AddMinutes(2) };
        MiniBanner banner = kv.ToClient();
        // The end time is two minutes after the current time, so 2 × 60 = 120 seconds remain.
        Assert.Equal(120, banner.remainsec);
        Assert.Equal(77, banner.SICODE);
        Assert.Equal("p", banner.prefab);
        // A new DeckEnvironment starts with deck 1 active.
        Assert.Equal(1, new DeckEnvironment().actDeckID);
    }

    [Fact]
    public void View_ad_rewards_reset_to_zero()
    {
        IViewAdReward[] rewards = { new ViewAdGameResult { wincnt = 2, gold = 50, combo = 1, ko = 1, boss = 1 }, new ViewAdChestCard { chestidx = 4, opencnt = 2, cardid = 9, cnt = 3, type = 1 } };
        ((ViewAdGameResult)rewards[0]).Initialize();
        ((ViewAdChestCard)rewards[1]).Initialize();
        var result = (ViewAdGameResult)rewards[0];
        var chest = (ViewAdChestCard)rewards[1];
        // Summing the fields checks that Initialize zeroed every field that was set above.
        Assert.Equal(0, result.wincnt + result.gold + result.combo + result.ko + result.boss);
        Assert.Equal(0, chest.chestidx + chest.opencnt + chest.cardid + chest.cnt + chest.type);
    }

    [Fact]
    public void Gold_shortfall_converts_to_gems_rounding_up()
    {
        Assert.Equal(0, CommonConstraints.ConvertGoldIntoGem(0));
        // The conversion rounds up: 1 gold short costs a whole gem, GoldPerGem gold costs exactly
        // one gem, and one more gold than that costs two.
        Assert.Equal(1, CommonConstraints.ConvertGoldIntoGem(1));
        Assert.Equal(1, CommonConstraints.ConvertGoldIntoGem(CommonConstraints.GoldPerGem));
        Assert.Equal(2, CommonConstraints.ConvertGoldIntoGem(CommonConstraints.GoldPerGem + 1));
    }
}
