/*
 * Shows a debug avatar whose head, body and leg parts can be stepped through with arrow buttons.
 * onStart collects the valid part ids for each part, and the first onUpdate builds the menu and
 * spawns the character with the three starting ids. On each GUI pass the menu's lr callbacks draw
 * the arrows, move the stored id through that part's list and push it back onto the character, so
 * the character must exist before the menu is first drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugAvatar : DebugMenuBase
{
	public GameObject m_PrefabCharaBody;
	CharaBodyBase m_CharaBody;

	int m_AvatarIdHead;			// 頭
	int m_AvatarIdTops;			// 胴
	int m_AvatarIdBottoms;		// 足

	bool m_Show;

	/// <summary>
	/// One list per part index 0 to 3, holding the positive ids from AvatarManager without
	/// duplicates, in the order they were first seen.
	/// </summary>
	public List<int>[] m_ListPartsId;

	public DebugAvatar()
	{
	}

	void CreateAvatarChara()
	{
		GameObject go = PrefabController.CloneAsChildren(m_PrefabCharaBody, transform, PrefabController.CloneMode.FollowParent);

		m_CharaBody = go.GetComponent<CharaBodyPlayer>();
		m_CharaBody.Setting();

		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, m_AvatarIdHead);
		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, m_AvatarIdTops);
		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, m_AvatarIdBottoms);

		m_CharaBody.SetAutoRotate(2.0f);

		Vector3 pos = go.transform.position;
		pos.y -= 2.0f;
		go.transform.position = pos;
	}

	string HeadLR(Rect R)
	{
		string c = AvatarLR(AvatarDef.AvatarPart.AVT_P_001, R, "頭：ID=", ref m_AvatarIdHead);
		// Runs every GUI pass, so the id is reapplied even when no arrow was pressed.
		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, m_AvatarIdHead);

		return c;
	}

	string TopsLR(Rect R)
	{
		string c = AvatarLR(AvatarDef.AvatarPart.AVT_P_002, R, "胴：ID=", ref m_AvatarIdTops);
		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, m_AvatarIdTops);

		return c;
	}

	string BottomsLR(Rect R)
	{
		string c = AvatarLR(AvatarDef.AvatarPart.AVT_P_003, R, "足：ID=", ref m_AvatarIdBottoms);
		m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, m_AvatarIdBottoms);

		return c;
	}

	void OnOff()
	{
		m_Show = !m_Show;
		m_CharaBody.SetShow(m_Show);
	}

	void mn_000()
	{
		menu m=newmenu();
		m.add("頭",null,HeadLR,null);
		m.add("胴",null,TopsLR,null);
		m.add("足",null,BottomsLR,null);
		m.add("表示",null,null,OnOff);

		m.add("１つ前に戻る", "DebugMenu", null, null);
	}

	string AvatarLR(AvatarDef.AvatarPart Part, Rect R, string caption, ref int Id)
	{
		Rect Rl = R;
		Rect Rr = R;

		// Computed in integers before becoming a float: on a 1080-wide screen 72*1080/800 gives
		// 97, which puts the left arrow 121.25 px left of R.
		float wh = 72 * Screen.width / 800;
		Rl.x -= wh + wh/4;
		Rl.width = wh;
		if (button(Rl, "<"))
		{
			Id = NextPartsId(Part, Id, -1);
		}
		Rr.x += (R.width + wh/4);
		Rr.width = wh;
		if (button(Rr, ">"))
		{
			Id = NextPartsId(Part, Id, 1);
		}

		return caption+Id;
	}

	/// <summary>
	/// Moves one place along the part's list without wrapping: with [1, 5, 9], id 5 and +1 gives 9,
	/// id 9 and +1 stays 9, and an id not in the list is returned unchanged.
	/// </summary>
	int NextPartsId(AvatarDef.AvatarPart Part, int Id, int dir)
	{
		int n = -1;

		for (int i = 0; i < m_ListPartsId[(int)Part].Count; i++)
		{
			if (m_ListPartsId[(int)Part][i] == Id)
			{
				n = i;
				break;
			}
		}

		if (n < 0)
		{
			return Id;
		}

		n += dir;
		if (n < 0)
		{
			return Id;
		}

		if (n >= m_ListPartsId[(int)Part].Count)
		{
			return Id;
		}

		return m_ListPartsId[(int)Part][n];
	}

	public override void onStart()
	{
		SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(false);

		SingletonMonoBehaviour<AvatarManager>.Instance.PrepareHome();

		m_AvatarIdHead = 1;
		m_AvatarIdTops = 2;
		m_AvatarIdBottoms = 3;
		m_Show = true;

		m_ListPartsId = new List<int>[4];
		for (int i = 0; i < 4; i++)
		{
			m_ListPartsId[i] = new List<int>();
		}

		for (int i = 0; i < 4; i++)
		{
			List<int> list = SingletonMonoBehaviour<AvatarManager>.Instance.GetAvatarList((AvatarDef.AvatarPart)i);
			if (list == null)
			{
				continue;
			}

			foreach (int id in list)
			{
				if (id > 0)
				{
					bool bFind = false;
					foreach (int n in m_ListPartsId[i])
					{
						if (n == id)
						{
							bFind = true;
							break;
						}
					}

					if (!bFind)
					{
						m_ListPartsId[i].Add(id);
					}
				}
			}
		}
	}

	public override void onUpdate()
	{
		switch (m_stat)
		{
			case 0:
				// 初期表示
				mn_000();
				// Follows mn_000 so the body exists before the next OnGUI runs the menu's lr
				// callbacks on it.
				CreateAvatarChara();
				m_stat ++;
				break;

			case 1:
				// メニュー選択中
				break;
		}
	}
}
