/*
 * Posts an area ID to game_reset.php. Connect stores it and calls Post, and nothing from the reply
 * is read into the empty Respons.
 */
using UnityEngine;

public class NWGameReset : NetWorkBase
{
	[System.Serializable]
	public class Respons
	{
	}
	[SerializeField] private Respons m_Respons = new Respons();

	public Respons GetRespons{ get{ return m_Respons; } }

	private int m_ArgAreaID;

	public NWGameReset()
	{

	}

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "game_reset.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_areaid", m_ArgAreaID);
	}
	
	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	/// <summary>
	/// The default 0 is still sent as sel_areaid, because SetPost adds the field unconditionally.
	/// </summary>
	public NWGameReset Connect(int _areaID = 0)
	{
		m_ArgAreaID = _areaID;

		Post();

		return this;
	}
}
