/*
 * Boss-reward page controller. Awake caches the UILabel under the child "Label_Toll", and both
 * Open and PageRefresh go through SetDisplay, which returns early when that label was not found.
 */
using UnityEngine;

public class PageController_Ingame_BossReward : PageController {

	// GameObjects.
	private UILabel lbContents;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		lbContents = Util.FindChildRecursive(gameObject, "Label_Toll").GetComponent<UILabel>();
	}

	protected override void Open(int _pageCount) {
		PageCount = _pageCount;

		SetDisplay();
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close() {
		base.Close();
	}

	public override void PageRefresh(string _name) {

		SetDisplay();
	}

	private void SetDisplay() {
		if(lbContents == null) {
			return;
		}
	}
}
