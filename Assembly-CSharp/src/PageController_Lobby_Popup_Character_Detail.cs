/*
 * Runs the lobby popup that shows one captain, ship or crew card, or one movement dice, and lets
 * the player buy, upgrade, equip or reroll it. Four SetPageData overloads pick the view: a
 * daily-card shop order, a dice shop product, or an owned item by id string. Each looks the id up
 * in the card or dice tables and fills the matching panel, the shared name and skill labels and a
 * scrollable row per upgrade level. Click handlers check gold or gems, send a lobby socket
 * request, and the response handlers animate the progress bar or dice sliders with DOTween before
 * PageRefresh redraws from m_index. The fields m_index, dailyOrderID, dice_shop and m_max_count
 * carry state from setup to click to response, and Close tears down the spine portrait, upgrade
 * rows and buy effects.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DLL_DataTables;
using DLL_DataTables.UserAssets;

public class PageController_Lobby_Popup_Character_Detail : PageController
{
    /// <summary>
    /// Name of the child effect ShowBuyFX restarts; OnClickBuy1 and OnClickBuyAll overwrite it
    /// before each request, so the response plays the effect of the last button pressed.
    /// </summary>
    string buyEffectName = "FX_card_buy";
    /// <summary>
    /// Sound id played by Handle_Response_Shop_DailyCard_Buy; it is set together with buyEffectName
    /// on each buy click.
    /// </summary>
    string buySoundName = "EF_1069";

    GameObject goCommon;
    GameObject goCommon_Dice;
    GameObject goCrew;
    GameObject goCaptain;
    GameObject goShip;
    GameObject goDice;
    GameObject goSpineImg;

    /// <summary>
    /// Index into theDailyCardCorner.innerList for a shop page. Close resets it to 0, and
    /// SetCommon_CardPrice treats 0 as "no shop order" and leaves the price labels alone.
    /// </summary>
    int dailyOrderID = 0;
    Transform trCommon;

    /// <summary>
    /// Card or dice id the page is showing. Every Util lookup in the upgrade, equip, reroll and
    /// refresh paths reads it, so it must be set before any button is used.
    /// </summary>
    int m_index;
    /// <summary>
    /// Skill type of the last matched card, passed back to SetCommon_SkillPrime by PageRefresh; set
    /// to empty for dice.
    /// </summary>
    string m_skill_type;

    Animator anim_progress;
    UIProgressBar progress;
    UILabel lbCardCount;
    /// <summary>
    /// Cards needed for the next level, shared between a response handler and the tween callback it
    /// starts. A value of -1 means the card is at max level and the bar is drawn full.
    /// </summary>
    int m_max_count;
    /// <summary>
    /// Prefab for one upgrade-level row; SetCommon_SkillList instantiates one per level above 1.
    /// </summary>
    GameObject pre_upgrade;
    UIScrollView scroll_upgrade;
    UIGrid grid_upgrade;
    /// <summary>
    /// Step-centering component on the upgrade grid; its currentIndex is the row that the Pre and
    /// Next buttons move from.
    /// </summary>
    UICenterOnChildStep center_step;
    GameObject goBtSoldOut;
    GameObject goBt2;
    GameObject goBt1;
    GameObject goBt0;
    GameObject goBtDice0;
    GameObject goBtDice1;
    GameObject goBtDice2;
    /// <summary>
    /// Start point for the gold-fly animation shown when an upgrade is paid.
    /// </summary>
    Transform trGameGoldStart;

    /// <summary>
    /// Grade background pads inside the crew panel; SetCrew shows exactly one of the four.
    /// </summary>
    private GameObject goPadGrade1;
    private GameObject goPadGrade2;
    private GameObject goPadGrade3;
    private GameObject goPadGrade4;

    Color colorGrade1 = new Color(209f / 255f, 155f / 255f, 46f / 255f);
    Color colorGrade2 = new Color(36f / 255f, 159f / 255f, 239f / 255f);
    Color colorGrade3 = new Color(213f / 255f, 0, 1f);
    Color colorGrade4 = new Color(1f, 141f / 255f, 0);

    /// <summary>
    /// Two 3D previews of the same dice; every dice call is made on both so they stay in step.
    /// </summary>
    DiceController_Lobby dice1;
    DiceController_Lobby dice2;
    /// <summary>
    /// Slider and three value labels for the base option slot; the labels always receive the same
    /// text.
    /// </summary>
    UISlider slider1;
    UILabel lbSkillNum1;
    UILabel lbSkillNum1_1;
    UILabel lbSkillNum1_2;
    UISlider slider2;
    UILabel lbSkillNum2;
    UILabel lbSkillNum2_1;
    UILabel lbSkillNum2_2;

    /// <summary>
    /// Shop product shown by the dice shop view. SetRefreshDicePage, OnClickBuyDice and the dice
    /// buy response read it after SetPageData has stored it.
    /// </summary>
    DLL_DataTables.Shops.CommonProductDesc dice_shop;

    /// <summary>
    /// Created once in Awake so both gem-short popups pass the same callback.
    /// </summary>
    DeleGenericOneParam<int> dele_move_gem_shop;

    /// <summary>
    /// Caches every child used later by name lookup, wires button clicks to handler names, and
    /// hides the four content panels so nothing shows until a SetPageData overload runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        goCommon = Util.FindChildRecursive(gameObject, "Common");
        goCommon_Dice = Util.FindChildRecursive(gameObject, "Text_Dice");

        goCrew = Util.FindChildRecursive(gameObject, "Container_Popup_Crew");
        goCaptain = Util.FindChildRecursive(gameObject, "Container_Popup_Captain");
        goShip = Util.FindChildRecursive(gameObject, "Container_Popup_Ship");
        goDice = Util.FindChildRecursive(gameObject, "Container_Popup_Dice");

        // Same "Common" object as goCommon, kept as a Transform for the SetCommon_* label lookups.
        trCommon = Util.FindChildRecursive(gameObject, "Common").transform;
        pre_upgrade = Resources.Load("LobbyItem/Popup_Character_Detail_LvUpgrade") as GameObject;

        anim_progress = goCommon.GetComponent<Animator>();
        progress = Util.FindChildRecursive(goCommon, "Progress Bar").GetComponent<UIProgressBar>();
        // The card count label is assumed to be the first child of the progress bar.
        lbCardCount = progress.transform.GetChild(0).GetComponent<UILabel>();
        scroll_upgrade = Util.FindChildRecursive(goCommon, "Scroll View").GetComponent<UIScrollView>();
        grid_upgrade = Util.FindChildRecursive(goCommon, "Grid").GetComponent<UIGrid>();
        center_step = grid_upgrade.GetComponent<UICenterOnChildStep>();

        trGameGoldStart = Util.FindChildRecursive(gameObject, "Gold_glod_Start").transform;

        EventDelegate ed;
        // One close delegate serves both the card and dice close buttons; EventDelegate binds by
        // method name, so renaming a handler breaks the button silently.
        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(goCommon, "Button_Close").GetComponent<UIButton>().onClick.Add(ed);
        Util.FindChildRecursive(goCommon_Dice, "Button_Close").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickPre");
        Util.FindChildRecursive(goCommon, "Button_Pre").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickNext");
        Util.FindChildRecursive(goCommon, "Button_Next").GetComponent<UIButton>().onClick.Add(ed);

        goBtSoldOut = Util.FindChildRecursive(goCommon, "Botton_soldout");

        goBt2 = Util.FindChildRecursive(goCommon, "Botton_2");
        goBt1 = Util.FindChildRecursive(goCommon, "Botton_1");
        goBt0 = Util.FindChildRecursive(goCommon, "Botton_non");

        // The card view's check button also just closes the page.
        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(goCommon, "Button_Check").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickUpgrade");
        Util.FindChildRecursive(goBt2, "Button_Upgrade").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickEquip");
        Util.FindChildRecursive(goBt2, "Button_Equip").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickUpgrade");
        Util.FindChildRecursive(goBt1, "Button_Upgrade").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickEquip");
        Util.FindChildRecursive(goBt1, "Button_Equip").GetComponent<UIButton>().onClick.Add(ed);

        goPadGrade1 = Util.FindChildRecursive(goCrew, "Sprite_GradeBg_1");
        goPadGrade2 = Util.FindChildRecursive(goCrew, "Sprite_GradeBg_2");
        goPadGrade3 = Util.FindChildRecursive(goCrew, "Sprite_GradeBg_3");
        goPadGrade4 = Util.FindChildRecursive(goCrew, "Sprite_GradeBg_4");

        // Buy1 and Buy10 live under goBt2, the same button set that SetPageData(int) switches to
        // its "Buy" group.
        ed = new EventDelegate(this, "OnClickBuy1");
        Util.FindChildRecursive(goBt2, "Button_Buy1").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickBuyAll");
        Util.FindChildRecursive(goBt2, "Button_Buy10").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickBuyDice");
        Util.FindChildRecursive(goCommon_Dice, "Button_Buy_Dice").GetComponent<UIButton>().onClick.Add(ed);
        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(goCommon_Dice, "Button_Check").GetComponent<UIButton>().onClick.Add(ed);
        ed = new EventDelegate(this, "OnClickReroll");
        Util.FindChildRecursive(goCommon_Dice, "Button_Reroll").GetComponent<UIButton>().onClick.Add(ed);
        ed = new EventDelegate(this, "OnClickEquip");
        Util.FindChildRecursive(goCommon_Dice, "Button_Equip").GetComponent<UIButton>().onClick.Add(ed);

        ed = new EventDelegate(this, "OnClickDiceInfo");
        Util.FindChildRecursive(goCommon_Dice, "Button_info").GetComponent<UIButton>().onClick.Add(ed);

        // All content panels start hidden; each Set* method turns on only its own panel.
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        dice1 = Util.FindChildRecursive(goDice, "dice_preview_1").GetComponent<DiceController_Lobby>();
        dice2 = Util.FindChildRecursive(goDice, "dice_preview_2").GetComponent<DiceController_Lobby>();

        // Returns the popup result code to ResultMoveGemShop.
        dele_move_gem_shop = new DeleGenericOneParam<int>(ResultMoveGemShop);

        GameObject goDice0 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_0");
        GameObject goDice1 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_1");

        // Each skill container holds a "Label_SkillNum" whose label and two children all show the
        // same number.
        slider1 = Util.FindChildRecursive(goDice0, "Progress Bar").GetComponent<UISlider>();
        Transform trMax = Util.FindChildRecursive(goDice0, "Label_SkillNum").transform;
        lbSkillNum1 = trMax.GetComponent<UILabel>();
        lbSkillNum1_1 = trMax.GetChild(0).GetComponent<UILabel>();
        lbSkillNum1_2 = trMax.GetChild(1).GetComponent<UILabel>();

        slider2 = Util.FindChildRecursive(goDice1, "Progress Bar").GetComponent<UISlider>();
        trMax = Util.FindChildRecursive(goDice1, "Label_SkillNum").transform;
        lbSkillNum2 = trMax.GetComponent<UILabel>();
        lbSkillNum2_1 = trMax.GetChild(0).GetComponent<UILabel>();
        lbSkillNum2_2 = trMax.GetChild(1).GetComponent<UILabel>();
    }

    /// <summary>
    /// PageCount is stored here and later shifts the spine sort order in SetCaptain; the content
    /// itself comes from SetPageData, not from SetDisplay.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        SetDisplay();
    }

    /// <summary>
    /// Undoes what the Set* methods built so the next open starts clean: dice ground, spine
    /// portrait, upgrade rows, the shop order index and the buy effects.
    /// </summary>
    public override void Close()
    {
        base.Close();

        // Both dice previews are cleared even when the page showed a card.
        dice1.RemoveGround();
        dice2.RemoveGround();

        // goSpineImg is only created by SetCaptain, so it can be null after a ship, crew or dice
        // page.
        if (goSpineImg != null)
        {
            ObjectLoader.Instance.Unload(goSpineImg);
        }

        // The child list is copied to an array first because RemoveChild changes the grid's list
        // while it is being walked. Rows are only cleared here, so an open without a Close in
        // between would add a second set.
        Transform[] tmChild = grid_upgrade.GetChildList().ToArray();
        foreach (Transform tmTemp in tmChild)
        {
            grid_upgrade.RemoveChild(tmTemp);
            Destroy(tmTemp.gameObject);
        }

        // Resetting to 0 makes SetCommon_CardPrice skip its labels on the next non-shop page.
        dailyOrderID = 0;

        // Buy effects are switched off so ShowBuyFX's off-then-on toggle starts the particles from
        // the beginning next time.
        Util.FindChildRecursive(goCaptain, "FX_card_buy").gameObject.SetActive(false);
        Util.FindChildRecursive(goCaptain, "FX_card_buy_10").gameObject.SetActive(false);
        Util.FindChildRecursive(goShip, "FX_card_buy").gameObject.SetActive(false);
        Util.FindChildRecursive(goShip, "FX_card_buy_10").gameObject.SetActive(false);
        Util.FindChildRecursive(goCrew, "FX_card_buy").gameObject.SetActive(false);
        Util.FindChildRecursive(goCrew, "FX_card_buy_10").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a daily-card shop order. The card id comes from the first item of the order and is
    /// matched against the captain, ship and crew tables. The buy buttons are shown with prices,
    /// and Complete_Sell swaps in the sold-out button when nothing can be bought.
    /// </summary>
    void SetPageData(int _dailyOrderID)
    {
        // The card layout is shown and the dice layout hidden; goBt2 with its "Buy" group is the
        // only button set for shop orders.
        goCommon.SetActive(true);
        goCommon_Dice.SetActive(false);
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        // Must be set before SetCommon_CardPrice and Complete_Sell, which both index innerList
        // with it.
        dailyOrderID = _dailyOrderID;

        goBt2.SetActive(true);
        goBt1.SetActive(false);
        goBt0.SetActive(false);

        Util.FindChildRecursive(goBt2, "Upgrade").SetActive(false);
        Util.FindChildRecursive(goBt2, "Buy").SetActive(true);

        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        Debug.Log(_dailyOrderID);

        // itmList[0].itm.v1 is the card id; cid and m_index hold the same value, and cid is
        // captured by the lookup delegates below.
        int cid = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1;
        m_index = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1;

        // Every table is searched. If an id matched more than one table, each panel would be
        // filled and the last match would set m_skill_type.
        DLL_DataTables.UserAssets.CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.CaptainCardDesc p) { return p.cidx == cid; }
            );
        if (captain_card != null)
        {
            SetCaptain(captain_card);
            m_skill_type = captain_card.c_skill_type;
        }


        DLL_DataTables.UserAssets.ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.ShipCardDesc p) { return p.cidx == cid; }
            );
        if (ship_card != null)
        {
            SetShip(ship_card);
            m_skill_type = ship_card.c_skill_type;
        }



        DLL_DataTables.UserAssets.CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.CrewCardDesc p) { return p.cidx == cid; }
            );
        if (crew_card != null)
        {
            SetCrew(crew_card);
            m_skill_type = crew_card.c_skill_type;
        }


        // Runs after the card panel is filled so the buy labels reflect the current order.
        SetCommon_CardPrice();

        // No table knows the id, so the popup closes itself; Complete_Sell below still runs on the
        // same order.
        if (captain_card == null && ship_card == null && crew_card == null)
        {
            PageManager.Instance.ClosePage(this.gameObject.name);
        }
        Complete_Sell();
    }

    /// <summary>
    /// Shows a dice shop product that has not been bought through this page yet. It fills the dice
    /// panel with the option ranges and shows either Check (already owned) or Buy with the price
    /// and currency icon.
    /// </summary>
    void SetPageData(DLL_DataTables.Shops.CommonProductDesc _dice)
    {
        UILabel lbDesc = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
        // Caption for the shop case; the owned-dice path uses the "_02" caption instead.
        lbDesc.text = Util.GetCaption("dpop_desc_shop_01");

        dice_shop = _dice;
        goCommon.SetActive(false);
        goCommon_Dice.SetActive(true);
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        // Dice are matched by the product's itm_v1, not by m_index, which this overload does not
        // set.
        DLL_DataTables.UserAssets.MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(
                        delegate (DLL_DataTables.UserAssets.MoveDiceDesc p) { return p.idx == dice_shop.itm_v1; }
            );
        if (dice_card != null)
        {
            SetDice(dice_card, false);
            // Dice have no card skill, so PageRefresh would pass an empty skill type.
            m_skill_type = string.Empty;
        }

        UIGrid grid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

        GameObject goCheck = Util.FindChildRecursive(grid.gameObject, "Button_Check");
        GameObject goBuy = Util.FindChildRecursive(grid.gameObject, "Button_Buy_Dice");
        GameObject goReroll = Util.FindChildRecursive(grid.gameObject, "Button_Reroll");
        GameObject goEquip = Util.FindChildRecursive(grid.gameObject, "Button_Equip");

        // All four dice buttons are hidden first; only one of Check or Buy is turned back on
        // below.
        goCheck.SetActive(false);
        goBuy.SetActive(false);
        goReroll.SetActive(false);
        goEquip.SetActive(false);

        // The icon follows the price currency: gem prices show the cash icon, gold prices the gold
        // icon. Any other price type leaves the sprite unchanged.
        if (dice_shop.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gem)
        {
            Util.FindChildRecursive(goBuy, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
        }
        if (dice_shop.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gold)
        {
            Util.FindChildRecursive(goBuy, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
        }

        // "N0" groups thousands, for example 12000 shows as "12,000" under an invariant-style
        // culture.
        Util.FindChildRecursive(goBuy, "Label_LobbyGold_Num").GetComponent<UILabel>().text = dice_shop.price_v1.ToString("N0");

        // Owning the dice means it can't be bought again here, so the Check button replaces Buy.
        if (Util.IsMyCard_ID(dice_shop.itm_v1) == true)
        {
            goCheck.SetActive(true);
        }
        else
        {
            goBuy.SetActive(true);
        }

        // The grid is repositioned so the one visible button is laid out without gaps.
        grid.Reposition();
    }

    /// <summary>
    /// Redraws the dice shop view from the stored dice_shop after a purchase response. It differs
    /// from SetPageData(CommonProductDesc) only in passing true as the skip flag to SetDice, and
    /// the newly owned dice now selects the Check button.
    /// </summary>
    void SetRefreshDicePage()
    {
        UILabel lbDesc = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
        lbDesc.text = Util.GetCaption("dpop_desc_shop_01");

        goCommon.SetActive(false);
        goCommon_Dice.SetActive(true);
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        DLL_DataTables.UserAssets.MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(
                        delegate (DLL_DataTables.UserAssets.MoveDiceDesc p) { return p.idx == dice_shop.itm_v1; }
            );
        if (dice_card != null)
        {
            SetDice(dice_card, true);
            m_skill_type = string.Empty;
        }

        UIGrid grid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

        GameObject goCheck = Util.FindChildRecursive(grid.gameObject, "Button_Check");
        GameObject goBuy = Util.FindChildRecursive(grid.gameObject, "Button_Buy_Dice");
        GameObject goReroll = Util.FindChildRecursive(grid.gameObject, "Button_Reroll");
        GameObject goEquip = Util.FindChildRecursive(grid.gameObject, "Button_Equip");

        goCheck.SetActive(false);
        goBuy.SetActive(false);
        goReroll.SetActive(false);
        goEquip.SetActive(false);

        if (dice_shop.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gem)
        {
            Util.FindChildRecursive(goBuy, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
        }
        if (dice_shop.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gold)
        {
            Util.FindChildRecursive(goBuy, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
        }

        Util.FindChildRecursive(goBuy, "Label_LobbyGold_Num").GetComponent<UILabel>().text = dice_shop.price_v1.ToString("N0");

        if (Util.IsMyCard_ID(dice_shop.itm_v1) == true)
        {
            goCheck.SetActive(true);
        }
        else
        {
            goBuy.SetActive(true);
        }

        grid.Reposition();
    }

    /// <summary>
    /// Decides between the buy buttons and the sold-out button for the current shop order.
    /// </summary>
    void Complete_Sell()
    {
        int remain_count = Util.GetRemainCardCount(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
        int daily_count = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].BCI.remaincnt;

        // The buyable amount is the smaller of what the player can still take and what the order
        // has left; for example remaining 3 and order 5 gives 3.
        int buy_count = remain_count < daily_count ? remain_count : daily_count;

        // Zero or a negative count from either source shows sold out.
        if (buy_count < 1)
        {
            goBt2.SetActive(false);
            goBtSoldOut.SetActive(true);
        }
        else
        {
            goBt2.SetActive(true);
            goBtSoldOut.SetActive(false);
        }
    }

    /// <summary>
    /// Shows an owned or collectible item by id string. int.Parse throws on text that isn't a whole
    /// number. The id is tried against all four tables; a card match sets the card buttons and
    /// panel, and a dice match sets the dice caption, buttons and panel.
    /// </summary>
    void SetPageData(string _result)
    {
        // m_index is set before SetCommonButton_Dice runs, which looks up the reroll price by
        // m_index.
        int index = int.Parse(_result);
        m_index = index;
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        // SetCommonButton runs before the panel setters so goCommon is active when its labels are
        // filled.
        DLL_DataTables.UserAssets.CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.CaptainCardDesc p) { return p.cidx == index; }
            );
        if (captain_card != null)
        {
            SetCommonButton(index);
            SetCaptain(captain_card);
            m_skill_type = captain_card.c_skill_type;
        }


        DLL_DataTables.UserAssets.ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.ShipCardDesc p) { return p.cidx == index; }
            );
        if (ship_card != null)
        {
            SetCommonButton(index);
            SetShip(ship_card);
            m_skill_type = ship_card.c_skill_type;

        }

        // The dice caption differs from the shop view's caption; the skip flag is false here.
        DLL_DataTables.UserAssets.MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(
                        delegate (DLL_DataTables.UserAssets.MoveDiceDesc p) { return p.idx == index; }
            );
        if (dice_card != null)
        {
            UILabel lbDesc = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
            lbDesc.text = Util.GetCaption("dpop_desc_shop_02");

            // cnt_add_opt is the dice's count of add options and decides whether Reroll appears.
            SetCommonButton_Dice(index, dice_card.cnt_add_opt);
            SetDice(dice_card, false);
            m_skill_type = string.Empty;
        }

        DLL_DataTables.UserAssets.CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find(
            delegate (DLL_DataTables.UserAssets.CrewCardDesc p) { return p.cidx == index; }
            );
        if (crew_card != null)
        {
            SetCommonButton(index);
            SetCrew(crew_card);
            m_skill_type = crew_card.c_skill_type;
        }

        // Upgrade price labels are filled for every item type; for dice they land on hidden
        // buttons.
        SetCommon_CardUpgrade();

        // Unknown id closes the popup.
        if (captain_card == null && ship_card == null && dice_card == null && crew_card == null)
        {
            PageManager.Instance.ClosePage(this.gameObject.name);
        }

        // This view never shows sold out; that button belongs to the shop order view.
        goBtSoldOut.SetActive(false);
    }

    /// <summary>
    /// Same as the single-argument overload except that _diceSkip is forwarded to SetDice and so to
    /// both dice previews.
    /// </summary>
    void SetPageData(string _result, bool _diceSkip)
    {
        int index = int.Parse(_result);
        m_index = index;
        goCaptain.SetActive(false);
        goShip.SetActive(false);
        goDice.SetActive(false);
        goCrew.SetActive(false);

        DLL_DataTables.UserAssets.CaptainCardDesc captain_card = ConfigData.theCaptainCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.CaptainCardDesc p) { return p.cidx == index; }
            );
        if (captain_card != null)
        {
            SetCommonButton(index);
            SetCaptain(captain_card);
            m_skill_type = captain_card.c_skill_type;
        }

        DLL_DataTables.UserAssets.ShipCardDesc ship_card = ConfigData.theShipCardDataTable.card_list.Find(
                        delegate (DLL_DataTables.UserAssets.ShipCardDesc p) { return p.cidx == index; }
            );
        if (ship_card != null)
        {
            SetCommonButton(index);
            SetShip(ship_card);
            m_skill_type = ship_card.c_skill_type;
        }

        DLL_DataTables.UserAssets.MoveDiceDesc dice_card = ConfigData.theDiceDataTable.movedice_list.Find(
                        delegate (DLL_DataTables.UserAssets.MoveDiceDesc p) { return p.idx == index; }
            );
        if (dice_card != null)
        {
            UILabel lbDesc = Util.FindChildRecursive(goCommon_Dice, "Label_Dice_Skill_Description").GetComponent<UILabel>();
            lbDesc.text = Util.GetCaption("dpop_desc_shop_02");

            SetCommonButton_Dice(index, dice_card.cnt_add_opt);
            SetDice(dice_card, _diceSkip);
            m_skill_type = string.Empty;
        }

        DLL_DataTables.UserAssets.CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find(
            delegate (DLL_DataTables.UserAssets.CrewCardDesc p) { return p.cidx == index; }
            );
        if (crew_card != null)
        {
            SetCommonButton(index);
            SetCrew(crew_card);
            m_skill_type = crew_card.c_skill_type;
        }

        SetCommon_CardUpgrade();

        if (captain_card == null && ship_card == null && dice_card == null && crew_card == null)
        {
            PageManager.Instance.ClosePage(this.gameObject.name);
        }

        goBtSoldOut.SetActive(false);
    }

    /// <summary>
    /// Chooses which of the three button rows the card view shows from ownership and deck
    /// membership.
    /// </summary>
    void SetCommonButton(int _index)
    {
        goCommon.SetActive(true);
        goCommon_Dice.SetActive(false);

        Util.FindChildRecursive(goCommon, "Upgrade").SetActive(true);
        Util.FindChildRecursive(goCommon, "Buy").SetActive(false);
        Util.FindChildRecursive(goCommon, "Button_Equip").SetActive(true);

        // The Equip button is hidden for cards the player lacks or already has in the deck.
        if (Util.IsMyCard_ID(_index) == false)
        {
            Util.FindChildRecursive(goCommon, "Button_Equip").SetActive(false);
        }

        if (Util.IsMyDeckCard_ID(_index))
        {
            Util.FindChildRecursive(goCommon, "Button_Equip").SetActive(false);
        }

        // Three cases: not owned shows goBt0; owned and in the deck shows goBt1 with Upgrade only;
        // owned but not in the deck shows goBt2 with its "Upgrade" group instead of "Buy".
        if (Util.IsMyCard_ID(_index) == false)
        {
            goBt2.SetActive(false);
            goBt1.SetActive(false);
            goBt0.SetActive(true);
        }
        else if (Util.IsMyDeckCard_ID(_index))
        {
            goBt2.SetActive(false);
            goBt1.SetActive(true);
            goBt0.SetActive(false);
            Util.FindChildRecursive(goBt1, "Button_Upgrade").SetActive(true);
            Util.FindChildRecursive(goBt1, "Button_Equip").SetActive(false);
        }
        else
        {
            // goBt2 is shared with the shop view, so its "Buy" group must be switched off here.
            goBt2.SetActive(true);
            goBt1.SetActive(false);
            goBt0.SetActive(false);
            Util.FindChildRecursive(goBt2, "Upgrade").SetActive(true);
            Util.FindChildRecursive(goBt2, "Buy").SetActive(false);
        }
    }

    /// <summary>
    /// Picks dice buttons from three flags: ownership, whether the dice has add options to reroll,
    /// and whether it is in the deck. Not owned shows Check only. Owned without options shows Check
    /// if in the deck, else Equip. Owned with options shows Reroll, plus Equip when not in the
    /// deck.
    /// </summary>
    void SetCommonButton_Dice(int _index, int _optcount)
    {
        goCommon.SetActive(false);
        goCommon_Dice.SetActive(true);

        UIGrid grid = Util.FindChildRecursive(goCommon_Dice, "Grid").GetComponent<UIGrid>();

        GameObject goCheck = Util.FindChildRecursive(grid.gameObject, "Button_Check");
        GameObject goBuy = Util.FindChildRecursive(grid.gameObject, "Button_Buy_Dice");
        GameObject goReroll = Util.FindChildRecursive(grid.gameObject, "Button_Reroll");
        GameObject goEquip = Util.FindChildRecursive(grid.gameObject, "Button_Equip");

        goCheck.SetActive(false);
        goBuy.SetActive(false);
        goReroll.SetActive(false);
        goEquip.SetActive(false);

        // The reroll price is looked up by m_index, so callers must set m_index first; a missing
        // price row would fail on the next line.
        DLL_DataTables.UserAssets.MoveDicePriceDesc priceTable = ConfigData.theDiceDataTable.movedice_price_list.Find(
            delegate (DLL_DataTables.UserAssets.MoveDicePriceDesc p) { return p.idx == m_index; }
        );

        // The Reroll label shows the price even when the button ends up hidden.
        Util.FindChildRecursive(goReroll, "Label_LobbyGold_Num").GetComponent<UILabel>().text = priceTable.reroll_value.ToString("N0");

        bool isExistCard = Util.IsMyCard_ID(_index); // 보유중인 카드면 true
        bool isRerollOptionCount = (_optcount > 0); // 리롤할 옵션이 있으면 true
        bool isMyDiceCard = Util.IsMyDeckCard_ID(_index); // 보유중인 덱 카드면 true

        // Early return still repositions the grid so the lone Check button is centered.
        if (isExistCard == false)
        {
            goCheck.SetActive(true);
            grid.Reposition();
            return;
        }

        // No options to reroll: the dice can only be checked or equipped.
        if (isRerollOptionCount == false)
        {
            if (isMyDiceCard == true)
                goCheck.SetActive(true);

            if (isMyDiceCard == false)
                goEquip.SetActive(true);
        }

        // Options exist: Reroll is always offered, and Equip only when the dice isn't in the deck.
        if (isRerollOptionCount == true)
        {
            if (isMyDiceCard == true)
                goReroll.SetActive(true);

            if (isMyDiceCard == false)
            {
                goReroll.SetActive(true);
                goEquip.SetActive(true);
            }
        }

        grid.Reposition();
    }

    /// <summary>
    /// Fills the captain panel: a spine portrait, HP and charge turn labels, and the shared name,
    /// skill and level parts. The portrait is loaded by a path built from the card id and kept in
    /// goSpineImg until Close unloads it.
    /// </summary>
    void SetCaptain(DLL_DataTables.UserAssets.CaptainCardDesc _card)
    {
        goCaptain.SetActive(true);

        string t_portrait = "UI/Ingame/Unit/Captain/Spine/Captain_" + _card.cidx;
        goSpineImg = ObjectLoader.Instance.MakeGO(t_portrait);

        // A missing spine prefab ends setup here, so the stats and shared labels stay as they
        // were.
        if (goSpineImg == null)
            return;

        AnimController spine = goSpineImg.GetComponent<AnimController>();
        // Sort order keeps the portrait above earlier pages. For example with baseCount 1000,
        // basePer 100, PageCount 2 and a spine sortOrder of 305, the result is 1000 + 200 + 5 =
        // 1205.
        int sortOrder = baseCount + (PageCount * basePer) + (spine.sortOrder % basePer);
        spine.InitAnim("idle", true, sortOrder, true);

        Transform tmDummyCard = Util.FindChildRecursive(goCaptain, "Captain_Dummy").transform;

        // A dummy child named after the card id gives a per-card position; without one the
        // portrait attaches to the shared dummy.
        Transform DummyTransform = Util.FindChildRecursive(tmDummyCard, _card.cidx.ToString());

        if (DummyTransform == null)
        {
            Util.AttachTransform(goSpineImg, tmDummyCard);
        }
        else
        {
            Util.AttachTransform(goSpineImg, DummyTransform);
        }

        //선장 체력 표시
        int hp_value = Util.GetCardHPGOLD_ID(_card.cidx);
        // A negative value means no stat for the current level, so the level-1 HP is shown
        // instead; the charge turn below uses the same fallback.
        if (hp_value < 0)
        {
            Util.FindChildRecursive(goCaptain, "Label_HP_Num").GetComponent<UILabel>().text = Util.GetCardLv1HPGOLD_ID(_card.cidx).ToString();
        }
        else
        {
            Util.FindChildRecursive(goCaptain, "Label_HP_Num").GetComponent<UILabel>().text = hp_value.ToString();
        }

        //선장 차지턴
        int charg_value = Util.GetCardChargUP_ID(_card.cidx);
        if (charg_value < 0)
        {
            Util.FindChildRecursive(goCaptain, "Label_Coolturn_Num").GetComponent<UILabel>().text = Util.GetCardLv1ChargUP_ID(_card.cidx).ToString();
        }
        else
        {
            Util.FindChildRecursive(goCaptain, "Label_Coolturn_Num").GetComponent<UILabel>().text = charg_value.ToString();
        }

        // Each SetCommon_* call writes into the shared goCommon labels; SetCommon_SkillList adds
        // rows that the focus call right after depends on.
        SetCommon_CardName(_card.c_name);

        SetCommon_SkillName(_card.c_skill_name);

        SetCommon_CardDesc(_card.c_desc);

        SetCommon_Level(_card.cidx);

        SetCommon_CardLevel(_card.cidx);

        SetCommon_SkillPrime(_card.cidx, _card.c_skill_type);

        SetCommon_SkillList(_card.cidx);

        SetCommon_SkillList_Focus(_card.cidx);

        // Captains always play the same open sound; crews pick theirs by grade.
        SoundManager.Instance.PlayEffect_ID("EF_64");
    }

    /// <summary>
    /// Fills the ship panel: portrait texture, charge turn and the shared card labels. Ships have
    /// no HP label.
    /// </summary>
    void SetShip(DLL_DataTables.UserAssets.ShipCardDesc _card)
    {
        UITexture tex = Util.FindChildRecursive(goShip, "Texture_Character").GetComponent<UITexture>();
        // The portrait asset name is built as "ship_" + id + "_portrait", so card id 12 loads
        // "ship_12_portrait".
        tex.mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + _card.cidx + "_portrait") as Texture;

        goShip.SetActive(true);

        //충전턴 표시
        int charg_value = Util.GetCardChargUP_ID(_card.cidx);
        // A negative value means no charge stat for the current level, so the level-1 value is
        // shown.
        if (charg_value < 0)
        {
            Util.FindChildRecursive(goShip, "Label_Coolturn_Num").GetComponent<UILabel>().text = Util.GetCardLv1ChargUP_ID(_card.cidx).ToString();
        }
        else
        {
            Util.FindChildRecursive(goShip, "Label_Coolturn_Num").GetComponent<UILabel>().text = charg_value.ToString();
        }

        SetCommon_CardName(_card.c_name);

        SetCommon_SkillName(_card.c_skill_name);

        SetCommon_CardDesc(_card.c_desc);

        SetCommon_Level(_card.cidx);

        SetCommon_CardLevel(_card.cidx);

        SetCommon_SkillPrime(_card.cidx, _card.c_skill_type);

        SetCommon_SkillList(_card.cidx);

        SetCommon_SkillList_Focus(_card.cidx);

        SoundManager.Instance.PlayEffect_ID("EF_64");
    }

    /// <summary>
    /// Fills the dice view: the name, both 3D previews, and two option slots. Slot 0 starts with
    /// the base option's min and max range and "?" values, slot 1 as a disabled slot. If the player
    /// owns the dice, the slots show its rolled option values and the add option's effect. _skip is
    /// passed through to the previews.
    /// </summary>
    void SetDice(DLL_DataTables.UserAssets.MoveDiceDesc _card, bool _skip = false)
    {
        goCommon.SetActive(false);
        goCommon_Dice.SetActive(true);

        goDice.SetActive(true);

        SoundManager.Instance.PlayEffect_ID("EF_64");

        Util.FindChildRecursive(goCommon_Dice, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(_card.name);
        Util.FindChildRecursive(goCommon_Dice, "Label_Name01").GetComponent<UILabel>().text = Util.GetCaption(_card.name);

        // Both previews get identical mesh, material, texture and tail.
        dice1.SetDice(_card.dice_mesh, _card.dice_material, _card.dice_texture, _card.dice_tail, _skip);
        dice2.SetDice(_card.dice_mesh, _card.dice_material, _card.dice_texture, _card.dice_tail, _skip);

        GameObject goDice0 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_0");
        GameObject goDice1 = Util.FindChildRecursive(goCommon_Dice, "Container_Skill_1");

        string opt_icon = string.Empty;
        string opt_desc = string.Empty;


        // The table must contain a "none" entry; its icon and description are replaced on the next
        // lookup before anything is drawn.
        DLL_DataTables.UserAssets.OptCaptionDesc dice_description = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
                        delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == DLL_Common.Enums.eDiceOpt.none; }
            );

        opt_icon = dice_description.opt_icon;
        opt_desc = Util.GetCaption(dice_description.opt_desc);

        // The option range for the dice's base option drives slot 0's icon, range and description.
        DLL_DataTables.UserAssets.OptCaptionDesc opt_range = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
            delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == _card.base_opt; }
        );

        // Without a range entry the method stops here, leaving the slots and ownership state from
        // the previous dice.
        if (opt_range == null)
            return;

        opt_icon = opt_range.opt_icon;
        opt_desc = Util.GetCaption(opt_range.opt_desc);

        UISprite iconSkill = Util.FindChildRecursive(goDice0, "Sprite_Icon_DiceSkill0").GetComponent<UISprite>();
        UISprite frameSlider = Util.FindChildRecursive(goDice0, "Sprite_Base_Skill_Slot").GetComponent<UISprite>();
        UILabel lbMin = Util.FindChildRecursive(goDice0, "Label_min").GetComponent<UILabel>();
        UILabel lbMax = Util.FindChildRecursive(goDice0, "Label_max").GetComponent<UILabel>();
        UILabel lbDesc = Util.FindChildRecursive(goDice0, "Label_Skill_Description").GetComponent<UILabel>();

        iconSkill.spriteName = opt_icon;
        frameSlider.spriteName = "Frame_Dice_Skill01";
        lbMin.text = opt_range.opt_min;
        lbMax.text = opt_range.opt_max;
        lbDesc.text = opt_desc;

        // Values stay "?" until an owned dice's rolled values replace them.
        slider1.value = 0;
        lbSkillNum1.text = "?";
        lbSkillNum1_1.text = "?";
        lbSkillNum1_2.text = "?";

        UISprite iconSkill1 = Util.FindChildRecursive(goDice1, "Sprite_Icon_DiceSkill0").GetComponent<UISprite>();
        UISprite frameSlider1 = Util.FindChildRecursive(goDice1, "Sprite_Base_Skill_Slot").GetComponent<UISprite>();
        UILabel lbMin1 = Util.FindChildRecursive(goDice1, "Label_min").GetComponent<UILabel>();
        UILabel lbMax1 = Util.FindChildRecursive(goDice1, "Label_max").GetComponent<UILabel>();
        UILabel labelDesc = Util.FindChildRecursive(goDice1, "Label_Skill_Description").GetComponent<UILabel>();

        // Slot 1 defaults to the disabled frame and a caption telling the player the dice isn't
        // bought.
        iconSkill1.spriteName = "-";
        frameSlider1.spriteName = "Frame_Dice_Skill01_dis";
        lbMin1.text = string.Empty;
        lbMax1.text = string.Empty;
        labelDesc.text = Util.GetCaption("cd_n_dice_desc_no_purchase");

        slider2.value = 0;
        lbSkillNum2.text = "?";
        lbSkillNum2_1.text = "?";
        lbSkillNum2_2.text = "?";

        // The player's own dice entry, matched by table idx, holds the rolled option lists.
        DLL_Common.UserAssets.DiceItem my_dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(
            delegate (DLL_Common.UserAssets.DiceItem p) { return p.ID == _card.idx; }
        );

        // Not owned: both bars stay visible with "?" values and the plain ground effect, and the
        // method returns before any rolled values are read.
        if (my_dice == null)
        {
            Util.FindChildRecursive(goDice0, "Progress Bar").SetActive(true);
            Util.FindChildRecursive(goDice0, "Label_SkillNum").SetActive(true);
            Util.FindChildRecursive(goDice0, "Sprite_Base_DiceSkil_Num").SetActive(true);

            slider1.value = 0;

            lbSkillNum1.text = "?";
            lbSkillNum1_1.text = "?";
            lbSkillNum1_2.text = "?";

            slider2.value = 0;

            lbSkillNum2.text = "?";
            lbSkillNum2_1.text = "?";
            lbSkillNum2_2.text = "?";

            // Only the "00" ground effect is used for dice the player lacks.
            dice1.SetEffect_Option("FX_dice_ground_00");
            dice2.SetEffect_Option("FX_dice_ground_00");
            return;
        }

        // Slot 0 shows the first base option. Its range row comes from the option type actually
        // rolled, which may differ from the table's base_opt.
        if (my_dice.opts.base_list.Count > 0)
        {
            Util.FindChildRecursive(goDice0, "Progress Bar").SetActive(true);
            Util.FindChildRecursive(goDice0, "Label_SkillNum").SetActive(true);
            Util.FindChildRecursive(goDice0, "Sprite_Base_DiceSkil_Num").SetActive(true);

            DLL_DataTables.UserAssets.OptCaptionDesc myDiceMaxOpt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
                delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == my_dice.opts.base_list[0].dice_opt; }
            );

            iconSkill.spriteName = myDiceMaxOpt.opt_icon;
            frameSlider.spriteName = "Frame_Dice_Skill01";
            lbMin.text = myDiceMaxOpt.opt_min;
            lbMax.text = myDiceMaxOpt.opt_max;
            lbDesc.text = Util.GetCaption(myDiceMaxOpt.opt_desc);

            // The bar fraction is the value's place in the range; value 15 with min 10 and max 20
            // gives (15 - 10) / 10 = 0.5.
            slider1.value = (my_dice.opts.base_list[0].value - (float)myDiceMaxOpt.min) / (float)(myDiceMaxOpt.max - myDiceMaxOpt.min);

            string baseValueText = my_dice.opts.base_list[0].value.ToString("0");

            lbSkillNum1.text = baseValueText;
            lbSkillNum1_1.text = baseValueText;
            lbSkillNum1_2.text = baseValueText;
        }
        else
        {
            // No base option: the bar, number and badge are hidden and a generic caption is shown.
            frameSlider.spriteName = "-";

            Util.FindChildRecursive(goDice0, "Progress Bar").SetActive(false);
            Util.FindChildRecursive(goDice0, "Label_SkillNum").SetActive(false);
            Util.FindChildRecursive(goDice0, "Sprite_Base_DiceSkil_Num").SetActive(false);

            lbDesc.text = Util.GetCaption("cd_n_dice_desc_40001001");
        }
        // Slot 1 uses the first add option in the same way, and its effect also replaces the
        // ground effect on both previews.
        if (my_dice.opts.add_list.Count > 0)
        {
            Util.FindChildRecursive(goDice1, "Progress Bar").SetActive(true);
            Util.FindChildRecursive(goDice1, "Label_SkillNum").SetActive(true);
            Util.FindChildRecursive(goDice1, "Sprite_Base_DiceSkil_Num").SetActive(true);

            DLL_DataTables.UserAssets.OptCaptionDesc myDiceMaxOpt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
                delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == my_dice.opts.add_list[0].dice_opt; }
            );

            iconSkill1.spriteName = myDiceMaxOpt.opt_icon;
            frameSlider1.spriteName = "Frame_Dice_Skill01";
            lbMin1.text = myDiceMaxOpt.opt_min;
            lbMax1.text = myDiceMaxOpt.opt_max;
            labelDesc.text = Util.GetCaption(myDiceMaxOpt.opt_desc);

            // Same range math as slot 0; min equal to max would divide by zero.
            slider2.value = (my_dice.opts.add_list[0].value - (float)myDiceMaxOpt.min) / (float)(myDiceMaxOpt.max - myDiceMaxOpt.min);

            string addValueText = my_dice.opts.add_list[0].value.ToString("0");
            lbSkillNum2.text = addValueText;
            lbSkillNum2_1.text = addValueText;
            lbSkillNum2_2.text = addValueText;

            // With no add option the ground effect set earlier by the previews is left as is.
            dice1.SetEffect_Option(myDiceMaxOpt.opt_effect);
            dice2.SetEffect_Option(myDiceMaxOpt.opt_effect);
        }
        else
        {
            frameSlider1.spriteName = "-";

            Util.FindChildRecursive(goDice1, "Progress Bar").SetActive(false);
            Util.FindChildRecursive(goDice1, "Label_SkillNum").SetActive(false);
            Util.FindChildRecursive(goDice1, "Sprite_Base_DiceSkil_Num").SetActive(false);

            labelDesc.text = Util.GetCaption("cd_n_dice_desc_40001001");
        }
    }

    /// <summary>
    /// Fills the crew panel: portrait, HP, the shared card labels, then a grade background and open
    /// sound chosen by the card's grade.
    /// </summary>
    void SetCrew(DLL_DataTables.UserAssets.CrewCardDesc _card)
    {
        UITexture tex = Util.FindChildRecursive(goCrew, "Texture_Character").GetComponent<UITexture>();

        // The card is looked up again by id to read its portrait asset name.
        DLL_DataTables.UserAssets.CrewCardDesc crew_card = ConfigData.theCrewCardDataTable.card_list.Find(
            delegate (DLL_DataTables.UserAssets.CrewCardDesc p) { return p.cidx == _card.cidx; }
            );

        tex.mainTexture = ObjectLoader.Instance.Load("portrait", crew_card.portrait) as Texture;

        goCrew.SetActive(true);

        //체력 표시
        int hp_value = Util.GetCardHPGOLD_ID(_card.cidx);
        // A negative HP means no stat at the current level, so the level-1 HP is shown.
        if (hp_value < 0)
        {
            Util.FindChildRecursive(goCrew, "Label_HP_Num").GetComponent<UILabel>().text = Util.GetCardLv1HPGOLD_ID(_card.cidx).ToString();
        }
        else
        {
            Util.FindChildRecursive(goCrew, "Label_HP_Num").GetComponent<UILabel>().text = hp_value.ToString();
        }

        SetCommon_CardName(_card.c_name);

        SetCommon_SkillName(_card.c_skill_name);

        SetCommon_CardDesc(_card.c_desc);

        SetCommon_Level(_card.cidx);

        SetCommon_CardLevel(_card.cidx);

        SetCommon_SkillPrime(_card.cidx, _card.c_skill_type);

        SetCommon_SkillList(_card.cidx);

        SetCommon_SkillList_Focus(_card.cidx);

        goPadGrade1.SetActive(false);
        goPadGrade2.SetActive(false);
        goPadGrade3.SetActive(false);
        goPadGrade4.SetActive(false);

        // Grades 1 to 4 each have their own pad and sound; any other grade falls back to grade 1's
        // pad and sound.
        switch (_card.grade)
        {
            case 1:
                goPadGrade1.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            case 2:
                goPadGrade2.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_65");
                break;
            case 3:
                goPadGrade3.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_66");
                break;
            case 4:
                goPadGrade4.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_67");
                break;
            default:
                goPadGrade1.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
        }
    }

    /// <summary>
    /// Name and skill text come from caption keys and are translated through Util.GetCaption. The
    /// name is written to two labels.
    /// </summary>
    void SetCommon_CardName(string _c_name)
    {
        Util.FindChildRecursive(trCommon, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(_c_name);
        Util.FindChildRecursive(trCommon, "Label_Name01").GetComponent<UILabel>().text = Util.GetCaption(_c_name);
    }

    void SetCommon_SkillName(string _c_skill_name)
    {
        Util.FindChildRecursive(trCommon, "Label_Skill_Name").GetComponent<UILabel>().text = Util.GetCaption(_c_skill_name);
    }

    void SetCommon_CardDesc(string _c_desc)
    {
        Util.FindChildRecursive(trCommon, "Label_Skill_Description").GetComponent<UILabel>().text = Util.GetCaption(_c_desc);
    }

    /// <summary>
    /// Shows the formatted level caption only when the player has a level for the card; a level of
    /// 0 or less clears the label.
    /// </summary>
    void SetCommon_Level(int _cidx)
    {
        int level = Util.GetCardLevel_ID(_cidx);

        if (level > 0)
        {
            Util.FindChildRecursive(trCommon, "Label_Level7").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_113"), Util.GetCardLevel_ID(_cidx));
        }
        else
        {
            Util.FindChildRecursive(trCommon, "Label_Level7").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Draws the card-count bar and label for the current level. A count below 1 or a max of 0
    /// gives an empty bar, otherwise the bar shows count over max. A max of -1 means no next level,
    /// shown as a full bar with "max".
    /// </summary>
    void SetCommon_CardLevel(int _cidx)
    {
        int curCount = Util.GetCardCurCount_ID(_cidx);
        int maxCount = Util.GetCardMaxCount_ID(_cidx);

        // A max of 0 is tested before the division so the fraction never divides by zero.
        if (curCount < 1 || maxCount == 0)
        {
            progress.value = 0;
        }
        else
        {
            // For example 3 of 10 cards gives 0.3.
            progress.value = (float)curCount / (float)maxCount;
        }

        // -1 overrides the fraction from above; the negative-count division result is discarded
        // here.
        if (maxCount == -1)    //레벨이 오버되면 나온다
        {
            progress.value = 1;
        }

        if (maxCount == -1)    //레벨이 오버되면 나온다
        {
            lbCardCount.text = "max";
        }
        else
        {
            lbCardCount.text = curCount.ToString() + "/" + maxCount.ToString();
        }

        // A full bar switches the animator to the full idle state, replayed from time 0.
        if (progress.value < 1)
        {
            anim_progress.Play("character_detail_progress_idle", 0, 0f);
        }
        else
        {
            anim_progress.Play("character_detail_progress_full_idle", 0, 0f);
        }

        // Cards not owned show the unlock caption instead of a count, but keep the bar computed
        // above.
        if (Util.IsMyCard_ID(_cidx) == false)
        {
            lbCardCount.text = Util.GetCaption("deck_unlock_crew");
        }

    }

    // 고유스킬
    void SetCommon_SkillPrime(int _cidx, string _c_skill_type)
    {
        // Writes the card's signature skill text and icons. If there is no current skill (-1) the
        // level-1 skill is used. Effect rows are read from the captain, ship and crew skill
        // tables. One effect uses a single icon, two or more use the paired icon layout, and the
        // text joins each effect's formatted caption.
        int skill_id = Util.GetCardCurSkill_ID(_cidx);

        List<DLL_DataTables.UserAssets.CardSkillEffectDesc> captainSkillDesc;
        List<DLL_DataTables.UserAssets.CardSkillEffectDesc> shipSkillDesc;
        List<DLL_DataTables.UserAssets.CardSkillEffectDesc> crewSkillDesc;
        List<DLL_DataTables.UserAssets.CardSkillEffectDesc> skillDesc_true = null;

        // Both branches search the same three tables; only the choice of skill id differs.
        if (skill_id == -1)
        {
            skill_id = Util.GetCardLv1Skill_ID(_cidx);

            captainSkillDesc = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );
            shipSkillDesc = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );
            crewSkillDesc = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );
        }
        else
        {
            captainSkillDesc = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );

            shipSkillDesc = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );

            crewSkillDesc = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(
                delegate (DLL_DataTables.UserAssets.CardSkillEffectDesc p) { return p.sid == skill_id; }
                );
        }

        // Later tables overwrite earlier ones, so with hits in several tables crew wins over ship
        // and ship over captain.
        if (captainSkillDesc.Count > 0)
        {
            skillDesc_true = captainSkillDesc;
        }

        if (shipSkillDesc.Count > 0)
        {
            skillDesc_true = shipSkillDesc;
        }

        if (crewSkillDesc.Count > 0)
        {
            skillDesc_true = crewSkillDesc;
        }

        // No effect rows leaves the icons and description as they were.
        if (skillDesc_true == null)
        {
            return;
        }

        UISprite icon = null;
        UISprite icon1 = null;
        Transform trIcon = Util.FindChildRecursive(trCommon, "Skill").transform;
        // Child 0 of "Skill" is the single-icon layout and child 1 holds two icon sprites; exactly
        // one layout is active afterwards.
        if (skillDesc_true.Count < 2)
        {
            trIcon.GetChild(0).gameObject.SetActive(true);
            trIcon.GetChild(1).gameObject.SetActive(false);
            icon = trIcon.GetChild(0).GetComponent<UISprite>();
        }
        else
        {
            trIcon.GetChild(0).gameObject.SetActive(false);
            trIcon.GetChild(1).gameObject.SetActive(true);
            icon = trIcon.GetChild(1).GetChild(0).GetComponent<UISprite>();
            icon1 = trIcon.GetChild(1).GetChild(1).GetComponent<UISprite>();
        }
        int icon_count = 0;


        // Util.sb is a shared builder, so it is emptied before use and its text is read out before
        // anything else can reuse it.
        Util.sb.Remove(0, Util.sb.Length);

        foreach (DLL_DataTables.UserAssets.CardSkillEffectDesc skill in skillDesc_true)
        {
            // Each caption is a format string filled with ev1 to ev5.
            Util.sb.Append(string.Format(Util.GetCaption(skill.c_skill_desc), skill.ev1, skill.ev2, skill.ev3, skill.ev4, skill.ev5));

            // Only the first effect is followed by a line break, and only when more effects
            // follow; two effects read "A" newline "B".
            if (icon_count == 0)
            {
                icon.spriteName = skill.icon1;
                if (skillDesc_true.Count > 1)
                {
                    Util.sb.AppendLine();
                }
            }

            // A third or later effect is appended right after the second with no break and gets no
            // icon.
            if (icon_count == 1)
            {
                icon1.spriteName = skill.icon1;
            }
            icon_count++;
        }

        Util.FindChildRecursive(trCommon, "Label_Skill0_Description00").GetComponent<UILabel>().text = Util.sb.ToString();

    }

    /// <summary>
    /// Adds one upgrade row to the grid per level stat of the card, from whichever of the captain,
    /// ship or crew level tables lists this id. Level-1 rows are skipped, so the first row is the
    /// first level above 1 in table order. The grid is then laid out and the scroll reset.
    /// </summary>
    void SetCommon_SkillList(int _cidx)
    {
        //선장
        List<DLL_DataTables.UserAssets.CaptainCardLevelStatDesc> captainLevelStat = ConfigData.theCaptainCardDataTable.card_lvlist.FindAll(
            delegate (DLL_DataTables.UserAssets.CaptainCardLevelStatDesc p) { return p.cidx == _cidx; }
        );

        foreach (DLL_DataTables.UserAssets.CaptainCardLevelStatDesc levelStat in captainLevelStat)
        {
            // Captain and crew stats name the level clv, ship stats lv.
            if (levelStat.clv == 1)
                continue;

            GameObject goSkill = GameObject.Instantiate(pre_upgrade) as GameObject;
            goSkill.GetComponent<Controller_Popup_Character_Detail_LvUpgrade>().SetLvUpgrade(levelStat);
            Util.AttachTransform(goSkill, grid_upgrade.transform);
        }

        // Ship and crew rows are appended after captain rows; an id found in several tables gets
        // rows from each.
        List<DLL_DataTables.UserAssets.ShipCardLevelStatDesc> shipLevelStat = ConfigData.theShipCardDataTable.card_lvlist.FindAll(
            delegate (DLL_DataTables.UserAssets.ShipCardLevelStatDesc p) { return p.cidx == _cidx; }
        );

        foreach (DLL_DataTables.UserAssets.ShipCardLevelStatDesc levelStat in shipLevelStat)
        {
            if (levelStat.lv == 1)
                continue;

            GameObject goSkill = GameObject.Instantiate(pre_upgrade) as GameObject;
            goSkill.GetComponent<Controller_Popup_Character_Detail_LvUpgrade>().SetLvUpgrade(levelStat);
            Util.AttachTransform(goSkill, grid_upgrade.transform);
        }

        List<DLL_DataTables.UserAssets.CrewCardLevelStatDesc> crewLevelStat = ConfigData.theCrewCardDataTable.card_lvlist.FindAll(
    delegate (DLL_DataTables.UserAssets.CrewCardLevelStatDesc p) { return p.cidx == _cidx; }
    );

        foreach (DLL_DataTables.UserAssets.CrewCardLevelStatDesc levelStat in crewLevelStat)
        {
            if (levelStat.clv == 1)
                continue;

            GameObject goSkill = GameObject.Instantiate(pre_upgrade) as GameObject;
            goSkill.GetComponent<Controller_Popup_Character_Detail_LvUpgrade>().SetLvUpgrade(levelStat);
            Util.AttachTransform(goSkill, grid_upgrade.transform);
        }

        // Reposition must follow the additions so new rows get grid positions before centering.
        grid_upgrade.Reposition();
        scroll_upgrade.ResetPosition();
    }

    /// <summary>
    /// Centers the upgrade grid on the row at index level - 1, clamped to the grid. Level 0 or
    /// below counts as 1 (index 0); level 12 with 9 rows is clamped to index 8.
    /// </summary>
    void SetCommon_SkillList_Focus(int _cidx)
    {
        int level = Util.GetCardLevel_ID(_cidx);
        if (level < 1)
        {
            level = 1;
        }

        // Clamping keeps the index inside the children SetCommon_SkillList created.
        if (level - 1 >= grid_upgrade.transform.childCount)
        {
            level = grid_upgrade.transform.childCount;
        }

        // currentIndex is stored too so Pre and Next step from the centered row.
        center_step.currentIndex = level - 1;
        center_step.CenterOn(grid_upgrade.GetChild(level - 1));
    }

    /// <summary>
    /// Fills the shop order's buy labels: the buy-all count and the two prices. It does nothing
    /// without shop data or when dailyOrderID is 0.
    /// </summary>
    void SetCommon_CardPrice()
    {
        if (MonoSingleton<MyUserData>.instance.srvShop == null)
        {
            return;
        }

        // 0 is also the value Close resets to, so owned-card pages and order index 0 both skip the
        // labels.
        if (dailyOrderID == 0)
        {
            return;
        }

        // A null order entry clears the buy labels instead of reading prices.
        if (MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID] == null)
        {
            Util.FindChildRecursive(goCommon, "Button_Buy10").transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            Util.FindChildRecursive(goCommon, "Button_Buy1").transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            Util.FindChildRecursive(goCommon, "Button_Buy10").transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            int remain_count = Util.GetRemainCardCount(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
            int daily_count = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].BCI.remaincnt;

            // Same capped count as Complete_Sell; remaining 4 and order 10 show 4 on the buy-all
            // button.
            int buy_count = remain_count < daily_count ? remain_count : daily_count;

            // Label children are picked by position: child 1 holds the count caption, child 3 the
            // price. itmList[0] is the single-card price and itmList[1] the bulk price.
            Util.FindChildRecursive(goCommon, "Button_Buy10").transform.GetChild(1).GetComponent<UILabel>().text = string.Format(Util.GetCaption("lobby_shop_caption014"), buy_count);
            Util.FindChildRecursive(goBt2, "Button_Buy1").transform.GetChild(3).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a.ToString("N0");
            Util.FindChildRecursive(goBt2, "Button_Buy10").transform.GetChild(3).GetComponent<UILabel>().text = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].price.a.ToString("N0");
        }

    }

    /// <summary>
    /// Shows the upgrade price on both upgrade buttons. A negative price means no further level:
    /// both show "max" and the red bar overlay is turned on.
    /// </summary>
    void SetCommon_CardUpgrade()
    {
        UILabel lbUprgrade0 = Util.FindChildRecursive(Util.FindChildRecursive(goBt2, "Button_Upgrade"), "Label_LobbyGold_Num").GetComponent<UILabel>();
        UILabel lbUpgrade1 = Util.FindChildRecursive(Util.FindChildRecursive(goBt1, "Button_Upgrade"), "Label_LobbyGold_Num").GetComponent<UILabel>();
        int upgradePrice = Util.GetCardUpgradePrice_ID(m_index);
        if (upgradePrice < 0)
        {
            Util.FindChildRecursive(progress.gameObject, "Foreground_red").SetActive(true);
            lbUprgrade0.text = "max";
            lbUpgrade1.text = "max";
        }
        else
        {
            Util.FindChildRecursive(progress.gameObject, "Foreground_red").SetActive(false);
            lbUprgrade0.text = upgradePrice.ToString();
            lbUpgrade1.text = upgradePrice.ToString();
        }
    }

    /// <summary>
    /// Redraws the parts that change after a buy or upgrade, all from m_index: level, skill text,
    /// each row's level state, upgrade price, grid focus and shop prices. It leaves the progress
    /// bar and count label alone, so a running tween in a response handler keeps control of them.
    /// </summary>
    public override void PageRefresh(string _name)
    {
        SetCommon_Level(m_index);

        SetCommon_SkillPrime(m_index, m_skill_type);

        // Every row receives "SkillLvUpdate" with the id; DontRequireReceiver lets rows without
        // that method ignore it.
        int cnt = grid_upgrade.transform.childCount;
        for (int count = 0; count < cnt; count++)
        {
            grid_upgrade.transform.GetChild(count).SendMessage("SkillLvUpdate", m_index, SendMessageOptions.DontRequireReceiver);
        }

        SetCommon_CardUpgrade();
        SetCommon_SkillList_Focus(m_index);
        // Only changes labels on shop pages, because dailyOrderID is 0 otherwise.
        SetCommon_CardPrice();
    }

    void SetDisplay()
    {

    }

    #region 버튼 클릭
    /// <summary>
    /// Both button groups are hidden before closing so the next open doesn't show stale buttons
    /// before SetPageData runs.
    /// </summary>
    void OnClickClose()
    {
        Util.FindChildRecursive(goCommon, "Upgrade").SetActive(false);
        Util.FindChildRecursive(goCommon, "Buy").SetActive(false);

        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    /// <summary>
    /// Moves focus one row back; the index never goes below 0.
    /// </summary>
    void OnClickPre()
    {
        center_step.currentIndex -= 1;
        if (center_step.currentIndex < 0)
        {
            center_step.currentIndex = 0;
        }
        center_step.CenterOn(center_step.transform.GetChild(center_step.currentIndex));
    }

    /// <summary>
    /// Moves focus one row forward, clamped to the last child; with 5 rows, index 4 stays at 4.
    /// </summary>
    void OnClickNext()
    {
        center_step.currentIndex += 1;
        if (center_step.currentIndex > (center_step.transform.childCount - 1))
        {
            center_step.currentIndex = (center_step.transform.childCount - 1);
        }
        center_step.CenterOn(center_step.transform.GetChild(center_step.currentIndex));
    }

    /// <summary>
    /// Checks and pays for a card upgrade, applies it to the local card data at once, plays the
    /// effect, then sends the request; Handle_Response_Card_Upgrade animates the result. The checks
    /// run in order: no further level, then too few cards, then too little gold.
    /// </summary>
    void OnClickUpgrade()
    {
        long cardUpgradePrice = Util.GetCardUpgradePrice_ID(m_index);
        int cardMaxCount = Util.GetCardMaxCount_ID(m_index);
        int cardCurCount = Util.GetCardCurCount_ID(m_index);
        // A negative price or max count means the card is at max level; the common popup opens
        // with result code 23 and a single button.
        if (cardUpgradePrice < 0 || cardMaxCount < 0)
        {
            DLL_Common.Protocol.Lobby.CommonErrorResponse error = new DLL_Common.Protocol.Lobby.CommonErrorResponse();
            error.reqn = 0;
            error.emsg = null;
            error.rt = 23;

            PageManager.Instance.OpenPageParam("Popup_Common0", error);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_133"), SendMessageOptions.DontRequireReceiver);
            return;
        }
        // Not enough cards for the next level opens the same popup with result code 24.
        if (cardMaxCount > cardCurCount)
        {
            DLL_Common.Protocol.Lobby.CommonErrorResponse error = new DLL_Common.Protocol.Lobby.CommonErrorResponse();
            error.reqn = 0;
            error.emsg = null;
            error.rt = 24;

            PageManager.Instance.OpenPageParam("Popup_Common0", error);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_133"), SendMessageOptions.DontRequireReceiver);
            return;
        }
        // Short on gold opens Popup_Notenough with the shortfall; price 500 against 300 passes
        // 200.
        if (cardUpgradePrice > MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency)
        {
            PageManager.Instance.OpenPageParam("Popup_Notenough", cardUpgradePrice - MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency);
            return;
        }

        DLL_Common.Enums.RewardType rewardType = DLL_Common.Enums.RewardType.None;
        long sid = 0;

        // The card's change-up gold drives a gold-fly animation from trGameGoldStart before the
        // request is sent.
        int addGold = Util.GetCardChangeUpGold_ID(m_index);
        LobbyGUIManager.Instance.GetGameGoldPlay(trGameGoldStart, addGold);

        // Gold is deducted locally before the server replies, so the lobby counter changes at
        // once.
        MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.free_cur -= cardUpgradePrice;
        LobbyGUIManager.Instance.SetGold();

        // The three card lists are searched in turn; the one holding m_index supplies the reward
        // type and SID sent to the server, and a later list would overwrite them.
        int cardCount = MonoSingleton<MyUserData>.instance.srvData.captainCardList.Count;
        for (int count = 0; count < cardCount; count++)
        {
            if (MonoSingleton<MyUserData>.instance.srvData.captainCardList[count].ID == m_index)
            {
                rewardType = DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard;
                sid = MonoSingleton<MyUserData>.instance.srvData.captainCardList[count].SID;
                MonoSingleton<MyUserData>.instance.srvData.captainCardList[count].Lv += 1;
                // The card advances a level and spends the required cards: Cnt 12 with a max of 10
                // leaves 2.
                MonoSingleton<MyUserData>.instance.srvData.captainCardList[count].Cnt -= cardMaxCount;
                break;
            }
        }

        cardCount = MonoSingleton<MyUserData>.instance.srvData.shipCardList.Count;
        for (int count = 0; count < cardCount; count++)
        {
            if (MonoSingleton<MyUserData>.instance.srvData.shipCardList[count].ID == m_index)
            {
                rewardType = DLL_Common.Enums.RewardType.Reward_ITM_ShipCard;
                sid = MonoSingleton<MyUserData>.instance.srvData.shipCardList[count].SID;
                MonoSingleton<MyUserData>.instance.srvData.shipCardList[count].Lv += 1;
                MonoSingleton<MyUserData>.instance.srvData.shipCardList[count].Cnt -= cardMaxCount;
                break;
            }
        }

        cardCount = MonoSingleton<MyUserData>.instance.srvData.crewCardList.Count;
        for (int count = 0; count < cardCount; count++)
        {
            if (MonoSingleton<MyUserData>.instance.srvData.crewCardList[count].ID == m_index)
            {
                rewardType = DLL_Common.Enums.RewardType.Reward_ITM_CrewCard;
                sid = MonoSingleton<MyUserData>.instance.srvData.crewCardList[count].SID;
                MonoSingleton<MyUserData>.instance.srvData.crewCardList[count].Lv += 1;
                MonoSingleton<MyUserData>.instance.srvData.crewCardList[count].Cnt -= cardMaxCount;
                break;
            }
        }

        ShowUpgradeFX();
        SoundManager.Instance.PlayEffect_ID("EF_57");

        // If no list held the id, the request goes out with RewardType.None and SID 0.
        WebSocketStateLobby.Instance.Request_Card_Upgrade(rewardType, sid);
    }

    /// <summary>
    /// Equips only a card the player owns and hasn't already placed in the deck. The popup closes
    /// first, then the lobby's card-use flow gets the id.
    /// </summary>
    void OnClickEquip()
    {
        if (Util.IsMyCard_ID(m_index) == false)
        {
            return;
        }

        if (Util.IsMyDeckCard_ID(m_index))
        {
            return;
        }

        PageManager.Instance.ClosePage(this.gameObject.name);
        LobbyGUIManager.Instance.OnClickCardUse(m_index);
    }

    /// <summary>
    /// Buys one card from the shop order. It checks gold against the first item's price, deducts it
    /// locally, sets the single-buy effect and sound, and asks the server to confirm the shop date
    /// before CompleteBuyDaily1Card sends the purchase.
    /// </summary>
    void OnClickBuy1()
    {
        // Not enough gold opens Popup_Notenough with the shortfall and sends nothing.
        if (MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a > MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency)
        {
            PageManager.Instance.OpenPageParam("Popup_Notenough", MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a - MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency);
            return;
        }

        MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.free_cur -= MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a;
        LobbyGUIManager.Instance.SetGold();

        // These names are read later by the buy response, not here.
        buyEffectName = "FX_card_buy";
        buySoundName = "EF_1069";
        DeleGenericNoParam dele_result = new DeleGenericNoParam(CompleteBuyDaily1Card);
        // The buy request is only sent from the date-check callback.
        WebSocketStateLobby.Instance.Request_Shop_CheckDate(DLL_Common.Enums.ShopCorner.DailyCard, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].SICODE, dele_result);
    }

    /// <summary>
    /// Sends the purchase for exactly one card using the first item's shop code and the order id.
    /// </summary>
    void CompleteBuyDaily1Card()
    {
        WebSocketStateLobby.Instance.Request_Shop_DailyCard_Buy(1, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].SICODE, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].order_id);
    }

    /// <summary>
    /// Buy-all counterpart of OnClickBuy1, priced by the second item of the order.
    /// </summary>
    void OnClickBuyAll()
    {
        if (MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].price.a > MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency)
        {
            PageManager.Instance.OpenPageParam("Popup_Notenough", MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].price.a - MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency);
            return;
        }

        MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.free_cur -= MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].price.a;
        LobbyGUIManager.Instance.SetGold();

        // The bulk option uses the second item of the order, with its own price and effects. The
        // buy count is the capped count shown on the button, sent in CompleteBuyDailyAllCard.
        buyEffectName = "FX_card_buy_10";
        buySoundName = "EF_1070";
        DeleGenericNoParam dele_result = new DeleGenericNoParam(CompleteBuyDailyAllCard);
        WebSocketStateLobby.Instance.Request_Shop_CheckDate(DLL_Common.Enums.ShopCorner.DailyCard, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].SICODE, dele_result);
    }

    void CompleteBuyDailyAllCard()
    {
        // Buys as many as the daily order holds and the player can still take, rather than a fixed amount.
        int remain_count = Util.GetRemainCardCount(MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
        int daily_count = MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].BCI.remaincnt;
        // For example the player can take 7 more and the order has 4 left, so 4 are requested.
        int buy_count = remain_count < daily_count ? remain_count : daily_count;
        WebSocketStateLobby.Instance.Request_Shop_DailyCard_Buy(buy_count, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[1].SICODE, MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].order_id);
    }

    /// <summary>
    /// Buys the dice shown by the dice shop view, paid in gems. Too few gems opens the common popup
    /// whose result goes to ResultMoveGemShop. Otherwise gems are deducted locally and, after the
    /// shop date check, CompleteBuyDice sends the purchase.
    /// </summary>
    void OnClickBuyDice()
    {
        // Only the dice shop view sets dice_shop, so the button does nothing on other views.
        if (dice_shop == null)
        {
            return;
        }

        // The check always compares with gems, even though SetPageData also shows gold-priced
        // products.
        if (dice_shop.price_v1 > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_gem_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
            return;
        }

        // The local gem counter changes before the server confirms.
        MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.free_cur -= dice_shop.price_v1;
        LobbyGUIManager.Instance.SetGem();

        DeleGenericNoParam dele_result = new DeleGenericNoParam(CompleteBuyDice);
        WebSocketStateLobby.Instance.Request_Shop_CheckDate(DLL_Common.Enums.ShopCorner.Dice, dice_shop.SICODE, dele_result);
    }

    /// <summary>
    /// Callback of the "not enough gems" popup. A result below 1 keeps the player here; any other
    /// result closes every page and opens the gem shop.
    /// </summary>
    void ResultMoveGemShop(int _value)
    {
        if (_value < 1)
        {
            return;
        }

        PageManager.Instance.AllClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }

    /// <summary>
    /// Sends the dice purchase by shop code; Handle_Response_Shop_Dice_Buy then redraws the dice
    /// view.
    /// </summary>
    void CompleteBuyDice()
    {
        WebSocketStateLobby.Instance.Request_Shop_Dice_Buy(dice_shop.SICODE);
    }

    /// <summary>
    /// Asks the server to reroll the shown dice's options, priced in gems from the reroll table.
    /// Unlike the buy handlers, no gems are deducted locally here.
    /// </summary>
    void OnClickReroll()
    {
        DLL_DataTables.UserAssets.MoveDicePriceDesc priceTable = ConfigData.theDiceDataTable.movedice_price_list.Find(
            delegate (DLL_DataTables.UserAssets.MoveDicePriceDesc p) { return p.idx == m_index; }
        );

        // Too few gems opens the same gem shop popup as OnClickBuyDice.
        if (priceTable.reroll_value > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_gem_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
            return;
        }

        // The reroll is sent by the player's dice SID, found by id; the Reroll button only shows
        // for owned dice.
        DLL_Common.UserAssets.DiceItem dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find(
            delegate (DLL_Common.UserAssets.DiceItem p) { return p.ID == m_index; }
        );

        WebSocketStateLobby.Instance.Request_Dice_Reroll(dice.SID);
    }
    #endregion

    #region FX 파티클
    // NGUI 파티클
    void ShowUpgradeFX()
    {
        // Each active panel's upgrade effect is switched off then on, which restarts the particles
        // even if a previous play is still running.
        if (goCaptain.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goCaptain, "FX_upgrade_detailpage").gameObject.SetActive(false);
            Util.FindChildRecursive(goCaptain, "FX_upgrade_detailpage").gameObject.SetActive(true);
        }
        if (goShip.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goShip, "FX_upgrade_detailpage").gameObject.SetActive(false);
            Util.FindChildRecursive(goShip, "FX_upgrade_detailpage").gameObject.SetActive(true);
        }
        if (goCrew.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goCrew, "FX_upgrade_detailpage").gameObject.SetActive(false);
            Util.FindChildRecursive(goCrew, "FX_upgrade_detailpage").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same restart trick as ShowUpgradeFX, using the effect name chosen by the last buy click.
    /// </summary>
    void ShowBuyFX()
    {
        if (goCaptain.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goCaptain, buyEffectName).gameObject.SetActive(false);
            Util.FindChildRecursive(goCaptain, buyEffectName).gameObject.SetActive(true);
        }
        if (goShip.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goShip, buyEffectName).gameObject.SetActive(false);
            Util.FindChildRecursive(goShip, buyEffectName).gameObject.SetActive(true);
        }
        if (goCrew.activeInHierarchy == true)
        {
            Util.FindChildRecursive(goCrew, buyEffectName).gameObject.SetActive(false);
            Util.FindChildRecursive(goCrew, buyEffectName).gameObject.SetActive(true);
        }
    }
    #endregion


    #region Protocol Response
    /// <summary>
    /// Handles a daily-card purchase. It plays the chosen buy sound and effect, then tweens the
    /// count label and bar from the count before the purchase to the count now. It finishes by
    /// refreshing the page and the sold-out state.
    /// </summary>
    void Handle_Response_Shop_DailyCard_Buy(DLL_Common.Protocol.Lobby.Response_Shop_DailyCard_Buy _res)
    {
        // An empty receive list only logs an error and leaves the page unchanged.
        if (_res.updateinfo.rcvinfos.Count < 1)
        {
            Util.Log("받은 카드가 없습니다.", LogOption.Color | LogOption.Timestamp, "FF0000");
            return;
        }

        SoundManager.Instance.PlayEffect_ID(buySoundName);
        ShowBuyFX();

        // v1 is the received card id and v2 the number received; the count before the buy is the
        // current count minus v2.
        int cidx = _res.updateinfo.rcvinfos[0].v1;
        int allcount = Util.GetCardCurCount_ID(cidx);
        int cntFrom = allcount - _res.updateinfo.rcvinfos[0].v2;
        int cntTo = _res.updateinfo.rcvinfos[0].v2;

        m_max_count = Util.GetCardMaxCount_ID(cidx);

        // The bar starts at the pre-buy fraction; the next checks replace it for max 0 or max -1.
        progress.value = (float)cntFrom / (float)m_max_count;

        if (m_max_count == 0)
        {
            progress.value = 0;
        }

        if (m_max_count == -1)
        {
            progress.value = 1;
        }

        // Duration scales with how much of the level the purchase fills. 3 cards of a 10-card
        // level give 0.3 s; at max level the count is divided by 100 instead.
        float duration = 1f;
        if (m_max_count < 0)
        {
            lbCardCount.text = "max";
            duration = ((float)cntTo / 100f);
        }
        else
        {
            lbCardCount.text = cntFrom.ToString("0") + "/" + m_max_count.ToString();
            duration = (float)cntTo / (float)m_max_count;
        }

        // The duration is clamped to 0.1 to 1 s, so 20 cards of 10 run 1 s and 0 cards run 0.1 s.
        if (duration > 1f)
        {
            duration = 1f;
        }
        if (duration < 0.1f)
        {
            duration = 0.1f;
        }

        // For example a count of 8 with 3 received tweens from 5 to 8, calling OnShopProgressbar
        // on each step.
        Tweener t = DOVirtual.Float((float)cntFrom, (float)allcount, duration, OnShopProgressbar).SetEase(Ease.Linear);
        // PageRefresh doesn't touch the bar, so it can run while the tween is still playing.
        PageRefresh(string.Empty);
        Complete_Sell();
    }

    /// <summary>
    /// Tween step for the shop purchase: writes the rounded count label and bar fraction, then
    /// drives the animator. Format "0" rounds, so 7.6 shows as "8".
    /// </summary>
    void OnShopProgressbar(float _value)
    {
        if (m_max_count < 0)
        {
            lbCardCount.text = "max";
        }
        else
        {
            lbCardCount.text = _value.ToString("0") + "/" + m_max_count.ToString();
        }

        // Positive max divides; 0 empties the bar; negative (max level) fills it.
        if (m_max_count > 0)
        {
            progress.value = _value / m_max_count;
        }

        if (m_max_count == 0)
        {
            progress.value = 0f;
        }

        if (m_max_count < 0)
        {
            progress.value = 1f;
        }

        // Below full, the idle state is replayed each step.
        if (progress.value < 1f)
        {
            anim_progress.Play("character_detail_progress_idle", 0, 0f);
        }
        else
        {
            // Once full, the fill animation starts only once; these checks stop it restarting on
            // every later tween step.
            if (anim_progress.GetCurrentAnimatorStateInfo(0).IsName("character_detail_progress_full"))
                return;

            if (anim_progress.GetCurrentAnimatorStateInfo(0).IsName("character_detail_progress_full_idle"))
                return;

            Debug.Log("character_detail_progress_full");
            anim_progress.Play("character_detail_progress_full", 0, 0f);
        }
    }

    /// <summary>
    /// Handles an upgrade response. The stat labels of the synced card's panel are refreshed and
    /// its upgrade animation plays. The bar tweens from 0 to the cards left over after the
    /// level-up, then the page refreshes and the change gold is added.
    /// </summary>
    void Handle_Response_Card_Upgrade(DLL_Common.Protocol.Lobby.Response_Card_Upgrade _res)
    {
        // The card id is resolved from the response's card type and SID.
        int cidx = Util.GetCardID_SID(_res.ctype, _res.card_sid);

        // Read from local data after OnClickUpgrade already subtracted the spent cards, so it is
        // the leftover count.
        int cntFrom = Util.GetCardCurCount_ID(cidx);
        int cntTo = 0;
        m_max_count = Util.GetCardMaxCount_ID(cidx);

        int syncCardCnt = 0;
        int changgold = 0;

        // Only the non-null synced card updates its panel's HP and charge labels and sets
        // syncCardCnt and the change gold; the captain shows both stats, the ship only charge, the
        // crew only HP.
        if (_res.synch_captainCard != null)
        {
            syncCardCnt = _res.synch_captainCard.Cnt;

            int hp_value = Util.GetCardHPGOLD_ID(_res.synch_captainCard.ID);
            if (hp_value < 0)
            {
                Util.FindChildRecursive(goCaptain, "Label_HP_Num").GetComponent<UILabel>().text = Util.GetCardLv1HPGOLD_ID(_res.synch_captainCard.ID).ToString();
            }
            else
            {
                Util.FindChildRecursive(goCaptain, "Label_HP_Num").GetComponent<UILabel>().text = hp_value.ToString();
            }

            int charg_value = Util.GetCardChargUP_ID(_res.synch_captainCard.ID);
            if (charg_value < 0)
            {
                Util.FindChildRecursive(goCaptain, "Label_Coolturn_Num").GetComponent<UILabel>().text = Util.GetCardLv1ChargUP_ID(_res.synch_captainCard.ID).ToString();
            }
            else
            {
                Util.FindChildRecursive(goCaptain, "Label_Coolturn_Num").GetComponent<UILabel>().text = charg_value.ToString();
            }

            changgold = Util.GetCardChangeGold_ID(_res.synch_captainCard.ID);
        }

        // Ship cards have no HP label, so only the charge turn is refreshed.
        if (_res.synch_shipCard != null)
        {
            syncCardCnt = _res.synch_shipCard.Cnt;

            int charg_value = Util.GetCardChargUP_ID(_res.synch_shipCard.ID);
            if (charg_value < 0)
            {
                Util.FindChildRecursive(goShip, "Label_Coolturn_Num").GetComponent<UILabel>().text = Util.GetCardLv1ChargUP_ID(_res.synch_shipCard.ID).ToString();
            }
            else
            {
                Util.FindChildRecursive(goShip, "Label_Coolturn_Num").GetComponent<UILabel>().text = charg_value.ToString();
            }

            changgold = Util.GetCardChangeGold_ID(_res.synch_shipCard.ID);
        }

        // Crew cards have no charge label, so only HP is refreshed.
        if (_res.synch_crewCard != null)
        {
            syncCardCnt = _res.synch_crewCard.Cnt;

            int hp_value = Util.GetCardHPGOLD_ID(_res.synch_crewCard.ID);
            if (hp_value < 0)
            {
                Util.FindChildRecursive(goCrew, "Label_HP_Num").GetComponent<UILabel>().text = Util.GetCardLv1HPGOLD_ID(_res.synch_crewCard.ID).ToString();
            }
            else
            {
                Util.FindChildRecursive(goCrew, "Label_HP_Num").GetComponent<UILabel>().text = hp_value.ToString();
            }

            changgold = Util.GetCardChangeGold_ID(_res.synch_crewCard.ID);
        }


        // cntTo is 0, so the bar starts empty unless max is -1, which forces it full below.
        progress.value = (float)cntTo / (float)m_max_count;

        if (m_max_count == 0)
        {
            progress.value = 0;
        }

        if (m_max_count == -1)
        {
            progress.value = 1;
        }

        // Duration follows the synced count over the new max; 4 of 20 gives 0.2 s, clamped to 0.1
        // to 1 s as in the buy response.
        float duration = 1f;
        if (m_max_count < 0)
        {
            lbCardCount.text = "max";
            duration = ((float)syncCardCnt / 100f);

        }
        else
        {
            lbCardCount.text = cntTo.ToString("0") + "/" + m_max_count.ToString();
            duration = (float)syncCardCnt / (float)m_max_count;
        }

        if (duration > 1f)
        {
            duration = 1f;
        }
        if (duration < 0.1f)
        {
            duration = 0.1f;
        }

        // The "full" flag tells the animator whether the leftover cards already complete the next
        // level, for example 20 of 20. A max of -1 makes the fraction negative, so the flag is
        // false.
        if ((float)cntFrom / (float)m_max_count >= 1f)
        {
            anim_progress.SetBool("full", true);
        }
        else
        {
            anim_progress.SetBool("full", false);
        }

        // The upgrade animation restarts from time 0 before the count tween begins.
        anim_progress.Play("character_detail_progress_full_upgrade", 0, 0f);
        // The tween runs from 0 up to the leftover count, calling OnUpgradeProgressbar on each
        // step.
        Tweener t = DOVirtual.Float((float)cntTo, (float)cntFrom, duration, OnUpgradeProgressbar).SetEase(Ease.Linear);
        PageRefresh(string.Empty);
        // Adds the change gold from the synced card; it stays 0 if no synced card came back.
        LobbyGUIManager.Instance.GetGameGold(changgold);
    }

    /// <summary>
    /// After a dice purchase, redraws the dice view from dice_shop and opens the purchase result
    /// popup with the dice id.
    /// </summary>
    void Handle_Response_Shop_Dice_Buy(DLL_Common.Protocol.Lobby.Response_Shop_Dice_Buy _res)
    {
        SetRefreshDicePage();
        PageManager.Instance.OpenPageParam("Popup_Dice_Purchase_Result", dice_shop.itm_v1);
    }
    #endregion

    #region 주사위 구매 후 재정렬 기능
    // 리롤 후처리
    int afterBaseOptValue;
    /// <summary>
    /// Rolled values and option maxima saved by the reroll response for AfterReroll to animate
    /// toward.
    /// </summary>
    int afterAddOptValue;

    /// <summary>
    /// Range maxima of the rolled base and add options, used to turn values into slider fractions.
    /// </summary>
    float baseMax;
    float addMax;

    /// <summary>
    /// Reads the first base and first add option from the reroll result, so both lists must be
    /// non-empty. Each option's max is looked up from the range table by its type, then the sliders
    /// are animated.
    /// </summary>
    void Handle_Response_Dice_Reroll(DLL_Common.Protocol.Lobby.Response_Dice_Reroll _res)
    {
        afterBaseOptValue = _res.opts.base_list[0].value;
        afterAddOptValue = _res.opts.add_list[0].value;

        // Find returns null for an option type not in the table, and reading .max would then
        // throw.
        baseMax = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
            delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == _res.opts.base_list[0].dice_opt; }
        ).max;
        addMax = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(
            delegate (DLL_DataTables.UserAssets.OptCaptionDesc p) { return p.dice_opt == _res.opts.add_list[0].dice_opt; }
        ).max;

        // Animation starts only after all four fields are set.
        AfterReroll();
    }

    /// <summary>
    /// Runs four 0.3 s linear tweens: both sliders move to value / max, and both number labels
    /// count from the value implied by the current slider to the new value. The base slider's
    /// completion opens the reroll result popup.
    /// </summary>
    void AfterReroll()
    {
        float fBaseOpt = baseMax * slider1.value;                             // 주사위 기본 옵션 게이지를 표시하기 위한 현재 값 구함.
        float fAddOpt = addMax * slider2.value;                               // 주사위 보조 옵션 게이지를 표시하기 위한 현재 값 구함.

        // For example value 30 with max 40 makes the base slider target 0.75; only this tween has
        // the completion callback.
        Tweener t = DOVirtual.Float(slider1.value, (float)afterBaseOptValue / baseMax, 0.3f, OptionBaseProgress).SetEase(Ease.Linear).OnComplete(CompleteProgree);
        Tweener t1 = DOVirtual.Float(slider2.value, (float)afterAddOptValue / addMax, 0.3f, OptionAddProgress).SetEase(Ease.Linear);

        // The number tweens start at max × current slider value, so a slider at 0.5 with max 40
        // counts from 20.
        Tweener t2 = DOVirtual.Float(fBaseOpt, (float)afterBaseOptValue, 0.3f, OptionBaseText).SetEase(Ease.Linear);
        Tweener t3 = DOVirtual.Float(fAddOpt, (float)afterAddOptValue, 0.3f, OptionAddText).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Opened once, when the base slider tween ends.
    /// </summary>
    void CompleteProgree()
    {
        PageManager.Instance.OpenPage("Popup_Dice_Reroll", string.Empty);
    }

    void OptionBaseProgress(float _value)
    {
        slider1.value = _value;
    }

    /// <summary>
    /// Shows the floored tween value on all three base labels; 17.8 shows "17".
    /// </summary>
    void OptionBaseText(float _value)
    {
        string val = Mathf.FloorToInt(_value).ToString("0");
        lbSkillNum1.text = val;
        lbSkillNum1_1.text = val;
        lbSkillNum1_2.text = val;
    }

    void OptionAddProgress(float _value)
    {
        slider2.value = _value;
    }

    /// <summary>
    /// Same as OptionBaseText for the add option's three labels.
    /// </summary>
    void OptionAddText(float _value)
    {
        string val = Mathf.FloorToInt(_value).ToString("0");
        lbSkillNum2.text = val;
        lbSkillNum2_1.text = val;
        lbSkillNum2_2.text = val;
    }
    #endregion

    /// <summary>
    /// Tween step for the upgrade count: label shows the rounded count over max, or "max" at max
    /// level. The bar is the fraction for a positive max, empty for 0 and full for a negative max.
    /// It does not switch animator states, since Handle_Response_Card_Upgrade already started the
    /// upgrade animation.
    /// </summary>
    void OnUpgradeProgressbar(float _value)
    {
        if (m_max_count < 0)
        {
            lbCardCount.text = "max";
        }
        else
        {
            lbCardCount.text = _value.ToString("0") + "/" + m_max_count.ToString();
        }

        if (m_max_count > 0)
        {
            progress.value = _value / m_max_count;
        }

        if (m_max_count == 0)
        {
            progress.value = 0f;
        }

        if (m_max_count < 0)
        {
            progress.value = 1f;
        }
    }

    void OnClickDiceInfo()
    {
        PageManager.Instance.OpenPage("Popup_Dice_SkillList", string.Empty);
    }

    public void PageAnimFinish()
    {

    }

    public override void Recv_Error(int _rt)
    {

    }

}
