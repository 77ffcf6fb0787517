/*
 * Fetches three hash strings for a stage from get_stage_hash.php: Connect stores the stage ID for
 * SetPost, and GetReturnData copies the continue, item_use and item_buy values from the reply's
 * Hash_info list into m_Respons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ステージハッシュ取得通信
/// </summary>
public class NWStageHash : NetWorkBase 
{
    #region 通信固有変数
     
	private int	m_ArgStageID;		//ステージID
    
    /// <summary>
    /// 中身
    /// </summary>
    [SerializeField]
    private Respons m_Respons = new Respons();
	#endregion	
    #region マスタ詰め替えクラス
    /// <summary>
    /// 中身
    /// </summary>
    [System.Serializable]
    public class Respons
    {
        public string ContinueHash { get; set; }
        public string ItemUseHash { get; set; }
        public string ItemBuyHash { get; set; }
    }
    #endregion
    #region アクセッサ
    
    /// <summary>
    /// 通信完了結果取得
    /// </summary>
    public Respons GetRespons
    {
    	get{return	m_Respons;}
    }
    #endregion
    #region override関数
    public override void	SetRequestAPI()
    {
        m_RequestAPI =  "get_stage_hash.php";
	}
	public override void	SetPost()
	{
        //引数アクセス
        m_Form.AddField( "sel_stageid", m_ArgStageID );			//ステージID
    }
    public override void GetReturnData()
    {
		base.GetReturnData();
		
		// Without Hash_info the status becomes PARAMNONE and the three hashes are left as they
		// were.
		if( !m_MsgData.ContainsKey("Hash_info") )
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//ハッシュ情報
		System.Collections.IList hashlist = (System.Collections.IList)m_MsgData[ "Hash_info" ];
		// Every entry overwrites all three values, so only the last entry of the list is kept.
		foreach(System.Collections.IDictionary obj in hashlist)
		{
			//継続
			m_Respons.ContinueHash = obj[ "continue" ].ToString();
			//アイテム
			m_Respons.ItemUseHash = obj[ "item_use" ].ToString();
			//アイテム(購入)
			m_Respons.ItemBuyHash = obj[ "item_buy" ].ToString();
		}
    }

	/// <summary>
    /// 接続
    /// </summary>
	public NWStageHash Connect( int _stageID )
	{
		// Kept in a field because SetPost writes it into the form as an integer.
		m_ArgStageID = _stageID;

		//通信送信
		Post();
		
        return this;
    }
    #endregion
}
