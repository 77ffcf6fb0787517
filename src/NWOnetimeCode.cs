/*
 * Requests a one-time code from get_onetimecode.php with no form fields, then copies Onetime_code
 * and Time_limit from the reply into m_Respons, readable through GetRespons after Connect.
 */
using UnityEngine;
using System;

/// <summary>
/// 乱数取得通信
/// </summary>
public class NWOnetimeCode : NetWorkBase 
{
    #region 通信固有変数
    
	//なし
    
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
    [Serializable]
    public class Respons
    {
        public string Onetime_passcode { get; set; }
        public string Time_limit { get; set; }
    }
    #endregion

    #region アクセッサ
    
    /// <summary>
    /// 通信完了結果取得
    /// </summary>
    public Respons GetRespons
    {
    	get{ return m_Respons; }
    }

    #endregion

    #region override関数
    public override void SetRequestAPI()
    {
        m_RequestAPI =  "get_onetimecode.php";
	}
	public override void SetPost()
	{
        //なし
    }
    public override void GetReturnData()
    {
		base.GetReturnData();

		// Keys are checked one at a time: if Onetime_code is missing nothing is stored, and if
		// only Time_limit is missing the passcode stays set while the status is PARAMNONE.
		if( !m_MsgData.ContainsKey("Onetime_code"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		m_Respons.Onetime_passcode			= m_MsgData[("Onetime_code")].ToString();
		// Only the fact of receipt is logged, not the code itself.
		DebugCommon.Log("Onetime_code received");

		if( !m_MsgData.ContainsKey("Time_limit"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}

		m_Respons.Time_limit			= m_MsgData[("Time_limit")].ToString();
		DebugCommon.Log("Time_limit: " + m_Respons.Time_limit);
	}
	
	/// <summary>
    /// 接続
    /// </summary>
	public NWOnetimeCode Connect()
	{
		Post();
		
        return this;
    }
    #endregion
}
