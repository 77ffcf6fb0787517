/*
 * Posts a Facebook account, access token and collection item ID to onedari_clctitem.php. Connect
 * stores the three values and SetPost writes them into the form, and no reply fields are read
 * beyond the base handling.
 */
using UnityEngine;

/// <summary>
/// セットコレクションお手伝い送信通信
/// </summary>
public class NWOnedariClctItem : NetWorkBase 
{
    #region 通信固有変数

	private string	m_ArgFBAccount;			//Facebookアカウント
	private string	m_ArgAccessToken;		//アクセストークン
	private int		m_Arg_ClctItemID;		//コレクションアイテムID
	#endregion

	#region  イベント
    
	
	#endregion
    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI					= "onedari_clctitem.php";		//手伝い送信API
	}
	public override void	SetPost()
	{
		m_Form.AddField( "sel_fb_account",	m_ArgFBAccount );		//Facebookアカウント
		m_Form.AddField( "sel_access_token",m_ArgAccessToken );		//アクセストークン
		// The item ID goes in through the AddField overload for integers.
		m_Form.AddField( "sel_clctitemid",	m_Arg_ClctItemID );		//コレクションアイテム
	}
    public override void GetReturnData()
    {
		//基底処理
		base.GetReturnData(); 
	}

	/// <summary>
    /// 接続
    /// </summary>
	public NWOnedariClctItem Connect( string _fbAccount, string _fbToken, int _clctItemID )
	{
		m_ArgFBAccount		= _fbAccount;
		m_ArgAccessToken	= _fbToken;
		m_Arg_ClctItemID	= _clctItemID;

		Post();
		
        return this;
    }

    #endregion
}
