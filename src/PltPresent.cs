/*
 * Reward plate for notices and login bonuses. It maps each notice or bonus kind to an icon type
 * number, fetches icon data for that type and item ID, and applies the sprite name, atlas, size
 * and item name. InitSprite finds the icon and shadow children once, and both entry points call it
 * first. A null entry blanks the plate. Gold shows its count with a G suffix instead of the
 * default count label, and the shadow stays visible only for type 4, which both switches assign to
 * coin.
 */
using UnityEngine;
using System.Collections.Generic;

public class PltPresent : PlateBase
{
	/// <summary>テクスチャリスト</summary>
	public List<UIAtlas> m_AtlasList;

	/// <summary>表示Sprite</summary>
	private UISprite m_SprIcon;
	/// <summary>表示Sprite</summary>
	private GameObject m_SprShadow;



	/// <summary>起動時呼び出し</summary>
	protected override void Awake()
	{
		base.Awake();

		BtnInitEnd();
	}

	/// <summary>初期化</summary>
	private void InitSprite()
	{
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
		// AtlasNo indexes m_AtlasList, so the list set in the inspector needs an entry for every
		// atlas number used; the size comes from element 7 of icon.Size.
		m_SprIcon.atlas = m_AtlasList[icon.AtlasNo];
		m_SprIcon.width = (int)icon.Size[7].x;
		m_SprIcon.height = (int)icon.Size[7].y;

		// The shadow is activated before this call and is switched off here for every type except
		// 4.
		m_SprShadow.SetActive(RewardType.Equals(4));

		//アイテム名
		SetLabelText("LblName", icon.ViewName);
	}

	/// <summary>お知らせ用初期化処理</summary>
	public void OnInit_Notice(MenuDataNotice.Notice dt)
	{
		InitSprite();

		if (dt == null) {
			Init_NoData();
			return;
		}

		m_SprIcon.gameObject.SetActive(true);
		m_SprShadow.gameObject.SetActive(true);

		//枚数
		SetLabelText("LblNum", dt.Num + "個");

		// RewardType starts at 0, so a kind with no case uses icon type 0 like gold, but keeps the
		// default count label.
		int RewardType = 0;
		GHData.IconData icon = null;
		switch (dt.Type) {
			// Admin notices return early after applying the icon built here.
			case NWNoticeList.PresentType.ADMIN:
				icon = new GHData.IconData(0, "unei_icon", 0);
				icon.ViewName = "運営からのお知らせ";
				Init_IconData(icon, 0);
				m_SprShadow.SetActive(false);
				SetLabelText("LblNum", string.Empty);
				return;
			case NWNoticeList.PresentType.GOLD:
				SetLabelText("LblNum", dt.Num + "G");
				RewardType = 0;
				break;
			case NWNoticeList.PresentType.COIN:
				RewardType = 4;
				break;
			case NWNoticeList.PresentType.BALL:
				RewardType = 1;
				break;
			case NWNoticeList.PresentType.TICKET:
				RewardType = 3;
				break;
			case NWNoticeList.PresentType.ITEM:
				RewardType = 2;
				break;

			case NWNoticeList.PresentType.COLLECTION:
				RewardType = 5;
				break;
			case NWNoticeList.PresentType.AVATAR:
				RewardType = 6;
				break;
		}

		// The mapped number is cast to GHData.IconType, and an empty string is passed as the
		// second argument.
		icon = GHData.Doc.GetIconData(((GHData.IconType)RewardType), string.Empty, dt.ItemID);
		Init_IconData(icon, RewardType);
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

		//枚数
		SetLabelText("LblNum", dt.BonusNum + "個");


		int RewardType = 0;
		GHData.IconData icon = null;
		// Uses the same number mapping as notices, but has no admin or collection case.
		switch (dt.BonusKind) {
			case NWLoginBonus.AwardType.GOLD:
				SetLabelText("LblNum", dt.BonusNum + "G");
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
