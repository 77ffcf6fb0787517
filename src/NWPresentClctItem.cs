/*
 * Gives a collection item to a Facebook friend through present_clctitem.php. Connect stores
 * account, token, friend ID and item ID, SetPost writes them as four form fields, and nothing
 * beyond the base handling is read back.
 */
using UnityEngine;

/// <summary>
/// アイテム贈呈（Facebook友達へのセットコレクション、ミニゲーム道具プレゼント）
/// </summary>
public class NWPresentClctItem : NetWorkBase 
{
    #region 通信固有変数

	private	string	m_ArgFBAccount		;//Facebookアカウント
	private	string	m_ArgAccessToken	;//アクセストークン
	private	string	m_ArgFriendID		;//フレンドID
	private	int		m_Arg_ClctItemID	;//コレクションアイテムID
	#endregion

	#region  イベント
    #endregion
    #region override関数

    public override void	SetRequestAPI()
    {
        m_RequestAPI					= "present_clctitem.php";			//贈呈API
	}
	public override void	SetPost()
	{
		//リクエストパラメータセット
		m_Form.AddField( "sel_fb_account",	m_ArgFBAccount );			//Facebookアカウント
		m_Form.AddField( "sel_access_token",m_ArgAccessToken );			//アクセストークン
		// The friend ID is sent as a string, while the item ID below uses the integer AddField
		// overload.
		m_Form.AddField( "sel_friendid",	m_ArgFriendID );			//フレンドID
		m_Form.AddField( "sel_clctitemid",	m_Arg_ClctItemID );			//コレクションアイテム
	}
    public override void GetReturnData()
    {
		//基底処理
		base.GetReturnData();
	}

	/// <summary>
    /// 接続
    /// </summary>
	public NWPresentClctItem Connect( string _fbAccount, string _fbToken, string _friendID, int _clctItemID )
	{
		m_ArgFBAccount		= _fbAccount;
		m_ArgAccessToken	= _fbToken;
		m_ArgFriendID		= _friendID;
		m_Arg_ClctItemID	= _clctItemID;

		//通信
		Post();
		
        return this;
    }
    #endregion
}
