/*
 * Fetches the notice list from get_notice.php, which takes no form fields of its own, and
 * GetReturnData turns each entry of the reply's Notice_list into a Notice_info_record kept in
 * m_Respons. Callers start it with Connect and read the records through GetRespons on the same
 * instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// お知らせ一覧通信
/// </summary>
public class NWNoticeList : NetWorkBase 
{
	/// <summary>
	/// 種類
	/// </summary>
	public enum PresentType
	{
		/// <summary>
		/// ADMIN is 0 and the following members count up by one, so AVATAR is 7.
		/// </summary>
		ADMIN = 0,		//管理者
		GOLD,			//金貨
		BALL,			//星貨			
		ITEM,			//アイテム
		TICKET,			//チケット
		COIN,			//青春コイン
		COLLECTION,		//コレクションアイテム
		AVATAR,			//アバター
	}
	
    /// <summary>
    /// 中身
    /// </summary>
    [SerializeField]
    private Respons m_Respons = new Respons();
	
    /// <summary>
    /// 中身
    /// </summary>
    [System.Serializable]
    public class Respons
    {
		/// <summary>
		/// Records are appended in the order the reply lists them.
		/// </summary>
		public System.Collections.Generic.List<Notice_info_record> NoticeListRecord = new System.Collections.Generic.List<Notice_info_record>();
    }

    /// <summary>
    /// 中身
    /// </summary>
    [System.Serializable]
    public class Notice_info_record
    {
		/// <summary>
		/// Each property holds the ToString result of one reply key, so numeric values arrive here
		/// as text.
		/// </summary>
		public string MessageNo
        {
            get;
            set;

        }
		public string PresentType
        {
            get;
            set;
        }
		public string PresentItemID
        {
            get;
            set;
        }
		public string PresentNum
        {
            get;
            set;
        }
		public string Message
        {
            get;
            set;

        }
    }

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
        m_RequestAPI =  "get_notice.php";

	}
	public override void	SetPost()
	{
   	}
    public override void GetReturnData()
    {
		base.GetReturnData();
        
		// Without Notice_list the error status becomes PARAMNONE and no records are added.
		if( !m_MsgData.ContainsKey("Notice_list"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		
		//お知らせ情報取得
		System.Collections.IList gachalist = (System.Collections.IList)m_MsgData[ "Notice_list" ];
		// Each element is read as a dictionary keyed by message_no, present_type, present_item_id,
		// present_num and message.
		foreach(System.Collections.IDictionary obj in gachalist)
		{
			Notice_info_record setRecord = new Notice_info_record();
			
			setRecord.MessageNo	= obj["message_no"].ToString();
			setRecord.PresentType = obj["present_type"].ToString();
			setRecord.PresentItemID = obj["present_item_id"].ToString();
			setRecord.PresentNum= obj["present_num"].ToString();
			setRecord.Message = obj["message"].ToString();
			
			m_Respons.NoticeListRecord.Add(setRecord);
		}
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWNoticeList Connect()
	{
		Post();
		
        // Returns this instance so the caller can hold it and read GetRespons once the exchange
        // finishes.
        return this;
    }
 
    #endregion
}
