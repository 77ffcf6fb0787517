/*
 * Drives the home item menu list, where each plate tap either stores a choice in GHData.Doc and
 * invokes one of the public callbacks or shows a popup. Start wires the plate buttons and collects
 * every button whose name starts with "Plt". It also decides once whether the SSEX level has
 * reached the table maximum. OnOpen and OnEnable hide the plates, and the next Update in the Stay
 * state resets the scroll, shows them again and, after an SSEX level-up, starts OpenPowerUpAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー遷移で表示するHomeScene内のアイテム強化パネルクラス.
/// </summary>
public class ListItemTop : MenuBase
{
	// EventDelegate.Callback登録領域 ------
	public EventDelegate.Callback OpenItem = null;
	public EventDelegate.Callback OpenCollection = null;
	public EventDelegate.Callback OpenGoldConvert = null;
	public EventDelegate.Callback OpenJewelBuy = null;
	public EventDelegate.Callback OpenSSEXLvup = null;
	/// <summary>
	/// Invoked by AndroidEscape. Like the other callbacks it is called without a null check, so it
	/// must be assigned before use.
	/// </summary>
	public EventDelegate.Callback GoHome = null;
    // -------------------------------------
	
	private UIPanel Panel;
	/// <summary>
	/// Must be assigned before Awake, which reads its transform and its UIPanel.
	/// </summary>
	public UIScrollView Scroll = null;
	public UIGrid Grid = null;

	/// <summary>
	/// Raised by OnOpen and consumed by the first Update in Stay, so the reset and reveal happen
	/// once per opening.
	/// </summary>
	private bool m_PltCheck;
	private List<GameObject> m_PlateList;
	private GameObject m_SprExCollection;
	private Vector3 pos;
	/// <summary>
	/// Set only in Start, so a level-up later in this object's life does not change it.
	/// </summary>
	private bool m_IsSSEXLvMax;

	// キャッシュ用
	protected override void Awake()
	{
		this.m_MenuWindow = this.gameObject.AddComponent<MenuListView>();
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		this.pos = this.Scroll.transform.localPosition;
		this.Panel = this.Scroll.gameObject.GetComponent<UIPanel>();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Start() {
		base.Start();
		this.m_IsSSEXLvMax = false;
		
		this.SetSyspopCheck();
		this.SetAllBtnLink(this.ValWinActiveCheck);
		this.SetBtnLink("PltItemBuy", this.OnTapItemShop);
		this.SetBtnLink("PltItemPowerUp", this.OnTapItemPowerUp, null, true);
		this.SetBtnLink("PltCollectionCheck", this.OnTapCollectionCheck);
		this.SetBtnLink("PltGoldConvert", this.OnTapGoldConvert);
		this.SetBtnLink("PltJewelBuy", this.OnTapJewelBuy);
		this.SetBtnLink("PltExpPowerUp", this.OnTapExpPowerUp);
	
		this.m_PlateList = new List<GameObject>();
		// Plates are gathered by name prefix so they can be toggled as a group. The collection
		// plate also supplies its SprEx badge for Update.
		foreach(ButtonBase btn in m_ButtonList){
			if(btn.name.StartsWith("Plt")){
				this.m_PlateList.Add(btn.gameObject);
			}
			if(btn.name.StartsWith("PltCollectionCheck")){
				this.m_SprExCollection = btn.transform.FindChild("BtnCollectionCheck/SprEx").gameObject;
			}
		}

		// 最大レベル到達しているか
		int level = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SSEXLv();
		// The SSEX table's row count serves as the maximum level: with 10 rows, level 10 or more
		// counts as maxed.
		int max = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>().m_data.Count;
		this.m_IsSSEXLvMax = (level >= max);

// ここまでキャッシュ用
		
		this.OnOpen();
		this.BtnInitEnd();
	}

	/// <summary>
	/// メニュー開場処理用.
	/// </summary>
	protected override void OnOpen()
	{
		this.m_PltCheck = true;
		foreach(GameObject plt in m_PlateList){
			plt.SetActive(false);
		}
	}

	/// <summary>
	/// The null check covers OnEnable running before Start has built the list.
	/// </summary>
	private void OnEnable(){
		if( AppData.Doc.IsTutorial() ){
			return;
		}
		if(this.m_PlateList == null){
			return;
		}
		foreach(GameObject plt in m_PlateList){
			plt.SetActive(false);
		}
	}

	/// <summary>
	/// メニュー表示トランジション用.
	/// </summary>
	private void Update()
	{
		// While the window is transitioning nothing runs, including the back key.
		if(m_MenuWindow.State != MenuListView.WindowState.Stay){
			return;
		}
		// Androidの場合、端末ボタンで戻る処理を行う
		this.AndroidEscape();

		if(this.m_PltCheck){
			this.m_PltCheck = false;
			// Drag amount, position and clip offset are reset together, returning the scroll view
			// to the state cached in Awake.
			Scroll.SetDragAmount(0f, 0f, true);
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;
			foreach(GameObject plt in m_PlateList){
				plt.SetActive(true);
				if( AppData.Doc.IsTutorial() && plt.name.Equals("PltItemPowerUp") )
				{
					ButtonBase btn = plt.GetComponent<ButtonBase>();
					GameArrow arrow = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<GameArrow>();
					if( arrow == null ){
						DebugCommon.Log("ListItemTop : GameArrow is None.");
					}else{
						GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.HOME_ListItemPowerUp);
						arrow.ArrowInit(btn);
					}
				}
			}
			// CommPowerUp in WinExpPowerUp sets this flag through SSEXLevelUpPlay.
			if( GHData.Doc.IsSSEXLevelUp() ){
				// レベルアップしたて & Homeに戻ってきた時、SSEXパネルを開く
				this.StartCoroutine("OpenPowerUpAfter");
			}
		}

		// Refreshed every frame, so the badge follows the collection-complete flag as soon as it
		// changes.
		if(this.m_SprExCollection != null){
			this.m_SprExCollection.SetActive(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsCollectionComplete());
		}
	}

	/// <summary>
	/// Androidの戻るボタンをタップされた時の処理.
	/// </summary>
	protected override void AndroidEscape()
	{
		// Only a back press in Stay, with no popup, outside the tutorial and with no request in
		// flight, reaches GoHome.
		if( ! SystemInput.IsAndroidEscape() ){
			return;
		}
		
		// トランジション中はスルー
		if(this.m_MenuWindow.State != MenuListView.WindowState.Stay){
			return;
		}
		
		// ポップアップ表示中はスルー
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() ){
			return;
		}
		
		// チュートリアル中はスルー
		if( AppData.Doc.IsTutorial() ){
			return;
		}
		// 通信中スルー
		if (IsComm()) {
			return;
		}
		
		this.GoHome.Invoke();
	}


	/// <summary>
	/// Waits one frame if a fade is running. At max level it clears the level-up flag; otherwise
	/// OnTapExpPowerUp opens the panel.
	/// </summary>
	private IEnumerator OpenPowerUpAfter(){
		if( SingletonMonoBehaviour<FadeManager>.Instance.IsFading() ) {
			yield return 0;
		}
		if( GHData.Doc.IsSSEXLevelUp() ){
			if( this.m_IsSSEXLvMax ){
				// 最大レベル到達している場合、何も処理しない
				GHData.Doc.SSEXLevelUpEnd();
				yield break;
			}else{
				// 最大レベルに到達していない場合は、SSEXLvUpパネルを開く
				this.OnTapExpPowerUp();
			}
		}
		yield break;
	}

	/// <summary>
	/// ショップボタンタップ時の処理.
	/// </summary>
	public void OnTapItemShop()
	{
		// The mode is stored before OpenItem, so the opened list knows whether its plates buy or
		// power up.
		GHData.Doc.ItemTypeSet(PltItem.BtnType.Buy);
		this.OpenItem.Invoke();
	}

	/// <summary>
	/// 使用ボタンタップ時の処理.
	/// </summary>
	public void OnTapItemPowerUp()
	{
		GHData.Doc.ItemTypeSet(PltItem.BtnType.PowerUp);
		this.OpenItem.Invoke();
	}

	/// <summary>
	/// 取扱説明書ボタンタップ時の処理.
	/// </summary>
	public void OnTapCollectionCheck()
	{
		this.OpenCollection.Invoke();
	}

	/// <summary>
	/// QPコンバートボタンタップ時の処理.
	/// </summary>
	public void OnTapGoldConvert()
	{
		this.OpenGoldConvert.Invoke();
	}

	/// <summary>
	/// ジュエルボタンタップ時の処理.
	/// </summary>
	public void OnTapJewelBuy()
	{
		this.OpenJewelBuy.Invoke();
	}
	/// <summary>
	/// SSEX強化ボタンタップ時の処理.
	/// </summary>
	public void OnTapExpPowerUp()
	{
		// At max level a popup replaces the panel, and the tap is ignored while another window is
		// open.
		if(this.m_IsSSEXLvMax){
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.SSEXLVUP_LEVEL_MAX);
			return;
		}
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()){
			return;
		}
		this.OpenSSEXLvup.Invoke();
	}

	/// <summary>
	/// ウィンドウがアクティブかどうかのチェック.
	/// </summary>
	/// <returns>メニューが表示されていたらfalseを返す.</returns>
	public bool ValWinActiveCheck()
	{
		return ! SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
	}
}
