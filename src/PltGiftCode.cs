/*
 * Fills one gift code plate from the campaign data stored by the gift code list fetch: its name,
 * deadline, and an icon chosen by present type. Tapping the BtnCodeInput button passes the stored
 * id to GHData.Doc.CodeSet.
 */
using System.Collections.Generic;
using UnityEngine;

public class PltGiftCode : PlateBase
{
	//isOS側のアトラスを持っておく
	public List<UIAtlas> m_AtlasList;

	private string m_Id;
	private UISprite m_SprIcon;
	private GameObject m_SprShadow;

	public void OnInit(string id)
	{
		//ID登録
		m_Id = id;

		// When no code matches, placeholder labels are shown and the icon is left as it was.
		MenuDataGiftCode.GiftCode giftCode = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().Find(id);

		//初期化してる間は押させない
		if (m_ButtonList != null)
			SetBtnLink("BtnCodeInput", OnTapPlate, null);

		//該当が無ければ
		if (giftCode == null)
		{
			SetLabelText("LblInfo", "キャンペーン名");
			SetLabelText("LblLimit", "受付終了：");
			return;
		}

		//該当があるなら
		SetLabelText("LblInfo", giftCode.Name);
		SetLabelText("LblLimit", "受付終了：" + giftCode.LimitTo);

		// The icon and shadow objects are looked up once and cached.
		if (m_SprIcon == null)
		{
			//アイコン格納
			GameObject gmbase = base.transform.FindChild("base/SprIcon").gameObject;
			m_SprIcon = gmbase.GetComponent<UISprite>();
			m_SprShadow = gmbase.transform.FindChild("SprShadow").gameObject;
		}

		// PresentType 1 to 6 maps to an icon type: 3 and 4 share TICKET, and 5 and 6 share JEWEL.
		// Any other value leaves 0.
		int icontype = 0;
		//プレゼント内容のowner_kind
		switch (giftCode.PresentType)
		{
			///1:ゴールド 2:アイテム 3:ガチャチケット 4:レアガチャチケット 5:青春コイン付与  6:ガチャ宝石からの付与宝石
			case 1:
				icontype = (int)GHData.IconType.GOLD;
				break;
			case 2:
				icontype = (int)GHData.IconType.ITEM;
				break;
			case 3:
				icontype = (int)GHData.IconType.TICKET;
				break;
			case 4:
				icontype = (int)GHData.IconType.TICKET;
				break;
			case 5:
				icontype = (int)GHData.IconType.JEWEL;
				break;
			case 6:
				icontype = (int)GHData.IconType.JEWEL;
				break;
		}

		GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType)icontype, string.Empty, giftCode.PresentItemID);

		//MenuData側から参照する
		m_SprIcon.spriteName = iconData.SpriteName;
		// AtlasNo indexes m_AtlasList, so the list must hold an atlas at that index; Size[3] gives
		// the width and height.
		m_SprIcon.atlas = m_AtlasList[iconData.AtlasNo];
		m_SprIcon.width = (int)iconData.Size[3].x;
		m_SprIcon.height = (int)iconData.Size[3].y;

		// The shadow is shown only when the mapped icon type's integer value is 4.
		m_SprShadow.SetActive(icontype.Equals(4));


	}

	public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall = null)
	{
		SetBtnLink("BtnCodeInput", tapcall, valcall);
	}

	public void InitEnd()
	{
		BtnInitEnd();
	}

	//入力ボックスへ詰める
	public void OnTapPlate()
	{
		GHData.Doc.CodeSet(m_Id);
	}
}
