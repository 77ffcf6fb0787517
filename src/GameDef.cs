/*
 * Holds game-wide tuning values and the enums that name effects, items, map parts, map objects,
 * missions, texture cells and tutorial steps. The values are static readonly, so they are set once
 * when the type initializes and cannot appear where C# requires a constant, such as case labels or
 * attribute arguments. GetMapSize is the only method, and it turns a cell count into a world
 * length. Several enums end with a NUM-style member equal to the number of members before it,
 * which can serve as an array size or loop bound. Others use explicit or offset values, noted at
 * each one.
 */
using UnityEngine;

public class GameDef
{
	public static readonly float	SKYDOME_RADIUS = 65.0f;
	public static readonly float	SKYDOME_AXIS = 45.0f;
	public static readonly float	SKYDOME_SCALE_COE = 1.115f;

	public static readonly float	ENCLOSE_RADIUS = 84.4f;		//	円形包囲リング半径

	public static readonly float	CELL_SIZE = 2.56f;		//	１セルの辺の長さ
	public static readonly int		CELL_W_MAX = 41;		//	セル数横最大
	/// <summary>
	/// CELL_W_MAX is declared above, and static fields initialize in textual order, so this reads
	/// 41; placed above CELL_W_MAX it would read 0.
	/// </summary>
	public static readonly int		CELL_H_MAX = CELL_W_MAX;		//	セル数縦最大

	public static readonly float CELL_OFS_ADD_MAP = 8.0f;

	//実際のマップの大きさに使用する関数

	public static float GetMapSize(int cellCnt)
	{
		// Adds CELL_OFS_ADD_MAP cells before scaling: 41 cells give (41 + 8) × 2.56 = 125.44.
		return (cellCnt + CELL_OFS_ADD_MAP) * CELL_SIZE;
	}

	public static readonly int		STEP_SCORE_UNIT = 10;

	public static readonly int		BONUS_NAKAMA_SCORE_UNIT = 200;	//スコア:仲間

	public static readonly int		BONUS_TURN_SCORE_UNIT = 1000;		//スコア:ターン

	public static readonly int BONUS_TIME_SCORE_UNIT = 1000;        //スコア:時間

	public static readonly int TURN_INFINIT = 999;


	public static readonly int INSERT_CHARANUM = 5;


	public static readonly int BONUS_PERFECT = 10000;		//スコア:全クリボーナス

	/// <summary>
	/// GameActionManager casts ActionCmd.m_Param to this type for its EFFECT command; E_NUM is 40,
	/// one past E_039.
	/// </summary>
	public enum EffectType
	{
		E_000,
		E_001,
		E_002,
		E_003,
		E_004,
		E_005,
		E_006,
		E_007,
		E_008,
		E_009,
		E_010,
		E_011,
		E_012,
		E_013,
		E_014,
		E_015,
		E_016,
		E_017,
		E_018,
		E_019,
		E_020,
		E_021,
		E_022,
		E_023,
		E_024,
		E_025,
		E_026,
		E_027,
		E_028,
		E_029,
		E_030,
		E_031,
		E_032,
		E_033,
		E_034,
		E_035,
		E_036,
		E_037,
		E_038,
		E_039,
		E_NUM
	}

	public enum GameRuleType
	{
	    None,   //0

        //ノーマルモード（壁抜け無し、ターンやり直し無し、条件はハート）
		Normal,    //1

        //やり直しモード（ターンやり直し可能）
		TakeOverTurn,  //2

		MinimumHeart,//3

        //制限時間モード
		TimeLimit,//4

        //犬モード
		CautionDog,   //5
	}

	public enum GradeType {
		NONE,	//0
		LOCAL,	//1
		RAPID,	//2
		EXPRESS,	//3
		LIMITED_EXPRESS,	//4
		SUPER_EXPRESS,	//5
		SEISHUN_EXPRESS,	//6
	}

	public enum ItemAtlusSize
	{
		L,
	}

	/// <summary>
	/// I_NUM is 21, one past I_020.
	/// </summary>
	public enum ItemType
	{
		I_000,
		I_001,
		I_002,
		I_003,
		I_004,
		I_005,
		I_006,
		I_007,
		I_008,
		I_009,
		I_010,
		I_011,
		I_012,
		I_013,
		I_014,
		I_015,
		I_016,
		I_017,
		I_018,
		I_019,
		I_020,
		I_NUM,
	}

	/// <summary>
	/// MapBD, MapBG and MapGD list the same stage suffixes in the same order, so one integer picks
	/// the matching entry in each; each NUM is 19.
	/// </summary>
	public enum MapBD
	{
		MBD_001_PARK,
		MBD_002_ROOM,
		MBD_003_TOWN,
		MBD_004_TPARK,
		MBD_005_FPARK,
		MBD_006_HALLOWEEN,
		MBD_007_HANAMI,
		MBD_008_SUMMER_FES,
		MBD_009_HIMAWARI,
		MBD_010_AUTUMN_FES,
		MBD_011_SNOW_FES,
		MBD_012_HANAMI_N,
		MBD_013_SUMMER_FES_N,
		MBD_014_HIMAWARI_N,
		MBD_015_AUTUMN_FES_N,
		MBD_016_SNOW_FES_N,
		MBD_017_CHRISTMAS,
		MBD_018_NEWYEAR,
		MBD_019_SETSUBUN,
		NUM,
	}

	public enum MapBG
	{
		MBG_001_PARK,
		MBG_002_ROOM,
		MBG_003_TOWN,
		MBG_004_TPARK,
		MBG_005_FPARK,
		MBG_006_HALLOWEEN,
		MBG_007_HANAMI,
		MBG_008_SUMMER_FES,
		MBG_009_HIMAWARI,
		MBG_010_AUTUMN_FES,
		MBG_011_SNOW_FES,
		MBG_012_HANAMI_N,
		MBG_013_SUMMER_FES_N,
		MBG_014_HIMAWARI_N,
		MBG_015_AUTUMN_FES_N,
		MBG_016_SNOW_FES_N,
		MBG_017_CHRISTMAS,
		MBG_018_NEWYEAR,
		MBG_019_SETSUBUN,
		NUM,
	}

	public enum MapGD
	{
		MGD_001_PARK,
		MGD_002_ROOM,
		MGD_003_TOWN,
		MGD_004_TPARK,
		MGD_005_FPARK,
		MGD_006_HALLOWEEN,
		MGD_007_HANAMI,
		MGD_008_SUMMER_FES,
		MGD_009_HIMAWARI,
		MGD_010_AUTUMN_FES,
		MGD_011_SNOW_FES,
		MGD_012_HANAMI_N,
		MGD_013_SUMMER_FES_N,
		MGD_014_HIMAWARI_N,
		MGD_015_AUTUMN_FES_N,
		MGD_016_SNOW_FES_N,
		MGD_017_CHRISTMAS,
		MGD_018_NEWYEAR,
		MGD_019_SETSUBUN,
		NUM,
	}

	/// <summary>
	/// Num is 2.
	/// </summary>
	public enum MapItemCapsuleType
	{
		Gold,
		Silver,
		Num,
	}

	/// <summary>
	/// There is no count member; the values run from 0 to 150, which makes 151 members.
	/// </summary>
	public enum MapItemCollectionType
	{
		CI_000,
		CI_001,
		CI_002,
		CI_003,
		CI_004,
		CI_005,
		CI_006,
		CI_007,
		CI_008,
		CI_009,
		CI_010,
		CI_011,
		CI_012,
		CI_013,
		CI_014,
		CI_015,
		CI_016,
		CI_017,
		CI_018,
		CI_019,
		CI_020,
		CI_021,
		CI_022,
		CI_023,
		CI_024,
		CI_025,
		CI_026,
		CI_027,
		CI_028,
		CI_029,
		CI_030,
		CI_031,
		CI_032,
		CI_033,
		CI_034,
		CI_035,
		CI_036,
		CI_037,
		CI_038,
		CI_039,
		CI_040,
		CI_041,
		CI_042,
		CI_043,
		CI_044,
		CI_045,
		CI_046,
		CI_047,
		CI_048,
		CI_049,
		CI_050,
		CI_051,
		CI_052,
		CI_053,
		CI_054,
		CI_055,
		CI_056,
		CI_057,
		CI_058,
		CI_059,
		CI_060,
		CI_061,
		CI_062,
		CI_063,
		CI_064,
		CI_065,
		CI_066,
		CI_067,
		CI_068,
		CI_069,
		CI_070,
		CI_071,
		CI_072,
		CI_073,
		CI_074,
		CI_075,
		CI_076,
		CI_077,
		CI_078,
		CI_079,
		CI_080,
		CI_081,
		CI_082,
		CI_083,
		CI_084,
		CI_085,
		CI_086,
		CI_087,
		CI_088,
		CI_089,
		CI_090,
		CI_091,
		CI_092,
		CI_093,
		CI_094,
		CI_095,
		CI_096,
		CI_097,
		CI_098,
		CI_099,
		CI_100,
		CI_101,
		CI_102,
		CI_103,
		CI_104,
		CI_105,
		CI_106,
		CI_107,
		CI_108,
		CI_109,
		CI_110,
		CI_111,
		CI_112,
		CI_113,
		CI_114,
		CI_115,
		CI_116,
		CI_117,
		CI_118,
		CI_119,
		CI_120,
		CI_121,
		CI_122,
		CI_123,
		CI_124,
		CI_125,
		CI_126,
		CI_127,
		CI_128,
		CI_129,
		CI_130,
		CI_131,
		CI_132,
		CI_133,
		CI_134,
		CI_135,
		CI_136,
		CI_137,
		CI_138,
		CI_139,
		CI_140,
		CI_141,
		CI_142,
		CI_143,
		CI_144,
		CI_145,
		CI_146,
		CI_147,
		CI_148,
		CI_149,
		CI_150,
	}

	/// <summary>
	/// Starts at 1, so the default value 0 matches no member, and _NUM is 10 although nine members
	/// come before it.
	/// </summary>
	public enum MapItemSeishunType
	{
		MIS_RAINBOW = 1,
		MIS_RED,
		MIS_BLUE,
		MIS_GREEN,
		MIS_YELLOW,
		MIS_PURPLE,
		MIS_ORANGE,
		MIS_CYAN,
		MIS_PUTY,
		_NUM,
	}

	/// <summary>
	/// A zero-initialized field reads as FALLWAIT.
	/// </summary>
	public enum MapItemState
	{
		FALLWAIT,
		SETON,
		GAINED,
		RISEWAIT,
		EXPWAIT,
	}

	public enum MapItemType
	{
		COLLECTION,
		SEISHUN,
		CAPSULE,
		GOLD,
		ITEM,
	}

	public enum MapObjCategory
	{
		Nothing,
		Fixed,
		Gimmick,
		Chara,
		MapItem,
		Hidden,
		KakinItem,
	}

	/// <summary>
	/// Numeric suffixes stop matching values after C_019: C_201 is 20, C_202 is 21, C_999 is 22 and
	/// C_NUM is 23.
	/// </summary>
	public enum MapObjChara
	{
		C_000,
		C_001,
		C_002,
		C_003,
		C_004,
		C_005,
		C_006,
		C_007,
		C_008,
		C_009,
		C_010,
		C_011,
		C_012,
		C_013,
		C_014,
		C_015,
		C_016,
		C_017,
		C_018,
		C_019,
		C_201,
		C_202,
		C_999,
		C_NUM,
	}

	/// <summary>
	/// Red, Blue and Green share 0, 1 and 2 with Up, Right and Down, so they compare equal and
	/// ToString on those values may return either name; DirToQuaternion gives Red the same 0° turn
	/// as Up.
	/// </summary>
	public enum MapObjDir
	{
		Up = 0,
		Right = 1,
		Down = 2,
		Left = 3,
		Red = 0,
		Blue = 1,
		Green = 2,
	}

	/// <summary>
	/// F_Border and F_BorderCorner take 0 and 1, so F_000 is 2; there is no F_017, so F_018 is 19
	/// and F_046 is 47.
	/// </summary>
	public enum MapObjFixed
	{
		F_Border,
		F_BorderCorner,
		F_000,
		F_001,
		F_002,
		F_003,
		F_004,
		F_005,
		F_006,
		F_007,
		F_008,
		F_009,
		F_010,
		F_011,
		F_012,
		F_013,
		F_014,
		F_015,
		F_016,
		F_018,
		F_019,
		F_020,
		F_021,
		F_022,
		F_023,
		F_024,
		F_025,
		F_026,
		F_027,
		F_028,
		F_029,
		F_030,
		F_031,
		F_032,
		F_033,
		F_034,
		F_035,
		F_036,
		F_037,
		F_038,
		F_039,
		F_040,
		F_041,
		F_042,
		F_043,
		F_044,
		F_045,
		F_046,
	}

	/// <summary>
	/// G_NUM is 31.
	/// </summary>
	public enum MapObjGimmick
	{
		G_000,
		G_001,
		G_002,
		G_003,
		G_004,
		G_005,
		G_006,
		G_007,
		G_008,
		G_009,
		G_010,
		G_011,
		G_012,
		G_013,
		G_014,
		G_015,
		G_016,
		G_017,
		G_018,
		G_019,
		G_020,
		G_021,
		G_022,
		G_023,
		G_024,
		G_025,
		G_026,
		G_027,
		G_028,
		G_029,
		G_030,
		G_NUM,
	}

	public enum MapObjHidden
	{
		Outer,
		SetNG,
	}

	/// <summary>
	/// There is no count member; MC_000 to MC_085 make 86 values.
	/// </summary>
	public enum MissionType
	{
		MC_000,
		MC_001,
		MC_002,
		MC_003,
		MC_004,
		MC_005,
		MC_006,
		MC_007,
		MC_008,
		MC_009,
		MC_010,
		MC_011,
		MC_012,
		MC_013,
		MC_014,
		MC_015,
		MC_016,
		MC_017,
		MC_018,
		MC_019,
		MC_020,
		MC_021,
		MC_022,
		MC_023,
		MC_024,
		MC_025,
		MC_026,
		MC_027,
		MC_028,
		MC_029,
		MC_030,
		MC_031,
		MC_032,
		MC_033,
		MC_034,
		MC_035,
		MC_036,
		MC_037,
		MC_038,
		MC_039,
		MC_040,
		MC_041,
		MC_042,
		MC_043,
		MC_044,
		MC_045,
		MC_046,
		MC_047,
		MC_048,
		MC_049,
		MC_050,
		MC_051,
		MC_052,
		MC_053,
		MC_054,
		MC_055,
		MC_056,
		MC_057,
		MC_058,
		MC_059,
		MC_060,
		MC_061,
		MC_062,
		MC_063,
		MC_064,
		MC_065,
		MC_066,
		MC_067,
		MC_068,
		MC_069,
		MC_070,
		MC_071,
		MC_072,
		MC_073,
		MC_074,
		MC_075,
		MC_076,
		MC_077,
		MC_078,
		MC_079,
		MC_080,
		MC_081,
		MC_082,
		MC_083,
		MC_084,
		MC_085,
	}

	/// <summary>
	/// NONE is 5 and comes last, so a zero value means BLUE, not NONE.
	/// </summary>
	public enum ShadowType
	{
		BLUE,
		PINK,
		PURPLE,
		ORANGE,
		GREEN,
		NONE,
	}

	/// <summary>
	/// NUM is 4.
	/// </summary>
	public enum SkyDome
	{
		DBG_001_BLUESKY,
		DBG_002_SUNSET,
		DBG_003_HALLOWEEN,
		DBG_004_NIGHT,
		NUM,
	}

	/// <summary>
	/// Values start at 36 rather than 0, and NUM_0 to NUM_9 run from 37 to 46, so a digit d maps to
	/// NUM_0 + d.
	/// </summary>
	public enum TexCommon16x16
	{
		BLANK = 36,
		NUM_0 = 37,
		NUM_1 = 38,
		NUM_2 = 39,
		NUM_3 = 40,
		NUM_4 = 41,
		NUM_5 = 42,
		NUM_6 = 43,
		NUM_7 = 44,
		NUM_8 = 45,
		NUM_9 = 46,
		NIN = 47,
	}

	/// <summary>
	/// Values run from 12 to 15, so the default 0 names no member.
	/// </summary>
	public enum TexCommon4x4
	{
		MICHIRU = 12,
		LOOKAT = 13,
		ZZZ = 14,
		TAP = 15,
	}

	/// <summary>
	/// HEART_1 is 0, so HEART_n has the value n - 1; LOCK is 8 and LOCK_IGNORE is 9.
	/// </summary>
	public enum TexCommon8x8
	{
		HEART_1,
		HEART_2,
		HEART_3,
		HEART_4,
		HEART_5,
		HEART_6,
		HEART_7,
		HEART_8,
		LOCK,
		LOCK_IGNORE,
	}

	/// <summary>
	/// The values are explicit and have gaps, e.g. nothing at 1, 3 or 4, so they cannot be walked
	/// as a contiguous range.
	/// </summary>
	public enum TexMarker4x4
	{
		PLAYER = 0,
		DESTINATION = 2,
		TERM = 5,
		ORIGIN = 7,
		STRAIGHT = 8,
		CORNER = 10,
		ARROW = 13,
		GUIDE = 15,
	}

	/// <summary>
	/// Step_n has the value n.
	/// </summary>
	public enum TutorialStep
	{
		None,
		Step_1,
		Step_2,
		Step_3,
		Step_4,
		Step_5,
		Step_6,
		Step_7,
	}

	/// <summary>
	/// The implicit values match the trailing comments from 0 to 19; inserting a member shifts
	/// every later value and leaves those comments wrong.
	/// </summary>
	public enum TutorialTrigger {
		//ずっと
		None,									//0
		
		//ゲームがスタートした【全部】
		AfterGameStart,							//1

		//ゲートを注視した【def：2，fp：4】
		FocusGate,								//2

		//通常仲間を注視した（3ステージ以降は有り得ない）【def：4】
		FocusNakama,							//3

		//たっぷ発動から20フレーム経過した【def：6】
		StartTapRoute,							//4

		//たっぷ発動から20フレーム経過した【def:7】
		AfterTapRoute,							//5

		//たっぷ中一回クロス発動した【def:7】
		AfterCharaMove,							//6

		//今持ってるカキンアイテム釣りボタンを押した【fp：3】
		AfterKakinItem,							//7

		//たっぷアイン→ノーマルに移行した【fp：6】
		AfterCollection,						//8

		//ゲート開けた【fp：5】
		AfterGateOpen,							//9

		//線路の上で【fp：9】
		AfterLineCut,							//10

		//犬の前を通った【fp：1】
		AfterCautionCross,						//11

		//犬にぶつかった【fp：2】
		AfterCautionDamage,						//12

		//ターンが始まった【fp：8】
		AfterTurnStart,							//13

		//たっぷ替えたあと【fp：7】
		StartTapRouteKakin,						//14
		
		//アイテム使用あと【def：0，fp：01】
		AfterItemUse,							//15

		//アイテムリスト開いた【「取得してないアイテム」押したあと】【def：1】
		ItemListWindow,							//16

		//ショップに行った後【「取得してないアイテム」「ショップ開く」を押したあと】【def：1】
		ItemBuyWindow,							//17

		//終着駅エクスプローラー
		AfterEXPMode,							//18

		//ストーリー最後のギフト
		FocusBall,								//19
	}

	/// <summary>
	/// Tutorial_n has the value n.
	/// </summary>
	public enum TutorialType {
		None,
		Tutorial_1,
		Tutorial_2,
		Tutorial_3,
		Tutorial_4,
		Tutorial_5,
	}
}
