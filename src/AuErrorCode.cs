/*
 * Translates result codes from the AuSmartPass billing callback into the app's own smaller Code
 * set, and keeps a table of user-facing messages in the same order as that set. GetErrorCode is
 * the single conversion point. Each specific callback result maps to the code with the same
 * meaning. Every internal-error result, and any value that has no case, collapses to
 * APPLICATION_ERROR. The message table has 16 entries, one for each Code value from 0 to 15, so a
 * code's integer value matches its message position.
 */
using UnityEngine;

public class AuErrorCode
{
	// 用意されているエラーコードの列挙.
	public enum Code
	{
		/// <summary>
		/// Values are explicit and contiguous from 0 to 15, and mErrorMessage holds one entry per
		/// value in the same order. Adding or reordering a code therefore means editing the table
		/// at the same position; entries 9, 10, 11 and 15 contain a {0} slot for string formatting.
		/// </summary>
		SUCCESS 				= 0,	// 正常終了.
		CONNECT_ERROR			= 1,	// 通信エラー.
		AUTH_ERROR				= 2,	// 認証エラー.
		UPDATING				= 3,	// データ更新中.
		NEED_VERSION_UP			= 4,	// アプリのアップデートが必要.
		ITEM_BUY_CANCEL			= 5,	// 購入処理がキャンセルされている.
		ITEM_ALREADY_BOUGHT 	= 6,	// 購入処理済.
		ITEM_USE_CANCEL			= 7,	// アイテム使用キャンセル.
		ITEM_NOT_UPDATE			= 8,	// アイテム一覧が更新されていない.
		ITEM_NOT_REGISTERED 	= 9,	// アイテムが登録されていない.
		ITEM_SETTING_EXCLUDED 	= 10,	// アイテム設定数が一致しない.
		ITEM_MISMATCH_COUNT		= 11,	// アイテム消費個数エラー.
		PC_RELATION_ERROR		= 12,	// PC関連エラー.
		OVER_CREDIT_LIMIT		= 13,	// クレジット上限エラー.
		DISABLED_AUIDSETTING	= 14,	// auIdの設定が無効.
		APPLICATION_ERROR		= 15,	// その他のエラー.
	}
	
	// エラーメッセージ文字列一覧.
	public static readonly string[] mErrorMessage = new string[]{
		"",
		"通信エラーが発生しました。",
		"au IDの認証に失敗しました。\n\nau IDおよび\nパスワードの設定が正しいか\nご確認ください。",
		"「au Market」アプリの\nバージョンアップ中です。\n\nバージョンアップ完了後に\n「青春エキスプレス」を\nお楽しみください。",
		"「au Market」アプリの\nバージョンアップが必要です。\n\nバージョンアップ完了後に\n「青春エキスプレス」を\nお楽しみください。",
		"アイテム購入処理が\nキャンセルされました。",
		"アイテム購入処理は\n完了しています。",
		"アイテム使用処理が\nキャンセルされました。",
		"通信エラーが発生したため、\nアイテム購入処理が\nキャンセルされました。\n\nお手数ですが\n改めてアイテムの購入を\n行ってください。",
		"予期しないエラーが\n発生しました。\n\n({0})",
		"予期しないエラーが\n発生しました。\n\n({0})",
		"予期しないエラーが\n発生しました。\n\n({0})",
		"お支払い方法が\n選択されていないため\n購入処理を継続できません。",
		"ご利用限度額を超過しているため\n購入処理を継続できません。",
		"ご利用には\nau ID設定アプリが必要です。\nau ID設定アプリの\n無効化を解除してください。\n\n※OKをタップしたら管理画面起動",
		"予期しないエラーが\n発生しました。\n\n({0})",
	};

	/// <summary>
	/// A pure mapping with no side effects: every input yields one of the 16 Code values, and no
	/// input throws.
	/// </summary>
	public static AuErrorCode.Code GetErrorCode( AuSmartPass.AlmlCallbackResultCode code ){
		switch (code)
		{
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_SUCCESS:
			// 正常終了
			return AuErrorCode.Code.SUCCESS;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_CONNECTERR:
			// 通信エラー
			return AuErrorCode.Code.CONNECT_ERROR;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_AUTHERR:
			// 認証エラー
			return AuErrorCode.Code.AUTH_ERROR;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_UPDATING:
			// データ更新中
			return AuErrorCode.Code.UPDATING;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_NEED_VERUP:
			// アプリのアップデートが必要
			return AuErrorCode.Code.NEED_VERSION_UP;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_BUY_CANCEL:
			// 購入処理がキャンセルされている
			return AuErrorCode.Code.ITEM_BUY_CANCEL;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_ALREADY_BOUGHT:
			// 購入処理済
			return AuErrorCode.Code.ITEM_ALREADY_BOUGHT;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_USE_CANCEL:
			// アイテム使用キャンセル
			return AuErrorCode.Code.ITEM_USE_CANCEL;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_NOT_UPDATE:
			// アイテム一覧が更新されていない
			return AuErrorCode.Code.ITEM_NOT_UPDATE;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_NOT_REGISTERED:
			// アイテムが登録されていない
			return AuErrorCode.Code.ITEM_NOT_REGISTERED;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_SETTING_EXCLUDED:
			// アイテム設定数が一致しない
			return AuErrorCode.Code.ITEM_SETTING_EXCLUDED;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ITEM_MISMATCH_COUNT:
			// アイテム消費個数エラー
			return AuErrorCode.Code.ITEM_MISMATCH_COUNT;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ERR_PC_RELATION:
			// PC関連エラー
			return AuErrorCode.Code.PC_RELATION_ERROR;
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ERR_OVER_CREDIT_LIMIT:
			// クレジット上限エラー
			return AuErrorCode.Code.OVER_CREDIT_LIMIT;
		// The disabled-settings result maps to DISABLED_AUIDSETTING, whose message says tapping OK
		// opens the management screen; this method itself launches nothing.
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_ERR_DISABLED_DEAUTH:
			// auID設定アプリの無効化解除のための管理画面を起動させる
			return AuErrorCode.Code.DISABLED_AUIDSETTING;
		// All eleven internal-error variants share APPLICATION_ERROR. Its message has a {0} slot,
		// so any detail has to be supplied by whoever formats the string.
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_ENGINE:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_AUTH:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_NO_MARKET:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_COUTRY:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_JAR_DELETE:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_VERUP:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_BROKEN:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_MODEL:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_OTHER:
		case AuSmartPass.AlmlCallbackResultCode.ALML_CALLBACK_RESULTCODE_INT_ERR_TIMING:
			// その他のエラー場合
			return AuErrorCode.Code.APPLICATION_ERROR;
		}
		// Reached only for callback values with no case. They fall back to the generic error, so
		// an unknown result is never reported as SUCCESS.
		return AuErrorCode.Code.APPLICATION_ERROR;

	}

}
