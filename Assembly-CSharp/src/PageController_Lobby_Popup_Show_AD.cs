/*
 * Offers the player an ad in exchange for a bonus and reports the choice. SetPageData picks a
 * title, one of three bonus panels, a count text and a description from the ad type and the
 * view-ad table. SetPageDele stores the callback that the yes and no buttons call with true or
 * false before closing the page. Open shows the yellow button and hides the disabled one.
 * SetButtonAD can swap them afterwards, and pressing the disabled button counts as a no.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.UserAssets;
using DLL_DataTables;

public class PageController_Lobby_Popup_Show_AD : PageController
{
	private DeleGenericOneParam<bool>	deleAD;
	private GameObject 					goBonusList;
	private UILabel 					lbCount;
    private UILabel                     lbTitle;
    private UILabel                     lbTitleSub;

    protected override void Awake()
    {
        base.Awake();

        EventDelegate eventADYes = new EventDelegate(this, "OnClickAD_OK");
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(eventADYes);

        EventDelegate eventADNo = new EventDelegate(this, "OnClickAD_NO");
        Util.FindChildRecursive(gameObject, "Button_close").GetComponent<UIButton>().onClick.Add(eventADNo);
        Util.FindChildRecursive(gameObject, "Button_Disable").GetComponent<UIButton>().onClick.Add(eventADNo);

        lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
        lbTitleSub = Util.FindChildRecursive(gameObject, "Label_Title01").GetComponent<UILabel>();
        goBonusList = Util.FindChildRecursive(gameObject, "Bonus_List");
        lbCount = Util.FindChildRecursive(gameObject, "Label_RewardNum").GetComponent<UILabel>();
    }
    
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        Util.FindChildRecursive(gameObject, "Button_Yellow").SetActive(true);
        Util.FindChildRecursive(gameObject, "Button_Disable").SetActive(false);
    }
    
    public override void Close()
    {
        base.Close();
    }
    
    private void SetPageData(string _result)
    {
        
    }

    void SetPageData(ViewAdType _type)
    {
        // A type missing from the table leaves the page as it was, with no panel switched.
        if (!ConfigData.theViewAdTable.dic_viewAd.ContainsKey(_type)) return;

        // These defaults stay when a type is in the table but matches no case: empty title, count
        // and description, and a panel name of "-".
        string imgBonusReward = "-";
        string res_count = string.Empty;
        string res_desc = string.Empty;
        string res_title = string.Empty;

        switch (_type)
        {
            case ViewAdType.GameResult:
                res_title = "caption_AD_009";
                imgBonusReward = "Reward_Card";
                // A game result always shows a fixed "x2" rather than a table value.
                res_count = "x2";
                res_desc = string.Empty;
                break;
            case ViewAdType.FreeGem:
                res_title = "caption_AD_007";
                imgBonusReward = "Reward_Gem";
                res_count = "x" + ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1.ToString();
                res_desc = Util.GetCaption("caption_AD_008");
                break;
            case ViewAdType.OpenChestCombo:
            case ViewAdType.OpenChestKo:
            case ViewAdType.OpenChestBoss:
                res_title = "caption_AD_004";
                imgBonusReward = "Reward_Card";
                // The chest types show a range from the table: reward_v1 2 and reward_v2 5 give
                // "2~5".
                res_count = ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1.ToString() + "~" + ConfigData.theViewAdTable.dic_viewAd[_type].reward_v2.ToString();
                res_desc = Util.GetCaption("caption_AD_005");
                break;
            case ViewAdType.OpenChestFree:
                res_title = "caption_AD_002";
                imgBonusReward = "Reward_Time";
                // Integer division by 60 drops any remainder, so 1800 gives 30 and 90 gives 1.
                // That number fills the caption's format slot.
                res_count = "-" + string.Format(Util.GetCaption("chest_free_remain_m"), ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 / 60);
                res_desc = string.Format(Util.GetCaption("caption_AD_003"), ConfigData.theViewAdTable.dic_viewAd[_type].reward_v1 / 60);
                break;
        }

        // The title and the subtitle show the same caption.
        this.lbTitle.text = Util.GetCaption(res_title);
        this.lbTitleSub.text = Util.GetCaption(res_title);
        // All three panels are hidden before the chosen one is shown, so only one is visible. The
        // count and description go into that panel's own labels.
        Util.FindChildRecursive(this.goBonusList, "Reward_Card").SetActive(false);
        Util.FindChildRecursive(this.goBonusList, "Reward_Gem").SetActive(false);
        Util.FindChildRecursive(this.goBonusList, "Reward_Time").SetActive(false);
        Util.FindChildRecursive(this.goBonusList, imgBonusReward).SetActive(true);
        Util.FindChildRecursive(Util.FindChildRecursive(this.goBonusList, imgBonusReward), "Label_RewardNum").GetComponent<UILabel>().text = res_count;
        Util.FindChildRecursive(Util.FindChildRecursive(this.goBonusList, imgBonusReward), "Label_Description").GetComponent<UILabel>().text = res_desc;
    }
	
	private void SetPageDele(DeleGenericOneParam<bool> _dele)
	{
		deleAD = _dele;
	}

    private void SetButtonAD(bool _isActive)
    {
        Util.FindChildRecursive(gameObject, "Button_Yellow").SetActive(_isActive);
        Util.FindChildRecursive(gameObject, "Button_Disable").SetActive(!_isActive);
    }

    public override void PageRefresh(string _name)
    {

    }

	private void OnClickAD_OK()
	{
        // This needs a callback set through SetPageDele. The choice is reported before the page
        // closes.
        deleAD(true);
		PageManager.Instance.ClosePage(gameObject.name);
	}
	
	private void OnClickAD_NO()
	{
        deleAD(false);
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
