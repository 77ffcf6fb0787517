/*
 * Holds the player's settings, tutorial progress, challenge flags and user id in one lazily
 * created shared instance reached through Doc, and copies them to and from PlayerPrefs. Doc only
 * constructs the object, so fields keep their initializer values until Load is called. Save writes
 * every field back and flushes, while SetTotalChallenge persists its own key at once. Load
 * restores most values only when a non-empty user id is stored, so without one the defaults stay,
 * except for the Google+ login flag. Tutorial and challenge progress are packed as bits in uint
 * words, and Uint2BitString renders those words for the debug log.
 */
using UnityEngine;

// ゲームデータ
public class AppSave
{
	public enum GameState {
		NOGAME = 0,        //ゲームしてない
		GAMESTART,      		//ゲームスタート待ち
		GAMESHOP,						//ゲームスタート前のショップ画面
		GAME,           		//ゲーム中
		GAMERESULT,  		  //結果画面
		GAMECONTINUE,   	//コンティニュー画面
	};
	
	/// <summary>
	/// Shared instance behind Doc, assigned only by Setup and only while still null.
	/// </summary>
	private static AppSave				gDoc;
	
	/// <summary>
	/// Null or empty means no user; IsUserIdValid and Load both test for either case.
	/// </summary>
	private string m_userid=string.Empty;					//ユーザーid
	private bool m_SettingBgm=true;				//音楽
	private bool m_SettingSe=true;				//効果音
	private bool m_SettingMike=false;				//マイク
	private bool m_SettingMove=true;				//演出アニメ
	private bool m_SettingRokuga=false;				//録画
	private bool m_SettingDoga=true;				//投稿動画
	private bool m_SettingResume = true;		//中断機能ON/OFF
	private bool m_PolicyAccept = false;		//プライバシーポリシー・利用規約に同意したか
	
	/// <summary>
	/// Two 32-bit words cover tutorial numbers 0 to 63; number n lives in word n/32 at bit n%32.
	/// </summary>
	private uint[]	m_TutorialFlags = new uint[2];	//チュートリアルフラグ
	private bool	m_OnePointTutorial=false;		//ワンポイント全画像表示
	private bool	m_OnsenTutorial=false;		//温泉チュートリアルしたか
	private bool	m_ItemPowerUpTutorial=false;		//アイテム強化チュートリアルしたか
	
	private bool	m_GooglePlusLogin = false;	//Google+ログイン済みか
	
	private bool	m_SaleInfo = false;			//セール情報を表示したか
	
	private string	m_LastOpenArea = string.Empty;	//最後に開いたエリアID
	
	/// <summary>
	/// A single word holds every challenge bit and is saved under one PlayerPrefs key.
	/// </summary>
	private uint[]	m_TotalChallenge = new uint[1];	//累計チャレンジフラグ

	/// <summary>
	/// Each value is a bit index into m_TotalChallenge; a value of 32 or more would index past its
	/// single word.
	/// </summary>
	public enum ChallengeType
	{
		NICKNAME = 0,
		FACEBOOK_LINK = 1,
		TWITTER = 2,
		LINE = 3,
		LOBIREC = 4,
	}

	//コンストラクタ
	public AppSave()
	{
	}
	
	//インスタンスの取得
	public static AppSave Doc
	{
		// Creates the instance on first access but does not load it, so Load must run before saved
		// values can be read here.
		get
		{
			if( gDoc == null )
			{
				Setup();
			}
			return gDoc;
		}
	}
	
	public bool IsPolicyAccept()
	{
		return m_PolicyAccept;
	}
	
	public void SetPolicyAccept()
	{
		m_PolicyAccept = true;
	}
	
	//
	//	音楽設定
	//
	public bool GetSettingBgm()
	{
		return m_SettingBgm;
	}
	public bool GetSettingSe()
	{
		return m_SettingSe;
	}
	public bool GetSettingMike()
	{
		return m_SettingMike;
	}
	public bool GetSettingMove()
	{
		return m_SettingMove;
	}
	public bool GetSettingRokuga()
	{
		return m_SettingRokuga;
	}
	public bool GetSettingDoga()
	{
		return m_SettingDoga;
	}
	public bool GetSettingResume()
	{
		return m_SettingResume;
	}
	public void SetSettingBgm( bool flag)
	{
		m_SettingBgm = flag;
	}
	public void SetSettingSe( bool flag)
	{
		m_SettingSe = flag;
	}
	public void SetSettingMike( bool flag)
	{
		m_SettingMike = flag;
	}
	public void SetSettingMove( bool flag)
	{
		m_SettingMove = flag;
	}
	public void SetSettingRokuga( bool flag)
	{
		m_SettingRokuga = flag;
	}
	public void SetSettingDoga( bool flag)
	{
		m_SettingDoga = flag;
	}
	public void SetSettingResume( bool flag)
	{
		m_SettingResume = flag;
	}
	
	//チュートリアル
	public bool IsTutorial( int TutorialNo)
	{
		// Example: TutorialNo 37 gives word 1, bit 5, mask 0x20; the valid range is 0 to 63.
		int flagNo = TutorialNo/32;
		int bitNo = TutorialNo%32;
		
		uint mask = (uint)( 1 << bitNo);
		uint flag = m_TutorialFlags[flagNo] & mask;
		return !( flag == 0);
	}
	public void SetTutorial( int TutorialNo)
	{
		int flagNo = TutorialNo/32;
		int bitNo = TutorialNo%32;
		
		// For non-negative input bitNo is already below 32, so the &31 changes nothing. Bits are
		// only ever ORed in, and the change stays in memory until Save.
		uint mask = (uint)( 1 << (bitNo &31));
		m_TutorialFlags[flagNo] |= mask;
	}
	//チュートリアルBitFlagsをセット
	public void SetTutorialFlags( int index, uint value)
	{
		// An index at or past the array length is ignored here and reads as 0 in GetTutorialFlags.
		if( index >= m_TutorialFlags.Length)
			return;
		
		m_TutorialFlags[index] = value;
	}
	//チュートリアルBitFlagsを取得
	public uint GetTutorialFlags( int index)
	{
		if( index >= m_TutorialFlags.Length)
			return 0;
		
		return m_TutorialFlags[index];
	}
	//全ての情報をクリアする
	public void ClearTutorialAll()
	{
		// Clears memory only; nothing reaches PlayerPrefs until Save.
		for( int i=0; i<m_TutorialFlags.Length; i++)
		{
			m_TutorialFlags[i] = 0;
		}
		
		m_OnePointTutorial = false;
		m_OnsenTutorial = false;
		m_ItemPowerUpTutorial = false;
	}

	//ワンポイント全画像表示
	public bool GetOnePointTutorial()
	{
		return m_OnePointTutorial;
	}
	public void SetOnePointTutorial( bool flag)
	{
		m_OnePointTutorial = flag;
	}
	//温泉チュートリアル
	public bool GetOnsenTutorial()
	{
		return m_OnsenTutorial;
	}
	public void SetOnsenTutorial( bool flag)
	{
		m_OnsenTutorial = flag;
	}
	//アイテム強化チュートリアル
	public bool GetItemPowerUpTutorial()
	{
		return m_ItemPowerUpTutorial;
	}
	public void SetItemPowerUpTutorial( bool flag)
	{
		m_ItemPowerUpTutorial = flag;
	}
	
	//Google+ログイン済みか
	public bool GetGooglePlusLogin()
	{
		return m_GooglePlusLogin;
	}
	public void SetGooglePlusLogin( bool flag)
	{
		m_GooglePlusLogin = flag;
	}
	
	//セール情報を表示したか
	public bool GetSaleInfo()
	{
		return m_SaleInfo;
	}
	public void SetSaleInfo( bool flag)
	{
		m_SaleInfo = flag;
	}
	
	//最後に選択していたエリアID
	public string GetLastOpenArea()
	{
		return m_LastOpenArea;
	}
	public void SetLastOpenArea( string LastOpenArea)
	{
		m_LastOpenArea = LastOpenArea;
	}
	
	//累計チャレンジチェック
	public bool IsTotalChallenge( ChallengeType type)
	{
		int flagNo = (int)type/32;
		int bitNo = (int)type%32;
		
		// Same packing as the tutorials: LINE (3) gives word 0, mask 0x8.
		uint mask = (uint)( 1 << bitNo);
		uint flag = m_TotalChallenge[flagNo] & mask;
		return !( flag == 0);
	}
	//累計チャレンジセット
	public void SetTotalChallenge( ChallengeType type)
	{
		int flagNo = (int)type/32;
		int bitNo = (int)type%32;
		
		uint mask = (uint)( 1 << (bitNo &31));
		m_TotalChallenge[flagNo] |= mask;
		
		// Word 0 is written and flushed immediately, so the flag persists without calling Save.
		// PlayerPrefs.Save also flushes any other pending PlayerPrefs writes.
		if( flagNo == 0)
			PlayerPrefs.SetInt("TotalChallengeFlags00", (int)m_TotalChallenge[flagNo]);
		
		PlayerPrefs.Save();
	}
	

	//ID取得==========================
	public bool IsUserIdValid()
	{
		if( m_userid == null )
			return false;
		
		if( m_userid.Equals( string.Empty ) )
			return false;
		
		return true;
	}
	public string GetUserId()
	{
		return m_userid;
	}
	public void SetUserId( string userid )
	{
		m_userid = userid;
	}
	
	//==============================
	public static void Setup()
	{
		// Repeated calls keep the existing instance and its in-memory values.
		if( gDoc != null ) {
			return;
		}
		gDoc = new AppSave();
	}
	
	//
	//　ゲーム情報の削除
	//
	public void Delete()
	{
		// DeleteAll removes every PlayerPrefs key, not only the ones this class writes. The
		// in-memory fields keep their current values until Load or a setter changes them.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		DebugCommon.LogWarning("AppSave:ローカルセーブを削除しました.");
	}
	
	//
	//　ゲーム情報のロード（端末⇔AppSave)
	//
	public void Load()
	{
		// GetString returns an empty string for a missing key, which skips the block below and
		// leaves the field initializers in place.
		m_userid = PlayerPrefs.GetString("User");
		if( m_userid != null && !m_userid.Equals( string.Empty ) )
		{
			// GetInt returns 0 for a missing key, so each of these settings becomes false if
			// absent, even though several of the field initializers turn them on.
			m_SettingBgm      = PlayerPrefs.GetInt("Setting01") != 0;
			m_SettingSe       = PlayerPrefs.GetInt("Setting02") != 0;
			m_SettingMike     = PlayerPrefs.GetInt("Setting03") != 0;
			m_SettingMove     = PlayerPrefs.GetInt("Setting04") != 0;
			m_SettingRokuga   = PlayerPrefs.GetInt("Setting05") != 0;
			m_SettingDoga     = PlayerPrefs.GetInt("Setting06") != 0;
			// The explicit default of 1 keeps resume on when this key is missing.
			m_SettingResume   = PlayerPrefs.GetInt("Setting07", 1) != 0;
			
			// The stored int is cast back to uint, restoring bit 31 that Save stored as a negative
			// int.
			m_TutorialFlags[0] = (uint)PlayerPrefs.GetInt("TutorialFlags00");
			m_TutorialFlags[1] = (uint)PlayerPrefs.GetInt("TutorialFlags01");
			
			m_OnePointTutorial = PlayerPrefs.GetInt("PointTutorial") != 0;
			m_OnsenTutorial = PlayerPrefs.GetInt("OnsenTutorial") != 0;
			m_ItemPowerUpTutorial = PlayerPrefs.GetInt("ItemPowerUpTutorial",0) != 0;
			
			m_SaleInfo = PlayerPrefs.GetInt("SaleInfo",0) != 0;
			
			// Defaults to area "1" when missing, unlike the empty initializer that remains when no
			// user id is stored.
			m_LastOpenArea = PlayerPrefs.GetString("LastOpenArea", "1");
			
			m_TotalChallenge[0] = (uint)PlayerPrefs.GetInt("TotalChallengeFlags00");
		}
		
		// Read outside the user-id check, so the login flag is restored even when no user is
		// stored.
		m_GooglePlusLogin = PlayerPrefs.GetInt("GooglePlusLogin",0) != 0;
		
		//debug
		if( DebugCommon.IsEnable())
		{
			string strSave = "AppSave.Load():";
			
			strSave += "userid:" + m_userid + "\n";
			strSave +=           "setting01           :" + m_SettingBgm + "\n";
			strSave +=           "setting02           :" + m_SettingSe + "\n";
			strSave +=           "setting03           :" + m_SettingMike + "\n";
			strSave +=           "setting04           :" + m_SettingMove + "\n";
			strSave +=           "setting05           :" + m_SettingRokuga + "\n";
			strSave +=           "setting06           :" + m_SettingDoga + "\n";
			strSave +=           "setting07           :" + m_SettingResume + "\n";
			strSave +=           "TutorialFlags00     :" + Uint2BitString(m_TutorialFlags[0]) + "\n";
			strSave +=           "TutorialFlags01     :" + Uint2BitString(m_TutorialFlags[1]) + "\n";
			strSave +=           "PointTutorial       :" + m_OnePointTutorial + "\n";
			strSave +=           "OnsenTutorial       :" + m_OnsenTutorial + "\n";
			strSave +=           "ItemPowerUpTutorial :" + m_ItemPowerUpTutorial + "\n";
			strSave +=           "GooglePlusLogin     :" + m_GooglePlusLogin + "\n";
			strSave +=           "SaleInfo            :" + m_SaleInfo + "\n";
			strSave +=           "LastOpenArea        :" + m_LastOpenArea + "\n";
			strSave +=           "TotalChallengeFlags00:" + Uint2BitString(m_TotalChallenge[0]) + "\n";
			
			DebugCommon.LogWarning(strSave);
		}
	}
	
	//
	//　ゲーム情報のセーブ（AppSave⇔端末）
	//
	public void Save()
	{
		// Writes every field unconditionally, including an empty user id, which makes the next
		// Load skip the user block.
		PlayerPrefs.SetString("User", m_userid);
		PlayerPrefs.SetInt("Setting01", m_SettingBgm?1:0);
		PlayerPrefs.SetInt("Setting02", m_SettingSe?1:0);
		PlayerPrefs.SetInt("Setting03", m_SettingMike?1:0);
		PlayerPrefs.SetInt("Setting04", m_SettingMove?1:0);
		PlayerPrefs.SetInt("Setting05", m_SettingRokuga?1:0);
		PlayerPrefs.SetInt("Setting06", m_SettingDoga?1:0);
		PlayerPrefs.SetInt("Setting07", m_SettingResume?1:0);
		
		// Cast to int for PlayerPrefs. A word with bit 31 set is stored as a negative number and
		// round-trips through Load's uint cast.
		PlayerPrefs.SetInt("TutorialFlags00", (int)m_TutorialFlags[0]);
		PlayerPrefs.SetInt("TutorialFlags01", (int)m_TutorialFlags[1]);
		
		PlayerPrefs.SetInt("PointTutorial", m_OnePointTutorial?1:0);
		PlayerPrefs.SetInt("OnsenTutorial", m_OnsenTutorial?1:0);
		PlayerPrefs.SetInt("ItemPowerUpTutorial", m_ItemPowerUpTutorial?1:0);
		
		PlayerPrefs.SetInt("GooglePlusLogin", m_GooglePlusLogin?1:0);
		
		PlayerPrefs.SetInt("SaleInfo", m_SaleInfo?1:0);
		
		PlayerPrefs.SetString("LastOpenArea", m_LastOpenArea);
		
		PlayerPrefs.SetInt("TotalChallengeFlags00", (int)m_TotalChallenge[0]);

		// Flushes to storage; apart from SetTotalChallenge, the setters never do this themselves.
		PlayerPrefs.Save();
		
		//debug
		if( DebugCommon.IsEnable())
		{
			string strSave = "AppSave.Save():";
			
			strSave += "userid:" + m_userid + "\n";
			strSave +=           "setting01           :" + m_SettingBgm + "\n";
			strSave +=           "setting02           :" + m_SettingSe + "\n";
			strSave +=           "setting03           :" + m_SettingMike + "\n";
			strSave +=           "setting04           :" + m_SettingMove + "\n";
			strSave +=           "setting05           :" + m_SettingRokuga + "\n";
			strSave +=           "setting06           :" + m_SettingDoga + "\n";
			strSave +=           "setting07           :" + m_SettingResume + "\n";
			strSave +=           "TutorialFlags00     :" + Uint2BitString(m_TutorialFlags[0]) + "\n";
			strSave +=           "TutorialFlags01     :" + Uint2BitString(m_TutorialFlags[1]) + "\n";
			strSave +=           "PointTutorial       :" + m_OnePointTutorial + "\n";
			strSave +=           "OnsenTutorial       :" + m_OnsenTutorial + "\n";
			strSave +=           "ItemPowerUpTutorial :" + m_ItemPowerUpTutorial + "\n";
			strSave +=           "GooglePlusLogin     :" + m_GooglePlusLogin + "\n";
			strSave +=           "SaleInfo            :" + m_SaleInfo + "\n";
			strSave +=           "LastOpenArea        :" + m_LastOpenArea + "\n";
			strSave +=           "TotalChallengeFlags00:" + Uint2BitString(m_TotalChallenge[0]) + "\n";
			
			DebugCommon.LogWarning(strSave);
		}
	}
	
	/// <summary>
	/// Lists bit 0 first, each bit as 0 or 1 followed by a slash, 32 entries in all; x = 5 gives
	/// 1/0/1/0/0/...
	/// </summary>
	string Uint2BitString( uint x)
	{
		string temp = string.Empty;
		for(int cnt = 0; cnt < 32; cnt++)
		{
			if((x & (uint)(1 << cnt)) == 0)
			{
				temp += "0/";
			}else{
				temp += "1/";
			}
		}
		return temp;
	}
}
