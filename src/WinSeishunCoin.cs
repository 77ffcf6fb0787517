/*
 * Runs a window for buying coin packs, with two pages chosen by m_PgNo: page 0 lists one plate per
 * product and page 1 shows the selected pack with a buy button. When page 0 is enabled with
 * m_IsProduct set, the ProductCheck coroutine fetches the product list from mngShopEvent, stores
 * it in GHData.Doc, rebuilds the plates and calls Open; on any failure it shows a popup and
 * closes. Tapping a plate switches to page 1 and reopens the window. OnTapBuy then starts
 * PurchaseCheck, which waits for the store, shows the result, credits coins and closes.
 * GHData.Doc.IsJewelBuy is the shared in-progress flag that blocks close, buy and back, and each
 * exit of PurchaseCheck clears it with JewelBuyEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinSeishunCoin : MenuBase {
  public UIGrid Grid ;
  public GameObject PlatePrefab ;
  public GameObject m_WinWebView_L ;
  //==========================================================================
  //   定義
  //==========================================================================

  private List<PltSeishunCoin>	m_PltList ;					// Plate
  /// <summary>
  /// 0 is the plate list page and 1 is the selected-pack page; OnOpen, OnEnable and OnTapClose all
  /// branch on it.
  /// </summary>
  private	int					m_PgNo ;						// ページ番号
  /// <summary>
  /// True while the product list still has to be fetched. In that state Open only shows the page
  /// instead of calling base.Open. ProductCheck clears it on success, and OnTapPlate clears it so
  /// page 1 opens normally.
  /// </summary>
  private	bool				m_IsProduct ;					// 商品情報更新フラグ
  /// <summary>
  /// Mirrors the latest OnApplicationPause argument; PurchaseCheck waits on it after a pause.
  /// </summary>
  private	bool				m_IsPause ;
  /// <summary>
  /// Latched true by any pause and cleared only by PurchaseCheck, so it records that a pause
  /// happened even after the app has resumed.
  /// </summary>
  private	bool				m_IsPauseCheck ;
  /// <summary>
  /// Parent for the web view window. It falls back to this window's parent the first time a web
  /// view is needed without a parent set.
  /// </summary>
  private	GameObject			m_WebParent ;

  /// <summary>
  /// Optional; if this is never called, OnTapTokusho and OnTapShikin use transform.parent instead.
  /// </summary>
  public void SetWebWinParent(GameObject obj)
  {
    m_WebParent = obj;
  }

  //==========================================================================
  //   overrideメソッド
  //==========================================================================
  ///<summary>
  ///これは起動時に呼ばれます
  ///</summary>
  protected override void Awake()
  {
    base.Awake();

    // Start on page 0 with a fetch pending, so the OnEnable that runs before Start launches
    // ProductCheck; m_PltList is still null at that point, so ActivePlate is skipped there.
    m_PgNo				= 0 ;
    m_IsProduct			= true ;
  }

  ///<summary>
  ///初期化処理
  ///</summary>
  protected override void Start()
  {
    PlateInit();

    base.Start();

    SetSyspopCheck();

    ActivePlate(m_PltList.Count, false);
    
    // 各ボタンにイベントを登録する
    SetBtnLink("BtnTokusho", new EventDelegate.Callback(this.OnTapTokusho), null, true);
    SetBtnLink("BtnShikin", new EventDelegate.Callback(this.OnTapShikin), null, true);
    SetBtnLink("BtnBuy" , new EventDelegate.Callback(this.OnTapBuy), null, true);

    SetAllBtnEvent("close", null, true);
    SetAllBtnLink(IsEnable);
    
    SetAllBtnLink(this.ValBuy);
    
    OnOpen();
    BtnInitEnd();
  }

  protected override void OnOpen() {
    SetActive(m_PgNo, true);
    switch(m_PgNo) {
      case 1:
        {
          // Page 1 describes the pack picked on page 0. When the user data reports a sale, the
          // sale amount is added before display, e.g. quantity 100 and sale 20 shows "× 120".
          mngShopEvent.Product pt = GHData.Doc.ProductFind(GHData.Doc.SCoinBuySelect());
          if (SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale()) {
            pt.quantity += pt.sale;
          }
          SetLabelText("LblNum", "× "+pt.quantity);
          SetLabelText("LblPrice", pt.price);
        }
        break;
      default:
      break;
    }
  }

  ///<summary>
  ///Window処理
  ///</summary>
  public override void Open()
  {
    // Pending-fetch path: activating the GameObject fires OnEnable, which starts ProductCheck on
    // page 0. ProductCheck then clears m_IsProduct and calls Open again, so this time base.Open
    // runs.
    if (m_IsProduct) {
      SetActive(m_PgNo, true);
      this.gameObject.SetActive(true);
      return;
    }

    // Skip base.Open when the window is already opening or already open (Stay).
    if (m_MenuWindow.State == (MenuListView.WindowState.Open)) {
      return ;
    }

    if (m_MenuWindow.State == MenuListView.WindowState.Stay) {
      return ;
    }

    base.Open();
  }

  //==========================================================================
  //   メソッド
  //==========================================================================
  void OnEnable() {
    // Only the list page fetches products; page 1 reuses the data fetched for page 0.
    if (m_PgNo != 0) {
      return;
    }

    if (m_IsProduct) {
      if (m_PltList != null) {
        ActivePlate(m_PltList.Count, false);
      }

      StartCoroutine("ProductCheck");
    }

    // StartCoroutine runs ProductCheck up to its first yield, so an early failure has already
    // closed by here; on the success path m_IsProduct stays true until ProductCheck clears it
    // frames later.
    m_IsProduct = true;
  }

  private void Update() {
    if (GHData.Doc.IsJewelBuy()) {
      return;
    }

    // Checks run only when the window is fully open and no purchase is running. Once the coin
    // count reaches GHData.Doc.SCoinBuyLimit(), the window explains why and closes.
    if (m_MenuWindow.State != MenuListView.WindowState.Stay) {
      return;
    }

    if ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin() >= GHData.Doc.SCoinBuyLimit() ) {
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.NOMORE_PURCHASE_COIN, string.Empty);
      DebugCommon.LogWarning("999000枚以上所持している場合は新たに購入できません。");
      OnTapClose();
    }

    // Back-key handling runs after the guards above, so it is also ignored during a purchase or
    // while the window is animating.
    AndroidEscape();
  }

  /// <summary>
  /// Each guard blocks closing by the back key while something else owns the screen: a system
  /// popup, an open/close animation, a purchase or a comms check.
  /// </summary>
  protected override void AndroidEscape()
  {
    // Androidの操作でなければ抜ける
    if (!SystemInput.IsAndroidEscape()) {
      return;
    }

    // システムポップが開いていたら何もしない
    if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
      return;
    }

    // オープンとか閉じるの表示中は何もしない
    if (m_MenuWindow.State != MenuListView.WindowState.Stay) {
      return;
    }

    // 購入処理中なら何もしない
    if (GHData.Doc.IsJewelBuy()) {
      return;
    }

    // 通信チェック中なら何もしない
    if (IsComm()) {
      return;
    }

    OnTapClose();
  }

  /// <summary>
  /// ゲーム一時停止処理
  /// </summary>
  /// <param name="pauseStatus">ポーズ状態</param>
  private void OnApplicationPause(bool pauseStatus)
  {
    // Resuming sets m_IsPause false but leaves m_IsPauseCheck set, so PurchaseCheck can still see
    // that a pause occurred.
    m_IsPause = pauseStatus;

    if (m_IsPause)
    {
      m_IsPauseCheck = true;
    }
  }

  //==========================================================================
  //   処理
  //==========================================================================
  public override void OnTapClose()
  {
    // Closing is refused while a purchase runs; PurchaseCheck ends the purchase before it closes.
    if (GHData.Doc.IsJewelBuy()) {
      return;
    }
    // Forces a fresh product fetch on the next open of page 0.
    m_IsProduct = true;

    base.OnTapClose();
    // Closing page 1 returns to the list: the pack selection is reset and this window is reopened
    // later on page 0, which refetches products.
    if (m_PgNo == 1) {
      m_PgNo = 0 ;
      GHData.Doc.SCoinBuyReset();
      SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinSeishunCoin>();
      return ;
    }
    m_PgNo = 0 ;
    // From page 0, a recorded menu index (0 or more) is opened next, and the record is then
    // cleared.
    if (GHData.Doc.MenuSelect() >= 0) {
      SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(GHData.Doc.MenuSelect());
      GHData.Doc.MenuReset();
    }
  }

  public void OnTapBuy() {
    if (GHData.Doc.IsJewelBuy()) {
      return;
    }

    // The analytics event is tagged GAME when the current scene is "GameMain" and HOME otherwise.
    TapjoyManager.EventParam evt = TapjoyManager.EventParam.HOME;
    if (SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain")) {
      evt = TapjoyManager.EventParam.GAME;
    }
    TapjoyManager.PurchaseID pid = SingletonMonoBehaviour<TapjoyManager>.Instance.GetPurchaseId(GHData.Doc.SCoinBuySelect());
    SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase( TapjoyManager.EventKind.PURCHASE_PUSH_BUY, evt, (int)pid);

    // Marks the purchase as running before the coroutine starts, so close, back and ValBuy are
    // blocked at once; PurchaseCheck clears it.
    GHData.Doc.JewelBuyStart();
    StartCoroutine("PurchaseCheck");
  }
  public void OnTapPlate() {
    // Bound to each plate's ReOpen in CreatePlate. With page 1 set, OnEnable skips the fetch, and
    // with m_IsProduct false, Open goes through base.Open.
    m_PgNo = 1 ;
    m_IsProduct = false ;
    SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinSeishunCoin>();
  }

  // 特商法webview
  public void OnTapTokusho()
  {
    // Hides this window, selects the URL kind and opens the web view. If MenuOpen returns false, a
    // new web view prefab is added under m_WebParent. This window is then queued to reopen with a
    // fresh product fetch.
    SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();

    GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.AOSCT);

    if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
    {
      // 親設定
      if (m_WebParent == null)
      {
        m_WebParent = transform.parent.gameObject;
      }

      NGUITools.AddChild(m_WebParent, m_WinWebView_L);
    }

    m_IsProduct = true;
    SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinSeishunCoin>();
  }

  // 決済webview
  public void OnTapShikin()
  {
    // Same flow as OnTapTokusho, but with the settlement URL kind.
    SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();

    GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.SETTLEMENT);

    if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinWebView_L>())
    {
      // 親設定
      if (m_WebParent == null)
      {
        m_WebParent = transform.parent.gameObject;
      }

      NGUITools.AddChild(m_WebParent, m_WinWebView_L);
    }

    m_IsProduct = true;
    SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinSeishunCoin>();
  }

  /// <summary>
  /// False while a purchase runs.
  /// </summary>
  public bool ValBuy() {
    return !GHData.Doc.IsJewelBuy();
  }

  /// <summary>
  /// Reuses existing plates and creates only missing ones. Example: 3 plates and 5 products creates
  /// 2 more; 5 plates and 3 products hides the last 2. Each active plate is re-initialised with its
  /// product id, and then the grid is repositioned.
  /// </summary>
  private void PlateInit() {
    List<mngShopEvent.Product> dt = GHData.Doc.ProductFindAll();
    if (m_PltList == null) {
      m_PltList = new List<PltSeishunCoin>();
      for (int i = 0 ; i < dt.Count ; i ++) {
        CreatePlate(i);
      }
    }

    if (m_PltList.Count < dt.Count) {
      for (int i = m_PltList.Count ; i < dt.Count ; i ++) {
        CreatePlate(i);
      }
    }

    for (int i = 0 ; i < dt.Count ; i ++) {
      m_PltList[i].OnInit(dt[i].id);
      m_PltList[i].SetActive(true);
    }

    for (int i = dt.Count ; i < m_PltList.Count ; i ++) {
      m_PltList[i].SetActive(false);
    }

    Grid.Reposition();
  }
  private void CreatePlate(int i) {
    GameObject gObj = NGUITools.AddChild(this.Grid.gameObject, PlatePrefab);
    PltSeishunCoin Plt = gObj.AddComponent<PltSeishunCoin>() ;
    // Plates are named by the prefab name plus their index, e.g. index 2 gives the name plus "2".
    gObj.name = PlatePrefab.name + i.ToString();
    Plt.ReOpen = this.OnTapPlate ;
    Plt.val = IsEnable ;
    m_PltList.Add(Plt) ;
  }
  /// <summary>
  /// max must not exceed m_PltList.Count, or the indexer throws.
  /// </summary>
  private void ActivePlate(int max, bool vis) {
    if(m_PltList == null) {
      return;
    }

    for (int i = 0 ; i < max ; i ++) {
      m_PltList[i].SetActive(vis);
    }
  }

  private IEnumerator ProductCheck()
  {
    // 課金情報取得可能か
    if (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsShopEnable()) {
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_FAILED, string.Empty);
      OnTapClose();
      yield break;
    }

    // 商品一覧取得開始
    DebugCommon.Log("GetProduct Start.");
    SingletonMonoBehaviour<mngShopEvent>.Instance.GetProduct();
    // Waits one frame after the request, then polls every frame with no timeout until the product
    // sync completes.
    yield return 0;
    while (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsProductSync()) {
      yield return 0;
    }

    DebugCommon.Log("IsProductSync.");
    DebugCommon.Log("GetProductResult is " + SingletonMonoBehaviour<mngShopEvent>.Instance.GetProductResult().ToString());
    // An unsuccessful fetch ends here. Otherwise the switch still checks the detailed result, and
    // every case except Success closes the window.
    if (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsProductSuccess()) {
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_PRODUCT_ERROR, string.Empty);
      OnTapClose();
      yield break;
    }

    switch (SingletonMonoBehaviour<mngShopEvent>.Instance.GetProductResult()) {
      case mngShopEvent.GETPRODUCT_RESULT.Success:
      break;
      case mngShopEvent.GETPRODUCT_RESULT.Error:
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_ERROR, string.Empty);
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.Maintenance:
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_MAINTENANCE, string.Empty);
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.Unknown:
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_UNKNOWN, string.Empty);
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.NotSupport:
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_NOTSUPPORT, string.Empty);
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.Failed:
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_FAILD, string.Empty);
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.ErrAuml:
        SingletonMonoBehaviour<SysPopManager>.Instance.ShowText(SingletonMonoBehaviour<mngShopEvent>.Instance.GetAuMarketErrorString());
        OnTapClose();
      yield break;
      case mngShopEvent.GETPRODUCT_RESULT.ErrAuml_AUIDSETTING:
        // Yes/no variant: waits until the popup is gone and calls CallAUIDSetting only for the yes
        // button, then closes either way.
        SingletonMonoBehaviour<SysPopManager>.Instance.ShowTextYN(SingletonMonoBehaviour<mngShopEvent>.Instance.GetAuMarketErrorString());
        yield return 0;
        while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
          yield return 0;
        }
        if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_YES)
        {
          CallAUIDSetting();
        }
        OnTapClose();
      yield break;
    }
    // 成功した
    GHData.Doc.ProductUpdate(SingletonMonoBehaviour<mngShopEvent>.Instance.GetProductArray() );
    SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().PurchasedMonthly_Set(SingletonMonoBehaviour<mngShopEvent>.Instance.GetPurchasedMonthly());
    m_IsProduct = false;

    // メッセージ表示をここで行う
    List<mngShopEvent.Product> dt = GHData.Doc.ProductFindAll();
    // If any product's JPY price makes IsAgeMaxOver true, one warning is shown; the plates are
    // still built.
    bool buyvis = true;
    for (int i = 0 ; i < dt.Count ; i ++) {
      if (GHData.Doc.IsAgeMaxOver(dt[i].priveValueJPY)) {
        buyvis = false;
      }
    }
    if (!buyvis) {
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.MONTH_PURCHASE_MAXJEWEL, string.Empty);
    }

    PlateInit();
    Open();
  }

  private IEnumerator PurchaseCheck()
  {
    // 課金情報取得可能か
    if (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsShopEnable()) {
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_FAILED, string.Empty);
      GHData.Doc.SCoinBuyReset();
      m_PgNo = 0 ;
      GHData.Doc.JewelBuyEnd();
      OnTapClose();
      yield break;
    }

    // 購入開始
    DebugCommon.Log("Purchase Start.");
    int frame = 0;

    string buyid = GHData.Doc.SCoinBuySelect();
    mngShopEvent.Product dt = GHData.Doc.ProductFind(buyid);

    SingletonMonoBehaviour<mngShopEvent>.Instance.Purchase(dt.sku);
    yield return 0;

    // Without IsAuMarket, a purchase that neither syncs nor reports market success gives up
    // silently. frame passes 30 on the 32nd poll, and the purchase is then ended and the window
    // closed.
    bool WatchCancel = true;
    if(AppData.Doc.IsAuMarket())
    {
      WatchCancel = false;
    }

    while (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseSync()) {
      // 最終了承時であればWatchCancelに関係なく決済中に移行
      if(SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseMarketSuccess())
      {
        break;
      }

      if (WatchCancel) {
        if (frame > 30) {
          GHData.Doc.JewelBuyEnd();
          OnTapClose();
          yield break;
        }
        frame++;
      }
      yield return 0;
    }
    if (SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseMarketSuccess())
    {
      DebugCommon.Log("Purchase show syspop.");
      frame = 0;

      // A popup without buttons stays up until the sync completes; frame now counts the frames
      // spent waiting.
      SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnNone(TextUtility.ID.PURCHASE_CONNECT, string.Empty);

      yield return 0;

      m_IsPauseCheck = false;

      while (!SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseSync())
      {
        // On the IsAuMarket path, after a pause the loop waits until the app resumes. If
        // verification succeeded but the sync has not, the purchase is reported to mngShopEvent as
        // canceled.
        if (AppData.Doc.IsAuMarket() && m_IsPauseCheck)
        {
          // 次は割り込みを無しにしていく
          m_IsPauseCheck = false;

          do
          {
            yield return 0;
          } while (m_IsPause);

          // IAPのバックグラウンド処理を判定させる.
          if(SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseVerifySuccess())
          {
            // 検証も同期取得もできているので処理を進める.
            if(SingletonMonoBehaviour<mngShopEvent>.Instance.IsPurchaseSync())
            {
              break;
            }

            SingletonMonoBehaviour<mngShopEvent>.Instance.OnPurchaseFailedAuMarket(AuSmartPass.AlmlCallbackResultCode.AULM_BILLING_CANCELED);
          }
        }

        frame++;
        yield return 0;
      }
      DebugCommon.Log("Purchase PurchaseSync.");
      // Keeps the connecting popup up for at least 30 frames; e.g. a sync after 12 frames adds 18
      // more.
      while (frame < 30) {
        frame++;
        yield return 0;
      }
      SingletonMonoBehaviour<SysPopManager>.Instance.Close();

      // システムポップが閉じるまで待つ
      yield return 0;
      // Waits for the popup to be fully hidden before the result popup is shown.
      while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
        yield return 0;
      }
      yield return 0; 
    }

    DebugCommon.Log("IsPurchase Sync.");
    DebugCommon.Log("GetPurchaseResult is " + SingletonMonoBehaviour<mngShopEvent>.Instance.GetPurchaseResult().ToString());

    switch (SingletonMonoBehaviour<mngShopEvent>.Instance.GetPurchaseResult()) {
      case mngShopEvent.PURCHASE_RESULT.Success:
        // アップデート
        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_SUCCESS, string.Empty);

        // 青春コインチェック
        int coinsv = SingletonMonoBehaviour<mngShopEvent>.Instance.GetPurchaseCoinTotal();
        int coinlocal = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin();
        if (coinsv > coinlocal) {
          SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Add(coinsv - coinlocal);
        }
        else {
          DebugCommon.LogError("購入の結果、青春コイン枚数がおかしい\nlocal:" + coinlocal + "\nsv   :" + coinsv + "\n");
        }
        // The pack's JPY price is added to the monthly purchased amount, the value the age check
        // in ProductCheck is based on.
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().PurchasedMonthly_Add(dt.priveValueJPY);
      break;
      case mngShopEvent.PURCHASE_RESULT.Canceled:
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_CANCELED, string.Empty);
      break;
      case mngShopEvent.PURCHASE_RESULT.Maintenance:
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_MAINTENANCE, string.Empty);
      break;
      case mngShopEvent.PURCHASE_RESULT.Failed:
      SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PURCHASE_FAILED, string.Empty);
      break;
      case mngShopEvent.PURCHASE_RESULT.ErrAuml:
      SingletonMonoBehaviour<SysPopManager>.Instance.ShowText(SingletonMonoBehaviour<mngShopEvent>.Instance.GetAuMarketErrorString());
      break;
      case mngShopEvent.PURCHASE_RESULT.ErrAuml_AUIDSETTING:
        // Waits on the yes/no popup, calls CallAUIDSetting for yes, then ends the purchase and
        // closes directly.
        SingletonMonoBehaviour<SysPopManager>.Instance.ShowTextYN(SingletonMonoBehaviour<mngShopEvent>.Instance.GetAuMarketErrorString());
        yield return 0;
        while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
          yield return 0;
        }
        if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_YES)
        {
          CallAUIDSetting();
        }
        GHData.Doc.JewelBuyEnd();
        OnTapClose();
      yield break;
    }

    // システムポップが閉じるまで待つ
    yield return 0;
    while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
      yield return 0;
    }
    GHData.Doc.JewelBuyEnd();
    OnTapClose();
  }

  /// <summary>
  /// Looks up a scene object named "AuSmartPass" and enables its ID setting. Does nothing if the
  /// object or its component is missing.
  /// </summary>
  private void CallAUIDSetting()
  {
    GameObject gameObj = GameObject.Find("AuSmartPass");
    if (gameObj != null)
    {
      AuSmartPass interfaceObj = gameObj.GetComponent<AuSmartPass>();
      if (interfaceObj != null)
      {
        interfaceObj.EnableAUIDSetting();
      }
    }
  }
}
