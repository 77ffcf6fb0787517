/*
 * Asks game_reward_choice.php for the outcome of a draw, sending only the request hash. The reply
 * is parsed into lists of items, new tama, winning lots, losing lots and rewards, plus three coin
 * and gold totals. GetReturnData checks all six required keys before it parses any of them, so a
 * reply missing one sets PARAMNONE without touching m_Respons. Connect stores the hash and calls
 * Post, returning the instance so its GetRespons can be read later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ゲーム中ロット処理
public class	NWGameRewardChoice	:	NetWorkBase {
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
		m_RequestAPI = "game_reward_choice.php";
	}

	// ポスト用データ作成
	public	override	void SetPost()
	{
		// Formatted as text because AddField has no uint overload; the default hash 0 is sent as
		// "0".
		m_Form.AddField( "request_hash", string.Format("{0}", m_ArgRequestHashID) );
	}

	
	// リターンデータ取得
	public	override	void GetReturnData ()
	{
		base.GetReturnData();


		// Each key is checked on its own with the same outcome: the first missing key sets
		// PARAMNONE and returns before any parsing.
		if ( !m_MsgData.ContainsKey( "User_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if ( !m_MsgData.ContainsKey( "Item_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if ( !m_MsgData.ContainsKey( "Tama_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if ( !m_MsgData.ContainsKey( "Hit_lot" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if ( !m_MsgData.ContainsKey( "Off_lot" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		if ( !m_MsgData.ContainsKey( "Reward_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// ユーザー情報：ステージ情報
		IList User_info = (IList)m_MsgData[ "User_info" ];
		// These are single totals; with several User_info entries, the last one's values stay.
		foreach ( IDictionary data in User_info ) {

			m_Respons.seishun_coin = data["seishun_coin"].ToString();
			m_Respons.life_coin = data["life_coin"].ToString();
			m_Respons.gold = data["gold"].ToString();
			
		}
		
		// アイテム情報
		IList Item_info = (IList)m_MsgData[ "Item_info" ];
		foreach ( IDictionary data in Item_info ) {
			// This list and the four below are appended to, so records from an earlier call on the
			// same instance remain ahead of the new ones.
			m_Respons.item_record.Add(
				new Item_info_record {
					item_id = data["item_id"].ToString(),
					item_num = data["item_num"].ToString()
				} );
		}
		
		// 新規タマ情報
		IList Tama_info = (IList)m_MsgData[ "Tama_info" ];
		foreach ( IDictionary data in Tama_info ) {
			m_Respons.tama_record.Add(
				new Tama_info_record {
					tama_id = data["tama_id"].ToString(),
					tama_num = data["tama_num"].ToString()
				} );
		}
		
		/// 当選くじ情報取得
		IList Hit_lot = (IList)m_MsgData[ "Hit_lot" ];
		// Hit_lot, Off_lot and Reward_info all use Result_info_record with item_type, item_id and
		// item_num, so the three lists differ only in the key they came from.
		foreach ( IDictionary data in Hit_lot ) {
			m_Respons.hit_lot.Add(
				new Result_info_record {
					item_type = data["item_type"].ToString(),
					item_id = data["item_id"].ToString(),
					item_num = data["item_num"].ToString()
				} );
		}
		
		/// 外れくじ情報取得
		IList Off_lot = (IList)m_MsgData[ "Off_lot" ];
		foreach ( IDictionary data in Off_lot ) {
			m_Respons.off_lot.Add(
				new Result_info_record {
					item_type = data["item_type"].ToString(),
					item_id = data["item_id"].ToString(),
					item_num = data["item_num"].ToString()
				} );
		}

		/// 取得報酬情報取得
		IList Reward_info = (IList)m_MsgData[ "Reward_info" ];
		foreach ( IDictionary data in Reward_info ) {
			m_Respons.reward_item.Add(
				new Result_info_record {
					item_type = data["item_type"].ToString(),
					item_id = data["item_id"].ToString(),
					item_num = data["item_num"].ToString()
				} );
		}
		
		return;
	}




	
	/// <summary>
	/// 通信開始（public)
	/// </summary>
	public	NWGameRewardChoice	Connect( uint _requestHash = 0 )
	{
		// The hash defaults to 0 and is sent even then.
		m_ArgRequestHashID = _requestHash;

		Post();

		return	this;

	}
	




	[System.Serializable]
	// リターンデータクラス:アイテム
	public class Item_info_record {
		public string item_id { get; set; }
		public string item_num { get; set; }
	}


	[System.Serializable]
	// リターンデータクラス:新規タマ
	public class Tama_info_record {
		public string tama_id { get; set; }
		public string tama_num { get; set; }
	}

	[System.Serializable]
	// リターンデータクラス:くじ結果
	public class Result_info_record {
		public string item_type { get; set; }
		public string item_id { get; set; }
		public string item_num { get; set; }
	}


	/// <summary>
	/// The five lists gain entries on each parse, while the three totals are properties that are
	/// overwritten.
	/// </summary>
	[System.Serializable]
	// リターンデータクラス
	public class Respons {
		// アイテム情報
		public List<Item_info_record> item_record = new List<Item_info_record>();
		// 新規タマ
		public List<Tama_info_record> tama_record = new List<Tama_info_record>();
		// 当選くじ
		public List<Result_info_record> hit_lot = new List<Result_info_record>();
		// 外れくじ
		public List<Result_info_record> off_lot = new List<Result_info_record>();
		// 獲得報酬
		public List<Result_info_record> reward_item = new List<Result_info_record>();

		// 青春コインの数
		public string seishun_coin { get; set; }
		// 生命保険コインの数
		public string life_coin { get; set; }
		// ゴールドの数
		public string gold { get; set; }

	}



}
