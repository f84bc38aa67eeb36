/*
 * Confirmation popup that reports the player's choice through a callback. OK stores 1 and Cancel
 * stores 0 before asking PageManager to close. Close then passes the stored value to the delegate
 * from SetPageDele and clears it, so the callback fires at most once.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Gold_Limit : PageController
{
	protected override void Awake()
	{
		base.Awake();
		EventDelegate eventDelegate = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(base.gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnClickOK");
		UIButton btnOK = Util.FindChildRecursive(base.gameObject, "Button_OK").GetComponent<UIButton>();
		btnOK.onClick.Add(eventDelegate);
	}

	protected override void Open(int _pageCount)
	{
		this.PageCount = _pageCount;
		// Resetting to 0 means a close by any other path reports a cancel.
		this.result = 0;
	}

	public override void Close()
	{
		base.Close();
		if (this.dele_result != null)
		{
			this.dele_result.Invoke(this.result);
			this.dele_result = null;
		}
	}

	private void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		this.dele_result = _dele;
	}

	private void SetPageData(string _result)
	{
	}

	private void OnClickOK()
	{
		this.result = 1;
		PageManager.Instance.ClosePage(base.name);
	}

	private void OnClickClose()
	{
		this.result = 0;
		PageManager.Instance.ClosePage(base.name);
	}

	private int result;

	private DeleGenericOneParam<int> dele_result;
}
