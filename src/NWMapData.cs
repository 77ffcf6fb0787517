/*
 * Downloads one named map's data, a table of sub-data strings and the map's revision number.
 * Connect stores the name and revision and calls Post, and SetPost sends both. GetReturnData fills
 * m_Respons one step at a time, so a missing later key leaves the earlier fields set.
 */
using System;
using System.Collections.Generic;

public class NWMapData : NetWorkBase
{
    [Serializable]
    public class Respons
    {
        public string MapData { get; set; }
        public string RevisionNo { get; set; }
        public Dictionary<string,string> TsvDic { get; set; }
    }

    private string m_ArgDataName;
    private uint m_RevisionNo;

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "get_mapdata.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_mapname", m_ArgDataName);
        // The revision goes as text, and the default 0 is sent as "0" rather than left out.
        this.m_Form.AddField("sel_revision_no", m_RevisionNo.ToString());
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey( "Data_body"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
            return;
        }

        // Mapデータ取得
        m_Respons.MapData = m_MsgData["Data_body"].ToString();

        // Tsvデータ取得
        if (!m_MsgData.ContainsKey("Data_sub"))
        {
            // A missing Data_sub is reported as PARAMNONE, while a missing Data_body or Revision
            // gives UNKNOWN. MapData is already stored by this point.
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        Dictionary<object, object> dicData = ( System.Collections.Generic.Dictionary<object, object>) m_MsgData["Data_sub"];
        Dictionary<string, string> dicResultData = new Dictionary<string, string>();
        // TsvDic points at the dictionary before it is filled, so an exception during the loop
        // leaves it partly filled.
        m_Respons.TsvDic = dicResultData;

        string excuteLog = string.Empty;
        foreach (KeyValuePair<object, object> tsv in dicData)
        {
            // Keys become strings, and Add throws if two keys give the same text, such as 1 and
            // "1".
            dicResultData.Add(tsv.Key.ToString(), tsv.Value.ToString());
            excuteLog += "TSV:" + tsv.Key.ToString() + ":" + tsv.Value.ToString() + "\n";
        }
        DebugCommon.Log(excuteLog);

        // Mapリビジョンデータ取得
        if (!m_MsgData.ContainsKey("Revision"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN;
            return;
        }
        m_Respons.RevisionNo = m_MsgData["Revision"].ToString();
    }


    public NWMapData Connect(string dataname, uint revision_no = 0)
    {
        m_ArgDataName = dataname;
        m_RevisionNo = revision_no;
        Post();
        return this;
    }
}
