using UnityEngine;

/// <summary>
/// アバター着替え. Tells the server the avatar parts worn; it posts no reply fields of its own.
/// </summary>
public class NWAvatarChange : NetWorkBase
{
	// 頭、上半身、下半身のアバターID
	private int m_ArgHead;
	private int m_ArgTop;
	private int m_ArgBottom;

	public override void SetRequestAPI()
	{
		//通信先URI
		m_RequestAPI = "avatar_change.php";
	}

	public override void SetPost()
	{
		//フォームに送信する値をセット
		m_Form.AddField("sel_avatar_head", m_ArgHead);
		m_Form.AddField("sel_avatar_top", m_ArgTop);
		m_Form.AddField("sel_avatar_bottom", m_ArgBottom);
	}

	public override void GetReturnData()
	{
		base.GetReturnData();
	}

	/// <summary>
	/// 通信接続. _avatar holds the head, top and bottom avatar IDs in that order.
	/// </summary>
	public NWAvatarChange Connect(int[] _avatar)
	{
		m_ArgHead = _avatar[0];
		m_ArgTop = _avatar[1];
		m_ArgBottom = _avatar[2];

		Post();
		return this;
	}
}
