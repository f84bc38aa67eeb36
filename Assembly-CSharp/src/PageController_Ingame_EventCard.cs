using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event card page. Closing it reports back through deleClose.
/// </summary>
public class PageController_Ingame_EventCard : PageController {

	public DeleGenericOneParam<string> deleClose;

	// GameObjects.
	private UILabel lbContents;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		lbContents = Util.FindChildRecursive(gameObject, "Label_Descriptiion").GetComponent<UILabel>();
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

		// Runs after the base close, and only when SetPageDele has supplied a callback.
		if(deleClose != null) {
			deleClose("success other type send");
		}
	}

	public override void PageRefresh(string _name) {

		SetDisplay();
	}

	private void SetDisplay() {
	}

	private void SetPageDele(DeleGenericOneParam<string> _dele) {
		deleClose = _dele;
	}
    public void OnClickClose() { }
    public void PageAnimFinish() {
    }

	/// <summary>
	/// Waits 2 seconds, then closes this page by name.
	/// </summary>
	private IEnumerator TestMethode() {
		yield return new WaitForSeconds(2.0f);
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
