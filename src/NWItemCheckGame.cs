/*
 * Sends a number of seishun coins to item_check_game.php and stores the Seishun_info value from
 * the reply in m_Respons as a string. Connect sets the count and calls Post, returning the
 * instance.
 */
using UnityEngine;

// ゲーム中コイン数確認
public class	NWItemCheckGame	:	NetWorkBase {
	// 使用青春コインの個数
	private int m_ArgSCoinNum;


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
		m_RequestAPI = "item_check_game.php";
	}

	// ポスト用データ作成
	public	override	void SetPost()
	{
		m_Form.AddField( "seishun_num", m_ArgSCoinNum );
	}

	
	// リターンデータ取得
	public	override	void GetReturnData ()
	{
		base.GetReturnData();

		
		if ( !m_MsgData.ContainsKey( "Seishun_info" ) ) {
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		// アイテム情報
		m_Respons.SeishunCoinNum = m_MsgData[ "Seishun_info" ].ToString();
		
		return;
		
	}




	
	/// <summary>
	/// 通信開始（public)
	/// </summary>
	public	NWItemCheckGame	Connect( int _sCoinNum )
	{

		// 使用青春コイン数取得
		m_ArgSCoinNum = _sCoinNum;
		
		Post();

		return	this;

	}




	[System.Serializable]
	// リターンデータクラス
	public class Respons {
		// 青春コイン保有数
		public string SeishunCoinNum { get; set; }
	}



}
