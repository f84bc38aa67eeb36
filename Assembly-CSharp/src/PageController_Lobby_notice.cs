/*
 * Shows a notice text with an appear animation. The page closes itself when that animation reports
 * completion through OnCompleteAnimPage.
 */
using UnityEngine;

public class PageController_Lobby_notice : PageController {
	private Animator anim;
	private UILabel lbContents;

	protected override void Awake()
	{
		base.Awake ();

		anim = GetComponentInChildren<Animator>();
		lbContents = GetComponentInChildren<UILabel>();
	}
	
	protected override void Open( int _pageCount )
	{
		PageCount = _pageCount;
	}
	
	public override void Close()
	{
		base.Close();
	}
	
	private void SetPageData( string _result )
	{
		SetPageSortingOrder(10010);
		lbContents.text = _result;
		// Playing from normalized time 0 restarts the clip even if it is already running.
		anim.Play("notice_appear", 0, 0f);
	}

	void OnCompleteAnimPage(string _animName)
	{
		// Other clip names are ignored; only the end of the appear clip closes the page.
		if(_animName.Equals("notice_appear"))
		{
			PageManager.Instance.ClosePage(gameObject.name);
		}
	}
}
