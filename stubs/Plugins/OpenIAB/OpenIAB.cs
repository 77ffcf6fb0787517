// Stand-in for the OpenIAB billing plug-in: a store that sells nothing. Billing is supported, the inventory is empty
// and every purchase fails as cancelled by the user, unless a test's own call queued a paid purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace OnePF
{
	/// <summary>
	/// Answers come through OpenIABEventManager on a later frame, as the store's do.
	/// </summary>
	public class OpenIAB
	{
		/// <summary>
		/// The store's code for a purchase the user cancelled.
		/// </summary>
		private const int UserCanceledErrorCode = -1005;

		private static readonly List<string> m_TestPaidSkus = new List<string>();
		private static readonly List<Purchase> m_Owned = new List<Purchase>();
		private static int m_OrderCount = 0;

		/// <summary>
		/// What a test's own calls sold lasts until the next EngineLoop.Reset.
		/// </summary>
		static OpenIAB()
		{
			EngineLoop.AtReset(() =>
			{
				m_TestPaidSkus.Clear();
				m_Owned.Clear();
			});
		}

		public static void init(Options options)
		{
			Debug.Log("OpenIAB init");
			PluginMessenger.Post(() => OpenIABEventManager.OnBillingSupported());
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			Debug.Log("OpenIAB mapSku " + sku + " " + storeName + " " + storeSku);
		}

		/// <summary>
		/// Lists the asked products, and the purchases sold and not yet consumed.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			Inventory inventory = new Inventory(skus, new List<Purchase>(m_Owned));
			PluginMessenger.Post(() => OpenIABEventManager.OnQueryInventorySucceeded(inventory));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Debug.Log("OpenIAB purchaseProduct " + sku);
			if (!m_TestPaidSkus.Remove(sku))
			{
				PluginMessenger.Post(() => OpenIABEventManager.OnPurchaseFailed(UserCanceledErrorCode, "the stand-in store sells nothing: cancelled"));
				return;
			}

			m_OrderCount++;
			string orderId = "TEST." + m_OrderCount.ToString("D4", CultureInfo.InvariantCulture);
			JSON originalJson = new JSON();
			originalJson["orderId"] = orderId;
			originalJson["packageName"] = PackageInfo.bundleId;
			originalJson["productId"] = sku;
			originalJson["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			originalJson["purchaseState"] = 0;
			originalJson["developerPayload"] = developerPayload;
			originalJson["purchaseToken"] = Guid.NewGuid().ToString("N");
			Purchase purchase = new Purchase(orderId, sku, originalJson.serialized, string.Empty);
			m_Owned.Add(purchase);
			PluginMessenger.Post(() => OpenIABEventManager.OnPurchaseSucceeded(purchase));
		}

		/// <summary>
		/// Only a purchase that the store sold and that is not yet consumed can be consumed.
		/// </summary>
		public static void consumeProduct(Purchase purchase)
		{
			Debug.Log("OpenIAB consumeProduct " + purchase.Sku);
			int index = m_Owned.FindIndex(owned => owned.OrderId == purchase.OrderId);
			if (index < 0)
			{
				PluginMessenger.Post(() => OpenIABEventManager.OnConsumePurchaseFailed("the stand-in store did not sell " + purchase.OrderId + " or it is consumed"));
				return;
			}
			m_Owned.RemoveAt(index);
			PluginMessenger.Post(() => OpenIABEventManager.OnConsumePurchaseSucceeded(purchase));
		}

		/// <summary>
		/// For tests only: the next purchaseProduct of this sku is paid.
		/// </summary>
		public static void TestQueuePaidPurchase(string sku)
		{
			m_TestPaidSkus.Add(sku);
		}
	}
}
