/*
 * Shows a rating prompt. The close and blue buttons only close it. The yellow button bumps a
 * counter in the user data, opens a store page and closes. Each opening also increments the user
 * data's wins counter.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Rate_Star : PageController
{
	protected override void Awake()
	{
		base.Awake ();

		EventDelegate eventClose = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(eventClose);
		Util.FindChildRecursive(gameObject, "Button_Blue").GetComponent<UIButton>().onClick.Add(eventClose);

		EventDelegate eventRate = new EventDelegate(this, "OnClickRate");
		Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(eventRate);
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		++MonoSingleton<MyUserData>.instance.wins;
	}
	
	public override void Close()
	{
		base.Close();

	}
	
	private void SetPageData(string _result)
	{
		
	}

	void OnClickRate()
	{
		++MonoSingleton<MyUserData>.instance.checkAppPar;
		Application.OpenURL("market://details?id=com.example.dicebrawl");
		PageManager.Instance.ClosePage(gameObject.name);
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
