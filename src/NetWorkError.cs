/*
 * Turns server error statuses into player-facing text and debug log lines. The ErrorStatus enum
 * holds the numeric codes. The m_ErrorCode list and the m_LogMessage array are read in parallel: a
 * status's position in the list picks its debug message. GetErrorMessageID maps a status to a
 * TextUtility text ID, GetErrorMessage turns that ID into a string and adds the numeric code for
 * the generic texts, and DispErrorLog writes the debug message. All members are static and share
 * those two tables, so no setup or call order is needed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//---------------------------------
//  @brief  ネットワーク関係のエラー回り
//---------------------------------
public class NetWorkError {
	// エラーステータス
	public enum ErrorStatus {
		/// <summary>
		/// Explicit values mark the start of each group, and every member without one takes the
		/// previous value plus one, so USER_INVALID is 1001 and USER_NOTUSE is 1004. These numbers
		/// are shown to players by GetErrorMessage, so inserting or reordering members inside a
		/// group changes the codes they see.
		/// </summary>
		SUCCESS = 0,
		USER_ARG_ERROR = 1000,
		USER_INVALID,
		USER_UNREGISTER,
		USER_NOTMOVE,
		USER_NOTUSE,
		FRIEND_ARG_ERROR = 1050,
		FRIEND_INVALID,
		FRIEND_UNREGISTER,
		FB_ARG_ERROR = 1100,
		FB_INVALID,
		FB_LINK_ALREADY,
		FB_LINK_OTHER,
		FB_LINK_LOST,
		FB_UNREGISTER,
		FB_TOKEN_ARG_ERROR = 1150,
		GOLD_ARG_ERROR = 1200,
		GOLD_INVALID,
		GOLD_USEOVER,
		GOLD_LIMIT,
		TICKET_ZERO = 1250,
		TICKET_MAXOVER,
		TICKET_NOTZERO,
		ITEM_ID_INVALID = 1300,
		ITEM_NUM_ZERO,
		ITEM_NUM_INVALID,
		ITEM_TAMA_SHORT,
		ITEM_LEVELMAX,
		ITEM_PAYMENT_INVALID,
		ITEM_LIMIT,
		CLEAR_FLAG_ARG_ERROR = 1350,
		CLEAR_FLAG_INVALID,
		MISSION_CLEAR_ERROR = 1400,
		MISSION_CLEAR_INVALID,
		HASH_ID_INVALID = 1430,
		HASH_ID_PROCESSED,
		SCORE_ARG_ERROR = 1450,
		SCORE_INVALID,
		/// <summary>
		/// PEOPLES_ARG_ERROR has no explicit value, so it continues the score group:
		/// PEOPLES_ARG_ERROR is 1452, PEOPLES_INVALID 1453, STEPS_ARG_ERROR 1454 and STEPS_INVALID
		/// 1455, which must stay below WORLD_ARG_ERROR at 1500.
		/// </summary>
		PEOPLES_ARG_ERROR,
		PEOPLES_INVALID,
		STEPS_ARG_ERROR,
		STEPS_INVALID,
		WORLD_ARG_ERROR = 1500,
		WORLD_INVALID,
		WORLD_NOTRELASE,
		ZONE_ARG_ERROR = 1520,
		ZONE_INVALID,
		ZONE_NOTRELASE,
		ZONE_TRANSFER_NOTQUOTA,
		ZONE_TRANSFER_NOTRELASE,
		ZONE_TRANSFER_BEFOREFREETIME,
		AREA_ARG_ERROR = 1550,
		AREA_INVALID,
		AREA_NOTRELASE,
		AREA_OUT_OF_PERIOD,
		AREA_TODAY_PLAY_EXIT,
		STAGE_ARG_ERROR = 1570,
		STAGE_INVALID,
		STAGE_NOTRELASE,
		COLLECT_ITEM_ARG_ERROR = 1600,
		COLLECT_ITEM_INVALID,
		COLLECT_ITEM_SHORTAGE,
		COLLECT_SERIES_ARG_ERROR = 1620,
		COLLECT_SERIES_INVALID,
		COLLECT_SERIES_COMP_GET,
		COLLECT_SERIES_NOTCOMP,
		TICKET_ARG_ERROR = 1650,
		TICKET_INVALID,
		TICKET_SHORTAGE,
		JEWEL_ARG_ERROR = 1700,
		JEWEL_INVALID,
		JEWEL_SHORTAGE,
		AD_ARG_INVALID = 1750,
		AD_RETRY_ALREADY_USED,
		AD_RECOVERY_ALREADY_USED,
		PURCHASE_RECEIPT_ARG_ERROR = 1800,
		PURCHASE_RECEIPT_INVALID,
		PURCHASE_SIGN_ARG_ERROR = 1850,
		PURCHASE_SIGN_INVALID,
		MESSAGEBOX_ARG_ERROR = 1900,
		MESSAGEBOX_INVALID,
		MESSAGEBOX_ZERO,
		MESSAGEBOX_ITEM_MAX,
		TRANSFER_ALREADY_FRIEND = 1950,		// ■乗り換え
		TRANSFER_ALREADY_REQUEST,
		TRANSFER_SHORTAGE_ADMIT,
		TRANSFER_ALREADY_ADMIT,
		TSV_ARG_ERROR = 2000,
		TSV_INVALID,
		/// <summary>
		/// This group runs from 2050 to 2054, ending at TRANSFER_ALREADY_REQUEST_TODAY. These
		/// members are the once-per-day refusals, and most of them get their own text in
		/// GetErrorMessageID.
		/// </summary>
		TICKET_ALREADY_PRESENT = 2050,
		LOGIN_BONUS_ALREADY_GET,
		COLLECT_ITEM_ALREADY_REQUEST,
		COLLECT_ITEM_ALREADY_10PRESENT,
		TRANSFER_ALREADY_REQUEST_TODAY,
		CAMPAIGN_NOTOPEN = 2100,
		CAMPAIGN_NOTEXIST,
		CAMPAIGN_RECIVED,
		CAMPAIGN_ID_ARG_ERROR = 2150,
		CAMPAIGN_ID_INVALID,
		CAMPAIGNCODE_ARG_ERROR = 2220,
		CAMPAIGNCODE_FAILED_CODE,
		CAMPAIGNCODE_ALREADY_USE,
		AREA_FLAG_INVALID = 2500,	// ■拡張
		BACKUPCODE_ARG_ERROR = 2550,	// ■引っ越し
		BACKUPCODE_FAILED_CODE,
		BACKUPCODE_VALIDITY,
		BACKUPCODE_ALREADY_USE,
		AVATAR_ARG_ERROR = 2570,
		AVATAR_ID_INVALID,
		AVATAR_ID_CANNOT_SELECTED,
		AVATAR_ID_END_OF_SALE,
		EVENT_REWARD_NO_SELECT = 2600,
		PROFILE_NICKNAME_NULL = 2650,
		PROFILE_NICKNAME_LONGER,
		PROFILE_NICKNAME_NGWORD,
		PURCHASE_IOS_APPLE_NOTREQUEST = 8000,
		APP_VERSION_CHECK_NOTNEW = 9000,
		APP_VERSION_ARG_ERROR,
		APP_VERSION_UNSUPPORTED_API,
		IS_AUMARKET_ARG_ERROR = 9100,
		REQUSET_POST_NOTDATA = 9700,
		MAINTENANCE = 9900,
		/// <summary>
		/// The last four values, 9996 to 9999, are not handled by name in GetErrorMessageID except
		/// TIMEOUT, so all four end up with the NETWORK_ERROR text and their code appended.
		/// </summary>
		PARAMNONE = 9996,
		NETWORKKNOWN = 9997,
		TIMEOUT = 9998,
		UNKNOWN = 9999,

	};
		
	// エラーコードの一覧(NetWorkを参照) デバッグログ記載のエラーネーム
	public static List<ErrorStatus>  m_ErrorCode = new List<ErrorStatus>(){
		ErrorStatus.SUCCESS,	
		ErrorStatus.USER_ARG_ERROR,
		ErrorStatus.USER_INVALID,
		ErrorStatus.USER_UNREGISTER,
		ErrorStatus.USER_NOTMOVE,				// ■引っ越し
		ErrorStatus.USER_NOTUSE,
		ErrorStatus.FRIEND_ARG_ERROR,
		ErrorStatus.FRIEND_INVALID,
		ErrorStatus.FRIEND_UNREGISTER,
		ErrorStatus.FB_ARG_ERROR,
		ErrorStatus.FB_INVALID,
		ErrorStatus.FB_LINK_ALREADY,
		ErrorStatus.FB_LINK_OTHER,
		ErrorStatus.FB_LINK_LOST,
		ErrorStatus.FB_UNREGISTER,
		ErrorStatus.FB_TOKEN_ARG_ERROR,			// ■Facebook
		ErrorStatus.GOLD_ARG_ERROR,
		ErrorStatus.GOLD_INVALID,
		ErrorStatus.GOLD_USEOVER,
		ErrorStatus.GOLD_LIMIT,

		ErrorStatus.TICKET_ZERO,
		ErrorStatus.TICKET_MAXOVER,
		ErrorStatus.TICKET_NOTZERO,

		ErrorStatus.ITEM_ID_INVALID,
		ErrorStatus.ITEM_NUM_ZERO,
		ErrorStatus.ITEM_NUM_INVALID,
		ErrorStatus.ITEM_TAMA_SHORT,
		ErrorStatus.ITEM_LEVELMAX,
		ErrorStatus.ITEM_PAYMENT_INVALID,
		ErrorStatus.ITEM_LIMIT,

		ErrorStatus.CLEAR_FLAG_ARG_ERROR,
		ErrorStatus.CLEAR_FLAG_INVALID,
		ErrorStatus.MISSION_CLEAR_ERROR,
		ErrorStatus.MISSION_CLEAR_INVALID,
		ErrorStatus.HASH_ID_INVALID,			// ■ハッシュID
		ErrorStatus.HASH_ID_PROCESSED,
		
		ErrorStatus.SCORE_ARG_ERROR,
		ErrorStatus.SCORE_INVALID,
		ErrorStatus.PEOPLES_ARG_ERROR,
		ErrorStatus.PEOPLES_INVALID,
		ErrorStatus.STEPS_ARG_ERROR,
		ErrorStatus.STEPS_INVALID,

		ErrorStatus.WORLD_ARG_ERROR,
		ErrorStatus.WORLD_INVALID,
		ErrorStatus.WORLD_NOTRELASE,
		ErrorStatus.ZONE_ARG_ERROR,
		ErrorStatus.ZONE_INVALID,
		ErrorStatus.ZONE_NOTRELASE,
		ErrorStatus.ZONE_TRANSFER_NOTQUOTA,
		ErrorStatus.ZONE_TRANSFER_NOTRELASE,
		ErrorStatus.ZONE_TRANSFER_BEFOREFREETIME,
		ErrorStatus.AREA_ARG_ERROR,
		ErrorStatus.AREA_INVALID,
		ErrorStatus.AREA_NOTRELASE,
		ErrorStatus.AREA_OUT_OF_PERIOD,
		ErrorStatus.AREA_TODAY_PLAY_EXIT,
		ErrorStatus.STAGE_ARG_ERROR,
		ErrorStatus.STAGE_INVALID,
		ErrorStatus.STAGE_NOTRELASE,

		ErrorStatus.COLLECT_ITEM_ARG_ERROR,
		ErrorStatus.COLLECT_ITEM_INVALID,
		ErrorStatus.COLLECT_ITEM_SHORTAGE,
		ErrorStatus.COLLECT_SERIES_ARG_ERROR,
		ErrorStatus.COLLECT_SERIES_INVALID,
		ErrorStatus.COLLECT_SERIES_COMP_GET,
		ErrorStatus.COLLECT_SERIES_NOTCOMP,

		ErrorStatus.TICKET_ARG_ERROR,
		ErrorStatus.TICKET_INVALID,
		ErrorStatus.TICKET_SHORTAGE,

		ErrorStatus.JEWEL_ARG_ERROR,
		ErrorStatus.JEWEL_INVALID,
		ErrorStatus.JEWEL_SHORTAGE,
		
		ErrorStatus.AD_ARG_INVALID,
		ErrorStatus.AD_RETRY_ALREADY_USED,
		ErrorStatus.AD_RECOVERY_ALREADY_USED,

		ErrorStatus.PURCHASE_RECEIPT_ARG_ERROR,
		ErrorStatus.PURCHASE_RECEIPT_INVALID,
		
		ErrorStatus.PURCHASE_SIGN_ARG_ERROR,
		ErrorStatus.PURCHASE_SIGN_INVALID,

		ErrorStatus.MESSAGEBOX_ARG_ERROR,
		ErrorStatus.MESSAGEBOX_INVALID,
		ErrorStatus.MESSAGEBOX_ZERO,
		ErrorStatus.MESSAGEBOX_ITEM_MAX,

		ErrorStatus.TRANSFER_ALREADY_FRIEND,	// ■乗り換え
		ErrorStatus.TRANSFER_ALREADY_REQUEST,
		ErrorStatus.TRANSFER_SHORTAGE_ADMIT,
		ErrorStatus.TRANSFER_ALREADY_ADMIT,

		ErrorStatus.TSV_ARG_ERROR,
		ErrorStatus.TSV_INVALID,
		ErrorStatus.TICKET_ALREADY_PRESENT,
		ErrorStatus.LOGIN_BONUS_ALREADY_GET,
		ErrorStatus.COLLECT_ITEM_ALREADY_REQUEST,
		ErrorStatus.COLLECT_ITEM_ALREADY_10PRESENT,
		ErrorStatus.TRANSFER_ALREADY_REQUEST_TODAY,

		ErrorStatus.CAMPAIGN_NOTOPEN,
		ErrorStatus.CAMPAIGN_NOTEXIST,
		ErrorStatus.CAMPAIGN_RECIVED,
		ErrorStatus.CAMPAIGN_ID_ARG_ERROR,
		ErrorStatus.CAMPAIGN_ID_INVALID,
		ErrorStatus.CAMPAIGNCODE_ARG_ERROR,
		ErrorStatus.CAMPAIGNCODE_FAILED_CODE,
		ErrorStatus.CAMPAIGNCODE_ALREADY_USE,

		ErrorStatus.AREA_FLAG_INVALID,			// ■拡張
		ErrorStatus.BACKUPCODE_ARG_ERROR,		// ■引っ越し
		ErrorStatus.BACKUPCODE_FAILED_CODE,
		ErrorStatus.BACKUPCODE_VALIDITY,
		ErrorStatus.BACKUPCODE_ALREADY_USE,

		ErrorStatus.AVATAR_ARG_ERROR,
		ErrorStatus.AVATAR_ID_INVALID,
		ErrorStatus.AVATAR_ID_CANNOT_SELECTED,
		ErrorStatus.AVATAR_ID_END_OF_SALE,		// 販売期間終了
		ErrorStatus.EVENT_REWARD_NO_SELECT,

		ErrorStatus.PROFILE_NICKNAME_NULL,
		ErrorStatus.PROFILE_NICKNAME_LONGER,
		ErrorStatus.PROFILE_NICKNAME_NGWORD,

		ErrorStatus.PURCHASE_IOS_APPLE_NOTREQUEST,	// ■iOS Apple
		
		ErrorStatus.APP_VERSION_CHECK_NOTNEW,		// ■アプリバージョンチェック
		ErrorStatus.APP_VERSION_ARG_ERROR,
		ErrorStatus.APP_VERSION_UNSUPPORTED_API,

		ErrorStatus.IS_AUMARKET_ARG_ERROR,
		
		ErrorStatus.REQUSET_POST_NOTDATA,

		ErrorStatus.MAINTENANCE,
		
		ErrorStatus.PARAMNONE,
		ErrorStatus.NETWORKKNOWN,
		ErrorStatus.TIMEOUT,
		
		ErrorStatus.UNKNOWN
	};
	
	// エラーコードの一覧(NetWorkを参照) デバッグログメッセージ
	public static string[] m_LogMessage = new string[]{
		"",	
		"POSTされた ユーザーID が null または 空 です",
		"POSTされた ユーザーID は不正なデータ(型が違う等)です",
		"POSTされた ユーザーID は登録されていません",
		"引越し後2週間たつまでコード発行はできません",						// ■引っ越し
		"POSTされた ユーザーID は使用できません(引越元, BAN)",
		"POSTされた フレンドのユーザーID が null または 空 です",
		"POSTされた フレンドのユーザーID は不正なデータ(型が違う等)です",
		"POSTされた フレンドのユーザーID は登録されていません",
		"POSTされた FBアカウント が null または 空 です",
		"POSTされた FBアカウント は不正なデータ(型が違う等)です",
		"あなたは既に FBアカウント を紐付けています",
		"POSTされた FBアカウント は既に登録されています",
		"FBアカウント の連携が切れています",
		"POSTされた FBアカウント では登録されていません",
		"POSTされた アクセストークン が null または 空 です",					// ■Facebook
		"POSTされた ゴールド が null または 空 です",
		"POSTされた ゴールド は不正なデータ(型が違う等)です",
		"消費するゴールドが、所持ゴールドを超えています",
		"所持ゴールドが上限を超えます",
		
		"切符が 0枚 です",
		"切符が最大所持数を超えています",
		"切符が 0枚 ではありません",
		
		"POSTされた アイテムID は不正なデータ(型が違う等)です",
		"POSTされたアイテムは 0個 です",
		"POSTされた アイテム個数 は不正なデータ(型が違う等)です",
		"必要な青春玉が不足しているため、レベルアップできませんでした",
		"指定されたアイテムのレベルは上限に達しています",
		"POSTされた支払い方法の指定は不正なデータ(型が違う等)です",
		"指定されたアイテムの所持数は上限に達しています",

		"POSTされた クリアフラグ が null または 空 です",
		"POSTされた クリアフラグ は不正なデータ(型が違う等)です",
		"POSTされた ミッション達成フラグ が null または 空 です",
		"POSTされた ミッション達成フラグ は不正なデータ(型が違う等)です",
		"POSTされた ハッシュIDの検証に失敗しました。不正なIDです",				// ■ハッシュID
		"POSTされた ハッシュIDのリクエストは処理済みです",
		
		"POSTされた スコア が null または 空 です",
		"POSTされた スコア は不正なデータ(型が違う等)です",
		"POSTされた 回収人数 が null または 空 です",
		"POSTされた 回収人数 は不正なデータ(型が違う等)です",
		"POSTされた 移動歩数 が null または 空 です",
		"POSTされた 移動歩数 は不正なデータ(型が違う等)です",
		
		"POSTされた ワールドID が null または 空 です",
		"POSTされた ワールドID は不正なデータ(型が違う等)です",
		"POSTされた ワールドID は開放されていないワールドです",
		"POSTされた ゾーンID が null または 空 です",
		"POSTされた ゾーンID は不正なデータ(型が違う等)です",
		"POSTされた ゾーンID は最新開放エリアではありません\n（以前開放済み、またはまだ開放されていないはずのゾーン）",
		"ゾーン開放のための星評価がノルマに達していません",
		"POSTされた ゾーンID の乗り換え駅は開放されていません",
		"POSTされた ゾーンID の乗り換え駅は開放時間前です",
		"POSTされた エリアID が null または 空 です",
		"POSTされた エリアID は不正なデータ(型が違う等)です",
		"POSTされた エリアID は開放されていないエリアです",
		"POSTされた エリアID はプレイ期間外のエリアです",
		"POSTされた エリアID のエリアは本日プレイ済みです",
		"POSTされた ステージID が null または 空 です",
		"POSTされた ステージID は不正なデータ(型が違う等)です",
		"POSTされた ステージID は開放されていないステージです",

		"POSTされた コレクションアイテムID が null または 空 です",
		"POSTされた コレクションアイテムID は不正なデータ(型が違う等)です",
		"POSTされた コレクションアイテム が足りていません",
		"POSTされた コレクションシリーズID が null または 空 です",
		"POSTされた コレクションシリーズID は不正なデータ(型が違う等)です",
		"POSTされた コレクションシリーズID は コンプ報酬を獲得済みです",
		"POSTされた コレクションシリーズID はコンプしていません",

		"POSTされた チケット が null または 空 です",
		"POSTされた チケット は不正なデータ(型が違う等)です",
		"チケット が足りません",
		
		"POSTされた 宝石 が null または 空 です",
		"POSTされた 宝石 は不正なデータ(型が違う等)です",
		"宝石 が足りません",
		
		"POSTされた 広告引数 は不正なデータ(型が違う等)です",
		"広告利用のリトライの残回数がありません。",
		"広告利用の切符回復の残回数がありません。",

		"POSTされた レシート が null または 空 です",
		"POSTされた レシート が 不正 です",
		
		"POSTされた シグネーチャー が null または 空 です",
		"POSTされた シグネーチャー が 不正 です",

		"POSTされた メッセージ が null または 空 です",
		"POSTされた メッセージ が 不正 です",
		"POSTされた メッセージがありません",
		"メッセージから受け取るアイテムが 持ちきれません",

		"承認した乗り換え依頼は 既にフレンドが乗り換え済みです",				// ■乗り換え
		"既に承認済みの乗り換え依頼です",
		"乗り換えるための フレンドの承認が足りません",
		"フレンドの承認数は すでに集まっています",

		"POSTされた ファイル名 が null または 空 です",
		"POSTされた ファイル名 が 不正 です",

		"選択したフレンドの 本日分のチケットは送信済みです",
		"本日分のログインボーナスは取得済みです",
		"本日分のコレクションアイテムおねだりは送信済みです",
		"本日分のコレクションアイテムプレゼントは 10回送信済みです",
		"本日分の駅乗り換え依頼は送信済みです",

		"指定したキャンペーンは対象期間外です",
		"指定したキャンペーンは存在しません",
		"指定したキャンペーンの特典は受け取り済みです",
		"POSTされた キャンペーンID が null または 空 です",
		"POSTされた キャンペーンID が 不正 です",
		"POSTされた キャンペーンコード が null または 空 です",
		"POSTされた キャンペーンコード が 不正 です",
		"そのキャンペーンコードは使用済みです",

		"エリアに行ったことになっていません",									// ■拡張
		"POSTされた 引越しコード が null または 空 です",						// ■引越し
		"POSTされた 引越しコード が 不正 です",
		"POSTされた 引越しコード の期限が切れています",
		"POSTされた 引越しコード は既に使用されたコードです",
		"POSTされた アバターID が null または 空 です",
		"POSTされた アバターID が 不正 です",
		"POSTされた アバターID は 選択できません",
		"POSTされた アバターID の アバター は 販売期間 を終了しています。",
		"選択回数0,選択報酬を取得できない",

		"POSTされた ニックネームが null または 空 です",
		"POSTされた ニックネームが 長すぎです",
		"POSTされた ニックネームに 不適切な文字列存在している",
		
		"POSTされた Apple が 応答できません",			// ■iOS Apple
		
		"POSTされた アプリバージョン は最新のものではありません",				// ■アプリバージョンチェック
		"POSTされた アプリバージョン が null または 空 です",
		"POSTされた アプリバージョン でサポートされないAPIがコールされました",
		
		"POSTされた IsAuMarket が null または 空 です",		
		"データが POST されませんでした",
		
		"サーバーメンテナンス中です",
		
		"必要なパラメータが存在しません",
		"不明なネットワークエラーです",
		"タイムアウトしました",

		"不明なエラーです"
	};
	
	/// <summary>
	/// Callers use this to tell whether a server reply can be handled as a success, not whether the
	/// status is literally SUCCESS.
	/// </summary>
	public static bool IsStatusSuccess(ErrorStatus errorStatus)
	{
		// HASH_ID_PROCESSED counts as success because its log message says the request for that
		// hash ID was already processed. A resent request that the server already handled is
		// therefore not treated as a failure.
		if (errorStatus == ErrorStatus.SUCCESS || errorStatus == ErrorStatus.HASH_ID_PROCESSED)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the position of the status in m_ErrorCode, not its enum number, or -1 when the
	/// status is not in the list. DispErrorLog uses this position to index m_LogMessage, so the
	/// list and the message array must stay in the same order: adding a status to one without
	/// adding its message at the same position in the other shifts every later message onto the
	/// wrong status.
	/// </summary>
	public static int GetErrorCode( ErrorStatus errorStatus )
	{
		// IndexOf searches the list in order. For example, SUCCESS gives 0 and USER_ARG_ERROR
		// gives 1, while the enum value of USER_ARG_ERROR is 1000. An int cast to ErrorStatus that
		// matches no member gives -1.
		int index = m_ErrorCode.IndexOf( errorStatus );
		return index;
	}

	/// <summary>
	/// Picks the localized text ID shown to the player. Many statuses share one text: specific
	/// states such as shortages, limits and already-done-today cases get their own text,
	/// malformed-data statuses get APP_ILLEGAL_ERROR, missing-argument statuses get APP_DATA_ERROR,
	/// and everything else gets NETWORK_ERROR.
	/// </summary>
	public static TextUtility.ID GetErrorMessageID(ErrorStatus status)
	{
		// This starting value never reaches the caller, because every branch of the switch,
		// including default, assigns ret.
		TextUtility.ID ret = default(TextUtility.ID);
		switch (status)
		{
			case ErrorStatus.USER_UNREGISTER:
				ret = TextUtility.ID.USER_UNREGISTER;
				break;
			// USER_NOTMOVE uses a backup-code text ID, in line with its log message, which refuses
			// to issue a moving code until two weeks after a move.
			case ErrorStatus.USER_NOTMOVE:
				ret = TextUtility.ID.BACKUPCODE_FAILED_14DAY;
				break;
			// FB_INVALID falls through to the same text as the two user-ID cases, so an invalid
			// Facebook account is shown to the player as an unusable user.
			case ErrorStatus.FB_INVALID:
			case ErrorStatus.USER_INVALID:
			case ErrorStatus.USER_NOTUSE:
				ret = TextUtility.ID.USER_NOTUSE;
				break;
			case ErrorStatus.FRIEND_INVALID:
				ret = TextUtility.ID.FRIEND_USER_NOTUSE;
				break;
			case ErrorStatus.FRIEND_UNREGISTER:
				ret = TextUtility.ID.FRIEND_USER_UNREGISTER;
				break;
			case ErrorStatus.FB_LINK_ALREADY:
				ret = TextUtility.ID.FB_LINK_ALREADY;
				break;
			case ErrorStatus.FB_LINK_OTHER:
				ret = TextUtility.ID.FB_UNLINK_CONFIRM;
				break;
			case ErrorStatus.FB_LINK_LOST:
				ret = TextUtility.ID.FB_UNLINK_FRIEND;
				break;
			case ErrorStatus.FB_UNREGISTER:
				ret = TextUtility.ID.FB_UNREGISTER;
				break;
			case ErrorStatus.GOLD_USEOVER:
				ret = TextUtility.ID.ITEMBUY_GOLD_NONE;
				break;
			case ErrorStatus.GOLD_LIMIT:
				ret = TextUtility.ID.GOLD_LIMIT;
				break;
			case ErrorStatus.TICKET_ZERO:
				ret = TextUtility.ID.TICKET_ZERO;
				break;
			case ErrorStatus.ITEM_NUM_ZERO:
				ret = TextUtility.ID.ITEM_NUM_ZERO;
				break;
			case ErrorStatus.ITEM_TAMA_SHORT:
				ret = TextUtility.ID.ITEM_TAMA_SHORT;
				break;
			case ErrorStatus.ITEM_LEVELMAX:
				ret = TextUtility.ID.ITEM_LEVELMAX;
				break;
			case ErrorStatus.ITEM_LIMIT:
				ret = TextUtility.ID.ITEM_LIMIT;
				break;
			case ErrorStatus.WORLD_NOTRELASE:
				ret = TextUtility.ID.WORLD_NOTRELASE;
				break;
			case ErrorStatus.ZONE_NOTRELASE:
				ret = TextUtility.ID.ZONE_NOTRELASE;
				break;
			case ErrorStatus.ZONE_TRANSFER_NOTQUOTA:
				ret = TextUtility.ID.TRANSFER_STAR_NONE;
				break;
			case ErrorStatus.ZONE_TRANSFER_NOTRELASE:
				ret = TextUtility.ID.ZONE_TRANSFER_NOTRELASE;
				break;
			case ErrorStatus.ZONE_TRANSFER_BEFOREFREETIME:
				ret = TextUtility.ID.ZONE_TRANSFER_BEFOREFREETIME;
				break;
			case ErrorStatus.AREA_NOTRELASE:
				ret = TextUtility.ID.AREA_NOTRELASE;
				break;
			case ErrorStatus.AREA_OUT_OF_PERIOD:
				ret = TextUtility.ID.AREA_OUT_OF_PERIOD;
				break;
			case ErrorStatus.AREA_TODAY_PLAY_EXIT:
				ret = TextUtility.ID.AREA_TODAY_PLAY_EXIT;
				break;
			case ErrorStatus.COLLECT_ITEM_SHORTAGE:
				ret = TextUtility.ID.COLLECT_ITEM_SHORTAGE;
				break;
			case ErrorStatus.COLLECT_SERIES_COMP_GET:
				ret = TextUtility.ID.COLLECT_SERIES_COMP_GET;
				break;
			case ErrorStatus.COLLECT_SERIES_NOTCOMP:
				ret = TextUtility.ID.COLLECT_SERIES_NOTCOMP;
				break;
			case ErrorStatus.TICKET_SHORTAGE:
				ret = TextUtility.ID.TICKET_SHORTAGE;
				break;
			case ErrorStatus.JEWEL_SHORTAGE:
				ret = TextUtility.ID.JEWEL_SHORTAGE;
				break;
			case ErrorStatus.MESSAGEBOX_ZERO:
				ret = TextUtility.ID.MESSAGEBOX_ZERO;
				break;
			case ErrorStatus.MESSAGEBOX_ITEM_MAX:
				ret = TextUtility.ID.MESSAGEBOX_ITEM_MAX;
				break;
			case ErrorStatus.TRANSFER_ALREADY_REQUEST_TODAY:
				ret = TextUtility.ID.TRANSFER_FRIEND_ALREADY_REQUEST_TODAY;
				break;
			case ErrorStatus.TRANSFER_ALREADY_ADMIT:
				ret = TextUtility.ID.TRANSFER_ALREADY_ADMIT;
				break;
			case ErrorStatus.TICKET_ALREADY_PRESENT:
				ret = TextUtility.ID.TICKET_ALREADY_PRESENT;
				break;
			case ErrorStatus.LOGIN_BONUS_ALREADY_GET:
				ret = TextUtility.ID.LOGIN_BONUS_ALREADY_GET;
				break;
			case ErrorStatus.COLLECT_ITEM_ALREADY_REQUEST:
				ret = TextUtility.ID.COLLECT_ITEM_ALREADY_REQUEST;
				break;
			case ErrorStatus.COLLECT_ITEM_ALREADY_10PRESENT:
				ret = TextUtility.ID.COLLECT_ITEM_ALREADY_10PRESENT;
				break;
			// A campaign that does not exist shows the same text as one outside its period, so the
			// player cannot tell the two cases apart.
			case ErrorStatus.CAMPAIGN_NOTOPEN:
			case ErrorStatus.CAMPAIGN_NOTEXIST:
				ret = TextUtility.ID.CAMPAIGN_NOTOPEN;
				break;
			case ErrorStatus.CAMPAIGNCODE_FAILED_CODE:
				ret = TextUtility.ID.CAMPAIGNCODE_FAILED_CODE;
				break;
			case ErrorStatus.CAMPAIGNCODE_ALREADY_USE:
				ret = TextUtility.ID.CAMPAIGNCODE_ALREADY_USE;
				break;
			case ErrorStatus.CAMPAIGN_RECIVED:
				ret = TextUtility.ID.CAMPAIGNCODE_BENEFITS_RECIVED;
				break;
			case ErrorStatus.BACKUPCODE_FAILED_CODE:
				ret = TextUtility.ID.BACKUPCODE_FAILED_CODE;
				break;
			case ErrorStatus.BACKUPCODE_VALIDITY:
				ret = TextUtility.ID.BACKUPCODE_VALIDITY;
				break;
			case ErrorStatus.BACKUPCODE_ALREADY_USE:
				ret = TextUtility.ID.BACKUPCODE_ALREADY_USE;
				break;
			case ErrorStatus.AVATAR_ID_END_OF_SALE:
				ret = TextUtility.ID.AVATARBUY_END_OF_SALE;
				break;
			case ErrorStatus.PROFILE_NICKNAME_NULL:
				ret = TextUtility.ID.PROFILE_NICKNAME_NULL;
				break;
			case ErrorStatus.PROFILE_NICKNAME_LONGER:
				ret = TextUtility.ID.PROFILE_NICKNAME_LONGER;
				break;
			case ErrorStatus.PROFILE_NICKNAME_NGWORD:
				ret = TextUtility.ID.PROFILE_NICKNAME_NGWORD;
				break;

			case ErrorStatus.APP_VERSION_CHECK_NOTNEW:
				ret = TextUtility.ID.APP_VERSION_CHECK_NOTNEW;
				break;

			case ErrorStatus.MAINTENANCE:
				ret = TextUtility.ID.NETWORK_MAINTENANCE;
				break;
			// TIMEOUT is named here but gets the same text the default branch would give. Its code
			// 9998 is appended by GetErrorMessage in both cases.
			case ErrorStatus.TIMEOUT:
				ret = TextUtility.ID.NETWORK_ERROR;
				break;
			// These are the malformed-data statuses. They share APP_ILLEGAL_ERROR, and
			// GetErrorMessage appends the numeric code so the cases can still be told apart; for
			// example, HASH_ID_INVALID shows the text followed by コード(1430).
			case ErrorStatus.ITEM_ID_INVALID:
			case ErrorStatus.ITEM_PAYMENT_INVALID:
			case ErrorStatus.SCORE_INVALID:
			case ErrorStatus.PEOPLES_INVALID:
			case ErrorStatus.STEPS_INVALID:
			case ErrorStatus.ZONE_INVALID:
			case ErrorStatus.AREA_INVALID:
			case ErrorStatus.GOLD_INVALID:
			case ErrorStatus.COLLECT_SERIES_INVALID:
			case ErrorStatus.MESSAGEBOX_INVALID:
			case ErrorStatus.AVATAR_ID_INVALID:
			case ErrorStatus.AVATAR_ID_CANNOT_SELECTED:
			case ErrorStatus.WORLD_INVALID:
			case ErrorStatus.COLLECT_ITEM_INVALID:
			case ErrorStatus.TICKET_INVALID:
			case ErrorStatus.JEWEL_INVALID:
			case ErrorStatus.CLEAR_FLAG_INVALID:
			case ErrorStatus.MISSION_CLEAR_INVALID:
			case ErrorStatus.STAGE_INVALID:
			case ErrorStatus.TSV_INVALID:
			case ErrorStatus.CAMPAIGN_ID_INVALID:
			case ErrorStatus.HASH_ID_INVALID:
				ret = TextUtility.ID.APP_ILLEGAL_ERROR;
				break;
			// These are the missing or empty argument statuses. AREA_FLAG_INVALID,
			// MISSION_CLEAR_ERROR and REQUSET_POST_NOTDATA are grouped with them despite their
			// names. They share APP_DATA_ERROR, which GetErrorMessage shows without a numeric
			// code.
			case ErrorStatus.FB_ARG_ERROR:
			case ErrorStatus.SCORE_ARG_ERROR:
			case ErrorStatus.PEOPLES_ARG_ERROR:
			case ErrorStatus.STEPS_ARG_ERROR:
			case ErrorStatus.ZONE_ARG_ERROR:
			case ErrorStatus.USER_ARG_ERROR:
			case ErrorStatus.AREA_ARG_ERROR:
			case ErrorStatus.GOLD_ARG_ERROR:
			case ErrorStatus.COLLECT_SERIES_ARG_ERROR:
			case ErrorStatus.MESSAGEBOX_ARG_ERROR:
			case ErrorStatus.BACKUPCODE_ARG_ERROR:
			case ErrorStatus.AVATAR_ARG_ERROR:
			case ErrorStatus.FRIEND_ARG_ERROR:
			case ErrorStatus.WORLD_ARG_ERROR:
			case ErrorStatus.COLLECT_ITEM_ARG_ERROR:
			case ErrorStatus.TICKET_ARG_ERROR:
			case ErrorStatus.JEWEL_ARG_ERROR:
			case ErrorStatus.CAMPAIGNCODE_ARG_ERROR:
			case ErrorStatus.CLEAR_FLAG_ARG_ERROR:
			case ErrorStatus.MISSION_CLEAR_ERROR:
			case ErrorStatus.STAGE_ARG_ERROR:
			case ErrorStatus.TSV_ARG_ERROR:
			case ErrorStatus.CAMPAIGN_ID_ARG_ERROR:
			case ErrorStatus.APP_VERSION_ARG_ERROR:
			case ErrorStatus.FB_TOKEN_ARG_ERROR:
			case ErrorStatus.PURCHASE_RECEIPT_ARG_ERROR:
			case ErrorStatus.PURCHASE_SIGN_ARG_ERROR:
			case ErrorStatus.AREA_FLAG_INVALID:
			case ErrorStatus.IS_AUMARKET_ARG_ERROR:
			case ErrorStatus.REQUSET_POST_NOTDATA:
				ret = TextUtility.ID.APP_DATA_ERROR;
				break;
			// Every status not named above lands here, for example SUCCESS, UNKNOWN,
			// STAGE_NOTRELASE, EVENT_REWARD_NO_SELECT, the AD statuses and
			// PURCHASE_RECEIPT_INVALID. So does any int value cast to ErrorStatus that matches no
			// member. A new status therefore shows the generic network error text until it gets
			// its own case.
			default:
				ret = TextUtility.ID.NETWORK_ERROR;
				break;
		}
		return ret;
	}

	/// <summary>
	/// Builds the final player-facing string by resolving the text ID from GetErrorMessageID
	/// through TextUtility.GetText.
	/// </summary>
	public static string GetErrorMessage(ErrorStatus status)
	{
		TextUtility.ID msgID = NetWorkError.GetErrorMessageID(status);
		// Only the two generic texts carry a code. The specific texts already name the problem,
		// and APP_DATA_ERROR is left without one.
		if (msgID == TextUtility.ID.NETWORK_ERROR || msgID == TextUtility.ID.APP_ILLEGAL_ERROR)
		{
			// The code appended is the enum's numeric value, not the list position from
			// GetErrorCode. For example, TIMEOUT gives the network error text followed by
			// コード(9998), and UNKNOWN gives コード(9999).
			return TextUtility.GetText(msgID) + "コード(" + (int)status + ")";
		}

		return TextUtility.GetText(msgID);
	}

	// エラーログ
	public static void DispErrorLog( ErrorStatus errorStatus )
	{
		// Skips logging when the status is not in m_ErrorCode (position -1) or when its position
		// has no matching entry in m_LogMessage, so the array lookup below cannot go out of range.
		// Each GetErrorCode call repeats the linear search, up to three times per log.
		if (NetWorkError.GetErrorCode (errorStatus) < 0 || NetWorkError.GetErrorCode (errorStatus) >= m_LogMessage.Length)
		{
			return;
		}

		// SUCCESS is at position 0, whose message is empty, so logging it prints only the prefix.
		DebugCommon.Log("NetWork Error Log:" + m_LogMessage[NetWorkError.GetErrorCode(errorStatus)]);
	}

};
