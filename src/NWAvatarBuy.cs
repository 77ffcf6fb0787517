using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アバター購入. Buys one avatar set with seishun coins; the reply carries the coins left and the
/// player's whole avatar list, which replaces the local one.
/// </summary>
public class NWAvatarBuy : NetWorkBase
{
	[System.Serializable]
	public class Avatar_record
	{
		public string avatar_id {get; set;}
		public string purchased {get; set;}
	}

	[System.Serializable]
	public class Respons
	{
		public string SeishunCoinNum {get; set;}		// 青春コイン保有数
		public List<Avatar_record> avatar_record = new List<Avatar_record>();
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	// 購入アバターセットID
	private int m_ArgAvatarSetID;

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "avatar_buy.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_avatar_set_id", m_ArgAvatarSetID);
	}

	/// <summary>
	/// Reads Buy_info, then Avatar_info; the first missing block sets PARAMNONE and stops.
	/// </summary>
	public override void GetReturnData()
	{
		base.GetReturnData();

		if (!m_MsgData.ContainsKey("Buy_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList buyList = (IList)m_MsgData["Buy_info"];
		foreach (IDictionary val in buyList)
		{
			m_Respons.SeishunCoinNum = val["seishun_coin_num"].ToString();
		}

		if (!m_MsgData.ContainsKey("Avatar_info"))
		{
			m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
			return;
		}
		IList avatarList = (IList)m_MsgData["Avatar_info"];
		foreach (IDictionary val in avatarList)
		{
			m_Respons.avatar_record.Add(new Avatar_record{ avatar_id = val["avatar_id"].ToString(),
														   purchased = val["purchased"].ToString() });
		}
	}

	/// <summary>
	/// 通信接続. _avatarSetID is the number of the set ID, e.g. 12 for "AVT_S_012".
	/// </summary>
	public NWAvatarBuy Connect(int _avatarSetID)
	{
		m_ArgAvatarSetID = _avatarSetID;

		Post();
		return this;
	}
}
