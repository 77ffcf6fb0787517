/*
 * Handles Google Play Games sign-in and achievements, and does nothing whenever IsAuMarket returns
 * true. Start activates the platform, then signs in again if the saved flag shows an earlier
 * successful sign-in. Sign-in and sign-out keep that flag in AppSave. The progress helpers compare
 * a value with their threshold array and report each achievement whose threshold is met. Array
 * index i maps to the enum value at the start of the matching group plus i.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;



public class GPGSManager : SingletonMonoBehaviour<GPGSManager>
{

	/// <summary>
	/// Each group must stay contiguous and in the same order as its threshold array and as
	/// m_AchivementID.
	/// </summary>
	public enum AchivementID {
		AREA_001,		//「1-1」到達
		AREA_006,		//「2-1」到達
		AREA_011,		//「3-1」到達
		AREA_016,		//「4-1」到達
		AREA_021,		//「5-1」到達
		AREA_026,		//「6-1」到達
		SCORE_000,		//スコア10000
		SCORE_001,		//スコア20000
		SCORE_002,	    //スコア30000
		SCORE_003,	    //スコア40000
		LINE_000,		//一回で1000m走る
		LINE_001,		//一回で2000m走る
		LINE_002,		//一回で4000m走る
		LINE_003,		//一回で10000m走る
		STEP_000,		//一回で5000F走る
		STEP_001,		//一回で10000F走る
		STEP_002,		//一回で20000F走る
		STEP_003,		//一回で30000F走る
		MAX,
	};

	/// <summary>
	/// Indexed by AchivementID value, so entry n is the platform id for enum value n; MAX equals
	/// the array length.
	/// </summary>
	private string[] m_AchivementID = {
		"YOUR_ACHIEVEMENT_ID_01",     // 1. 難攻不落の城壁
		"YOUR_ACHIEVEMENT_ID_02",     // 2. 灼熱の大地
		"YOUR_ACHIEVEMENT_ID_03",     // 3. 噂の学生街
		"YOUR_ACHIEVEMENT_ID_04",     // 4. 超賑やかなオフィス街
		"YOUR_ACHIEVEMENT_ID_05",     // 5. 東洋最大・・・？臨海シティ
		"YOUR_ACHIEVEMENT_ID_06",     // 6. 道化師よりもチャラい・・・！
		"YOUR_ACHIEVEMENT_ID_07",     // 7. 初段パズラー
		"YOUR_ACHIEVEMENT_ID_08",     // 8. 三段パズラー
		"YOUR_ACHIEVEMENT_ID_09",     // 9. 五段パズラー
		"YOUR_ACHIEVEMENT_ID_10",     // 10.八段パズラー
		"YOUR_ACHIEVEMENT_ID_11",     // 11.一本の重み
		"YOUR_ACHIEVEMENT_ID_12",     // 12.線路三段重ね
		"YOUR_ACHIEVEMENT_ID_13",     // 13.新幹線を追い越しても疲れない程度の踏破力
		"YOUR_ACHIEVEMENT_ID_14",     // 14.ジェット機も越せる最終兵器くんくんすいすい
		"YOUR_ACHIEVEMENT_ID_15",     // 15.ちょっとここで休憩
		"YOUR_ACHIEVEMENT_ID_16",     // 16.ちょっとお茶休憩
		"YOUR_ACHIEVEMENT_ID_17",     // 17.ちょっと富士山調査休憩
		"YOUR_ACHIEVEMENT_ID_18",     // 18.緊急事態、宇宙にまで飛び出すとはどういう事なの
	};

	//「1-1」到達,「2-1」到達,「3-1」到達,「4-1」到達,「5-1」到達,「6-1」到達
	private int[] m_AchieveArea = {
		2,
		6,
		11,
		16,
		21,
		26,
	};

	//スコア10000,スコア20000,スコア30000,スコア40000
	private int[] m_AchieveScore = {
		10000,
		20000,
		30000,
		40000,
	};
	//一回で1000m走る,一回で2000m走る,一回で4000m走る,一回で10000m走る
	private int[] m_AchieveLine = {
		1000,
		2000,
		4000,
		10000,
	};
	//一回で5000F走る,一回で10000F走る,一回で20000F走る,一回で30000F走る
	private int[] m_AchieveStep = {
		5000,
		10000,
		20000,
		30000,
	};


	void Awake() {
		//重複インスタンス排除処理
		if( this != SingletonMonoBehaviour<GPGSManager>.Instance ) {
			Destroy( this );
			return;
		}

		//シーン遷移しても破棄しない
		DontDestroyOnLoad( gameObject );
	}

	void Start() {
		Activate();
		// Signs in again only if an earlier successful sign-in saved the flag.
		if( AppSave.Doc.GetGooglePlusLogin() == true ) {
			SignIn();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}



	private static bool IsAuMarket() {

		return AppData.Doc.IsAuMarket();

	}

	public static void Activate()
	{
		if( IsAuMarket() == true ) return;
	
		PlayGamesPlatform.Activate();
	}

	public static bool IsGPGSUse() {

		if ( IsAuMarket() == true ) {
			return false;
		}

		return true;
	}

	public void SignIn() {

		if( IsAuMarket() == true ) return;

		// Skipped when already signed in; the callback runs later and saves the flag only on
		// success.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				string sss;
				if (success) {
					sss = "Welcome " + Social.localUser.userName;
					//	ユーザー情報にGoogle+でログインしているフラグを立てておく
					AppSave.Doc.SetGooglePlusLogin ( true );
					AppSave.Doc.Save();
				} else {
					sss = "Authentication failed.";
				}
				DebugCommon.Log(sss);
			});
		}
	}

	public void Signout() {
		if( IsAuMarket() == true ) return;
		// The cast relies on Activate having made Play Games the active social platform.
		if (Social.localUser.authenticated ) {
			((PlayGamesPlatform)Social.Active).SignOut();
			//	ユーザー情報に記録しているフラグを落としておく
			AppSave.Doc.SetGooglePlusLogin ( false );
			AppSave.Doc.Save();
		}
	}

	public bool IsSignIn() {
		if( IsAuMarket() == true ) return false;
		return Social.localUser.authenticated;
	}


	//通信をバックグラウンドで行う

	public void SetAchievement(AchivementID id,float progress=100.0f) {
		
		// Guards the array index; passing MAX returns here.
		if( (int)id >= m_AchivementID.Length ) return;

		if( IsAuMarket() == true ) return;

		
		// The default progress of 100 unlocks the achievement; the lambda captures id, and the
		// result is only logged.
		Social.ReportProgress(m_AchivementID[(int)id], progress, (bool success) => {
			var message = "";
			if (success) {
				message = "Success:"+m_AchivementID[(int)id];
			} else {
				message = "Failed:"+m_AchivementID[(int)id];
			}
			DebugCommon.Log(message);
		});
	}

	public void ShowAchievement() {

		if( IsAuMarket() == true ) return;

		Social.ShowAchievementsUI();
	}
	
	
	

	/// <summary>
	/// Set all achieved Area until current.
	/// </summary>
	/// <param name="maxArea">Current reach max area id.</param>
	public void SetAchievementMaxArea(int maxArea) {
		for(int i=0;i<m_AchieveArea.Length;i++) {
			// Example: maxArea 12 meets thresholds 2, 6 and 11, so AREA_001, AREA_006 and AREA_011
			// are reported, each at 100.
			if ( maxArea >= m_AchieveArea[i] ) {
				int aid = (int)AchivementID.AREA_001 + i;
				SetAchievement ( (AchivementID)aid );
			}
		}
	}

	public void SetAchievementScore(int score) {
		for(int i=0;i<m_AchieveScore.Length;i++) {
			// Example: score 25000 reports SCORE_000 and SCORE_001; thresholds already met are
			// reported again on every call.
			if ( score >= m_AchieveScore[i] ) {
				int aid = (int)AchivementID.SCORE_000 + i;
				SetAchievement ( (AchivementID)aid );
			}
		}
	}

	public void SetAchievementLine(int line) {
		for(int i=0;i<m_AchieveLine.Length;i++) {
			if ( line >= m_AchieveLine[i] ) {
				int aid = (int)AchivementID.LINE_000 + i;
				SetAchievement ( (AchivementID)aid );
			}
		}
	}

	public void SetAchievementStep(int step) {
		for(int i=0;i<m_AchieveStep.Length;i++) {
			if ( step >= m_AchieveStep[i] ) {
				int aid = (int)AchivementID.STEP_000 + i;
				SetAchievement ( (AchivementID)aid );
			}
		}
	}
}
