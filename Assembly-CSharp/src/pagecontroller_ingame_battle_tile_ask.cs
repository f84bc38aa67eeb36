/*
 * Yes/no popup for a siege prompt. SetPageData shows the notice's toll on the Paytoll button's
 * gold label, and SetPageDele stores a bool callback. Yes reports true, while No and Close report
 * false, and each then asks PageManager to close the page.
 */
using UnityEngine;
using DLL_Common;

public class PageController_Ingame_Battle_Tile_Ask : PageControllerPopupYesNo {

	// GameObjects.
	private DeleGenericOneParam<bool> deleBattle;
    private UIButton btPayToll;
    private UILabel lbPayToll;

	protected override void Awake() {
		base.Awake();
        btPayToll = Util.FindChildRecursive(gameObject, "Button_Paytoll").GetComponent<UIButton>();
        // The gold label is searched only under the Paytoll button, so that button must be found
        // first.
        lbPayToll = Util.FindChildRecursive(btPayToll.transform, "Label_Gold_Num").GetComponent<UILabel>();
    }

	public override void Close() {
        // The object is deactivated before the base close runs.
        gameObject.SetActive(false);
        base.Close();
    }

	private void SetDisplay() {

	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_SiegeWarAsk _notice) {
        lbPayToll.text = _notice.toll.ToString();
    }

	private void SetPageDele(DeleGenericOneParam<bool> _dele) {
		deleBattle = _dele;
	}

    public override void OnClickYes() {
        if(deleBattle != null) deleBattle(true);

        PageManager.Instance.ClosePage(gameObject.name);
    }

	public override void OnClickNo() {
        // 타일 통행 거부
        if (deleBattle != null) deleBattle(false);

        PageManager.Instance.ClosePage(gameObject.name);
    }

	public override void OnClickClose() {
        if (deleBattle != null) deleBattle(false);

        PageManager.Instance.ClosePage(gameObject.name);
    }
}
