/*
 * Runs the in-app shop as a persistent singleton: Start picks the au Market or IAB back end from
 * AppData.Doc.IsAuMarket(), creates a listener kept across scene loads, and gives binding and
 * listener to a spec before its onStart. Update advances that spec's state machine each frame, and
 * queries, requests and native wrapper callbacks are forwarded to it, so callers start a fetch or
 * purchase and then poll its sync flag. RefreshCoin runs a coroutine that brings the local coin
 * value in line with the server's; the specs start it from Recovery and poll its flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//
//_/_/_/_/_/_/_/_/_/_/_/_/_/
//
// [SINGLETON CLASS]
//  mngShopEvent.cs
//
//  mngShopEvent.Product.cs
//_/_/_/_/_/_/_/_/_/_/_/_/_/
//
public partial class mngShopEvent : SingletonMonoBehaviour<mngShopEvent> {

    //=======================================================================

    private mngShopEventSpecBase m_mse;
    /// <summary>
    /// Only the binding and listener for the market chosen in Start are assigned; the other pair
    /// stays null.
    /// </summary>
    private IABBindFenbeNo m_IABBindFenbeNo;
    private IABShopEventListener m_IABShopEventListener;
    private AuMarketBindFenbeNo m_AuMarketBindFenbeNo;
    private AuShopEventListener m_AuShopEventListener;

    /// <summary>
    /// Refresh flags: exec blocks a second run while the coroutine is active, sync turns true when
    /// a run finishes either way, and error tells whether that finished run failed.
    /// </summary>
    private bool m_refreshcoin_exec;
    private bool m_refreshcoin_sync;
    private bool m_refreshcoin_error;
    //----------------------------------------------------------------
    new public void Awake() {
        //DontDestroyモードの奴で、Awakeで余計なGameObjectを参照する奴は
        //リロード後などに変なのを拾ってしまうのでチェックする。
        if (this != SingletonMonoBehaviour<mngShopEvent>.Instance) {
            // Removes only this component when another instance is the singleton, and returns so a
            // duplicate never calls DontDestroyOnLoad.
            Destroy(this);
            return;
        }
        //ずっとシーンとまたぐ処理。
        DontDestroyOnLoad(this.gameObject);
    }
    //----------------------------------------------------------------
    void Start() {
        //---------------------------------
        if (AppData.Doc.IsAuMarket() == false) {
            // GameObject.Find returns null if no object with this name exists, and the following
            // GetComponent call then throws, so the scene must contain it before Start runs.
            m_IABBindFenbeNo = GameObject.Find("IABBindFenbeNo").GetComponent<IABBindFenbeNo>();
            m_IABShopEventListener = new GameObject("IABShopEventListener").AddComponent<IABShopEventListener>();
            DontDestroyOnLoad(m_IABShopEventListener.gameObject);
            // The spec must receive binding and listener before onStart, which resets its flags
            // and puts it in its Initial state for the first Update.
            m_mse = new mngShopEventSpecIAB();
            m_mse.SetIAB(m_IABBindFenbeNo, m_IABShopEventListener);
            m_mse.onStart();

        } else {
            m_AuMarketBindFenbeNo = GameObject.Find("AuMarketBindFenbeNo").GetComponent<AuMarketBindFenbeNo>();
            m_AuMarketBindFenbeNo.AlmlBind();

            m_AuShopEventListener = new GameObject("AuShopEventListener").AddComponent<AuShopEventListener>();
            DontDestroyOnLoad(m_AuShopEventListener.gameObject);
            m_mse = new mngShopEventSpecAuMarket();
            m_mse.SetAuMarket(m_AuMarketBindFenbeNo, m_AuShopEventListener);
            m_mse.onStart();
        }

        m_refreshcoin_exec = false;
        m_refreshcoin_sync = false;
        m_refreshcoin_error = false;
        //---------------------------------
    }
    //----------------------------------------------------------------
    void Update() {
        m_mse.onUpdate();
    }
    //----------------------------------------------------------------
    public bool IsShopEnable() {
        return m_mse.IsShopEnable();
    }
    //----------------------------------------------------------------
    public void GetProduct() {
        // Both specs drop this request with a warning until the shop is enabled, leaving the
        // previous sync and result values in place.
        m_mse.GetProduct();
    }
    //----------------------------------------------------------------
    public bool IsProductSync() {
        return m_mse.IsProductSync();
    }
    //----------------------------------------------------------------
    public bool IsProductSuccess() {
        return m_mse.IsProductSuccess();
    }
    //----------------------------------------------------------------
    public GETPRODUCT_RESULT GetProductResult() {
        return m_mse.GetProductResult();
    }
    //----------------------------------------------------------------
    public Product[] GetProductArray() {
        // Returns null after any failed fetch or when the store reported a null list.
        return m_mse.GetProductArray();
    }
    //----------------------------------------------------------------
    public int GetPurchasedMonthly() {
        return m_mse.GetPurchasedMonthly();
    }
    //----------------------------------------------------------------
    public string GetAuMarketErrorString() {
        return m_mse.GetAuMarketErrorString();
    }
    //----------------------------------------------------------------
    public void Purchase(string sku) {
        m_mse.Purchase(sku);
    }
    //----------------------------------------------------------------
    public bool IsPurchaseMarketSuccess() {
        return m_mse.IsPurchaseMarketSuccess();
    }
    //----------------------------------------------------------------
    public bool IsPurchaseSync() {
        return m_mse.IsPurchaseSync();
    }
    //----------------------------------------------------------------
    public PURCHASE_RESULT GetPurchaseResult() {
        return m_mse.GetPurchaseResult();
    }
    //----------------------------------------------------------------
    public int GetPurchaseCoinTotal() {
        // Only OnPurchaseSuccess updates this total, so it is meaningful only when
        // GetPurchaseResult is Success.
        return m_mse.GetPurchaseCoinTotal();
    }
    //----------------------------------------------------------------
    public bool IsPurchaseVerifySuccess() {
        // Only the au Market spec sets this, in OnPurchaseVerifySuccess; with IAB it keeps the
        // false value from onStart.
        return m_mse.IsPurchaseVerifySuccess();
    }

    //WrapperからのCallBack用
    //=======================================================================
    public void OnGetProductsSuccess(IABBindFenbeNo.Product[] products, int purchasedMonthly) {
        // IAB products are applied only outside au Market, while the monthly purchase value is
        // stored in both cases.
        if (AppData.Doc.IsAuMarket() == false) {
            m_mse.OnGetProductsSuccess(products);
        }
        m_mse.SetPurchasedMonthly(purchasedMonthly);
    }
    //----------------------------------------------------------------
    public void OnGetProductsFailed(IABBindFenbeNo.Result result) {
        // Not filtered by market; the au Market spec does not override this, so the base no-op
        // runs there.
        m_mse.OnGetProductsFailed(result);
    }
    //----------------------------------------------------------------
    public void OnGetProductsSuccessAuMarket(AuMarketBindFenbeNo.Product[] products, int purchasedMonthly) {
        if (AppData.Doc.IsAuMarket()) {
            m_mse.OnGetProductsSuccessAuMarket(products);
        }
        m_mse.SetPurchasedMonthly(purchasedMonthly);
    }
    //----------------------------------------------------------------
    public void OnGetProductsFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
        if (AppData.Doc.IsAuMarket()) {
            m_mse.OnGetProductsFailedAuMarket(result);
        }
    }
    //----------------------------------------------------------------
    public void OnPurchaseMarketSuccess() {
        m_mse.OnPurchaseMarketSuccess();
    }
    //----------------------------------------------------------------
    public void OnPurchaseSuccess(int coinTotal) {
        m_mse.OnPurchaseSuccess(coinTotal);
    }
    //----------------------------------------------------------------
    public void OnPurchaseCanceled() {
        // The IAB spec also disables the shop and enters Recovery; the au Market spec only records
        // Canceled.
        m_mse.OnPurchaseCanceled();
    }
    //----------------------------------------------------------------
    public void OnPurchaseMaintenance() {
        m_mse.OnPurchaseMaintenance();
    }
    //----------------------------------------------------------------
    public void OnPurchaseFailed() {
        // Only the IAB spec handles this, switching to Recovery; the au Market spec inherits the
        // base no-op.
        m_mse.OnPurchaseFailed();
    }
    //----------------------------------------------------------------
    public void OnPurchaseFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
        if (AppData.Doc.IsAuMarket()) {
            m_mse.OnPurchaseFailedAuMarket(result);
        }
    }
    //----------------------------------------------------------------
    public void OnPurchaseVerifySuccess(int coinTotal) {
        m_mse.OnPurchaseVerifySuccess(coinTotal);
    }
    //=======================================================================




    //歯車UI(背景処理)
    //=======================================================================

    //----------------------------------------------------------------
    public void RefreshCoin() {

        //二重起動ブロック。ここ以外にどこから起動しても何もしない。
        if (m_refreshcoin_exec == true) {
            // While a run is active the call returns, and callers keep polling the sync flag of
            // that existing run.
            return;
        }
        m_refreshcoin_exec = true;
        m_refreshcoin_sync = false;
        m_refreshcoin_error = false;

        // The coroutine is started by name, so the string must match the method name below.
        StartCoroutine("refreshCoinTask");
    }
    //----------------------------------------------------------------
    public bool IsSyncRefreshCoin() {
        return m_refreshcoin_sync;
    }
    //----------------------------------------------------------------
    public bool IsErrorRefreshCoin() {
        return m_refreshcoin_error;
    }
    //----------------------------------------------------------------
    IEnumerator refreshCoinTask() {

        DebugCommon.LogWarning("*** refreshCoinTask (background task) start ***");

        //-----------------------------------------------------
        //ネットワークから自分の保有コイン情報を取得。
        NWSeishunCoinNum nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWSeishunCoinNum>();
        nw.Connect();
        while (nw.isDone() == false) {
            yield return 0;
        }

        //エラーになっていたらもう一度チャレンジする必要がある。
        if (nw.isError() == true) {
            DebugCommon.LogWarning("*** refreshCoinTask was error ***");
            // exec is cleared so a later RefreshCoin can retry, sync marks completion and error
            // tells the specs to schedule that retry; the request object is released before
            // leaving.
            m_refreshcoin_exec = false;
            m_refreshcoin_sync = true;
            m_refreshcoin_error = true;
            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSeishunCoinNum>();
            yield break;
        }

        //取得できていれば、プレイヤーパラメータを更新する。
        int nowcoin = 0;
        // The new total is the charged plus the free coin field of the response, each passed
        // through TsvRecBase._i; for example 120 and 30 give 150.
        nowcoin += TsvRecBase._i(nw.GetRespons.SeishunCoinCharge);
        nowcoin += TsvRecBase._i(nw.GetRespons.SeishunCoinFree);
        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSeishunCoinNum>();

        //現在のベースのコインとの差額をNewで捕捉する。
        int prevcoin = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin();
        // Only the difference is passed to SeishunCoin_Add: with a stored 100 and a server total
        // of 150 it adds 50, and with a stored 200 it passes -50.
        int addcoin = nowcoin - prevcoin;
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Add(addcoin);
        DebugCommon.LogWarning("*** refreshCoinTask :" + prevcoin + "->" + nowcoin + " ***");

        //最後に終了設定を行う。
        m_refreshcoin_exec = false;
        m_refreshcoin_sync = true;
        m_refreshcoin_error = false;
    }
    //=======================================================================
}
