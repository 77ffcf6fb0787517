/*
 * Runs the au Market bind and authentication steps before the title scene, as a state machine that
 * Update steps once per frame. Each step starts a coroutine and then waits in its SYNC state until
 * the coroutine sets m_sync. After that, m_error leads to Abort, m_retry repeats the step, and
 * otherwise the next step follows. Coroutines can also set m_state directly to send the flow back
 * to binding. Errors that need the user are shown in system popups, whose buttons choose between
 * retrying and quitting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneAuMarketAuth : MonoBehaviour
{
	private AuMarketBindFenbeNo		m_AuMarketBindFenbeNo;

	private STATE	m_state;
	/// <summary>
	/// These are handshake flags between Update and the coroutines: Update resets them before each
	/// step, and the coroutine sets them as it ends.
	/// </summary>
	private bool	m_sync;
	private bool	m_error;
	private bool	m_retry;
	/// <summary>
	/// Holds the result of the last authentication, which showErrorMsg reads to pick its message.
	/// </summary>
	private AuErrorCode.Code m_errcode;
	private PopType m_popType;

	private void Start()
	{
		// Outside au Market builds, the bind and auth steps are skipped and the title scene loads
		// on the first Update.
		if ( AppData.Doc.IsAuMarket() == false )
		{
			m_state = STATE.TITLE;
			return ;
		}
		m_AuMarketBindFenbeNo = GameObject.Find( "AuMarketBindFenbeNo" ).GetComponent<AuMarketBindFenbeNo>();
		
		m_state = STATE.INIT;
		m_sync = false;
		m_error = false;
		m_retry = false;
		m_errcode = AuErrorCode.Code.SUCCESS;
		m_popType = PopType.RETRY;
	}
	
	private void Update()
	{
		switch ( m_state )
		{
		case STATE.INIT:
			// The coroutines need popups, so a SysPopManager is created here if none exists.
			if ( SingletonMonoBehaviour<SysPopManager>.Instance == null )
			{
				new GameObject( "SysPopManager" ).AddComponent<SysPopManager>();
			}
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(true);
			m_state = STATE.BIND;
			break;

		case STATE.BIND:
			SingletonMonoBehaviour<FadeManager>.Instance.Fadein(0f);
			m_sync = false;
			m_error = false;
			m_retry = false;
			// The coroutine is started by its name as a string, so the method must keep the name
			// AuMarketBind.
			StartCoroutine( "AuMarketBind" );
			m_state = STATE.BIND_SYNC;
			break;

		case STATE.BIND_SYNC:
			if ( m_sync == false )
			{
				break;
			}
			if ( m_error == true )
			{
				StartCoroutine( "Abort" );
				m_state = STATE.ABORT;
				break;
			}
			// A retry goes back to BIND, which clears the flags and starts binding again.
			if ( m_retry == true )
			{
				m_state = STATE.BIND;
				break;
			}
			m_state = STATE.AUTH;
			break;

		case STATE.AUTH:
			m_sync = false;
			m_error = false;
			m_retry = false;
			StartCoroutine( "AuMarketAuth" );
			m_state = STATE.AUTH_SYNC;
			break;

		case STATE.AUTH_SYNC:
			if ( m_sync == false )
			{
				break;
			}
			if ( m_error == true )
			{
				StartCoroutine( "Abort" );
				m_state = STATE.ABORT;
				break;
			}
			if ( m_retry == true )
			{
				// Only authentication is repeated here; a retry that must bind again has the
				// coroutine set m_state to BIND instead.
				m_state = STATE.AUTH;
				break;
			}
			m_state = STATE.TITLE;
			break;

		case STATE.TITLE:
			SingletonMonoBehaviour<FadeManager>.Instance.Fadeout(0f);
			// Nothing in this class moves out of TITLE_WAIT, which then idles.
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0f);
			m_state = STATE.TITLE_WAIT;
			break;

		case STATE.TITLE_WAIT:
			break;

		case STATE.ABORT:
			break;
		}
	}

	/// <summary>
	/// 利用開始
	/// </summary>
	/// <returns></returns>
	private IEnumerator AuMarketBind()
	{
		TextUtility.ID textid = TextUtility.ID.NETWORK_ERROR;
		// NONE means no popup; each failing result below picks a message and the buttons to show.
		m_popType = PopType.NONE;

		//グロード利用開始処理
		AuSmartPass.AlmlResultCode result = 0;
		m_AuMarketBindFenbeNo.AlmlBind();
		// One frame is waited after AlmlBind before its result code is read.
		yield return 0;

		result = m_AuMarketBindFenbeNo.GetAlmlBindResultCode();
		// Results not listed leave m_popType at NONE, and binding counts as done. For example,
		// ERROR_AREADY_BOUND gives a close-only popup and then sets m_error, which leads to Abort.
		switch( result )
		{
		case AuSmartPass.AlmlResultCode.SUCCESS:
		case AuSmartPass.AlmlResultCode.SUCCESS_INTEGRATION:
			break;
		case AuSmartPass.AlmlResultCode.ERROR_AREADY_BOUND:
			textid = TextUtility.ID.ALML_MARKET_APP_NOTHING_1;
			m_popType = PopType.CLOSE;
			break;
		case AuSmartPass.AlmlResultCode.ERROR_INTERNAL:
		case AuSmartPass.AlmlResultCode.ERROR_UNKNOWN:
			textid = TextUtility.ID.ALML_APPLICATION_ERROR;
			m_popType = PopType.RETRY_CLOSE;
			break;
		}
		// The communication indicator is hidden while a popup is shown and shown again once the
		// popup is closed.
		if ( m_popType != PopType.NONE )
		{
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(false);
		}
		switch ( m_popType )
		{
		case PopType.NONE:
			break;

		case PopType.RETRY:
		case PopType.RETRY_BIND:
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetry( textid, string.Empty );
			yield return 0;
			// Waits until the user dismisses the popup, with an extra frame before and after.
			while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
			{
				yield return 0;
			}
			yield return 0;
			m_retry = true;
			break;

		case PopType.RETRY_CLOSE:
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetryClose( textid, string.Empty );
			yield return 0;
			while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
			{
				yield return 0;
			}
			yield return 0;
			if ( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_RETRY )
			{
				m_retry = true;
			}
			break;

		case PopType.CLOSE:
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( textid, string.Empty );
			yield return 0;
			while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
			{
				yield return 0;
			}
			yield return 0;
			m_error = true;
			break;
		}
		if ( m_popType != PopType.NONE )
		{
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(true);
			SingletonMonoBehaviour<SysPopManager>.Instance.Close();
		}

		yield return 0;
		// m_sync is set last, after the popup is closed, so Update reads the final m_error and
		// m_retry values.
		m_sync = true;
	}

	/// <summary>
	/// 認証
	/// </summary>
	/// <returns></returns>
	private IEnumerator AuMarketAuth()
	{
		TextUtility.ID textid = TextUtility.ID.NETWORK_ERROR;
		m_popType = PopType.NONE;
		m_errcode = AuErrorCode.Code.SUCCESS;

		m_AuMarketBindFenbeNo.AlmlAuth();
		yield return 0;
		// This polls each frame until the binding reports that authentication is no longer in
		// progress.
		while ( m_AuMarketBindFenbeNo.IsAlmlAuthSync() == true )
		{
			yield return 0;
		}

		m_errcode = AuErrorCode.GetErrorCode( m_AuMarketBindFenbeNo.GetAlmlAuthResultCode() );
		// The raw SDK code can override the mapped m_errcode: the first group is forced to
		// SUCCESS, so authentication goes on to the title.
		switch ( m_AuMarketBindFenbeNo.GetAlmlAuthResultCode() )
		{
		// errcd がエラー定義されていないエラーの場合、 SUCCESSで返る。
		case AuSmartPass.AlmlCallbackResultCode.ERROR_INVALID_PARAM:
		case AuSmartPass.AlmlCallbackResultCode.ERROR_INTERNAL:
		case AuSmartPass.AlmlCallbackResultCode.ERROR_INVALID_APP_VER:
		case AuSmartPass.AlmlCallbackResultCode.ERROR_DOWNLOADING:
		case AuSmartPass.AlmlCallbackResultCode.ERROR_INSTALLING:
		case AuSmartPass.AlmlCallbackResultCode.ERROR_MARKET_STOP:
			m_errcode = AuErrorCode.Code.SUCCESS;
			break;
		case AuSmartPass.AlmlCallbackResultCode.ERROR_NOT_BOUND:
			// Setting m_state to BIND directly makes Update restart binding on the next frame,
			// without waiting for m_sync.
			m_state = STATE.BIND;
			yield break;
		// 未定義の認証エラーの場合、 BIND_FAILED(-40) で返る。
		case AuSmartPass.AlmlCallbackResultCode.ERROR_NETWORK:
		case AuSmartPass.AlmlCallbackResultCode.BIND_FAILED:
			m_retry = true;
			yield break;
		}

		DebugCommon.LogWarning( "AuMarketAuth Sync End:" + m_errcode );

		// For example, CONNECT_ERROR shows a retry popup and repeats only AUTH, and UPDATING shows
		// a retry popup and returns to BIND. APPLICATION_ERROR lets the user choose between retry
		// and close.
		switch ( m_errcode )
		{
		case AuErrorCode.Code.SUCCESS:
			break;

		case AuErrorCode.Code.CONNECT_ERROR:
			textid = TextUtility.ID.ALML_ERROR;
			m_popType = PopType.RETRY;
			break;

		case AuErrorCode.Code.UPDATING:
			textid = TextUtility.ID.ALML_UPDATING;
			m_popType = PopType.RETRY_BIND;
			break;

		case AuErrorCode.Code.NEED_VERSION_UP:	// 非推奨
			textid = TextUtility.ID.ALML_NEED_VERSION_UP;
			m_popType = PopType.RETRY_BIND;
			break;

		case AuErrorCode.Code.APPLICATION_ERROR:
			textid = TextUtility.ID.ALML_APPLICATION_ERROR;
			m_popType = PopType.RETRY_CLOSE;
			break;
		// 認証エラー等: the refusal is shown and the app quits
		default:
			// showErrorMsg sets m_sync and m_error itself, so AUTH_SYNC then starts Abort.
			yield return StartCoroutine( showErrorMsg() );
			yield break;
		}
		if ( m_popType != PopType.NONE )
		{
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(false);
		}
		switch ( m_popType )
		{
		case PopType.NONE:
			break;

		case PopType.RETRY:
		case PopType.RETRY_BIND:
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetry( textid, string.Empty );
			yield return 0;
			while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
			{
				yield return 0;
			}
			yield return 0;
			m_retry = true;
			// RETRY_BIND returns straight to binding by setting m_state, so AUTH_SYNC does not
			// handle this case.
			if ( m_popType == PopType.RETRY_BIND )
			{
				m_state = STATE.BIND;
				yield break;
			}
			break;

		case PopType.RETRY_CLOSE:
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetryClose( textid, string.Empty );
			yield return 0;
			while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
			{
				yield return 0;
			}
			yield return 0;
			if ( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_RETRY )
			{
				m_retry = true;
			}
			break;
		}
		if ( m_popType != PopType.NONE )
		{
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowComm(true);
			SingletonMonoBehaviour<SysPopManager>.Instance.Close();
		}

		yield return 0;
		m_sync = true;
	}

	private IEnumerator showErrorMsg()
	{
		// Nothing is shown for SUCCESS, and m_sync stays unset.
		if( m_errcode == AuErrorCode.Code.SUCCESS )
		{
			yield break ;
		}

		// ALML_ERROR is the message for any code not listed below.
		TextUtility.ID textid = TextUtility.ID.ALML_ERROR;
		switch ( m_errcode )
		{
		// 通信エラー
		case AuErrorCode.Code.CONNECT_ERROR:
			textid = TextUtility.ID.ALML_ERROR;
			break;
		// 認証エラー
		case AuErrorCode.Code.AUTH_ERROR:
			textid = TextUtility.ID.ALML_AUTH_ERROR;
			break;
		// メンテナンス中
		case AuErrorCode.Code.UPDATING:
			textid = TextUtility.ID.ALML_UPDATING;
			break;
		// メンテナンス中
		case AuErrorCode.Code.NEED_VERSION_UP:
			// NEED_VERSION_UP reuses the maintenance text.
			textid = TextUtility.ID.ALML_UPDATING;
			break;
		// 購入キャンセル
		case AuErrorCode.Code.ITEM_BUY_CANCEL:
			textid = TextUtility.ID.ALML_ITEM_BUY_CANCEL;
			break;
		// 購入済み
		case AuErrorCode.Code.ITEM_ALREADY_BOUGHT:
			textid = TextUtility.ID.ALML_ITEM_ALREADY_BOUGHT;
			break;
		// 商品使用キャンセル
		case AuErrorCode.Code.ITEM_USE_CANCEL:
			textid = TextUtility.ID.ALML_ITEM_USE_CANCEL;
			break;
		// 商品リスト未更新
		case AuErrorCode.Code.ITEM_NOT_UPDATE:
			textid = TextUtility.ID.ALML_ITEM_NOT_UPDATE;
			break;
		// 登録されていないアイテム
		case AuErrorCode.Code.ITEM_NOT_REGISTERED:
			textid = TextUtility.ID.ALML_ITEM_NOT_REGISTERED;
			break;
		// 非推奨
		case AuErrorCode.Code.ITEM_SETTING_EXCLUDED:
			textid = TextUtility.ID.ALML_ITEM_SETTING_EXCLUDED;
			break;
		// 金額不一致エラー
		case AuErrorCode.Code.ITEM_MISMATCH_COUNT:
			textid = TextUtility.ID.ALML_ITEM_MISMATCH_COUNT;
			break;
		// 5台とかの端末エラー
		case AuErrorCode.Code.PC_RELATION_ERROR:
			textid = TextUtility.ID.ALML_PC_RELATION_ERROR;
			break;
		// 6000円利用制限
		case AuErrorCode.Code.OVER_CREDIT_LIMIT:
			textid = TextUtility.ID.ALML_OVER_CREDIT_LIMIT;
			break;
		// 利用制限
		case AuErrorCode.Code.DISABLED_AUIDSETTING:
			textid = TextUtility.ID.ALML_DISABLED_AUIDSETTING;
			break;
		// その他のエラー
		case AuErrorCode.Code.APPLICATION_ERROR:
			textid = TextUtility.ID.ALML_APPLICATION_ERROR;
			break;
		}

		SingletonMonoBehaviour<SysPopManager>.Instance.Show( textid, string.Empty );
		yield return 0;
		while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
		{
			yield return 0;
		}
		// Both flags are set together, so the waiting SYNC state starts Abort.
		m_sync = true;
		m_error = true;
	}

	private IEnumerator Abort()
	{
		DebugCommon.LogError( "AuMarket Abort" );
		m_AuMarketBindFenbeNo.AlmlUnBind();

		// The endless loop keeps the coroutine alive after Quit; m_state stays ABORT, which Update
		// leaves idle.
		Application.Quit();

		while( true )
		{
			yield return 0;
		}
	}

	/// <summary>
	/// These are the steps of the flow in Update; INIT runs once, and TITLE_WAIT and ABORT do
	/// nothing.
	/// </summary>
	private enum STATE
	{
		INIT,
		BIND,
		BIND_SYNC,
		AUTH,
		AUTH_SYNC,
		TITLE,
		TITLE_WAIT,
		ABORT,
	}

	/// <summary>
	/// Sets how a failure popup behaves: RETRY and RETRY_BIND offer retry only, RETRY_CLOSE offers
	/// retry or close, and CLOSE offers close and then quits.
	/// </summary>
	private enum PopType
	{
		NONE,
		RETRY,
		RETRY_BIND,
		RETRY_CLOSE,
		CLOSE,
	}
}
