/*
 * Shows one tutorial popup. Open hides every image under Tutorials, and SetPageData finds the
 * popup row matching the notice's tutorial step, inner step and popup step, sets the title and
 * text captions, and turns on the child image named by that row. The OK button closes the page,
 * and Close hides all images again so the next popup starts with none shown.
 */
using DLL_Common.Protocol.GameRoom.Tutorial;
using DLL_DataTables.Tutorial;
using UnityEngine;

public class PageController_Ingame_Tutorial : PageController
{
	private UILabel lbTitle;

	private UISprite spImg;

	private UILabel lbContents;

	private Transform trTutoRoot;

	protected override void Awake()
	{
		base.Awake();
		lbTitle = Util.FindChildRecursive(base.gameObject, "Label_Title").GetComponent<UILabel>();
		spImg = Util.FindChildRecursive(base.gameObject, "Sprite_Tutorial_Img").GetComponent<UISprite>();
		lbContents = Util.FindChildRecursive(base.gameObject, "Label_Tutorial").GetComponent<UILabel>();
		EventDelegate eventDelegate = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(base.gameObject, "Button_OK_1").GetComponent<UIButton>().onClick.Add(eventDelegate);
		trTutoRoot = Util.FindChildRecursive(base.gameObject, "Tutorials").transform;
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		for (int i = 0; i < trTutoRoot.childCount; i++)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	public override void Close()
	{
		base.Close();
		for (int i = 0; i < trTutoRoot.childCount; i++)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	private void SetPageData(string _result)
	{
	}

	private void SetPageData(SNotice_Tutorial_PopUp _notice)
	{
		// A row matching all three step values is required, since its fields are read directly.
		TutorialPopUp tutorialPopUp = ConfigData.theTutoTable.popup_list.Find((TutorialPopUp p) => p.tuto_step == _notice.tuto_step && p.instep == _notice.instep && p.popup_step == _notice.popup_step);
		lbTitle.text = Util.GetCaption(tutorialPopUp.title);
		lbContents.text = Util.GetCaption(tutorialPopUp.desc);
		Debug.Log(tutorialPopUp.image);
		// Only the image named by the row is turned on; the rest stay hidden from Open.
		Util.FindChildRecursive(trTutoRoot, tutorialPopUp.image).gameObject.SetActive(true);
	}

	private void OnClickClose()
	{
		PageManager.Instance.ClosePage(base.gameObject.name);
	}
}
