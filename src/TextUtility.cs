/// <summary>
/// Maps message IDs to fixed Japanese popup texts. GetText casts an ID to its ordinal and indexes
/// m_Text, so the enum and the array are tied only by position: the member with value N reads the
/// Nth string. Both hold 135 message entries, ordinals 0 through 134. The array ends with an extra
/// null that lines up with _NUM. Several IDs map to identical texts, so the same string can appear
/// more than once in the array.
/// </summary>
public class TextUtility
{
	/// <summary>
	/// Members take ordinals 0, 1, 2 and so on with no gaps, and only the first is numbered
	/// explicitly. Inserting, removing or reordering a member shifts every later ordinal and must
	/// be matched by the same change in m_Text.
	/// </summary>
	public enum ID
	{
		// エラー表示＆選択の場合 #0
		APP_DATA_ERROR = 0,		// アプリデータが異常です。
		/// <summary>
		/// Ordinals 0 and 1 map to the same text, so these two errors look identical on screen.
		/// </summary>
		APP_ILLEGAL_ERROR,		// 不正と思われるデータが検出されました。
		NETWORK_ERROR,			// 通信失敗時
		NETWORK_MAINTENANCE,	// メンテナンス時

		// IABエラー #4
		IAB_UNKNOWN,
		/// <summary>
		/// IAB_UNKNOWN is ordinal 4, so IAB_ERROR is 5 and reads m_Text[5]; the group ends with
		/// IAB_STOP at 9.
		/// </summary>
		IAB_ERROR,
		/// <summary>
		/// IAB_MAINTENANCE (6) and PURCHASE_MAINTENANCE (13) have identical texts, as do IAB_FAILD
		/// (8) and PURCHASE_FAILED (14).
		/// </summary>
		IAB_MAINTENANCE,
		IAB_NOTSUPPORT,
		IAB_FAILD,
		IAB_STOP,
		
		// IAP #10
		PURCHASE_CONNECT,			// 購入手つづき
		PURCHASE_SUCCESS,			// 購入完了
		PURCHASE_CANCELED,			// 購入キャンセル時
		PURCHASE_MAINTENANCE,		// メンテナンス
		PURCHASE_FAILED,			// 購入失敗
		PURCHASE_PRODUCT_ERROR,		// 購入アイテムなし	

		// Facebook #16
		FB_CANCELED,			// キャンセル
		FB_LINK_SUCCESS,		// 連携
		FB_UNLINK_SUCCESS,		// 解除
		FB_UNLINK_CONFIRM,		// 解除確認
		FB_LINK_ALREADY,		// 他の端末と連携済
		FB_UNLINK_FRIEND,		// 友達のFB解除
		FB_UNREGISTER,		    // 未登録
		FB_NOTUSERCREATE,		// ユーザーが作られていない、かつFB連携していない

		// ユーザーデータ #24
		USER_UNREGISTER,		// ユーザー未登録
		USER_NOTUSE,			// ユーザーデータ使用不可
		FRIEND_USER_NOTUSE,		// フレンドユーザーデータ使用不可
		FRIEND_USER_UNREGISTER,	// フレンドユーザー未登録
		
		// 制限エラー #28
		BACKUPCODE_FAILED_14DAY,    // 引越後14日
		/// <summary>
		/// BACKUPCODE_FAILED_14DAY is 28, which makes this 29. The group has 23 members and ends
		/// with COLLECT_ITEM_ALREADY_10PRESENT at 50, just before the #51 marker of the next group.
		/// </summary>
		GOLD_LIMIT,			        // ゴールド上限
		TICKET_ZERO,			    // 切符ゼロ
		ITEM_NUM_ZERO,			    // 所持アイテムゼロ
		ITEM_TAMA_SHORT,		    // 玉不足
		ITEM_LEVELMAX,			    // アイテムレベル上限
		ITEM_LIMIT,			        // アイテム所持上限
		WORLD_NOTRELASE,		    // ワールド未解放
		ZONE_NOTRELASE,			    // ゾーン未解放
		ZONE_TRANSFER_NOTRELASE,	// 乗り換え駅未解放
		ZONE_TRANSFER_BEFOREFREETIME,//乗り換え駅未解放
		AREA_NOTRELASE,			    // エリア未開放
		AREA_OUT_OF_PERIOD,		    // エリア期間外
		AREA_TODAY_PLAY_EXIT,	    // エリア本日プレイ済み
		COLLECT_ITEM_SHORTAGE,	    // コレクション不足
		COLLECT_SERIES_COMP_GET,	// コレクションシリーズ報酬取得
		COLLECT_SERIES_NOTCOMP,	    // コレクションシリーズ未コンプ
		TICKET_SHORTAGE,		    // プレゼント切符不足
		JEWEL_SHORTAGE,			    // 宝石不足
		TICKET_ALREADY_PRESENT,	    // 切符プレゼント済み
		LOGIN_BONUS_ALREADY_GET,    // ログインボーナス受取済
		COLLECT_ITEM_ALREADY_REQUEST,// コレ要請済
		COLLECT_ITEM_ALREADY_10PRESENT,// コレ要請上限
		
		// バックアップコード #51
		BACKUPCODE_FAILED_CODE,	    // コード入力失敗
		BACKUPCODE_VALIDITY,	    // コード有効期限切れ
		BACKUPCODE_ALREADY_USE,	    // コード使用済み
		BACKUPCODE_NOT_INPUT,	    // コード未入力
		
		// プロフィール #55
		PROFILE_NICKNAME_NULL,	    // 名前未入力
		PROFILE_NICKNAME_LONGER,	// 名前長すぎ
		PROFILE_NICKNAME_NGWORD,	// 名前NGワード

		// キャンペーンコード #58
		CAMPAIGN_NOTOPEN,		    // 開催中でない
		CAMPAIGNCODE_NOTDATE,	    // 期間外
		CAMPAIGNCODE_FAILED_CODE,	// コード失敗
		CAMPAIGNCODE_ALREADY_USE,	// コード使用済み
		CAMPAIGNCODE_BENEFITS_RECIVED,//特典受取済み

		// 協力要請 #63
		TRANSFER_FRIEND_ALREADY_REQUEST_TODAY,	// 協力要請済み
		TRANSFER_ALREADY_ADMIT,		            // 要請数満杯

		// メッセージボックス
		MESSAGEBOX_ZERO,			    // メッセージゼロ
		/// <summary>
		/// The message box group starts at 65, right after TRANSFER_ALREADY_ADMIT at 64, and its
		/// seven members end at 71.
		/// </summary>
		MESSAGEBOX_ITEM_MAX,		    // 所持数オーバー(受取上限の場合)
		MESSAGEBOX_GET_NOMESSAGE,	    // メッセージが無い(全削除・全受取)
		MESSAGEBOX_GET,			        // 受取完了
		MESSAGEBOX_DEL,			        // 削除完了
		MESSAGEBOX_DEL_NOMESSAGE,	    // メッセージが無い(全削除・全受取)
		MESSAGEBOX_NOTBEEN_FBLINK,	    // Facebook未連携

		// #72
		COLLECTION_PRESENT_SUCCESS,	// コレクションプレゼント成功
		/// <summary>
		/// The group marked #72 holds 15 members, 72 to 86, ending with TICKET_TODAY_MOVIE_NONE.
		/// </summary>
		PRESENT_FRIEND_NONE,		// プレゼントできる友達が居ない
		TRANSFER_FRIEND_COOPERATE,	// ポイント切り替え協力
		TRANSFER_SUCCESS,			// ポイント切り替え成功
		TRANSFER_FRIEND_MESSAGE,	// ポイント切り替え要請済
		TRANSFER_STAR_NONE,			// 青春ポイントが足りない
		TRANSFER_FRIEND_NONE,		// 要請するフレンドが足りない
		TRANSFER_JEWEL_NONE,		// 宝石不足
		EVENT_END,					// イベント終了
		EVENT_OPEN_NONE,			// イベント未開催
		TICKET_ALREADY_RECOVERY,	// 回復不要
		TICKET_RECOVER_MAX,			// 切符ＭＡＸ
		TICKET_RECOVER_TICKET_NONE,	// 天使なし
		TICKET_JEWEL_NONE,			// 宝石不足
		TICKET_TODAY_MOVIE_NONE,	// 本日上限
	
		/// <summary>
		/// From here on the groups carry no markers. TICKET_GOLD_NONE is 87, the settings group
		/// starts with LOBIREC_MIKE_ON at 98, OPEN_OFFICIALSITE_YN is 102, and the two after it are
		/// 103 and 104.
		/// </summary>
		TICKET_GOLD_NONE,			// ゴールド不足
		CONTINUE_TICKET_NONE,		// 切符不足
		ITEMBUY_HAVE_MAX,			// 所持数限界
		ITEMBUY_GOLD_NONE,			// ゴールド不足
		ITEMBUY_JEWEL_NONE,			// 宝石不足
		SSEXLVUP_LEVEL_MAX,			// LV上限
		SSEXLVUP_JEWEL_NONE,		// 宝石不足

		NOMORE_PURCHASE_COIN,		// これ以上購入できない
		MONTH_PURCHASE_MAXJEWEL,	// 月間購入上限だったで-
		AVATARBUY_JEWEL_NONE,		// アバターを買うためのエメラルドが不足している
		AVATARBUY_END_OF_SALE,		// アバターの販売終了
		
		// 設定画面
		LOBIREC_MIKE_ON,	// マイクＯＮ
		BACK_TITLE_YN,		// タイトルへ戻りますか？
		BACK_TITLE,	// タイトルへ戻る
		BACK_TITLE_GAMEBREAK,// セーブして終了

		// メニュー
		OPEN_OFFICIALSITE_YN,// 公式サイトを...

		// おまけ
		APP_VERSION_CHECK_NOTNEW, // バージョンアップが必要です。
		APP_QUIT_CONF_MESSAGE,    // アプリケーションを終了しますか？
		
		// Tapjoy (+au)
		TAPJOY_NO_DIRECT_PLAY,				// 動画がありません。
		/// <summary>
		/// TAPJOY_NO_DIRECT_PLAY is 105, so the five video messages occupy 105 to 109 and this one
		/// is 106.
		/// </summary>
		TAPJOY_TIMEOUT_CONTENT_READY,		// タイムアウトエラー(プリロード終わらず)
		TAPJOY_TIMEOUT_VIDEO_NONE,			// タイムアウトエラー( 0 バイト　問題発生用)
		TAPJOY_VIDEO_ERROR,					// バージョンアップで記載済み(動画再生エラー)
		TAPJOY_VIDEO_BRAKE,					// ビデオ途中終了
		
		// alml API
		ALML_MARKET_APP_NOTHING_1,			// auMarketがインストルされていない。
		/// <summary>
		/// ALML_MARKET_APP_NOTHING_1 is 110, so this is 111. The 25 members of this group fill 110
		/// to 134, and several of them share identical texts in m_Text.
		/// </summary>
		ALML_MARKET_APP_NOTHING_2,
		ALML_PERMISSION_ERROR,				// permisson設定がない場合（api-holder.js）
		ALML_APPLICATION_ERROR,				// （androidアプリが呼び出したウィンドウの実行結果で返却値がResult.canseledの場合はこちら）
		ALML_ERROR,							// apiで検出できなかった例外: APIを呼び出し時apikey は合っているがその他エラー「服务器错误。请再次执行.」
		ALML_SERVER_ERROR,					// apiの呼び出し時のapikeyが不正です。auIDで未認証のユーザだった場合。「未认证的ID。请输入au ID及密码.」
		ALML_SERVER_MAINTENANCE,
		ALML_AUTH_ERROR,
		ALML_UPDATING,
		ALML_NEED_VERSION_UP,
		ALML_ILLEGAL_ACCESS,
		ALML_INPUT_ERROR,
		ALML_CAPTCHA_ERROR,
		ALML_AUONE_TOKEN_NOT_SETUP,
		ALML_DISABLED_AUIDSETTING,
		ALML_MARKET_APP_DISCONNECT,
		ALML_ITEM_BUY_CANCEL,
		ALML_ITEM_ALREADY_BOUGHT,
		ALML_ITEM_USE_CANCEL,
		ALML_ITEM_NOT_UPDATE,
		ALML_ITEM_NOT_REGISTERED,
		ALML_ITEM_SETTING_EXCLUDED,
		ALML_ITEM_MISMATCH_COUNT,
		ALML_PC_RELATION_ERROR,
		ALML_OVER_CREDIT_LIMIT,				// 購入できませんでした。

		/// <summary>
		/// _NUM equals 135, the number of message IDs before it; m_Text has 136 entries, so
		/// GetText(ID._NUM) returns the trailing null.
		/// </summary>
		_NUM,
	}
	
	public enum LOGID
	{
		A,
	}

    /// <summary>
    /// Entry N is the text for the ID whose value is N, and the blank lines only mirror the enum
    /// groups. Texts carry their own \n line breaks, so they are shown as stored.
    /// </summary>
    static string[] m_Text =
        {
            "予期せぬエラーが\n発生しました。\n\n",
            "予期せぬエラーが\n発生しました。\n\n",
            "通信エラーが発生しました。\n電波状況を確認して\n再度通信してください。",
            "サーバーメンテナンス中です。\nしばらく時間をおいて\n再度通信してください。",

            "エラーが発生したため\n購入処理を中止しました。",
            "通信エラーが発生したため\n購入処理を中止しました。\n電波状況を確認して\n再度通信して下さい。",
            "課金サーバーが\nメンテナンス中です。\nしばらく時間をおいてから\n再度通信してください。",
            "\nペアレンタルコントロールにより\n購入が制限されています。",
            "\n準備ができるまで\nしばらくお待ち下さい。",
            "\nサービス終了に伴い、\n宝石の販売は終了いたしました。",
            
            "ただいま購入処理中です。\nそのままお待ちください。",
            "購入が完了しました。",
            "購入をキャンセルしました。",
            "課金サーバーが\nメンテナンス中です。\nしばらく時間をおいてから\n再度通信してください。",
            "\n準備ができるまで\nしばらくお待ち下さい。",
            "商品リストの取得に\n失敗しました。\n電波状況を確認して\n再度通信してください。",

            "\nFacebook連携を\n中止します。",
            "\nFacebook連携\nしました。",
            "\nFacebook連携を\n解除しました。",
            "Facebookアカウントは\n他の端末と連携済みです。\n連携を解除して\nこちらの端末と連携しますか？",
            "\nFacebook連携済みです。",
            "このフレンドユーザーは\nFacebook連携を\nやめています。",
            "\nFacebook連携していません。",
            "Facebookと連携するには\nまず「運行開始！」を押して\nゲームを始めてください。\n\n※ゲームの中からでも\nFacebookと連携できます。 ",

            "このユーザーデータは\n未登録です。",
            "このユーザーデータは\n使用不可です。",
            "このフレンドユーザーデータは\n使用不可になっています。",
            "このフレンドユーザーデータは\n未登録です。",

            "引越後14日以内は\nバックアップコードの発行が\nできません。",
            "ゴールドが上限に\n達しています。",
            "切符が不足しています。",
            "所持しているアイテムが\nありません。",
            "青春玉が不足しています。",
            "アイテムがレベル上限に\n達しています。",
            "アイテムが所持上限に\n達しています。",
            "このワールドは\n解放されていません。",
            "このゾーンは\n解放されていません。",
            "この乗り換え駅は、\n解放されていません。",
            "この乗り換え駅は、\n開放時間に達していません。",
            "このエリアは\n解放されていません。",
            "このエリアは期間外です。",
            "このエリアは\n本日プレイ済みです。",
            "プレゼントに必要な\nコレクションを\n持っていません。",
            "このコレクションシリーズの\n報酬は、獲得済みです。",
            "このコレクションシリーズは\n未コンプです。",
            "プレゼント切符が\n不足しています。",
            "宝石が不足しています。",
            "本日のフレンドへの\nプレゼント切符は送信済みです。",
            "本日のログインボーナスは\n受け取り済みです。",
            "本日のおねだり可能回数の\n上限に達しています。",
            "本日のプレゼント可能回数の\n上限に達しています。",

            "入力したバックアップコードに\n誤りがあります。\n\n正しいバックアップコードを\n入力してください。",
            "入力したバックアップコードは\n有効期限が切れています。",
            "このコードは使用済みのため\n使用することができません。",
            "コードを入力してください。",

            "ニックネームを\n入力してください。",
            "ニックネームが\n長すぎます。",
            "不適切な文字列が\n含まれています。",

            "現在開催中のキャンペーンは\nありません。",
            "現在キャンペーンの\n対象期間外です。",
            "正しいコードを\n入力してください。",
            "既に使用されたコードです。",
            "このキャンペーンの特典は\n既に受け取り済みです。",

            "現在、要請回数の上限に達して\nいるため、明日改めて要請を\n行ってください。",
            "友達の協力は足りています。",

            "このフレンドから\n依頼されていません。",
            "所持数の限界で\n受け取れません。",
            "受け取りが完了しました。\nメッセージはありません。",
            "受け取りが完了しました。",
            "削除しました。",
            "削除しました。\nメッセージはありません。",
            "Facebookと\n連携されていません。\n\nタイトル画面に戻って\n連携設定を行いますか？",

            "コレクションを\nプレゼントしました。",
            "コレクションをプレゼントできる\nフレンドがいません。",
            "ポイント切り替えに\n協力しました。",
            "ポイント切り替えが\n完了しました。",
            "友達に要請を出しました。",
            "★が足りないため\nポイント切り替えができません。",
            "友達の協力が足りないため\nポイント切り替えができません。\n\n友達に要請を\n出しますか？",
            "宝石が不足しているため\nポイント切り替えができません。\n\n宝石を購入しますか？",
            "このイベントは\nプレイすることができません。\n\n期間が終了しています。",
            "現在イベントは\n開催されていません。",

            "（仮）切符が回復しているみたいです！\nもういちど確認してください。",
            "回復の必要が\nありません。",
            "プレゼント切符を\n所持していないため\n回復できません。",
            "宝石が不足しているため\n回復できません。\n\n宝石を購入しますか？",
            "本日はもう動画を\n見ることが出来ません。",

            "所持ゴールドが\n不足しています。",
            "切符が不足しているため\n再チャレンジできません。\n\n切符を回復しますか？",

            "所持数の限界で\n買うことができません。",
            "所持ゴールドが\n不足しているため\n買うことができません。",
            "宝石が不足しているため\nアイテムを購入できません。\n\n宝石を購入しますか？",

            "青春エキスプレスモードは\n最大レベルまで強化済みです。",
            "宝石が不足しているため\n青春エキスプレスモードを\n強化することができません。\n\n宝石を購入しますか？",

            "999000個以上\n所持している場合は\n新たに宝石を購入できません。",

            "今月の設定課金額を\n越えてしまうため\n一部または全ての商品を\n購入することができません。",
            "宝石が不足しているため\nアバターを購入できません。\n\n宝石を購入しますか？",
            "このアバターは\n販売を終了しているため\n購入することができません。",

			"マイクをONにすると\n本体の設定に関わらず\nゲーム内の音に以下のような\n現象が起こる場合がございます。\nご注意ください。\n\n・音量が変わる。\n・マナーモード中に音が出る。 ",
			"タイトルへ戻りますか？",
			"タイトルへ戻ります。",
			"ゲームを保存して\nタイトル画面にもどりますか？\nいつでも続きをプレイできます。\n\n\n\n【注意】\n\u3000プレイ動画は破棄されます。",

            "青春エキスプレスの\n公式サイトを開きますか？",

            "アプリのバージョンアップが\n必要です。\nアプリのバージョンアップを\nお願いします。",
            "青春エキスプレスを\n終了しますか？",

            // Tapjoy (+au)
			"動画がありません。",
			"動画の準備が\nできませんでした。",
			"動画の再生が\nできませんでした。",
			"動画再生中に\nエラーが発生しました。",
			"動画再生を\n中断しました。",
			
			// alml API
            "「青春エキスプレス」を\nお楽しみになるには\n「au Market」\nアプリケーションのインストール\nが必要です。\n\n「au Market」\nアプリをインストール後に\n「青春エキスプレス」を\nお楽しみください。",
			"「au Market」\nアプリをインストール後に\n「青春エキスプレス」を\nお楽しみください。",
			"予期しないエラーが\n発生しました。",

			"予期しないエラーが\n発生しました。",
			"通信エラーが発生しました。",
			"通信エラーが発生しました。",
			"通信エラーが発生しました。",
			"au IDの認証に失敗しました。\n\nau ID および\nパスワードの設定が正しいか\nご確認ください。",

			"「au Market」アプリの\nバージョンアップ中です。\n\nバージョンアップ完了後に\n「青春エキスプレス」を\nお楽しみください。",
			"「au Market」アプリの\nバージョンアップが必要です。\n\nバージョンアップ完了後に\n「青春エキスプレス」を\nお楽しみください。",

			"予期しないエラーが\n発生しました。",
			"予期しないエラーが\n発生しました。",
			"au IDの認証に\n失敗しました。\n\nau ID および\nパスワードの設定が正しいか\nご確認ください。",
			"au IDの認証に\n失敗しました。\n\nau ID および\nパスワードの設定が正しいか\nご確認ください。",
			"ご利用には\nau ID設定アプリが必要です。\nau ID設定アプリの\n無効化を解除してください。",

			"通信エラーが発生しました。",
			" (購入キャンセル) ",
			" (購入済み) ",
			" (使用キャンセル) ",
			" (更新不可) ",

			" (アイテム未登録) ",
			" (設定変更対象外) ",
			" (更新回数不一致) ",
			"お支払い方法が\n選択されていないため\nアイテムを\nご購入いただけません。",
			"ご利用限度額を超過しているため\nアイテムを\nご購入いただけません。",

			null,
		};

	/// <summary>
	/// Plain array indexing with no bounds check: e.g. GetText(ID.GOLD_LIMIT) casts to 29 and
	/// returns m_Text[29]. An ID cast from an int outside 0 to 135 throws IndexOutOfRangeException.
	/// </summary>
	public static string GetText( ID id )
	{
		return( m_Text[(int)id] );
	}
}
