/*
 * Checks a maintenance flag with Get and stores the Mainte_info value as text in m_Respons.
 * Mainte_info is read as one value through ToString rather than cast to a list, and PARAMNONE is
 * set when the key is absent.
 */
using System;

public class NWMaintenance : NetWorkBase
{
    [Serializable]
    public class Respons
    {
        public string MaintenanceFlag { get; set; }
      
    }

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "maintenance_check.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        // データチェック
        if (!m_MsgData.ContainsKey("Mainte_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        m_Respons.MaintenanceFlag = m_MsgData["Mainte_info"].ToString();

    }

    public NWMaintenance Connect()
    {
        Get(string.Empty);
        return this;
    }
}
