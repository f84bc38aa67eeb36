/*
 * Shows a notice text in the first child label at sorting order 10010, plays notice_appear, and
 * closes the page when that animation completes.
 */
using UnityEngine;

public class PageController_Ingame_notice : PageController
{
	private Animator anim;

	private UILabel lbContents;

	protected override void Awake()
	{
		base.Awake();
		anim = base.GetComponentInChildren<Animator>();
		lbContents = base.GetComponentInChildren<UILabel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
	}

	private void SetPageData(string _result)
	{
		SetPageSortingOrder(10010);
		lbContents.text = _result;
		anim.Play("notice_appear", 0, 0f);
	}

	private void OnCompleteAnimPage(string _animName)
	{
		// Completions of other animations leave the page open.
		if (_animName.Equals("notice_appear"))
		{
			PageManager.Instance.ClosePage(base.gameObject.name);
		}
	}
}
