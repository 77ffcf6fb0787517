/*
 * Claims one present by sending its message number as sel_messageno to get_present.php; Connect
 * stores the number for SetPost, and the reply gets only the base handling.
 */
using UnityEngine;

/// <summary>
/// API_1003 プレゼント通信
/// </summary>
public class NWPresent : NetWorkBase 
{
    #region 通信固有変数
     
	private int			m_ArgMessageNo;				//メッセージNo.
	#endregion	

    #region アクセッサ
    #endregion
    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI					= "get_present.php";		//プレゼント受取API
	}
	public override void	SetPost()
	{
		//リクエストパラメータセット
		m_Form.AddField( "sel_messageno", m_ArgMessageNo );					//メッセージNo.
   	}
    public override void GetReturnData()
    {
		//基底処理
		base.GetReturnData();
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWPresent Connect( int _messageNo )
	{
		// Kept in a field because SetPost, not Connect, writes the form.
		m_ArgMessageNo = _messageNo;
		
		//通信送信
		Post();
		
        return this;
    }
    #endregion
}
