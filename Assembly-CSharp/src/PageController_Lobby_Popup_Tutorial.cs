/*
 * Shows one tutorial popup. SetPageData looks up the popup row for the given tutorial step, fills
 * the title and text from captions, and shows the child of Tutorials whose name matches the row's
 * image. Open and Close both hide every child of that root, so only the current step's image is
 * visible and none carries over.
 */
using UnityEngine;
using DLL_DataTables.Tutorial;
using DLL_Common.UserAssets;

public class PageController_Lobby_Popup_Tutorial : PageController
{
	private UILabel lbTitle;
	private UISprite spImg;
	private UILabel lbContents;
	Transform trTutoRoot;
	
	protected override void Awake()
	{
		base.Awake ();

		lbTitle = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();
		spImg = Util.FindChildRecursive(gameObject, "Sprite_Tutorial_Img").GetComponent<UISprite>();
		lbContents = Util.FindChildRecursive(gameObject, "Label_Tutorial").GetComponent<UILabel>();

		EventDelegate eventOK = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_OK_1").GetComponent<UIButton>().onClick.Add(eventOK);

		trTutoRoot = Util.FindChildRecursive(gameObject, "Tutorials").transform;
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;

		for(int i=0;i<trTutoRoot.childCount;++i)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public override void Close()
	{
		base.Close();

		for(int i=0;i<trTutoRoot.childCount;++i)
		{
			trTutoRoot.GetChild(i).gameObject.SetActive(false);
		}
	}

	void SetPageData(TutorialInfo _info)
	{
        
		// A step with no popup row gives null here, so every step passed in needs a row in the
		// table.
		TutorialPopUp cur = ConfigData.theTutoTable.popup_list.Find(delegate(TutorialPopUp p) { return p.tuto_step == _info.tuto_step; });
		
		Debug.Log(Util.GetCaption(cur.title));
		
		lbTitle.text = Util.GetCaption(cur.title);
		// cur.image names a child object under Tutorials, not a sprite.
		Util.FindChildRecursive(trTutoRoot, cur.image).gameObject.SetActive(true);
		lbContents.text = Util.GetCaption(cur.desc);
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
