/*
 * Downloads an image from a URL into a Texture2D without calling Post: Connect starts a coroutine
 * on a WWW request, and the coroutine sets the network state and error status itself, storing the
 * texture in m_Respons for GetRespons.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// テクスチャ取得通信
/// </summary>
public class NWTexture : NetWorkBase 
{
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
        public Texture2D Tex;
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
    public override void GetReturnData()
    {
        // Returns at once, since the coroutine below fills m_Respons and the status directly.
        return;
    }
	#region 接続
    /// <summary>
    /// 接続
    /// </summary>
    public NWTexture Connect(string url)
    {
        System.Text.StringBuilder Str = new System.Text.StringBuilder();
        Str.Append(url);
        DebugCommon.Log("ReqURL(Get):" + Str.ToString());

        StartCoroutine(IRequestTextureSync(new WWW(Str.ToString())));

        return this;
    }
    /// <summary>
    /// テクスチャ取得同期処理
    /// </summary>
    /// <param name="www">接続先リクエスト</param>
    /// <returns></returns>
    IEnumerator IRequestTextureSync(WWW www)
    {
        // Time.time is in seconds, so with m_TimeOut 10 and a start at 3.0 the request is
        // abandoned once Time.time passes 13.0.
        float timeoutTime = Time.time + m_TimeOut;

        m_NetWorkState = NETWORK_STATE.CONNECT;

		do
		{
            // Checked before each one-frame yield; a timeout marks the state DONE and disposes the
            // request before leaving.
            if( timeoutTime < Time.time )
			{
                m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
                m_NetWorkState = NETWORK_STATE.DONE;
                www.Dispose();
                yield break;
            }

			yield return null;		
		}while( ( ( www.isDone == false ) && ( string.IsNullOrEmpty( www.error ) ) ) );

        //エラー処理
        if( !string.IsNullOrEmpty(www.error ) )
        {
            DebugCommon.LogError( string.Format("WWWError : \n{0}",www.error) );
            m_ErrorStatus = NetWorkError.ErrorStatus.NETWORKKNOWN;
            m_NetWorkState = NETWORK_STATE.DONE;
            www.Dispose();
            yield break;
        }
        //通信成功

			//テクスチャセット
        if( www.textureNonReadable != null )
        {
			m_Respons.Tex = (Texture2D)www.textureNonReadable;
            DebugCommon.Log("=============WWW texture OK=============");
            m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
        }
        else
        {
            // A finished download that yields no texture is reported as UNKNOWN.
            DebugCommon.Log("=============WWW texture NG=============");
            m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
        }
		
        //通信終了
        m_NetWorkState = NETWORK_STATE.DONE;
        // Like the timeout and error exits, the success and no-texture paths end with DONE and a
        // disposed request.
        www.Dispose();
    }
	#endregion
    #endregion
}
