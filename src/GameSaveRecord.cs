/*
 * Holds one serializable save record of a game in progress. Init creates the list fields, and
 * Clear resets the fields to a new-game state: state NoGame, area and stage 1, counters 0. All_Num
 * folds the stored values into a 16-bit sum, which IsSecurityCodeMatch compares with SecurityCode.
 * Init has to run before Clear, All_Num or IsSecurityCodeMatch, because those three use the lists
 * without null checks. IsVersionMatch compares the stored Version with the class constant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>																			
/// 保存データクラス
/// </summary>
[Serializable]
public class GameSaveRecord
{
	/// <summary>
	/// Clear writes the class constant VERSION (121) here, and IsVersionMatch returns false for any
	/// other stored value.
	/// </summary>
	[SerializeField]
	public int Version;						// バージョン

	[SerializeField]
	public GameSaveData.GameStateE GameState;

	[SerializeField]
	public int AreaID;

	[SerializeField]
	public int StageID;

	[SerializeField]
	public int Flags;

	[SerializeField]
	public int TurnUsed;

	[SerializeField]
	public int TurnRemain;

	[SerializeField]
	public int TimeRemain;

	[SerializeField]
	public int HeartRemain;

	[SerializeField]
	public int HeartMax;

	[SerializeField]
	public int ScoreArea;

	[SerializeField]
	public int ScoreStage;			// 未使用 常設

	[SerializeField]
	public int NakamaNumTotal;

	[SerializeField]
	public int GoldArea;

	[SerializeField]
	public int GoldStage;			// 未使用 常設

	[SerializeField]
	public int SeishunNumArea;

	[SerializeField]
	public int SeishunNumStage;

	[SerializeField]
	public int SeishunPutyNumArea;

	[SerializeField]
	public int SeishunPutyNumStage;

	[SerializeField]
	public int StepArea;

	[SerializeField]
	public int StepStage;

	[SerializeField]
	public List<int> UseItem;

	[SerializeField]
	public List<int> AvatarAffect;

	[SerializeField]
	public List<int> Route;

	/// <summary>
	/// These four indices are stored next to Route and added into the All_Num check sum like the
	/// other scalar fields.
	/// </summary>
	[SerializeField]
	public int Route_IndexWrite;	// Route 閉回廊用

	[SerializeField]
	public int Route_IndexRead;	// Route 閉回廊用

	[SerializeField]
	public int Route_NumWrite;	// Route 閉回廊用

	[SerializeField]
	public int Route_NumRead;		// Route 閉回廊用

	[SerializeField]
	public List<int> Chara;			// Flags

	[SerializeField]
	public List<int> MapItem;		// マップアイテム配置パターン

	[SerializeField]
	public List<int> MapItemHash;	// マップアイテム配置パターン(使う場合は MapItem を相殺しない)
									// Int2BitList関数を使用して格納可能
	[SerializeField]
	public int TurnRemainCollection;// TurnRemain 回収済みフラグ

	[SerializeField]
	public List<int> Gimmick;// ギミック回収数

	[SerializeField]
	public int DogValue;			// イヌの現在値

	[SerializeField]
	public List<int> MissionUseGmkCnt;	// ミッション攻撃<=攻撃に使ったブロック数

	[SerializeField]
	public int MissionComboMax;		// ミッションコンボ回数<最大コンボ
	[SerializeField]
	public int MissionLineLostCnt;	// ミッションラインロスト回数

	[SerializeField]
	public int MissionLineCnt;		// ミッションライン生成回数

	[SerializeField]
	public int MissionLineMax;			// マックスラインクリア数
	[SerializeField]
	public int MissionCapsuleCnt;		// カプセル取った数

	[SerializeField]
	public int ResultAreaScore;		// リザルト画面で表示するスコア リザルト直前に ScoreArea の値をコピー

	[SerializeField]
	public List<int> ResultAreaStar;// リザルト画面で表示するスコア星
									// [0]取得スコア([2]を超えているか)
									// [1]通常クリア (Stack[0] == ResultAreaScore)
									// [2]100% (ResultAreaScore >= 100%)
	[SerializeField]
	public List<int> ResultStageScore;// リザルト画面で表示するステージスコア リザルト直前に過去のスコア保存 0：獲得したスコア 1：過去のバトルで獲得したスコア 2：リザルトステージの入力したスコア

	[SerializeField]
	public List<int> ResultItem;	// リザルト画面で表示するカキ集めアイテム
									// [0]取得したカキ集め数
									// [1]取得できる最大数

	[SerializeField]
	public int ResultAreaGold;		// リザルト画面で表示するゴールド

	[SerializeField]
	public int ResultAreaGoldAll;// エリア全体で獲得したゴールド数
	[SerializeField]
	public int GainKakinItemID;		// カキ集めアイテム取得で増えたアイテムのID
	[SerializeField]
	public int UseItemID;			// バトルで使用したアイテムID
	[SerializeField]
	public int UseItemHash;			// バトルで使用したアイテムHash
	[SerializeField]
	public int UseItemBuy;			// バトルで使用したアイテム購入数
	[SerializeField]
	public int RetryType;			// リトライの種類　0なし、１リトライ、リトライ継続

	[SerializeField]
	public int RetryHash;			// リトライ時ステージ生成用Hash

	[SerializeField]
	public int DebugFlag;			// デバッグフラグ

	/// <summary>
	/// All_Num leaves this field out of its sum, which lets the check code be stored inside the
	/// record it checks.
	/// </summary>
	[SerializeField]
	public int SecurityCode;		// 各要素を加算したチェックコード

	[SerializeField]
	public int TurnRemainPrevStage;			// 前のステージでのTurnRemain（ギミック回収用のバックアップ）

	[SerializeField]
	public int DogTurnMax;			// 犬の褒美条件ターン
	[SerializeField]
	public int StageRevision;		// ステージが再抽選されたか
	[SerializeField]
	public int StageLevel;			// ステージ状態

	[SerializeField]
	public int FriendSelect;		// フレンド状態
	[SerializeField]
	public List<int> ItemUseCnt;    //1プレイ中で使用したアイテムの回数
	[SerializeField]
	public List<int> ItemUseStage;  //使用したアイテムの使用可能なステージ
	/// <summary>
	/// This is the only float field. All_Num truncates it toward zero before adding it, so a gauge
	/// of 2.9 adds 2.
	/// </summary>
	[SerializeField]
	public float SeishunGauge;		//青春ゲージ
	[SerializeField]
	public List<int> GimmickEXPParam; //ギミック回収数(exp分)
	[SerializeField]
	public int UseItem_017;			// 使用アイテム(017)
	[SerializeField]
	public int RetryNum;			// リトライボタンを連打する調査用データ

	[SerializeField]
	public List<int> CharaParam;	// Chara Paramater

	// バージョン
	private readonly int VERSION = 121 ;

	//===================================================
	// セーブ項目＋加算程度の値を 1つでも追加したら
	// VERSION を加算すると良い。
	//===================================================

	//===================================
	public GameSaveRecord() {
	}

	//===================================
	public void Init() {
		// Each call replaces the lists with new empty instances. Clear, by contrast, empties the
		// existing instances in place.
		UseItem			= new List<int>();
		AvatarAffect	= new List<int>();
		Route 			= new List<int>();
		Chara			= new List<int>();
		MapItem			= new List<int>();
		MapItemHash		= new List<int>();
		Gimmick			= new List<int>();
		MissionUseGmkCnt = new List<int>();
		ResultAreaStar	= new List<int>();
		ResultStageScore	= new List<int>();
		ResultItem		= new List<int>();
		ItemUseCnt		= new List<int>();
		ItemUseStage	= new List<int>();
		GimmickEXPParam = new List<int>();
		CharaParam		= new List<int>();
	}

	//===================================
	public void Clear() {
		// Version is restamped here, so a record that has been cleared always passes
		// IsVersionMatch.
		Version				= VERSION;

		// A fresh record starts at area 1 and stage 1 rather than 0.
		GameState			= GameSaveData.GameStateE.NoGame;
		AreaID				= 1;
		StageID				= 1;
		Flags				= 0;
		TurnUsed			= 0;
		TurnRemain			= 0;
		TimeRemain			= 0;
		HeartRemain			= 0;
		HeartMax			= 0;
		ScoreArea			= 0;
		ScoreStage			= 0;
		NakamaNumTotal		= 0;
		GoldArea			= 0;
		GoldStage			= 0;
		SeishunNumArea		= 0;
		SeishunNumStage		= 0;
		SeishunPutyNumArea	= 0;
		SeishunPutyNumStage	= 0;
		StepArea			= 0;
		StepStage			= 0;

		// The lists are emptied rather than reallocated, so any reference to them held elsewhere
		// also sees them emptied.
		UseItem.Clear();
		AvatarAffect.Clear();
		Route.Clear();
		Route_IndexWrite	= 0;
		Route_IndexRead		= 0;
		Route_NumWrite		= 0;
		Route_NumRead		= 0;

		Chara.Clear();
		MapItem.Clear();
		MapItemHash.Clear();
		TurnRemainCollection	= 0;
		Gimmick.Clear();
		
		DogValue			= 0;
		MissionUseGmkCnt.Clear();
		MissionComboMax		= 0;
		MissionLineLostCnt	= 0;
		MissionLineCnt		= 0;
		MissionLineMax		= 0;
		MissionCapsuleCnt	= 0;

		ResultAreaScore		= 0;
		ResultAreaStar.Clear();
		ResultStageScore.Clear();
		ResultItem.Clear();
		ResultAreaGold		= 0;
		ResultAreaGoldAll	= 0;
		
		GainKakinItemID		= 0;
		UseItemID			= 0;
		UseItemHash			= 0;
		UseItemBuy			= 0;
		RetryHash			= 0;

		DebugFlag			= 0;

		SecurityCode		= 0;
		TurnRemainPrevStage	= 0;
		// DogTurnMax starts from a constant rather than 0, so even a freshly cleared record has a
		// nonzero check sum.
		DogTurnMax			= GameWorkDog.DOG_WAITTURN_HOME ;
		StageRevision		= 0;
		StageLevel			= 0;
		FriendSelect		= 0;

		ItemUseCnt.Clear();
		ItemUseStage.Clear();
		SeishunGauge = 0.0f;

		GimmickEXPParam.Clear();
		UseItem_017 = 0;

		RetryNum = 0;

		CharaParam.Clear();
	}

	//===================================
	// 各要素を加算
	public int All_Num() {
		// The result is the sum of the scalar fields plus every element of each list field.
		// Because it is a plain sum, element order and list boundaries do not matter, and empty
		// lists add nothing.
		int All = 0;

		// 固定要素加算
		All += Version;
		// The enum adds its underlying integer value; NoGame contributes whatever number that
		// member has.
		All += (int)GameState;
		All += AreaID;
		All += StageID;
		All += Flags;
		All += TurnUsed;
		All += TurnRemain;
		All += TimeRemain;
		All += HeartRemain;
		All += HeartMax;
		All += ScoreArea;
		All += ScoreStage;
		All += NakamaNumTotal;
		All += GoldArea;
		All += GoldStage;
		All += SeishunNumArea;
		All += SeishunNumStage;
		All += SeishunPutyNumArea;
		All += SeishunPutyNumStage;
		All += StepArea;
		All += StepStage;

		// 動的要素加算
		int no;
		// For example, UseItem {3, 4} and UseItem {7} contribute the same 7 to the sum.
		for(no=0; no<UseItem.Count; no++){
			All += UseItem[no];
		}
		for(no=0; no<AvatarAffect.Count; no++){
			All += AvatarAffect[no];
		}
		for(no=0; no<Route.Count; no++){
			All += Route[no];
		}
		All += Route_IndexWrite;
		All += Route_IndexRead;
		All += Route_NumWrite;
		All += Route_NumRead;
		for(no=0; no<Chara.Count; no++){
			All += Chara[no];
		}
		for(no=0; no<MapItem.Count; no++){
			All += MapItem[no];
		}
		for(no=0; no<MapItemHash.Count; no++){
			All += MapItemHash[no];
		}
		All += TurnRemainCollection;
		for(no=0; no<Gimmick.Count; no++){
			All += Gimmick[no];
		}

		All += DogValue;
		for(no=0; no<MissionUseGmkCnt.Count; no++){
			All += MissionUseGmkCnt[no];
		}
		All += MissionComboMax;
		All += MissionLineLostCnt;
		All += MissionLineCnt;
		All += MissionLineMax;
		All += MissionCapsuleCnt;

		All += ResultAreaScore;
		for(no=0; no<ResultAreaStar.Count; no++){
			All += ResultAreaStar[no];
		}
		for(no=0; no<ResultStageScore.Count; no++){
			All += ResultStageScore[no];
		}
		for(no=0; no<ResultItem.Count; no++){
			All += ResultItem[no];
		}
		All += ResultAreaGold;
		All += ResultAreaGoldAll;
		
		All += GainKakinItemID;
		All += UseItemID;
		All += UseItemHash;
		All += UseItemBuy;
		All += RetryHash;
		All += DebugFlag;
		
		All += TurnRemainPrevStage;
		All += DogTurnMax;
		All += StageRevision;
		All += StageLevel;
		All += FriendSelect;
		
		for(no=0;no<ItemUseCnt.Count;no++){
			All += ItemUseCnt[no];
		}
		for(no=0;no<ItemUseStage.Count;no++){
			All += ItemUseStage [no];
		}
		// The cast truncates the fraction, so gauge changes inside the same whole number leave the
		// sum unchanged.
		All += (int)SeishunGauge;
		for(no=0;no<GimmickEXPParam.Count;no++){
			All += GimmickEXPParam[no];
		}
		All += UseItem_017;
		All += RetryNum;
		for(no=0;no<CharaParam.Count;no++){
			All += CharaParam[no];
		}
		// 値は 16ビットに抑える
		All = All & 0x0000ffff;

		// Int addition wraps on overflow in an unchecked context, but the low 16 bits still equal
		// the true sum modulo 65536. A sum of 70000 returns 4464, and a sum of -1 returns 65535.
		return All;
	}

	//===================================
	// 譁ｰ譌ｧ繧ｻ繝ｼ繝匁嶌蠑上メ繧ｧ繝・け
	public bool IsVersionMatch() {
		// A record whose Version was never set by Clear, or was loaded with a different number,
		// returns false.
		return (Version == VERSION);
	}

	//===================================
	// 不正チェック
	public bool IsSecurityCodeMatch() {
		// All_Num is recomputed on every call. A changed field without a matching SecurityCode
		// update makes this false, unless the two 16-bit sums happen to coincide.
		return ( SecurityCode == All_Num() );
	}
}
