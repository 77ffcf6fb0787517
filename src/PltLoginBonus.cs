/*
 * Renders one day of a login-bonus calendar: based on how many rewards the day has, it picks a
 * one-, two- or three-item layout, fills each slot with the reward's icon and can show a stamp.
 * m_GmPieceName lists child paths in the same order as ItemSpr, and Awake resolves them into
 * m_LBItem so enum values index that array directly. SetLoginBonusStampOn starts a timed effect
 * that Update spawns, plays for one second and then replaces with the stamp sprite. Taps report
 * the plate's day number through the callback set by SetOnTapPlateCB.
 */
using System.Collections.Generic;
using UnityEngine;

public class PltLoginBonus : PlateBase
{
	/// <summary>
	/// ログインボーナスのプレートを大カテゴリごとに分ける
	/// </summary>
	private enum ItemCategory { ONE = 0, TWO, THREE, STAMP, NUM };
	
	/// <summary>
	/// プレートに表示するアイテムのスプライト番号
	/// </summary>
	private enum ItemSpr { ONE = 0, ONE_SPR, ONE_SPR_JEWEL, TWO, TWO_SPR1, TWO_SPR2, TWO_SPR2_JEWEL, THREE, THREE_SPR1, THREE_SPR2, THREE_SPR3, THREE_SPR3_JEWEL, STAMP, SPECIAL_JEWEL, NUM };

	/// <summary>
	/// 各プレートのタップ時のコールバック
	/// </summary>
	/// <param name="day"></param>
	public delegate void OnTapPlateCB(int day);
	/// <summary>
	/// Stays null until SetOnTapPlateCB is called; until then, taps do nothing.
	/// </summary>
	private OnTapPlateCB m_OnTapPlateCB = null;

	/// <summary>
	/// 各プレートのタップ時のコールバックのセッタ
	/// </summary>
	/// <param name="cb"></param>
	public void SetOnTapPlateCB(OnTapPlateCB cb)
	{
		m_OnTapPlateCB = cb;
	}

	/// <summary>
	/// プレートに表示するスプライトのアトラス
	/// </summary>
	public List<UIAtlas> m_AtlasList;

	/// <summary>
	/// 各プレートの選択中で出るスプライト
	/// </summary>
	public GameObject m_SprSelect;

	/// <summary>
	/// スペシャルジュエル用の数量(特殊なのでプレハブに存在させる)
	/// </summary>
	public UILabel m_SpJewelNum;

	/// <summary>
	/// ログインボーナススタンプの演出Prefab
	/// </summary>
	public GameObject m_PrefabLBStampEff;

	/// <summary>
	/// ログインボーナススタンプの演出のPrefabが貼り付けられる親
	/// </summary>
	private GameObject m_ParentStamp = null;

	/// <summary>
	/// ログインボーナスのスタンプ演出Prefabのインスタンス化した物
	/// </summary>
	private GameObject m_LBStampEff = null;

	/// <summary>
	/// ログインボーナスのスタンプ演出がキックされた時にオン
	/// </summary>
	[SerializeField]
	private bool m_bLBStampOn = false;

	/// <summary>
	/// ログインボーナスのスタンプ演出が再生されてからの経過時間
	/// </summary>
	private float m_LBStampEffPlayTime = 0;

	/// <summary>
	/// プレートのカテゴリ
	/// </summary>
	[SerializeField]
	private GameObject[] m_LBItem;

	/// <summary>
	/// ログインボーナスの今、何日分の報酬がもらえているか
	/// </summary>
	[SerializeField]
	private int m_LBDays;
	/// <summary>
	/// ログインボーナスの今、何日分の報酬がもらえているかのゲッタ
	/// </summary>
	public int GetLBDays()
	{
		return m_LBDays;
	}

	/// <summary>
	/// プレートの数
	/// 参照しやすいように上下逆向きに配置
	/// ※enumのItemCategory、ItemSprの順序も合わせて変更すること
	/// </summary>
	private string[] m_GmPieceName = 
	{
		"OnePiece",
		"OnePiece/Spr", "OnePiece/SprJewel",
		"TwoPiece",
		"TwoPiece/Spr1", "TwoPiece/Spr2","TwoPiece/Spr2_Jewel",
		"TreePiece",
		"TreePiece/Spr1",
		"TreePiece/Spr2",
		"TreePiece/Spr3", "TreePiece/Spr3_Jewel",
		"Stamp",
		"OnePiece/SpecialJewel"
	};

	/// <summary>
	/// プレートのインスタンス作成とplateBaseの親の保持
	/// 継承している場合,基本的にAwakeを継承すること
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_bLBStampOn = false;
		m_LBStampEffPlayTime = 0;

		// The 14 paths map one to one onto ItemSpr ONE through SPECIAL_JEWEL; each path must
		// exist, or Find returns null and Awake throws.
		m_LBItem = new GameObject[(int)m_GmPieceName.Length];
		for (int i = 0; i < (int)m_GmPieceName.Length; i++)
		{
			m_LBItem[i] = transform.Find(m_GmPieceName[i]).gameObject;
		}

		m_OnTapPlateCB = null;
		m_ParentStamp = null;
	}

	void OnEnable()
	{
	}

	void Update()
	{
		// Runs only after SetLoginBonusStampOn and only while the stamp sprite is hidden, so a
		// stamp already shown by OnInit skips the effect.
		if (m_bLBStampOn && !m_LBItem[(int)ItemSpr.STAMP].activeSelf)
		{
			m_LBStampEffPlayTime += Time.deltaTime;

			if (m_LBStampEff == null)
			{
				if (m_ParentStamp != null)
				{
					// Under a separate parent, the effect is moved to the plate's world position;
					// otherwise it is parented to the plate itself.
					m_LBStampEff = NGUITools.AddChild(m_ParentStamp, m_PrefabLBStampEff);
					m_LBStampEff.transform.position = base.transform.position;
				}
				else
				{
					m_LBStampEff = NGUITools.AddChild(base.transform.gameObject, m_PrefabLBStampEff);
				}
				// Spawned once per run, because m_LBStampEff stays set until it is destroyed.
				m_LBStampEff.GetComponent<Animator>().SetInteger("AnimState",1);
			}

			// アニメーション再生から1秒経過したら、スタンプを出す
			if (m_LBStampEffPlayTime >= 1.0f)
			{
				// Showing the stamp after one second of accumulated time also ends this branch
				// from the next frame on.
				m_LBItem[(int)ItemSpr.STAMP].SetActive(true);
				Destroy(m_LBStampEff);
			}
		}
		
	}

	/// <summary>
	/// プレートの初期化
	/// </summary>
	/// <param name="bonusDays"></param>
	public void OnInit(MenuDataLoginBonus.BonusDay bonusDays, bool bStamp)
	{
		int index = 0;
		int bonusCount = 0;
		int itemCount = 0;

		ItemSpr itemSpr = ItemSpr.ONE_SPR_JEWEL;
		ItemSpr itemSprOne = ItemSpr.ONE_SPR;
		GHData.IconSize iconSize = GHData.IconSize.Size_64;

		List<MenuDataLoginBonus.BonusItem> bonusItems = bonusDays.Items;

		//スタンプのスプライト表示の設定
		SetDisp(ItemCategory.STAMP, bStamp);

		//まず全て非表示へセット
		SetDisp(ItemCategory.ONE, false);
		SetDisp(ItemCategory.TWO, false);
		SetDisp(ItemCategory.THREE, false);

		//選択画像の表示を非表示にセット
		SetDispSelect(false);

		//配置するボーナスの数によって、表示するスプライトを切り替え
		switch (bonusItems.Count)
		{
			// One reward uses the single layout; a count above 1 also shows the special jewel
			// label, such as "×5".
			case 1:
			{
				m_LBItem[(int)ItemSpr.ONE].gameObject.SetActive(true);

				if (bonusItems[0].BonusNum > 1)
				{
					m_LBItem[(int)ItemSpr.SPECIAL_JEWEL].gameObject.SetActive(true);
					m_SpJewelNum.text = "×" + bonusItems[0].BonusNum;
				}

				itemSpr = ItemSpr.ONE_SPR_JEWEL;
				itemSprOne = ItemSpr.ONE_SPR;
				iconSize = GHData.IconSize.Size_64;
				break;
			}
			case 2:
			{
				m_LBItem[(int)ItemSpr.TWO].gameObject.SetActive(true);

				itemSpr = ItemSpr.TWO_SPR2_JEWEL;
				itemSprOne = ItemSpr.TWO_SPR1;
				iconSize = GHData.IconSize.Size_60;
				break;
			}
			// Any other count, including zero or more than three, uses the three-slot layout.
			default:
			{
				m_LBItem[(int)ItemSpr.THREE].gameObject.SetActive(true);

				itemSpr = ItemSpr.THREE_SPR3_JEWEL;
				itemSprOne = ItemSpr.THREE_SPR1;
				iconSize = GHData.IconSize.Size_46;
				break;
			}
		}

		//ボーナス数は上限チェック
		bonusCount = bonusItems.Count;
		// Capped at 3, the value of ItemCategory.STAMP, so rewards beyond the third have no slot
		// and are ignored.
		if (bonusCount > (int)ItemCategory.STAMP)
		{
			bonusCount = (int)ItemCategory.STAMP;
		}

		//アイテムカウントの初期化
		index = 0;
		itemCount = 0;

		//ボーナス分ループ
		for (; index < bonusCount; index++)
		{
			// Coin rewards go to the layout's jewel slot, and the others fill slots in order. For
			// example, [GOLD, COIN, ITEM] in the three layout places GOLD in THREE_SPR1, COIN in
			// THREE_SPR3_JEWEL and ITEM in THREE_SPR2.
			if (bonusItems[index].BonusKind == NWLoginBonus.AwardType.COIN)
			{
				OnInitPlate(m_LBItem[(int)itemSpr], bonusItems[index], iconSize);
			}
			else
			{
				OnInitPlate(m_LBItem[(int)itemSprOne + itemCount], bonusItems[index], iconSize);
				++itemCount;
			}
		}

		// 何日目かを記録
		m_LBDays = bonusDays.Day;

		// プレートボタンにイベントを設定 ★全プレートで固定
		SetBtnLink(name, OnTapPlate, null);

		// プレートのボタンセットは終了したのでコール
		BtnInitEnd();
	}

	public void OnInitPlate(GameObject gmObj, MenuDataLoginBonus.BonusItem bonusItem, GHData.IconSize size)
	{
		// 子オブジェクトの中の板
		UISprite uiSpr = gmObj.GetComponent<UISprite>();
		// A slot with no UISprite, or with no item, stays hidden.
		if (uiSpr == null)
		{
			return;
		}

		if (bonusItem == null)
		{
			return;
		}

		// 表示の有効化
		gmObj.gameObject.SetActive(true);

		// 報酬の種類判定
		int type = 0;
		// ページアイコンタイプ
		GHData.IconData icon = null;

		// Any kind not listed keeps type 0, the gold category.
		switch (bonusItem.BonusKind)
		{
			// ゴールド
			case NWLoginBonus.AwardType.GOLD:
			{
				type = 0;
				break;
			}
			// コイン
			case NWLoginBonus.AwardType.COIN:
			{
				type = 4;
				// For coins the method returns after the slot is shown, so the jewel slot keeps
				// the prefab's sprite instead of a looked-up icon.
				return;
			}
			// 恋育サモン
			case NWLoginBonus.AwardType.BALL:
			{
				type = 1;
				break;
			}
			// サモンチケット
			case NWLoginBonus.AwardType.TICKET:
			{
				type = 3;
				break;
			}
			// アイテム
			case NWLoginBonus.AwardType.ITEM:
			{
				type = 2;
				break;
			}
			// アバター
			case NWLoginBonus.AwardType.AVATAR:
			{
				type = 6;
				break;
			}
		}

		// 各報酬の情報
		icon = GHData.Doc.GetIconData((GHData.IconType)type, string.Empty, bonusItem.BonusItemID);

		// 設定するスプライトとアトラスとサイズを変更
		OnInitPlateIconData(uiSpr, icon, size);
	}

	private void OnInitPlateIconData(UISprite uiSpr, GHData.IconData icon, GHData.IconSize size)
	{
		uiSpr.spriteName = icon.SpriteName;
		uiSpr.atlas = m_AtlasList[icon.AtlasNo];
		// The enum value of size indexes the icon's size table, giving each layout its own
		// dimensions.
		uiSpr.width = (int)icon.Size[(int)size].x;
		uiSpr.height = (int)icon.Size[(int)size].y;
	}

	/// <summary>
	/// プレートのローカル位置をゲットする
	/// </summary>
	/// <returns></returns>
	public Vector3 GetPosition()
	{
		return base.gameObject.transform.localPosition;
	}

	/// <summary>
	/// プレートのタップ時のボタンが表示されるか
	/// </summary>
	/// <param name="sw"></param>
	public void SetDispSelect(bool sw)
	{
		m_SprSelect.SetActive(sw);
	}

	/// <summary>
	/// ログインボーナスのスタンプを押す時の演出を開始させる
	/// </summary>
	public void SetLoginBonusStampOn(GameObject parent = null)
	{
		m_ParentStamp = parent;
		m_bLBStampOn = true;
	}

	/// <summary>
	/// ログインボーナスのスタンプを押す演出再生中か
	/// </summary>
	/// <returns></returns>
	public bool IsLoginBonusStampOnAnim()
	{
		// Also true before any stamp run, because the timer starts at zero.
		return m_LBStampEffPlayTime < 1.0f;
	}

	/// <summary>
	/// プレート単位で表示の管理
	/// </summary>
	/// <param name="itemCate"></param>
	/// <param name="sw"></param>
	private void SetDisp(ItemCategory itemCate, bool sw)
	{
		// Each category toggles its slots and their parent; the ONE case always hides the special
		// jewel label, even when sw is true.
		switch (itemCate)
		{
			// 1つ
			case ItemCategory.ONE:
			{
				m_LBItem[(int)ItemSpr.ONE_SPR].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.ONE_SPR_JEWEL].gameObject.SetActive(sw);
				// 親
				m_LBItem[(int)ItemSpr.ONE].gameObject.SetActive(sw);

				// スペシャル表示は無効化しておく
				m_LBItem[(int)ItemSpr.SPECIAL_JEWEL].gameObject.SetActive(false);
				
				break;
			}
			// ２つ
			case ItemCategory.TWO:
			{
				m_LBItem[(int)ItemSpr.TWO_SPR1].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.TWO_SPR2].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.TWO_SPR2_JEWEL].gameObject.SetActive(sw);
				// 親
				m_LBItem[(int)ItemSpr.TWO].gameObject.SetActive(sw);
				break;
			}
			// ３つ
			case ItemCategory.THREE:
			{
				m_LBItem[(int)ItemSpr.THREE_SPR1].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.THREE_SPR2].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.THREE_SPR3].gameObject.SetActive(sw);
				m_LBItem[(int)ItemSpr.THREE_SPR3_JEWEL].gameObject.SetActive(sw);
				// 親
				m_LBItem[(int)ItemSpr.THREE].gameObject.SetActive(sw);
				break;
			}
			// スタンプ使用時
			case ItemCategory.STAMP:
			{
				m_LBItem[(int)ItemSpr.STAMP].gameObject.SetActive(sw);
				break;
			}
		}
	}

	/// <summary>
	/// すべてのプレートを表示か非表示を切り替える
	/// </summary>
	/// <param name="sw"></param>
	public void SetDispAll(bool sw)
	{
		// NUM is 4, so the loop covers ONE, TWO, THREE and STAMP.
		for (int i = 0; i < (int)ItemCategory.NUM; i++)
		{
			SetDisp((ItemCategory)i, sw);
		}
	}

	/// <summary>
	/// プレートをタップ時のコールバック
	/// </summary>
	public void OnTapPlate()
	{
		if (m_OnTapPlateCB != null)
		{
			m_OnTapPlateCB(m_LBDays);
		}
	}
}
