using System;
using System.Collections.Generic;
using DLL_Common.Adventure;
using DLL_Common.Constraints;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Shops;
using DLL_Common.UserAssets;
using DLL_Common.UserAssets.KeyValueProperties;
using Newtonsoft.Json;
using Xunit;

public class DLLCommonTests
{
    [Fact]
    public void Wallets_start_with_gold_and_gem_entities_unless_told_not_to()
    {
        var wallets = new FinanceAssetWallets();
        Assert.Equal(1, wallets.GOLD.fnCode);
        Assert.Equal(2, wallets.GEM.fnCode);

        wallets.GEM.free_cur = 30;
        wallets.GEM.paid_cur = 12;
        Assert.Equal(42, wallets.GEM.Currency);

        // The update pack starts empty so that a response without fcPack changes nothing.
        var update = new AssetsUpdatePackByRewarding();
        Assert.Null(update.fcPack.GOLD);
        Assert.Null(update.fcPack.GEM);
    }

    [Fact]
    public void Ticket_counts_free_and_paid_and_recharges_on_the_rum_cycle()
    {
        var rum = new TicketAssets { free_cur = 3, paid_cur = 5 };
        Assert.Equal(8, rum.Currency);
        Assert.Equal((int)CommonConstraints.TC_Rum_AC_Time, rum.free_ac_ct);
    }

    [Fact]
    public void Empty_deck_has_numbered_slots_up_to_each_maximum()
    {
        var deck = new DeckData();
        deck.InitEmpty();
        Assert.Equal(CommonConstraints.Deck_CaptainSlot_Max, deck.captainSlots.Count);
        Assert.Equal(CommonConstraints.Deck_ShipSlot_Max, deck.shipSlots.Count);
        Assert.Equal(CommonConstraints.Deck_CrewSlot_Max, deck.crewSlots.Count);
        Assert.Equal(CommonConstraints.Deck_MDiceSlot_Max, deck.mdiceSlots.Count);
        Assert.Equal(new[] { 1, 2, 3 }, deck.crewSlots.ConvertAll(s => s.idx));
        Assert.All(deck.captainSlots, s => Assert.Equal(0, s.card_sid));
    }

    [Fact]
    public void Mini_banner_goes_to_the_client_with_its_remaining_seconds()
    {
        var now = new DateTime(2026, 1, 1, 12, 0, 0);
        var kv = new kvMiniBanner { SICODE = 77, bundle = "b", prefab = "p", cur_dt = now, end_dt = now.AddMinutes(2) };
        MiniBanner banner = kv.ToClient();
        Assert.Equal(120, banner.remainsec);
        Assert.Equal(77, banner.SICODE);
        Assert.Equal("p", banner.prefab);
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
        Assert.Equal(0, result.wincnt + result.gold + result.combo + result.ko + result.boss);
        Assert.Equal(0, chest.chestidx + chest.opencnt + chest.cardid + chest.cnt + chest.type);
    }

    [Fact]
    public void Free_chest_remaining_time_is_next_less_received()
    {
        var cabinet = new BonusChestsCabinet();
        var rct = new DateTime(2026, 5, 1, 8, 0, 0);
        cabinet.freeBC.list.Add(new FreeBonusChests.ChestNode { chidx = 1, rct_dt = rct, next_dt = rct.AddHours(1) });
        Assert.Equal(3600, cabinet.freeBC.list[0].RemainTime);
        Assert.Empty(cabinet.gpBC.list);
    }

    [Fact]
    public void Shop_buy_count_and_package_order()
    {
        var product = new PackageProduct();
        product.BCI.maxcnt = 5;
        product.BCI.boughtcnt = 2;
        Assert.Equal(3, product.BCI.remaincnt);

        IPackageType pack = product;
        pack.PK_Order = 4;
        Assert.Equal(4, product.PK_Order);
        Assert.Equal(2006, new TreasureBox().itm.type);
        Assert.Equal(6, DailyCardCorner.ShopID);
    }

    [Fact]
    public void Gold_shortfall_converts_to_gems_rounding_up()
    {
        Assert.Equal(0, CommonConstraints.ConvertGoldIntoGem(0));
        Assert.Equal(1, CommonConstraints.ConvertGoldIntoGem(1));
        Assert.Equal(1, CommonConstraints.ConvertGoldIntoGem(CommonConstraints.GoldPerGem));
        Assert.Equal(2, CommonConstraints.ConvertGoldIntoGem(CommonConstraints.GoldPerGem + 1));
    }

    [Fact]
    public void Adventure_reward_response_reads_its_tasks_from_the_wire()
    {
        string json = "{\"rt\":0,\"qidx\":3,\"category\":3,\"next_adventure\":{\"ridx\":11,\"category\":1,\"curqidx\":4,\"done\":1,\"taked\":0,\"slot\":1},\"poup_list\":[]}";
        var res = JsonConvert.DeserializeObject<Response_Adventure_TakeReward>(Base64Hepler.Decoding(Base64Hepler.Encoding(json)));
        Assert.Equal(AdventureCategory.daily, res.category);
        Assert.Equal(AdventureCategory.record, res.next_adventure.category);
        Assert.Equal((int)AdventureDone.clear, res.next_adventure.done);
        Assert.Equal((int)AdventureSlot.Last, res.next_adventure.slot);
    }

    [Fact]
    public void Check_in_carries_the_best_point_record()
    {
        var checkIn = new Response_CheckIn();
        checkIn.rankGameSummary.btpt = 1234;
        checkIn.rankGameSummary.nick = "선장";
        checkIn.leagueSummary.lg_grade = 3;
        string wire = Base64Hepler.Encoding(JsonConvert.SerializeObject(checkIn));
        var back = JsonConvert.DeserializeObject<Response_CheckIn>(Base64Hepler.Decoding(wire));
        Assert.Equal(1234, back.rankGameSummary.btpt);
        Assert.Equal("선장", back.rankGameSummary.nick);
        Assert.Equal(3, back.leagueSummary.lg_grade);
    }
}
