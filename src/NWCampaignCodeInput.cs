using UnityEngine;

/// <summary>
/// キャンペーンコード入力. Sends a campaign's code; on success the present goes to the message box, and
/// the reply carries no fields of its own.
/// </summary>
public class NWCampaignCodeInput : NetWorkBase
{
	private string m_ArgCampaignID;
	private string m_ArgCampaignCode;

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "campaign_code_input.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_campaign_id", m_ArgCampaignID);
		m_Form.AddField("sel_campaign_code", m_ArgCampaignCode);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	/// <summary>
	/// 通信接続. _campaignID is the campaign the code is for (NWCampaignList's CampaignID), _code the
	/// code the player typed.
	/// </summary>
	public NWCampaignCodeInput Connect(string _campaignID, string _code)
	{
		m_ArgCampaignID = _campaignID;
		m_ArgCampaignCode = _code;

		Post();
		return this;
	}
}
