/*
 * Relays IABBindFenbeNo's static billing events to mngShopEvent and drives the recovery of stored
 * receipts. Once the product list arrives, it starts recovery with RecoveryFirst. While recovery
 * is true, each purchase success or failure counts as the result of a recovered receipt and only
 * advances to the next one; none of these reach the shop UI. Handlers are attached only while the
 * component is enabled.
 */
using UnityEngine;

public class IABShopEventListener : MonoBehaviour
{
	/// <summary>
	/// True while recovered receipts are still being processed. It turns false once RecoveryNext
	/// finds the queue empty, and after that results go to the shop.
	/// </summary>
	public bool recovery { get; private set; }

	void GetProductsSuccess(IABBindFenbeNo.Product[] products, int purchasedMonthly)
	{
		DebugCommon.Log("GetProductsSuccess");
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnGetProductsSuccess(products, purchasedMonthly);

		recovery = SingletonMonoBehaviour<IABBindFenbeNo>.Instance.RecoveryFirst();
	}

	void GetProductsFailed(IABBindFenbeNo.Result result)
	{
		DebugCommon.Log("GetProductsFailed:" + result);
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnGetProductsFailed(result);
	}

	void PurchaseProductSuccess(int coinTotal)
	{
		DebugCommon.Log("PurchaseProductSuccess");
		if (recovery)
		{
			recovery = SingletonMonoBehaviour<IABBindFenbeNo>.Instance.RecoveryNext();
		}
		else
		{
			SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseSuccess(coinTotal);
		}
	}

	void PurchaseProductFailed(IABBindFenbeNo.Result result)
	{
		DebugCommon.Log("PurchaseProductFailed:" + result);
		if(recovery)
		{
			recovery = SingletonMonoBehaviour<IABBindFenbeNo>.Instance.RecoveryNext();
		}
		else
		{
			// Canceled and Maintenance get their own shop callbacks. Every other Result, including
			// Error and Failed, goes to OnPurchaseFailed.
			if (result == IABBindFenbeNo.Result.Canceled)
				SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseCanceled();
			else if (result == IABBindFenbeNo.Result.Maintenance)
				SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseMaintenance();
			else
				SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseFailed();
		}
	}

	void PurchaseMarketSuccess(string productID)
	{
		DebugCommon.Log("purchaseMarketSuccess:" + productID);
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseMarketSuccess();
	}

	void OnEnable()
	{
		IABBindFenbeNo.getProductsSuccess += GetProductsSuccess;
		IABBindFenbeNo.getProductsFailed += GetProductsFailed;
		IABBindFenbeNo.purchaseProductSuccess += PurchaseProductSuccess;
		IABBindFenbeNo.purchaseProductFailed += PurchaseProductFailed;
		IABBindFenbeNo.purchaseMarketSuccess += PurchaseMarketSuccess;
	}

	void OnDisable()
	{
		IABBindFenbeNo.getProductsSuccess -= GetProductsSuccess;
		IABBindFenbeNo.getProductsFailed -= GetProductsFailed;
		IABBindFenbeNo.purchaseProductSuccess -= PurchaseProductSuccess;
		IABBindFenbeNo.purchaseProductFailed -= PurchaseProductFailed;
		IABBindFenbeNo.purchaseMarketSuccess -= PurchaseMarketSuccess;
	}
}
