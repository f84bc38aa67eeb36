/*
 * Confirms a shop purchase. SetPageData fills the title, the item icon and amount, and either an
 * in-game price or a store price. Each button sets a result before closing. Close passes that
 * result to the callback given through SetPageDele: 1 for purchase, 0 for cancel. Open resets the
 * result to 0, so any other close reports 0.
 */
using UnityEngine;
using DLL_DataTables.Shops;
using DLL_Common;
using DLL_Common.UserAssets;

public class PageController_Lobby_Popup_Shop : PageController
{
	/// <summary>
	/// 1 after Purchase, 0 otherwise; read only in Close.
	/// </summary>
	private int result;
	private DeleGenericOneParam<int> deleShop;
	
	protected override void Awake()
	{
		base.Awake ();

		EventDelegate eventClose = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(eventClose);

		EventDelegate eventOK = new EventDelegate(this, "OnClickOK");
		Util.FindChildRecursive(gameObject, "Button_Purchase").GetComponent<UIButton>().onClick.Add(eventOK);
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		result = 0;
	}
	
	public override void Close()
	{
		base.Close();
		
		// The callback is dropped after one call, so a later Close without a new SetPageDele
		// reports nothing.
		if(deleShop != null)
		{
			deleShop(result);
			deleShop = null;
		}
	}
	
	private void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		deleShop = _dele;
	}
	
	private void SetPageData(CommonProductDesc _product)
	{
		Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>().text = Util.GetCaption(_product.item_name);
		Util.FindChildRecursive(gameObject, "Label_Title_01").GetComponent<UILabel>().text = Util.GetCaption(_product.item_name);

		GameObject spBox = Util.FindChildRecursive(gameObject, "Sprite_Box");
		GameObject spGold = Util.FindChildRecursive(gameObject, "Sprite_Gold");
		GameObject spGem = Util.FindChildRecursive(gameObject, "Sprite_Gem");

		// All three icons start hidden. At most one is shown, chosen by itm_type, and other types
		// show no icon.
		spBox.SetActive(false);
		spGold.SetActive(false);
		spGem.SetActive(false);

		if(_product.itm_type == DLL_Common.Enums.RewardType.Reward_FC_Gem)
		{
			spGem.SetActive(true);
			spGem.GetComponent<UISprite>().spriteName = _product.icon_name;
		}

		if(_product.itm_type == DLL_Common.Enums.RewardType.Reward_FC_Gold)
		{
			spGold.SetActive(true);
			spGold.GetComponent<UISprite>().spriteName = _product.icon_name;
		}

		if(_product.itm_type == DLL_Common.Enums.RewardType.Reward_Pack_TCBox)
		{
			spBox.SetActive(true);
			spBox.GetComponent<UISprite>().spriteName = _product.icon_name;
		}

		Util.FindChildRecursive(gameObject, "Label_RewardNum").GetComponent<UILabel>().text = _product.itm_v1.ToString("N0");

		GameObject noIAP = Util.FindChildRecursive(gameObject, "NO_IAP");
		GameObject yesIAP = Util.FindChildRecursive(gameObject, "IAP");

		// An iapcode below 1 means a gem or gold price, shown with a coin icon and price_v1. A
		// code of 1 or more is looked up in the store code table and priced with the SDK's
		// localized string.
		if(_product.iapcode < 1)
		{
			noIAP.SetActive(true);
			yesIAP.SetActive(false);
			if(_product.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gem)
			{
				Util.FindChildRecursive(noIAP, "Sprite_Icon_Gem").SetActive(true);
				Util.FindChildRecursive(noIAP, "Sprite_Icon_Gold").SetActive(false);
			}
			if(_product.price_type == DLL_Common.Enums.RewardType.Reward_FC_Gold)
			{
				Util.FindChildRecursive(noIAP, "Sprite_Icon_Gem").SetActive(false);
				Util.FindChildRecursive(noIAP, "Sprite_Icon_Gold").SetActive(true);
			}
			Util.FindChildRecursive(noIAP, "Label_OK").GetComponent<UILabel>().text = _product.price_v1.ToString("N0");
		}
		else
		{
			noIAP.SetActive(false);
			yesIAP.SetActive(true);
			StableIAPCode sc = ConfigData.theShop_StableProductsDataTable.iapcode_list.Find(delegate(StableIAPCode p) { return p.iapcode == _product.iapcode; });
			Util.FindChildRecursive(yesIAP, "Label_IAP").GetComponent<UILabel>().text = SDKManager.Instance.GetLocalizedPrice(sc);
		}
	}
	
	void OnClickOK()
	{
		result = 1;
		
		PageManager.Instance.ClosePage(gameObject.name);
	}
	
	void OnClickClose()
	{
		result = 0;
		
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
