/*
 * Drives a shared message popup with two button layouts, a one-button container and a yes/no
 * container, and shows one of them at a time. Each SetPageData overload sets the title,
 * description and layout for its payload type, mostly from caption keys. SetPageDele stores a
 * callback that the buttons call after closing the page, with 1 for yes and 0 for close or no.
 * Open clears that callback, so it has to be set after each Open. Awake must run before anything
 * else, because it finds every label and container the other methods use.
 */
using UnityEngine;
using System;
using DLL_Common.UserAssets;
using DLL_Common.Protocol.Lobby;
using DLL_Common.Shops;
using DLL_DataTables;
using DLL_Common.Protocol;
using DLL_Common.Enums;

public class PageController_Lobby_Popup_Common0 : PageController
{
	/// <summary>
	/// Callback for the user's choice; while it is null the buttons only close the page.
	/// </summary>
	private DeleGenericOneParam<int> dele;

	Transform trYes;
	Transform trYesNo;
	
	UILabel lbTitle;
	UILabel lbTitleB;
	UILabel lbDesc;
	UILabel lbBt1_Yes;
	UILabel lbBt2_Yes,lbBt2_No;
	
	public PageController_Lobby_Popup_Common0()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		// OK and Gold in the one-button container and OK in the yes/no container all route to
		// OnClickYes, so each of them reports 1.
		EventDelegate cancel = new EventDelegate (this, "OnClickClose");
		UIButton bt_close = Util.FindChildRecursive (this.gameObject,"Button_close").GetComponent<UIButton> ();
			bt_close.onClick.Add(cancel);
		trYes = Util.FindChildRecursive (this.gameObject,"Container_Button1").transform;
		EventDelegate ok = new EventDelegate (this, "OnClickYes");
		Util.FindChildRecursive (trYes,"Button_OK").GetComponent<UIButton> ().onClick.Add(ok);
		EventDelegate gold = new EventDelegate (this, "OnClickYes");
		Util.FindChildRecursive (trYes, "Button_Gold").GetComponent<UIButton> ().onClick.Add(gold);

		trYesNo = Util.FindChildRecursive (this.gameObject,"Container_Button2").transform;
		EventDelegate ok1 = new EventDelegate (this, "OnClickYes");
		Util.FindChildRecursive (trYesNo,"Button_OK").GetComponent<UIButton> ().onClick.Add(ok1);
		EventDelegate cancel1 = new EventDelegate (this, "OnClickNo");
		Util.FindChildRecursive (trYesNo,"Button_Cancel").GetComponent<UIButton> ().onClick.Add(cancel1);

		lbDesc = Util.FindChildRecursive (this.gameObject,"Label_description").GetComponent<UILabel> ();
		lbTitle = Util.FindChildRecursive (this.gameObject,"Label_Title").GetComponent<UILabel> ();
		// The title's first child is a second label, and SetTitle keeps its text equal to the
		// title.
		lbTitleB = lbTitle.transform.GetChild (0).GetComponent<UILabel> ();

		lbDesc.text = String.Empty;
		lbTitle.text = String.Empty;
		lbTitleB.text = String.Empty;

		lbBt1_Yes = Util.FindChildRecursive (trYes,"Label_OK").GetComponent<UILabel>();
		lbBt2_Yes = Util.FindChildRecursive (trYesNo,"Label_OK").GetComponent<UILabel>();
		lbBt2_No = Util.FindChildRecursive (trYesNo,"Label_Cancel").GetComponent<UILabel>();

		lbBt1_Yes.text = Util.GetCaption( "common_popup_btn01" );
		lbBt2_Yes.text = Util.GetCaption( "common_popup_btn01" );
		lbBt2_No.text = Util.GetCaption( "common_popup_btn02" );
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// Clears any callback left from an earlier use, so this popup's buttons cannot fire an old
		// handler.
		dele = null;
	}
	
	public override void Close() 
	{
		base.Close ();
		lbDesc.text = String.Empty;
		lbTitle.text = String.Empty;
	}

	void SetPageData(string _result)
	{
		SetTitle (string.Empty);
		lbDesc.text = _result; 
	}

	public void SetTitle (string _result)
	{
		lbTitle.text = _result;
		lbTitleB.text = _result;
	}

	/// <summary>
	/// An empty or omitted second name selects the one-button layout; otherwise the yes/no layout
	/// is used, with the two names in child order. For example, SetButton("OK") shows only trYes,
	/// while SetButton("OK", "Cancel") shows only trYesNo.
	/// </summary>
	public void SetButton(string _btName1, string _btName2 = "")
	{
		if( String.IsNullOrEmpty(_btName2))
		{
			trYes.gameObject.SetActive (true);
			trYesNo.gameObject.SetActive (false);

			// Passing true includes inactive children, so the label of a hidden button is renamed
			// too.
			UILabel[] labels = trYes.GetComponentsInChildren<UILabel> (true);
			foreach (UILabel lb in labels) 
			{
				lb.text = _btName1;
			}

			// Only the first child of the one-button container stays visible.
			trYes.GetChild (0).gameObject.SetActive (true);
			trYes.GetChild (1).gameObject.SetActive (false);
		}
		else
		{
			trYes.gameObject.SetActive (false);
			trYesNo.gameObject.SetActive (true);
			trYesNo.GetChild (0).GetComponentInChildren<UILabel>().text = _btName1;
			trYesNo.GetChild (1).GetComponentInChildren<UILabel>().text = _btName2;
		}

	}
	
	void SetPageData(Response_Shop_CommonPackage_Buy _res)
	{
		SetTitle (string.Empty);
		SetButton(Util.GetCaption( "common_popup_btn01" ), string.Empty);

		// After SetButton, this hides Gold and shows OK, so the single button is a plain confirm.
		Util.FindChildRecursive (trYes, "Button_Gold").gameObject.SetActive (false);
		Util.FindChildRecursive (trYes, "Button_OK").gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption028");
		SetTitle (Util.GetCaption ("lobby_shop_caption016"));
	}
	
	void SetPageData(Response_Purchase_Success _res)
	{
		SetTitle (string.Empty);
		SetButton(Util.GetCaption( "common_popup_btn01" ), string.Empty);

		Util.FindChildRecursive (trYes, "Button_Gold").gameObject.SetActive (false);
		Util.FindChildRecursive (trYes, "Button_OK").gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption028");
		SetTitle (Util.GetCaption ("lobby_shop_caption016"));
	}

	/// <summary>
	/// Shows an error in the one-button layout, using the caption of the error table entry whose
	/// idx equals the response's rt.
	/// </summary>
	void SetPageData(CommonErrorResponse _res)
	{
		SetTitle (string.Empty);
		trYes.gameObject.SetActive (true);
		trYesNo.gameObject.SetActive (false);

		Util.FindChildRecursive (trYes, "Button_Gold").gameObject.SetActive (false);
		Util.FindChildRecursive (trYes, "Button_OK").gameObject.SetActive (true);

		ErrorCodeData data = ConfigData.theErrorCodeTable.erlist.Find (p => p.idx == _res.rt);
		Debug.Log (data);

		// With no matching table entry the description is left empty.
		if (data != null) 
		{
			lbDesc.text = Util.GetCaption (data.caption);		
		}
		else
		{
			lbDesc.text = String.Empty;
		}
	}

	/// <summary>
	/// The argument only selects this overload, and none of its fields are read. SetButton at the
	/// end repeats the container switch and fills both yes/no labels.
	/// </summary>
	void SetPageData(ShopCorner _pram)
	{
		SetTitle (string.Empty);
		trYes.gameObject.SetActive (false);
		trYesNo.gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption012");
		SetTitle (Util.GetCaption ("lobby_shop_caption011"));
		SetButton(Util.GetCaption("common_popup_btn01"),Util.GetCaption( "common_popup_btn02" ));
	}

	/// <summary>
	/// Gives the same confirm content as the ShopCorner overload.
	/// </summary>
	void SetPageData(DailyCardItem _pram)
	{
		SetTitle (string.Empty);
		trYes.gameObject.SetActive (false);
		trYesNo.gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption012");
		SetTitle (Util.GetCaption ("lobby_shop_caption011"));
		SetButton(Util.GetCaption("common_popup_btn01"),Util.GetCaption( "common_popup_btn02" ));
	}

	void SetPageData(CommonProduct _pram)
	{
		SetTitle (string.Empty);
		trYes.gameObject.SetActive (false);
		trYesNo.gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption012");
		SetTitle (Util.GetCaption ("lobby_shop_caption011"));
		SetButton(Util.GetCaption("common_popup_btn01"),Util.GetCaption( "common_popup_btn02" ));
	}

	void SetPageData(TreasureBox _pram)
	{
		SetTitle (string.Empty);
		trYes.gameObject.SetActive (false);
		trYesNo.gameObject.SetActive (true);
		
		lbDesc.text = Util.GetCaption ("lobby_shop_caption012");
		SetTitle (Util.GetCaption ("lobby_shop_caption011"));
		SetButton(Util.GetCaption("common_popup_btn01"),Util.GetCaption( "common_popup_btn02" ));
	}

	void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		dele = _dele;
	}

	public override void PageRefresh(string _name)
	{
	}

	/// <summary>
	/// ClosePage is called before the callback, and closing reports 0, the same as No.
	/// </summary>
	void OnClickClose() 
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
		if (dele != null) 
		{
			dele (0);
		}
	}

	/// <summary>
	/// Reports 1 to the callback after closing the page.
	/// </summary>
	void OnClickYes()
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
		if (dele != null) 
		{
			dele (1);
		}
	}

	void OnClickNo()
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
		if (dele != null) 
		{
			dele (0);
		}
	}
}
