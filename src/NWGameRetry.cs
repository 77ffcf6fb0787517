/*
 * Posts the stage ID, the request hash and the continue method to game_retry.php, then copies the
 * User_info values into m_Respons as strings. Connect stores its three arguments and calls Post,
 * returning the instance so GetRespons can be read later. The two optional arguments default to 0.
 */
using UnityEngine;
using	System.Collections;
using	System.Collections.Generic;


// ゲーム中コンティニュー
public class	NWGameRetry	:	NetWorkBase {
	// ステージID
	private int m_ArgStageID;

	// 通信時のハッシュID
	private uint m_ArgRequestHash;

	// コンティニュー方法
	private	int m_ArgUseRecovery;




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
		m_RequestAPI = "game_retry.php";
	}

	// ポスト用データ作成
	public	override	void SetPost()
	{
		m_Form.AddField( "sel_stageid", m_ArgStageID );
		// The uint hash is formatted as a string, since AddField takes an int or a string and a
		// uint above int.MaxValue would not fit in an int.
		m_Form.AddField( "request_hash", string.Format("{0}", m_ArgRequestHash) );
		m_Form.AddField( "use_recovery", m_ArgUseRecovery );
		
	}

	
	// リターンデータ取得
	public	override	void GetReturnData ()
	{
		base.GetReturnData();


		// A missing User_info sets PARAMNONE and leaves m_Respons as it was.
		if ( !m_MsgData.ContainsKey( "User_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// ユーザー情報：ステージ情報
		IList User_info = (IList)m_MsgData[ "User_info" ];
		// All eight keys are read from each entry; with several entries, the last one's values
		// remain.
		foreach ( IDictionary data in User_info ) {

			m_Respons.UserTicket = data["user_ticket"].ToString();
			m_Respons.UserTicketMax = data["user_ticket_max"].ToString();
			m_Respons.NextRecoveryTime = data["next_recovery_time"].ToString();
			m_Respons.OnceRecoveryTime = data["once_recovery_time"].ToString();
			m_Respons.LifeCoin = data["life_coin"].ToString();
			m_Respons.SeishunCoin = data["seishun_coin"].ToString();
			m_Respons.AdRecoveryFlag = data["ad_recovery_flag"].ToString();
			m_Respons.ServerTime = data["server_time"].ToString();

		}
		
		return;
	}




	
	/// <summary>
	/// 通信開始（public)
	/// </summary>
	public	NWGameRetry	Connect( int _stageID, int _useRecovery = 0, uint _requestHash = 0 )
	{
		m_ArgStageID = _stageID;
		// Sent unchanged as use_recovery; when omitted it is 0.
		m_ArgUseRecovery = _useRecovery;
		m_ArgRequestHash = _requestHash;
		Post();

		return	this;

	}



	[System.Serializable]
	// リターンデータクラス
	public class Respons {
		// ユーザーチケット残数
		public string UserTicket { get; set; }
		//  ユーザーチケット最大値
		public string UserTicketMax { get; set; }
		// 次回回復時間
		public string NextRecoveryTime { get; set; }
		// 部分回復時間
		public string OnceRecoveryTime { get; set; }
		// 生命保険コイン保有数
		public string LifeCoin { get; set; }
		// 青春コイン保有数
		public string SeishunCoin { get; set; }


		public string AdRecoveryFlag { get; set; }

		// サーバー現在時刻
		public string ServerTime { get; set; }

	}





}
