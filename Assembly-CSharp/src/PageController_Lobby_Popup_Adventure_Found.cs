/*
 * Shows a plain notice popup whose only control, the yellow button, closes the page through the
 * page manager using the object's own name.
 */
using DLL_Common.Adventure;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using UnityEngine;

public class PageController_Lobby_Popup_Adventure_Found : PageController
{
    protected override void Awake()
    {
        base.Awake();
        
        EventDelegate ed = null;

        // Binding is by method name, so OnClickClose must keep this name.
        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(this.gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(ed);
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

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    
}
