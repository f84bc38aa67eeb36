/*
 * Shows a page while an ad loads and closes it by itself after a wait. Each Open stops any running
 * AutoClose first, so reopening restarts the timer instead of adding a second one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PageController_Lobby_Loading_AD : PageController
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        StopCoroutine("AutoClose");
        StartCoroutine("AutoClose");
    }

    public override void Close()
    {
        base.Close();
    }

    private void SetPageData(string _result)
    {
        
    }

    IEnumerator AutoClose()
    {
        yield return Util.GetWaitForSeconds(15f);
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
