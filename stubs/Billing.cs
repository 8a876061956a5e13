// Stand-ins for the billing plug-ins (Google in-app billing, Amazon in-app purchasing): queries answer the SKUs asked
// for, none bought; purchases and consumes fail, unpaid. Only a test's own call to CompletePurchase succeeds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	/// <summary>
	/// Every answer here comes synchronously, inside the call that asked; the Prime31 plug-in
	/// delivers its events later, once the native store replies.
	/// </summary>
	public static void init(string publicKey)
	{
		Engine.Say("billing: Google billing started");
		GoogleIABManager.billingSupportedEvent?.Invoke();
	}

	public static void queryInventory(string[] skus)
	{
		Engine.Say("billing: Google inventory asked for " + string.Join(", ", skus));
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
	}

	public static void purchaseProduct(string sku)
	{
		Engine.Say("billing: Google purchase of " + sku);
		GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: " + sku);
	}

	public static void consumeProduct(string sku)
	{
		Engine.Say("billing: Google consume of " + sku);
		GoogleIABManager.consumePurchaseFailedEvent?.Invoke("not owned: " + sku);
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;

	// A test's own call: the store answers that the product was paid for.
	public static void CompletePurchase(string sku) { purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku }); }
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Engine.Say("billing: [" + string.Join(", ", ((System.Collections.IEnumerable)obj).Cast<object>()) + "]");
		}
	}
}

public class AmazonItem
{
	public string sku;
}

public class AmazonReceipt
{
	public string sku;
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] items)
	{
		Engine.Say("billing: Amazon item data asked for " + string.Join(", ", items));
		AmazonIAPManager.itemDataRequestFinishedEvent?.Invoke(new List<string>(), items.Select(s => new AmazonItem { sku = s }).ToList());
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Engine.Say("billing: Amazon purchase of " + sku);
		AmazonIAPManager.purchaseFailedEvent?.Invoke("unpaid: " + sku);
	}

	public static void Log(string text) { Engine.Say("billing: " + text); }
}

public static class AmazonIAPManager
{
	public static Action itemDataRequestFailedEvent, purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action<string> purchaseFailedEvent, onGetUserIdResponseEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static Action<bool> onSdkAvailableEvent;

	// A test's own call: the store answers that the product was paid for.
	public static void CompletePurchase(string sku) { purchaseSuccessfulEvent?.Invoke(new AmazonReceipt { sku = sku }); }
}
