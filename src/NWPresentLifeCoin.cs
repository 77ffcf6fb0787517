/*
 * Sends coins to a group of Facebook friends through present_lifecoin.php, posting the account,
 * the token and one repeated sel_friendid[] field for each friend ID passed to Connect.
 */
using UnityEngine;

/// <summary>
/// API_1008 お互いに青春コイン送信通信
/// </summary>
public class NWPresentLifeCoin : NetWorkBase 
{
    #region 通信固有変数
     
	private const int NUM = 20;
	private string m_ArgFBAccount;		//Facebookアカウント
    private string m_ArgAccessToken;	//アクセストークン
    /// <summary>
    /// Connect replaces this 20-slot array with the caller's own, so the number of IDs sent follows
    /// the caller's array length.
    /// </summary>
    private string[] m_ArgFriendID = new string[ NUM ];		//フレンドID
	#endregion

    #region アクセッサ
    #endregion
    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI =  "present_lifecoin.php";
	}

	public override void SetPost()
	{
        m_Form.AddField( "sel_fb_account", m_ArgFBAccount );				//Facebookアカウント
        m_Form.AddField( "sel_access_token", m_ArgAccessToken );				//アクセストークン
		for (int i = 0; i < m_ArgFriendID.Length; i ++) {
			// Null slots are skipped; for {"a", null, "b"} the form gets two sel_friendid[]
			// fields, "a" then "b".
			if( m_ArgFriendID[i] == null ) continue;
            m_Form.AddField( "sel_friendid[]", m_ArgFriendID[i] );				//フレンドID
		}
    }
    public override void GetReturnData()
    {
		base.GetReturnData();
    }

	/// <summary>
    /// 接続
    /// </summary>
	public NWPresentLifeCoin Connect( string _fbAccount, string _fbToken, string[] _friendID )
	{
		m_ArgFBAccount	= _fbAccount;
		m_ArgAccessToken	= _fbToken;
		m_ArgFriendID			= _friendID;
		
		Post();
		
        return this;
    }
    #endregion
}
