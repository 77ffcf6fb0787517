/*
 * Starts a stage by sending the area, stage, carried items, level, request hash and a friend value
 * to game_start.php, then reads user, area and reward data from the reply. Connect turns each
 * PutItemRecord into a small JSON object string, stores all arguments and calls Post. SetPost
 * sends each of those strings as a put_items[] field. GetReturnData checks and parses User_info,
 * Area_info and Reward_info in that order, so a missing later key still leaves the earlier parts
 * filled.
 */
using UnityEngine;
using	System.Collections;
using	System.Collections.Generic;
using System.Text;


// ゲーム開始
public class	NWGameStart	:	NetWorkBase {
	// エリアID
	private int m_ArgAreaID;
	// ステージID
	private int m_ArgStageID;
	// 持ち込みアイテム
	private string[] m_ArgPutItemID;

	// 持ち込みアイテム用構造体
	public	class	PutItemRecord	{
		public	uint		ArgHashID;			// ハッシュID
		/// <summary>
		/// Item and capsule types are this class's nested ItemType and CapsuleType, which Connect
		/// writes as their integer values.
		/// </summary>
		public	ItemType	ArgItemType;		// アイテムタイプ
		public	int			ArgItemParam;		// パラメータ
		public	CapsuleType	ArgCapsuleType;		// カプセルタイプ
	}



	// 使用回数
	private int m_ArgLevel;

	// 通信時のハッシュID
	private uint m_ArgRequestHashID;

	//　援軍情報
	private int m_ArgFriend;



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
		m_RequestAPI = "game_start.php";
	}

	// ポスト用データ作成
	public	override	void SetPost()
	{
		m_Form.AddField( "sel_areaid", m_ArgAreaID );
		m_Form.AddField( "sel_stageid", m_ArgStageID );
		// One put_items[] field is added per carried item, so an empty array sends none.
		foreach ( var item in m_ArgPutItemID ) {
			m_Form.AddField( "put_items[]", item );
		}
		m_Form.AddField( "sel_level", m_ArgLevel );
		m_Form.AddField( "request_hash", string.Format("{0}", m_ArgRequestHashID) );
		m_Form.AddField( "sel_friend", m_ArgFriend );
	}

	
	// リターンデータ取得
	public	override	void GetReturnData ()
	{
		base.GetReturnData();



		// A missing User_info stops the method before anything is parsed.
		if ( !m_MsgData.ContainsKey( "User_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// ユーザー情報
		IList User_info = (IList)m_MsgData[ "User_info" ];
		foreach ( IDictionary data in User_info ) {

			m_Respons.UserTicket = data["user_ticket"].ToString();
			m_Respons.UserTicketMax = data["user_ticket_max"].ToString();
			m_Respons.NextRecoveryTime = data["next_recovery_time"].ToString();
			m_Respons.OnceRecoveryTime = data["once_recovery_time"].ToString();
			m_Respons.Gold = data["user_gold"].ToString();
			m_Respons.SeishunCoin = data["user_coin"].ToString();
			m_Respons.ServerTime = data["server_time"].ToString();

		}



		// This key is checked only after User_info has been copied, so PARAMNONE here leaves the
		// user values already set.
		if ( !m_MsgData.ContainsKey( "Area_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// ユーザー情報：ステージ情報
		IList Area_info = (IList)m_MsgData[ "Area_info" ];
		foreach ( IDictionary data in Area_info ) {

			m_Respons.AreaID = data["area_id"].ToString();
			m_Respons.Level = data["level"].ToString();
			m_Respons.StageNum = data["stage_num"].ToString();

		}



		if ( !m_MsgData.ContainsKey( "Reward_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		// リワード情報取得
		IList Reward_info = (IList)m_MsgData[ "Reward_info" ];
		foreach ( IDictionary data in Reward_info ) {
			// RewardRecord is appended to; reward_item and reward_num map to RewardItemID and
			// RewardItemNum.
			m_Respons.RewardRecord.Add(
				new Reward_info_record {
					RewardKind = data["reward_kind"].ToString(),
					RewardItemID = data["reward_item"].ToString(),
					RewardItemNum = data["reward_num"].ToString()
				} );
		}

		return;
	}




	
	/// <summary>
	/// 通信開始（public)
	/// </summary>
	public	NWGameStart	Connect( int _areaID, int _stageID, PutItemRecord[] _item, uint _requestHash = 0, int _level = 0, int _friend = 0 )
	{

		// エリアID取得
		m_ArgAreaID = _areaID;
		m_ArgStageID = _stageID;

		// One string is built per PutItemRecord, as a JSON object whose values are all quoted. For
		// example, hash 12, ItemType.GOLD, param 500 and CapsuleType.SILVER give
		// {"hash_id":"12","item_type":"1","item_param":"500","capsule_type":"2"}.
		m_ArgPutItemID = new string[_item.Length];
		for ( int i = 0; i < _item.Length; i++ ) {
			StringBuilder sb = new StringBuilder();
			sb.Append( "{\"hash_id\":\"" ).AppendFormat("{0}", _item[i].ArgHashID)
				.Append( "\",\"item_type\":\"" ).AppendFormat("{0}", (int)_item[i].ArgItemType)
				.Append( "\",\"item_param\":\"" ).AppendFormat("{0}", _item[i].ArgItemParam)
				.Append( "\",\"capsule_type\":\"" ).AppendFormat("{0}", (int)_item[i].ArgCapsuleType)
				.Append( "\"}" );

			m_ArgPutItemID[i] = sb.ToString();

		}

		// The hash, level and friend values default to 0, and SetPost sends them even when they
		// are 0.
		m_ArgRequestHashID = _requestHash;
		
		//使用回数
		m_ArgLevel = _level;

		// 援軍
		m_ArgFriend = _friend;

		
		Post();
		return	this;
	}
	




	[System.Serializable]
	// リターンデータクラス:リワード情報
	public class Reward_info_record {
		public string RewardKind { get; set; }
		public string RewardItemID { get; set; }
		public string RewardItemNum { get; set; }
	}


	[System.Serializable]
	// リターンデータクラス
	public class Respons {
		// ユーザーチケット残数
		public string UserTicket;
		//  ユーザーチケット最大値
		public string UserTicketMax;
		// 次回回復時間
		public string NextRecoveryTime;
		// 部分回復時間
		public string OnceRecoveryTime;
		// ユーザー所持ゴールド
		public string Gold;
		// ユーザー所持コイン
		public string SeishunCoin;
		// サーバ現在時刻
		public string ServerTime;
		//　エリアID
		public string AreaID;
		// 難易度
		public string Level;
		// ステージ数
		public string StageNum;
		// チケットリワード情報
		public List<Reward_info_record> RewardRecord = new List<Reward_info_record>();
	}



	/// <summary>
	/// The implicit values are NONE 0, GOLD 1 and SILVER 2, and these are the numbers written to
	/// capsule_type.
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
