/*
 * Fills a reward plate from the MenuDataNorikae bonus at a given index, with labels for the amount
 * and name and an icon sprite taken from the inspector-assigned atlas list. The reward kind is
 * mapped to a GHData.IconType number, and GHData.Doc.GetIconData supplies the sprite name, atlas
 * index, size and view name. The icon child and its shadow are looked up on the first OnInit and
 * reused on later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PltPointChangeBonus : PlateBase
{
	// Menu
	// Obj
	private int m_Id;
	private UISprite m_SprIcon;
	private GameObject m_SprShadow;

	/// /////////////////////////////////////////////////////////////////

	// 必要アセット
	public List<UIAtlas> m_AtlasList;

	/// /////////////////////////////////////////////////////////////////

	protected override void Awake()
	{
		base.Awake();
		BtnInitEnd();
	}

	public void OnInit(int index)
	{
		if( m_SprIcon == null )
		{
			GameObject obj	= gameObject.transform.FindChild( "SprIcon" ).gameObject;

			m_SprIcon		= obj.GetComponent<UISprite>();
			m_SprShadow		= obj.transform.FindChild( "SprShadow" ).gameObject;
		}

		m_Id = index;
		MenuDataNorikae.NorikaeBonus bonus = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNorikae>().BonusSeq(m_Id);
		// データが空であるはずはないけれど
		if (bonus == null)
		{
			return;
		}

		// The count label is first set with a generic suffix; only GOLD overwrites it with a G
		// suffix, so 500 becomes 500G.
		SetLabelText("LblNum", bonus.Num.ToString() + "個");

		int IconNo = 0;

		// 数値表記を数と個で一部変える、それ以外はJsonに残したままにする
		switch (bonus.Kind)
		{
		case MenuDataNorikae.RewardType.GOLD:
			SetLabelText("LblNum", bonus.Num.ToString() + "G");
			IconNo = 0;
			break;

		case MenuDataNorikae.RewardType.COIN:
			IconNo = 4;
			break;

		case MenuDataNorikae.RewardType.BALL:
			IconNo = 1;
			break;

		case MenuDataNorikae.RewardType.TICKET:
			IconNo = 3;
			break;

		case MenuDataNorikae.RewardType.ITEM:
			IconNo = 2;
			break;
		}

		GHData.IconData data = GHData.Doc.GetIconData ((GHData.IconType)IconNo, string.Empty, bonus.ID);
		m_SprIcon.spriteName = data.SpriteName;
		m_SprIcon.atlas = m_AtlasList [data.AtlasNo];
		m_SprIcon.width = (int)data.Size [7].x;
		m_SprIcon.height = (int)data.Size [7].y;
		// The shadow is shown only for the COIN mapping.
		m_SprShadow.SetActive (IconNo.Equals (4));

		// 内容を表示する
		SetLabelText("LblName", data.ViewName);
	}
}
