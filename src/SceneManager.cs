/*
 * Runs scene changes for the whole app from a singleton that survives scene loads.
 * NextSceneFadeOut starts a fade-out and puts the manager in STEP_FADEOUT. Update then polls
 * FadeManager and calls NextScene once fading stops. The load coroutine shows the loading screen
 * and tips, runs a one-shot pre-load delegate, loads the scene, frees memory and starts that
 * scene's BGM. m_isSceneChange stays true from the request until the load coroutine finishes,
 * while m_PrevScene and m_NowScene track the scene names.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class SceneManager : SingletonMonoBehaviour<SceneManager> {

	public delegate void SceneDelegate();
	public SceneDelegate m_BeforeSceneFunc = null;
	public string m_PrevScene = null;
	public string m_NextScene = null;
	public string m_NowScene = null;
	[SerializeField]
	private bool m_isSceneChange = false;
	private AsyncOperation m_async;

	private enum STEP_SCMGR {
		STEP_WAIT,
		STEP_FADEOUT,
	}
	private STEP_SCMGR m_step;

	public bool IsSceneChange() {
		return m_isSceneChange;
	}

	public readonly int m_DefFrameRate = 30;
	public readonly int m_LoadFrameRate = 60;

	void Awake () {
		//重複インスタンス排除処理
		if( this != SingletonMonoBehaviour<SceneManager>.Instance ) {
			Destroy( this );
			return;
		}

		//シーン遷移しても破棄しない
		DontDestroyOnLoad( gameObject );


		// The starting scene is recorded as Boot, so after the first transition the previous scene
		// reads Boot.
		m_PrevScene		= null;
		m_NextScene		= null;
		m_NowScene		= "Boot";
		m_isSceneChange = false;

	}

	void Update() {

		switch( m_step ) {
		case STEP_SCMGR.STEP_WAIT:
			break;
		case STEP_SCMGR.STEP_FADEOUT:
			// Waits while the fade runs; resetting the step to STEP_WAIT makes the load start only
			// once.
			if( SingletonMonoBehaviour<FadeManager>.Instance.IsFading() == true ) {
			} else {
				NextScene ( m_NextScene );
				m_step = STEP_SCMGR.STEP_WAIT;
			}
			return;
		}
	}

	public void NextSceneFadeOutWhite( string _nextScene, float _fadeTime = 0.3f) {
		SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_White();
		SingletonMonoBehaviour<FadeManager>.Instance.Fadeout( _fadeTime );
		NextSceneFade( _nextScene, _fadeTime );

	}
	public void NextSceneFadeOut( string _nextScene, float _fadeTime = 0.3f ) {
		SingletonMonoBehaviour<FadeManager>.Instance.Fadeout( _fadeTime );
		NextSceneFade( _nextScene, _fadeTime );

	}


	private void NextSceneFade( string _nextScene, float _fadeTime ) {

		m_NextScene = _nextScene;

		//BGMの状態によってフェードアウト
		if(SingletonMonoBehaviour<AudioManager>.Instance != null){
			// BGM fades only when the next scene's track differs from the one playing; GameTitle
			// to GameHome both map to BGM_Main_in, so the music carries on.
			if(!SingletonMonoBehaviour<AudioManager>.Instance.IsPlayBGMEqual(GetBgmScene(m_NextScene))){
				SingletonMonoBehaviour<AudioManager>.Instance.FadeBGM( _fadeTime );
			}
		}

		//バナー広告を非表示に
		if(m_NowScene == "GameHome") {
			NendBannerManager.Instance.Hide();
		}

		m_step = STEP_SCMGR.STEP_FADEOUT;
		m_isSceneChange = true;
	}



	public string GetScenePrev() {
		return m_PrevScene;
	}
	public void NextScene( string _nextScene ) {
		
		m_NextScene = _nextScene;
		m_isSceneChange = true;
		StartCoroutine( INextScene( _nextScene ) );
		
	}
	
	IEnumerator INextScene( string _nextScene ) {
                
		DebugCommon.Log("SceneLoad Before : ");
		DebugCommon.MemoryInfo();
		

		DebugCommon.Log("ShowNowLoading True");

		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(true);
		//Tips有効ならし、シーン遷移時は有効に
		bool bTips = true;

		// Tips are skipped when leaving or entering Maintenance.
		if( m_NowScene == "Maintenance" ) {
			bTips = false;
		}
		if( m_NextScene == "Maintenance" ) {
			bTips = false;
		}

		if( bTips == true && SingletonMonoBehaviour<TipsManager>.Instance != null ) {
			
			if(IsEventArea(m_NextScene)){
				SingletonMonoBehaviour<TipsManager>.Instance.SetTipsMesType(TipsMessageSel.TYPE.EVENT);
			}else{
				SingletonMonoBehaviour<TipsManager>.Instance.SetTipsMesType(TipsMessageSel.TYPE.NORMAL);
			}
			SingletonMonoBehaviour<TipsManager>.Instance.SetActive( true );
			SingletonMonoBehaviour<TipsManager>.Instance.SetTipsMes();
		}

		// The delegate runs once per transition and is then cleared, so it must be set again for
		// the next one.
		if( m_BeforeSceneFunc != null ) {
			m_BeforeSceneFunc();
			m_BeforeSceneFunc = null;
		}
		
		//ここからシーンジェネーションする時の前処理を書けばいいのかもしれない
		m_PrevScene = m_NowScene;
                
		//メニュー情報は不必要になるので削除しておく
		SingletonMonoBehaviour<MenuManager>.Instance.Clear();
                
		// With a Pro licence the scene loads asynchronously and its progress is logged each frame;
		// otherwise LoadLevel is used and the coroutine waits one frame.
		if( Application.HasProLicense() == true ) {
			m_async = Application.LoadLevelAsync( _nextScene );

			while ( !m_async.isDone ) {
                DebugCommon.Log(m_async.progress * 100+"%");
				yield return new WaitForSeconds(0.0f);
			}
		} else {
			Application.LoadLevel( _nextScene );
			yield return 0;
		}

		//ここからシーンジェネーションした時の後処理を書けばいいのかもしれない
		//遷移後はコルーチンが呼び出せなくなるのでインスタンス使って無理矢理呼び出すとダミのバグが出るので回避
		m_NowScene = _nextScene;

        //メモリの解放
        ReleaseMemory();

		//各シーンにもBGMを仕掛ける

		SetBgm( GetBgmScene(m_NowScene) );

		//	タイトル・メニュー以外のシーンは
		//	表示タイミングをシーンの方で仕掛けているのでここでは非表示する。
		if( SingletonMonoBehaviour<TipsManager>.Instance != null && m_NowScene != "GameMain" ) {
			// Only GameMain keeps the tips shown after loading.
			SingletonMonoBehaviour<TipsManager>.Instance.SetActive ( false );
		}

		DebugCommon.Log("SceneLoad After : ");
		DebugCommon.MemoryInfo();
		// Cleared before the final yield, so IsSceneChange reads false from this point on.
		m_isSceneChange = false;
		if( Application.HasProLicense() == true ) {
			yield return m_async;
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// シーンに移動する前に行うデリゲート
	/// </summary>
	/// <param name="_scnenDelegate">デリゲート</param>
	public void SetBeforeSceneDelegate( SceneDelegate _scnenDelegate ) {
		m_BeforeSceneFunc = _scnenDelegate;
	}
	
	/// <summary>
	/// 各シーンの初期に呼び出すならコレ
	/// </summary>
	private void SetComm(string _nextScene){
	}
	
	
	/// <summary>
	/// 遷移先のシーンからBGM名を取得する
	/// </summary>
	/// <param name="_scene">シーン名</param>
	private string GetBgmScene(string _scene){
		// Only the four menu-side scenes map to BGM_Main_in; every other scene, GameMain included,
		// gets an empty name, and SetBgm then plays nothing.
		switch(_scene){
		case "GameTitle":
			return "BGM_Main_in";
		case "GameHome":
			return "BGM_Main_in";
		case "ItemPowerUp":
			return "BGM_Main_in";
        case "Prologue":
            return "BGM_Main_in";
		case "GameMain":
			return string.Empty;
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// BGMを仕掛ける関数作る
	/// </summary>
	/// <param name="_bgmName">BGMの名前</param>
	private void SetBgm(string _bgmName){
		if ( SingletonMonoBehaviour<AudioManager>.Instance == null ) {
			return;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.ResetBGMPitch ();

		DebugCommon.Log("SetBGM: " + _bgmName);

		switch (_bgmName) {
		case "BGM_Main_in":
			// Plays the intro track followed by the loop track.
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGMLoop ( "BGM_Main_in", "BGM_Main_lp" );
			break;
		case "BGM_Game1":
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM ( "BGM_Game1", true );
			break;
		case "BGM_Game2":
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM ( "BGM_Game2", true );
			break;
		default:
			break;
		}
	}

    public void ReleaseMemory()
    {
        // The second collection reclaims objects whose finalizers have just run; unused assets are
        // unloaded after that.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public void ReleaseMemoryGC()
    {
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }

    public void CheckMemory()
    {
        if (DebugCommon.IsEnable())
        {
            uint mono_used = UnityEngine.Profiler.GetMonoUsedSize();
            uint mono_total = UnityEngine.Profiler.GetMonoHeapSize();
            uint total_used = UnityEngine.Profiler.GetTotalAllocatedMemory();
            uint total_total = UnityEngine.Profiler.GetTotalReservedMemory();
            // GetTotalMemory(true) forces a collection before measuring.
            DebugCommon.LogWarning("SYSTEM GC Memory Total :" + System.GC.GetTotalMemory(true));
            DebugCommon.LogWarning("Mono Memory :" + mono_used + " / " + mono_total);
            DebugCommon.LogWarning("Total Memory :" + total_used + " / " + total_total);
        }
    }

	private bool IsEventArea(string nextScene){
		if(nextScene == "GameMain"){
			int areaID = SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID;
			// Example: area 12 becomes area_0012.
			string strArea = string.Format( "area_{0:0000}", areaID );


			TsvTblStageList tbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>( false );
			if( tbl == null ) {
				return false;
			}
			TsvRecStageList[] rec = tbl.FindArea( strArea );

            // Uses the first record for the area: GetSym2Int(EventID, EV_, 0) equal to 1 means not
            // an event area, and any other result means an event area.
            if (StringConvert.GetSym2Int(rec[0].EventID, "EV_", 0).Equals(1)){
				return false;
			}else{
				return true;
			}
		}
		return false;
	}
}
