/*
 * Login bonus stamp plate that shows only a reward icon, plus a shadow for coin rewards; unlike
 * PltPresent it sets no name or count label. InitSprite finds the children once. A null bonus
 * hides both sprites and clears the two labels. Otherwise the bonus kind is mapped to an icon type
 * number, and that type's icon data supplies the sprite, atlas and size.
 */
using UnityEngine;
using System.Collections.Generic;

public class PltStamp : PlateBase
{
	/// <summary>テクスチャリスト</summary>
	public List<UIAtlas> m_AtlasList;

	/// <summary>表示Sprite</summary>
	private UISprite m_SprIcon;
	/// <summary>影オブジェクト</summary>
	private UnityEngine.GameObject m_SprShadow;

	UnityEngine.Transform m_trans;


	/// <summary>起動時呼び出し</summary>
	protected override void Awake()
	{
		base.Awake();

		BtnInitEnd();
	}

	/// <summary>初期化</summary>
	private void InitSprite()
	{
		// Later calls reuse the cached references, so the child lookups run only once per plate.
		if (m_SprIcon != null) { return; }

		GameObject icon = this.gameObject.transform.FindChild("SprIcon").gameObject;
		m_SprIcon = icon.GetComponent<UISprite>();
		m_SprShadow = icon.transform.FindChild("SprShadow").gameObject;
	}

	/// <summary>データなしでの初期化</summary>
	private void Init_NoData()
	{
		m_SprIcon.gameObject.SetActive(false);
		m_SprShadow.gameObject.SetActive(false);
		
		SetLabelText("LblNum", string.Empty);
		SetLabelText("LblName", string.Empty);
	}

	/// <summary>アイコンデータセット</summary>
	private void Init_IconData(GHData.IconData icon, int RewardType)
	{
		m_SprIcon.spriteName = icon.SpriteName;
		m_SprIcon.atlas = m_AtlasList[icon.AtlasNo];
		m_SprIcon.width = (int)icon.Size[7].x;
		m_SprIcon.height = (int)icon.Size[7].y;

		// Only RewardType 4, assigned to COIN below, keeps the shadow visible.
		m_SprShadow.SetActive(RewardType.Equals(4));
	}

	/// <summary>ログインボーナス用初期化処理</summary>
	public void OnInit_Bonus(MenuDataLoginBonus.BonusItem dt)
	{
		InitSprite();

		if (dt == null) {
			Init_NoData();
			return;
		}

		m_SprIcon.gameObject.SetActive(true);
		m_SprShadow.gameObject.SetActive(true);

		// Kinds with no case keep type 0, the same icon type as gold.
		int RewardType = 0;
		GHData.IconData icon = null;
		switch (dt.BonusKind) {
			case NWLoginBonus.AwardType.GOLD:
				RewardType = 0;
				break;
			case NWLoginBonus.AwardType.COIN:
				RewardType = 4;
				break;
			case NWLoginBonus.AwardType.BALL:
				RewardType = 1;
				break;
			case NWLoginBonus.AwardType.TICKET:
				RewardType = 3;
				break;
			case NWLoginBonus.AwardType.ITEM:
				RewardType = 2;
				break;
			case NWLoginBonus.AwardType.AVATAR:
				RewardType = 6;
				break;
		}

		icon = GHData.Doc.GetIconData(((GHData.IconType)RewardType), string.Empty, dt.BonusItemID);
		Init_IconData(icon, RewardType);
	}
}
