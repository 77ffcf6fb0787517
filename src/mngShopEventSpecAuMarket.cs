/*
 * Drives the au Market shop through a per-frame state machine and turns au Market callbacks into
 * the shared product and purchase fields. After three pass-through states it requests products,
 * waits for a callback, and on failure waits GETPRODUCT1ST_WAIT frames before asking again; on
 * success it goes straight to Standby, which enables the shop. A product callback while the
 * listener's recovery flag is set, or a purchase failure with INVALID_PARAM, disables the shop and
 * enters Recovery, which waits for the flag to clear, refreshes coins through mngShopEvent and
 * returns to Standby, retrying the refresh after REFRESHCOIN_WAIT frames on error.
 */
using UnityEngine;
using Product = mngShopEvent.Product;
using GETPRODUCT_RESULT = mngShopEvent.GETPRODUCT_RESULT;
using PURCHASE_RESULT = mngShopEvent.PURCHASE_RESULT;

public class mngShopEventSpecAuMarket : mngShopEventSpecBase {

    /// <summary>
    /// Code from the last failed au Market fetch or purchase; GetAuMarketErrorString reads it, and
    /// it keeps its default until a failure arrives.
    /// </summary>
    private AuSmartPass.AlmlCallbackResultCode m_aumlresult;

	public mngShopEventSpecAuMarket() {}


    //--------------------------------------------------------------------

    public override void onUpdate() {

        switch (m_stat) {
        case STAT.Initial:
            //------------------------
            DebugCommon.Log("mngShopEventSpecAuMarket *** Initial ***");
            // With one step per frame, FindManager and PrepareListener pass straight through, so
            // the first product request is sent on the fourth onUpdate call.
            m_stat = STAT.FindManager;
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
            DebugCommon.Log("mngShopEventSpecAuMarket *** GetProduct1st ***");
            //------------------------
            m_productsync = false;
            // The callback that answers this request sets both the sync flag cleared above and the
            // result that GetProduct1stSync checks.
            m_AuMarketBindFenbeNo.GetProduct();
            //------------------------
            m_stat = STAT.GetProduct1stSync;
            //------------------------
            break;
        //------------------------


        //------------------------
        case STAT.GetProduct1stSync:
             // No timeout: the state stays here until a product callback sets the sync flag.
             if (IsProductSync() == false) {
                break;
            }
            DebugCommon.Log("mngShopEventSpecAuMarket *** GetProduct1stSync");
            //------------------------
            if (IsProductSuccess() == false) {
                DebugCommon.Log("mngShopEventSpecAuMarket *** GetProduct1stSync [Failed] and retry...");
                //------------------------
                m_getproduct1stwait = GETPRODUCT1ST_WAIT;
                m_stat = STAT.GetProduct1stRetry;
                //------------------------
            } else {
                // Unlike the IAB spec, a successful first fetch skips Recovery and RefreshCoin.
                DebugCommon.Log("mngShopEventSpecAuMarket *** GetProduct1stSync [Success]");
                //------------------------
                m_stat = STAT.Standby;
                //------------------------
            }
            break;
        //------------------------

        //------------------------
        case STAT.GetProduct1stRetry:
            // Counts down once per frame; at 0 it returns to GetProduct1st, which sends a new
            // request.
            if (m_getproduct1stwait > 0) {
                m_getproduct1stwait--;
            } else {
                DebugCommon.Log("mngShopEventSpecAuMarket *** GetProduct1stRetry");
                //------------------------
                m_stat = STAT.GetProduct1st;
                //------------------------
            }
            break;
        //------------------------


        //------------------------
        case STAT.Recovery:
            // The shop stays disabled every frame here, and nothing else happens while the
            // listener still reports recovery.
            m_enable = false;
            if ( m_AuShopEventListener.recovery == true) {
                break;
            }

            // Entered from a callback the countdown is normally already 0, so the refresh starts
            // once recovery clears; after a refresh error it starts at REFRESHCOIN_WAIT, 300
            // frames.
            if (m_refreshcoinwait > 0) {
                m_refreshcoinwait--;
            } else {
                DebugCommon.Log("mngShopEventSpecAuMarket *** Recovery OK(no recovry)");
                //------------------------
                SingletonMonoBehaviour<mngShopEvent>.Instance.RefreshCoin();
                m_stat = STAT.RefreshCoin;
                //------------------------
            }
            break;
        //------------------------


        //------------------------
        case STAT.RefreshCoin:
            // RefreshCoin cleared the sync flag when it started, so this waits for the coroutine
            // to finish.
            if (SingletonMonoBehaviour<mngShopEvent>.Instance.IsSyncRefreshCoin() == false) {
                break;
            }
            //------------------------
            if (SingletonMonoBehaviour<mngShopEvent>.Instance.IsErrorRefreshCoin() == true) {
                DebugCommon.Log("mngShopEventSpecAuMarket *** RefreshCoin Error");
                //------------------------
                m_refreshcoinwait = REFRESHCOIN_WAIT;
                m_stat = STAT.Recovery;
                //------------------------
            } else {
                DebugCommon.Log("mngShopEventSpecAuMarket *** RefreshCoin OK");
                //------------------------
                m_stat = STAT.Standby;
                //------------------------
            }
            break;
        //------------------------


        //------------------------
        case STAT.Standby:
            DebugCommon.Log("mngShopEventSpecAuMarket *** Standby");
            // This is the only place in this class that enables the shop; OK then idles until a
            // callback moves back to Recovery.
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
        // Requests before Standby, or during Recovery, are dropped; the sync and result fields
        // keep their previous values.
        if ( m_enable == false ) {
            DebugCommon.LogWarning("mngShopEventSpecAuMarket:not ready for AuMarket.");
            return;
        }

        //冗長だがオリジナルのソースに準拠しておく。

        m_productsync = false;
        m_productresult = GETPRODUCT_RESULT.Wait;
        m_AuMarketBindFenbeNo.GetProduct();
    }

    public override string GetAuMarketErrorString()
    {
        // The raw result code selects a message template, which is then formatted with the code's
        // numeric value.
        AuErrorCode.Code code = AuErrorCode.GetErrorCode(m_aumlresult);

        string mess = string.Format(AuErrorCode.mErrorMessage[(int)code], (int)m_aumlresult);
        return mess;
    }
    
    //--------------------------------------------------------------------
    public override void onPurchase(string sku) {
        // A purchase while the shop is disabled is dropped, so purchase flags keep the values of
        // the previous purchase.
        if ( m_enable == false ) {
            DebugCommon.LogWarning("mngShopEventSpecAuMarket:not ready for AuMarket.");
            return;
        }

        //冗長だがオリジナルのソースに準拠しておく。

        m_AuMarketBindFenbeNo.PurchaseProduct(sku);
        DebugCommon.Log("mngShopEventAuMarket.onPurchase:sku=" + sku);
        // Resetting the result, sync and market-success flags marks a new purchase as pending for
        // callers polling IsPurchaseSync.
        m_purchaseresult = PURCHASE_RESULT.Wait;
        m_purchasesync = false;
        m_PurchaseMarketSuccess = false;
    }
    

    //--------------------------------------------------------------------
    public override void OnGetProductsSuccessAuMarket(AuMarketBindFenbeNo.Product[] products) {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnGetProductsSuccessAuMarket");

        // Success is recorded even when the list is null, so a caller may see success with a null
        // product array.
        m_productsync = true;
        m_productresult = GETPRODUCT_RESULT.Success;

        if (products == null) {
            m_products = null;
            
        } else {
            // Each native product is copied field by field into a new mngShopEvent.Product;
            // saleEnd is not among the copied fields and stays null.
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
        
        // Without the recovery flag the state is left alone, so GetProduct1stSync picks up the
        // result on the next frame.
        if ( m_AuShopEventListener.recovery == true ) {
            DebugCommon.Log("mngShopEventSpecAuMarket.OnGetProductsSuccessAuMarket --> [Recovery]");
            m_enable = false;
            m_stat = STAT.Recovery;
        }
    }

    //--------------------------------------------------------------------
    public override void OnGetProductsFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnGetProductsFailedAuMarket");
        
        //ローカル表現を整備しておく。
        
        m_productsync = true;
        m_products = null;
        
        //strResult=INVALIDIDPASS;リトライ回数オーバー=-93とかなるので、ErrAuml側にまとめておく。
        m_productresult = GETPRODUCT_RESULT.ErrAuml;

        //注意 -93 は認証エラー。Androidメッセージが約款未承諾と間違える表現なので再分岐する。
        if (result == AuSmartPass.AlmlCallbackResultCode.INVALIDIDPASS_RETRY_OVER) {
            m_productresult = GETPRODUCT_RESULT.ErrAuml_AUIDSETTING;
        }

        // Stored last so GetAuMarketErrorString can build its message from this code.
        m_aumlresult = result;
    }
    
    //--------------------------------------------------------------------
    public override void OnPurchaseSuccess(int coinTotal) {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseSuccess");
        
        //ローカル表現を整備しておく。
        
        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.Success;
        // The total is kept for GetPurchaseCoinTotal and stays until the next successful purchase.
        m_coinTotal = coinTotal;
    }
    
    
    //--------------------------------------------------------------------
    public override void OnPurchaseCanceled() {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseCanceled");
        
        //ローカル表現を整備しておく。

        m_purchasesync = true;
        // Unlike the IAB spec, a canceled purchase leaves the shop enabled and the state
        // unchanged.
        m_purchaseresult = PURCHASE_RESULT.Canceled;
    }
    
    //--------------------------------------------------------------------
    public override void OnPurchaseMaintenance() {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseMaintenance");
        
        //ローカル表現を整備しておく。

        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.Maintenance;
    }

    //--------------------------------------------------------------------
    public override void OnPurchaseFailedAuMarket(AuSmartPass.AlmlCallbackResultCode result) {
        DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseFailedAuMarket");

        //ローカル表現を整備しておく。

        m_purchasesync = true;
        m_purchaseresult = PURCHASE_RESULT.ErrAuml;
        if (result == AuSmartPass.AlmlCallbackResultCode.INVALIDIDPASS_RETRY_OVER) {
            m_purchaseresult = PURCHASE_RESULT.ErrAuml_AUIDSETTING;
        }
        m_aumlresult = result;

        // Only INVALID_PARAM forces Recovery; other failure codes leave the shop enabled.
        if (result == AuSmartPass.AlmlCallbackResultCode.INVALID_PARAM) {
            DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseFailed --> [Recovery]");
            m_enable = false;
            m_stat = STAT.Recovery;
        }
    }

    //--------------------------------------------------------------------
    public override void OnPurchaseVerifySuccess(int coinTotal) {
		DebugCommon.Log("mngShopEventSpecAuMarket.OnPurchaseVerifySuccess");
        // coinTotal is not used here; only the verify flag is set.
        m_PurchaseVerifySuccess = true;
    }
}
