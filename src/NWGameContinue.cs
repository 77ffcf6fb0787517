/*
 * Posts a continue request to game_continue.php. Connect stores up to three values and calls Post,
 * and SetPost adds each one only when it is nonzero.
 */
using UnityEngine;

public class NWGameContinue : NetWorkBase
{
	private int m_ArgStageID = 0;
	private uint m_ArgRequestHash = 0;
    private int m_ArgUseAd = 0;

	public NWGameContinue()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "game_continue.php";
	}

	public override void SetPost()
	{
        // A zero value omits the field entirely. Connect() with no arguments sends an empty form,
        // and Connect(12) sends only sel_stageid=12.
        if (m_ArgStageID != 0)
        {
            m_Form.AddField("sel_stageid", m_ArgStageID);    
        }

		if (m_ArgRequestHash != 0)
		{
            // uint has no implicit conversion to int, so the hash is sent as text, which keeps
            // values above int.MaxValue intact.
            m_Form.AddField("request_hash", m_ArgRequestHash.ToString());
		}

        if (m_ArgUseAd != 0)
        {
            m_Form.AddField("use_ad", m_ArgUseAd);
        }
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();
	}

    public NWGameContinue Connect(int _stageID = 0, uint _requestHash = 0, int _useAd = 0)
    {
        m_ArgStageID = _stageID;
        m_ArgRequestHash = _requestHash;
        m_ArgUseAd = _useAd;

        Post();

        return this;
    }
}
