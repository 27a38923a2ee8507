// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo): a store that lists the products with a price and sells nothing, unless a test
// sets GoogleIAB.testPurchaseSucceeds. What the player owns and has not consumed is kept in the
// save folder, as the store keeps it between launches; an owned product is not sold again.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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

		static string OwnedFile => Path.Combine(Application.persistentDataPath, "GooglePlayOwned.txt");
		static List<string> Owned() => File.Exists(OwnedFile) ? new List<string>(File.ReadAllLines(OwnedFile)) : new List<string>();

		public static void init(string publicKey)
		{
			// Fires billingSupportedEvent at once, inside the call, and ignores the key; the
			// Prime31 plugin raises it later, once the Play billing service answers.
			if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent();
		}

		public static void queryInventory(string[] skus)
		{
			var products = new List<GoogleSkuInfo>();
			for (int i = 0; i < skus.Length; i++)
				products.Add(new GoogleSkuInfo { productId = skus[i], price = "$" + (i + 1) + ".99" });
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(Owned().ConvertAll(id => new GooglePurchase { productId = id }), products);
		}

		public static void purchaseProduct(string sku)
		{
			List<string> owned = Owned();
			int refused = owned.Contains(sku) ? 7 : testPurchaseSucceeds ? 0 : 6;
			if (refused != 0)
			{
				if (GoogleIABManager.purchaseFailedEvent != null)
					GoogleIABManager.purchaseFailedEvent(refused == 7 ? "Item Already Owned" : "Billing stand-in: nothing can be bought here", refused);
				return;
			}
			owned.Add(sku);
			File.WriteAllLines(OwnedFile, owned);
			if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = sku });
		}

		public static void consumeProduct(string sku)
		{
			List<string> owned = Owned();
			if (!owned.Remove(sku))
			{
				if (GoogleIABManager.consumePurchaseFailedEvent != null)
					GoogleIABManager.consumePurchaseFailedEvent("Item not owned: " + sku);
				return;
			}
			File.WriteAllLines(OwnedFile, owned);
			if (GoogleIABManager.consumePurchaseSucceededEvent != null)
				GoogleIABManager.consumePurchaseSucceededEvent(new GooglePurchase { productId = sku });
		}
	}
}
