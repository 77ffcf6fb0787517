/*
 * Sends a stage's end-of-game result to game_result.php and turns the reply into a Respons object.
 * Connect stores its arguments in the m_Arg fields and calls Post. SetPost builds the form from
 * those fields. GetReturnData first calls the base version. It then copies Result_info into
 * m_Respons, and for stage ID 5 only it also copies User_info, Clctitem_info, Area_info and
 * Tama_info. Connect returns the instance itself, so the caller can keep it and read GetRespons
 * later. Every value taken from the reply is stored as a string.
 */
using UnityEngine;
using	System.Collections;
using	System.Collections.Generic;

// ゲーム結果送信
public class	NWGameResult	:	NetWorkBase {
	//　ゲームクリア状態
	private int m_ArgMission;
	//  獲得スコア
	private int m_ArgScore;
	// エリアID
	private int m_ArgAreaID;
	// ステージID
	private int m_ArgStageID;
	// 姫ステージクリアフラグ
	private int m_ArgClearFlag;
	// 姫ステージ救助人数
	private int m_ArgPeoples;
	// 姫ステージ救助手数
	private int m_ArgSteps;
	// 取得アイテムハッシュID
	private uint[] m_ArgPickedItemHashID;
	// 通信時のハッシュID
	private uint m_ArgRequestHashID;



	/// <summary>
	/// Respons
	/// </summary>
	// jsonデータ保存用
	[SerializeField] Respons m_Respons  = new Respons();
	// ゲッター
	public	Respons GetRespons
	{
		get
		{
			return m_Respons;
		}
	}

	//通信クラス名
	public	override void SetRequestAPI()
	{
		m_RequestAPI = "game_result.php";
	}

	// ポスト用データ作成
	public	override	void SetPost()
	{
		m_Form.AddField( "mission_clear", m_ArgMission );
		m_Form.AddField( "get_score", m_ArgScore );
		m_Form.AddField( "goto_area_id", m_ArgAreaID );
		m_Form.AddField( "goto_stage_id", m_ArgStageID );
		m_Form.AddField( "clear_flag", m_ArgClearFlag );
		m_Form.AddField( "get_peoples", m_ArgPeoples );
		m_Form.AddField( "get_steps", m_ArgSteps );
		// One picked_itemid[] field is added per hash, so an empty array sends none; the [] suffix
		// lets a PHP endpoint gather the repeated fields into one array. Each uint is formatted as
		// a string because AddField takes an int or a string, and a uint such as 3000000000 does
		// not fit in an int.
		foreach ( var picked in m_ArgPickedItemHashID ) {
			m_Form.AddField( "picked_itemid[]", string.Format( "{0}", picked ) );
		}
		m_Form.AddField( "request_hash", string.Format("{0}", m_ArgRequestHashID) );
	}

	
	// リターンデータ取得
	public	override	void GetReturnData ()
	{
		base.GetReturnData();


		// Without Result_info nothing is parsed, m_ErrorStatus becomes PARAMNONE and m_Respons
		// keeps whatever it held.
		if ( !m_MsgData.ContainsKey( "Result_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		IList Result_info = (IList)m_MsgData[ "Result_info" ];
		// If Result_info holds several entries, the arrays and ResultGold end up with the last
		// entry's values, while the list fields gain records from every entry.
		foreach ( IDictionary data in Result_info ) {
			IList iList;
			
			//  スステージスコア
			iList = (IList)data["stage_score"];
			// A fresh five-slot array is filled from index 0 up to the reply list's count; with a
			// three-item list, slots 3 and 4 stay null. The same pattern is used for stage_star,
			// bonus_score and bonus_gold.
			m_Respons.ResultStageScore = new string[5];
			for ( int i = 0; i < iList.Count; i++ ) {
				m_Respons.ResultStageScore[i] = iList[i].ToString();
			}

			// ステージ星
			iList = (IList)data["stage_star"];
			m_Respons.ResultStageStar = new string[5];
			for ( int i = 0; i < iList.Count; i++ ) {
				m_Respons.ResultStageStar[i] = iList[i].ToString();
			}

			//  コレクション情報
			iList = (IList)data["clctitem"];
			// Records are appended to ResultClctItem, so anything it held from an earlier call on
			// this instance stays ahead of them.
			foreach ( IDictionary clctRecord in iList ) {
				m_Respons.ResultClctItem.Add(
					new Clct_info_record {
						ClctItemID = clctRecord["clctitem_id"].ToString(),
						ClctItemNum = clctRecord["clctitem_num"].ToString()
					} );
			}

			// チャレンジカプセル
			iList = (IList)data["capsule"];
			foreach ( IDictionary capsuleData in iList){
				m_Respons.ResultCapsule.Add(
					new Capsule_info_record {
						CapsuleType = CapsuleType.NONE.ToString(),
						ItemType = capsuleData["item_type"].ToString(),	// 0:無し 1：ゴールド 2:誕生ボール 3:レア 4:アイテム
						ItemParam = capsuleData["item_param"].ToString()
					} );
			}

			//  取得ゴールド
			m_Respons.ResultGold = data["gold"].ToString();

			// ボーナススコア
			iList = (IList)data["bonus_score"];
			m_Respons.ResultBonusScore = new string[5];
			for ( int i = 0; i < iList.Count; i++ ) {
				m_Respons.ResultBonusScore[i] = iList[i].ToString();
			}

			// ボーナスゴールド
			iList = (IList)data["bonus_gold"];
			m_Respons.ResultBonusGold = new string[5];
			for ( int i = 0; i < iList.Count; i++ ) {
				m_Respons.ResultBonusGold[i] = iList[i].ToString();
			}

			// ボーナス星
			iList = (IList)data["bonus_tama"];
			// Each bonus_tama entry is itself a list read at indexes 0 to 8, so it must hold at
			// least nine values; any extra ones are ignored. One nine-string array is added to
			// ResultBonusTama per entry.
			for ( int i = 0; i < iList.Count; i++ ) {
				IList starList = (IList)iList[i];
				m_Respons.ResultBonusTama.Add( new string[] {
					starList[0].ToString(),
					starList[1].ToString(),
					starList[2].ToString(),
					starList[3].ToString(),
					starList[4].ToString(),
					starList[5].ToString(),
					starList[6].ToString(),
					starList[7].ToString(),
					starList[8].ToString()
				} );
			}
		}


		// 姫戦救助完了情報（ステージ5クリア時のみ）
		if ( m_ArgStageID == 5 ) {

			// This block depends on m_ArgStageID, which Connect sets, so the stage argument given
			// to Connect decides whether the four extra keys are required.
			IList iList;

			// The four keys are checked together, but Result_info has already been copied by now,
			// so a PARAMNONE return here leaves the result fields filled and the stage-5 fields
			// empty.
			if ( !m_MsgData.ContainsKey( "User_info" )
				|| !m_MsgData.ContainsKey( "Clctitem_info" )
				|| !m_MsgData.ContainsKey( "Area_info" )
				|| !m_MsgData.ContainsKey( "Tama_info" ) ) {
				m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
				return;
			}

			
			// ユーザー情報
			IList User_info = (IList)m_MsgData[ "User_info" ];
			// With several User_info entries, the four totals keep the last entry's values.
			foreach ( IDictionary data in User_info ) {

				m_Respons.UserGold = data["user_gold"].ToString();
				m_Respons.TotalScore = data["total_score"].ToString();
				m_Respons.TotalPeoples = data["total_peoples"].ToString();
				m_Respons.TotalSteps = data["total_steps"].ToString();
			}


			// コレクション情報
			IList Clctitem_info = (IList)m_MsgData[ "Clctitem_info" ];
			foreach ( IDictionary data in Clctitem_info ) {
				m_Respons.ClctRecord.Add(
					new Clct_info_record {
						ClctItemID = data["clctitem_id"].ToString(),
						ClctItemNum = data["clctitem_num"].ToString()
					} );
			}


			// 解放エリア情報
			IList Area_info = (IList)m_MsgData[ "Area_info" ];
			// AreaStar is built from indexes 0 to 4 of area_star, so that list needs at least five
			// values. The last Area_info entry sets AreaID, AreaStar and AreaScore.
			foreach ( IDictionary data in Area_info ) {
				m_Respons.AreaID = data["area_id"].ToString();
				iList = (IList)data["area_star"];
				m_Respons.AreaStar = new string[5] {
					iList[0].ToString(),
					iList[1].ToString(),
					iList[2].ToString(),
					iList[3].ToString(),
					iList[4].ToString()
				};
				m_Respons.AreaScore = data["area_score"].ToString();
			}
			
			// 新規タマ情報
			IList Tama_info = (IList)m_MsgData[ "Tama_info" ];
			foreach ( IDictionary data in Tama_info ) {
				m_Respons.TamaRecord.Add(
					new Tama_info_record {
						TamaID = data["tama_id"].ToString(),
						TamaNum = data["tama_num"].ToString()
					} );
			}


		}


		return;
	}




	
	/// <summary>
	/// 通信開始（public)
	/// </summary>
	public	NWGameResult	Connect( int _ArgMission, int _ArgScore, int _ArgAreaID, int _ArgStageID, int _ArgClearFlag, int _ArgPeoples, int _ArgSteps, uint[] _ArgPickedItemHashID, int _ArgBonusScore, int _ArgBonusGold, int[] _ArgBonusTama, uint _ArgRequestHashID = 0 )
	{

		m_ArgMission = _ArgMission;
		m_ArgScore = _ArgScore;
		m_ArgAreaID = _ArgAreaID;
		m_ArgStageID = _ArgStageID;
		m_ArgClearFlag = _ArgClearFlag;
		m_ArgPeoples = _ArgPeoples;
		m_ArgSteps = _ArgSteps;
		m_ArgPickedItemHashID = _ArgPickedItemHashID;
		// The hash defaults to 0, and SetPost still sends it as request_hash "0".
		m_ArgRequestHashID = _ArgRequestHashID;
		// Post comes after every field is assigned, because SetPost and the stage-5 check in
		// GetReturnData read these fields.
		Post();
		return	this;
	}
	




	//-------------------------------------------------------------------
	// リターン用クラス
	[System.Serializable]
	// コレクション情報
	public class Clct_info_record {
		public string ClctItemID { get; set; }
		public string ClctItemNum { get; set; }
	}
	/// <summary>
	/// Filled only from Tama_info, in the stage-5 branch.
	/// </summary>
	[System.Serializable]
	// 新規タマ情報
	public class Tama_info_record {
		public string TamaID { get; set; }
		public string TamaNum { get; set; }
	}

	[System.Serializable]
	/// <summary>
	///  チャレンジ報酬
	/// </summary>
	public class Capsule_info_record {
		public string CapsuleType { get; set; }
		public string ItemType { get; set; }
		public string ItemParam { get; set; }
	}



	/// <summary>
	/// Respons holds both parts of the reply: the first group is filled only for stage 5, and the
	/// Result fields are filled for every reply that has Result_info.
	/// </summary>
	[System.Serializable]
	// リターンデータクラス
	public class Respons {
		// ユーザーゴールド額
		public string UserGold;
		// トータルスコア
		public string TotalScore;
		// トータル救助人数
		public string TotalPeoples;
		// トータル救助手数
		public string TotalSteps;
		// 解放エリアID
		public string AreaID;
		// 解放エリア星獲得情報
		public string[] AreaStar;
		// 解放エリアスコア情報
		public string AreaScore;
		// コレクション数情報
		public List<Clct_info_record> ClctRecord =new List<Clct_info_record>();
		//  新規タマ情報
		public List<Tama_info_record> TamaRecord = new List<Tama_info_record>();

		// リザルト情報
		// ステージスコアリスト
		public string[] ResultStageScore;
		// ステージ星獲得情報
		public string[] ResultStageStar;
		//  ステージコレクション情報
		public List<Clct_info_record> ResultClctItem =new List<Clct_info_record>();
		// チャレンジカプセル取得情報
		public List<Capsule_info_record> ResultCapsule =new List<Capsule_info_record>();

		// 取得ゴールド数
		public string ResultGold;
		// ボーナススコアリスト
		public string[] ResultBonusScore;
		// ボーナスゴールドリスト
		public string[] ResultBonusGold;
		// ボーナス星獲得リスト
		public List<string[]> ResultBonusTama =new List<string[]>();
	}



	/// <summary>
	/// The values are NONE 0, GOLD 1 and SILVER 2; GetReturnData uses only the name of NONE.
	/// </summary>
	public	enum	CapsuleType : int
	{
		NONE = 0,
		GOLD,
		SILVER
	};
	// ステージゴールしたタイミングで出現するカプセルの中身タイプ
	public	enum	ItemType:int
	{
		// 無し
		NONE = 0,
		// ゴールド 
		GOLD = 1,
		// 誕生ボール
		SEISHUNBALL = 2,
		// レア 
		COLLECTION = 3,
		// アイテム
		ITEM = 4
	};




}
