using UnityEngine;
using DLL_Common.Protocol.GameRoom;

public class PageController_Ingame_Land_Buy : PageController
{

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

    void OnClickBuy()
    {
    }

    void OnClickCancel()
    {

    }

    public void PageAnimFinish()
    {
    }
}
