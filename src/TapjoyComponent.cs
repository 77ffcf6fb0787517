/*
 * Plays one rewarded video ad per request and exposes IsPlay and IsComp for callers to poll. The
 * ad comes from VideoKind.TAPJOY through TapjoyManager or VideoKind.FIVE through FiveManager.
 * StartPlay starts MoviePlay, which may first stop a running replay recording. It then picks the
 * source from the configured preference and current availability, and runs that source's
 * coroutine. Each source coroutine waits frame by frame on its manager's status, sending a push
 * event before playback and a success event after it. On completion it clears m_IsPlay and sets
 * m_IsComp. Any failure goes through PostError, which shows a system popup and clears both flags
 * only after the popup closes.
 */
using UnityEngine;
using System.Collections;

// Tapjoy広告制御
[System.Serializable]
public class TapjoyComponent : MonoBehaviour {
	public enum VideoKind {
		TAPJOY,
		FIVE,
		//
		NUM
	};

	/// <summary>
	/// m_VideoPrimary is the preferred source, read from app data in Awake. m_VideoKind is the
	/// source actually chosen for the current or last play.
	/// </summary>
	[SerializeField] VideoKind m_VideoPrimary;
	[SerializeField] VideoKind m_VideoKind;

	[SerializeField] bool	m_IsPlay;
	[SerializeField] bool	m_IsComp;

	/// @brief PlacementNo
	[SerializeField] TapjoyManager.Placement	m_placementNo;	// チケット回復

	/// @brief エラー
	enum LocalError {
		NONE = 0 ,								// なし
		NO_DIRECT_PLAY ,
		TIMEOUT_CONTENT_READY ,
		TIMEOUT_VIDEO_NONE ,
		VIDEO_ERROR ,
		VIDEO_BRAKE ,
	};
	[SerializeField] LocalError m_LocalError;

	public VideoKind GetVideoKind()
	{
		return m_VideoKind;
	}

	void Awake()
	{
		m_IsPlay			= false;
		m_IsComp			= false;

		m_LocalError		= LocalError.NONE;

		// The stored number is cast straight to VideoKind. MoviePlaySelect treats every value
		// other than TAPJOY as a FIVE preference.
		m_VideoPrimary		= (VideoKind)AppData.Doc.GetAdMovie();
		//
		m_VideoKind			= VideoKind.TAPJOY;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// @brief プレイスメント切り替え
	public void SetupForHomeTicket()
	{
		m_placementNo = TapjoyManager.Placement.GAME_HOME_TICKET;
	}
	// @brief プレイスメント切り替え
	public void SetupForGameRetry()
	{
		m_placementNo = TapjoyManager.Placement.GAME_FAILED_RETRY;
	}

	/// @brief 一部再生可能かどうか
	public bool IsEnablePlay()
	{
		// True when either source has a video ready, even if the preferred source has none.
		bool result = false;

		//◾️Tapjoy
		if (SingletonMonoBehaviour<TapjoyManager>.Instance.IsDirectPlay(m_placementNo))
		{
			result = true;
			DebugCommon.Log("DirectPlay:" + "OK");
		}

		//◾️interstitial
		if (SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded())
		{
			result = true;
			DebugCommon.Log("InterstitialLoaded:" + "OK");
		}

		return result;
	}

	/// @brief 動画再生
	public void StartPlay()
	{
		// Repeated calls do nothing until the current play completes or PostError clears the flag.
		if (m_IsPlay) {
			// 再生開始済み
			return;
		}
		StartCoroutine( MoviePlay() );
	}

	/// @brief 動画再生中かどうか
	public bool IsPlay()
	{
		return m_IsPlay;
	}

	/// @brief 動画再生完了
	public bool IsComp()
	{
		return m_IsComp;
	}

	/// @brief 動画を再生
	IEnumerator MoviePlay()
	{
		// 二重に再生は禁止
		if (m_IsPlay) {
			yield break;
		}
		// Set before the first yield, so a second StartPlay in the same frame is refused.
		m_IsPlay		= true;
		m_IsComp		= false;

		//継続モード動画が流れた場合、リプレイファイル自動投稿しないための対応（エラー以外に影響なし）
		yield return StartCoroutine( LobiRecStop() );

		//ビデオの再生サービス決定
		MoviePlaySelect();

		// Any kind other than TAPJOY runs the FIVE path.
		if (m_VideoKind == VideoKind.TAPJOY)
		{
			yield return StartCoroutine( MoviePlayTapjoy() );
		}
		else
		{
			yield return StartCoroutine( MoviePlayFive() );
		}
	}

	// 動画の再生サービス決定
	void MoviePlaySelect()
	{
		// The preference is kept unless only the other source is ready. Example: with preference
		// TAPJOY, Tapjoy not ready and FIVE loaded, the choice is FIVE. With neither ready it
		// stays TAPJOY, and playback then fails with NO_DIRECT_PLAY.
		bool flgDirectPlay = false;		//Tapjoyのあり
		bool flgInterstitial = false;	//Fiveのあり

		//デフォルト設定
		m_VideoKind = m_VideoPrimary;
		
		//◾️Tapjoy判定
		if (SingletonMonoBehaviour<TapjoyManager>.Instance.IsDirectPlay(m_placementNo))
		{
			flgDirectPlay = true;
		}

		//◾️Five判定
		if (SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded())
		{
			flgInterstitial = true;
		}

		//◾️設定の変更

		//Tapjoyを推奨
		if (m_VideoPrimary == VideoKind.TAPJOY)
		{
			//Tapjoyが無い場合
			if (!flgDirectPlay && flgInterstitial)
			{
				m_VideoKind = VideoKind.FIVE;
			}
		}
		//Fiveを推奨
		else
		{
			//Fiveが無い場合
			if (flgDirectPlay && !flgInterstitial)
			{
				m_VideoKind = VideoKind.TAPJOY;
			}
		}

		DebugCommon.Log("MovieSelect:" + m_VideoKind);
	}


	// Tapjoyビデオ再生
	IEnumerator MoviePlayTapjoy()
	{
		m_VideoKind = VideoKind.TAPJOY;
		//
		//============================================================
		//DirectPlay準備
		//============================================================
		//DirectPlayがあるかどうか
		if (!SingletonMonoBehaviour<TapjoyManager>.Instance.IsDirectPlay(m_placementNo))
		{		// ビデオ広告が存在しない
			yield return StartCoroutine( PostError(LocalError.NO_DIRECT_PLAY) );
			yield break;
		}

		//============================================================
		//DirectPlay待ち
		//============================================================
		float timeOut = 0;
		// Polls once per frame, adding Time.deltaTime, so TIMEOUT_CONTENT_READY is posted after
		// about ten seconds of game time.
		while (!SingletonMonoBehaviour<TapjoyManager>.Instance.IsContentReady(m_placementNo))
		{
			if (timeOut >= 10.0f)
			{	//エラー（対象コンテンツの再生成功時間待ち）
				yield return StartCoroutine( PostError(LocalError.TIMEOUT_CONTENT_READY) );
				yield break;
			}
			timeOut += Time.deltaTime;
			yield return 0;
		}

		//============================================================
		//DirectPlayビデオ再生
		//============================================================
		DebugCommon.Log("SetDirectPlay:" + m_placementNo);

		// 送信イベントを追加（デイリーミッション）
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.AD_MOVIE_PUSH, TapjoyManager.EventParam.AD_TAPJOY);

		//■Tapjoyビデオ再生開始
		SingletonMonoBehaviour<TapjoyManager>.Instance.SetDirectPlay(m_placementNo);

		//============================================================
		//DirectPlay終了待ち
		//============================================================
		yield return 0;

		// This ten-second limit runs only while the status is VIDEO_NONE, and VIDEO_START resets
		// it. Other statuses wait with no limit until COMPLETE or ERROR.
		timeOut = 0;

		while (true)
		{
			TapjoyManager.PlacementStatus status = SingletonMonoBehaviour<TapjoyManager>.Instance.GetVideoStatus();

			//未再生
			if (status == TapjoyManager.PlacementStatus.VIDEO_NONE)
			{
				if (timeOut >= 10.0f)
				{	//エラー（コンテンツ再生開始時間待ち）
				yield return StartCoroutine( PostError(LocalError.TIMEOUT_VIDEO_NONE) );
					yield break;
				}
				timeOut += Time.deltaTime;
			}

			//開始
			if (status == TapjoyManager.PlacementStatus.VIDEO_START)
			{
				timeOut = 0;
			}

			//エラー
			if (status == TapjoyManager.PlacementStatus.VIDEO_ERROR)
			{
				yield return StartCoroutine( PostError(LocalError.VIDEO_ERROR) );
				yield break;
			}

			//完了
			if (status == TapjoyManager.PlacementStatus.VIDEO_COMPLETE )
			{
				DebugCommon.LogWarning("MoviePlay::Tapjoy GetVideoStatus == VIDEO_COMPLETE.");
				break;
			}
			yield return 0;
		}

		// 送信イベントを追加（デイリーミッション）
		m_IsPlay = false;
		// Success is reported only after the status reaches VIDEO_COMPLETE.
		m_IsComp = true;
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.AD_MOVIE_SUCCESS, TapjoyManager.EventParam.AD_TAPJOY );
	}

	// Fiveビデオ再生
	IEnumerator MoviePlayFive()
	{
		m_VideoKind = VideoKind.FIVE;

		//============================================================
		//interstitial準備
		//============================================================
		//interstitialがあるかどうか
		if (!SingletonMonoBehaviour<FiveManager>.Instance.InterstitialLoaded())
		{		// ビデオ広告が存在しない
			yield return StartCoroutine( PostError(LocalError.NO_DIRECT_PLAY) );
			yield break;
		}

		//============================================================
		//interstitialビデオ再生
		//============================================================
		DebugCommon.Log("MoviePlayFive:");

		// 送信イベントを追加（デイリーミッション）
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.AD_MOVIE_PUSH, TapjoyManager.EventParam.AD_FIVE);

		//■Five動画再生開始
		SingletonMonoBehaviour<FiveManager>.Instance.InterstitialShow();

		//============================================================
		//interstitial終了待ち
		//============================================================
		yield return 0;

		// There is no timeout here: the loop waits for VIDEO_ERROR or VIDEO_CLOSE. A close counts
		// as success only when FiveManager reports the video complete; otherwise VIDEO_BRAKE is
		// posted.
		while (true)
		{
			FiveManager.VideoStatus status = SingletonMonoBehaviour<FiveManager>.Instance.GetVideoStatus();

			//開始
			if (status == FiveManager.VideoStatus.VIDEO_START)
			{
			}

			//エラー
			if (status == FiveManager.VideoStatus.VIDEO_ERROR)
			{
				yield return StartCoroutine( PostError(LocalError.VIDEO_ERROR) );
				yield break;
			}

			//■Five動画再生終了対応
			//完了
			if (status == FiveManager.VideoStatus.VIDEO_CLOSE )
			{
				DebugCommon.Log("MoviePlay::Five GetVideoStatus == VIDEO_CLOSE.");
				if( !SingletonMonoBehaviour< FiveManager >.Instance.IsComplete() )
				{
					yield return StartCoroutine( PostError(LocalError.VIDEO_BRAKE) );
					yield break;
				}
				break;
			}
			yield return 0;
		}

		// 送信イベントを追加（デイリーミッション）
		m_IsPlay = false;
		m_IsComp = true;
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.AD_MOVIE_SUCCESS, TapjoyManager.EventParam.AD_FIVE );

	}

	/// @brief 動画再生エラー表示
	IEnumerator PostError(LocalError localError)
	{
		//エラー文章をサーバーから
		TextUtility.ID _TextID = TextUtility.ID.APP_DATA_ERROR;

		// Maps each error to a text id. NONE leaves at once, without a popup and without clearing
		// the flags.
		switch (localError) {
		case LocalError.NONE:
			yield break;
		case LocalError.NO_DIRECT_PLAY:
			_TextID = TextUtility.ID.TAPJOY_NO_DIRECT_PLAY;
			break;
		case LocalError.TIMEOUT_CONTENT_READY:
			_TextID = TextUtility.ID.TAPJOY_TIMEOUT_CONTENT_READY;
			break;
		case LocalError.TIMEOUT_VIDEO_NONE:
			_TextID = TextUtility.ID.TAPJOY_TIMEOUT_VIDEO_NONE;
			break;
		case LocalError.VIDEO_ERROR:
			_TextID = TextUtility.ID.TAPJOY_VIDEO_ERROR;
			break;
		case LocalError.VIDEO_BRAKE:
			_TextID = TextUtility.ID.TAPJOY_VIDEO_BRAKE;
			break;
		}

		DebugCommon.LogError("TapjoyComponent error:"+localError);

		SingletonMonoBehaviour<SysPopManager>.Instance.Show(_TextID, "");

		//システムポップ表示
		while (SingletonMonoBehaviour < SysPopManager >.Instance.IsShow ()) {
			yield return 0;
		}

		// Cleared only after the popup closes, so IsPlay stays true while the message is on
		// screen.
		m_IsPlay	= false;
		m_IsComp	= false;
		yield break;
	}

	/// @brief リプレイ投稿停止
	IEnumerator LobiRecStop()
	{
		//ハートチケット回復シーン以外は対象外
		if (m_placementNo != TapjoyManager.Placement.GAME_FAILED_RETRY) {
			// Only the retry placement stops recording, and only when recording was started and
			// not already stopped.
			yield break;
		}

		GameMainData gmData = SingletonMonoBehaviour< GameMainData >.Instance;
		
		if (! gmData.RokugaStart	){
			//録画開始してなければ何もしない
			yield break;
		}

		if (gmData.RokugaStop	){
			//既に停止処理が入っている場合は何もしない
			yield break;
		}
		//============================================================
		//録画停止
		//============================================================
		SingletonMonoBehaviour< Nowloading >.Instance.ShowNowLoading( true );
		// The loading overlay covers the wait. RokugaStop is set so a later call skips this block.
		DebugCommon.LogWarning( "LobiRecWrap.StopRecording" );
		gmData.m_LobiRecWrap.StopRecoding();
		gmData.RokugaStop = true;	//録画の停止を行っている

		//============================================================
		//録画保存待ち(1秒後に保存完了通知が来るはずなのでそれで良い）
		//============================================================
		yield return 0;

		//録画保存待ち
		float timeWait = 0;
		// Success needs a saved movie and more than one second of waiting. After three seconds the
		// loop gives up; either way the overlay is hidden and RokugaStart cleared.
		while( true )
		{
			if( timeWait >= 3.0f ){
				//タイムオーバー
				DebugCommon.LogError( "LobiRecWrap.HasSaveMovie TimeOut" );
				break;
			}
			if( gmData.m_LobiRecWrap.HasSaveMovie() && timeWait > 1.0f ){
				//成功
				DebugCommon.LogError( "LobiRecWrap.HasSaveMovie Ok." );
				break;
			}

			timeWait += Time.deltaTime;
			yield return 0;
		}

		SingletonMonoBehaviour< Nowloading >.Instance.ShowNowLoading( false );

		gmData.RokugaStart	= false;	//録画の停止
		yield break;
	}
}
