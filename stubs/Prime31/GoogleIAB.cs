// Stands in for Google Play billing through Prime31. Billing is supported, the inventory holds no
// purchases and no prices, and a purchase answers unpaid unless a test's own call to
// GoogleIAB.PayForTests has set it to pay. The licence key is not checked.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string priceCurrencyCode;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<string, int> purchaseFailedEvent;

		static GoogleIABManager()
		{
			UnityEngine.Engine.OnReset += () =>
			{
				billingSupportedEvent = null;
				billingNotSupportedEvent = null;
				queryInventorySucceededEvent = null;
				queryInventoryFailedEvent = null;
				purchaseSucceededEvent = null;
				purchaseCompleteAwaitingVerificationEvent = null;
				purchaseFailedEvent = null;
				GoogleIAB.pays = false;
				GoogleIAB.Consumed.Clear();
			};
		}

		internal static void BillingSupported() { if (null != billingSupportedEvent) billingSupportedEvent(); }
		internal static void QueryInventorySucceeded() { if (null != queryInventorySucceededEvent) queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }
		internal static void PurchaseSucceeded(string sku) { if (null != purchaseSucceededEvent) purchaseSucceededEvent(new GooglePurchase { productId = sku }); }
		internal static void PurchaseFailed(string sku) { if (null != purchaseFailedEvent) purchaseFailedEvent("Purchase of " + sku + " was not paid", 1); }
	}

	public static class GoogleIAB
	{
		internal static bool pays;

		/// <summary>The products consumed, in order.</summary>
		public static readonly List<string> Consumed = new List<string>();

		/// <summary>The stand-in's own: a test sets purchases to be paid.</summary>
		public static void PayForTests(bool value)
		{
			pays = value;
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		public static void init(string publicKey)
		{
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.QueryInventorySucceeded();
		}

		public static void purchaseProduct(string sku)
		{
			if (pays)
			{
				GoogleIABManager.PurchaseSucceeded(sku);
			}
			else
			{
				GoogleIABManager.PurchaseFailed(sku);
			}
		}

		public static void consumeProduct(string sku)
		{
			Consumed.Add(sku);
		}
	}
}
