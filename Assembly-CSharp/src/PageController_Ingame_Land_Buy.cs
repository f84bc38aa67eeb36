/*
 * A yes/no prompt for buying land: SetPageDele stores a bool callback, OnClickBuy calls it with
 * true and OnClickCancel with false, and each then closes the page. The delegate must be set
 * before either button is pressed.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;

public class PageController_Ingame_Land_Buy : PageController
{
    DeleGenericOneParam<bool> deleBuy;

    protected override void Awake()
    {
    }

    protected override void Open(int _pageCount)
    {
    }

    public override void Close()
    {
        base.Close();
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    void SetDisplay()
    {
    }

    public void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void SetPageDele(DeleGenericOneParam<bool> _dele)
    {
        deleBuy = _dele;
    }

    void OnClickBuy()
    {
        deleBuy(true);
        PageManager.Instance.ClosePage(gameObject.name);
    }

    void OnClickCancel()
    {
        deleBuy(false);
        PageManager.Instance.ClosePage(gameObject.name);
    }

    public void PageAnimFinish()
    {
    }
}
