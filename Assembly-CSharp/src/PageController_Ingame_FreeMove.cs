/*
 * Lifts the map's tile and building panels and both captain panels into this page's layer while it
 * is open. SetDisplay reduces each panel's depth and sortingOrder modulo 100, then adds PageCount
 * times 100, and Close reduces them modulo 100 again. The panels are looked up on the first Open
 * and shared by SetDisplay and Close.
 */
using UnityEngine;

public class PageController_Ingame_FreeMove : PageController {

	// GameObjects.
	private UIPanel pnTile;
	private UIPanel pnBuilding;
	private UIPanel pnCaptainMy;
	private UIPanel pnCaptainOther;
	private UILabel lbShipName;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		lbShipName = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
	}

	protected override void Open(int _pageCount) {
		PageCount = _pageCount;

		// A null pnTile marks that Init has not run yet, so the panel lookup happens only on the
		// first Open.
		if(pnTile == null) {
			Init();
		}
		SetDisplay();
	}

	private void Init() {
		// The map's first two children are taken by position as the tile panel and the building
		// panel.
		pnTile = GameGUIManager.Instance.map.transform.GetChild(0).GetComponent<UIPanel>();
		pnBuilding = GameGUIManager.Instance.map.transform.GetChild(1).GetComponent<UIPanel>();
		pnCaptainMy = GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>();
		pnCaptainOther = GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close() {
		base.Close();

		// Stripping the hundreds restores each panel's base value; for example, a depth of 307
		// goes back to 7.
		pnTile.depth = pnTile.depth % 100;
		pnBuilding.depth = pnBuilding.depth % 100;
		pnCaptainMy.depth = pnCaptainMy.depth % 100;
		pnCaptainOther.depth = pnCaptainOther.depth % 100;

		pnTile.sortingOrder = pnTile.sortingOrder % 100;
		pnBuilding.sortingOrder = pnBuilding.sortingOrder % 100;
		pnCaptainMy.sortingOrder = pnCaptainMy.sortingOrder % 100;
		pnCaptainOther.sortingOrder = pnCaptainOther.sortingOrder % 100;
	}

	public override void PageRefresh(string _name) {
		SetDisplay();
	}

	private void SetPageData(string _data) {

	}

	private void SetDisplay() {
		// Removing the old offset first keeps repeated refreshes from stacking. For example, depth
		// 7 at PageCount 3 becomes 307, and a refresh at PageCount 4 gives 7 and then 407. Base
		// values above 99 would lose their hundreds.
		pnTile.depth = pnTile.depth % 100;
		pnBuilding.depth = pnBuilding.depth % 100;
		pnCaptainMy.depth = pnCaptainMy.depth % 100;
		pnCaptainOther.depth = pnCaptainOther.depth % 100;

		pnTile.sortingOrder = pnTile.sortingOrder % 100;
		pnBuilding.sortingOrder = pnBuilding.sortingOrder % 100;
		pnCaptainMy.sortingOrder = pnCaptainMy.sortingOrder % 100;
		pnCaptainOther.sortingOrder = pnCaptainOther.sortingOrder % 100;

		pnTile.depth = pnTile.depth + PageCount * 100;
		pnBuilding.depth = pnBuilding.depth + PageCount * 100;
		pnCaptainMy.depth = pnCaptainMy.depth + PageCount * 100;
		pnCaptainOther.depth = pnCaptainOther.depth + PageCount * 100;

		pnTile.sortingOrder = pnTile.sortingOrder + PageCount * 100;
		pnBuilding.sortingOrder = pnBuilding.sortingOrder + PageCount * 100;
		pnCaptainMy.sortingOrder = pnCaptainMy.sortingOrder + PageCount * 100;
		pnCaptainOther.sortingOrder = pnCaptainOther.sortingOrder + PageCount * 100;
	}

	public void OnClickClose() {
	}
    public void PageAnimFinish() {
    }
}
