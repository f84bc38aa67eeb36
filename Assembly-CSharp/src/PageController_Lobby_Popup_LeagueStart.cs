/*
 * Shows the league start popup: Open stores the page count and clears the user's clupgrade, and
 * the yellow button closes the page.
 */
using UnityEngine;

using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_LeagueStart : PageController
{
    protected override void Awake()
    {
        base.Awake();
        var cbClose = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(cbClose);
	}
    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        // Resetting clupgrade to 0 here means any later read of it sees no pending grade.
        MonoSingleton<MyUserData>.instance.clupgrade = 0;
    }
    public override void Close()
    {
        base.Close();
    }
    void SetPageData(string _result)
    {

    }
    public override void PageRefresh(string _name)
    {
        
    }
    void OnClickClose()
    {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
