using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IABBindFenbeNo : SingletonMonoBehaviour<IABBindFenbeNo>
{

	public class Product
	{
		public bool valid;				// 有効
		public string sku;				// SKU
		public string id;				// iPhone、Android、iPhone、Windows、Amazonに対して共通の商品ID
		public int quantity;			// 商品個数
		public int discount;			// 定価（セール品のみ）
		public int sale;				// 値段
		public string title;			// 商品名（未使用）
		public string price;			// 値段（未使用）
		public string priceValue;		// 値段（数字のみ）
		public string currency;			// 通貨（GooglePlayStore）
		public int priveValueJPY;

		public Product()
		{
		}
	}

	public enum Result
	{
		Unknown,			//不明なエラー
		Error,				//エラー（リトライを促す）
		Maintenance,		//メンテナンス
		Version,			//バージョンが違う
		NotSupport,			//その機種は課金に対応していません。
		Failed,				//購入に失敗しました（リトライを促す）
		Canceled,			//購入をキャンセルしました
		OverCredit,			//上限に達してしまい購入できませんでした。
	}

	public static event Action<Product[],int> getProductsSuccess;
	public static event Action<Result> getProductsFailed;
	public static event Action<int> purchaseProductSuccess;
	public static event Action<Result> purchaseProductFailed;
	public static event Action<string> purchaseMarketSuccess;

	private const int UserCanceledErrorCode = -1005;

	private class ProductList
	{
		public List<Product> items;			// 購入できる商品の一覧
		public DateTime expirationDate;		// 商品データの有効期限（一緒に渡されてくる）
		public int PurchasedMonthly; //月額課金状態 0:未加入　1:加入中

		public ProductList()
		{
			expirationDate = DateTime.Now;
			items = new List<Product>();
		}

		public bool isValid
		{
			get { return (DateTime.Now < expirationDate); }
		}

		// 商品を追加
		public void Add(Product product)
		{
			Product item = GetProduct(product.sku);
			if (item == null)
			{
				items.Add(product);

				// ストアキーを登録
				OnePF.OpenIAB.mapSku(product.sku, OnePF.OpenIAB_Android.STORE_GOOGLE, product.id);
				OnePF.OpenIAB.mapSku(product.sku, OnePF.OpenIAB_iOS.STORE, product.id);
#if UNITY_WP8
				OnePF.OpenIAB.mapSku(product.sku, OnePF.OpenIAB_WP8.STORE, product.id);
#endif
#if UNITY_AMAZON
				OnePF.OpenIAB.mapSku(product.sku, OnePF.OpenIAB_Android.STORE_AMAZON, product.id);
#endif

				item = product;
				DebugCommon.Log("Product ID = " + product.id);
			}
			else
			{
				item.quantity = product.quantity;
				item.discount = product.discount;
				item.sale = product.sale;
				item.priveValueJPY = product.priveValueJPY;
			}

			item.valid = true;
		}

		public Product GetProduct(string sku)
		{
			foreach (Product item in items)
			{
				if (item.sku == sku)
				{
					return item;
				}
			}
			return null;
		}

		// 商品が入っているか取得
		public bool Contains(string sku)
		{
			return (GetProduct(sku) != null);
		}

		// 更新
		public void Refresh()
		{
			foreach (Product item in items)
			{
				item.valid = false;
			}
			PurchasedMonthly = 0;
		}

		public void SetPurchasedMonthly(string purchasedMonthly)
		{
			PurchasedMonthly = 0;
			int.TryParse(purchasedMonthly, out PurchasedMonthly);
		}
	}

	private static ProductList productList = new ProductList();
	private bool _isInitialized = false;
	private static IABVault.RecoveryQueue queue = null;

	public static string m_Jewel = string.Empty;

	public static string m_CurrencyCode = "JPY";

	private Product CreateProduct()
	{
		Product product = new Product();
		return product;
	}

	void Awake()
	{
		if (this != SingletonMonoBehaviour<IABBindFenbeNo>.Instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
	}

	/// <summary>
	/// OpenIABを初期化
	/// </summary>
	public void Initialize()
	{
#if (UNITY_ANDROID && UNITY_5) && !UNITY_EDITOR
		string publicKey = AndroidKey.GetPublicKey();

		OnePF.Options options = new OnePF.Options();
		options.checkInventoryTimeoutMs = 20 * 1000; //デフォルト値 + android-2.0.134108.aar:Failed to query inventory, status:7 を回避
		options.discoveryTimeoutMs = 10 * 1000;
		options.checkInventory = false;
		options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_SKIP; //意図的にRSA認証は行わない
		options.prefferedStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_GOOGLE};
		options.storeKeys = new Dictionary<string, string>
			{
				{ OnePF.OpenIAB_Android.STORE_GOOGLE,	publicKey }
			};
		options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;

		OnePF.OpenIAB.init(options);
#endif
		DebugCommon.Log("OpenIAB Initialize");
	}

	/// <summary>
	/// マスタ情報を取得
	/// </summary>
	public void GetProduct()
	{
		StartCoroutine(IGetProducts());
	}

	private IEnumerator IGetProducts()
	{
		bool isValid = false;

		NWPurchaseProductList nwProductList = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseProductList>();
		DebugCommon.Log("IGetProducts:1");
		productList.Refresh();
		int retryCount = 3;
		while(0 < retryCount--)
		{
#if (UNITY_ANDROID)
			nwProductList.Connect("2");
#else
			nwProductList.Connect(UnPolluter.platformId().ToString());
#endif
			DebugCommon.Log("IGetProducts:2");
			while(!nwProductList.isDone())
			{
				yield return null;
			}
			DebugCommon.Log("IGetProducts:3");
			if(!(nwProductList.isError()))
			{
				DebugCommon.Log("IGetProducts:OK");
				foreach (NWPurchaseProductList.Product_info_record product in nwProductList.GetRespons.ProductRecord)
				{
					productList.Add(CreateProduct(product));
				}
				productList.SetPurchasedMonthly(nwProductList.GetRespons.Purchased_monthly);
				isValid = true;
				break;
			}
			// 保守中エラーコードを期待する
			if(NetWorkError.ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST == nwProductList.GetErrorStatus())
			{
				DebugCommon.Log("IGetProducts:Maintenance");
				if (getProductsFailed != null) getProductsFailed(Result.Maintenance);
				yield break;
			}
			if (getProductsFailed != null) getProductsFailed(Result.Error);
			yield break;	
		}
		if (isValid)
		{
			Initialize();
		}
		else
		{
			if (getProductsFailed != null) getProductsFailed(Result.NotSupport);
		}
		yield return null;
	}

	//NWProductListから格納するもの
	private Product CreateProduct(NWPurchaseProductList.Product_info_record product)
	{
		Product pro = new Product();

		pro.sku = product.ProductID;
		pro.id = product.ProductID;

		pro.quantity = int.Parse(product.Quantity);
		pro.discount = int.Parse(product.Discount);
		pro.sale = int.Parse(product.Bargain);
		int.TryParse(product.PriceValueJPY, out pro.priveValueJPY);
		DebugCommon.Log("item(PriceValueJPY):" + pro.priveValueJPY);

		return pro;
	}

	public void PurchaseProduct(string sku)
	{
		// sku - 製品ID(ProductID)

		DebugCommon.Log("Purchase sku = " + sku);

#if (UNITY_ANDROID && UNITY_5) && !UNITY_EDITOR
		OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
#elif UNITY_IOS && !UNITY_EDITOR
		OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
#elif UNITY_WP8 && !UNITY_EDITOR
		OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
#elif (UNITY_AMAZON)
		OnePF.OpenIAB.purchaseProduct(sku, string.Empty);
#endif
	}

	/// <summary>
	/// レシートをBase64で取得
	/// </summary>
	private string GetReceipt(OnePF.Purchase purchase)
	{
		string bin = purchase.OriginalJson;
		string b64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(bin));
		return b64;
	}

	private IEnumerator IVerify(OnePF.Purchase purchase, bool bKpiEvent = true)
	{
		yield return null;

		NWPurchaseReceiptCheck nwPurchaseVerify = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseReceiptCheck>();
		DebugCommon.Log("IVerify:1");

		string receipt = GetReceipt(purchase);

		int retryCount = 3;
		while(0 < retryCount--)
		{
#if (UNITY_ANDROID)
			nwPurchaseVerify.Connect(receipt, purchase.Signature);
#else
			nwPurchaseVerify.Connect(GetReceipt(purchase));
#endif
			DebugCommon.Log("IVerify:2");
			while (!nwPurchaseVerify.isDone())
			{
				yield return null;
			}
			DebugCommon.Log("IVerify:3");
			if (!nwPurchaseVerify.isError())
			{
				DebugCommon.Log("IVerify:purchase");
				if (bKpiEvent)
				{
					SetTrackPurchase(purchase);
				}
				OnePF.OpenIAB.consumeProduct(purchase);
				yield break;
			}

			//サーバがバックアップ中となっている
			if (nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST)
			{
				DebugCommon.Log("IVerify:Maintenance");
				if (purchaseProductFailed != null) purchaseProductFailed(Result.Maintenance);
				yield break;
			}
			if (nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_RECEIPT_INVALID ||
				nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_SIGN_INVALID)
			{
				//検証にエラーが出た場合は、レコードから削除する
				IABVault.DeleteReceipt(purchase);

				if (purchaseProductFailed != null) purchaseProductFailed(Result.Error);
				yield break;
			}
			DebugCommon.Log("IVerify:ErrorStatus" + (int)nwPurchaseVerify.GetErrorStatus());
		}
		DebugCommon.Log("IVerify:Faild");
		if (purchaseProductFailed != null) purchaseProductFailed(Result.Failed);
	}

	private IEnumerator IApply(OnePF.Purchase purchase)
	{
		yield return null;

		NWPurchaseAndroid nwPurcaseApply = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseAndroid>();

		DebugCommon.Log("IApply:1");

		string receipt = GetReceipt(purchase);

		int retryCount = 3;
		while(0 < retryCount--)
		{
			nwPurcaseApply.Connect(receipt, purchase.Signature, m_CurrencyCode);
			DebugCommon.Log("IApply:2");
			while (!nwPurcaseApply.isDone())
			{
				yield return null;
			}
			DebugCommon.Log("IApply:3");
			if (!nwPurcaseApply.isError())
			{
				DebugCommon.Log("IApply:OK");
				m_Jewel = nwPurcaseApply.GetRespons.Jewel;
				IABVault.DeleteReceipt(purchase);
				if (purchaseProductSuccess != null) purchaseProductSuccess(int.Parse(m_Jewel));
				yield break;
			}
			//バックアップ中
			if (nwPurcaseApply.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST)
			{
				DebugCommon.Log("IApply:Maintenance");
				if (purchaseProductFailed != null) purchaseProductFailed(Result.Maintenance);
				yield break;
			}
			if (nwPurcaseApply.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_RECEIPT_INVALID ||
				nwPurcaseApply.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_SIGN_INVALID)
			{
				//検証にエラーが出た場合は、レコードから削除する
				IABVault.DeleteReceipt(purchase);

				if (purchaseProductFailed != null) purchaseProductFailed(Result.Error);
				yield break;
			}
			DebugCommon.Log("IApply:ErrorStatus" + (int)nwPurcaseApply.GetErrorStatus());
		}
		DebugCommon.Log("IApply:Faild");
		if (purchaseProductFailed != null) purchaseProductFailed(Result.Failed);
	}

	public bool RecoveryFirst()
	{
		queue = IABVault.GetRecoveryQueue();
		return RecoveryNext();
	}

	public bool RecoveryNext()
	{
		if (queue == null)
		{
			queue = IABVault.GetRecoveryQueue();
		}

		if (queue.Count > 0)
		{
			IABVault.RecoveryQueue.Detail detail = queue.Dequeue();
			if (detail.m_consumed == true)
			{
				DebugCommon.Log("Recovery Apply");
				StartCoroutine(IApply(detail.m_purchase));
			}
			else
			{
				DebugCommon.Log("Recovery Verify");
				StartCoroutine(IVerify(detail.m_purchase, false));
			}
			return true;
		}
		return false;
	}

	// スクリプト有効時にハンドラを追加
	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent; 
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent; 
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent; 
		IABVault.queryInventorySucceededEvent += queryInventorySucceededEvent; 
		IABVault.purchaseSucceededEvent += purchaseSucceededEvent; 
		IABVault.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	}

	// スクリプト無効時にハンドラを削除
	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent; 
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent; 
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent; 
		IABVault.queryInventorySucceededEvent -= queryInventorySucceededEvent; 
		IABVault.purchaseSucceededEvent -= purchaseSucceededEvent; 
		IABVault.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	}

	// 請求ライブラリ正常登録
	void billingSupportedEvent()
	{
		_isInitialized = true;
		DebugCommon.Log("billingSupportedEvent");
		List<string> skus = new List<string>();
		foreach (Product product in productList.items)
		{
			if (product.valid)
			{
				skus.Add(product.sku);
			}
		}
		OnePF.OpenIAB.queryInventory(skus.ToArray());	// 商品データの取得
	}

	// 請求ライブラリ登録失敗
	void billingNotSupportedEvent(string error)
	{
		DebugCommon.Log("billingNotSupportedEvent: " + error);
		if (getProductsFailed != null) getProductsFailed(Result.NotSupport);
	}

	// 商品情報の取得結果返却
	void queryInventorySucceededEvent(OnePF.Inventory inventory)
	{
		DebugCommon.Log("queryInventorySucceededEvent: " + inventory);
		List<Product> items = new List<Product>();
		if (inventory != null)
		{
			foreach (Product data in productList.items)
			{
				if(!(data.valid))
				{
					continue;
				}
				OnePF.SkuDetails sku = inventory.GetSkuDetails(data.sku);
				if (sku == null)
				{
					continue;
				}
				data.title = sku.Title;
				data.price = sku.Price;
				data.priceValue = sku.PriceValue;
				data.currency = sku.CurrencyCode;
				items.Add(data);
				m_CurrencyCode = sku.CurrencyCode;
			}
		}
		if (getProductsSuccess != null) getProductsSuccess(items.ToArray(), productList.PurchasedMonthly);
	}

	// エラー
	void queryInventoryFailedEvent(string error)
	{
		DebugCommon.Log("queryInventoryFailedEvent: " + error);
		if (getProductsFailed != null) getProductsFailed(Result.Error);
	}

	// 購入成功
	void purchaseSucceededEvent(OnePF.Purchase purchase)
	{
		DebugCommon.Log("purchaseSucceededEvent: " + purchase);

		if (purchaseMarketSuccess != null) purchaseMarketSuccess(purchase.Sku);

		StartCoroutine(IVerify(purchase));
	}

	// 購入失敗
	void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		DebugCommon.Log("purchaseFailedEvent: " + errorMessage);
		if (purchaseProductFailed != null)
			if (errorCode == UserCanceledErrorCode)
			{
				purchaseProductFailed(Result.Canceled);
			}
			else
			{
				purchaseProductFailed(Result.Failed);
			}
	}

	// 消費成功
	void consumePurchaseSucceededEvent(OnePF.Purchase purchase)
	{
		DebugCommon.Log("consumePurchaseSucceededEvent: " + purchase);

		StartCoroutine(IApply(purchase));
	}

	// 消費失敗
	void consumePurchaseFailedEvent(string error)
	{
		DebugCommon.Log("consumePurchaseFailedEvent: " + error);
		if (purchaseProductFailed != null) purchaseProductFailed(Result.Failed);
	}

	public void SetTrackPurchase(OnePF.Purchase purchase)
	{
		Product item = productList.GetProduct(purchase.Sku);

		if (item != null)
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SetTrackPurchase(item.sku, item.priceValue, item.currency, null);
		}
	}

	// 初期化出来ているかチェック
	public bool IsInitialized()
	{
		return _isInitialized;
	}

	public void QueryInventory()
	{
		List<string> skus = new List<string>();
		foreach (Product product in productList.items)
		{
			if (product.valid)
			{
				skus.Add(product.sku);
			}
		}
		OnePF.OpenIAB.queryInventory(skus.ToArray());	// 商品データの取得
	}

	public void ConsumeProduct()
	{
		if (queue == null)
		{
			RecoveryFirst();
		}
		else
		{
			RecoveryNext();
		}
	}
}
