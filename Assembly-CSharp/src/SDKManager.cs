/*
 * Lazily created singleton that starts the analytics SDKs, registers for push notifications and
 * wraps Google Play billing. The push callback stores its token in MyUserData.rpi. The billing
 * connect callback sets SuccessShopInfo from the result and CompleteBillingInfo to true, so
 * callers can poll both. Price lookups search the billing inventory and return an empty string
 * when no product has that SKU.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using DLL_DataTables.Shops;

// 외부 SDK(페이스북, 앱스플라이어, 푸시, 결제) 연결.
public class SDKManager
{
	private static SDKManager _instance;
	public static SDKManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new SDKManager();
			return _instance;
		}
	}

	// 스토어 상품 정보를 받았는지
	public static bool SuccessShopInfo = false;

	// 결제 초기화 응답을 받았는지 (성공 여부와 상관없이)
	public bool CompleteBillingInfo = false;

	public void Facebook_Init()
	{
		AnalyticsSDK.Start("Facebook");
	}

	public void Init_AppsFlyer()
	{
		AnalyticsSDK.Start("AppsFlyer");
	}

	public void Init_PushNotification()
	{
		PushSDK.Register(token => MyUserData.instance.rpi = token);
	}

	public void GetLocalInfo()
	{
		// Uses the device's current region, so the code follows the system culture setting.
		GameManager.instance.CountryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	public IEnumerator CreateGUID()
	{
		// A GUID is made only when none is stored, so the same value is kept across launches. The
		// coroutine finishes on its first step.
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("GUID")))
		{
			PlayerPrefs.SetString("GUID", System.Guid.NewGuid().ToString());
			PlayerPrefs.Save();
		}
		yield break;
	}

	public void Set_IAP_Info()
	{
		AndroidInAppPurchaseManager.Client.Connect(result =>
		{
			SuccessShopInfo = result.IsSuccess;
			CompleteBillingInfo = true;
		});
	}

	public string GetLocalizedPrice(string _productId)
	{
		GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.Products.Find(p => p.SKU == _productId);
		return product == null ? string.Empty : product.LocalizedPrice;
	}

	public string GetLocalizedPrice(StableIAPCode _code)
	{
		return GetLocalizedPrice(_code.mkt_ProductId);
	}

	// 결제가 된 경우에만 _complete 를 부른다.
	public static void purchase(string _productId, DeleGenericNoParam _complete)
	{
		AndroidInAppPurchaseManager.Client.Purchase(_productId, result =>
		{
			if (result.IsSuccess)
				_complete();
		});
	}

	public static void consume(string _productId, DeleGenericOneParam<InAPPBillingResult> _complete)
	{
		// Every consume result, success or failure, reaches _complete wrapped in an
		// InAPPBillingResult.
		AndroidInAppPurchaseManager.Client.Consume(_productId, result => _complete(new InAPPBillingResult(result)));
	}

	public void AppRate()
	{
		PageManager.Instance.OpenPage("Popup_Rate_Star", string.Empty);
	}
}
