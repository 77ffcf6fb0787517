/*
 * Runs the SSEX power-up window. OnOpen clears the level-up flag, hides the pooled plates, places
 * plates for the current and next level, and enables power-up when the coins cover the next
 * level's cost. A tap either offers the jewel shop or runs CommPowerUp. CommPowerUp sends the
 * level-up, stores its result, re-fetches home user data, raises the level-up flag and fades to
 * the ItemPowerUp scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー遷移で表示するHomeSceneの青春エキスプレスパワーアップリストパネルクラス.
/// </summary>
public class WinExpPowerUp : MenuBase
{

	// EventDelegate.Callback登録領域 ------
	public GameObject PlatePrefab_Item = null;
	/// <summary>
	/// Invoked by NotJewel after a Yes answer.
	/// </summary>
	public EventDelegate.Callback OpenJewelShop = null;
    // -------------------------------------
	
	private List<PltItem_W> m_PltItemList;
	/// <summary>
	/// Reset on each open and set only when both table rows exist.
	/// </summary>
	private bool IsPowerUp;

	// キャッシュ用
	protected override void Awake()
	{
		base.Awake();
		this.IsPowerUp = false;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.SetSyspopCheck();
		this.SetBtnLink("BtnPowerUp", this.OnTapPowerUp);
		this.OnOpen();
		this.BtnInitEnd();
	}

	protected override void OnOpen()
	{
		// Clears the flag that ListItemTop checks to reopen this panel.
		GHData.Doc.SSEXLevelUpEnd();
		this.IsPowerUp = false;
		this.ItemPlateReset();

		int seturi = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin();
		int level = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SSEXLv();
		TsvRecSSEX tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>().Find(level);
		TsvRecSSEX tsv_next = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>().Find(level + 1);
		// If either row is missing, for example no row after the top level, the plates stay hidden
		// and IsPowerUp stays false.
		if( tsv == null || tsv_next == null ){
			DebugCommon.LogWarning("TSV - SEXP Data is null.  SSEXLevel:" + level);
			return;
		}

		AppData.Doc.SetPowerUpItem(1);
		// With NeedCoin 50, holding 50 coins enables power-up and 49 does not.
		this.IsPowerUp = tsv_next.NeedCoin <= seturi;
		// The current-level plate goes at y 200 and the next at y 30.
		this.ItemPlateInit(tsv.Level, new Vector3(0f, 200f));
		this.ItemPlateInit(tsv_next.Level, new Vector3(0f, 30f));
		this.SetLabelText("LblTitle", "青春エキスプレス　Lv." + level);
		this.SetLabelText("LblNeedInfo", "[ff0000]" + tsv_next.NeedCoin + "個[-][363636]でレベルアップ！");

	}

	private void Update()
	{
		// Androidの場合、端末ボタンで戻る処理を行う
		this.AndroidEscape();
	}

	public void OnTapPowerUp()
	{
		if(!this.IsPowerUp){
			this.StartCoroutine("NotJewel");
			return;
		}
		this.StartCoroutine("CommPowerUp");
	}

	private IEnumerator NotJewel()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( TextUtility.ID.SSEXLVUP_JEWEL_NONE );
		// Waits for the Yes/No popup to close. Any result but Yes abandons the jump to the shop.
		while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ){ yield return 0; }
		if( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES ){
			yield break;
		}
		GHData.Doc.MenuSet();
		this.OpenJewelShop.Invoke();
		yield break;
	}

	// 表示する現在のアイテムプレートの初期化
	private void ItemPlateInit(int lv, Vector3 pos)
	{
		// The first call creates one plate, and later calls reuse an inactive plate or grow the
		// pool by one. After the first open the pool holds two plates, and later opens reuse them.
		if(this.m_PltItemList == null){
			this.m_PltItemList = new List<PltItem_W>();
			// プレート生成
			this.CreateItemPlate(0);
		}

		// 既存プレートからサーチして未使用のプレートを使用する。
		for(int i = 0; i < this.m_PltItemList.Count; i++){
			if(!this.m_PltItemList[i].IsActive()){
				this.m_PltItemList[i].SSEXInit(lv);
				this.m_PltItemList[i].transform.localPosition = pos;
				this.m_PltItemList[i].SetActive(true);
				return;
			}
		}
		DebugCommon.Log("WinExpPowerUp - ItemPlate Create.");
		// 無い場合は生成。
		int j = this.m_PltItemList.Count;
		this.CreateItemPlate(j);
		this.m_PltItemList[j].SSEXInit(lv);
		this.m_PltItemList[j].transform.localPosition = pos;
		this.m_PltItemList[j].SetActive(true);
	}

	// アイテムプレートのリセット
	private void ItemPlateReset()
	{
		if(this.m_PltItemList == null){
			return;
		}
		// プレートを無効化(再利用用)
		for(int i = 0; i < this.m_PltItemList.Count; i++){
			this.m_PltItemList[i].SetActive(false);
		}
	}

	// アイテムプレート生成
	private void CreateItemPlate(int i)
	{
		// プレートが無いなら生成.
		GameObject plt = NGUITools.AddChild(this.gameObject, this.PlatePrefab_Item);
		PltItem_W pltItem = plt.AddComponent<PltItem_W>();
		// The index gives each pooled plate a distinct name, such as the prefab name followed by 0
		// or 1.
		plt.name = PlatePrefab_Item.name + i.ToString();
		plt.SetActive(false);
		this.m_PltItemList.Add(pltItem);
	}

	private IEnumerator CommPowerUp()
	{
		// ここでサーバーからの受信を行う
		NWSsexLevelUp snw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWSsexLevelUp>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		snw.Connect();
		while( !snw.isDone() )
		{
			yield return 0;
		}

		// 接続チェック
		if ( nwpop.ShowNetWorkError( snw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) ) {
			while ( nwpop.IsSysPopShow() ) {
				yield return 0; 
			}
			
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSsexLevelUp>();
			// ルーチン抜ける
			yield break;
		}

		//　サーバーから取得したデータをセットする
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_SSEXLevelUp(snw);

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWSsexLevelUp>();

		// TapJoy送信 青春エキスプレス 強化
		int lv = StringConvert.GetInt(snw.GetRespons.ssex_level, 0);
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventFenbeNoMode(TapjoyManager.EventKind.SEUSHUNEXP_MODE_POWERUP, lv);

		// SSEXLv情報をサーバーから再取得する
		NWUserDataHome nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();

		// A linked Facebook account sends its user id and token, with nulls becoming empty
		// strings. Otherwise both values are empty.
		if ( AppData.Doc.IsFbLink() ) {
			string fb_ac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			string token = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();

			if(fb_ac == null)
				fb_ac = string.Empty;
			if(token == null)
				token = string.Empty;

			nw.Connect (fb_ac, token);
		} else {
			nw.Connect (string.Empty, string.Empty);
		}

		while( ! nw.isDone() ) {
			yield return 0;
		}

		// A failed re-fetch only releases the request, and the flag and scene change still happen.
		if(nw.GetErrorStatus() != NetWorkError.ErrorStatus.SUCCESS){
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		}
		
		// OpenPowerUpAfter in ListItemTop checks this flag to reopen the panel, or just clears it
		// at max level.
		GHData.Doc.SSEXLevelUpPlay();
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("ItemPowerUp", 0.3f);
		yield break;
	}	
}
