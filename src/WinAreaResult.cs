/*
 * Drives the result screen shown when an area is cleared. OnOpen reads the five stage scores, star
 * flags and stage list records, fills the labels and star sprites, then hides everything except
 * the title. Taps polled in Update drive OnTapNext. The first tap starts the ResultAct coroutine,
 * which reveals each stage line and counts the running total up through NumberAct. A second tap
 * sets a skip flag that cuts the waits short, and a tap after the sequence ends raises the flag
 * read by IsEndTap. The Facebook, Twitter and LINE buttons stop recording, log analytics events
 * and run ShareCheck, whose m_IsShare flag makes Update swallow the next tap so that sharing does
 * not advance the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エリアクリア時のリザルトメニュー.
/// </summary>
public class WinAreaResult : MenuBase {
	// Grid.
	private UIGrid Grid;
	// 個別アニメーションのアニメータ
	private List<Animator> m_LabelAnimList;
	/// <summary>
	/// Children whose names start with "Spr", built once by SpriteInit; the sprite named "Stamp" is
	/// left out of it.
	/// </summary>
	private List<UISprite> m_SpriteList;
	/// <summary>
	/// Animator on the parent of the sprite named "Stamp"; OnOpen uses it, so the prefab must
	/// contain that sprite.
	/// </summary>
	private Animator m_RankTopStamp;

	// シェアボタンのベース.
	private GameObject m_ShareBase;
	// ランキング入りフラグ.
	private bool mIsRankTop;

	// 演出スタートフラグ.
	private bool mIsActStart;
	// それぞれ演出フラグ.
	private bool mIsActSkip;
	/// <summary>
	/// Set only at the very end of ResultAct.
	/// </summary>
	private bool mIsActEnd;
	/// <summary>
	/// Set by a tap after mIsActEnd, and read by callers through IsEndTap.
	/// </summary>
	private bool mIsEndTap;

	// Share用.
	private FacebookShare fbs;
	// Share用.
	private LineShare lines;
	// Share用.
	private TwitterShare twis;
	// Share用.
	private string m_AreaName;
	// Share用.
	private int m_AreaScore;
	// Share用.
	private bool m_IsShare;
	// Share用
	private bool IsEventArea;

	/// <summary>
	/// 表示用構造体.
	/// </summary>
	private class ActData {
		// 表示中.
		public int _now;
		// 最大値.
		public int _max;

		/// <summary>
		/// _now is the value currently displayed and _max is the value the count-up stops at.
		/// </summary>
		public ActData( int _n, int _m ) {
			_now = _n;
			_max = _m;
		}
	}
	// 演出用.
	private ActData[] m_ActData;

	/// <summary>
	/// Stage1 to Stage5 (0 to 4) index the per-stage entries of m_ActData, Area indexes the running
	/// total, and NUM (6) sizes the array.
	/// </summary>
	private enum ActType {
		Stage1 = 0,
		Stage2,
		Stage3,
		Stage4,
		Stage5,
		Area,
		NUM
	};

	// 仮でスターを用意しておく.
	private readonly string[] starname = {
		"StarGray",	// 取れていない.
		"Star1",	// 取れた.
	};
	// ステージ数.
	private readonly int STAGE_MAX = 5;

	/// <summary>
	/// LabelInit runs here so that the label lists are filled before Start and OnOpen look labels
	/// up by name.
	/// </summary>
	protected override void Awake() {
		m_MenuWindow = gameObject.AddComponent<MenuWindow>();
		SingletonMonoBehaviour<MenuManager>.Instance.Add( this );
		// ラベルの検索.
		LabelInit();
	}

	protected override void Start() {
		// 要素検索.
		m_ShareBase = transform.FindChild( "base_share" ).gameObject;

		// グリッド検索.
		UIGrid[] g = gameObject.GetComponentsInChildren<UIGrid>( true );
		// The first UIGrid found is used; OnOpen calls Grid.Reposition, so at least one grid child
		// is required.
		if( 0 < g.Length ) {
			Grid = g[0];
		}

		// ビューの初期化.
		base.Start();

		// スプライト検索.
		SpriteInit();

		IsEventArea = false;

		// システムポップアップの検索.
		SetSyspopCheck();

		// 各SNSボタンタップイベント登録.
		SetBtnLink( "BtnFB", new EventDelegate.Callback( OnTapFB ) );
		SetBtnLink( "BtnTwi", new EventDelegate.Callback( OnTapTwitter ) );
		SetBtnLink( "BtnLine", new EventDelegate.Callback( OnTapLine ) );

		// Called last because it needs m_SpriteList and m_RankTopStamp from SpriteInit.
		OnOpen();
	}

	/// <summary>
	/// Resets every flag and the share data, so each opening replays the result sequence from the
	/// start.
	/// </summary>
	protected override void OnOpen() {
		// ランキング入りフラグ.
		mIsRankTop = false;

		// 演出スタートフラグ.
		mIsActStart = false;
		// それぞれ演出フラグ.
		mIsActSkip = false;
		mIsActEnd = false;
		mIsEndTap = false;

		// Share用.
		m_AreaName = string.Empty;
		m_AreaScore = 0;
		m_IsShare = false;

		// ステージスコア取得.
		int[] ssa = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAreaResult.StageScore;
		// ステージスター取得.
		int[] sta = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAreaResult.AreaStar;

		// エリア名取得
		string areaID = "area_" + string.Format( "{0:0000}", GameStageData.Instance.AreaID );
		// For example, AreaID 7 gives "area_0007". Record 0 supplies the event id and area name,
		// and records 0 to 4 supply stage names, so the area needs at least five records;
		// StageScore and AreaStar likewise need five entries.
		TsvRecStageList[] recstglist = ( SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>( false ) )
			.FindArea( areaID );
		// Parses EventID with the "EV_" prefix and a default of 0; any result other than 1,
		// including that default, marks the area as an event area, which switches the Tapjoy share
		// event kinds.
		int evid = StringConvert.GetSym2Int( recstglist[0].EventID, "EV_", 0 );
		IsEventArea = !( evid.Equals( 1 ) ); // 1はイベントでないので.

		// Share用.
		m_AreaName = recstglist[0].AreaName;

		// ゲームモード表示.
		SetLabelText( "LblTitle", "リザルト" );

		// 演出用.
		if( m_ActData == null ) {
			// Allocated once and reused on later openings; every entry is overwritten below.
			m_ActData = new ActData[(int)ActType.NUM];
		}
		// For each of the five stages, sta[i] indexes starname, so it must be 0 (gray) or 1
		// (earned); the stage score becomes the count-up target and is added to the share total.
		for( int i = 0; i < STAGE_MAX; ++i ) {
			// ステージ名表示.
			SetLabelText( "LblStage_" + i, recstglist[i].StageName );
			// スコア数表示.
			string ss = ssa[i] + "点";
			// A score of zero or less shows "- " instead of points, but it is still used as the
			// target and still added to the total.
			if ( ssa[i] <= 0 ) {
				ss = "- ";
			}
			SetLabelText( "LblStageScore_" + i, ss );
			// スターセット.
			SetSpriteName( "SprMissionStar_" + i, starname[sta[i]] );
			// 固定値.
			m_ActData[i] = new ActData( 0, ssa[i] );

			// Share用.
			m_AreaScore += ssa[i];
		}
		// 土台.
		SetLabelText( "LblTotalScore", "0点" );
		// 固定値.
		m_ActData[(int)ActType.Area] = new ActData( 0, 0 );

		mIsRankTop = false;
		// The stamp stays hidden unless ResultAct finds mIsRankTop set.
		m_RankTopStamp.gameObject.SetActive( false );

		// Facebookログイン状態チェック.
		if( !SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink() ) {
			// ログイン出来ていない場合は
			// 強制解放
			FBActiveSet();
		}

		// シェアボタンの要素作成.
		Grid.Reposition();
		// オブジェクトの非アクティブ化.
		m_ShareBase.SetActive( false );

		// ラベルを全て消す.
		AllDisable();
	}

	// Update.
	private void Update() {
		// 動作可能でないスキップする.
		if( m_MenuWindow.State != MenuListView.WindowState.Stay ) {
			// Input is ignored unless the window is in the Stay state.
			return;
		}

		// TapUPが実行されない環境を考慮したクリック取得.
		// タップでなければはじく.
		if( !( Input.GetMouseButtonDown( 0 ) || SystemInput.IsAndroidEscape() ) ) {
			// Reacts on press (mouse button down) or the Android back key instead of waiting for a
			// release.
			return;
		}

		// SNSに投稿中は反応させない.
		if( GHData.Doc.IsShare() ) {
			return;
		}

		// ボタンを押しているか調べる.
		foreach( ButtonBase bb in m_ButtonList ) {
			// A tap that lands on any button belongs to that button and does not advance the
			// result.
			if( bb.IsTap() ) {
				// ボタンを押していたら処理しない.
				return;
			}
		}

		// シェア中なら進めない(スクリーンショット中).
		if( m_IsShare ) {
			// Only the first tap after a share starts is swallowed; clearing the flag lets the
			// next one through.
			m_IsShare = false;
			return;
		}

		// 基本クリック対象.
		OnTapNext();
	}

	// Facebookのログインが終わってなかった場合用の処理.
	private void FBActiveSet() {
		// Deactivates only the first button named "BtnFB".
		foreach( ButtonBase bb in m_ButtonList ) {
			if( !bb.name.Equals( "BtnFB" ) ) {
				continue;
			}
			bb.SetActive( false );
			break;
		}
	}

	/// <summary>
	/// Facebookに報告するボタンを押したとき.
	/// </summary>
	public void OnTapFB() {
		//録画を停止
		SingletonMonoBehaviour<GameMainData>.Instance.StopRec();

		// ベース側でボタンを殺す処理を行った.
		GHData.Doc.SharePlay();

		// ボタンシェア作成.
		if( fbs == null ) {
			// Added on first use and reused for later taps; Twitter and LINE do the same below.
			fbs = gameObject.AddComponent<FacebookShare>();
		}

		// pv解析
		AppData.Doc.IncKpi( AppData.KPI.TYPE.ShareFB );
		// TapJoy
		TapjoyManager.EventKind kind = TapjoyManager.EventKind.GAME_SHARE_FB;
		// Event areas report the EVENT_ kind, and all three share handlers pick their kind this
		// way.
		if ( IsEventArea ) {
			kind = TapjoyManager.EventKind.EVENT_SHARE_FB;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( kind, GameStageData.Instance.AreaID, GameStageData.Instance.StageID, GameStageData.Instance.StageLevel );

		// シェアチェックコルーチン.
		StartCoroutine( "ShareCheck", fbs );
	}

	/// <summary>
	/// Twitterに報告するボタンを押したとき.
	/// </summary>
	public void OnTapTwitter() {
		//録画を停止
		SingletonMonoBehaviour<GameMainData>.Instance.StopRec();

		// ベース側でボタンを殺す処理を行った.
		GHData.Doc.SharePlay();

		// ボタンシェア作成.
		if( twis == null ) {
			twis = gameObject.AddComponent<TwitterShare>();
		}

		// pv解析
		AppData.Doc.IncKpi( AppData.KPI.TYPE.ShareTW );
		// TapJoy
		TapjoyManager.EventKind kind = TapjoyManager.EventKind.GAME_SHARE_TWITTER;
		if ( IsEventArea ) {
			kind = TapjoyManager.EventKind.EVENT_SHARE_TWITTER;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( kind, GameStageData.Instance.AreaID, GameStageData.Instance.StageID, GameStageData.Instance.StageLevel );

		// シェアチェックコルーチン.
		StartCoroutine( "ShareCheck", twis );
	}

	/// <summary>
	/// LINEで報告するボタンを押したとき.
	/// </summary>
	public void OnTapLine() {
		//録画を停止
		SingletonMonoBehaviour<GameMainData>.Instance.StopRec();

		// ベース側でボタンを殺す処理を行った.
		GHData.Doc.SharePlay();

		// ボタンシェア作成.
		if( lines == null ) {
			lines = gameObject.AddComponent<LineShare>();
		}

		// pv解析
		AppData.Doc.IncKpi( AppData.KPI.TYPE.ShareLine );
		// TapJoy
		TapjoyManager.EventKind kind = TapjoyManager.EventKind.GAME_SHARE_LINE;
		if ( IsEventArea ) {
			kind = TapjoyManager.EventKind.EVENT_SHARE_LINE;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( kind, GameStageData.Instance.AreaID, GameStageData.Instance.StageID, GameStageData.Instance.StageLevel );

		// シェアチェックコルーチン.
		StartCoroutine( "ShareCheck", lines );
	}

	/// <summary>
	/// シェアチェック用ユーチン.
	/// </summary>
	private IEnumerator ShareCheck( ShareBase mshare ) {
		// シェアを申請したか.
		m_IsShare = true;

		// テキスト作成
		string desc = mshare.GetShareDescription(
				ShareBase.Category.SCORE,
				m_AreaName,
				m_AreaScore.ToString() );
		// 画像
		string _url = mshare.GetSharePictureURL(
				ShareBase.Category.SCORE,
				0 ); //スコア画像.
		// If Share returns false, ShareEnd runs at once; if it returns true, ShareEnd runs one
		// frame later.
		if( mshare.Share(
				mshare.GetShareCaption(),
				desc,
				_url) ) {
			DebugCommon.Log( "share success" );

		} else {
			DebugCommon.Log( "share failed" );
			GHData.Doc.ShareEnd();
			yield break;
		}
		
		// 待機.
		yield return 0;
		
		//復帰
		GHData.Doc.ShareEnd();
	}

	/// <summary>
	/// Nextボタンを押したときの処理
	/// </summary>
	public void OnTapNext() {
		// 演出が開始されていなければ開始.
		if( !mIsActStart ) {
			// Tap sequence: the first tap starts, a second one during the sequence sets skip,
			// further taps before the end are ignored, and a tap after the end sets mIsEndTap.
			ActStart();
			return;
		}
		// 演出スタートが全てのお話.
		// 演出終了前でなければスキップフラグを立てる.
		if( !mIsActEnd && !mIsActSkip ) {
			mIsActSkip = true;
			return;
		}
		// 演出終了前ならこれより先に進めさせない.
		if( !mIsActEnd ) {
			return;
		}

		mIsEndTap = true;
	}

	/// <summary>
	/// 演出開始.
	/// </summary>
	public void ActStart() {
		// Guard keeps a direct call from starting a second ResultAct.
		if( mIsActStart ) {
			return;
		}
		mIsActStart = true;
		StartCoroutine( "ResultAct" );
	}

	// 演出終了おwチェック用.
	public bool IsEndTap() {
		return mIsEndTap;
	}

	// 表示有りラベルを無し.
	private void AllDisable() {
		// LblTitle stays visible; every other collected label and sprite is hidden until ResultAct
		// shows it.
		foreach( UILabel lbl in m_LabelList ) {
			if( lbl.name.Equals( "LblTitle" ) ) {
				continue;
			}
			lbl.gameObject.SetActive( false );
		}

		foreach( UISprite spr in m_SpriteList ) {
			spr.gameObject.SetActive( false );
		}
	}

	// 表示演出.
	private IEnumerator ResultAct() {
		// ステージ数.
		// スコア計算前の合計解説表示.
		SetLabelAnim( "LblTotal", 3 );
		// The integers go straight to the animator's "AnimState" parameter; NumberAct later drives
		// this total label.
		SetLabelAnim( "LblTotalScore", 1 );

		// Each pause is skipped once mIsActSkip is set, and Stopper also ends a pause early if the
		// flag is set during it.
		if( !mIsActSkip ) {
			// SE.
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
			yield return StartCoroutine( Stopper( 10 ) );
		}

		// ステージ解説からのスクリプト.
		for( int i = 0; i < STAGE_MAX; ++i ) {
			SetLabelAnim( "LblStage_" + i, 3 );
			SetLabelAnim( "LblStageScore_" + i, 1 );
			SetSpriteActive( "SprMissionStar_" + i, true );

			if( !mIsActSkip ) {
				// SE.
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
				yield return StartCoroutine( Stopper( 10 ) );
			}

			// Counts this stage's score into the total over at most 30 frames.
			yield return StartCoroutine( NumberAct(
						"LblStageScore_" + i,
						( ActType )i,
						30  ) );

			// 短絡.
			if( i + 1 >= STAGE_MAX ) {
				// No pause follows the fifth stage.
				break;
			}

			if( !mIsActSkip ) {
				yield return StartCoroutine( Stopper( 10 ) );
			}
		}

		// タイトルへ戻るスタート.
		if( !mIsActSkip ) {
			yield return StartCoroutine( Stopper( 15 ) );
		}

		// ランクインしていたら.
		if( mIsRankTop ) {
			// ランクインのスタンプ.
			m_RankTopStamp.enabled = true;
			m_RankTopStamp.gameObject.SetActive( true );

			if( !mIsActSkip ) {
				// SE.
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "JG_Fanfare" );
				yield return StartCoroutine( Stopper( 10 ) );
			}
		}

		// ボタン、土台の表示.
		m_ShareBase.SetActive( true );

		// 操作受付（タップ）.
		yield return StartCoroutine( Stopper( 15, false ) );

		// The wait just before this passes false for skip, so it always lasts 15 frames after the
		// share buttons appear, even on a skipped run, before a tap can set mIsEndTap.
		mIsActEnd = true;
	}

	// 待機用.
	private IEnumerator Stopper( int _time, bool skip = true ) {
		// Yields one frame per step; it returns early only when skip is allowed and mIsActSkip is
		// set, and a _time of 0 returns at once.
		for( int i = 0; i < _time; ++i ) {
			// スキップチェック.
			if( skip && mIsActSkip ) {
				break;
			}
			yield return 0;
		}
	}

	// 数表示用.
	private IEnumerator NumberAct(
			string lbname,
			ActType _type,
			int _time ) {
		// Always animates the total label.
		UILabel lb = GetLabel( "LblTotalScore" );
		Animator anim = lb.gameObject.GetComponent<Animator>();

		//合計分を足す.
		m_ActData[(int)ActType.Area]._max += m_ActData[(int)_type]._max;
		// 増加分計算.
		int addval = ( m_ActData[(int)_type]._max - m_ActData[(int)_type]._now ) / _time;

		lb.gameObject.SetActive( true );
		anim.enabled = true;
		anim.SetInteger( "AnimState", 2 );
		// From here the running total is counted, continuing from where earlier stages left it.
		_type = ActType.Area;
		for( int i = 0; i < _time; ++i ) {
			// スキップ.
			if( mIsActSkip ) {
				// On skip the label shows the total, which already includes this stage, and
				// returns without updating _now; later stages also take this path because the flag
				// stays set.
				lb.text = m_ActData[(int)_type]._max.ToString() + "点";
				anim.SetInteger( "AnimState", 1 );

				if( !SingletonMonoBehaviour<AudioManager>.Instance.isPlaySE( "SE_TotalScoreDisplay" ) ) {
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_TotalScoreDisplay" );
				}
				yield break;
			}
			yield return 0;

			// 数を増やす.
			m_ActData[(int)_type]._now += addval;
			lb.text = m_ActData[(int)_type]._now.ToString() + "点";
			anim.SetInteger( "AnimState", 2 );

			// MAXになったら終了.
			if( m_ActData[(int)_type]._now >= m_ActData[(int)_type]._max ) {
				// Stops early once the target is reached; otherwise the loop ends after _time
				// frames.
				break;
			}
			// SE.
			if( !SingletonMonoBehaviour<AudioManager>.Instance.isPlaySE( "SE_Roulette" ) ) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_Roulette" );
			}
		}
		// MAX値入力.
		m_ActData[(int)_type]._now = m_ActData[(int)_type]._max;
		lb.text = m_ActData[(int)_type]._max.ToString() + "点";
		anim.SetInteger( "AnimState", 1 );
 
		// SE.
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_TotalScoreDisplay" );
	}

	// ラベルを検索して配列に入れる.
	protected override void LabelInit() {
		// Fills only when the base class has already created m_LabelList.
		if( m_LabelList == null ) {
			return;
		}

		// アニメーション用ラベル群.
		m_LabelAnimList = new List<Animator>();

		// 対象を全取得する.
		UILabel[] l = gameObject.GetComponentsInChildren<UILabel>( true );
		for( int i = 0; i < l.Length; ++i ) {
			// 対象名がLblだった場合のみ.
			if( !l[i].name.StartsWith( "Lbl" ) ) {
				continue;
			}
			m_LabelList.Add( l[i] );

			// アニメーションですか?
			Animator a = l[i].gameObject.GetComponent<Animator>();
			if( a != null ) {
				m_LabelAnimList.Add( a );
			}
		}
	}

	// ラベルの表示設定.
	private void SetLabelActive( string lblname, bool vis ) {
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals( string.Empty ) ) {
			return;
		}

		foreach( UILabel lb in m_LabelList ) {
			// Only the first label with a matching name is changed.
			if( !lb.name.Equals( lblname ) ) {
				continue;
			}
			lb.gameObject.SetActive( vis );
			// 名前一致で処理を終える.
			return;
		}

		DebugCommon.Log( "SetLabelActive [ " + lblname + " ] was not found." );
	}

	// ラベルのアニメ設定.
	private void SetLabelAnim( string lblname, int state ) {
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals( string.Empty ) ) {
			return;
		}

		foreach( Animator a in m_LabelAnimList ) {
			// The Animator sits on the label's own object, so matching its name matches the
			// label's name.
			if( !a.name.Equals( lblname ) ) {
				continue;
			}
			// The object is activated because AllDisable hid it.
			a.gameObject.SetActive( true );
			a.enabled = true;
			// アニメーションセット.
			a.SetInteger( "AnimState", state );
			return;
		}

		DebugCommon.Log( "SetLabelAnim [ " + lblname + " ] was not found." );
	}

	// スプライトを検索して配列に入れる.
	private void SpriteInit() {
		// Builds the list only once.
		if( m_SpriteList != null ) {
			return;
		}
		m_SpriteList = new List<UISprite>();

		// 対象を全取得する.
		UISprite[] s = gameObject.GetComponentsInChildren<UISprite>( true );
		for( int i = 0; i < s.Length; ++i ) {
			// スタンプ確認.
			if( s[i].name.Equals( "Stamp" ) ) {
				// The stamp's Animator is on the sprite's parent; the stamp is kept out of the
				// list, so AllDisable does not touch it.
				m_RankTopStamp = s[i].transform.parent.gameObject.GetComponent<Animator>();
				continue;
			}
			// 対象名がSprだった場合のみ.
			if( !s[i].name.StartsWith( "Spr" ) ) {
				continue;
			}
			m_SpriteList.Add( s[i] );
		}
	}

	// スプライトのスプライトネーム設定.
	private void SetSpriteName( string objname, string sprname ) {
		if( m_SpriteList == null ) {
			return;
		}
		if( objname.Equals( string.Empty ) ) {
			return;
		}

		// Only the first sprite with a matching name gets the new sprite name.
		foreach( UISprite lb in m_SpriteList ) {
			if( !lb.name.Equals( objname ) ) {
				continue;
			}
			lb.spriteName = sprname;
			// 名前一致で処理を終える.
			return;
		}

		DebugCommon.Log( "SetSpriteName [ " + objname + " ] was not found." );
	}

	// スプライトの表示設定.
	private void SetSpriteActive( string objname, bool vis ) {
		if( m_SpriteList == null ) {
			return;
		}
		if( objname.Equals( string.Empty ) ) {
			return;
		}

		foreach( UISprite lb in m_SpriteList ) {
			if( !lb.name.Equals( objname ) ) {
				continue;
			}
			lb.gameObject.SetActive( vis );
			// 名前一致で処理を終える.
			return;
		}

		DebugCommon.Log( "SetSpriteActive [ " + objname + " ] was not found." );
	}
}
