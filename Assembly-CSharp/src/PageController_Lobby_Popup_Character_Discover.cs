/*
 * Shows a card's discovery popup. SetPageData(int) puts the card name in both title labels,
 * formats the description caption with the card's BBID, sets the icon and picks the frame by
 * grade. The OK button closes the page through PageManager. Awake must run first, because it fills
 * comp, which the other methods read.
 */
using UnityEngine;

public class PageController_Lobby_Popup_Character_Discover : PageController
{
	UtilComponent comp;
	
	public PageController_Lobby_Popup_Character_Discover()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		
		comp = this.GetComponentInChildren<UtilComponent> ();
		comp.InitComponent ();
		
		EventDelegate OK = new EventDelegate (this, "OnClickClose");
		comp.GetButton ("Button_OK").onClick.Add (OK);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close() 
	{
		base.Close ();
	}

	private void SetPageData(string _result)
	{
	}

	private void SetPageData(int _result)
	{
		comp.GetLabel ("Label_Title").text = Util.GetCardName_ID (_result);
		comp.GetLabel ("Label_Title01").text = Util.GetCardName_ID (_result);
		comp.GetLabel ("Label_description").text = string.Format(Util.GetCaption("deck_lock_popup"), Util.GetCardBBID_ID(_result));
		comp.GetSprite ("Sprite_Character").spriteName = Util.GetCardIcon_ID (_result);
		// Grades above 3 get the 4-star frame: grade 4 takes this branch, while grade 3 takes the
		// plain one.
		if( 3 < Util.GetCardGrade_ID(_result))
		{
			comp.GetSprite ("Sprite_Frame").spriteName = "Frame_Character00_4star";
		}
		else
		{
			comp.GetSprite ("Sprite_Frame").spriteName = "Frame_Character00";
		}
	}

	void OnClickClose() 
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
	}
}
