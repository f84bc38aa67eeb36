// Stands in for the Android billing plugin (Google Play store): no store is reachable here, so every request answers "billing unavailable" and nothing is ever paid.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager
{
	public const int BILLING_UNAVAILABLE = 3;

	public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();

	public readonly AndroidInventory Inventory = new AndroidInventory();

	public void Connect(Action<BillingResult> onSetupFinished) { onSetupFinished(Unavailable()); }

	public void Purchase(string sku, Action<BillingResult> onPurchased) { onPurchased(Unavailable()); }

	public void Consume(string sku, Action<BillingResult> onConsumed) { onConsumed(Unavailable()); }

	static BillingResult Unavailable() { return new BillingResult(BILLING_UNAVAILABLE, "Billing service unavailable", new GooglePurchaseTemplate()); }
}

public class AndroidInventory
{
	public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class GoogleProductTemplate
{
	public string SKU;
	public string LocalizedPrice;
}

public class GooglePurchaseTemplate
{
	public string OriginalJson = string.Empty;
	public string Signature = string.Empty;
}

public class BillingResult
{
	public readonly int Response;
	public readonly string Message;
	public readonly GooglePurchaseTemplate Purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		Response = response;
		Message = message;
		Purchase = purchase;
	}

	public bool IsSuccess { get { return Response == 0; } }
}
