/*
 * Places one award slot on a ring of eight and shows its icon. OnInit positions and rotates the
 * slot by index, maps the award kind to an icon type, and fills one to three SprIcon sprites whose
 * size depends on iconType. Sprites are collected once by SpriteInit and looked up by name through
 * GetSprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class PltLoginRoulette : PlateBase
{
	//SmmonGacha側からアトラスを取ってくる
	public List<UIAtlas> m_AtlasList;
	/// <summary>
	/// All child sprites, including inactive ones, collected once.
	/// </summary>
	private List<UISprite> m_SprList;


	//並ぶ順番０がグッパと同じ
	private readonly Vector3[ ] m_pos = new Vector3[8]
	{
		new Vector3( 44 , 112,0),
		new Vector3(112 ,  44,0),
		new Vector3(112 , -44,0),
		new Vector3( 44 , -112,0),
		new Vector3(-44 , -112,0),
		new Vector3(-112 , -44,0),
		new Vector3(-112 ,  44,0),
		new Vector3(-44 ,  112,0),
	};

	/// <summary>
	/// Shares its 0 to 7 index with m_pos. Positions lie about 120 units from the centre, and each
	/// rotation steps 45 degrees; for example, index 0 sits at (44,112) turned 157.5 degrees, and
	/// index 1 at (112,44) turned 112.5.
	/// </summary>
	private readonly Vector3[ ] m_rot = new Vector3[8]
	{
		new Vector3( 0 , 0,157.5f),
		new Vector3( 0 , 0,112.5f),
		new Vector3( 0 , 0, 67.5f),
		new Vector3( 0 , 0,22.5f),
		new Vector3( 0 , 0,-22.5f),
		new Vector3( 0 , 0,-67.5f),
		new Vector3( 0 , 0,-112.5f),
		new Vector3( 0 , 0,-157.5f),
	};

	/// <summary>
	/// Indexed by iconType 0 to 2, and applied only to SprIcon0.
	/// </summary>
	private readonly Vector3[] m_iconpos = new Vector3[3]
	{
		new Vector3(0,0,0),
		new Vector3(-10, 8,0),
		new Vector3(2,10,0),
	};

	//===============================================================

	protected override void Awake()
	{
		SpriteInit();
	}

	//===============================================================

	public void OnInit(int index, MenuDataLoginBonus.RouletteAward dt,int iconType = 0)
	{
		// Awake may not have run yet, for example on an inactive object, so the sprites are
		// collected here on demand.
		if (m_SprList == null)
			Awake();

		//使わないとき素直に返す
		if (dt == null)
		{
			// A null award hides the whole slot. Otherwise every sprite is hidden first, so icons
			// left from an earlier use disappear.
			this.gameObject.SetActive(false);
			return;
		}

		//初期アクティブを無効にする
		SpriteAllDisable();

		//設定位置を間違えないように登録
		this.transform.localPosition = m_pos[index];
		this.transform.eulerAngles = m_rot[index];

		//プレゼントタイプの表記
		int icontype = (int)dt.Kind;
		// Only GOLD, COIN, TICKET and ITEM are remapped: COIN uses JEWEL and ITEM uses TICKET. Any
		// other kind keeps its raw value as the icon type.
		switch ((NWLoginBonus.AwardType)icontype)
		{
			case NWLoginBonus.AwardType.GOLD: icontype = (int)GHData.IconType.GOLD; break;		//1:ゴールド
			case NWLoginBonus.AwardType.COIN: icontype = (int)GHData.IconType.JEWEL; break;			//5:青春コイン付与
			case NWLoginBonus.AwardType.TICKET: icontype = (int)GHData.IconType.TICKET; break;		//3:ガチャチケット
			case NWLoginBonus.AwardType.ITEM: icontype = (int)GHData.IconType.TICKET; break;			//2:アイテム

			//4:レアチケット以降はガチャパク書き直しにつき現在は無し
		}

		//ここが共通となった関数
		GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType)icontype, string.Empty, dt.ItemID);

		// Fills iconType+1 sprites named SprIcon0 upward and skips names that are not found. For
		// example, iconType 2 fills three sprites sized by Size[0] and moves SprIcon0 to (2,10,0).
		for (int i = 0; i < iconType + 1; i++)
		{
			UISprite icon = GetSprite("SprIcon" + i.ToString());
			if (icon == null)
				continue;

			//アイコン指定
			//スプライト設定
			icon.spriteName = iconData.SpriteName;
			//SmmonGacha側のアトラスを持つ
			icon.atlas = m_AtlasList[iconData.AtlasNo];
			switch (iconType)
			{
				//増加中は小さいアイコンを使う
				case 1:
					icon.width = (int)iconData.Size[8].x;
					icon.height = (int)iconData.Size[8].y;
					break;
					//増加リスト時はボタンに合わせる
				case 2:
					icon.width = (int)iconData.Size[0].x;
					icon.height = (int)iconData.Size[0].y;
					break;
				default:
					icon.width = (int)iconData.Size[1].x;
					icon.height = (int)iconData.Size[1].y;
					break;
			}

			//スプライト有効化
			icon.gameObject.SetActive(true);

			//先頭のアイコンのみ位置調整
			if (i == 0)
				icon.transform.localPosition = m_iconpos[iconType];
		}

		// The shadow is shown only for JEWEL, which is what COIN awards map to.
		GameObject shadow = GetSprite("SprShadow").gameObject;
		shadow.SetActive(icontype.Equals((int)GHData.IconType.JEWEL));
	}
	//===============================================================
	private void SpriteInit()
	{
		if (m_SprList != null)
			return;

		//登録
		m_SprList = new List<UISprite>();

		// Passing true includes inactive children, which matters because OnInit hides every
		// sprite.
		UISprite[] dat = base.gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < dat.Length; i++)
			m_SprList.Add(dat[i]);
	}

	private void SpriteAllDisable()
	{
		if (m_SprList == null)
			return;

		foreach (UISprite spr in m_SprList)
		{
			spr.gameObject.SetActive(false);
		}
	}

	private void SetSpriteName(string sprname, string _imgname)
	{
		if (m_SprList == null)
			return;

		if (sprname.Equals(string.Empty))
			return;

		// Sets the first sprite whose name matches, and logs when none does.
		foreach (UISprite spr in m_SprList)
		{
			//名称一致無ければ次へ
			if (!spr.name.Equals(sprname))
				continue;

			//画像設定
			spr.spriteName = _imgname;

			return;
		}

		DebugCommon.Log("SetSpriteName [ " + sprname + " ] was not found.");
	}


	private UISprite GetSprite(string sprname)
	{
		if (m_SprList == null)
			return null;

		if (sprname.Equals(string.Empty))
			return null;

		foreach (UISprite spr in m_SprList)
		{
			//名称一致無ければ次へ
			if (!spr.name.Equals(sprname))
				continue;

			//指定のスプライトを返す
			return spr;
		}

		// Reached when no sprite has the name; callers get null.
		DebugCommon.Log("GetSprite [ " + sprname + " ] was not found.");
		return null;
	}



}
