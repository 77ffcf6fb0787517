/*
 * Holds app-wide runtime state in a single lazily created instance: store-build and sandbox flags,
 * ad, gift-code, special-user, purchase-stop and tutorial flags, KPI counters, ad-movie and
 * power-up selections, item records and a version-up URL. Doc builds the instance through Setup on
 * first access, and Setup fills every default only once, so values set by one scene stay readable
 * in the next until the process ends. Nothing here is saved to storage. The DebugVar array
 * collects gold, per-type and collection counts through the DebugVarInc methods, and DebugVarLog
 * prints them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 課金回数フラグを一瞬だけ格納する用。次シーンにデータを送る。
/// </summary>
public class AppData
{
	public	static readonly	string	s_SpecialUserCode	= "99";

	/// <summary>
	/// Stays null until Setup runs, which Doc triggers on its first read, so callers never see a
	/// null Doc.
	/// </summary>
	private static AppData gDoc;
	public static AppData Doc
	{
		get 
		{
			if ( gDoc == null )
				Setup();
			return gDoc;
		}
	}

	public static void Setup()
	{
		// Makes Setup idempotent: a second call keeps every value already set instead of resetting
		// it to defaults.
		if ( gDoc != null )
			return;
		gDoc = new AppData();

		gDoc.ResetMenuToGame();

		DebugCommon.Log("AppData.Setup:bundleId=" + PackageInfo.bundleId);

		// 他社ストア ビルドかどうか
		gDoc.m_IsAuMarket = false;
		// Exact, case-sensitive comparison of the package id; any other id leaves m_IsAuMarket
		// false.
		if (PackageInfo.bundleId.Equals("jp.pritazo.fenbeno.au"))
		{
			gDoc.m_IsAuMarket = true;
		}
		// Replaces the array the KPI initializer already made with a fresh zeroed one of TYPE.Num
		// (5) counters, one per enum value before Num.
		gDoc.m_Kpi.m_Data	= new int[(int)AppData.KPI.TYPE.Num];

		gDoc.m_IsTutorial = false;
		gDoc.m_IsTutorialAndroidEscape = false;

		gDoc.m_IsAuSandbox	= false;
		gDoc.m_IsAdDelivery	= false;
		gDoc.m_IsGiftCode	= false;
		gDoc.m_IsSpecialUser= false;
		gDoc.m_IsPurchaseStop = false;

		// Ten slots; the Set/GetItemPowerUpParam methods index it without checks, so an index
		// outside 0 to 9 throws IndexOutOfRangeException.
		gDoc.m_ItemPowerUpParam = new int[10];

		gDoc.m_AdMovie.UseAd = 0;
		gDoc.m_PowerUp.UseItem = 0;
	}

	public void ResetMenuToGame()
	{
		SetLobiPost(false);
	}

	public	bool	IsAuMarket()
	{
		return m_IsAuMarket;
	}

	public	void	SetAuSandbox(bool sw)
	{
		m_IsAuSandbox = sw;
	}
	public	bool	IsAuSandbox()
	{
		return m_IsAuSandbox;
	}
	public	void	SetAdDelivery(bool sw)
	{
		m_IsAdDelivery = sw;
	}
	public	bool	IsAdDelivery()
	{
		return m_IsAdDelivery;
	}

	public	void	SetGiftCode(bool sw)
	{
		m_IsGiftCode = sw;
	}
	public	bool	IsGiftCode()
	{
		return m_IsGiftCode;
	}
	public	void	SetSpecialUser(bool sw)
	{
		m_IsSpecialUser = sw;
	}
	public	bool	IsSpecialUser()
	{
		return m_IsSpecialUser;
	}

	public class FaceBookLink
	{
		public	bool	IsLink			{get; set;}
		public	bool	IsUnlinkEnable	{get; set;}
	}

	public class LobiRec
	{
		public	bool	IsPost			{get; set;}
		public	bool	IsRecording		{get; set;}
		public	bool	IsMike			{get; set;}
	}

	public class KPI
	{
		public enum TYPE
		{
			AdIcon = 0,
			AdBanner,

			ShareFB,
			ShareTW,
			// 実装と達成時期未定
			ShareLine,

			Num,
		}
		/// <summary>
		/// Sized by Num, so a new type added before Num gets its own counter without other changes.
		/// </summary>
		public int		[]	m_Data			=new int	[(int)TYPE.Num];
	}

	public class PowerUp
	{
		public enum TYPE
		{
			Ball = 0,	//!< 玉増加
			Jewel,		//!< 宝石増加
			Gold,		//!< 金貨増加

			Num			//!< 種類数
		}
		public		int		UseItem			{get; set;}
	}

	public class AdMovie
	{
		public enum TYPE
		{
			TAPJOY = 0,
			FIVE,
		}
		public		int		UseAd			{get; set;}
	}

	public bool DebugModeLocalData = false;	//debugモードの時にローカルデータを保存するかどうか
	public int DebugModeNakamaNum;	//debugモード時の仲間数

	private FaceBookLink	m_FacebookLink				= new FaceBookLink();
	private LobiRec			m_LobiRec					= new LobiRec();
	private	KPI				m_Kpi						= new KPI();
	private	AdMovie			m_AdMovie					= new AdMovie();
	private	PowerUp			m_PowerUp					= new PowerUp();

	private	bool			m_IsAuMarket				= false;

	private	bool			m_IsAuSandbox;
	private	bool			m_IsAdDelivery;

	private	bool			m_IsGiftCode;
	private	bool			m_IsSpecialUser;

	private	bool			m_IsPurchaseStop;

	/// <summary>
	/// Null until SetItemRecord runs; GetItemRecord hands back this same list reference, so edits
	/// by a caller show here too.
	/// </summary>
	private List<NWUserDataHome.Item_info_record>	m_ItemInfoRecordList	= null;
	private	bool			m_IsTutorial;
	private bool			m_IsTutorialAndroidEscape;

	//! 各パワーアップのパラメータ
	private	int[]			m_ItemPowerUpParam			= null;

	private	string			m_urlAppVerUp = null;					// アプリバージョンアップURL

	/// <summary>
	/// Slot 0 totals gold, slots 1 to 9 count per type by enum value, and slots 10 to 31 list
	/// collection types in the order they were met.
	/// </summary>
	public	int[]			DebugVar					= new int[32];

	public void SetFbLink(bool flag) { m_FacebookLink.IsLink = flag; }
	public bool IsFbLink() { return m_FacebookLink.IsLink; }

	public void SetFbUnlinkEnable(bool flag) { m_FacebookLink.IsUnlinkEnable = flag; }
	public bool IsFbUnlinkEnable() { return m_FacebookLink.IsUnlinkEnable; }

	public void SetLobiPost(bool flag) { m_LobiRec.IsPost = flag; }
	public bool IsLobiPost() { return m_LobiRec.IsPost; }

	public void SetPurchaseStop(bool sw)
	{
		m_IsPurchaseStop = sw;
	}
	public bool IsPurchaseStop()
	{
		return m_IsPurchaseStop;
	}

	/// <summary>
	/// The enum value is the array index with no range check; a value at or past Num throws.
	/// </summary>
	public void IncKpi(KPI.TYPE kpiType)
	{
		m_Kpi.m_Data[(int)kpiType]++;
		DebugCommon.Log("IncKpi() " + kpiType + "=" + m_Kpi.m_Data[(int)kpiType]);
	}
	public int GetKpi(KPI.TYPE kpiType)
	{
		return m_Kpi.m_Data[(int)kpiType];
	}
	public void ClearKpi()
	{
		for(int i = 0; i < m_Kpi.m_Data.Length; i++)
		{
			m_Kpi.m_Data[i] = 0;
		}
		DebugCommon.Log("ClearKpi()");
	}

	public void SetAdMovie(int useAdMovie)
	{
		m_AdMovie.UseAd = useAdMovie;
	}
	public int GetAdMovie()
	{
		return m_AdMovie.UseAd;
	}

	// --------------------------------
	// User情報:固定値
	// --------------------------------

	public string GetInfoUserID()
	{
		return AppSave.Doc.GetUserId();
	}

	public string GetInfoDevice()
	{
		return SystemInfo.deviceModel;
	}

	public string GetInfoAppVer()
	{
		return PackageInfo.version;
	}

	public string GetInfoOsVer()
	{
		return SystemInfo.operatingSystem;
	}

	/// <summary>
	/// アプリバージョンアップURL取得
	/// </summary>
	public string GetUrlAppVerUp()
	{
		return m_urlAppVerUp;
	}

	/// <summary>
	/// アプリバージョンアップURL保存
	/// </summary>
	public void SetUrlAppVerUp(string url)
	{
		m_urlAppVerUp = url;
	}

	public void SetItemRecord(List<NWUserDataHome.Item_info_record> itemInfoRecordList)
	{
		m_ItemInfoRecordList	= itemInfoRecordList;
	}

	public List<NWUserDataHome.Item_info_record> GetItemRecord()
	{
		return m_ItemInfoRecordList;
	}
	public bool IsTutorial()
	{
		return m_IsTutorial;
	}
	public void SetTutorial(bool flag)
	{
		m_IsTutorial = flag;
	}
	public bool IsTutorialAndroidEscape()
	{
		return m_IsTutorialAndroidEscape;
	}
	public void SetTutorialAndroidEscape(bool flag)
	{
		m_IsTutorialAndroidEscape = flag;
	}

	/// <summary>
	/// Reading through Doc runs Setup if needed, then logs device model, user id, app version and
	/// OS version, one per line in that order.
	/// </summary>
	public static void SetupConst()
	{
		string		work = string.Empty;

		work += Doc.GetInfoDevice() + "\n";
		work += Doc.GetInfoUserID() + "\n";
		work += Doc.GetInfoAppVer() + "\n";
		work += Doc.GetInfoOsVer() + "\n";
		
		DebugCommon.Log(work);
	}

	public void DebugVarClear()
	{
		for(int i = 0 ; i < DebugVar.Length ; i++)
		{
			DebugVar[i] = 0;
		}
	}

	public void DebugVarLog()
	{
		// The report string is built only when debug logging is on, so release runs skip the
		// concatenation.
		if (DebugCommon.IsEnable() == true)
		{
			string		work = "<<<DebugVar>>>\n";
			work += "Gold:" + DebugVar[0] + "\n";
			work += "\n";
			work += "Rainbow:" + DebugVar[1] + "\n";
			work += "Red    :" + DebugVar[2] + "\n";
			work += "Blue   :" + DebugVar[3] + "\n";
			work += "Green  :" + DebugVar[4] + "\n";
			work += "Yellow :" + DebugVar[5] + "\n";
			work += "Purple :" + DebugVar[6] + "\n";
			work += "Orange :" + DebugVar[7] + "\n";
			work += "Cyan   :" + DebugVar[8] + "\n";
			work += "Puty   :" + DebugVar[9] + "\n";
			work += "\n";
			work += "   :" + DebugVar[9] + "\n";
			DebugCommon.Log(work);
		}
	}

	public void DebugVarIncGold(int gold)
	{
		DebugVar[0] += gold;
	}
	/// <summary>
	/// The enum's integer value is used directly as the index, so a value of 0 adds to the gold
	/// total and 32 or more throws.
	/// </summary>
	public void DebugVarIncSeishun(GameDef.MapItemSeishunType st)
	{
		DebugVar[(int)st]++;
	}
	public void DebugVarIncCollection(GameDef.MapItemCollectionType ct)
	{
		// Fills the first zero slot from index 10 upward; a type whose value is 0 can't be told
		// apart from an empty slot, and once all 22 slots hold values further calls are dropped.
		for(int i = 10 ; i < DebugVar.Length ; i++)
		{
			if (DebugVar[i] == 0)
			{
				DebugVar[i] = (int)ct;
				break;
			}
		}
	}

	/// <summary>
	/// クリア状態取得
	/// エリア1のボスまでクリアしていればtrue返す
	/// </summary>
	public static bool IsClearArea_1(NWUserDataHome nw)
	{
		// Scans the records for world 1, skipping any whose active flag is not 1; an area number
		// above 1, for example 2, returns true, and no matching record returns false.
		for (int area = 0; area < nw.GetRespons.act_record.Count; area++)
		{
			int world_no = nw.GetRespons.act_record[area].world_id.GetInt();
			if (world_no == 1)
			{
				bool world_cleared = nw.GetRespons.act_record[area].world_active_flag.GetInt().Equals(1);
				if (!world_cleared)
				{	//! クリア状態ではないワールドのやつは無視
					continue;
				}

				int area_no = nw.GetRespons.act_record[area].area_active_no.GetInt();
				if (area_no > 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// No bounds check: Index must lie in 0 to 9, the size Setup gives the array.
	/// </summary>
	public void SetItemPowerUpParam(int Index, int Value)
	{
		m_ItemPowerUpParam[Index] = Value;
	}

	public int GetItemPowerUpParam(int Index)
	{
		return m_ItemPowerUpParam[Index];
	}

	public void SetPowerUpItem(int usePowerUpItem)
	{
		m_PowerUp.UseItem = usePowerUpItem;
	}
	public int GetPowerUpItem()
	{
		return m_PowerUp.UseItem;
	}
}
