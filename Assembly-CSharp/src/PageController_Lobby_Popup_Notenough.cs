/*
 * Tells the user they lack gold and offers to buy it with gems. SetPageData(long) takes the gold
 * shortfall, shows it in the description and converts it to a gem price with
 * CommonConstraints.ConvertGoldIntoGem. OK either sends the conversion request or, when the user
 * has too few gems, opens Popup_Common0. That popup's answer, passed to ResultMoveShop, can send
 * the user to the gem shop.
 */
using UnityEngine;

using DLL_Common.Protocol.Lobby;
using DLL_Common.Constraints;

public class PageController_Lobby_Popup_Notenough : PageController
{
    int need_gem = 0;
    int need_gold = 0;
    UILabel lbDesc;
    UILabel lbPrice;
    DeleGenericOneParam<int> dele_move_shop;

    protected override void Awake()
    {
        base.Awake();

        dele_move_shop = new DeleGenericOneParam<int>(ResultMoveShop);

        lbDesc = Util.FindChildRecursive(gameObject, "Label_description").GetComponent<UILabel>();
        lbPrice = Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>();
        var cbClose = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(cbClose);
        cbClose = new EventDelegate(this, "OnClickOK");
        UIButton btnOK = Util.FindChildRecursive(gameObject, "Button_OK").GetComponent<UIButton>();
        btnOK.onClick.Add(cbClose);
	}
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }
    public override void Close()
    {
        base.Close();
    }
    void SetPageData(string _result)
    {

    }
    void SetPageData(long _result)
    {
        need_gold = (int)_result;

        lbDesc.text = string.Format(Util.GetCaption("caption_all_224"), need_gold.ToString("N0"));

        need_gem = CommonConstraints.ConvertGoldIntoGem(need_gold);
        lbPrice.text = need_gem.ToString("N0");
    }
    void OnClickOK()
    {
        // The price is compared against the gem currency in srvData; the page closes afterwards on
        // both branches.
        if (need_gem > MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency)
        {
            PageManager.Instance.OpenPageParamDele<string, int>("Popup_Common0", Util.GetCaption("caption_all_100"), dele_move_shop);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_all_101"), string.Empty);
        }
        else
        {
            WebSocketStateLobby.Instance.Request_ConvertGoldIntoGem(need_gold);
        }

        PageManager.Instance.ClosePage(gameObject.name);
    }
    void ResultMoveShop(int _value)
    {
        // Any answer below 1 leaves the lobby as it is; otherwise all pages close and the gem shop
        // opens.
        if (_value < 1) return;

        PageManager.Instance.AllClose();
        LobbyGUIManager.Instance.OnClickShop_Gem();
    }
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
