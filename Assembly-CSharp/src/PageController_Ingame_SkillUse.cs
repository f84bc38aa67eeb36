/*
 * A yes/no popup for using a skill, driven by a ParamSkillUse. SetPageData stores the parameters
 * and shows the title and contents. The Yes, No and Close handlers write the choice into the same
 * object's result and close the page. Close then hands that object to the delegate registered with
 * SetPageDele.
 */
using UnityEngine;
using DLL_Common.Enums;

[System.Serializable]
public class ParamSkillUse
{
    public string who;//"me", "you"
    public int index;
    public int seq;
    public string title;
    public string contents;
    public int value;
    /// <summary>
    /// Filled in by the popup: true for Yes, false for No or Close.
    /// </summary>
    public bool result;
}

public class PageController_Ingame_SkillUse : PageControllerPopupYesNo
{
    ParamSkillUse data = null;
    public DeleGenericOneParam<ParamSkillUse> dele = null;

    UILabel lbTitle;
    UILabel lbContents;

    BoxCollider bc;

    protected override void Awake()
    {
        base.Awake();

        lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
        lbContents = Util.FindChildRecursive(gameObject, "Label_Contents").GetComponent<UILabel>();

        bc = Util.FindChildRecursive(gameObject, "SkillUse").GetComponent<BoxCollider>();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        SetDisplay();
    }

    public override void Close()
    {
        base.Close();

        // Invoked after base.Close, with result already set by whichever button closed the page.
        if (dele != null)
        {
            dele(data);
        }
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    void SetDisplay()
    {
        if (data == null)
        {
            return;
        }

        if (lbTitle != null)
        {
            lbTitle.text = data.title;
        }

        if (lbContents != null)
        {
            // A value below 1 shows contents unformatted. Otherwise the value is inserted at {0}:
            // contents "Deal {0} damage" with value 30 shows "Deal 30 damage".
            if (data.value < 1)
                lbContents.text = data.contents;
            else
                lbContents.text = string.Format(data.contents, data.value);
        }

        if (bc != null)
        {
            // The popup's collider is re-enabled every time the display refreshes.
            bc.enabled = true;
        }
    }

    void SetPageData(ParamSkillUse _result)
    {
        data = _result;

        SetDisplay();
    }

    void SetPageDele(DeleGenericOneParam<ParamSkillUse> _dele)
    {
        dele = _dele;
    }

    public override void OnClickYes()
    {
        Debug.Log("OnClickYes");
        // With no data set, the press is ignored and the popup stays open.
        if (data == null)
        {
            return;
        }

        data.result = true;

        PageManager.Instance.ClosePage(gameObject.name);
    }

    public override void OnClickNo()
    {
        if (data == null)
        {
            return;
        }

        data.result = false;

        PageManager.Instance.ClosePage(gameObject.name);
    }

    public override void OnClickClose()
    {
        if (data == null)
        {
            return;
        }

        data.result = false;

        PageManager.Instance.ClosePage(gameObject.name);
    }
}
