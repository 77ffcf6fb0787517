/*
 * Holds the state and polling API that both store specs share. mngShopEvent calls SetIAB or
 * SetAuMarket, then onStart, then onUpdate once per frame; public GetProduct and Purchase forward
 * to the virtual onGetProduct and onPurchase, while the callback methods, mostly empty here, are
 * overridden per market to fill the protected sync, result and product fields that the Is and Get
 * methods return. Callbacks a spec does not override fall through to these no-ops.
 */
using UnityEngine;
using Product = mngShopEvent.Product;
using GETPRODUCT_RESULT = mngShopEvent.GETPRODUCT_RESULT;
using PURCHASE_RESULT = mngShopEvent.PURCHASE_RESULT;


//------------------------------------------------------------------
//baseクラス
//------------------------------------------------------------------
public class mngShopEventSpecBase {

    /// <summary>
    /// Both waits count onUpdate calls, so they are frame counts: 1800 and 300.
    /// </summary>
    protected const int GETPRODUCT1ST_WAIT  = 1800;//最初のGetProduct失敗のとき再開するまで何F待ちを行うか。
    protected const int REFRESHCOIN_WAIT    =  300;//RefreshCoinを失敗したときの再開するまで何F待ちか。


    //------------------------------------------------------------------
    protected enum STAT {
        Initial,           //初期状態
        FindManager,       //Manager群が見つかるまで、様子見。
        PrepareListener,   //ネイティブ側への呼び出しリスナー群を用意。
        GetProduct1st,     //GetProduct(1stトライ)
        GetProduct1stSync, //初回GetProduct終了同期
        GetProduct1stRetry,//リトライウェイト
        /// <summary>
        /// Recovery keeps the shop disabled until the listener's recovery flag clears and the
        /// countdown ends, then starts a coin refresh; RefreshCoin waits for that refresh and
        /// returns to Recovery on error or goes on to Standby.
        /// </summary>
        Recovery,
        RefreshCoin,
        Standby,           //もうすこし待機。
        /// <summary>
        /// OK is left only when a callback sets the state back to Recovery.
        /// </summary>
        OK,                //OK!
    };
    //------------------------------------------------------------------

    //------------------------------------------------------------------
    protected STAT m_stat;
    /// <summary>
    /// Gate checked by onGetProduct and onPurchase in both specs; set only in Standby and cleared
    /// when Recovery is entered.
    /// </summary>
    protected bool m_enable;
    /// <summary>
    /// Not reset by onStart; it starts at 0 and changes only on a successful purchase callback.
    /// </summary>
    protected int m_coinTotal;
    protected int m_purchasedMonthly;
    //------------------------------------------------------------------
    protected IABBindFenbeNo m_IABBindFenbeNo;
    protected IABShopEventListener m_IABShopEventListener;
    //------------------------------------------------------------------
    protected AuMarketBindFenbeNo m_AuMarketBindFenbeNo;
    protected AuShopEventListener m_AuShopEventListener;
    //------------------------------------------------------------------



    //------------------------------------------------------------------
	public mngShopEventSpecBase() {}
    //------------------------------------------------------------------
    public void SetIAB(IABBindFenbeNo bind, IABShopEventListener listener) {
        // mngShopEvent calls only one of SetIAB or SetAuMarket, so the fields of the other market
        // stay null.
        m_IABBindFenbeNo = bind;
        m_IABShopEventListener = listener;
    }
    //------------------------------------------------------------------
    public void SetAuMarket(AuMarketBindFenbeNo bind, AuShopEventListener listener) {
        m_AuMarketBindFenbeNo = bind;
        m_AuShopEventListener = listener;
    }
    //------------------------------------------------------------------
    protected int m_getproduct1stwait; //GETPRODUCT1ST_WAIT分のカウント。
    protected int m_refreshcoinwait;  //REFRESHCOIN_WAIT分のカウント。

    //--------------------------------------------------------------------
    public virtual void onStart() {
        // Must run after SetIAB or SetAuMarket; it does not clear m_products, m_coinTotal or the
        // countdowns.
        m_stat = STAT.Initial;
        m_enable = false;
        m_productsync = false;
        m_productresult = GETPRODUCT_RESULT.Wait;
        m_purchasesync = false;
        m_purchaseresult = PURCHASE_RESULT.Wait;
        m_PurchaseMarketSuccess = false;
        m_PurchaseVerifySuccess = false;
        m_purchasedMonthly = 0;
    }

    //--------------------------------------------------------------------
    public virtual void onUpdate() {
    }

    //--------------------------------------------------------------------
    public bool IsShopEnable() {
        //---------------------------------------
        return m_enable;
    }

    // 月額プランの購入状況を登録
    public void SetPurchasedMonthly(int purchasedMonthly) {
        m_purchasedMonthly = purchasedMonthly;
    }

    // 月額プランの購入状況を取得
    public int GetPurchasedMonthly() {
        return m_purchasedMonthly;
    }

    
    //--------------------------------------------------------------------
    public void GetProduct() {
        onGetProduct();
    }
    
    //--------------------------------------------------------------------
    public virtual void onGetProduct() {
    }
    
    //--------------------------------------------------------------------
    protected bool m_productsync;
    /// <summary>
    /// Sync turns false when a request is sent and true when a success or failure callback arrives;
    /// the result is only final once sync is true.
    /// </summary>
    protected GETPRODUCT_RESULT m_productresult;
    /// <summary>
    /// Null until a successful fetch with a non-null list, and set to null again by failure
    /// callbacks.
    /// </summary>
    protected Product[] m_products;
    //--------------------------------------------------------------------
    public bool IsProductSync() {
        //---------------------------------------
        return m_productsync;
    }
    //--------------------------------------------------------------------
    public bool IsProductSuccess() {
        //---------------------------------------
        return (m_productresult == GETPRODUCT_RESULT.Success);
    }
    //--------------------------------------------------------------------
    public GETPRODUCT_RESULT GetProductResult() {
        //---------------------------------------
        return m_productresult;
    }
    //--------------------------------------------------------------------
    public Product[] GetProductArray() {
        //---------------------------------------
        return m_products;
    }
    //--------------------------------------------------------------------
    public virtual string GetAuMarketErrorString()
    {
        //---------------------------------------
        return string.Empty;
    }
    



    //--------------------------------------------------------------------
    public void Purchase(string sku) {
        onPurchase(sku);
    }
    
    //--------------------------------------------------------------------
    public virtual void onPurchase(string sku) {
    }
    
    //--------------------------------------------------------------------
    protected bool m_PurchaseMarketSuccess;
    protected bool m_PurchaseVerifySuccess;
    /// <summary>
    /// Like the product pair, sync marks that a purchase callback has arrived and result then holds
    /// its outcome.
    /// </summary>
    protected bool m_purchasesync;
    protected PURCHASE_RESULT m_purchaseresult;
    //--------------------------------------------------------------------
    public bool IsPurchaseMarketSuccess() {
        //-------------------------------------
        return m_PurchaseMarketSuccess;
    }
    //--------------------------------------------------------------------
    public bool IsPurchaseSync() {
        //-------------------------------------
        return m_purchasesync;
    }
    //--------------------------------------------------------------------
    public PURCHASE_RESULT GetPurchaseResult() {
        //-------------------------------------
        return m_purchaseresult;
    }
    //--------------------------------------------------------------------
    public int GetPurchaseCoinTotal() {
        return m_coinTotal;
    }

    //--------------------------------------------------------------------
    public bool IsPurchaseVerifySuccess() {
        return m_PurchaseVerifySuccess;
    }

    //WrapperからのCallBack用
    //--------------------------------------------------------------------
    public virtual void OnGetProductsSuccess(IABBindFenbeNo.Product[] products) {
    }
    //--------------------------------------------------------------------
    public virtual void OnGetProductsFailed(IABBindFenbeNo.Result result) {
    }

    //WrapperからのCallBack(AuMarket)用
    //--------------------------------------------------------------------
    public virtual void OnGetProductsSuccessAuMarket(AuMarketBindFenbeNo.Product[] products) {
    }
    //--------------------------------------------------------------------
    public virtual void OnGetProductsFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
    }

    //--------------------------------------------------------------------
    public virtual void OnPurchaseMarketSuccess() {
		DebugCommon.Log("mngShopEventSpecBase.OnPurchaseMarketSuccess");
        // Neither spec overrides this, so both markets set the flag here.
        m_PurchaseMarketSuccess = true;
    }
	//--------------------------------------------------------------------
    public virtual void OnPurchaseSuccess(int coinTotal){
    }
    //--------------------------------------------------------------------
    public virtual void OnPurchaseCanceled(){
    }
    //--------------------------------------------------------------------
    public virtual void OnPurchaseMaintenance(){
    }
    //--------------------------------------------------------------------
    public virtual void OnPurchaseFailed(){
    }

    /// <summary>
    /// au Market purchase failure; the IAB spec leaves it empty.
    /// </summary>
    public virtual void OnPurchaseFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
    }

    public virtual void OnPurchaseVerifySuccess(int coinTotal) {
    }
}
