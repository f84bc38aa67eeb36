/*
 * Animates a page in and out with the scale and alpha tweens on its Test child. The tweens play
 * forward on open or refresh and in reverse when the exit button is pressed, and the page closes
 * only after the reverse play finishes.
 */
using UnityEngine;
using DLL_Common;

public class PageController_LobbyTest : PageController
{
    private TweenScale baseTS = null;
    private TweenAlpha baseTA = null;

    protected override void Awake()
    {
        base.Awake();        

        baseTS = Util.FindChildRecursive(gameObject, "Test").GetComponent<TweenScale>();
        baseTA = Util.FindChildRecursive(gameObject, "Test").GetComponent<TweenAlpha>();
        
        EventDelegate onFinished = new EventDelegate(this, "PageAnimFinish");
        baseTS.AddOnFinished(onFinished);

        UIButton exitbutton = Util.FindChildRecursive(gameObject, "Exit_Button").GetComponent<UIButton>();
        EventDelegate exit_button = new EventDelegate (this, "OnClickClose");
        exitbutton.onClick.Add(exit_button);
    }

    protected override void Open(int _pageCount)
    {
        PageCount           = _pageCount;
        SetDisplay();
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
        baseTS.enabled = true;
        baseTA.enabled = true;

        baseTS.PlayForward();
        baseTA.PlayForward();
    }

    public void OnClickClose()
    {        
        baseTS.PlayReverse();
        baseTA.PlayReverse();
    }

    public void PageAnimFinish()
    {
        // PageAnimFinish runs when the scale tween ends in either direction. PlayReverse leaves
        // amountPerDelta negative, so only the closing animation removes the page.
        if (baseTS.amountPerDelta < 0.0f)
            PageManager.Instance.ClosePage(gameObject.name); 
    }
}
