/*
 * Shows reward items as a deck of face-down cards and reveals them one at a time. A SetPageData
 * overload queues the items from a server response or list, plays the "gacha_card_appear_NN"
 * animation for that count and enters the listring state. OnCompleteAnimPage reacts to finished
 * animations by name prefix: after the deal it calls ShowCard, and after a card opens it calls
 * ShowProgressbar. ShowCard dequeues one item and sets it up through SetFC (gold, gem, dice) or
 * SetCard (captain, ship, crew), and a tween then counts from from_count to to_count until
 * OnFinished marks it complete. Taps go to OnClickReward, which moves the current stage forward;
 * an empty queue closes the page, and Close fires any stored callbacks and may open an ad popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using DLL_Common;
using DLL_Common.Enums;
using Battlehub.Utils;
using DLL_DataTables;
using DLL_DataTables.UserAssets;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;


/// <summary>
/// Every field below is shared state for one reveal at a time; ShowCard, SetFC and SetCard
/// overwrite the counters for each dequeued item before the tweens read them.
/// </summary>
public class PageController_Lobby_Popup_Gacha : PageController
{
    /// <summary>
    /// listring while the deal animation plays, open_card while a card flips, skip when a tap cut
    /// that flip short, progress_up while the counter tweens, complete once OnFinished ran (next
    /// tap shows the next card), none when idle or the queue has run out.
    /// </summary>
    public enum GACHA_STATE
    {
        none,
        listring,
        open_card,
        progress_up,
        skip,
        complete
    }

    private Animator anim_list;
    private Animator anim_item;
    /// <summary>
    /// Filled by SetPageData, drained one item per ShowCard call; only Open clears it, so
    /// SetPageData appends to whatever is still queued.
    /// </summary>
    private Queue<ItemCommonDesc> rewardItem = new Queue<ItemCommonDesc>();
    /// <summary>
    /// Total queued when SetPageData ran; ShowCard subtracts the remaining count from it to find
    /// which face-down sprite to hide.
    /// </summary>
    private int itemCount;

    private Transform trCardRoot;
    /// <summary>
    /// Every UISprite under "Card", inactive ones included; Open re-enables them and Close or an
    /// empty queue deactivates them.
    /// </summary>
    private UISprite[] sps;

    private UILabel lbGuide;

    private GameObject goSpineImg;
    public GACHA_STATE state;

    /// <summary>
    /// from_count is where the counter starts, get_count the amount gained, to_count where it ends.
    /// max_count -1 means no cap (label "max", bar full) and 0 means an empty bar.
    /// </summary>
    private long from_count;
    private long get_count;
    private long to_count;
    private long max_count = 100;

    /// <summary>
    /// trans_gold is the gold given for cards beyond the cap, and trans_count is how many cards
    /// were converted; both come from SetCard.
    /// </summary>
    private long trans_gold;
    private long trans_count;

    /// <summary>
    /// Last whole number written to the labels, so per-frame tween callbacks only redraw and play
    /// sound when the integer changes; the progress tween and the gold tween both use it.
    /// </summary>
    private long cur_count;
    /// <summary>
    /// Counter tween built in ShowProgressbar; a tap in progress_up completes it at once.
    /// </summary>
    private Tweener tw;

    private string animCardName = string.Empty;
    private UIProgressBar progress;
    private UILabel lbCardCount;

    private UILabel lbFCCount;

    private UILabel lbFCCountMax;

    /// <summary>
    /// Gold conversion tween, created paused in SetCard and played only when the "gacha_card_max"
    /// animation ends; null when nothing was converted.
    /// </summary>
    private Tweener tw_trans;

    /// <summary>
    /// The three callbacks below are set through SetPageDele and fired once in Close, then cleared
    /// so a later Close does not fire them again.
    /// </summary>
    private DeleGenericOneParam<GamePointBonusChestType> dele_gp_box;
    private GamePointBonusChestType gp_type;

    private DeleGenericOneParam<int> dele_free_box;

    private DeleGenericNoParam dele_tuto;

    /// <summary>
    /// Counter tween length in seconds: 1 for currency, and for cards get_count / max_count clamped
    /// to 0.1..1.
    /// </summary>
    public float during = 1f;

    /// <summary>
    /// Set only by the bonus chest responses; when true, Close opens the ad popup for ad_type.
    /// </summary>
    private bool can_ad;
    public ViewAdType ad_type;

    /// <summary>
    /// Name of the deal animation; OnClickReward jumps it to its end and ignores taps while it is
    /// empty or still the idle clip.
    /// </summary>
    private string anim_name = string.Empty;

    /// <summary>
    /// Set by SetGrade for grade 4 and cleared in SetCard; while set, taps cannot skip the flip or
    /// the counter.
    /// </summary>
    private bool holdSkip;

    /// <summary>
    /// The two dice views under "Dice_Dummy", given the same visuals by SetCardDice.
    /// </summary>
    DiceController_Lobby dice1;
    DiceController_Lobby dice2;

    #region Override
    /// <summary>
    /// Caches child objects by their names in the page hierarchy, so renaming a child in the prefab
    /// breaks the lookup here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // NGUI's EventDelegate binds by method name, so renaming OnClickReward silently
        // disconnects the tap area.
        EventDelegate ed = new EventDelegate(this, "OnClickReward");
        GameObject reward = Util.FindChildRecursive(this.gameObject, "Sprite_touch");
        reward.GetComponent<UIButton>().onClick.Add(ed);

        progress = Util.FindChildRecursive(this.gameObject, "Progress Bar").GetComponent<UIProgressBar>();
        // The count label is expected to be the first child of the progress bar.
        lbCardCount = progress.transform.GetChild(0).GetComponent<UILabel>();

        anim_list = Util.FindChildRecursive(this.gameObject, "Container_bottom").GetComponent<Animator>();
        anim_item = Util.FindChildRecursive(this.gameObject, "Container_middle").GetComponent<Animator>();

        lbFCCount = Util.FindChildRecursive(this.gameObject, "Label_Num_FC").GetComponent<UILabel>();
        lbFCCountMax = Util.FindChildRecursive(this.gameObject, "Label_Num_FC_Max").GetComponent<UILabel>();

        trCardRoot = Util.FindChildRecursive(this.gameObject, "Card").transform;
        sps = trCardRoot.GetComponentsInChildren<UISprite>(true);

        lbGuide = Util.FindChildRecursive(this.gameObject, "Label_guide").GetComponent<UILabel>();

        state = GACHA_STATE.none;
        can_ad = false;

        var parent = Util.FindChildRecursive(this.gameObject, "Container_middle_item").transform;
        var dice = Util.FindChildRecursive(parent, "Dice_Dummy").gameObject;
        // Dice_Dummy must have at least two children, each carrying a DiceController_Lobby.
        dice1 = dice.transform.GetChild(0).GetComponent<DiceController_Lobby>();
        dice2 = dice.transform.GetChild(1).GetComponent<DiceController_Lobby>();
    }

    /// <summary>
    /// Resets the page to its pre-deal look each time it opens: face-down sprites visible, queue
    /// empty, both animators on their idle clips.
    /// </summary>
    protected override void Open(int _pageCount)
    {
        this.PageCount = _pageCount;

        state = GACHA_STATE.none;
        can_ad = false;

        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].enabled = true;
        }

        rewardItem.Clear();

        // Keeps the idle name so OnClickReward ignores taps until a SetPageData overload sets a
        // real deal animation.
        anim_name = "gacha_card_appear_idle";

        // Arguments (name, layer 0, normalized time 0) start the clip from its first frame.
        anim_list.Play(anim_name, 0, 0);
        anim_item.Play("gacha_card_open_idle", 0, 0);
    }

    /// <summary>
    /// Callbacks are fired after the animators are reset, and each is nulled right after its call
    /// so it runs only once per assignment.
    /// </summary>
    public override void Close()
    {
        base.Close();

        anim_list.Play("gacha_card_appear_idle", 0, 0);
        anim_item.Play("gacha_card_open_idle", 0, 0);

        if (dele_gp_box != null)
        {
            dele_gp_box(this.gp_type);
            dele_gp_box = null;
        }

        if (dele_free_box != null)
        {
            // The free box callback always receives 0 from here.
            dele_free_box(0);
            dele_free_box = null;
        }

        if (dele_tuto != null)
        {
            dele_tuto();
            dele_tuto = null;
        }

        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].gameObject.SetActive(false);
        }
        lbGuide.gameObject.SetActive(false);

        // Unloads the last captain Spine object created by SetCardCaptain.
        if (goSpineImg != null)
            ObjectLoader.Instance.Unload(goSpineImg);

        // Picks the LobbyManager handler matching ad_type; for any other ad type the handler stays
        // null but the popup still opens.
        if (can_ad)
        {
            DeleGenericOneParam<bool> dele = null;
            if (ad_type == ViewAdType.OpenChestCombo)
                dele = LobbyManager.Instance.OnClickADYesNo_OpenChestCombo;

            if (ad_type == ViewAdType.OpenChestKo)
                dele = LobbyManager.Instance.OnClickADYesNo_OpenChestKo;

            if (ad_type == ViewAdType.OpenChestBoss)
                dele = LobbyManager.Instance.OnClickADYesNo_OpenChestBoss;

            PageManager.Instance.OpenPageParamDele("Popup_Show_AD", ad_type, dele);
        }
    }
    #endregion

    #region Set Page Data
    /// <summary>
    /// Accepts a string result but does nothing with it.
    /// </summary>
    private void SetPageData(string _result)
    {

    }

    /// <summary>
    /// The overloads below share one flow: enqueue every received item, record the total, build the
    /// deal animation name and enter listring. Example: 5 items give "gacha_card_appear_05", since
    /// {0:00} pads to two digits.
    /// </summary>
    private void SetPageData(Response_Shop_TreasureBox_Buy _res)
    {
        for (int i = 0 ; i < _res.updateinfo.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.updateinfo.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = this.rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        // The deal clip for the count must exist in the animator, and its end is what triggers the
        // first ShowCard.
        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow, reading the items from assetsUpdates.
    /// </summary>
    private void SetPageData(Response_Complete_LB_Tutorial _res)
    {
        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow for a plain list of items, used when the rewards do not come from one of the
    /// response types.
    /// </summary>
    private void SetPageData(List<ItemCommonDesc> _res)
    {
        for (int i = 0 ; i < _res.Count ; ++i)
        {
            ItemCommonDesc data = _res[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow for items taken from the mailbox.
    /// </summary>
    private void SetPageData(Response_MailBox_TakeItems _res)
    {
        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = this.rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow, reading updateinfo.
    /// </summary>
    private void SetPageData(Response_Adventure_TakeReward _res)
    {
        for (int i = 0 ; i < _res.updateinfo.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.updateinfo.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        this.anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow, reading updateinfo.
    /// </summary>
    private void SetPageData(Response_RoadMap_TakeReward _res)
    {
        for (int i = 0 ; i < _res.updateinfo.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.updateinfo.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = this.rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same flow for items granted after watching an ad.
    /// </summary>
    private void SetPageData(Response_ViewAd_Take _res)
    {
        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = this.rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Besides queueing, records which bonus chest was opened so Close can pass gp_type to its
    /// callback and offer the matching ad. If chidx matches none of the three types, gp_type and
    /// ad_type keep their previous values.
    /// </summary>
    private void SetPageData(Response_BonusChests_OpenGamePoint _res)
    {
        can_ad = _res.canViewAd;

        if (_res.chidx == (int)GamePointBonusChestType.KO)
        {
            gp_type = GamePointBonusChestType.KO;
            ad_type = ViewAdType.OpenChestKo;
        }
            
        if (_res.chidx == (int)GamePointBonusChestType.SlayerBoss)
        {
            gp_type = GamePointBonusChestType.SlayerBoss;
            ad_type = ViewAdType.OpenChestBoss;
        }

        if (_res.chidx == (int)GamePointBonusChestType.Combo)
        {
            gp_type = GamePointBonusChestType.Combo;
            ad_type = ViewAdType.OpenChestCombo;
        }

        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Same chest mapping and ad flag as the game point overload, for chests opened with gems.
    /// </summary>
    private void SetPageData(Response_BonusChests_OpenByGem _res)
    {
        can_ad = _res.canViewAd;

        if (_res.chidx == (int)GamePointBonusChestType.KO)
        {
            gp_type = GamePointBonusChestType.KO;
            ad_type = ViewAdType.OpenChestKo;
        }

        if (_res.chidx == (int)GamePointBonusChestType.SlayerBoss)
        {
            gp_type = GamePointBonusChestType.SlayerBoss;
            ad_type = ViewAdType.OpenChestBoss;
        }

        if (_res.chidx == (int)GamePointBonusChestType.Combo)
        {
            gp_type = GamePointBonusChestType.Combo;
            ad_type = ViewAdType.OpenChestCombo;
        }

        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Free chests set no ad flag, so can_ad stays false from Open.
    /// </summary>
    private void SetPageData(Response_BonusChests_OpenFree _res)
    {
        for (int i = 0 ; i < _res.assetsUpdates.rcvinfos.Count ; ++i)
        {
            ItemCommonDesc data = _res.assetsUpdates.rcvinfos[i];
            this.rewardItem.Enqueue(data);
        }

        itemCount = this.rewardItem.Count;

        anim_name = string.Format("gacha_card_appear_{0:00}", itemCount);

        anim_list.Play(anim_name, 0, 0);

        state = GACHA_STATE.listring;
    }

    /// <summary>
    /// Stored callback is invoked with gp_type in Close.
    /// </summary>
    private void SetPageDele(DeleGenericOneParam<GamePointBonusChestType> _dele)
    {
        dele_gp_box = _dele;
    }

    /// <summary>
    /// Stored callback is invoked with 0 in Close.
    /// </summary>
    private void SetPageDele(DeleGenericOneParam<int> _dele)
    {
        dele_free_box = _dele;
    }

    /// <summary>
    /// Stored callback is invoked with no argument in Close.
    /// </summary>
    private void SetPageDele(DeleGenericNoParam _dele)
    {
        dele_tuto = _dele;
    }
    #endregion

    public override void PageRefresh(string _name)
    {

    }

    /// <summary>
    /// Waits one frame, then routes a finished animation by name prefix: the deal ends with the
    /// first card shown, a card flip ends with the counter starting, and the max clip ends with the
    /// paused gold tween playing.
    /// </summary>
    IEnumerator OnCompleteAnimPage(string _name)
    {
        yield return null;

        if (_name.StartsWith("gacha_card_appear_"))
        {
            // Passing true hides the face-down sprite matching the card being revealed.
            ShowCard(true);
        }

        if (_name.StartsWith("gacha_card_open_"))
        {
            this.ShowProgressbar();
        }

        // The prefix also matches "gacha_card_max_idle"; tw_trans is null unless SetCard found
        // gold to convert.
        if (_name.StartsWith("gacha_card_max"))
        {
            if (tw_trans != null)
                tw_trans.Play();
        }
    }

    /// <summary>
    /// A tap advances whichever stage is running; taps in the none and skip states do nothing.
    /// </summary>
    private void OnClickReward()
    {
        if (this.state == GACHA_STATE.listring)
        {
            if (string.IsNullOrEmpty(anim_name))
                return;

            if (anim_name.Equals("gacha_card_appear_idle"))
                return;

            SoundManager.Instance.SFXClear();
            // Normalized time 1 jumps the deal clip to its last frame, so its end fires and the
            // first card opens at once.
            anim_list.Play(anim_name, 0, 1f);
        }

        else if (this.state == GACHA_STATE.open_card)
        {
            if (this.holdSkip)
                return;

            SoundManager.Instance.SFXClear();
            // Marking skip before jumping the flip to its end makes ShowProgressbar complete the
            // counter tween immediately.
            this.state = GACHA_STATE.skip;
            anim_item.Play(this.animCardName, 0, 1f);
        }

        else if (this.state == GACHA_STATE.progress_up)
        {
            if (this.holdSkip)
                return;

            SoundManager.Instance.SFXClear();
            // Completing the tween runs OnFinished, which sets the labels to the final count and
            // moves to complete.
            tw.Complete();
        }

        else if (this.state == GACHA_STATE.complete)
        {
            SoundManager.Instance.SFXClear();
            ShowCard(true);
        }
    }

    /// <summary>
    /// Reveals the next queued item or, when none is left, closes the page. The captain Spine
    /// objects from the previous card are unloaded first.
    /// </summary>
    private void ShowCard(bool isSet = false)
    {
        // Layer 2 holds the bonus icon; the idle clip hides it again.
        this.anim_item.Play("gacha_card_max_idle", 2, 0); //보너스 아이콘 끄고

        Transform trCard = this.anim_item.transform.GetChild(0);
        Transform trCaptain = Util.FindChildRecursive(trCard, "Captain_Dummy").transform;
        for (int i = 0 ; i < trCaptain.childCount ; ++i)
        {
            for (int j = 0 ; j < trCaptain.GetChild(i).childCount ; ++j)
            {
                ObjectLoader.Instance.Unload(trCaptain.GetChild(i).GetChild(j).gameObject);
            }
        }

        if (this.rewardItem.Count > 0)
        {
            state = GACHA_STATE.open_card;

            if (isSet)
            {
                // Index of the face-down sprite to hide, taken before the dequeue. Example: 3
                // items, first call 3 - 3 = 0, next call after one dequeue 3 - 2 = 1.
                int count = itemCount - rewardItem.Count;
                trCardRoot.GetChild(count).GetComponent<UISprite>().enabled = false;
            }

            // Default flip clip, kept for a reward type the switch does not handle.
            animCardName = "gacha_card_open_00";

            ItemCommonDesc data = rewardItem.Dequeue();

            from_count = 0;
            // Every item starts from the card count for its v1; SetFC replaces to_count for gold
            // and gem, while moving dice keep this value.
            to_count = Util.GetCardCurCount_ID(data.v1);

            switch ((RewardType)data.type)
            {
                case RewardType.Reward_FC_Gold:
                    SetFC(data);
                    break;
                case RewardType.Reward_FC_Gem:
                    SetFC(data);
                    break;
                case RewardType.Reward_ITM_CaptainCard:
                    SetCard(data);
                    break;
                case RewardType.Reward_ITM_ShipCard:
                    SetCard(data);
                    break;
                case RewardType.Reward_ITM_CrewCard:
                    SetCard(data);
                    break;
                case RewardType.Reward_ITM_MovingDice:
                    SetFC(data);
                    break;
            }

            // The flip clip chosen by SetFC or SetCard is started here, and its end calls
            // ShowProgressbar.
            this.anim_item.Play(animCardName, 0, 0);
        }
        else
        {
            state = GACHA_STATE.none;
            // Children 0 and 3 of the item animator are hidden once all items have been shown.
            this.anim_item.transform.GetChild(0).gameObject.SetActive(false);
            this.anim_item.transform.GetChild(3).gameObject.SetActive(false);

            for (int i = 0 ; i < sps.Length ; ++i)
            {
                sps[i].gameObject.SetActive(false);
            }

            // Closing by the object's own name runs Close and the callbacks there.
            PageManager.Instance.ClosePage(this.gameObject.name);
        }
    }

    /// <summary>
    /// Sets up the non-card panel for gold, gem or moving dice: hides every item visual, shows the
    /// one for the type and fills the labels.
    /// </summary>
    private void SetFC(ItemCommonDesc _item)
    {
        animCardName = "gacha_card_open_04";

        Transform trItem = Util.FindChildRecursive(this.gameObject, "Container_middle_item").transform;
        Util.FindChildRecursive(trItem, "Sprite_Item_Gold").gameObject.SetActive(false);
        Util.FindChildRecursive(trItem, "Sprite_Item_Gem").gameObject.SetActive(false);
        Util.FindChildRecursive(trItem, "Dice_Dummy").gameObject.SetActive(false);

        Transform tr_res = Util.FindChildRecursive(trItem, "Item");
        tr_res.GetChild(0).gameObject.SetActive(false);
        tr_res.GetChild(1).gameObject.SetActive(false);

        string str_key = string.Empty;
        string str_name = string.Empty;
        switch ((RewardType)_item.type)
        {
            case RewardType.Reward_FC_Gold:
                tr_res.GetChild(1).gameObject.SetActive(true);
                str_name = Util.GetCaption("commom_Gold");
                str_key = "Sprite_Item_Gold";
                // The stored balance is treated as the post-reward total; from_count subtracts the
                // gain below.
                to_count = MyUserData.instance.srvData.fcPack.GOLD.Currency;
                break;
            case RewardType.Reward_FC_Gem:
                tr_res.GetChild(0).gameObject.SetActive(true);
                str_name = Util.GetCaption("commom_Gem");
                str_key = "Sprite_Item_Gem";
                to_count = MyUserData.instance.srvData.fcPack.GEM.Currency;
                break;
            case RewardType.Reward_ITM_MovingDice:
                str_key = "Dice_Dummy";
                // SetCardDice loads the dice visuals; no balance applies, so to_count is left as
                // ShowCard set it.
                SetCardDice(_item.v1);
                break;
        }
        Util.FindChildRecursive(trItem, str_key).gameObject.SetActive(true);

        // Example: gold balance 1,500 after receiving 200 gives a counter running from 1,300 to
        // 1,500.
        from_count = to_count - _item.v1;        
        // No cap, so the bar reads full and the count label shows "max".
        max_count = -1;
        get_count = (int)_item.v1;
        trans_gold = 0;
        during = 1f;

        if (_item.type == (int)RewardType.Reward_ITM_MovingDice)
        {
            var dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _item.v1);
            Util.FindChildRecursive(trItem, "Label_Item_Num").GetComponent<UILabel>().text = string.Empty;
            Util.FindChildRecursive(trItem, "Label_Item_Num01").GetComponent<UILabel>().text = string.Empty;
            // Dice show no amount, so the name label is moved to the center instead of sitting
            // below the amount.
            Util.FindChildRecursive(trItem, "Label_Item_Name").transform.localPosition = new Vector3(0, 0, 0);
            Util.FindChildRecursive(trItem, "Label_Item_Name").GetComponent<UILabel>().text = Util.GetCaption(dice.name);
            Util.FindChildRecursive(trItem, "Label_Item_Name01").GetComponent<UILabel>().text = Util.GetCaption(dice.name);
            this.lbFCCount.enabled = false;
        }
        else
        {
            Util.FindChildRecursive(trItem, "Label_Item_Num").GetComponent<UILabel>().text = "x" + _item.v1.ToString();
            Util.FindChildRecursive(trItem, "Label_Item_Num01").GetComponent<UILabel>().text = "x" + _item.v1.ToString();            
            // With an amount shown, the name sits 256 units lower, below the "x" amount labels.
            Util.FindChildRecursive(trItem, "Label_Item_Name").transform.localPosition = new Vector3(0, -256, 0);            
            Util.FindChildRecursive(trItem, "Label_Item_Name").GetComponent<UILabel>().text = str_name;
            Util.FindChildRecursive(trItem, "Label_Item_Name01").GetComponent<UILabel>().text = str_name;
            this.lbFCCount.enabled = true;
            // "N0" adds group separators and no decimals, for example 1,300.
            this.lbFCCount.text = this.from_count.ToString("N0");
        }
    }

    /// <summary>
    /// Sets up a card reveal: works out the counter range and bar fill, fills the card labels,
    /// loads the picture for the card kind and prepares the gold conversion shown when cards went
    /// over the cap.
    /// </summary>
    private void SetCard(ItemCommonDesc _item)
    {
        animCardName = Util.GetCardOpenAnimName_ID(_item.v1);

        to_count = Util.GetCardCurCount_ID(_item.v1);
        trans_count = Util.GetCardCount_TransCoin(_item.v1, _item.GoldTrans);
        get_count = _item.v2;

        // Start of the counter. Example: 12 cards now, 5 received, none converted gives 7 to 12;
        // with 20 now at a cap of 20, 5 received and 3 converted it gives 18 to 20.
        from_count = to_count - get_count + trans_count;

        max_count = Util.GetCardMaxCount_ID(_item.v1);
        trans_gold = _item.GoldTrans;

        // Float division by zero gives infinity or NaN rather than throwing, and the checks below
        // replace the value for max_count 0 and -1.
        progress.value = (float)from_count / (float)max_count;

        if (max_count == 0)
            progress.value = 0f;

        if (max_count == -1)
            progress.value = 1f;

        // Layer 1 holds the bar state; a full bar starts on the full idle clip.
        if (progress.value < 1f)
            anim_item.Play("gacha_progress_idle", 1, 0f);
        else
            anim_item.Play("gacha_progress_full_idle", 1, 0f);

        if (max_count < 0)
        {
            lbCardCount.text = "max";
            // With no cap, the tween length is scaled against 100 cards.
            during = ((float)get_count / (float)100);
        }
        else
        {
            lbCardCount.text = from_count.ToString("0") + "/" + max_count.ToString();
            // Example: 5 received against a cap of 20 gives 0.25 seconds; 1 against 50 gives 0.02,
            // raised to 0.1 by the clamp below.
            during = (float)get_count / (float)max_count;
        }

        if (during > 1f)
            during = 1f;

        if (during < 0.1f)
            during = 0.1f;

        Transform trCardRoot = anim_item.transform.GetChild(0);
        Util.FindChildRecursive(trCardRoot, "Label_character_Name").GetComponent<UILabel>().text = Util.GetCardName_ID(_item.v1);
        Util.FindChildRecursive(trCardRoot, "Label_character_Name01").GetComponent<UILabel>().text = Util.GetCardName_ID(_item.v1);
        Util.FindChildRecursive(trCardRoot, "Label_Level7").GetComponent<UILabel>().text = "Lv " + Util.GetCardLevel_ID(_item.v1);
        Util.FindChildRecursive(trCardRoot, "Label_character_Num").GetComponent<UILabel>().text = "x" + _item.v2.ToString();
        Util.FindChildRecursive(trCardRoot, "Label_character_Num01").GetComponent<UILabel>().text = "x" + _item.v2.ToString();

        // Cleared before SetGrade so only a grade 4 card blocks skipping.
        this.holdSkip = false;

        switch ((RewardType)_item.type)
        {
            case RewardType.Reward_ITM_CaptainCard:
                SetCardCaptain(_item.v1);
                break;
            case RewardType.Reward_ITM_ShipCard:
                SetCardShip(_item.v1);
                break;
            case RewardType.Reward_ITM_CrewCard:
                SetCardCrew(_item.v1);
                break;
        }

        // Cleared so OnCompleteAnimPage does not replay the tween from an earlier card.
        this.tw_trans = null;

        // Transform(골드) FC 변환
        if (trans_gold > 0)
        {
            Util.FindChildRecursive(this.gameObject, "Label_CardMax").GetComponent<UILabel>().text = string.Format(Util.GetCaption("caption_all_241"), trans_count, trans_gold.ToString("N0"));  // 카드가 이미 최대치라서 %s(으)로 변환되었습니다.
            // The counter shows gold before the conversion and runs up to the current balance over
            // 0.5 seconds.
            long before = MyUserData.instance.srvData.fcPack.GOLD.Currency - trans_gold;
            long after = MyUserData.instance.srvData.fcPack.GOLD.Currency;
            lbFCCountMax.text = before.ToString("N0");
            tw_trans = DOVirtual.Float(before, after, 0.5f, OnUpdateTransGold).SetEase(Ease.Linear).OnComplete(OnFinished_TransGold);
            // Paused until the "gacha_card_max" clip, started in OnFinished, ends.
            tw_trans.Pause();
        }
    }

    /// <summary>
    /// Shows a captain card as a live Spine object instead of a texture. If the object cannot be
    /// created, the method returns before SetGrade, so frame and sound are not updated.
    /// </summary>
    private void SetCardCaptain(int _id)
    {        
        Transform trCardRoot = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(trCardRoot, "Texture_Character").gameObject.SetActive(false);
        Util.FindChildRecursive(trCardRoot, "Texture_Ship").gameObject.SetActive(false);

        Transform trDummy = Util.FindChildRecursive(trCardRoot, "Captain_Dummy").transform;
        trDummy.gameObject.SetActive(true);
        // Unloads the children of the dummy's first child.
        for (int i = 0 ; i < trDummy.childCount ; ++i)
        {
            for (int j = 0 ; j < trDummy.GetChild(0).childCount ; ++j)
            {
                ObjectLoader.Instance.Unload(trDummy.GetChild(0).GetChild(j).gameObject);
            }
        }

        string path = "UI/Ingame/Unit/Captain/Spine/Captain_" + _id;
        goSpineImg = ObjectLoader.Instance.MakeGO(path);
        if (goSpineImg == null)
            return;

        AnimController captain = goSpineImg.GetComponent<AnimController>();
        // Places the Spine renderer in this page's sorting band. Example: basePer 100, PageCount 3
        // and sortOrder 7 give baseCount + 307.
        int order = this.baseCount + this.PageCount * this.basePer + captain.sortOrder % this.basePer;
        captain.InitAnim("idle", true, order);

        //Unload 환경에선 UNit.cs로 만들지 않고 애니메이션만 초기화합니다.
        Transform trMake = Util.FindChildRecursive(trDummy, _id.ToString());
        // A child named after the id, if present, gives that captain its own anchor; otherwise it
        // hangs from the dummy itself.
        if (trMake == null)
            Util.AttachTransform(goSpineImg, trDummy);
        else
            Util.AttachTransform(goSpineImg, trMake);

        SetGrade(_id);
    }

    /// <summary>
    /// Shows a ship card from its portrait texture, named "ship_" + id + "_portrait", in the
    /// "portrait" bundle.
    /// </summary>
    private void SetCardShip(int _id)
    {
        Transform trCardRoot = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(trCardRoot, "Captain_Dummy").gameObject.SetActive(false);
        Util.FindChildRecursive(trCardRoot, "Texture_Character").gameObject.SetActive(false);

        Transform trTexture = Util.FindChildRecursive(trCardRoot, "Texture_Ship");
        trTexture.gameObject.SetActive(true);
        trTexture.GetComponent<UITexture>().mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + _id + "_portrait") as Texture;

        SetGrade(_id);
    }

    /// <summary>
    /// Shows a crew card; the portrait name comes from the crew table, and an id missing there
    /// leaves the texture empty.
    /// </summary>
    private void SetCardCrew(int _id)
    {
        Transform trCardRoot = anim_item.transform.GetChild(0);

        Util.FindChildRecursive(trCardRoot, "Captain_Dummy").gameObject.SetActive(false);
        Util.FindChildRecursive(trCardRoot, "Texture_Ship").gameObject.SetActive(false);

        Transform trTexture = Util.FindChildRecursive(trCardRoot, "Texture_Character");
        trTexture.gameObject.SetActive(true);

        CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _id);

        if (card == null)
            trTexture.GetComponent<UITexture>().mainTexture = null;
        else
            trTexture.GetComponent<UITexture>().mainTexture = ObjectLoader.Instance.Load("portrait", card.portrait) as Texture;

        SetGrade(_id);
    }

    /// <summary>
    /// Shows the dice panel; an id missing from the dice table leaves both dice with their previous
    /// visuals.
    /// </summary>
    private void SetCardDice(int _id)
    {
        var parent = Util.FindChildRecursive(this.gameObject, "Container_middle_item").transform;
        Util.FindChildRecursive(parent, "Dice_Dummy").gameObject.SetActive(true);

        var dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _id);

        if (dice != null)
        {
            this.dice1.SetDice(dice.dice_mesh, dice.dice_material, dice.dice_texture, dice.dice_tail, false);
            this.dice2.SetDice(dice.dice_mesh, dice.dice_material, dice.dice_texture, dice.dice_tail, false);
        }
    }

    /// <summary>
    /// Shows one of six grade frames under "Sprite_GradeBg_Char" and plays the matching sound; any
    /// grade outside 1..6 falls back to the first frame.
    /// </summary>
    private void SetGrade(int _id)
    {
        Transform trCardRoot = anim_item.transform.GetChild(0);

        Transform tr_froms = Util.FindChildRecursive(trCardRoot, "Sprite_GradeBg_Char");
        tr_froms.GetChild(0).gameObject.SetActive(false);
        tr_froms.GetChild(1).gameObject.SetActive(false);
        tr_froms.GetChild(2).gameObject.SetActive(false);
        tr_froms.GetChild(3).gameObject.SetActive(false);
        tr_froms.GetChild(4).gameObject.SetActive(false);
        tr_froms.GetChild(5).gameObject.SetActive(false);

        switch (Util.GetCardGrade_ID(_id))
        {
            case 1: //STAR GRADE_C
                tr_froms.GetChild(0).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            case 2: //STAR GRADE_B
                tr_froms.GetChild(1).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_65");
                break;
            case 3: //STAR GRADE_A
                tr_froms.GetChild(2).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_66");
                break;
            case 4: //STAR GRADE_S
                tr_froms.GetChild(3).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_67");
                // A grade 4 card sets holdSkip, so taps cannot cut its flip or counter short.
                holdSkip = true;
                break;
            case 5: //STAR GRADE_SP
                tr_froms.GetChild(4).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            case 6: //STAR GRADE_SP wave
                tr_froms.GetChild(5).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
            default:
                tr_froms.GetChild(0).gameObject.SetActive(true);
                SoundManager.Instance.PlayEffect_ID("EF_64");
                break;
        }
    }

    /// <summary>
    /// Starts the counter tween for the shown item. The skip flag is read before state is
    /// overwritten, because a skipped flip finishes the tween at once.
    /// </summary>
    private void ShowProgressbar()
    {
        bool skip = false;

        if (state == GACHA_STATE.skip)
            skip = true;

        state = GACHA_STATE.progress_up;

        long from = from_count;
        long to = to_count;

        cur_count = from_count;

        // Small gains tick a sound per whole step; example: 3 cards give 3 ticks. Larger gains
        // play one sound lasting the tween instead.
        if (get_count < 10)
        {
            tw = DOVirtual.Float(from, to, during, OnUpdateProgressbar_Sound).SetEase(Ease.Linear);
        }
        else
        {
            tw = DOVirtual.Float(from, to, during, OnUpdateProgressbar_NoSound).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect_ID("EF_90", during);
        }

        tw.OnComplete(OnFinished);

        if (skip)
        {
            // DOTween runs the OnComplete callback during Complete, so OnFinished runs before this
            // method returns.
            tw.Complete();
        }
    }
    
    /// <summary>
    /// Redraws and ticks only when the integer part changes; the full bar clip starts at the first
    /// value at or over the cap, unless it is already playing. With max_count -1 that is the first
    /// changed value.
    /// </summary>
    private void OnUpdateProgressbar_Sound(float _value)
    {
        long val = (long)_value;

        if (cur_count != val)
        {
            cur_count = val;

            if (cur_count >= max_count)
            {
                if(!this.anim_item.GetCurrentAnimatorStateInfo(1).IsName("gacha_progress_full"))
                    this.anim_item.Play("gacha_progress_full", 1, 0);
            }

            SoundManager.Instance.PlayEffect_ID("EF_90");
            OnUpdate_CountLabel();
        }

        OnUpdateProgressbar(_value);
    }

    /// <summary>
    /// Uses an exact match, so the full clip plays only when the count lands on max_count.
    /// </summary>
    private void OnUpdateProgressbar_NoSound(float _value)
    {
        long val = (long)_value;

        if (cur_count != val)
        {
            cur_count = val;

            if (cur_count == max_count)
            {
                this.anim_item.Play("gacha_progress_full", 1, 0);
            }

            OnUpdate_CountLabel();
        }

        OnUpdateProgressbar(_value);
    }

    /// <summary>
    /// Writes both labels; the currency label is the one SetFC shows, and it is disabled for dice.
    /// </summary>
    private void OnUpdate_CountLabel()
    {
        if (max_count < 0)
        {
            lbCardCount.text = "max";
        }
        else
        {
            lbCardCount.text = cur_count.ToString() + "/" + max_count.ToString();
        }
        lbFCCount.text = cur_count.ToString("N0");
    }

    /// <summary>
    /// Starts from 0, then fills by value over cap, stays empty for cap 0 and fills fully when
    /// there is no cap.
    /// </summary>
    private void OnUpdateProgressbar(float _value)
    {
        progress.value = 0;

        if (max_count > 0)
            progress.value = _value / (float)max_count;

        if (max_count == 0)
            progress.value = 0f;

        if (max_count < 0)
            progress.value = 1f;
    }

    /// <summary>
    /// Sets the labels to the exact final count, since the last tween frame may have truncated
    /// below it.
    /// </summary>
    private void OnFinished()
    {
        cur_count = to_count;
        OnUpdate_CountLabel();

        // Layer 2 shows the conversion clip only when gold was given, and the end of that clip
        // plays tw_trans.
        if (trans_gold > 0)
            this.anim_item.Play("gacha_card_max", 2, 0);
        else
            this.anim_item.Play("gacha_card_max_idle", 2, 0); //보너스 아이콘 끄고
        state = GACHA_STATE.complete;
    }

    /// <summary>
    /// Reuses cur_count, which the finished progress tween no longer needs.
    /// </summary>
    private void OnUpdateTransGold(float _value)
    {
        long val = (long)_value;

        if (cur_count != val)
        {
            cur_count = val;
            OnUpdate_CountMaxLabel();
        }
    }

    private void OnUpdate_CountMaxLabel()
    {
        lbFCCountMax.text = cur_count.ToString("N0");
    }

    /// <summary>
    /// Ends on the live gold balance, so the label matches the stored currency.
    /// </summary>
    private void OnFinished_TransGold()
    {
        cur_count = MyUserData.instance.srvData.fcPack.GOLD.Currency;
        OnUpdate_CountMaxLabel();
    }

}
