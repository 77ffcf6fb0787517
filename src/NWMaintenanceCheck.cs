/*
 * Queries game_server_state.php on the maintenance host with a GET request that the Get override
 * builds itself. The override resets connection state, sets the API name, builds the URL and
 * starts the request coroutine. The reply gets only the base handling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NWMaintenanceCheck : NetWorkBase
{
    [Serializable]
    public class Respons
    {
        public string MaintenanceFlag { get; set; }

    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public string m_MaintenanceFlag;


    //Http.Request を使わずオーバーライドを行う。
    public override void Get(string _param = "")
    {
        InitConnect();

        SetRequestAPI();

        // SetRequestAPI must run first so that m_RequestAPI is filled. Connect passes an empty
        // parameter, so the URL is the maintenance base followed by game_server_state.php.
        string url = NetWorkURL.GetURLMaintenance() + m_RequestAPI + _param;

        DebugCommon.Log("URL:" + url);

        string task = "fenbeno " + AppData.Doc.GetInfoAppVer() + "/";
        task += "Android";
        task += "(" + AppData.Doc.GetInfoDevice() + "/" + AppData.Doc.GetInfoOsVer() + ")";

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["User-Agent"] = m_UserAgent ;

        // With null post data, Unity's WWW sends a GET. The only header attached is User-Agent,
        // taken from m_UserAgent.
        StartCoroutine(IRequestSync(new WWW(url, null, headers)));
    }



    public override void SetRequestAPI()
    {
        m_RequestAPI = "game_server_state.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();
    }

    public NWMaintenanceCheck Connect()
    {
        Get(string.Empty);
        return this;
    }
}
