/*
 * A single shop slot that one of the Set methods fills in for a corner (package, daily card, gold,
 * gem, treasure box or dice), filling named child widgets from the given product and the config
 * tables. The chosen corner is stored in conner, and OnClickBuy later uses it to pick a buy path.
 * Currency purchases open a popup whose result comes back through ResultBuy. ResultBuy checks the
 * balance and sends the buy request, or offers a jump to the gem shop through ResultMoveShop.
 * Store purchases run as a callback chain: server date check, store purchase, purchase prepare
 * (which returns a sequence), consume, then a success or cancel report that carries that sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.Enums;
using DLL_DataTables.Shops;
using DLL_DataTables.UserAssets;
using DLL_Common.UserAssets;
using DLL_Common.Shops;

using DLL_Common;
using DLL_DataTables.DropContainers;

public class ShopItemController : MonoBehaviour
{
    #region delegates
    /// <summary>
    /// Result callback handed to buy popups; bound to ResultBuy in Awake so every popup opened here
    /// reports its count back to the same handler.
    /// </summary>
    private DeleGenericOneParam<int> dele;
    /// <summary>
    /// Result callback for the not-enough-currency popup; bound to ResultMoveShop, which may
    /// navigate to the gem shop.
    /// </summary>
    private DeleGenericOneParam<int> dele_move_shop;
    #endregion

    #region pakage
    /// <summary>
    /// Countdown label of a package slot; looked up in SetPackage and written every second by
    /// packageTimer.
    /// </summary>
    private UILabel lbTimer;
    #endregion

    /// <summary>
    /// Name of the last progress animation chosen by SetMaxProgress, kept so OnEnable can restart
    /// it when the slot is shown again.
    /// </summary>
    private string anim_name;
    /// <summary>
    /// Animator of the daily-card progress bar; only SetDailyCard assigns it, so it stays null for
    /// every other corner.
    /// </summary>
    private Animator anim_progress;

    /// <summary>
    /// Corner this slot was set up for; OnClickBuy, ResultBuy and the Update methods all branch on
    /// it, so a Set method must run before any of them.
    /// </summary>
    public ShopCorner conner;
    /// <summary>
    /// Package type, set only by SetPackage, and sent with the purchase-prepare request.
    /// </summary>
    public int pktype;
    public long sicode;
    /// <summary>
    /// Store product id used by SDKManager.purchase and consume; only SetPackage and SetGem assign
    /// it.
    /// </summary>
    public string mktProductId;
    //daily
    private int dailyOrderID;
    public PackageProduct package;
    public CommonProductDesc gold;
    public CommonProduct gem;
    public TreasureBoxDesc chest;
    public CommonProductDesc dice;

    
    //pakage time
    private int end_time;

    private int remain;

    /// <summary>
    /// Purchase sequence returned by the server's prepare step, and reported back with the consume
    /// result.
    /// </summary>
    private long sequence;

    /// <summary>
    /// Runs once per instance: binds both result delegates and hooks OnClickBuy to the first
    /// child's button. The EventDelegate finds the handler by its method name, so renaming
    /// OnClickBuy would silently break the click.
    /// </summary>
    void Awake()
    {
        dele = ResultBuy;
        dele_move_shop = ResultMoveShop;

        EventDelegate tempED = new EventDelegate(this, "OnClickBuy");
        transform.GetChild(0).GetComponent<UIButton>().onClick.Add(tempED);
    }

    /// <summary>
    /// Restarts the stored progress animation from its first frame when the slot is shown again;
    /// skipped for slots that are not daily cards, since only those have an animator.
    /// </summary>
    void OnEnable()
    {
        if (anim_progress != null)
            anim_progress.Play(anim_name, 0, 0f);
    }

    /// <summary>
    /// Countdown coroutine for expiring packages. It fixes an end time of now plus _time, then
    /// rebuilds the label once a second until none is left. When the time runs out, it shows the
    /// bare caption, marks the slot sold out and disables its button.
    /// </summary>
    IEnumerator packageTimer(int _time)
    {
        end_time = GameManager.GametimeSinceStartup + _time;
        // Seeding remain with end_time, rather than 0, lets the loop start so the real remaining
        // time is computed on its first pass.
        remain = end_time;

        while (remain > 0)
        {
            remain = end_time - GameManager.GametimeSinceStartup;

            // Util.sb is a shared StringBuilder, so it is cleared before use; the label text is
            // copied out with ToString before the coroutine yields.
            Util.sb.Remove(0, Util.sb.Length);
            Util.sb.Append(Util.GetCaption("caption_shop_005"));
            Util.sb.Append(" : ");
            Util.sb.Append(Util.GetStringTimerUnit_Day(remain));

            lbTimer.text = Util.sb.ToString();

            yield return Util.GetWaitForSeconds(1f);
        }

        lbTimer.text = Util.GetCaption("caption_shop_005");

        Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
        Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;

        yield return null;
    }

    #region set

    /// <summary>
    /// Sets the slot up as a combined package: it records the ids, loads the package model and
    /// starts or skips the countdown. It then sets the sold-out state and shows exactly one price
    /// widget, chosen by payment category.
    /// </summary>
    public void SetPackage(PackageProduct _package)
    {
        // The timer label is looked up first because both branches below, and packageTimer, write
        // to it.
        lbTimer = Util.FindChildRecursive(gameObject, "Label_TimeOffer").GetComponent<UILabel>();

        package = _package;
        conner = ShopCorner.Package_Combine;
        sicode = package.SICODE;
        mktProductId = _package.mkt_ProductId;
        pktype = (int)_package.PackType;

        Transform trParentModel = Util.FindChildRecursive(gameObject.transform, "model");

        // Instantiates the package's display model from its bundle and prefab, then attaches it
        // under the "model" child; if loading returns null, the slot simply shows no model.
        GameObject goModel = ObjectLoader.Instance.MakeGO(package.bundle, package.imgprefab);
        if (goModel != null)
            Util.AttachTransform(goModel, trParentModel);

        lbTimer.text = string.Empty;

        // The coroutine is started by name so it can be stopped by name; calling SetPackage again
        // on the same slot therefore replaces the countdown instead of running two.
        if (_package.bExpire)
        {
            StopCoroutine("packageTimer");
            StartCoroutine("packageTimer", _package.remainSec);
        }
        else
        {
            lbTimer.text = Util.GetCaption("caption_pack_time_one");
        }

        // A remaining count below 1 shows the sold-out overlay and disables the buy button;
        // UpdatePackageItem repeats this check after a purchase.
        if (package.BCI.remaincnt < 1)
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = true;
        }

        GameObject goPriceGem = Util.FindChildRecursive(gameObject, "Gem_Price");
        GameObject goPriceCoin = Util.FindChildRecursive(gameObject, "Coin_Price");
        GameObject goPriceMoney = Util.FindChildRecursive(gameObject, "Label_Price_Money");

        // All three price widgets are hidden first, so a payment category handled by neither
        // branch below shows no price.
        goPriceGem.SetActive(false);
        goPriceCoin.SetActive(false);
        goPriceMoney.SetActive(false);

        if (_package.payCate == ShopItemPaymentCategory.IAP)
        {
            goPriceMoney.SetActive(true);
            
            // Writes every product SKU in the Android store inventory to the log; it has no effect
            // on the display.
            foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                Util.Log(product.SKU);
            }

            // The localized store price is resolved through the stable IAP code entry whose
            // iapcode matches this package.
            StableIAPCode sIAPCode = ConfigData.theShop_StableProductsDataTable.iapcode_list.Find(p => p.iapcode == _package.iapcode);

            string priceString = SDKManager.Instance.GetLocalizedPrice(sIAPCode);

            // With no localized price, the label shows an unavailable caption and the button's
            // handlers are replaced by OnClickBuyError, so clicking opens an error popup instead
            // of buying.
            if (string.IsNullOrEmpty(priceString))
            {
                goPriceMoney.GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");
                goPriceMoney.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

                EventDelegate tempED = new EventDelegate(this, "OnClickBuyError");
                transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
                transform.GetChild(0).GetComponent<UIButton>().onClick.Add(tempED);
            }
            else
            {
                goPriceMoney.GetComponent<UILabel>().text = priceString;
                goPriceMoney.transform.GetChild(0).GetComponent<UILabel>().text = priceString;
            }

            // This check runs after the one above and decides the final label. When
            // SuccessShopInfo is false, it shows the unavailable caption and installs the error
            // handler, whatever price was found. When it is true, it writes priceString again.
            if (SDKManager.SuccessShopInfo)
            {
                goPriceMoney.GetComponent<UILabel>().text = priceString;
                goPriceMoney.transform.GetChild(0).GetComponent<UILabel>().text = priceString;
            }
            else
            {
                goPriceMoney.GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");
                goPriceMoney.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

                EventDelegate tempED = new EventDelegate(this, "OnClickBuyError");
                transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
                transform.GetChild(0).GetComponent<UIButton>().onClick.Add(tempED);
            }
        }


        // Currency packages show the gem or the gold price widget, by price type, with the amount
        // formatted with group separators, for example 12000 as "12,000".
        if (_package.payCate == ShopItemPaymentCategory.Assets)
        {
            if (package.price.t == RewardType.Reward_FC_Gem)
            {
                goPriceGem.SetActive(true);
                Util.FindChildRecursive(goPriceGem, "Label_Price").GetComponent<UILabel>().text = package.price.a.ToString("N0");
                Util.FindChildRecursive(goPriceGem, "Label_Price01").GetComponent<UILabel>().text = package.price.a.ToString("N0");
            }

            if (package.price.t == RewardType.Reward_FC_Gold)
            {
                goPriceCoin.SetActive(true);
                Util.FindChildRecursive(goPriceCoin, "Label_Price").GetComponent<UILabel>().text = package.price.a.ToString("N0");
                Util.FindChildRecursive(goPriceCoin, "Label_Price01").GetComponent<UILabel>().text = package.price.a.ToString("N0");
            }
        }
    }

    /// <summary>
    /// Sets the slot up as a daily card from the server entry at _orderID: icon atlas and sprite,
    /// grade caption and color, price icon and amount, and skill icons. It then refreshes progress,
    /// price and sold-out state. If the entry has no items, it returns after storing the corner and
    /// index, leaving the widgets untouched.
    /// </summary>
    public void SetDailyCard(int _orderID)
    {
        anim_progress = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<Animator>();

        conner = ShopCorner.DailyCard;
        dailyOrderID = _orderID;
        if (MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList.Count < 1)
            return;

        // Item type 2003 selects the crew atlas; any other type uses the captain atlas.
        if (MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.type == 2003)
        {
            Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_crew;
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().atlas = LobbyGUIManager.Instance.atlas_cap;
        }
        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName =
            Util.GetCardIcon_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        int i_grade = Util.GetCardGrade_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
        string grade_caption = string.Empty;
        Color grade_color = ConfigData.Color_Grade1;

        // Grades 1 to 4 each have their own caption and color; grades 5 and 6 use the captain and
        // ship captions with the grade-1 color. Any other value keeps an empty caption and the
        // grade-1 color.
        switch (i_grade)
        {
            case 1:     grade_caption = "deck_grade_common_nc"; grade_color = ConfigData.Color_Grade1; break;
            case 2:     grade_caption = "deck_grade_rare_nc"; grade_color = ConfigData.Color_Grade2; break;
            case 3:     grade_caption = "deck_grade_epic_nc"; grade_color = ConfigData.Color_Grade3; break;
            case 4:     grade_caption = "deck_grade_legendary_nc"; grade_color = ConfigData.Color_Grade4; break;
            case 5:     grade_caption = "common_caption_captain"; grade_color = ConfigData.Color_Grade1; break;
            case 6:     grade_caption = "common_caption_ship"; grade_color = ConfigData.Color_Grade1; break;
        }

        Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(grade_caption);
        Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().color = grade_color;
        Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>().color = grade_color;

        // The price icon is switched only for gem or gold prices; any other type leaves the sprite
        // as it is.
        if (MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.t == RewardType.Reward_FC_Gem)
        {
            Util.FindChildRecursive(gameObject, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
        }
        if (MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.t == RewardType.Reward_FC_Gold)
        {
            Util.FindChildRecursive(gameObject, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
        }

        Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Button_Info"), "Label_Num").GetComponent<UILabel>().text =
            MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].price.a.ToString("N0");

        SetIconSkill(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        UpdateDailyCard();
        UpdateDailyCard_Price();

        Complete_Sell();
    }

    /// <summary>
    /// Sold-out state for a daily card: the smaller of the cards the player can still take and the
    /// server's remaining sell count. For example, card count 5 and sell count 0 give 0, which
    /// shows the overlay and hides the buy button.
    /// </summary>
    private void Complete_Sell()
    {
        int remain_card_num = Util.GetRemainCardCount(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);
        int remain_sell_num = MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].BCI.remaincnt;

        int remain_num = remain_card_num < remain_sell_num ? remain_card_num : remain_sell_num;

        if (remain_num < 1)
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
            Util.FindChildRecursive(gameObject, "Button_Info").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button_Info").SetActive(true);
        }
    }

    /// <summary>
    /// Fills the skill icon row for card _cidx. It uses the card's current skill, or its level-1
    /// skill when the current id is -1, and looks that id up in the captain, ship and crew effect
    /// tables.
    /// </summary>
    private void SetIconSkill(int _cidx)
    {
        int skill_id = Util.GetCardCurSkill_ID(_cidx);
        List<CardSkillEffectDesc> findddesc = null;

        List<CardSkillEffectDesc> find_captain;
        List<CardSkillEffectDesc> find_ship;
        List<CardSkillEffectDesc> find_crew;

        // Both branches run the same three lookups; the lambdas read skill_id, so only the
        // replaced id differs.
        if (skill_id == -1)
        {
            skill_id = Util.GetCardLv1Skill_ID(_cidx);

            find_captain = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            find_ship = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            find_crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }
        else
        {
            find_captain = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            find_ship = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
            find_crew = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == skill_id);
        }

        // Later matches overwrite earlier ones, so crew effects win over ship effects, and ship
        // effects over captain effects, when an id appears in more than one table.
        if (find_captain.Count > 0)
            findddesc = find_captain;
        if (find_ship.Count > 0)
            findddesc = find_ship;
        if (find_crew.Count > 0)
            findddesc = find_crew;

        if (findddesc == null)
            return;

        Transform trSkillIcon = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");

        if (trSkillIcon == null)
            return;

        // Every icon is reset to "-" first, so icons left over from an earlier card are cleared
        // when the new card has fewer effects.
        for (int i = 0; i < trSkillIcon.childCount; i++)
        {
            trSkillIcon.GetChild(i).GetComponent<UISprite>().spriteName = "-";
        }

        int j = 0;
        foreach (CardSkillEffectDesc item in findddesc)
        {
            // Past the last icon, the index is clamped, so extra effects keep overwriting the last
            // icon. With 3 icons and 5 effects, effects 3, 4 and 5 all write icon 2, and the fifth
            // one stays.
            if (j > trSkillIcon.childCount - 1)
                j = trSkillIcon.childCount - 1;

            trSkillIcon.GetChild(j).GetComponent<UISprite>().spriteName = item.icon1;

            j++;
        }
    }

    /// <summary>
    /// Refreshes the daily card's collection progress, name, level, progress animation and sold-out
    /// state from the card's current data; it does nothing unless the slot is a daily card.
    /// </summary>
    public void UpdateDailyCard()
    {
        if (conner != ShopCorner.DailyCard)
            return;

        int i_curCount = Util.GetCardCurCount_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        int i_maxCount = Util.GetCardMaxCount_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        // A max of 0 gives an empty bar, and a negative max means the card is maxed out, so the
        // bar is full. A positive max gives the ratio, for example 3 of 10 gives 0.3.
        if (i_maxCount == 0)
            Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = 0;

        if (i_maxCount < 0)
            Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = 1;

        if (i_maxCount > 0)
        {
            Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>().value = (float)i_curCount / (float)i_maxCount;
        }

        bool isMax = false;

        if (i_maxCount < 0)
        {
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Progress Bar"), "Label_Num").GetComponent<UILabel>().text = "max";
            isMax = true;
        }
        else
        {
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Progress Bar"), "Label_Num").GetComponent<UILabel>().text = i_curCount.ToString() + "/" + i_maxCount.ToString();

            isMax = false;
        }


        Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text =
            Util.GetCardName_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        int i_level = Util.GetCardLevel_ID(MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].itmList[0].itm.v1);

        // A negative level hides the level label instead of printing the number.
        if (i_level < 0)
        {
            Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(true);
            Util.FindChildRecursive(gameObject, "Label_LvNum").GetComponent<UILabel>().text = i_level.ToString();
        }

        // Must run after the bar value is set above, because SetMaxProgress picks the animation
        // from that value.
        SetMaxProgress(isMax);

        Complete_Sell();
    }

    /// <summary>
    /// Refreshes only the daily card's price amount and sold-out state; it does nothing for other
    /// corners.
    /// </summary>
    public void UpdateDailyCard_Price()
    {
        if (conner != ShopCorner.DailyCard)
            return;

        GameObject goINFO = Util.FindChildRecursive(gameObject, "Button_Info");

        // The price comes from the innerList entry at the order_id stored in the entry at
        // dailyOrderID, not from the entry at dailyOrderID directly.
        Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text =
            MyUserData.instance.srvShop.theDailyCardCorner.innerList[MyUserData.instance.srvShop.theDailyCardCorner.innerList[dailyOrderID].order_id].itmList[0].price.a.ToString("N0");

        Complete_Sell();
    }

    /// <summary>
    /// Marks the dice slot sold out and disables its button when the player's dice list already
    /// holds a die with this product's item id; otherwise it re-enables the button. SetDice runs
    /// the same check.
    /// </summary>
    private void UpdateDiceCard()
    {
        DiceItem dice_item = MyUserData.instance.srvData.diceList.Find(p => p.ID == dice.itm_v1);

        if (dice_item != null)
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
            Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = false;
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
            Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = true;
        }
    }

    /// <summary>
    /// After a package change, picks up the latest server copy of this package by SICODE and
    /// reapplies the sold-out state; it does nothing unless the slot is a package slot.
    /// </summary>
    public void UpdatePackageItem()
    {
        if (conner != ShopCorner.Package_Combine)
            return;

        package = MyUserData.instance.srvShop.thePackageList.Find(p => p.SICODE == package.SICODE);

        if (package.BCI.remaincnt < 1)
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = false;
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
            Util.FindChildRecursive(gameObject, "Button").GetComponent<UIButton>().enabled = true;
        }
    }

    /// <summary>
    /// Picks the progress animation: the idle one while the bar is below full, the full one when
    /// the bar reaches 1, and the idle one again when the card is already maxed. The choice is
    /// stored so OnEnable can replay it.
    /// </summary>
    void SetMaxProgress(bool _isMax)
    {
        anim_name = string.Empty;


        // Reads the value that UpdateDailyCard has just written to the same progress bar.
        if (Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value < 1)
        {
            anim_name = "deck_progress_full_idle";
        }
        else
        {
            anim_name = "deck_progress_full";

            if (_isMax)
            {
                anim_name = "deck_progress_full_idle";
            }
        }

        anim_progress.Play(anim_name, 0, 0f);
    }

    /// <summary>
    /// Sets the slot up as a gold product: the price from price_v1, the amount from itm_v1, and the
    /// name and icon from the stable common-product entry with the same SICODE.
    /// </summary>
    public void SetGold(CommonProductDesc _item)
    {
        conner = _item.corner;
        sicode = _item.SICODE;
        gold = _item;

        GameObject goINFO = Util.FindChildRecursive(gameObject, "Button_Info");
        GameObject goICON = Util.FindChildRecursive(gameObject, "Icon");

        Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = _item.price_v1.ToString("N0");
        Util.FindChildRecursive(goICON, "Label_GoldNum").GetComponent<UILabel>().text = _item.itm_v1.ToString("N0");

        CommonProductDesc stableDesc = ConfigData.theShop_StableProductsDataTable.corner_common.Find(p => p.SICODE == _item.SICODE);
        Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(stableDesc.item_name);
        Util.FindChildRecursive(goICON, "Sprite_Gold").GetComponent<UISprite>().spriteName = stableDesc.icon_name;
    }

    /// <summary>
    /// Sets the slot up as a gem product bought through the store. It sets the currency icon, shows
    /// the localized store price for mktProductId, or an unavailable caption with an error click
    /// handler, and takes the amount, name and icon from the product and the stable table.
    /// </summary>
    public void SetGem(CommonProduct _item)
    {
        conner = _item.corner;
        sicode = _item.SICODE;
        gem = _item;
        mktProductId = _item.mkt_ProductId;

        GameObject goINFO = Util.FindChildRecursive(gameObject, "Button_Info");
        GameObject goICON = Util.FindChildRecursive(gameObject, "Icon");

        if (_item.price.t == RewardType.Reward_FC_Gem)
        {
            Util.FindChildRecursive(goINFO, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
        }

        if (_item.price.t == RewardType.Reward_FC_Gold)
        {
            Util.FindChildRecursive(goINFO, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
        }

        // 아이템에 대한 구매액 설정이다. 인앱을 통해서 있는 결제 정보를 표시하려면 이곳에서 설정을 해주어야 한다. 
        Util.Log(string.Format("_item : {0}", _item.mkt_ProductId));

        string price = SDKManager.Instance.GetLocalizedPrice(_item.mkt_ProductId);

        if (!string.IsNullOrEmpty(price))
        {
            Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = price;            
        }
        else
        {
            Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

            EventDelegate tempED = new EventDelegate(this, "OnClickBuyError");
            transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
            transform.GetChild(0).GetComponent<UIButton>().onClick.Add(tempED);
        }

        // Decides the final label as in SetPackage: when SuccessShopInfo is false, the unavailable
        // caption and error handler are installed even if a price string was found.
        if (SDKManager.SuccessShopInfo)
        {
            Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = price;
        }
        else
        {
            Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = Util.GetCaption("caption_all_302");

            EventDelegate tempED = new EventDelegate(this, "OnClickBuyError");
            transform.GetChild(0).GetComponent<UIButton>().onClick.Clear();
            transform.GetChild(0).GetComponent<UIButton>().onClick.Add(tempED);
        }

        Util.FindChildRecursive(goICON, "Label_Num").GetComponent<UILabel>().text = _item.itm.v1.ToString("N0");

        CommonProductDesc stableDesc = ConfigData.theShop_StableProductsDataTable.corner_common.Find(p => p.SICODE == _item.SICODE);
        Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text = Util.GetCaption(stableDesc.item_name);
        Util.FindChildRecursive(goICON, "Sprite_Gem").GetComponent<UISprite>().spriteName = stableDesc.icon_name;
    }

    /// <summary>
    /// Sets the slot up as a treasure box. It shows the price, then follows the stable box entry's
    /// tcbox_idx to the box table for icon and name. A missing box entry shows "-" for both.
    /// </summary>
    public void SetChest(TreasureBoxDesc _item)
    {
        conner = _item.corner;
        sicode = _item.SICODE;
        chest = _item;



        Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = _item.price_a.ToString("N0");

        TreasureBoxDesc stableBox = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _item.SICODE);
        TCBoxPrimeInfo boxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == stableBox.tcbox_idx);

        if (boxInfo != null)
        {
            Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = boxInfo.icon;
            Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(boxInfo.name);
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Sprite_Chest").GetComponent<UISprite>().spriteName = "-";
            Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = "-";
        }

        // The grade line is a caption template filled with the player's bbid from the rank game
        // summary.
        Util.FindChildRecursive(gameObject, "Label_Grade").GetComponent<UILabel>().text =
            string.Format(Util.GetCaption("lobby_shop_caption036"), MyUserData.instance.srvData.rankGameSummary.bbid);
    }


    /// <summary>
    /// Sets the slot up as a dice product. It shows sold out when the die is already owned, shows
    /// the base-option mini icon next to a fixed skill sprite, and sets the dice icon, name,
    /// currency icon and price.
    /// </summary>
    public void SetDice(CommonProductDesc _item)
    {
        conner = _item.corner;
        sicode = _item.SICODE;
        dice = _item;

        DiceItem dice_item = MyUserData.instance.srvData.diceList.Find(p => p.ID == dice.itm_v1);

        if (dice_item != null)
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(true);
            Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = false;
        }
        else
        {
            Util.FindChildRecursive(gameObject, "Soldout").SetActive(false);
            Util.FindChildRecursive(gameObject, "Dice").GetComponent<UIButton>().enabled = true;
        }
        
        // 스킬 아이-콘 미니비-지
        Transform trSkillIcon = Util.FindChildRecursive(gameObject.transform, "Skill_Icon");
        // The die is found by the product's item id, and its base option then selects the mini
        // icon shown in the first skill icon slot.
        MoveDiceDesc l_dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);
        OptCaptionDesc opt_range = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == l_dice.base_opt);

        
        trSkillIcon.GetChild(0).GetComponent<UISprite>().spriteName = opt_range.opt_icon_mini;
        // The second skill icon always shows the same fixed sprite, whatever the die.
        trSkillIcon.GetChild(1).GetComponent<UISprite>().spriteName = "Icon_Skill_Dice_before";

        MoveDiceDesc mvDice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == dice.itm_v1);

        Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = mvDice.icon;
        Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>().text = Util.GetCaption(mvDice.name);

        // Purchase type
        GameObject goINFO = Util.FindChildRecursive(gameObject, "Button_Info");
        
        // Only gem and gold price types change the currency icon; any other type leaves it
        // unchanged.
        if (dice.price_type == RewardType.Reward_FC_Gem)
        {
            Util.FindChildRecursive(goINFO, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_Cash";
        }

        if (dice.price_type == RewardType.Reward_FC_Gold)
        {
            Util.FindChildRecursive(goINFO, "Sprite_LobbyGold").GetComponent<UISprite>().spriteName = "Icon_LobbyGold";
        }

        Util.FindChildRecursive(goINFO, "Label_Num").GetComponent<UILabel>().text = dice.price_v1.ToString("N0");
    }

    #endregion

    #region buy
    /// <summary>
    /// Click handler bound in Awake; it sends the click to the buy path for the slot's corner, and
    /// any other corner does nothing.
    /// </summary>
    void OnClickBuy()
    {
        switch (conner)
        {
            case ShopCorner.Package_Combine: OnClickBuy_Package(); break;
            case ShopCorner.TreasureBox: OnClickBuy_TreasureBox(); break;
            case ShopCorner.DailyCard: OnClickBuy_DailyCard(); break;
            case ShopCorner.Gem: OnClickBuy_Gem(); break;
            case ShopCorner.Gold: OnClickBuy_Gold(); break;
            case ShopCorner.Dice: OnClickBuy_Dice(); break;
        }
    }

    /// <summary>
    /// Shown instead of buying when the store price could not be loaded; opens the common popup
    /// with error, title and button captions.
    /// </summary>
    void OnClickBuyError()
    {
        PageManager.Instance.OpenPageParam<string>("Popup_Common0", Util.GetCaption("caption_all_283"));

        PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetTitle(Util.GetCaption("caption_all_133"));
        PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"));
    }

    /// <summary>
    /// Store-paid packages first go through the server date check, which then starts the store
    /// purchase. Currency packages open a confirm popup whose result reaches ResultBuy and then
    /// BuyPackage.
    /// </summary>
    void OnClickBuy_Package()
    {
        if (package.payCate == ShopItemPaymentCategory.IAP)
        {
            DeleGenericNoParam PopupOpen = new DeleGenericNoParam(CompleteValideDateChech);

            WebSocketStateLobby.Instance.Request_Shop_CheckDate(conner, sicode, PopupOpen);
        }
        else
            PageManager.Instance.OpenPageParamDele<ShopCorner, int>("Popup_Common0", conner, dele);
    }

    void OnClickBuy_Package_Stable()
    {
    }

    void OnClickBuy_Package_Unstable()
    {
    }

    /// <summary>
    /// Daily cards are bought from the character detail popup, which gets the order index and no
    /// result callback.
    /// </summary>
    void OnClickBuy_DailyCard()
    {
        PageManager.Instance.OpenPageParam<int>("Popup_Character_Detail", dailyOrderID, null);
    }

    /// <summary>
    /// Opens the shop popup for this gold product; its count comes back to ResultBuy, which calls
    /// BuyGold.
    /// </summary>
    void OnClickBuy_Gold()
    {
        PageManager.Instance.OpenPageParamDele<CommonProductDesc, int>("Popup_Shop", gold, dele);
    }

    /// <summary>
    /// Dice open the character detail popup with the product; no result callback is passed, and
    /// ResultBuy has no dice case.
    /// </summary>
    void OnClickBuy_Dice()
    {
        PageManager.Instance.OpenPageParam<CommonProductDesc>("Popup_Character_Detail", dice);
    }

    /// <summary>
    /// Gem purchases always use the store: the server date check runs first, and its callback
    /// starts the store purchase.
    /// </summary>
    void OnClickBuy_Gem()
    {
        Util.Log("OnClickBuy_Gem");
        DeleGenericNoParam PopupOpen = new DeleGenericNoParam(CompleteValideDateChech);

        WebSocketStateLobby.Instance.Request_Shop_CheckDate(conner, sicode, PopupOpen);
    }

    /// <summary>
    /// Called back after the server date check; launches the store purchase for mktProductId, with
    /// CompletePurchase as the next step.
    /// </summary>
    void CompleteValideDateChech()
    {
        Util.Log("CompleteValideDateChech");

        Util.Log(string.Format("mktProductId : {0}", mktProductId));

        SDKManager.purchase(mktProductId, CompletePurchase);
    }

    /// <summary>
    /// After the store purchase, asks the server to prepare the purchase with the corner, SICODE,
    /// price and package type. The price sent is 1, the last value assigned.
    /// </summary>
    void CompletePurchase()
    {
        int price = 300;

        price = 1;

        WebSocketStateLobby.Instance.Request_Purchase_Prepare(conner, sicode, price, pktype, Response_Purchase_Prepare);
    }

    /// <summary>
    /// The sequence must be stored before consuming, because CompleteConsume reports success or
    /// cancel with it.
    /// </summary>
    void Response_Purchase_Prepare(long _sequence)
    {
        sequence = _sequence;

        SDKManager.consume(mktProductId, CompleteConsume);
    }

    /// <summary>
    /// Last step of the store flow. On success, sends the store receipt and signature with the
    /// stored sequence; on failure, cancels that sequence on the server.
    /// </summary>
    void CompleteConsume(InAPPBillingResult _result)
    {
        if (_result.IsSuccess)
        {
            Debug.Log("CompleteConsume!!! *************************");
            Debug.Log("CompleteConsume!!! *************************");
			
			Util.Log("_result.Message > " + _result.Message);

			WebSocketStateLobby.Instance.Request_Purchase_Success(_result.Receipt, sequence, _result.Signature);
        }
        else
        {
            WebSocketStateLobby.Instance.Request_Purchase_Cancel(sequence);
        }
    }    

    /// <summary>
    /// Opens the box popup for this chest; its count comes back to ResultBuy, which calls BuyChest.
    /// </summary>
    void OnClickBuy_TreasureBox()
    {
        PageManager.Instance.OpenPageParamDele<TreasureBoxDesc, int>("Popup_Box", chest, dele);
    }
    #endregion

    #region Result Popup_buy

    /// <summary>
    /// Shared result handler for the buy popups. A count below 1 stops here; otherwise it runs the
    /// corner's buy step, and the daily card and dice corners have none.
    /// </summary>
    void ResultBuy(int _count)
    {

        // Runs for any result in the Gold corner, before the count is checked, and sends the
        // player's nick with a custom analytics event.
        if(conner == ShopCorner.Gold)
        {
            MonoSingleton<FabricManager>.instance.SetAttributes("nick", MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.nick);
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog("Charge_CancelToGold");
        }

        if (_count < 1)
            return;

        switch (conner)
        {
            case ShopCorner.Package_Combine: BuyPackage(); break;
            case ShopCorner.TreasureBox: BuyChest(chest); break;
            case ShopCorner.DailyCard: break;
            case ShopCorner.Gem: BuyGem(gem); break;
            case ShopCorner.Gold: BuyGold(gold); break;
        }
    }
    #endregion

    #region buy
    /// <summary>
    /// Buys the package after confirmation. Store-paid packages go straight to the server; currency
    /// packages first check the balance. When the balance is short, it opens a popup whose result
    /// goes to ResultMoveShop.
    /// </summary>
    void BuyPackage()
    {
        bool buyOK = false;

        if (package.payCate == ShopItemPaymentCategory.IAP)
        {            
            WebSocketStateLobby.Instance.Request_Shop_CommonPackage_Buy(conner, package.SICODE);
            return;
        }

        if (package.payCate == ShopItemPaymentCategory.Assets)
        {
            // A price type that is neither gem nor gold leaves buyOK false, so the short-balance
            // popup opens. Example: 250 gems against a price of 300 gives false.
            if (package.price.t == RewardType.Reward_FC_Gem)
                buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= package.price.a;
            if (package.price.t == RewardType.Reward_FC_Gold)
                buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= package.price.a;

            if (buyOK)
            {
                WebSocketStateLobby.Instance.Request_Shop_CommonPackage_Buy(conner, package.SICODE);
            }
            else
            {
                PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"));
            }
        }
    }

    void BuyStabelPackage()
    {
    }

    void BuyUnStabelPackage()
    {
    }

    /// <summary>
    /// Checks the gem or gold balance against price_v1, then sends a common-product buy with the
    /// flag true, or offers to go to the gem shop when the balance is short.
    /// </summary>
    void BuyGold(CommonProductDesc _item)
    {
        bool buyOK = false;

        if (_item.price_type == RewardType.Reward_FC_Gem)
            buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= _item.price_v1;
        if (_item.price_type == RewardType.Reward_FC_Gold)
            buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= _item.price_v1;

        if (buyOK)
        {
            WebSocketStateLobby.Instance.Request_Shop_CommonProduct_Buy(_item.SICODE, true);
        }
        else
        {
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"));
        }  
    }

    /// <summary>
    /// Same balance check as BuyGold, using price.a and price.t, but the buy request is sent with
    /// the flag false.
    /// </summary>
    void BuyGem(CommonProduct _item)
    {
        bool buyOK = false;

        if (_item.price.t == RewardType.Reward_FC_Gem)
            buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency >= _item.price.a;
        if (_item.price.t == RewardType.Reward_FC_Gold)
            buyOK = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency >= _item.price.a;

        if (buyOK)
        {
            WebSocketStateLobby.Instance.Request_Shop_CommonProduct_Buy(_item.SICODE, false);
        }
        else
        {
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"));
        }
    }

    /// <summary>
    /// Opens the gacha opening popup with the box's open resource, found through the stable entry
    /// and box table, before sending the box buy request; no balance is checked here.
    /// </summary>
    void BuyChest(TreasureBoxDesc _item)
    {
        TreasureBoxDesc stableBox = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Find(p => p.SICODE == _item.SICODE);
        TCBoxPrimeInfo boxInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == stableBox.tcbox_idx);

        PageManager.Instance.OpenPageParam<string>("Popup_Gacha_Open", boxInfo.box_open);
        WebSocketStateLobby.Instance.Request_Shop_TreasureBox_Buy(_item.SICODE);
    }

    /// <summary>
    /// Result of the short-balance popup: a value below 1 keeps the current page. Otherwise it
    /// closes every page and opens the gem shop.
    /// </summary>
    void ResultMoveShop(int _value)
    {
        Debug.Log("ResultMoveShop");
        Debug.Log(_value);

        if (_value < 1)
            return;

        PageManager.Instance.AllClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }

    #endregion
}
