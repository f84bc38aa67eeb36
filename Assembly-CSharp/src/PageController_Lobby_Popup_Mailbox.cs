/*
 * Lists the user's mail in a scrolling grid. Open sends a mailbox list request, and GetMailBoxList
 * builds one MailController row per mail from the prefab loaded in Awake. It also toggles the
 * Empty marker and refreshes scroll, layout and culling. Claiming a mail removes its row, opens
 * the gacha popup and sends a take request for that one mail, while Close reports the remaining
 * row count to the lobby mail dot and destroys all rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using DLL_Common.Protocol.Lobby;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_Mailbox : PageController
{
    private UIScrollView sv;//스크롤뷰
    private UIPanel scroll_panel;
    private UIGrid grid;//그리드
    private Transform trRootMail;
    private GameObject pre_mail;

    private GridCullContorller grid_cull;

    protected override void Awake()
    {
        base.Awake();
        sv = GetComponentInChildren<UIScrollView>();
        scroll_panel = sv.GetComponent<UIPanel>();
        grid = GetComponentInChildren<UIGrid>();

        grid_cull = grid.GetComponent<GridCullContorller>();

        trRootMail = grid.transform;
        var cbmClose = new EventDelegate(this, "OnClickClose");
        UIButton btnClose = Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>();
        btnClose.onClick.Add(cbmClose);

        pre_mail = Resources.Load("LobbyItem/Popup_Mailbox_Mail") as GameObject;
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        WebSocketStateLobby.Instance.Request_MailBox_List();
    }
    public override void Close()
    {
        base.Close();

        // The count is taken before the rows are destroyed, so the dot reflects the mail still
        // unclaimed.
        int count = grid.transform.childCount;
        LobbyGUIManager.Instance.UpdateMail_Dot(count);

        // Rows are reactivated first so inactive ones are not skipped by the child list the
        // removal loop walks.
        for (int i = 0; i < count; i++)
            grid.transform.GetChild(i).gameObject.SetActive(true);
        foreach (Transform child in grid.GetChildList())
        {
            grid.RemoveChild(child);
            Destroy(child.gameObject);
        }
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

    void GetMailBoxList(Response_MailBox_List _res)
    {
        foreach (var mail in _res.mails)
        {
            GameObject go = Instantiate(pre_mail);
            Util.AttachTransform(go, trRootMail);
            // Turning the new row off and on runs its disable and enable callbacks again now that
            // it sits under the grid.
            go.SetActive(false);
            go.SetActive(true);
            go.GetComponent<MailController>().SetMail(mail, this);
        }

        if (_res.mails.Count > 0) Util.FindChildRecursive(gameObject, "Empty").SetActive(false);
        else Util.FindChildRecursive(gameObject, "Empty").SetActive(true);

        sv.ResetPosition();
        grid.Reposition();
        grid_cull.SetCull();
    }
    void OnClickReceiveMail(MailController _mail)
    {
        // Destroy only takes effect at the end of the frame, so the row is detached first to keep
        // it out of the Reposition and culling below.
        _mail.gameObject.transform.parent = null;
        Destroy(_mail.gameObject);
        grid.Reposition();
        sv.RestrictBounds_RemoveItem();
        grid_cull.SetCull();
        PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);

        System.Collections.Generic.List<MailID> rindex = new System.Collections.Generic.List<MailID>();
        MailID mail = new MailID();
        mail.ridx = _mail.mail.ridx;
        rindex.Add(mail);

        WebSocketStateLobby.Instance.Request_MailBox_TakeItems(rindex);

        if (grid.GetChildList().Count < 1)
        {
            Util.FindChildRecursive(gameObject, "Empty").SetActive(true);
        }
    }
    void OnClickReceiveAll()
    {
    }
}
