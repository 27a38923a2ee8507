// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo): a store that lists the products with a price and sells nothing, unless a test
// sets GoogleIAB.testPurchaseSucceeds.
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
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		public static bool testPurchaseSucceeds;
		static readonly List<GooglePurchase> s_Owned = new List<GooglePurchase>();

		public static void init(string publicKey)
		{
			if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent();
		}

		public static void queryInventory(string[] skus)
		{
			var products = new List<GoogleSkuInfo>();
			for (int i = 0; i < skus.Length; i++)
				products.Add(new GoogleSkuInfo { productId = skus[i], price = "$" + (i + 1) + ".99" });
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), products);
		}

		public static void purchaseProduct(string sku)
		{
			if (!testPurchaseSucceeds)
			{
				if (GoogleIABManager.purchaseFailedEvent != null)
					GoogleIABManager.purchaseFailedEvent("Billing stand-in: nothing can be bought here", 6);
				return;
			}
			var purchase = new GooglePurchase { productId = sku };
			s_Owned.Add(purchase);
			if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(purchase);
		}

		public static void consumeProduct(string sku)
		{
			var purchase = s_Owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				if (GoogleIABManager.consumePurchaseFailedEvent != null)
					GoogleIABManager.consumePurchaseFailedEvent("Item not owned: " + sku);
				return;
			}
			s_Owned.Remove(purchase);
			if (GoogleIABManager.consumePurchaseSucceededEvent != null)
				GoogleIABManager.consumePurchaseSucceededEvent(purchase);
		}
	}
}
