/*
 * Runs au Smart Pass in-app billing for the game. It loads the product catalogue from the game
 * server and asks the au library for receipts and purchases. Each purchase receipt goes to the
 * game server for verification, and then the item is invalidated so it can be bought again.
 * Library callbacks are routed through AuMarketEventManager's On methods. Results come back as
 * failure events from AuMarketEventManager and success events from AuVault; this component
 * subscribes to both while enabled and turns them into its own static events for the UI. State is
 * static and shared through the singleton: the product list, the jewel count from the last
 * verification, the recovery queue and the purchase waiting to be invalidated. Awake must have run
 * before any call, since it creates the au library object and finds the event manager; a separate
 * part handles license authentication and exposes its state through flags that callers read.
 */
using UnityEngine;
using AuMarketPF;

/// <summary>
/// AU課金クラス、及びAU課金コールバック
/// </summary>
public class AuMarketBindFenbeNo : SingletonMonoBehaviour<AuMarketBindFenbeNo> 
{
	/// <summary>
	/// Passed to every ConfirmReceipt, IssueReceipt and InvalidateItem call and to
	/// OnQueryInventorySucceeded, so all billing requests name the same commodity.
	/// </summary>
	public static readonly string commodityID = "YOUR_AU_COMMODITY_ID";
	/// <summary>
	/// Sent as the summary argument of IssueReceipt for each purchase.
	/// </summary>
	public static readonly string summaryStr = "FenbeNoSummary";
		
	/// <summary>
	/// Found by object name in Awake; the library callbacks forward their results through it.
	/// </summary>
	private static AuMarketEventManager eventManager;
	private static AuSmartPass auSmartPass;
    /// <summary>
    /// Filled by IGetProducts and handed to listeners as an array; it starts empty, so a sandbox
    /// receipt query before any catalogue load reports no products.
    /// </summary>
    private static ProductList productList = new ProductList();
	/// <summary>
	/// Stays null until RecoveryFirst runs; ConsumeProduct uses null to choose between loading a
	/// queue from AuVault and continuing the current one.
	/// </summary>
	private static AuVault.RecoveryQueue queue = null; // リカバリ状態
	
	#region ブリッジイベント
	
	public static event System.Action<Product[], int> getProductsSuccess = null; // 全ての商品データ取得成功時のコールバック
	public static event System.Action<AuSmartPass.AlmlCallbackResultCode> getProductsFailed = null;   // 全ての商品データ取得失敗時のコールバック
	/// <summary>
	/// Receives the jewel count from the last verification, or -1 when none was stored.
	/// </summary>
	public static event System.Action<int> purchaseProductSuccess = null;    // 商品購入に成功時のリザルトコールバック
	public static event System.Action<AuSmartPass.AlmlCallbackResultCode> purchaseProductFailed = null;    // 商品購入に失敗時のリザルトコールバック
	public static event System.Action<string> purchaseMarketSuccess = null;    // マーケットでの購入成功時のコールバック
	public static event System.Action<int> purchaseVerifySuccess = null;    // 購入検証に成功時のコールバック
    #endregion

    /// <summary>
    /// ブリッジに登録された商品情報
    /// </summary>
    public class Product
	{
		/// <summary>
		/// Set true by ProductList.Add and cleared by Refresh, so after a reload only products the
		/// server returned again are true.
		/// </summary>
		public bool valid;
		public string sku;
		public string id;
        public int quantity;
        public int discount;
        public int sale;
		public string title;
		public string price;
        public string priceValue;
		public string currency;
        /// <summary>
        /// Stays 0 when the server value does not parse, because CreateProduct reads it with
        /// TryParse.
        /// </summary>
        public int priveValueJPY;
	}

    /// <summary>
    /// ブリッジに登録された商品リスト
    /// </summary>
	class ProductList
	{
		/// <summary>
		/// Searched linearly by sku; Add keeps at most one entry per sku.
		/// </summary>
		public System.Collections.Generic.List<Product> items;
		public System.DateTime expirationDate;
        /// <summary>
        /// Parsed from the server's Purchased_monthly value; it is reset to 0 by Refresh and
        /// whenever the text does not parse.
        /// </summary>
        public int PurchasedMonthly;
		public ProductList()
		{
			expirationDate = System.DateTime.Now;
			items = new System.Collections.Generic.List<Product>();
		}
		public bool isValid { get { return (System.DateTime.Now < expirationDate); } }

		/// <summary>
		/// Merges a freshly built product by sku. A new sku is appended as is. An existing entry
		/// keeps its id, title, price and currency and takes only the new quantity, discount, sale
		/// and yen value. Either way the stored entry is marked valid. Example: re-adding sku A
		/// with quantity 5 updates the old A object in place, so arrays already handed to
		/// listeners, which hold the same objects, also see 5.
		/// </summary>
		public void Add(Product product)
		{
			var p = GetProduct(product.sku);
			if (p == null)
			{
				items.Add(product);
				p = product;
                DebugCommon.Log("Product ID = " + product.id);
            }
			else
			{
				// Refresh data
				p.quantity = product.quantity;
				p.discount = product.discount;
				p.sale = product.sale;
				p.priveValueJPY = product.priveValueJPY;
			}

			p.valid = true;
		}

		/// <summary>
		/// Returns the first entry whose sku matches exactly, or null when none does.
		/// </summary>
		public Product GetProduct(string sku)
		{
			foreach (Product elem in items)
			{
				if (elem.sku == sku) return elem;
			}
			return null;
		}

		public bool Contains(string sku)
		{
			return GetProduct(sku) != null;
		}

		/// <summary>
		/// Marks every product stale before a reload; entries are kept rather than removed, so
		/// products the server no longer returns stay in the list with valid false.
		/// </summary>
		public void Refresh()
		{
			foreach (Product elem in items)
			{
				elem.valid = false;
			}
			PurchasedMonthly = 0;
		}

		public void SetPurchasedMonthly(string purchasedMonthly)
		{
			PurchasedMonthly = 0;
            // On null or non-numeric text TryParse leaves PurchasedMonthly at 0.
            int.TryParse(purchasedMonthly, out PurchasedMonthly);
        }
	}

	/// <summary>
	/// Jewel count text from the last verification response; cleared by GetConfirmReceipt, and
	/// replaced with "-1" on consume success when still empty so that int.Parse does not throw.
	/// </summary>
	public static string m_Jewel = string.Empty;

	// サンドボックス利用
    public static bool m_isSandbox = false;

    /// <summary>
    /// Only the registered singleton instance survives: a second copy destroys its own component
    /// and returns before touching the shared statics. The survivor persists across scenes, finds
    /// the event manager and creates the au library object on its own persistent GameObject.
    /// </summary>
    void Awake()
	{
        if (this != SingletonMonoBehaviour<AuMarketBindFenbeNo>.Instance) {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
        // Needs a GameObject with this exact name that carries the component; otherwise
        // GetComponent is called on null and this line throws.
        eventManager  = GameObject.Find("AuMarketEventManager").GetComponent<AuMarketEventManager>();
		auSmartPass       = new GameObject("AuSmartPass").AddComponent<AuSmartPass>();
		DontDestroyOnLoad(auSmartPass);
    }

    /// <summary>
    /// 全商品データ取得要求
    /// </summary>
    public void GetConfirmReceipt()
	{
        DebugCommon.Log("AuMarket GetConfirmReceipt");
		// Cleared here so that a consume success without a fresh verification reports -1.
		m_Jewel = string.Empty;
		AuSmartPass.AlmlCallback callback = OnReceiptCallback;
        // サンドボックス判定
		if (AppData.Doc.IsAuSandbox() == false)
		{	// サンドボックス以外
            DebugCommon.Log("AuMarket ConfirmReceipt");
            // The result arrives later in OnReceiptCallback, which forwards it to the event
            // manager.
            auSmartPass.ConfirmReceipt(callback, string.Empty, string.Empty, commodityID, AuSmartPass.AlmlItemValidityFlag.ONLY_INVALIDATED);
        }
		else
		{	// サンドボックス
			// In sandbox no receipt query is made, and the cached catalogue is reported directly
			// with the same arguments the inventory success handler passes.
			if (getProductsSuccess != null)
			{
				getProductsSuccess(productList.items.ToArray(), productList.PurchasedMonthly);
			}
        }
    }

	/// <summary>
    /// 商品データ取得
    /// </summary>
    public void GetProduct()
	{
        m_isSandbox = AppData.Doc.IsAuSandbox();
        // Runs as a coroutine, so results arrive later through getProductsSuccess,
        // getProductsFailed or purchaseProductFailed.
        StartCoroutine(IGetProducts());
    }

    /// <summary>
    /// Loads the catalogue from the game server and chains into GetConfirmReceipt on success.
    /// Products are marked stale first, and then each returned record is merged by sku.
    /// </summary>
    System.Collections.IEnumerator IGetProducts()
    {
        bool isValid = false;
        NWPurchaseProductList nwProductList = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseProductList> ();
		DebugCommon.Log("IGetProducts:1");
        // Done before the request, so a failed load leaves every product marked invalid.
        productList.Refresh();
        int retryCount = 3;
        while (retryCount-- > 0)
        {
            nwProductList.Connect("3");
			DebugCommon.Log("IGetProducts:2");
			while (!nwProductList.isDone()) yield return null;
			DebugCommon.Log("IGetProducts:3");

            if (!nwProductList.isError())
            {
                DebugCommon.Log("IGetProducts:OK");
                foreach (var product in nwProductList.GetRespons.ProductRecord)
                {
                    productList.Add(CreateProduct(product));
                }
                // Monthly purchase count is stored beside the list and reported with it in
                // getProductsSuccess.
                productList.SetPurchasedMonthly(nwProductList.GetRespons.Purchased_monthly);
                isValid = true;
                break;
            }
            else
            {
                // Any error ends the coroutine on the first attempt. The maintenance status is
                // reported as MAINTENANCE_OR_FORCEDOFF and all other statuses as ERROR_CONCURRENT,
                // both through purchaseProductFailed rather than getProductsFailed.
                if (nwProductList.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST)
                {
                    DebugCommon.Log("IVerify:Maintenance");
                    if (purchaseProductFailed != null)
                    {
                        purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.MAINTENANCE_OR_FORCEDOFF);
                    }
                    yield break;
                }
                else
                {
                    if (purchaseProductFailed != null)
                    {
                        purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_CONCURRENT);
                    }
                    yield break;
                }
            }
        }
        if (isValid)
        {
            // The receipt query continues the flow; listeners hear getProductsSuccess only after
            // it completes.
            GetConfirmReceipt();
        }
        else
        {
            if (getProductsFailed != null) getProductsFailed(AuSmartPass.AlmlCallbackResultCode.FORCED_WITHDRAWAL);
        }
        yield return null;
    }

    /// <summary>
    /// Converts one server record: sku and id both take ProductID, and currency is fixed to JPY.
    /// Quantity, Discount and Bargain go through int.Parse, so a missing or non-numeric value
    /// throws and stops the coroutine. PriceValueJPY falls back to 0 instead.
    /// </summary>
    private Product CreateProduct(NWPurchaseProductList.Product_info_record product)
    {
        Product    setProduct = new Product();
		setProduct.sku        = product.ProductID;
		setProduct.id         = product.ProductID;
        setProduct.quantity   = int.Parse(product.Quantity);
        setProduct.discount   = int.Parse(product.Discount);
        setProduct.sale       = int.Parse(product.Bargain);
        setProduct.title      = product.ProductName;
		setProduct.price      = product.Price;                  // 表示文字列(課金1000.-)
		setProduct.priceValue = product.PriceValue;             // 課金値(1000)
		setProduct.currency   = "JPY";                          // 上記は"JPY"
        int.TryParse(product.PriceValueJPY, out setProduct.priveValueJPY);
        DebugCommon.Log("item(SKU):" + setProduct.sku + " item(ID ):" + setProduct.id + " item(Name):" + setProduct.title + " item(Price):" + setProduct.price);
		return setProduct;
    }

    /// <summary>
    /// 商品購入
    /// </summary>
	public void PurchaseProduct(string _itemID)
	{
		DebugCommon.Log("Purchase ItemID = " + _itemID);
		AuSmartPass.AlmlCallback callback = OnIssueReceiptCallback;
		// The receipt arrives later in OnIssueReceiptCallback; only an immediate RESULT_PROHIBITED
		// is reported here, and other return codes are not checked.
		AuSmartPass.AlmlResultCode resultCode =auSmartPass.IssueReceipt(callback, _itemID, commodityID, summaryStr);
        if (resultCode == AuSmartPass.AlmlResultCode.RESULT_PROHIBITED)
        {
			if (purchaseProductFailed != null) purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.RESULT_PROHIBITED);
		}
	}

    /// <summary>
    /// レシート⇒Base64
    /// </summary>
    private string GetReceipt(AuPurchase purchase)
    {
        // UTF-8 bytes of OriginalXml are Base64 encoded so the receipt travels as plain text; for
        // example, "<a/>" becomes "PGEvPg==".
        string receipt = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(purchase.OriginalXml));
        return receipt;
    }

    /// <summary>
    /// 支払検証
    /// </summary>
    System.Collections.IEnumerator IVerify(AuPurchase purchase, bool bKpiEvent = true)
	{
        // Delays the request by one frame.
        yield return null;
        NWPurchaseAuSmartPass nwPurchaseVerify = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPurchaseAuSmartPass> ();
        DebugCommon.Log("IVerify:1");
        string strReceipt = GetReceipt(purchase);
        string payInfoNo = purchase.PayInfoNo;
        int retryCount = 3;
        // Allows up to three attempts; only unrecognized error statuses reach the next pass, and
        // every other outcome ends the coroutine.
        while (retryCount-- > 0)
        {
            // Sends the Base64 receipt and the library's signature to the game server.
            nwPurchaseVerify.Connect(strReceipt, purchase.Signature, "JPY");
			DebugCommon.Log("IVerify:2");

			while (!nwPurchaseVerify.isDone()) yield return null;

			DebugCommon.Log("IVerify:3");

			if (!nwPurchaseVerify.isError())
            {
                DebugCommon.Log("IVerify:purchase");
                // 重複チェック
                payInfoNo = purchase.PayInfoNo;
                // An empty PayInfoNo list from the server is treated as a rejected receipt: the
                // stored receipt is deleted and ERROR_CONCURRENT is reported.
                if (nwPurchaseVerify.GetRespons.PayInfoNo.Count > 0) 
                {
                    // サンドボックス判定はサーバーより送られてきた支払情報場号を差し替える
                    if ( AppData.Doc.IsAuSandbox())
                    {
                        // In sandbox, the server's first number goes through RestoreXmlSandbox,
                        // which maps a 40-character value back to the sandbox constant that
                        // RepXmlSandbox replaced, and InvalidateItem gets that result.
                        payInfoNo = RestoreXmlSandbox(nwPurchaseVerify.GetRespons.PayInfoNo[0]);
                        DebugCommon.Log("PayInfoNo(Restore Sandbox):" + payInfoNo);
                    }
                    else
                    {   // KPIイベント送信
                        // Tracking is sent only outside sandbox and only when bKpiEvent is set;
                        // recovery calls pass false, so recovered receipts send no tracking event.
                        if (bKpiEvent) SetTrackPurchase(purchase);
                    }
                }
                else
                {
                    AuVault.DeleteReceipt(purchase);
                    if (purchaseProductFailed != null) purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_CONCURRENT);
                    yield break;
                }
                // 成功
                m_Jewel = nwPurchaseVerify.GetRespons.Jewel;
				// int.Parse throws if the server's Jewel value is not numeric, which would stop
				// the coroutine before invalidation.
				if( purchaseVerifySuccess != null ) purchaseVerifySuccess(int.Parse(m_Jewel));

				// 消費型（管理型）
				invalidatePurchase = purchase;
                // invalidatePurchase must be set before this call because OnInvalidateItemCallback
                // reads it to report the consumed purchase; a second verification reaching this
                // point before the callback replaces it.
                AuSmartPass.AlmlCallback callback = OnInvalidateItemCallback;
                auSmartPass.InvalidateItem(callback, purchase.ItemID, payInfoNo, commodityID);
                yield break;
            }
            else
            {
                if (nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST)
                {
                    DebugCommon.Log("IVerify:Maintenance");
                    if (purchaseProductFailed != null)
                    {
                        purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.MAINTENANCE_OR_FORCEDOFF);
                    }
                    yield break;
                }
                else
                if (nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_RECEIPT_INVALID
                    || nwPurchaseVerify.GetErrorStatus() == NetWorkError.ErrorStatus.PURCHASE_SIGN_INVALID)
                {
                    // An invalid receipt or signature is final: the stored receipt is deleted and
                    // no further attempt is made.
                    AuVault.DeleteReceipt(purchase);
                    if (purchaseProductFailed != null) purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_CONCURRENT);
                    yield break;
                }
                else
                {
                    // Other statuses are only logged, and the loop moves on to the next attempt.
                    DebugCommon.Log("IVerify:ErrorStatus" + (int)nwPurchaseVerify.GetErrorStatus());
                }
            }
        }
        // 失敗
        DebugCommon.Log("IVerify:Faild");
        // Reached after three unrecognized errors; the stored receipt is kept.
        if (purchaseProductFailed != null) purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_COMMUNICATION);
    }

    /// <summary>
    /// リカバリ検証初回
    /// </summary>
    public bool RecoveryFirst()
	{
		// Takes a queue from AuVault and starts verifying its first entry; returns false when the
		// queue is empty.
		queue = AuVault.GetRecoveryQueue();
		return RecoveryNext();
	}

    /// <summary>
    /// リカバリ検証次
    /// </summary>
    public bool RecoveryNext()
	{
		// Starts verification of one queued purchase per call, without tracking, and returns true
		// if one was started. The caller calls again to advance. Throws if no queue has been
		// loaded by RecoveryFirst.
		if (queue.Count > 0)
		{
			AuVault.RecoveryQueue.Detail detail = queue.Dequeue();
			DebugCommon.Log("Recovery Verify");
			StartCoroutine(IVerify(detail.m_purchase, false));
			return true;
		}
		return false;
	}

	#region Unity标准方法扩展

	/// <summary>
	/// Subscribes while the component is enabled: failures come from AuMarketEventManager's events
	/// and successes from AuVault's. OnDisable must remove the same eight handlers, or a disabled
	/// or destroyed component would keep receiving calls through the static events.
	/// </summary>
	private void OnEnable()
	{
        AuMarketEventManager.billingSupportedEvent += billingSupportedEvent;
        AuMarketEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        AuMarketEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        AuMarketEventManager.purchaseFailedEvent += purchaseFailedEvent;
        AuMarketEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        AuVault.queryInventorySucceededEvent += queryInventorySucceededEvent;
        AuVault.purchaseSucceededEvent += purchaseSucceededEvent;
        AuVault.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
    }

    private void OnDisable()
	{
        AuMarketEventManager.billingSupportedEvent -= billingSupportedEvent;
        AuMarketEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        AuMarketEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        AuMarketEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        AuMarketEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

        AuVault.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        AuVault.purchaseSucceededEvent -= purchaseSucceededEvent;
        AuVault.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
    }

    #endregion
    #region 课金事件

    private void billingSupportedEvent()
    {
		DebugCommon.Log("billingSupportedEvent");
    }

	private void billingNotSupportedEvent(string error)
	{
		DebugCommon.Log("billingNotSupportedEvent: " + error);
		// Reported as FORCED_WITHDRAWAL through getProductsFailed.
		if (getProductsFailed != null) getProductsFailed(AuSmartPass.AlmlCallbackResultCode.FORCED_WITHDRAWAL);
	}

	/// <summary>
	/// The inventory is only logged; listeners get the catalogue cached by IGetProducts.
	/// </summary>
	private void queryInventorySucceededEvent(AuInventory inventory)
    {
        DebugCommon.Log("queryInventorySucceededEvent: " + inventory);
		if (getProductsSuccess != null)
        {
            getProductsSuccess(productList.items.ToArray(), productList.PurchasedMonthly);
        }
    }

	private void queryInventoryFailedEvent(string error)
    {
        DebugCommon.Log("queryInventoryFailedEvent: " + error);
		if (getProductsFailed != null) getProductsFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_COMMUNICATION);
    }

    /// <summary>
    /// Notifies listeners of the market purchase first, then verifies it with tracking enabled.
    /// </summary>
    private void purchaseSucceededEvent(AuPurchase purchase)
    {
        DebugCommon.Log("purchaseSucceededEvent: " + purchase);
		// 購入成功通知
		if (purchaseMarketSuccess != null) purchaseMarketSuccess(purchase.ItemID);
		// 消費（検証）
		StartCoroutine(IVerify(purchase, true));
	}

	private void purchaseFailedEvent(AuSmartPass.AlmlCallbackResultCode _errorCode)
    {
        DebugCommon.Log("purchaseFailedEvent: " + _errorCode);
		if (purchaseProductFailed != null) 
        {
			switch (_errorCode) 
            {
			case AuSmartPass.AlmlCallbackResultCode.CANCEL:
				purchaseProductFailed(_errorCode);
				break;
			default:
				purchaseProductFailed(_errorCode);
				break;
			}
		}
	}

    /// <summary>
    /// Final step of a purchase or recovery: the stored receipt is deleted, then listeners get the
    /// jewel count from the last verification, or -1 when none was stored.
    /// </summary>
    private void consumePurchaseSucceededEvent(AuPurchase purchase)
    {
        DebugCommon.Log("consumePurchaseSucceededEvent: " + purchase);
		AuVault.DeleteReceipt(purchase);
		if( m_Jewel == string.Empty ) m_Jewel = "-1";
		// リザルトコールバック
		if (purchaseProductSuccess != null) 
		{
            purchaseProductSuccess (int.Parse (m_Jewel));
		}
    }

    private void consumePurchaseFailedEvent(string error)
    {
        DebugCommon.Log("consumePurchaseFailedEvent: " + error);
		// Consume failure reaches listeners as ERROR_CONCURRENT, not as the library's error text.
		if (purchaseProductFailed != null) purchaseProductFailed(AuSmartPass.AlmlCallbackResultCode.ERROR_CONCURRENT);
    }

	#endregion

	#region AU課金API

	/// <summary>
	/// 全商品データ取得
	/// </summary>
	private void OnReceiptCallback(AuSmartPass.AlmlResponce result)
	{
        // The cast expects the library to pass an AlmlReceiptResponce; any other type throws
        // InvalidCastException.
        var almlReceiptResponce = (AuSmartPass.AlmlReceiptResponce)result;
        DebugCommon.Log("OnReceiptCallback");
        DebugCommon.Log("Result Code:" + almlReceiptResponce.Result.ToString() + "\nReceipt:" + almlReceiptResponce.Receipt + "\nSignature:" + almlReceiptResponce.Signature);

        // Success with or without receipts counts as inventory success; every other code becomes a
        // failure that carries the code's name as text.
        switch (result.Result)
        {
            case AuSmartPass.AlmlCallbackResultCode.SUCCESS: // 正常処理(レシートあり)
                eventManager.OnQueryInventorySucceeded(auSmartPass, almlReceiptResponce, commodityID);
                break;

            case AuSmartPass.AlmlCallbackResultCode.SUCCESS_WITHOUT_RECEIPT: // 正常処理(レシートなし)
                eventManager.OnQueryInventorySucceeded(auSmartPass, almlReceiptResponce, commodityID);
                break;

            default:
                eventManager.OnQueryInventoryFailed(almlReceiptResponce.Result.ToString());
                break;
        }
    }

	/// <summary>
	/// 商品購入レシート情報取得
	/// </summary>
	private void OnIssueReceiptCallback(AuSmartPass.AlmlResponce result)
	{
        var almlReceiptResponce = (AuSmartPass.AlmlReceiptResponce)result;
        DebugCommon.Log("OnIssueReceiptCallback(Test)");
        DebugCommon.Log("Result Code:" + almlReceiptResponce.Result.ToString() + "\nReceipt:" + almlReceiptResponce.Receipt + "\nSignature:" + almlReceiptResponce.Signature);

        switch (result.Result)
        {
            case AuSmartPass.AlmlCallbackResultCode.SUCCESS:
                // In sandbox, the pay number in the receipt text is replaced in the response
                // before it is parsed below.
                if (AppData.Doc.IsAuSandbox())
                {
					almlReceiptResponce.mReceipt = RepXmlSandbox(almlReceiptResponce.Receipt);
                    DebugCommon.Log("Receipt(Replace Sandbox):" + almlReceiptResponce.Receipt);
                }

                // Only the first parsed receipt becomes the purchase; an empty array throws here.
                AuSmartPass.AlmlReceipt[] almlReceipt = auSmartPass.ReceiptParse(almlReceiptResponce.Receipt);
                AuPurchase purchase = new AuPurchase(almlReceipt[0], almlReceiptResponce.Receipt, almlReceiptResponce.Signature);
                eventManager.OnPurchaseSucceeded(purchase);
                break;

            default:
                eventManager.OnPurchaseFailed(almlReceiptResponce.Result);
                break;
        }
    }

	/// <summary>
	/// 消費（非消費型または管理型）
	/// </summary>
	private void OnInvalidateItemCallback(AuSmartPass.AlmlResponce result)
	{
        DebugCommon.Log("OnInvalidateItemCallback(Test)");
        DebugCommon.Log("Result Code:" + result.Result.ToString());

        switch (result.Result)
        {
            case AuSmartPass.AlmlCallbackResultCode.SUCCESS: // 成功
                // Reports invalidatePurchase, the purchase stored by IVerify, because the callback
                // result itself does not carry the purchase.
                eventManager.OnConsumePurchaseSucceeded(invalidatePurchase);
                break;

            default:
                eventManager.OnConsumePurchaseFailed(result.Result.ToString());
                break;
        }
    }

    #endregion

	#region metrics

    /// <summary>
    /// Looks up the purchased item by sku in the catalogue and sends its price value and JPY to
    /// TapjoyManager; items missing from the catalogue send nothing.
    /// </summary>
    public void SetTrackPurchase(AuPurchase purchase)
	{
        // 計測イベント送信
        Product product = productList.GetProduct(purchase.ItemID);
        if(product != null)SingletonMonoBehaviour<TapjoyManager>.Instance.SetTrackPurchase(product.sku, product.priceValue, product.currency, null);
    }

    #endregion

	#region AlmlAuth
	/// <summary>
	/// True only after an authorization callback returns SUCCESS; AlmlAuth resets it to false on
	/// each call.
	/// </summary>
	private bool m_IsAlmlAuth = false;
	/// <summary>
	/// True from AlmlAuth until its callback finishes; callers read IsAlmlAuthSync to wait for the
	/// result.
	/// </summary>
	private bool m_IsAlmlAuthSync = false;
	private AuSmartPass.AlmlCallbackResultCode m_AlmlAuthResultCode;
	private AuSmartPass.AlmlResultCode m_AlmlBindResultCode;

	// 認証トークン作成用
	private readonly string m_AlmlAuthSeed = "ABCDEFGHIJKL";

    private readonly string m_PayInfoNoTag = "<pay_info_no>";
    private readonly string m_PayInfoNoSandBox = "9999999999999999";
	/// <summary>
	/// Length of the random sandbox number; RestoreXmlSandbox recognizes a substituted number by
	/// this length.
	/// </summary>
	private readonly int m_PayInfoNoSandBoxNum = 40;
    /// <summary>
    /// Outside sandbox, or for empty text, the string is returned unchanged. Otherwise every
    /// occurrence of the tag followed by the sandbox constant gets the value
    /// StringGenerate.RandomStringNum(40) returns. A null string throws.
    /// </summary>
    public string RepXmlSandbox(string xmlString)
    {
        if ( AppData.Doc.IsAuSandbox() && xmlString.Length > 0)
        {
			string payInfoNo = StringGenerate.RandomStringNum(m_PayInfoNoSandBoxNum);
            return xmlString.Replace(m_PayInfoNoTag + m_PayInfoNoSandBox, m_PayInfoNoTag + payInfoNo);
        }
        return xmlString;
    }

    /// <summary>
    /// In sandbox, any 40-character value is replaced as a whole by the sandbox constant, so the
    /// result is the constant itself; other lengths and non-sandbox calls return the input.
    /// </summary>
    public string RestoreXmlSandbox(string payInfoNo)
    {
		if (AppData.Doc.IsAuSandbox() && payInfoNo.Length == m_PayInfoNoSandBoxNum)
        {
            return payInfoNo.Replace(payInfoNo, m_PayInfoNoSandBox);
        }
        return payInfoNo;
    }

    public void AlmlBind()
	{
        DebugCommon.Log("AuSmartPass AlmlBind");
        // Stored for GetAlmlBindResultCode.
        m_AlmlBindResultCode = auSmartPass.Bind();
    }

	public void AlmlUnBind()
	{
        DebugCommon.Log("AuSmartPass AlmlBind");
        auSmartPass.Unbind();
    }

	public AuSmartPass.AlmlResultCode GetAlmlBindResultCode()
    {
		return m_AlmlBindResultCode;
    }

    /// <summary>
    /// auスマートパス認証
    /// </summary>
    public void AlmlAuth()
    {
        DebugCommon.Log("AuSmartPass AlmlAuth");

		// Flags are reset before the request so pollers see a pending, unauthorized state until
		// the callback runs.
		m_IsAlmlAuth = false;
        m_IsAlmlAuthSync = true;
        AuSmartPass.AlmlCallback callback = AlmlAuthCallback;
        auSmartPass.AuthorizeLicenseUncache(callback, m_AlmlAuthSeed);
    }

    /// <summary>
    /// auスマートパス認証レスポンス
    /// </summary>
    private void AlmlAuthCallback(AuSmartPass.AlmlResponce result)
    {
        DebugCommon.Log("AuSmartPass AlmlAuthCallback");

        var almlAuthorizeLicenseResponce = (AuSmartPass.AlmlAuthorizeLicenseResponce)result;
        DebugCommon.Log("Result Code:" + almlAuthorizeLicenseResponce.Result.ToString() +
                        "\nLicense:" + almlAuthorizeLicenseResponce.License +
                        "\nCreate Time:" + almlAuthorizeLicenseResponce.CreateTime.ToString("yyyy/MM/dd HH:mm:ss") +
                        "\nAccount Status:" + almlAuthorizeLicenseResponce.AccountStatus.ToString() +
                        "\nau Smartpass(apass) Status:" + almlAuthorizeLicenseResponce.ApassStatus.ToString() +
                        "\nLifelog Status:" + almlAuthorizeLicenseResponce.LifelogStatus.ToString() +
                        "\nLicense Check Result:" + almlAuthorizeLicenseResponce.LicenseCheckResult.ToString());

        // Stored before the switch so callers can read the code for every outcome, not only
        // success.
        m_AlmlAuthResultCode = result.Result;
        switch (result.Result)
        {
            case AuSmartPass.AlmlCallbackResultCode.SUCCESS: // 成功
				m_IsAlmlAuth = true;
				break;
            
            case AuSmartPass.AlmlCallbackResultCode.GDPR_UNCONSENTED: // サービスにアクセスするためにはGDPR（一般データ保護規則）への同意が必要
                // Opens the au ID setting; m_IsAlmlAuth stays false for this outcome.
                auSmartPass.EnableAUIDSetting();
				break;

			default:
                break;
        }
        // Cleared last, after the flag and result code are set, so a poller that sees false reads
        // a complete result.
        m_IsAlmlAuthSync = false;
        DebugCommon.Log("AuSmartPass AlmlAuthCallback End");
    }
    #endregion

	#region パブリック
    public bool IsAlmlAuth()
    {
	    return m_IsAlmlAuth;
    }

	public bool IsAlmlAuthSync()
	{
		return m_IsAlmlAuthSync;
	}

	public AuSmartPass.AlmlCallbackResultCode GetAlmlAuthResultCode()
	{
	    return m_AlmlAuthResultCode;
	}
	#endregion

	#region 消費関連
	/// <summary>
	/// The first call loads the recovery queue and later calls continue it; this method never
	/// reloads the queue, so a new queue is taken only through a direct RecoveryFirst call.
	/// </summary>
	public void ConsumeProduct()
    {
        if ( queue == null )
            RecoveryFirst ();
        else
            RecoveryNext ();
    }

    public void ConsumeProductEx()
    {
        AuSmartPass.AlmlCallback callback = OnInvalidateItemCallback;
        // Invalidates a fixed item with pay number "0" and no verification; the callback reports
        // invalidatePurchase, which holds whatever IVerify set last, or null.
        auSmartPass.InvalidateItem(callback, "YOUR_AU_ITEM_ID", "0", commodityID);
    }

	#endregion
	#region Debugger
	public void TestGetReceiptLog()
	{
		// Writes the recovery queue to the log.
		AuVault.GetRecoveryQueueLog ();
		DebugCommon.Log ("GetReceiptLog");
	}

	public void TestDeleteReceiptAll()
	{
		// Removes every stored receipt, so nothing remains for recovery.
		AuVault.DeleteReceiptAll ();
		DebugCommon.Log ("DeleteReceiptAll");
	}
	#endregion
	#region 消費対象
	/// <summary>
	/// Written by IVerify just before InvalidateItem and read by OnInvalidateItemCallback.
	/// </summary>
	public AuPurchase invalidatePurchase;
	#endregion
}
