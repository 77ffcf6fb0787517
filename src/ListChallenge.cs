/*
 * Shows the player's daily and total challenge lists as a scrollable grid of reused plates, and
 * lets a completed challenge be claimed. The page index m_PgNo (0 daily, 1 total) picks the data
 * list that fills the plates, the title and button text, the completion effect and the caution
 * text. OnTapChange flips that index. OnOpen fills the plates, hides them and sets m_bPltCheck;
 * Update reveals them and resets the scroll once the window reaches its Stay state. A tap on a
 * plate runs a coroutine that sends the update, refreshes both lists, rebuilds the plates and may
 * open the reward window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListChallenge : MenuBase 
{
	/// <summary>
	/// Invoked by the Android back key once every guard in AndroidEscape passes; it is called
	/// without a null check, so the owner must assign it before that key can be handled.
	/// </summary>
	public EventDelegate.Callback GoHome;            // ホーム画面に戻らせるデリゲート

	/// <summary>
	/// Prefab instantiated under m_Parent when MenuManager cannot open the reward window itself.
	/// </summary>
	public GameObject m_WinEventAward;

	public GameObject PlatePrefab;                   // プレートベース
	public UIScrollView Scroll;                      // スクロールビュー
	public UIGrid Grid;                              // Gridコンポーネント
	public GameObject m_SprEx;                       // 超ボーナス（チャレンジ達成演出）

	UIPanel m_Panel;                                 // パネルコンポーネント
	List<PltChallenge> m_PltList;                    // チャレンジプレートリスト
	/// <summary>
	/// Looked up in OnOpen, so CautionInit cannot run before OnOpen has run once.
	/// </summary>
	GameObject m_GmCaution;                          // 通常時のみ表示する文字

	/// <summary>
	/// 0 selects the daily list and 1 the total list; it indexes r_TitleName and r_BtnName, so it
	/// must stay within 0..1.
	/// </summary>
	int m_PgNo;                                      // ページ番号
	
	readonly float m_GridPosY = 290.0f;              // グリッドのY軸

	/// <summary>
	/// Set by OnOpen and consumed once by Update, which holds back showing the plates and resetting
	/// the scroll until the window is in Stay.
	/// </summary>
	bool m_bPltCheck;                                // プレートチェック
	Vector3 m_ScrollPos;                             // スクロールビュー位置
	/// <summary>
	/// True only when the current list has more than five entries; otherwise Update keeps the
	/// scroll view disabled.
	/// </summary>
	bool m_bScroll;                                  // スクロールビュー用

	readonly string[] r_TitleName = new string[]{ "デイリーチャレンジ" , "トータルチャレンジ" };
	/// <summary>
	/// Indexed by the current page, so the button names the page it switches to: page 0 shows the
	/// total label.
	/// </summary>
	readonly string[] r_BtnName   = new string[]{ "トータル" , "デイリー" };

	/// <summary>
	/// Both lists are fetched on every open and again after each successful update, so a page
	/// switch needs no fetch of its own.
	/// </summary>
	List<MenuDataChallenge.Challenge> m_DailyData;
	List<MenuDataChallenge.Challenge> m_TotalData;

	/// <summary>
	/// Parent for the fallback reward window; SetWinParent must set it before OpenEventAward can
	/// fall back.
	/// </summary>
	GameObject m_Parent;

	public void SetWinParent( GameObject obj )
	{
		m_Parent = obj;
	}

	protected override void Awake()
	{
		// ページ番号初期化
		m_PgNo = 0;

		// Window
		m_MenuWindow = gameObject.AddComponent<MenuListView>();	// ウィンドウ生成
		SingletonMonoBehaviour <MenuManager>.Instance.Add( this );			// 管理クラスに登録（必須）

		// スクロールビュー関連
		m_bScroll = true;
		// Remembered so Update can move the scroll view back to this position each time the plates
		// are revealed.
		m_ScrollPos = Scroll.transform.localPosition;
		m_Panel = Scroll.gameObject.GetComponent<UIPanel>();

		LabelInit();

		DebugCommon.Log("MenuBase Awake");
	}

	protected override void Start ()
	{
		base.Start();

		// セーブポインタ確認
		SetSyspopCheck();

		// ボタンリンク
		SetAllBtnLink( new ButtonBase.valid( ValWinActiveCheck ) );
		// Every button first gets ValWinActiveCheck as its validity check, so none reacts while a
		// child window is open; the change button then gets OnTapChange.
		SetBtnLink("BtnChange",   new EventDelegate.Callback(OnTapChange));

		OnOpen();
	}

	protected override void OnOpen ()
	{
		// グリッドの位置を初期化
		Grid.transform.localPosition = new Vector3( 0 , m_GridPosY , 0 );
		
		//通常時にのみ表示する文字
		m_GmCaution = transform.FindChild( "LblCaution" ).gameObject;

		// Both lists are read together, so OnTapChange can rebuild either page without another
		// fetch.
		m_DailyData = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().GetDataAll( MenuDataChallenge.DataType.DAILY );
		m_TotalData = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().GetDataAll( MenuDataChallenge.DataType.TOTAL );

		// プレート初期化
		if( m_PgNo == 0 ) PlateInit( m_DailyData );
		else              PlateInit( m_TotalData );
		
		// スクロールビュー位置と非表示プレートの位置を調整
		m_bPltCheck = true;
		
		// 全てにデータが入るまでは適正位置に身がないので全部非表示にしておく
		if( m_PltList != null ) ActivePlate( m_PltList.Count , false );
		
		// 演出
		BatchInit();

		// 文字の調整
		CautionInit();

		// 文字替え
		SetTitleName( r_TitleName[m_PgNo] );
		SetBtnName( r_BtnName[m_PgNo] );
	}
		
	/// <summary>
	/// Does nothing until the window is in Stay, so the back key and the held-back plate reveal
	/// both wait for the opening transition to finish.
	/// </summary>
	void Update ()
	{
		// 開いていなければ何もしない
		if( m_MenuWindow.State != MenuListView.WindowState.Stay )
		{
			return;
		}
		
		// Androidの戻るキー対応
		AndroidEscape();
		
		// プレートチェック
		if( m_bPltCheck )
		{
			// Cleared first so the reveal and the scroll reset run only once per OnOpen.
			m_bPltCheck = false;

			// リストに更新をかける
			if( m_PgNo == 0 ) ActivePlate( m_DailyData.Count , true );
			// Only the first Count plates of the current list are shown; the spare pooled plates
			// stay hidden as PlateInit left them.
			if( m_PgNo == 1 ) ActivePlate( m_TotalData.Count , true );
			
			// スクロール位置を初期位置に移動
			Scroll.transform.localPosition = m_ScrollPos;
			// The drag amount, the panel clip offset and the grid layout are reset along with the
			// transform so the list starts from its initial position.
			Scroll.SetDragAmount( 0.0f , 0.0f , true );
			m_Panel.clipOffset = Vector2.zero;
			Grid.Reposition();
			
			// グリッド位置が違っていたら修正
			var Pos = Grid.transform.localPosition;
			// Reposition can move the grid, so its Y is forced back to m_GridPosY afterwards.
			if( Pos.y != m_GridPosY )
			{
				Pos.y = m_GridPosY;
				Grid.transform.localPosition = Pos;
			}
		}
	
		// スクロールタグを切り替える
		if( m_bScroll ) { Scroll.enabled = ValWinActiveCheck(); }
		else            { Scroll.enabled = false;}
	}

	/// <summary>
	/// Goes home on the back key only when the window is in Stay, no child window is open and no
	/// communication is running; each guard returns early.
	/// </summary>
	protected override void AndroidEscape()
	{
		// エスケープ押されていない
		if( !SystemInput.IsAndroidEscape() )
		{
			return;
		}
		
		// 開いていなければ何もしない
		if( m_MenuWindow.State != MenuListView.WindowState.Stay )
		{
			return;
		}
		
		// 子ウィンドウが開いていたら何もしない
		if( SingletonMonoBehaviour <MenuManager>.Instance.IsWindowActive() )
		{
			return;
		}
		
		if( IsComm() ){ return; }
		
		// ホームに戻る
		GoHome();
	}
	
	/// <summary>
	/// 子ウィンドウオープン条件の確認
	/// </summary>
	public bool ValWinActiveCheck()
	{
		// Used as the validity callback of every button and plate, and Update also uses it each
		// frame to decide whether the scroll view is enabled.
		return ( !SingletonMonoBehaviour <MenuManager>.Instance.IsWindowActive() );
	}

	// タイトル変更
	void SetTitleName( string name )
	{
		// The same text goes to the title label and to its shadow label so the two stay matched.
		SetLabelText( "LblTitle" , name );
		SetLabelText( "LblShadow" , name );
	}
	void SetBtnName( string name )
	{
		SetLabelText( "LblBtnName" , name );
	}


	/// <summary>
	/// プレートリストの生成
	/// </summary>
	void PlateInit( List<MenuDataChallenge.Challenge> dt )
	{
		// 新規作成
		if( m_PltList == null )
		{
			// プレートリストを作成
			m_PltList = new List<PltChallenge>();
			// The first call creates one plate per entry; later calls only grow the pool, so
			// plates are never destroyed.
			for( int i=0 ; i<dt.Count ; i++ )
			{
				CreatePlate( i );
			}
		}

		// Example: with 8 plates pooled and 10 entries, plates 8 and 9 are created; with 6 entries
		// instead, plates 6 and 7 are hidden below.
		if( m_PltList.Count < dt.Count )
		{
			for( int i=m_PltList.Count ; i<dt.Count ; i++ )
			{
				CreatePlate( i );
			}
		}

		for( int i=0 ; i<dt.Count ; ++i )
		{
			// Plates match entries by index and are re-initialised on every call, so a reused
			// plate shows the current data.
			m_PltList[i].OnInit( dt[i] );
			m_PltList[i].SetActive( true );
		}

		// 残りは非表示にする
		for( int i=dt.Count ; i<m_PltList.Count ; ++i )
		{
			m_PltList[i].SetActive( false );
		}

		// 配置調整
		Grid.Reposition();

		// プレートが6つ以上ある場合のみスクロール可能にする
		m_bScroll = dt.Count > 5;
	}

	/// <summary>
	/// プレートの生成.
	/// </summary>
	void CreatePlate(int i)
	{
		// Each plate is added under the grid and named after the prefab plus its index, so the
		// third plate ends in 2.
		GameObject GmPlate    = NGUITools.AddChild( Grid.gameObject , PlatePrefab );
		PltChallenge ScrPlate = GmPlate.GetComponent <PltChallenge>();
		GmPlate.name   = PlatePrefab.name + i.ToString();

		ScrPlate.EventInit();
		// No shared tap handler is set here, and the validity check blocks taps while a child
		// window is open; taps reach this window through the callback set next.
		ScrPlate.SetEvent( null , new ButtonBase.valid( ValWinActiveCheck ) );
		ScrPlate.SetOnTapPltChallenge( new PltChallenge.OnTapPltChallenge( OnTapPlate ) );
		
		// Every button on the plate also requires this window's IsEnable check.
		ScrPlate.SetAllBtnValidEvent( new ButtonBase.valid( IsEnable ) );
		m_PltList.Add( ScrPlate );
	}
	
	// 表示・非消すプレートの管理
	void ActivePlate( int max , bool vis )
	{
		// Does nothing before any plate exists; max must not exceed the pool size, or the indexing
		// throws.
		if( m_PltList == null ){ return; }

		for( int i=0 ; i<max ; ++i )
		{
			m_PltList[i].SetActive( vis );
		}	
	}

	// 一括演出
	void BatchInit()
	{
		// A missing m_SprEx is allowed, so each use checks it for null.
		if( m_SprEx != null ) m_SprEx.SetActive( false );
		// The effect is hidden first, so a page switch never leaves it showing; it is shown again
		// only when the completion check for the current page passes.
		if( m_PgNo == 0 )
		{
			// トータルチャレンジ完遂
			if( SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().IsTotalChallengeComp() && m_SprEx != null )
			{
				m_SprEx.SetActive( true );
			}
		}
		else
		{
			// デイリーチャレンジ完遂
			if( SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().IsDailyChallengeComp() && m_SprEx != null )
			{
				m_SprEx.SetActive( true );
			}
		}
	}

	// 通常時のみ表示する文字
	void CautionInit()
	{
		// The caution text is shown only on page 0.
		if( m_PgNo == 0 )
		{
			m_GmCaution.SetActive(true);
		}
		else
		{
			m_GmCaution.SetActive(false);
		}
	}

	// 報酬演出
	public void OpenEventAward()
	{
		// Asks MenuManager to create the award window and passes _OpenEventAward as the callback
		// that opens it.
		SingletonMonoBehaviour <MenuManager>.Instance.CreateOpen<WinEventAward>( () => _OpenEventAward() );

	}
	
	/// <summary>
	/// 報酬演出を開く
	/// </summary>
	public void _OpenEventAward()
	{
		// 演出ウィンドウが開けなければ生成する
		if( !SingletonMonoBehaviour <MenuManager>.Instance.MenuOpen<WinEventAward>() ) NGUITools.AddChild( m_Parent , m_WinEventAward );
	}

	// 変更ボタンをタップ
	public void OnTapChange()
	{
		// XOR with 1 toggles the page between 0 and 1; unlike OnOpen, the plates are rebuilt at
		// once without the held-back scroll reset.
		m_PgNo ^= 1;
		if( m_PgNo == 0 ) PlateInit( m_DailyData );
		else              PlateInit( m_TotalData );

		BatchInit();
		CautionInit();
		
		// 文字替え
		SetTitleName( r_TitleName[m_PgNo] );
		SetBtnName( r_BtnName[m_PgNo] );
	}	
	
	// プレートが押された時
	public void OnTapPlate( int mid )
	{
        DebugCommon.Log( "ListChallenge::OnTapPlate" );

		// The string form of StartCoroutine passes mid as its single argument and lets the
		// coroutine be stopped by name.
		StartCoroutine( "CommChallengeUpdate" , mid );
	}

	IEnumerator CommChallengeUpdate( int mid )
	{
		// The flag sent is 1 on the daily page and 0 on the total page, read once at the start; a
		// page switch during the request does not change it, though the rebuild below follows the
		// page shown at that later time.
		int isDaily = 1;
		if( m_PgNo == 1 )
		{
			isDaily = 0;
		}

		DebugCommon.Log( "ChallengeUpdate Connect Start... " + mid ) ;
		// チャレンジ更新
		NWChallengeUpdate nw = SingletonMonoBehaviour <NetWorkHelper>.Instance.GetNWClass<NWChallengeUpdate>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect( mid , isDaily );

		// 通信中は待つ
		while( !nw.isDone() )
		{
			// Yields one frame at a time until the request completes.
			yield return 0;
		}

		// エラー表示する場合
		if( nwpop.ShowNetWorkError( nw.GetErrorStatus() , NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			// On error the coroutine waits for the popup to close, releases the request object and
			// ends, leaving the data and the plates unchanged.
			while( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}
			
			// 破棄する
			SingletonMonoBehaviour <NetWorkHelper>.Instance.DelNWClass<NWChallengeUpdate>();
			yield break;
		}

		// チャレンジデータの更新
		SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().SetData( nw );

		// Runs before the request object is released below, because it reads the response.
		SetDataReward( nw.GetRespons.reward_record );
		
		// 開放
		SingletonMonoBehaviour <NetWorkHelper>.Instance.DelNWClass<NWChallengeUpdate>();

		// Both lists are read again because the update may change either one.
		m_DailyData = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().GetDataAll( MenuDataChallenge.DataType.DAILY );
		m_TotalData = SingletonMonoBehaviour <MenuDataManager>.Instance.GetMenuDataClass<MenuDataChallenge>().GetDataAll( MenuDataChallenge.DataType.TOTAL );


		SingletonMonoBehaviour <TapjoyManager>.Instance.SendEventChallenge( TapjoyManager.EventKind.HOME_CHALLENGE_CLEAR , isDaily , mid );

		// Rebuilds the plates of whichever page is shown now.
		if( m_PgNo == 0 ) PlateInit( m_DailyData );
		else              PlateInit( m_TotalData );
		
		// Set by SetDataReward above; it is true only when the response carried rewards.
		if( GHData.Doc.IsCommonReward )
		{
			OpenEventAward();
		}

		yield break;
	}

	/// <summary>
	/// 報酬リストを一時保存してみる
	/// </summary>
	public void SetDataReward(List<NWChallengeUpdate.Reward_info_record> rewardList)
	{
		// An empty list clears the flag and returns; a null list would throw here.
		if( rewardList.Count <= 0 )
		{
			GHData.Doc.IsCommonReward = false;
			return;
		}
		
		// Sized to the exact count before slots 0..Count-1 are filled; three records fill slots 0,
		// 1 and 2.
		GHData.Doc.InitCommonReward( rewardList.Count );
		
		for( int i=0 ; i<rewardList.Count ; ++i )
		{
			GHData.Reward reward_data;
			reward_data.m_ItemType = StringConvert.GetInt( rewardList[i].reward_type , 0 );
			reward_data.m_ItemID   = StringConvert.GetInt( rewardList[i].reward_id , 0 );
			reward_data.m_ItemNum  = StringConvert.GetInt( rewardList[i].reward_num , 0 );

			GHData.Doc.SetCommonReward( i ,  reward_data);
		}
		
		// The flag is set only after every slot is filled.
		GHData.Doc.IsCommonReward = true;
	}
}
