/*
 * Drives the IAB shop through a per-frame state machine and maps IAB callbacks onto the shared
 * product and purchase fields. It requests products after three pass-through states and retries
 * after GETPRODUCT1ST_WAIT frames on failure; on success it goes through Recovery and a coin
 * refresh before Standby enables the shop. A product callback while the listener reports recovery,
 * a canceled purchase or a failed purchase all disable the shop and send it back through Recovery,
 * which waits for the listener's recovery flag to clear, then refreshes coins via mngShopEvent and
 * retries after REFRESHCOIN_WAIT frames on a refresh error.
 */
using UnityEngine;
using Product = mngShopEvent.Product;
using GETPRODUCT_RESULT = mngShopEvent.GETPRODUCT_RESULT;
using PURCHASE_RESULT = mngShopEvent.PURCHASE_RESULT;

public class mngShopEventSpecIAB : mngShopEventSpecBase {

	public mngShopEventSpecIAB() {}


    //--------------------------------------------------------------------

    public override void onUpdate() {

        switch (m_stat) {
        case STAT.Initial:
            //------------------------
            m_stat = STAT.FindManager;
            DebugCommon.Log("mngShopEventSpecIAB *** Initial ***");
            //------------------------
            break;

        //------------------------
        case STAT.FindManager:
            //------------------------
            m_stat = STAT.PrepareListener;
            //------------------------
            break;
        //------------------------

        //------------------------
        case STAT.PrepareListener:
            //------------------------
            m_stat = STAT.GetProduct1st;
            //------------------------
            break;
        //------------------------

        //------------------------
        case STAT.GetProduct1st:
            // Sync and result are both reset before the request, so GetProduct1stSync waits for a
            // callback and then reads a fresh result.
            m_productsync = false;
            //ローカル表現に整備しておく。
            m_productresult = GETPRODUCT_RESULT.Wait;
            m_IABBindFenbeNo.GetProduct();
            //------------------------
            m_stat = STAT.GetProduct1stSync;
            //------------------------
            DebugCommon.Log("mngShopEventSpecIAB *** GetProduct1st ***");
            break;
        //------------------------


        //------------------------
        case STAT.GetProduct1stSync:
             // No timeout: the state stays here until OnGetProductsSuccess or OnGetProductsFailed
             // sets the sync flag.
             if (IsProductSync() == false) {
                break;
            }
            DebugCommon.Log("mngShopEventSpecIAB *** GetProduct1stSync");
            //------------------------
            if (IsProductSuccess() == false) {
                DebugCommon.Log("mngShopEventSpecIAB *** GetProduct1stSync [Failed] and retry...");
                //------------------------
                m_getproduct1stwait = GETPRODUCT1ST_WAIT;
                m_stat = STAT.GetProduct1stRetry;
                //------------------------
            } else {
                // Success goes through Recovery rather than Standby, so the shop is enabled only
                // after coins are refreshed: Recovery, RefreshCoin, Standby, OK.
                DebugCommon.Log("mngShopEventSpecIAB *** GetProduct1stSync [Success]");
                //------------------------
                m_stat = STAT.Recovery;
                //------------------------
            }
            break;
        //------------------------

        //------------------------
        case STAT.GetProduct1stRetry:
            // Counts down once per frame and returns to GetProduct1st at 0.
            if (m_getproduct1stwait > 0) {
                m_getproduct1stwait--;
            } else {
                DebugCommon.Log("mngShopEventSpecIAB *** GetProduct1stRetry");
                //------------------------
                m_stat = STAT.GetProduct1st;
                //------------------------
            }
            break;
        //------------------------


        //RECOVERY追加。繰り返しやがる処理は挟む。
        //------------------------
        case STAT.Recovery:
            m_enable = false;
            // Nothing else happens while the listener still reports recovery; the shop stays
            // disabled every frame.
            if ( m_IABShopEventListener.recovery == true) {
                break;
            }

            // The countdown is normally 0 after the first fetch or a callback, so the refresh
            // starts once recovery clears; after a refresh error it is 300 frames.
            if (m_refreshcoinwait > 0) {
                m_refreshcoinwait--;
            } else {
                // RefreshCoin ignores the call if a run is active, and the RefreshCoin state then
                // waits on that run.
                DebugCommon.Log("mngShopEventSpecIAB *** Recovery OK(no recovry)");
                //------------------------
                SingletonMonoBehaviour<mngShopEvent>.Instance.RefreshCoin();
                m_stat = STAT.RefreshCoin;
                //------------------------
            }
            break;
        //------------------------


        //REFRESHCOIN追加
        //------------------------
        case STAT.RefreshCoin:
            // RefreshCoin clears the sync flag when a run starts, so this waits until the
            // coroutine ends.
            if (SingletonMonoBehaviour<mngShopEvent>.Instance.IsSyncRefreshCoin() == false) {
                break;
            }
            //------------------------
            if (SingletonMonoBehaviour<mngShopEvent>.Instance.IsErrorRefreshCoin() == true) {
                // A failed refresh sets the countdown and goes back to Recovery, so refreshes
                // repeat every 300 frames until one succeeds.
                DebugCommon.Log("mngShopEventSpecIAB *** RefreshCoin Error");
                //------------------------
                m_refreshcoinwait = REFRESHCOIN_WAIT;
                m_stat = STAT.Recovery;
                //------------------------
            } else {
                DebugCommon.Log("mngShopEventSpecIAB *** RefreshCoin OK");
                //------------------------
                m_stat = STAT.Standby;
                //------------------------
            }
            break;
        //------------------------



        //------------------------
        case STAT.Standby:
            DebugCommon.Log("mngShopEventSpecIAB *** Standby");
			// Only Standby enables the shop, one frame after the refresh succeeded.
			m_enable = true;
			m_stat = STAT.OK;
        	break;
		//------------------------

        //------------------------
        case STAT.OK:
            break;
        //------------------------
        }

    }

    //--------------------------------------------------------------------
    public override void onGetProduct() {
        // Requests while the shop is disabled, including during Recovery, are dropped with a
        // warning and leave the previous sync and result values.
        if ( m_enable == false ) {
            DebugCommon.LogWarning("mngShopEventSpecIAB:not ready for IAB.");
            return;
        }

        //冗長だがオリジナルのソースに準拠しておく。

        m_productsync = false;
        m_productresult = GETPRODUCT_RESULT.Wait;
        m_IABBindFenbeNo.GetProduct();
    }
    
    //--------------------------------------------------------------------
    public override void onPurchase(string sku) {
        // A purchase while disabled is dropped, so IsPurchaseSync keeps its previous value.
        if ( m_enable == false ) {
            DebugCommon.LogWarning("mngShopEventSpecIAB:not ready for IAB.");
            return;
        }

        //冗長だがオリジナルのソースに準拠しておく。

        m_IABBindFenbeNo.PurchaseProduct( sku );
        // Flags are reset so callers polling IsPurchaseSync see the new purchase as pending until
        // a callback arrives.
        m_purchaseresult = PURCHASE_RESULT.Wait;
        m_purchasesync = false;
		m_PurchaseMarketSuccess = false;
    }
    

    //--------------------------------------------------------------------
    public override void OnGetProductsSuccess(IABBindFenbeNo.Product[] products) {
        DebugCommon.Log("mngShopEventSpecIAB.OnGetProductsSuccess");
        
        //ローカル表現を整備しておく。
        
        m_productsync = true;
        // Success is recorded even for a null list, in which case GetProductArray returns null.
        m_productresult = GETPRODUCT_RESULT.Success;
        
        if (products == null) {
            DebugCommon.Log("mngShopEventSpecIAB.OnGetProductsSuccess products is null.");
            m_products = null;
            
        } else {
            // A fresh array replaces the previous one; each native product is copied field by
            // field, and saleEnd, which is not copied, stays null.
            m_products = new Product[products.Length];
            for ( int i = 0;i<products.Length;i++ ) {
                Product wProduct = new Product();
                //ローカル表現をマージしておく。
                wProduct.valid = products[i].valid;                //有効？
                wProduct.sku = products[i].sku;                    //各OS対応sku名称
                wProduct.id = products[i].id;                      //商品ID
                wProduct.quantity = products[i].quantity;          //商品コイン数
                wProduct.discount = products[i].discount;          //通常売値[%]
                wProduct.sale = products[i].sale;                  //割高売値[%]
                wProduct.title = products[i].title;                //プロダクト名（日本語）
                wProduct.price = products[i].price;                //値段備考
                wProduct.priceValue = products[i].priceValue;      //値段備考売値
                wProduct.currency = products[i].currency;          //通貨記号
                wProduct.priveValueJPY = products[i].priveValueJPY;//日本円に正規化したもの
                m_products[i] = wProduct;
            }
        }
        
        
        // With the listener's recovery flag set, the shop is disabled and sent through Recovery
        // and a coin refresh even if it was already in OK.
        if (m_IABShopEventListener.recovery == true) {
            m_enable = false;
            m_stat = STAT.Recovery;
        }
    }

    //--------------------------------------------------------------------
    public override void OnGetProductsFailed(IABBindFenbeNo.Result result) {
        DebugCommon.Log("mngShopEventSpecIAB.OnGetProductsFailed");
        
        //ローカル表現を整備しておく。
        
        m_productsync = true;
        // A Result value outside these five cases leaves the result unchanged, which is Wait after
        // a request.
        switch (result) {
        case IABBindFenbeNo.Result.Unknown:
            m_productresult = GETPRODUCT_RESULT.Unknown;
            break;
        case IABBindFenbeNo.Result.Error:
            m_productresult = GETPRODUCT_RESULT.Error;
            break;
        case IABBindFenbeNo.Result.Maintenance:
            m_productresult = GETPRODUCT_RESULT.Maintenance;
            break;
        case IABBindFenbeNo.Result.NotSupport:
            m_productresult = GETPRODUCT_RESULT.NotSupport;
            break;
        case IABBindFenbeNo.Result.Failed:
            m_productresult = GETPRODUCT_RESULT.Failed;
            break;
        }
        // Any failure clears the product array, so GetProductArray returns null until the next
        // success.
        m_products = null;
    }
    
    //--------------------------------------------------------------------
    public override void OnPurchaseSuccess(int coinTotal) {
        DebugCommon.Log("mngShopEventSpecIAB.OnPurchaseSuccess");
        
        //ローカル表現を整備しておく。
        
        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.Success;
        // The total is kept for GetPurchaseCoinTotal until the next successful purchase.
        m_coinTotal = coinTotal;
    }
    
    
    //--------------------------------------------------------------------
    public override void OnPurchaseCanceled() {
        DebugCommon.Log("mngShopEventSpecIAB.OnPurchaseCanceled");
        
        //ローカル表現を整備しておく。

        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.Canceled;
        // A cancel disables the shop and sends it through Recovery, so coins are refreshed before
        // purchases are accepted again.
        m_enable = false;
        m_stat = STAT.Recovery;
    }
    
    //--------------------------------------------------------------------
    public override void OnPurchaseMaintenance() {
        DebugCommon.Log("mngShopEventSpecIAB.OnPurchaseMaintenance");
        
        //ローカル表現を整備しておく。

        m_purchasesync = true;
        // Maintenance only records the result; the shop stays enabled and the state is unchanged.
        m_purchaseresult = PURCHASE_RESULT.Maintenance;
    }
    
    //--------------------------------------------------------------------
    public override void OnPurchaseFailed() {
        DebugCommon.Log("mngShopEventSpecIAB.OnPurchaseFailed");

        //ローカル表現を整備しておく。
        
        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.Failed;
        // A failed purchase disables the shop and goes through Recovery and a coin refresh, as a
        // cancel does.
        m_enable = false;
        m_stat = STAT.Recovery;
    }
}
