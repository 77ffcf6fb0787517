/*
 * Wraps the system popup for network and general messages and turns its outcome into an AFTER_STEP
 * for the caller's state machine. The caller first calls ShowNetWorkError or ShowCommon, which
 * record the popup kind and reset the step. It then polls IsSysPopShow each frame until it returns
 * false, and finally reads GetAfterStep to decide between retrying and stopping. Maintenance and
 * version-up statuses skip the popup and switch scene instead, leaving the step set to MAINTENANCE
 * or VERSIONUP.
 */
using UnityEngine;




public class NetWorkSysPopStep{

	public enum SYSPOP_KIND{
		CLOSE = 0,			//閉じるボタンだけ
		RETRY,				//リトライボタンだけ
		RETRY_CLOSE,		//閉じる＋リトライボタン
		YESNO,				//共通ダイアログ
		NONE,				//なにもしない
	}
	
	public enum AFTER_STEP{
		NONE = 0,	//未定義
		RETRY,		//リトライ発生(Udpateで何もしない。)
		ABORT,		//処理停止(Updateで何もしない。)
		MAINTENANCE,//メンテナンス
		VERSIONUP,	//バージョンアップ
	}

	/// <summary>
	/// Both fields persist between calls on the same instance. IsSysPopShow reads m_SysPopKind
	/// later, so a show call must set it before polling starts.
	/// </summary>
	private SYSPOP_KIND m_SysPopKind;
	private AFTER_STEP m_AfterStep;

	//------------------------------------------
	public SYSPOP_KIND GetSysPopKind{
		get{return m_SysPopKind;}
	}

	public AFTER_STEP GetAfterStep{
		get{return m_AfterStep;}
	}

	//------------------------------------------
	//システムポップアップでメッセージ表示(通信以外使用)
	public bool ShowCommon(TextUtility.ID id, SYSPOP_KIND sysPopKind = SYSPOP_KIND.CLOSE ){
		m_SysPopKind = sysPopKind;
		m_AfterStep = AFTER_STEP.NONE;
		SysPopShow( id, sysPopKind);
		return true;
	}
	
	//通信エラーかどうか
	public bool IsNetWorkError( NetWorkError.ErrorStatus nwErrorStatus ){
		m_AfterStep = AFTER_STEP.NONE;

		if( NetWorkError.IsStatusSuccess(nwErrorStatus) == true )return false;
		
		m_AfterStep = AFTER_STEP.ABORT;
		return true;
	}


	// メンテナンス・アップデートの判定が必要な場合はこっち.
	public bool IsNetWorkErrorWithMaintenance( NetWorkError.ErrorStatus nwErrorStatus ){
		m_AfterStep = AFTER_STEP.NONE;

		if( NetWorkError.IsStatusSuccess(nwErrorStatus) == true )return false;
		// Unlike ShowNetWorkError, this method does not test for a version-up status, so that
		// status ends as ABORT.
		if( IsNetWorkMaintenance(nwErrorStatus) == true )return true;
		
		m_AfterStep = AFTER_STEP.ABORT;
		return true;
	}
	
	//システムポップアップでメッセージ表示
	public bool ShowNetWorkError( NetWorkError.ErrorStatus nwErrorStatus, SYSPOP_KIND sysPopKind = SYSPOP_KIND.RETRY ){
		m_SysPopKind = sysPopKind;
		m_AfterStep = AFTER_STEP.NONE;
		
		//通信に失敗はしていない
		if( NetWorkError.IsStatusSuccess(nwErrorStatus) == true )return false;
		
		//メンテナンスの場合
		if( IsNetWorkMaintenance(nwErrorStatus) == true )return true;
		
		//VersionUpの場合
		if( IsNetWorkVersionUp(nwErrorStatus) == true )return true;

		SysPopShowErrorStatus( nwErrorStatus, sysPopKind); 
		return true;
	}
	
	//メンテナンスかどうか
	bool IsNetWorkMaintenance( NetWorkError.ErrorStatus nwErrorStatus ){
		if( nwErrorStatus == NetWorkError.ErrorStatus.MAINTENANCE ){
			m_AfterStep = AFTER_STEP.MAINTENANCE;

			SingletonMonoBehaviour<SceneManager>.Instance.NextScene("Maintenance");
			return true;
		}
		return false;
	}

	//VersionUpかどうか
	bool IsNetWorkVersionUp ( NetWorkError.ErrorStatus nwErrorStatus ){
		if( nwErrorStatus == NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW ){
			m_AfterStep = AFTER_STEP.VERSIONUP;

			SingletonMonoBehaviour<SceneManager>.Instance.NextScene("VersionUp");
			return true;
		}
		return false;
	}
		
	//-----------------------------------
	void SysPopShow( TextUtility.ID id, SYSPOP_KIND sysPopKind ){
		switch( sysPopKind ){
		case SYSPOP_KIND.CLOSE:		//閉じるボタンだけ
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( id, string.Empty );
			break;
		case SYSPOP_KIND.RETRY:		//リトライボタンだけ
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetry( id, string.Empty );
			break;
		case SYSPOP_KIND.RETRY_CLOSE://閉じる＋リトライボタン
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetryClose ( id, string.Empty );
			break;
		case SYSPOP_KIND.YESNO:		//共通ダイアログ
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( id, string.Empty );
			break;
		case SYSPOP_KIND.NONE:		//なにもしない
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnNone( id, string.Empty );
			break;
		}
	}
	/// <summary>
	/// Only the generic illegal-app and network error messages get the numeric status appended as
	/// detail. Every other message is shown with an empty detail string.
	/// </summary>
	void SysPopShowErrorStatus( NetWorkError.ErrorStatus nwErrorStatus, SYSPOP_KIND sysPopKind){
		string errorMassage = string.Empty;

		//他の国にゲームが流れてしまったとき
		TextUtility.ID id = NetWorkError.GetErrorMessageID( nwErrorStatus );
		if( id == TextUtility.ID.APP_ILLEGAL_ERROR || id == TextUtility.ID.NETWORK_ERROR ){
			errorMassage = "コード(" + (int)nwErrorStatus + ")";
		}

		switch( sysPopKind ){
		case SYSPOP_KIND.CLOSE:		//閉じるボタンだけ
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( id, errorMassage );
			break;
		case SYSPOP_KIND.RETRY:		//リトライボタンだけ
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetry( id, errorMassage );
			break;
		case SYSPOP_KIND.RETRY_CLOSE://閉じる＋リトライボタン
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnRetryClose( id, errorMassage );
			break;
		case SYSPOP_KIND.YESNO:		//共通ダイアログ
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( id, errorMassage );
			break;
		case SYSPOP_KIND.NONE:		//なにもしない
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnNone( id, errorMassage );
			break;
		}
	}
	
	//--------------------------------------------
	//通信エラーでシステムポップ表示後終わるまで
	//戻り値　true:ポップアップ中 FALSE:終わった
	public bool IsSysPopShow(){
		//システムポップアップが消えるまで動かない
		if( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true ){
			return true;
		}

		//システムポップアップが消えたらアクション可能
		switch( m_SysPopKind ){
		// Once the popup has closed, CLOSE and NONE give ABORT and RETRY gives RETRY. For
		// RETRY_CLOSE and YESNO the step is RETRY only when the result is BTN_YES or BTN_RETRY;
		// any other result gives ABORT.
		case SYSPOP_KIND.CLOSE:		//閉じるボタンだけ
			m_AfterStep = AFTER_STEP.ABORT;
			break;
		case SYSPOP_KIND.RETRY:		//リトライボタンだけ
			m_AfterStep = AFTER_STEP.RETRY;
			break;
		case SYSPOP_KIND.RETRY_CLOSE://閉じる＋リトライボタン
		case SYSPOP_KIND.YESNO:		//共通ダイアログ
			m_AfterStep = AFTER_STEP.ABORT;
			if(SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() ==  SysPop.RESULT.BTN_YES) {
				m_AfterStep = AFTER_STEP.RETRY;
			}
			if(SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() ==  SysPop.RESULT.BTN_RETRY) {
				m_AfterStep = AFTER_STEP.RETRY;
			}
			break;
		case SYSPOP_KIND.NONE:		//なにもしない
		default:
			m_AfterStep = AFTER_STEP.ABORT;
			break;
		}

		// Returning false means the popup is gone and GetAfterStep now holds the final decision.
		return false;
	}
}
