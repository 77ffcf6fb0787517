/*
 * Receives the au Market binding's static callbacks for product lists, purchases and verification,
 * and passes each on to the shop event manager. Once a product list arrives, it asks the binding
 * to start restoring earlier purchases. While the recovery flag stays true, purchase results drive
 * that restore one step at a time instead of reaching the shop. The handlers are attached in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;

/// <summary>
/// recovery is set only from the results of RecoveryFirst and RecoveryNext; while it is true,
/// purchase callbacks count as restore steps.
/// </summary>
public class AuShopEventListener : MonoBehaviour
{
	/// <summary>
	/// 課金情報の復元フラグ。
	/// </summary>
	public bool recovery { get; private set; }

	/// <summary>
	/// 商品一覧取得成功。
	/// </summary>
	/// <param name="products">取得した商品情報一覧。</param>
	private void GetProductsSuccess(AuMarketBindFenbeNo.Product[] products, int purchasedMonthly)
	{
		DebugCommon.Log("GetProductsSuccess");

		// The list is forwarded before RecoveryFirst is called, so the shop receives it whether or
		// not a restore begins.
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnGetProductsSuccessAuMarket(products, purchasedMonthly);

		//イベント開始時にSDKで課金情報復元処理を行う。
		//すでにRestore処理が行われている場合はfalseが返ってきます。
		recovery = SingletonMonoBehaviour<AuMarketBindFenbeNo>.Instance.RecoveryFirst();
	}

	/// <summary>
	/// 商品一覧取得失敗。
	/// </summary>
	/// <param name="result">エラーコード。</param>
	private void GetProductsFailed(AuSmartPass.AlmlCallbackResultCode result)
	{
		DebugCommon.Log("GetProductsFailed:" + result);

		SingletonMonoBehaviour<mngShopEvent>.Instance.OnGetProductsFailedAuMarket(result);
	}

	/// <summary>
	/// 課金処理成功。
	/// </summary>
	private void PurchaseProductSuccess(int coinTotal)
	{
		// During a restore, the result of each RecoveryNext call becomes the new flag; once it
		// returns false, later purchase callbacks reach the shop again. coinTotal is not passed on
		// for restore steps.
		DebugCommon.Log("PurchaseProductSuccess");

		//課金情報を復元するか判定します。
		if (recovery == true)
		{
			//平行して処理を行うと課金復元処理で失敗が返って来るので
			//課金復元フロー中は本来の課金処理は行いません。
			recovery = SingletonMonoBehaviour<AuMarketBindFenbeNo>.Instance.RecoveryNext();
		}
		else
		{
			SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseSuccess(coinTotal);
		}
	}

	/// <summary>
	/// 課金処理失敗。
	/// </summary>
	/// <param name="result">エラーコード。</param>
	private void PurchaseProductFailed(AuSmartPass.AlmlCallbackResultCode result)
	{
		// Failures follow the same rule: during a restore they only advance it, and the shop does
		// not see them.
		DebugCommon.Log("PurchaseProductFailed:" + result);

		//課金情報を復元するか判定します。
		if (recovery == true)
		{
			//平行して処理を行うと課金復元処理で失敗が返って来るので
			//課金復元フロー中は本来の課金処理は行いません。
			recovery = SingletonMonoBehaviour<AuMarketBindFenbeNo>.Instance.RecoveryNext();
		}
		else
		{
			SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseFailedAuMarket(result);
		}
	}

	/// <summary>
	/// au決済系ライブラリから購入完了が得られた。
	/// </summary>
	private void PurchaseMarketSuccess(string productID)
	{
		DebugCommon.Log("purchaseMarketSuccess:" + productID);

		// productID is only logged; the shop is notified without it.
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseMarketSuccess();
	}

	/// <summary>
	/// au Market検証完了
	/// </summary>
	private void PurchaseVerifySuccess(int coinTotal)
	{
		// coinTotal is passed on even while a restore is running, since this handler does not
		// check recovery.
		SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseVerifySuccess(coinTotal);
	}

	private void OnEnable()
	{
		// The events are static, so the matching removal in OnDisable is needed to keep a disabled
		// or destroyed listener from still being called.
		AuMarketBindFenbeNo.getProductsSuccess += GetProductsSuccess;
		AuMarketBindFenbeNo.getProductsFailed += GetProductsFailed;
		AuMarketBindFenbeNo.purchaseProductSuccess += PurchaseProductSuccess;
		AuMarketBindFenbeNo.purchaseProductFailed += PurchaseProductFailed;
		AuMarketBindFenbeNo.purchaseMarketSuccess += PurchaseMarketSuccess;
		AuMarketBindFenbeNo.purchaseVerifySuccess += PurchaseVerifySuccess;
	}

	private void OnDisable()
	{
		AuMarketBindFenbeNo.getProductsSuccess -= GetProductsSuccess;
		AuMarketBindFenbeNo.getProductsFailed -= GetProductsFailed;
		AuMarketBindFenbeNo.purchaseProductSuccess -= PurchaseProductSuccess;
		AuMarketBindFenbeNo.purchaseProductFailed -= PurchaseProductFailed;
		AuMarketBindFenbeNo.purchaseMarketSuccess -= PurchaseMarketSuccess;
		AuMarketBindFenbeNo.purchaseVerifySuccess -= PurchaseVerifySuccess;
	}
}
