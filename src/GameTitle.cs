/*
 * Runs the title screen as a per-frame state machine: Update creates the shared manager
 * singletons, clones the title prefabs, starts the title coroutines, fades in and then waits in
 * Title for input. Each button coroutine polls a predicate every frame to show or hide its button,
 * so what is visible follows shared flags such as m_IsGameStart, m_IsFBDoing and
 * m_SyncAppBackupSave, plus MenuManager's open-menu count. Tapping start runs procGameStart, a
 * chain of coroutine steps: maintenance, ad flags, new game, master data, saves, asset bundles,
 * server data, notice, next scene. Each step returns at once when m_IsErrorGameStart is set, so
 * one failure skips the rest. procLinkFB runs under m_IsFBDoing, which hides and blocks the other
 * buttons.
 */
using UnityEngine;
using System.Collections;

/*==========================================================================*/
/* CLASS                                                                    */
/*==========================================================================*/

public class GameTitle : MonoBehaviour
{
	/// <summary>
	/// Prefabs set in the inspector. Copies are made during InitObj, by the button coroutines or by
	/// the steps that open windows. The three window prefabs are cloned only when
	/// MenuManager.MenuOpen returns false.
	/// </summary>
	public GameObject _bgTitle = null;
	public GameObject _labelVersion = null;
	public GameObject _viewLoad = null;
	public GameObject _effTitleLogo = null;
	public GameObject _btnGameStart = null;
	public GameObject _btnLinkFB = null;
	public GameObject _btnLinkGP = null;
	public GameObject _winLinkFB = null;
	public GameObject _winOshirase = null;
	public GameObject _winNewGame = null;

	/// <summary>
	/// States for Update. None exists so that the first Update sees a change to Init. Quit and
	/// Close do nothing per frame; they only keep the screen out of Title, and every button
	/// predicate requires Title.
	/// </summary>
	private enum state
	{
		None,
		Init,
		InitObj,
		Fadein,
		Title,
		Quit,
		Close,
	};

	/// <summary>
	/// Update runs m_State. Code anywhere, coroutines included, writes m_NextState, and Update
	/// copies it at the start of the next frame, flagging the change so a state can do one-time
	/// entry work.
	/// </summary>
	private state		m_State = state.None;
	private state		m_NextState = state.Init;
	/// <summary>
	/// Set by OnApplicationQuit. The polling coroutines check it after each yield and stop.
	/// </summary>
	private bool		m_bAppQuit = false;
	/// <summary>
	/// m_nwFBSync turns true once procCheckFB ends, whether it succeeded, failed or was skipped.
	/// m_nwFBCheckEnable turns true only when a reply was received. The link button needs both.
	/// </summary>
	private bool		m_nwFBSync = false; // FB連携チェック終了
	private bool		m_nwFBCheckEnable = false;
	/// <summary>
	/// True while procLinkFB runs. It refuses the start, link and sign-in taps and the back key,
	/// and hides every title button and the logo effect.
	/// </summary>
	private bool        m_IsFBDoing = false;
	/// <summary>
	/// True from the start tap or the debug button until the start sequence fails or returns
	/// without a user ID. It also stops OnGUI from drawing the debug button.
	/// </summary>
	private bool		m_IsGameStart = false;
	/// <summary>
	/// Error flag shared by the start steps. The first step to hit an error sets it, and each later
	/// step checks it first and returns.
	/// </summary>
	private bool		m_IsErrorGameStart	= false;

	private ViewLoad	m_viewload = null;
	/// <summary>
	/// False until procAppBackupSave has reconciled AppBackupSave with AppSave. The start, link and
	/// sign-in buttons stay hidden until then.
	/// </summary>
	private bool		m_SyncAppBackupSave = false;

	/// <summary>
	/// m_BarDenominator is 1 plus this, so 2. The master data download shows 1/2 and the save steps
	/// show 2/2.
	/// </summary>
	private readonly int m_AddBarDenominator = 1;
	private int m_BarDenominator = 0;
	/// <summary>
	/// Set by procRestartKakunin only when the player confirms discarding the suspended game.
	/// </summary>
	private bool m_IsSelectDeleteGame = false;

	private static bool m_IsCacheClear = false;

	void Start()
	{
        // Re-arms the state machine so the first Update moves None to Init with is_state_change
        // true.
        m_State = state.None;
        m_NextState = state.Init;

        m_bAppQuit = false;
            
        m_nwFBSync = false;
        m_nwFBCheckEnable = false;
        m_IsFBDoing = false;
        m_IsGameStart = false;
        m_IsErrorGameStart	= false;
        m_SyncAppBackupSave = false;
        m_BarDenominator = 0;
        
		// Switches the shared Nowloading object off for the title. OnDestroy and the start
		// sequences switch it back on.
		if( Nowloading.Instance != null )
		{
	        Nowloading.Instance.SetDisable();
		}
	}

	void OnDestroy()
	{
		if( Nowloading.Instance != null )
		{
	        Nowloading.Instance.SetEnable();
		}
	}

	void OnApplicationQuit()
	{
		// Stops the polling coroutines at their next check.
		m_bAppQuit = true;
		DebugCommon.Log( "ApplicationQuit(Title)" );
	}

	void Update()
	{
		// The switch happens at the top of the frame, so a state written during this frame runs
		// from the next one, with is_state_change true on its first run.
		bool is_state_change = false;

		/* ステート遷移確認 */
		if( m_State != m_NextState )
		{
			m_State = m_NextState;
			is_state_change = true;
		}

		/* ステート処理 */
		switch( m_State )
		{
			case state.Init:
			{
				// Each manager is created only if its Instance is missing, so a return to the
				// title reuses the existing ones. They must exist before InitObj, because
				// procAppBackupSave and the save steps read their Instance.
				FacebookManager.Instance.Init();

				if( TsvManager.Instance == null )
				{
					new GameObject( "TsvManager" ).AddComponent< TsvManager >();
				}
				if( SysPopManager.Instance == null )
				{
					new GameObject( "SysPopManager" ).AddComponent< SysPopManager >();
				}
				if( TipsManager.Instance == null )
				{
					new GameObject( "TipsManager" ).AddComponent< TipsManager >();
				}
				if( AppBackupSave.Instance == null )
				{
					new GameObject( "AppBackupSave" ).AddComponent< AppBackupSave >();
				}
				if( GameSave.Instance == null )
				{
					new GameObject( "GameSave" ).AddComponent< GameSave >();
				}
				if( DailyChallengeSave.Instance == null )
				{
					new GameObject( "DailyChallengeSave" ).AddComponent< DailyChallengeSave >();
				}

				m_NextState = state.InitObj;
			}
			break;

			case state.InitObj:
			{
				// The copies go under this object's parent at each prefab's own local position.
				// The version label also gets a GameTitleAppVer component.
				Clone( _bgTitle );
				Clone< GameTitleAppVer >( _labelVersion );

				GameObject viewload = Clone( _viewLoad );
				m_viewload = viewload.GetComponent< ViewLoad >();

				// All six coroutines start in the same frame and then run on their own, linked
				// only through the member flags and m_State.
				StartCoroutine( procAppBackupSave() );
				StartCoroutine( procBtnGameStart() );
				StartCoroutine( procBtnLinkFB() );
				StartCoroutine( procBtnLinkGP() );
				StartCoroutine( procTitleLogo() );
				StartCoroutine( procCheckFB() );

				m_NextState = state.Fadein;
			}
			break;

			case state.Fadein:
			{
				// On the first Fadein frame, hide the loading indicator and start a 0.5 second
				// fade. Later frames wait until FadeManager stops fading, then move to Title.
				if( is_state_change == true )
				{
					// ステート遷移に合わせた処理

					Nowloading.Instance.ShowNowLoading( false );
	                FadeManager.Instance.Fadein( 0.5f );
				}
				else
				{
					if( FadeManager.Instance.IsFading() == true )
					{
						break;
					}

					m_NextState = state.Title;
				}
			}
			break;

			case state.Title:
			{
				// The back key counts only when no start or link flow runs. It opens the quit
				// dialog and parks in Quit, hiding the buttons, until procApplicationQuit sets
				// Title or Close.
				if( m_IsGameStart == false &&
					m_IsFBDoing == false )
				{
					if( SystemInput.IsAndroidEscape() == true )
					{
						StartCoroutine( procApplicationQuit() );
						m_NextState = state.Quit;
					}
				}
			}
			break;

			case state.Quit:
				break;

			case state.Close:
				break;
		}

		return;
	}

	/// <summary>
	/// Reconciles the backup save with AppSave. With no backup file, one is written from AppSave:
	/// the user ID only when valid, otherwise empty, plus both tutorial flag words. With a file, it
	/// is loaded, and if AppSave has no valid user ID the backup's ID and flags are copied into
	/// AppSave and saved. Both paths end by setting m_SyncAppBackupSave.
	/// </summary>
	private IEnumerator procAppBackupSave()
	{
		m_SyncAppBackupSave = false;

		// Waits one frame before the first use of AppBackupSave.Instance, which the Init state may
		// have just created.
		yield return 0;

		AppBackupSave	abs = AppBackupSave.Instance;

		if( abs.IsFileExist == false )
		{
	        DebugCommon.LogWarning( "AppBackupSaveを作成（reason 未作成）" );

			abs.SetUserID( string.Empty );

			if( AppSave.Doc.IsUserIdValid() == true )
			{
				abs.SetUserID( AppSave.Doc.GetUserId() );
			}
			abs.SetFlags( 0, AppSave.Doc.GetTutorialFlags( 0 ) );
			abs.SetFlags( 1, AppSave.Doc.GetTutorialFlags( 1 ) );

			abs.RequestSave();

			yield return 0;

			// Polls once per frame until the asynchronous save reports done. There is no timeout.
			while( abs.IsDoneSave == false )
			{
				yield return 0;
			}
		}
		else
		{
			abs.RequestLoad();

			while( abs.IsDoneLoad == false )
			{
				yield return 0;
			}

			yield return 0;

			if( AppSave.Doc.IsUserIdValid() == false )
			{
		        DebugCommon.LogWarning( "AppBackupSaveを取り込む（UserID invalid）" );

				AppSave.Doc.SetUserId( abs.GetUserID() );
				AppSave.Doc.SetTutorialFlags( 0, abs.GetFlags( 0 ) );
				AppSave.Doc.SetTutorialFlags( 1, abs.GetFlags( 1 ) );
				// AppSave.Doc.Save is followed by PlayerPrefs.Save so the restored ID and flags
				// are flushed to storage at once.
				AppSave.Doc.Save();
				PlayerPrefs.Save();
			}
		}

		m_SyncAppBackupSave = true;

		yield break;
	}

	/// <summary>
	/// Draws a debug button only in debug mode and only before any start flow. Pressing it claims
	/// m_IsGameStart, so the normal start tap is refused from then on.
	/// </summary>
	private void OnGUI()
	{
		if( m_IsGameStart == true )
		{
			return;
		}

        // リリース版ではオブジェクトごと消さないと表示される（デバッグソリューション条件付けコンパイル[Conditional( "CRI_DEBUG" )]はメソッドのみのため）
        if( DebugCommon.IsDebugMode() == false )
		{
            return;
        }

        // The button is 100 by 60 pixels, 10 pixels from the left edge, and sits flush with the
        // bottom at y = Screen.height - 60.
        float menuX = 10f;
        float menuW = 100f;
        float menuH = 60f;

        if (GUI.Button(new Rect(menuX, Screen.height - menuH, menuW, menuH), "DEBUG MENU"))
        {
        	m_IsGameStart = true;
            StartCoroutine(procDebugMenu());
        }
        return;
    }

	/// <summary>
	/// Uses the same download, save, asset-bundle and server steps as procGameStart. It skips
	/// maintenance, ad flags, the new-game window, the daily save and the notice, and always goes
	/// to DebugMenu without checking m_IsErrorGameStart.
	/// </summary>
	private IEnumerator procDebugMenu()
	{
		m_viewload.SetNum( 0, 0 );
		m_viewload.SetPercent( 0 );
		m_viewload.ReqStart();

		yield return this.StartCoroutine( procGameStart_DL() );
		yield return this.StartCoroutine( procGameStart_Save() );
		yield return this.StartCoroutine( procGameStart_AssetBundle() );
		yield return this.StartCoroutine( procGameStart_AssetBundleDataLoad() );
		Nowloading.Instance.SetEnable();
		yield return this.StartCoroutine( procGameStart_Comm_1() );
		yield return this.StartCoroutine( procGameStart_Comm_3() );
		SceneManager.Instance.NextSceneFadeOut( "DebugMenu", 0.3f );

		yield break;
	}

	/// <summary>
	/// procGameStart sets m_IsGameStart before its first yield, so a second tap in the same frame
	/// is already refused here.
	/// </summary>
	public void OnTapGameStart()
	{
		if( m_IsFBDoing == true )
		{
			return;
		}
		if( m_IsGameStart == true )
		{
			return;
		}

		StartCoroutine( procGameStart() );
	}

	public void OnTapLinkFB()
	{
		if( m_IsGameStart == true )
		{
			return;
		}

		if( m_IsFBDoing == true )
		{
			return;
		}

		StartCoroutine( procLinkFB() );
	}

	/// <summary>
	/// Toggles the sign-in state. procBtnLinkGP reflects the result by swapping the sign-in and
	/// sign-out sprites every frame.
	/// </summary>
	public void OnTapLinkGP()
	{
		if( m_IsGameStart == true )
		{
			return;
		}

		if( m_IsFBDoing == true )
		{
			return;
		}

		if( GPGSManager.Instance.IsSignIn() == false )
		{
			GPGSManager.Instance.SignIn();
		}
		else
		{
			GPGSManager.Instance.Signout();
		}
	}

	/// <summary>
	/// NGUITools.AddChild parents the copy under this object's parent, and the prefab's local
	/// position is then copied onto it.
	/// </summary>
	private GameObject Clone( GameObject prfb )
	{
		GameObject obj = NGUITools.AddChild( this.transform.parent.gameObject, prfb );
		obj.transform.localPosition = prfb.transform.localPosition;
		return obj;
	}

	/// <summary>
	/// The prefab must carry a UIEventTrigger, because ontap is added to that component's onClick.
	/// </summary>
	private GameObject Clone( GameObject prfb, EventDelegate.Callback ontap )
	{
		GameObject obj = NGUITools.AddChild( this.transform.parent.gameObject, prfb );
		obj.transform.localPosition = prfb.transform.localPosition;
		UIEventTrigger et = obj.GetComponent< UIEventTrigger >();
		EventDelegate.Add( et.onClick, ontap );
		return obj;
	}

	/// <summary>
	/// Adds a new T component to the plain copy.
	/// </summary>
	private GameObject Clone< T >( GameObject prfb ) where T : Component
	{
		GameObject obj = Clone( prfb );
		obj.AddComponent< T >();
		return obj;
	}

	//==================================================
	// リンクFB
	//==================================================
	private IEnumerator procCheckFB()
	{
		m_nwFBSync = false;

		// 初回起動はユーザーチェックをスキップして次へ
		if( AppSave.Doc.IsUserIdValid() == false )
		{
			m_nwFBSync = true;
			yield break;
		}

		NWLinkFBCheck	nw = NetWorkHelper.Instance.GetNWClass< NWLinkFBCheck >();
		for( int loop = 0; loop < 3; loop ++ )
		{
			yield return StartCoroutine( procNWLinkFBCheck( nw ) );

			if( m_nwFBCheckEnable == true )
			{
				break;
			}

			yield return new WaitForSeconds( 2.0f );		// 失敗した場合は2秒後に再試行
		}
		// The network object is dropped only after the last attempt; all 3 attempts reuse the same
		// instance.
		NetWorkHelper.Instance.DelNWClass< NWLinkFBCheck >();

		m_nwFBSync = true;

		yield break;
	}

	/// <summary>
	/// A single attempt. A network error leaves m_nwFBCheckEnable false, so the caller retries.
	/// Flag 0 unlinks and flag 1 links; any other value leaves the link state as it was, but still
	/// counts as a successful check.
	/// </summary>
	private IEnumerator procNWLinkFBCheck( NWLinkFBCheck nw )
	{
		nw.Connect();
		while( !nw.isDone() )
		{
			yield return 0;
		}

		// 失敗した場合は無視 → 失敗してもOKとする
		if( nw.isError() == true )
		{
			yield break;
		}

		int flag = TsvRecBase._i( nw.GetRespons.FBLinkFlag );
		if( flag == 0 )
		{
			AppData.Doc.SetFbLink( false );
		}
		if( flag == 1 )
		{
			AppData.Doc.SetFbLink( true );
		}

		CheckFBUnlink();

		m_nwFBCheckEnable = true;

		yield break;
	}

	/// <summary>
	/// Starts from false, so any failed condition clears an earlier true. Unlinking is offered only
	/// with a valid user ID, a server link flag and a FacebookManager login.
	/// </summary>
	private void CheckFBUnlink()
	{
		AppData.Doc.SetFbUnlinkEnable( false );

		if( AppSave.Doc.IsUserIdValid() == false )
		{
			return;
		}
		if( AppData.Doc.IsFbLink() == false )
		{
			return;
		}

		if( FacebookManager.Instance.isLogin() == false )
		{
			return;
		}

		AppData.Doc.SetFbUnlinkEnable( true );
	}
	//==================================================

	private IEnumerator procTitleLogo()
	{
		// Spawned with no parent, so its local position is in world space. It stays inactive until
		// the delay ends.
		GameObject effobj = NGUITools.AddChild( null, _effTitleLogo );
		effobj.transform.localPosition = new Vector3( -0.5f, 2.7f, 2.5f );
		effobj.transform.rotation = new Quaternion( 0.0f, 180.0f, 0.0f, 0.0f );
		effobj.SetActive( false );

		int stat = 0;
		int cnt = 0;

		while( true )
		{
			switch( stat )
			{
			case 0:
				if( isLogoEnable() == true )
				{
					cnt = 0;
					stat ++;
				}
				break;

			case 1:
				if( isLogoEnable() == false )
				{
					effobj.SetActive( false );
					stat = 0;
				}
				else
				{
					// 10 frames. The stated 0.33 seconds holds at about 30 frames per second.
					if( (++ cnt) >= 10 )	// 画面が切り替わってから0.33秒後に演出開始
					{
						effobj.SetActive( true );
						stat ++;
					}
				}
				break;

			case 2:
				if( isLogoEnable() == false )
				{
					effobj.SetActive( false );
					stat = 0;
				}
				else
				{
				}
				break;
			}

			yield return 0;

			if( m_bAppQuit == true )		{ yield break; }
		}
	}

	private bool isLogoEnable()
	{
		if( m_State != state.Title )						{ return false; }
		if( MenuManager.Instance.GetActiveCnt() > 0 )		{ return false; }
		if( m_IsFBDoing == true )							{ return false; }
		if( m_IsGameStart == true )							{ return false; }
		return true;
	}

	private IEnumerator procBtnGameStart()
	{
		// The sprite's scale is recorded at creation and restored each time the button hides.
		ButtonBase		g = ButtonBase.Clone( _btnGameStart, this.gameObject );
		UISprite		uiSprite = g.gameObject.GetComponentInChildren< UISprite >();
		Vector3			defaultScale = uiSprite.transform.localScale;

		g.AddOnTapEvent( OnTapGameStart );
		g.gameObject.SetActive( false );

		int stat = 0;

		while( true )
		{
			switch( stat )
			{
			case 0:
				// Shows the button on the first frame the predicate holds and hides it on the
				// first frame it fails. No other state exists.
				if( isBtnGameStartEnable() == true )
				{
					g.gameObject.SetActive( true );
					stat ++;
				}
				break;

			case 1:
				if( isBtnGameStartEnable() == false )
				{
					g.gameObject.SetActive( false );
					uiSprite.transform.localScale = defaultScale;
					stat = 0;
				}
				break;
			}

			yield return 0;

			if( m_bAppQuit == true )		{ yield break; }
		}
	}

	/// <summary>
	/// Same conditions as isLogoEnable, plus the finished backup-save sync.
	/// </summary>
	private bool isBtnGameStartEnable()
	{
		if( m_State != state.Title )						{ return false; }
		if( MenuManager.Instance.GetActiveCnt() > 0 )		{ return false; }
		if( m_IsFBDoing == true )							{ return false; }
		if( m_IsGameStart == true )							{ return false; }
		if( m_SyncAppBackupSave == false )					{ return false; }
		return true;
	}

	/// <summary>
	/// Link button states: 0 is hidden, 1 is shown for a user with an ID, 2 is shown without an ID.
	/// Each shown state hides the button and resets the sprite scale to 1 once its own condition
	/// fails.
	/// </summary>
	private IEnumerator procBtnLinkFB()
	{
		ButtonBase g			= ButtonBase.Clone( _btnLinkFB, this.gameObject );
		UISprite uiSprite		= g.gameObject.GetComponentInChildren< UISprite >();

		g.AddOnTapEvent( OnTapLinkFB );
		g.gameObject.SetActive( false );

		yield return 0;
		int stat = 0;

		while( true )
		{
			switch( stat )
			{
			case 0:
				if( isBtnLinkFBEnable() == true )
				{
					g.gameObject.SetActive( true );

					// The unlink state is recomputed when the button appears, so the sprite
					// matches the current login. Unlink-capable shows start_title_btn_03 and
					// otherwise start_title_btn_02.
					CheckFBUnlink();
					if( AppData.Doc.IsFbUnlinkEnable() == true )
					{
						g.SetBtnSprite( "start_title_btn_03" );
					}
					else
					{
						g.SetBtnSprite( "start_title_btn_02" );
					}

					stat ++;
				}
				else
				{
					// UserID無しでもリンクボタンを表示
					if( isBtnGameStartEnable() == true &&
						AppSave.Doc.IsUserIdValid() == false )
					{
						g.gameObject.SetActive( true );
						g.SetBtnSprite( "start_title_btn_02" );

						stat = 2;
					}
				}
				break;

			case 1:
				if( isBtnLinkFBEnable() == false )
				{
					g.gameObject.SetActive( false );
					uiSprite.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
					stat = 0;
				}
				break;

			case 2:
				if( isBtnGameStartEnable() == false )
				{
					g.gameObject.SetActive( false );
					uiSprite.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
					stat = 0;
				}
				break;
			}

			yield return 0;

			if( m_bAppQuit == true )		{ yield break; }
		}
	}

	/// <summary>
	/// On top of the start-button conditions, this needs a finished and successful link check, a
	/// valid user ID and a FacebookManager InitState of 2.
	/// </summary>
	private bool isBtnLinkFBEnable()
	{
		if( m_nwFBSync == false )							{ return false; }
		if( m_nwFBCheckEnable == false )					{ return false; }
		if( m_State != state.Title )						{ return false; }
		if( MenuManager.Instance.GetActiveCnt() > 0 )		{ return false; }
		if( AppSave.Doc.IsUserIdValid() == false )			{ return false; }
		if( FacebookManager.Instance.InitState != 2 )		{ return false; }
		if( m_IsFBDoing == true )							{ return false; }
		if( m_IsGameStart == true )							{ return false; }
		if( m_SyncAppBackupSave == false )					{ return false; }
		return true;
	}

	/// <summary>
	/// Every frame, exactly one of the two child sprites is active according to IsSignIn, even
	/// while the button is hidden. The button itself is then shown or hidden the same way as the
	/// start button. Both child paths must exist in the prefab.
	/// </summary>
	private IEnumerator procBtnLinkGP()
	{
		ButtonBase g			= ButtonBase.Clone( _btnLinkGP, this.gameObject );
		GameObject s_in 		= g.transform.FindChild("btnSprLinkGP/btnSprLinkGP_SignIn" ).gameObject;
		GameObject s_out 		= g.transform.FindChild("btnSprLinkGP/btnSprLinkGP_SignOut" ).gameObject;

		g.AddOnTapEvent( OnTapLinkGP );
		g.gameObject.SetActive( false );

		yield return 0;
		int stat = 0;

		while( true )
		{
			s_in.SetActive( !GPGSManager.Instance.IsSignIn() );
			s_out.SetActive( GPGSManager.Instance.IsSignIn() );

			switch( stat )
			{
			case 0:
				if( isBtnLinkGPEnable() == true )
				{
					g.gameObject.SetActive( true );
					stat ++;
				}
				break;

			case 1:
				if( isBtnLinkGPEnable() == false )
				{
					g.gameObject.SetActive( false );
					g.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
					stat = 0;
				}
				break;
			}

			yield return 0;

			if( m_bAppQuit == true )		{ yield break; }
		}
	}

	/// <summary>
	/// The button never appears when GPGSManager.IsGPGSUse returns false.
	/// </summary>
	private bool isBtnLinkGPEnable()
	{
		if( GPGSManager.IsGPGSUse() == false )				{ return false; }
		if( m_State != state.Title )						{ return false; }
		if( MenuManager.Instance.GetActiveCnt() > 0 )		{ return false; }
		if( m_IsFBDoing == true )							{ return false; }
		if( m_IsGameStart == true )							{ return false; }
		if( m_SyncAppBackupSave == false )					{ return false; }
		return true;
	}

	/// <summary>
	/// Waits until the yes/no dialog closes. Yes quits and parks in Close; any other result closes
	/// the popup and returns to Title.
	/// </summary>
	private IEnumerator procApplicationQuit()
	{
		SysPopManager.Instance.ShowBtnYN( TextUtility.ID.APP_QUIT_CONF_MESSAGE, string.Empty );

		while( SysPopManager.Instance.IsShow() == true )
		{
			yield return 0;
		}

        if (SysPopManager.Instance.GetResult() == SysPop.RESULT.BTN_YES )
        {
            Application.Quit();
            m_NextState = state.Close;
            yield break;
        }
        SysPopManager.Instance.Close();

		m_NextState = state.Title;

		yield break;
	}

	/// <summary>
	/// Runs with m_IsFBDoing set, and every exit clears it. Order: maintenance check, refusal
	/// without a user ID, login if needed, a login re-check one frame later, the link window until
	/// no menu is active, then an unlink-state refresh.
	/// </summary>
	private IEnumerator procLinkFB()
	{
		m_IsFBDoing = true;
		// Cleared first, because procGameStart_MaintenanceCheck returns at once when the flag is
		// already set.
		m_IsErrorGameStart = false;

		// メンテナンスチェック
		yield return this.StartCoroutine( procGameStart_MaintenanceCheck() );
		if( m_IsErrorGameStart != false )
		{
			m_IsFBDoing = false;
			yield break;
		}

		// ユーザ無しはゲーム開始時にキャンセルしてほしい旨表示
		if( AppSave.Doc.IsUserIdValid() == false )
		{
			SysPopManager.Instance.Show( TextUtility.ID.FB_NOTUSERCREATE, string.Empty );

			yield return null;

			while( SysPopManager.Instance.IsShow() == true )
	        {
				yield return null;
	        }

			m_IsFBDoing = false;
			yield break;
		}

		if( FacebookManager.Instance.isLogin() == false )
		{
			FacebookManager.Instance.Login();

			yield return null;

			FacebookManager.LOGIN_STATE ls = FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE;
			// Polls LoginState each frame until success, cancel or error, with no timeout. Cancel
			// and error show the same message.
			for( ; ; )
			{
				ls = (FacebookManager.LOGIN_STATE)FacebookManager.Instance.LoginState;

				if( ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_SUCCESS )
				{
					break;
				}
				if( ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_CANCEL )
				{
					SysPopManager.Instance.Show( TextUtility.ID.FB_CANCELED, string.Empty );

					yield return null;

					while( SysPopManager.Instance.IsShow() == true )
			        {
						yield return null;
			        }

					m_IsFBDoing = false;
					yield break;
				}
				if( ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_ERROR )
				{
					SysPopManager.Instance.Show( TextUtility.ID.FB_CANCELED, string.Empty );

					yield return null;

					while( SysPopManager.Instance.IsShow() == true )
			        {
						yield return null;
			        }

					m_IsFBDoing = false;
					yield break;
				}

				yield return null;
			}
		}

		// ログアウトしたにもかかわらずフレンドリストが表示される不具合の対策
		yield return null;
		// If the login has dropped by then, the flow ends with the cancel message instead of
		// opening the link window.
		if( FacebookManager.Instance.isLogin() == false )
		{
			SysPopManager.Instance.Show( TextUtility.ID.FB_CANCELED, string.Empty );

			yield return null;

			while( SysPopManager.Instance.IsShow() == true )
	        {
				yield return null;
	        }

			m_IsFBDoing = false;
			yield break;
		}

		yield return null;

		if( MenuManager.Instance.MenuOpen< WinLinkFB >() == false )
		{
			Clone< WinLinkFB >( _winLinkFB );
		}

		yield return 0;

		// Waits until every menu has closed, then 3 more frames before the unlink state is
		// recomputed.
		while( MenuManager.Instance.GetActiveCnt() > 0 )
        {
            yield return 0;
        }

        yield return 0;
		yield return 0;
		yield return 0;

		CheckFBUnlink();

		m_IsFBDoing = false;
	}

	/// <summary>
	/// The Nowloading overlay stays on through maintenance, ad flags and the new-game window, and
	/// goes off before the loading view starts. If there is still no user ID after the new-game
	/// window, the title returns to normal. On success the view runs MichiruStand for one second
	/// and stops, then the notice and scene change follow. On failure the view stops and
	/// m_IsGameStart is cleared, so the buttons come back.
	/// </summary>
	private IEnumerator procGameStart()
	{
		m_IsGameStart = true;
		m_IsErrorGameStart	= false;
		if( Nowloading.Instance != null )
		{
			Nowloading.Instance.SetEnable();
		}

		yield return this.StartCoroutine( procGameStart_MaintenanceCheck() );
		if( m_IsErrorGameStart != false )
		{
			m_IsGameStart = false;
			if( Nowloading.Instance != null )
			{
				Nowloading.Instance.SetDisable();
			}
			yield break;
		}
		yield return this.StartCoroutine( procGameStart_AdDelivery() );
		yield return this.StartCoroutine( procGameStart_NewGame() );

		if( Nowloading.Instance != null )
		{
			Nowloading.Instance.SetDisable();
		}

		// procGameStart_NewGame opened the new-game window without a user ID; if the ID is still
		// invalid, the title stays.
		if( AppSave.Doc.IsUserIdValid() == false )
		{
			m_IsGameStart = false;
			yield break;
		}

		m_viewload.SetNum( 0, 0 );
		m_viewload.SetPercent( 0 );
		m_viewload.ReqStart();

		yield return this.StartCoroutine( procGameStart_DL() );
		yield return this.StartCoroutine( procGameStart_Save() );
		yield return this.StartCoroutine( procGameStart_DailySave() );
		yield return this.StartCoroutine( procGameStart_AssetBundle() );
		yield return this.StartCoroutine( procGameStart_AssetBundleDataLoad() );
		Nowloading.Instance.SetEnable();
		yield return this.StartCoroutine( procGameStart_Comm_1() );
		yield return this.StartCoroutine( procGameStart_Comm_3() );
		// Skipped after a failure. The notice and next-scene steps also return at once then, and
		// the block below cleans up.
		if( m_IsErrorGameStart == false )
		{
			m_viewload.MichiruStand();
			yield return new WaitForSeconds( 1.0f );
			m_viewload.ReqStop();
		}
		yield return this.StartCoroutine( procGameStart_Oshirase() );
		yield return this.StartCoroutine( procGameStart_NextScene() );

		if( m_IsErrorGameStart != false )
		{
			m_viewload.ReqStop();
			m_IsGameStart = false;
		}

		yield break;
	}

	/// <summary>
	/// The popup uses the CLOSE kind. When ShowNetWorkError reports it showed a popup, the flag is
	/// set and the step waits for the popup to close. The network object is dropped on both paths.
	/// </summary>
	private IEnumerator procGameStart_MaintenanceCheck()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		NWMaintenanceCheck nw = NetWorkHelper.Instance.GetNWClass< NWMaintenanceCheck >();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect();
		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
		{
			m_IsErrorGameStart = true;
			while( nwpop.IsSysPopShow() == true )
			{
				yield return 0;
			}
		}

		NetWorkHelper.Instance.DelNWClass< NWMaintenanceCheck >();

		yield break;
	}

	/// <summary>
	/// Four flags are reset to false before the request, so a failed request leaves them off.
	/// Network errors here raise no popup and no error flag. A successful reply sets each flag
	/// whose field is the string "1"; Option1Flag instead calls SetAdMovie(1), and that value is
	/// not reset here.
	/// </summary>
	private IEnumerator procGameStart_AdDelivery()
	{
		AppData.Doc.SetAdDelivery( false );
		AppData.Doc.SetAuSandbox( false );
		AppData.Doc.SetGiftCode( false );
		AppData.Doc.SetPurchaseStop( false );

		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		NWAdDelivery nw = NetWorkHelper.Instance.GetNWClass< NWAdDelivery >();

		nw.Connect();
		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nw.GetErrorStatus() == NetWorkError.ErrorStatus.SUCCESS )
		{
			if( nw.GetRespons.AdDeliveryFlag == "1" )
			{
				AppData.Doc.SetAdDelivery( true );
			}
			if( nw.GetRespons.Option0Flag == "1" )
			{
				AppData.Doc.SetAuSandbox( true );
			}
			if( nw.GetRespons.Option1Flag == "1" )
			{
				AppData.Doc.SetAdMovie( 1 );
			}
			if( nw.GetRespons.Option2Flag == "1" )
			{
				AppData.Doc.SetGiftCode( true );
			}
			if( nw.GetRespons.Option3Flag == "1" )
			{
				AppData.Doc.SetPurchaseStop( true );
			}
		}

		NetWorkHelper.Instance.DelNWClass< NWAdDelivery >();

		yield break;
	}

	/// <summary>
	/// Runs only when there is no valid user ID. It opens WinNewGame and waits until all menus
	/// close, and procGameStart checks the ID afterwards.
	/// </summary>
	private IEnumerator procGameStart_NewGame()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}
		if( AppSave.Doc.IsUserIdValid() == true )
		{
			yield break;
		}

		if( MenuManager.Instance.MenuOpen< WinNewGame >() == false )
		{
			Clone< WinNewGame >( _winNewGame );
		}

		yield return 0;

		while( MenuManager.Instance.GetActiveCnt() > 0 )
        {
            yield return 0;
        }

		yield break;
	}

	/// <summary>
	/// Downloads the title master data through TsvManager. After an error popup it retries after
	/// one second unless the after-step is ABORT. ABORT sets the error flag, and on the master
	/// server, with no user ID or a USER_UNREGISTER status, it also deletes and reloads AppSave and
	/// writes a blank backup (empty ID, both flag words 0).
	/// </summary>
	private IEnumerator procGameStart_DL()
	{
		m_viewload.SetNum( 0, 0 );
		m_viewload.SetPercent( 0 );

		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		for( ; ; )
		{
			TsvManager.Instance.SetupRequest();

			// 1 + 1 = 2, so the bar reads 1/2 during this download.
			m_BarDenominator = 1 + m_AddBarDenominator;
			m_viewload.SetNum( 1, m_BarDenominator );
			TsvManager.Instance.RequestTitle();

			while( TsvManager.Instance.GetCntNotLoad() > 0 )
			{
				float _Ratio = TsvManager.Instance.GetProgress();
				// The 0 to 1 ratio becomes a whole percent by truncation; 0.456 shows as 45.
				m_viewload.SetPercent( (int)(_Ratio * 100.0f) );
				yield return 0;
			}

			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			if( nwpop.ShowNetWorkError( TsvManager.Instance.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
			{
				m_viewload.ReqStop();

				while( nwpop.IsSysPopShow() == true )
				{
					yield return 0;
				}

				// Also waits for any other system popup to close before acting on the after-step.
				while( SysPopManager.Instance.IsShow() == true )
				{
					yield return 0;
				}

				if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT )
				{
					if( NetWorkURL.IsMasterServer() == true )
					{
						if( AppSave.Doc.IsUserIdValid() == false ||
							TsvManager.Instance.GetErrorStatus() == NetWorkError.ErrorStatus.USER_UNREGISTER )
						{
							AppSave.Doc.Delete();
							AppSave.Doc.Load();

			    			AppBackupSave	abs = AppBackupSave.Instance;
							abs.SetUserID( string.Empty );
							abs.SetFlags( 0, 0u );
							abs.SetFlags( 1, 0u );
							abs.RequestSave();

							while( abs.IsDoneSave == false )
							{
								yield return 0;
							}
						}
					}

					m_IsErrorGameStart	= true;
					yield break;
				}

				yield return new WaitForSeconds( 1.0f );
			}
			else
			{
				break;
			}
		}

		// Waits until the view's shown percent reaches 100 before the next step starts.
		m_viewload.SetPercent( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}

		yield return 0;

		yield break;
	}

	/// <summary>
	/// Shows step 2 of 2. An existing GameSave is loaded; data that IsValidLoad rejects is dropped.
	/// When no valid data was loaded, the data is cleared and written fresh, and the wait lasts
	/// until the save completes.
	/// </summary>
	private IEnumerator procGameStart_Save()
	{
		m_viewload.SetNum( m_BarDenominator, m_BarDenominator );
		m_viewload.SetPercent( 0 );

		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		bool ok = false;

		if( GameSave.Instance.IsFileExist == true )
		{
	        GameSave.Instance.RequestLoad();

	        yield return 0;

	        while( GameSave.Instance.IsDoneLoad == false )
	        {
	        	yield return 0;
	        }

			if( GameSave.Instance.IsValidLoad == true )
			{
				if( GameSave.Instance.GetData.DebugFlag == 0 )
				{
					ok = true;
				}
				else
				{
					ok = true;
				}
			}
			else
			{
				DebugCommon.LogWarning( "古いバージョンのセーブデータが見つかりました。これは破棄します。" );
			}
		}

		if( ok == false )
		{
			DebugCommon.Log( "GameSave saving..." );

			GameSave.Instance.GetData.Clear();
			GameSave.Instance.RequestSave();

			yield return 0;

			while( GameSave.Instance.IsDoneSave == false )
			{
				yield return 0;
			}

			DebugCommon.Log( "GameSave save done!" );
		}

		m_viewload.SetPercentTarget( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}
	}

	/// <summary>
	/// Same load-or-recreate rule as procGameStart_Save, applied to DailyChallengeSave, on the same
	/// 2/2 bar step.
	/// </summary>
	private IEnumerator procGameStart_DailySave()
	{
		m_viewload.SetNum( m_BarDenominator, m_BarDenominator );
		m_viewload.SetPercent( 0 );

		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		bool ok = false;

		if( DailyChallengeSave.Instance.IsFileExist == true )
		{
	        DailyChallengeSave.Instance.RequestLoad();

	        yield return 0;

	        while( DailyChallengeSave.Instance.IsDoneLoad == false )
	        {
	        	yield return 0;
	        }

			if( DailyChallengeSave.Instance.IsValidLoad == true )
			{
				ok = true;
			}
			else
			{
				DebugCommon.LogWarning( "古いバージョンのデイリーチャレンジセーブデータが見つかりました。これは破棄します。" );
			}
		}

		if( ok == false )
		{
			DebugCommon.Log( "DailyChallengeSave saving..." );

			DailyChallengeSave.Instance.GetData.Clear();
			DailyChallengeSave.Instance.RequestSave();

			yield return 0;

			while( DailyChallengeSave.Instance.IsDoneSave == false )
			{
				yield return 0;
			}

			DebugCommon.Log( "DailyChallengeSave save done!" );
		}

		m_viewload.SetPercentTarget( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}
	}

	/// <summary>
	/// Asks a new AssetBundleCache how many bundles from the manager's list need caching.
	/// IsDataCache returns a negative value while still working, so it is polled every frame. Zero
	/// skips straight to a full bar. Otherwise IDataCache runs as its own coroutine with progress
	/// shown, and an error afterwards follows the same reset-and-abort rule as the download step.
	/// The outer loop always ends after one pass.
	/// </summary>
	private IEnumerator procGameStart_AssetBundle()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		for( ; ; )
		{
			//--- AssetBundleキャッシュ ---
			int dataCacheTotal = 0;
			// A new AssetBundleCache component is added to this object on every call.
			AssetBundleCache asCache = this.gameObject.AddComponent< AssetBundleCache >();
			for( ; ; )
			{
				dataCacheTotal = asCache.IsDataCache( AssetBundleManager.Instance.GetDicList() );
				if( 0 <= dataCacheTotal )
				{
					break;
				}

				yield return 0;
			}

			if( 0 < dataCacheTotal )
			{
				m_viewload.SetMesText( ViewLoad.MesID.ASSET_CACHE );
				m_viewload.SetNum( 1, dataCacheTotal );
				m_viewload.SetPercent( 0 );

				this.StartCoroutine( asCache.IDataCache( AssetBundleManager.Instance.GetDicList() ) );
				while( !asCache.IsEndDataCache() )
				{
					yield return 0;
					// The bar shows the item in progress as done plus one, capped at the total.
					// With 3 of 5 done it reads 4/5, and with 5 done it reads 5/5.
					int progress = asCache.GetDataCacheEndCnt() +1;
					if( dataCacheTotal < progress ){ m_viewload.SetNum( dataCacheTotal, dataCacheTotal ); }
					else							{ m_viewload.SetNum( progress, dataCacheTotal ); }

					m_viewload.SetPercent( (int)( asCache.Progress * 100 ) );	
				}
				m_viewload.SetNum( asCache.GetDataCacheEndCnt(), dataCacheTotal );

				NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
				if( nwpop.ShowNetWorkError( asCache.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
				{
					m_viewload.ReqStop();

					while( nwpop.IsSysPopShow() == true )
					{
						yield return 0;
					}

					while( SysPopManager.Instance.IsShow() == true )
					{
						yield return 0;
					}

					if( NetWorkURL.IsMasterServer() == true )
					{
						if( AppSave.Doc.IsUserIdValid() == false ||
							asCache.GetErrorStatus() == NetWorkError.ErrorStatus.USER_UNREGISTER )
						{
							AppSave.Doc.Delete();
							AppSave.Doc.Load();

			    			AppBackupSave	abs = AppBackupSave.Instance;
							abs.SetUserID( string.Empty );
							abs.SetFlags( 0, 0u );
							abs.SetFlags( 1, 0u );
							abs.RequestSave();

							while( abs.IsDoneSave == false )
							{
								yield return 0;
							}
						}
					}

					m_IsErrorGameStart	= true;
					yield break;
				}

				m_viewload.SetNum( dataCacheTotal, dataCacheTotal );
			}
			break;
		}
		m_viewload.SetPercent( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}

		yield return 0;

		yield break;
	}

	/// <summary>
	/// Loads five bundles in a fixed order with one NWAssetBundle, skipping any ID without a list.
	/// Non-avatar IDs drop their existing data first. Audio bundles go to AudioManager and are then
	/// unloaded with false, which frees the bundle but keeps its loaded assets. The avatar bundle
	/// stays loaded for AvatarManager, and the tutorial atlas and texture are stored in
	/// AssetBundleManager.
	/// </summary>
	private IEnumerator procGameStart_AssetBundleDataLoad()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		AssetBundleManager.ID[] m_ABLoadIDList = new AssetBundleManager.ID[]
		{
			AssetBundleManager.ID.AUDIO_BGM,
			AssetBundleManager.ID.AUDIO_SE,
			AssetBundleManager.ID.AVATAR_A_000,
			AssetBundleManager.ID.ATLAS_TUTORIAL_000,
			AssetBundleManager.ID.TEXTURE_TUTORIAL_000
		};

		m_viewload.SetMesText( ViewLoad.MesID.ASSET_LOAD );
		// The bar counts bundles, starting at 1/5.
		m_viewload.SetNum( 1, m_ABLoadIDList.Length );
		m_viewload.SetPercent( 0 );

		NWAssetBundle nw = NetWorkHelper.Instance.GetNWClass< NWAssetBundle >();

		for( int i = 0; i < m_ABLoadIDList.Length; i ++ )
		{
			AssetBundleManager.AssetBundleList list = AssetBundleManager.Instance.GetList( m_ABLoadIDList[ i ] );

			if( list == null )
			{
				continue;
			}
			DebugCommon.Log( "procGameStart_SoundLoad:" + list.m_Url );

			if( m_ABLoadIDList[ i ] == AssetBundleManager.ID.AVATAR_A_000 )
			{	//AvatarはギターUV、身体再生成、Clothレイヤー生成時にアセットを展開する
				// The load is skipped only when AvatarManager already holds the bundle, Caching is
				// ready and this URL and version are cached. Otherwise AvatarManager is reset
				// before loading.
				if( AvatarManager.Instance.IsLoadAssetBundle() == true && Caching.ready == true && Caching.IsVersionCached( list.m_Url, list.m_Version ) == true )
				{	//キャッシュ済みならロードはおこなわない
					DebugCommon.Log( "AssetBunddle(Avatar) is cached, then skip load." );
					m_viewload.SetNum( i +1, m_ABLoadIDList.Length );
					m_viewload.SetPercent( 100 );
					continue;
				}
				AvatarManager.Instance.Init();	//アセットのロードが発生する場合は、クラスの初期化
			}
			else
			{
				if( AssetBundleManager.Instance.IsData( m_ABLoadIDList[ i ] ) == true )
				{
					AssetBundleManager.Instance.UnloadData( m_ABLoadIDList[ i ], false );
				}
			}

			nw.Load( list.m_Url, list.m_Version, true, null );

			while( nw.isDone() == false )
			{
				yield return 0;
			}

			DebugCommon.Log( "procGameStart_SoundLoad:" + nw.GetRespons.m_AssetBundle );

			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
			{
				m_viewload.ReqStop();

				while( nwpop.IsSysPopShow() == true )
				{
					yield return 0;
				}

				while( SysPopManager.Instance.IsShow() == true )
				{
					yield return 0;
				}

				// The same reset rule as the download step: on the master server, no user ID or
				// USER_UNREGISTER wipes AppSave and blanks the backup.
				if( NetWorkURL.IsMasterServer() == true )
				{
					if( AppSave.Doc.IsUserIdValid() == false ||
						nw.GetErrorStatus() == NetWorkError.ErrorStatus.USER_UNREGISTER )
					{
						AppSave.Doc.Delete();
						AppSave.Doc.Load();

		    			AppBackupSave	abs = AppBackupSave.Instance;
						abs.SetUserID( string.Empty );
						abs.SetFlags( 0, 0u );
		    			abs.SetFlags( 1, 0u );
						abs.RequestSave();

						while( abs.IsDoneSave == false )
						{
							yield return 0;
						}
					}
				}

				m_IsErrorGameStart	= true;
				yield break;
			}

			switch( m_ABLoadIDList[ i ] )
			{
			case AssetBundleManager.ID.AUDIO_BGM:
				AudioManager.Instance.LoadAssetBundleBGM( nw.GetRespons.m_AssetBundle );
				nw.GetRespons.m_AssetBundle.Unload( false );
				break;

			case AssetBundleManager.ID.AUDIO_SE:
				AudioManager.Instance.LoadAssetBundleSE( nw.GetRespons.m_AssetBundle );
				nw.GetRespons.m_AssetBundle.Unload( false );
				break;

			case AssetBundleManager.ID.AVATAR_A_000:
				AvatarManager.Instance.LoadAssetBundle( nw.GetRespons.m_AssetBundle );
				break;

			case AssetBundleManager.ID.ATLAS_TUTORIAL_000:
			case AssetBundleManager.ID.TEXTURE_TUTORIAL_000:
				AssetBundleManager.Instance.AddData(	m_ABLoadIDList[ i ],
														nw.GetRespons.m_AssetBundle );
				break;
			}

			// After bundle i (0-based) the bar reads i+1 of 5, even for skipped avatar loads.
			m_viewload.SetNum( i + 1, m_ABLoadIDList.Length );
			m_viewload.SetPercent( 100 );
		}

		NetWorkHelper.Instance.DelNWClass< NWAssetBundle >();

		m_viewload.SetPercent( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}

		yield return 0;

		yield break;
	}

	/// <summary>
	/// Requests the home user data. The linked user ID and token are sent, with nulls replaced by
	/// empty strings, or empty strings when not linked. An error stops the view, sets the flag and
	/// applies the download step's reset rule. On success a positive max area goes to
	/// TapjoyManager, and the NWUserDataHome stays registered for procGameStart_NextScene to read.
	/// </summary>
	private IEnumerator procGameStart_Comm_1()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		NWUserDataHome nw = NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		if( AppData.Doc.IsFbLink() == true )
		{
    		string fb_ac = FacebookManager.Instance.GetUserID();
	    	string token = FacebookManager.Instance.GetAccessToken();
	    	if( fb_ac == null )		{ fb_ac = string.Empty; }
	    	if( token == null )		{ token = string.Empty; }

			nw.Connect( fb_ac, token );
		}
		else
		{
	    	nw.Connect( string.Empty, string.Empty );
		}

		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
		{
			m_viewload.ReqStop();
			m_IsErrorGameStart	= true;
			while( nwpop.IsSysPopShow() == true )
			{
				yield return 0;
			}

			NetWorkHelper.Instance.DelNWClass< NWUserDataHome >();

			if( NetWorkURL.IsMasterServer() == true )
			{
				if( AppSave.Doc.IsUserIdValid() == false ||
					nw.GetErrorStatus() == NetWorkError.ErrorStatus.USER_UNREGISTER )
				{
					AppSave.Doc.Delete();
					AppSave.Doc.Load();

	    			AppBackupSave	abs = AppBackupSave.Instance;
					abs.SetUserID( string.Empty );
					abs.SetFlags( 0, 0u );
	    			abs.SetFlags( 1, 0u );
					abs.RequestSave();

					while( abs.IsDoneSave == false )
					{
						yield return 0;
					}
				}
			}

			yield break;
		}

		int _newArea = NetWorkUtility.GetMaxArea( nw.GetRespons );
		if( 0 < _newArea ){ TapjoyManager.Instance.SetUserAreaActiveNo( _newArea ); }

		m_viewload.SetPercentTarget( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}

		yield break;
	}

	/// <summary>
	/// Runs only with a login. It requests the friend list with the user ID and token as returned;
	/// without a login the step just fills the bar. On error the NWFriendList is dropped; on
	/// success it stays until procGameStart_NextScene drops it on the way to GameMain.
	/// </summary>
	private IEnumerator procGameStart_Comm_3()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		if( FacebookManager.Instance.isLogin() == false )
		{
			m_viewload.SetPercentTarget( 100 );
			while( m_viewload.IsPercentMatch() == false )
			{
				yield return 0;
			}

			yield break;
		}

		string fbac = FacebookManager.Instance.GetUserID();
		string fbtkn = FacebookManager.Instance.GetAccessToken();

		NWFriendList nw = NetWorkHelper.Instance.GetNWClass< NWFriendList >();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect( fbac, fbtkn );

		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
		{
			m_viewload.ReqStop();
			m_IsErrorGameStart	= true;
			while( nwpop.IsSysPopShow() == true )
			{
				yield return 0;
			}
			NetWorkHelper.Instance.DelNWClass< NWFriendList >();
			yield break;
		}

		m_viewload.SetPercentTarget( 100 );
		while( m_viewload.IsPercentMatch() == false )
		{
			yield return 0;
		}

		yield break;
	}

	/// <summary>
	/// Sets the web view kind to NOTICE, opens the notice window through MenuManager or a plain
	/// clone, and waits until all menus close.
	/// </summary>
	private IEnumerator procGameStart_Oshirase()
	{
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

    	GHData.Doc.UrlKindSet( WebViewScene.URL_KIND.NOTICE );

		if( MenuManager.Instance.MenuOpen< WinWebView_S >() == false )
		{
			Clone( _winOshirase );
		}

		yield return 0;

		while( MenuManager.Instance.GetActiveCnt() > 0 )
        {
            yield return 0;
        }
	}

	/// <summary>
	/// A goto_area_flag other than "0" is treated as a suspended game, and procDeleteGame sends its
	/// value to GameReset. Only a save with DebugFlag 0 and a nonzero SecurityCode is checked.
	/// After a discard, fresh home data is fetched. Finally, an uncleared area 1 saves a new game
	/// and loads Prologue; otherwise GameHome loads.
	/// </summary>
	private IEnumerator procGameStart_NextScene()
	{
		// エラー終了ならここで終わらせる
		if( m_IsErrorGameStart == true )
		{
			yield break;
		}

		NWUserDataHome	nwUserDataHome	= NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();
		if( nwUserDataHome.GetRespons.goto_area_flag.Equals( "0" ) == false )
		{
			NWCsvHashData	nwCSVHash		= NetWorkHelper.Instance.GetNWClass< NWCsvHashData >();
			// The minimum map revision comes from NWCsvHashData, which is dropped right after
			// reading.
			int	MinMapRev = nwCSVHash.GetMinMapRevision();
			NetWorkHelper.Instance.DelNWClass< NWCsvHashData >();

			if( GameSave.Instance.GetData.DebugFlag == 0 &&
				GameSave.Instance.GetData.SecurityCode != 0 )
			{
				// もし、自分のマップリビジョンが低ければ無条件（サーバーから取得したリビジョンから）でクリア
				if( MinMapRev > GameSave.Instance.GetData.StageRevision )
				{
					yield return StartCoroutine( procAbsDeleteGame() );
					yield return null;
					yield return StartCoroutine( procDeleteGame() );
					if( m_IsErrorGameStart == true )
					{
						yield break;
					}
					yield return null;
					yield return StartCoroutine( procUserDataHome() );
					if( m_IsErrorGameStart == true )
					{
						yield break;
					}
					// The reply is fetched again, because procUserDataHome replaced the earlier
					// NWUserDataHome.
					nwUserDataHome = NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();
				}
				else
				{
					m_IsSelectDeleteGame = false;
					yield return StartCoroutine( procRestartKakunin() );
					// A choice to resume goes straight to GameMain with the suspended game,
					// skipping the area-1 check.
					if( m_IsSelectDeleteGame != true )
					{
						NetWorkHelper.Instance.DelNWClass< NWFriendList >();
						SceneManager.Instance.NextSceneFadeOut( "GameMain", 0.3f );
						yield break;
					}

					yield return null;
					yield return StartCoroutine( procDeleteGame() );
					if( m_IsErrorGameStart == true )
					{
						yield break;
					}
					yield return null;
					yield return StartCoroutine( procUserDataHome() );
					if( m_IsErrorGameStart == true )
					{
						yield break;
					}
					nwUserDataHome	= NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();
				}
			}
		}

		// 最初のエリアをクリアしてなければ強制的にチュートリアルへ
		if( AppData.IsClearArea_1( nwUserDataHome ) == false )
		{
			DebugCommon.Log( "Area 1 was not cleared, and jump to GameMain." );
			GameSaveData _GameSaveData = GameSave.Instance.GetData;
			// Waits for this save to finish before the scene changes, so Prologue starts from the
			// new-game data.
			_GameSaveData.SetupNewGame( 1, 1, 0, 0, 0 );
			GameSave.Instance.RequestSave();

			yield return 0;

			while( GameSave.Instance.IsDoneSave == false )
			{
				yield return 0;
			}

			SceneManager.Instance.NextSceneFadeOut( "Prologue", 0.3f );
			yield break;
		}

		SceneManager.Instance.NextSceneFadeOut( "GameHome", 0.3f );

		yield break;
	}

	/// <summary>
	/// Two-step dialog. Yes on the first prompt resumes and leaves m_IsSelectDeleteGame false. No
	/// leads to a confirmation prompt, where yes sets the flag and no returns to the first prompt,
	/// so the loop ends only on a yes.
	/// </summary>
	private IEnumerator procRestartKakunin()
	{
		string msg0 = "前回中断された" +
							"\nゲームがあります。" +
							"\n\nゲームを再開しますか？";
		string msg1 = "\n前回中断されたゲームを" +
							"\n破棄して" +
							"\nゲームを開始します。\n" +
							"\n\n[ff0000]「はい」を選ぶとゲーム中に" +
							"\n入手したコレクション、" +
							"\n青春玉、ゴールドは" +
							"\n手に入りません。";

		m_IsSelectDeleteGame = false;
		for( ; ; )
		{
			SysPopManager.Instance.ShowTextYN( msg0 );
			yield return 0;

			while( SysPopManager.Instance.IsShow() == true )
			{
				yield return 0;
			}

			if( SysPopManager.Instance.GetResult() == SysPop.RESULT.BTN_YES )
			{
				break;
			}
			yield return 0;

			SysPopManager.Instance.ShowTextYN( msg1 );
			yield return null;

			while( SysPopManager.Instance.IsShow() == true )
			{
				yield return 0;
			}

			if( SysPopManager.Instance.GetResult() == SysPop.RESULT.BTN_YES )
			{
				m_IsSelectDeleteGame = true;
				break;
			}
			yield return 0;
		}

		yield break;
	}

	/// <summary>
	/// Shows a one-button notice and waits for it to close. The loop always runs once.
	/// </summary>
	private IEnumerator procAbsDeleteGame()
	{
		string msg0 = "この中断データは" +
							"\nバージョンが異なるなどの" +
							"\n理由により、使用できません。" +
							"\n\n中断データを破棄して" +
							"\nホーム画面に移行します。";

		for( ; ; )
		{
			SysPopManager.Instance.ShowText( msg0 );
			yield return 0;

			while( SysPopManager.Instance.IsShow() == true )
			{
				yield return 0;
			}

			break;
		}

		yield break;
	}

	/// <summary>
	/// Converts goto_area_flag to an area ID and sends GameReset with it. An error sets the flag
	/// and drops both the reset and the home-data objects. On success the local GameSave is cleared
	/// and written again before returning.
	/// </summary>
	private IEnumerator procDeleteGame()
	{
		DebugCommon.LogWarning( "前回ゲームを破棄します" );

		NWUserDataHome	nwUserDataHome = NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();
		int ServerAreaID = StringConvert.GetInt( nwUserDataHome.GetRespons.goto_area_flag, 0 );

		DebugCommon.LogWarning( "GameReset送信" );

		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		NWGameReset nw = NetWorkHelper.Instance.GetNWClass< NWGameReset >();

		nw.Connect( ServerAreaID );
		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
		{
			m_IsErrorGameStart	= true;
			while( nwpop.IsSysPopShow() == true )
			{
				yield return 0;
			}
			NetWorkHelper.Instance.DelNWClass< NWGameReset >();
			NetWorkHelper.Instance.DelNWClass< NWUserDataHome >();
			yield break;
		}

		NetWorkHelper.Instance.DelNWClass< NWGameReset >();

		DebugCommon.Log( "GameSave saving..." );

		GameSave.Instance.GetData.Clear();
		GameSave.Instance.RequestSave();

		yield return 0;

		while( GameSave.Instance.IsDoneSave == false )
		{
			yield return 0;
		}

		DebugCommon.Log( "GameSave save done!" );

		yield break;
	}

	/// <summary>
	/// Drops the current NWUserDataHome and requests a new one with the same credential rule as
	/// procGameStart_Comm_1. Unlike that step, an error here only sets the flag and drops the
	/// object; there is no account reset.
	/// </summary>
	private IEnumerator procUserDataHome()
	{
		NetWorkHelper.Instance.DelNWClass< NWUserDataHome >();

		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		NWUserDataHome nwUserDataHome = NetWorkHelper.Instance.GetNWClass< NWUserDataHome >();

		if( AppData.Doc.IsFbLink() == true )
		{
    		string fb_ac = FacebookManager.Instance.GetUserID();
	    	string token = FacebookManager.Instance.GetAccessToken();
	    	if( fb_ac == null )		{ fb_ac = string.Empty; }
	    	if( token == null )		{ token = string.Empty; }

			nwUserDataHome.Connect( fb_ac, token );
		}
		else
		{
	    	nwUserDataHome.Connect( string.Empty, string.Empty );
		}

		while( !nwUserDataHome.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nwUserDataHome.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) == true )
		{
			m_IsErrorGameStart	= true;
			while( nwpop.IsSysPopShow() == true )
			{
				yield return 0;
			}
			NetWorkHelper.Instance.DelNWClass< NWUserDataHome >();
			yield break;
		}
	}
}
