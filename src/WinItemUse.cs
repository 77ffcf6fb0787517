/*
 * Confirmation window for the item selected in GHData. It shows a plate and a title with a level
 * suffix. Use sends the item into the game, logs a Tapjoy item-use event and closes without
 * reopening the previous menu, while a plain close reopens the menu recorded in GHData.
 */
using UnityEngine;
using System;

public class WinItemUse : MenuBase
{
	public EventDelegate.Callback ResetPageNo;
	public GameObject PlatePrefab;

	private PltItem m_PltItem;

	private bool IsEventArea;

	protected override void Start()
	{
		base.Start();

		var obj = NGUITools.AddChild(this.gameObject, PlatePrefab);
		m_PltItem = obj.AddComponent<PltItem>();
		// The plate is created once and placed 180 units up; OnOpen refills it.
		obj.transform.localPosition = new Vector3(0, 180);

		SetSyspopCheck();

		SetBtnLink( "BtnUse", OnTapUse, ValUse );
		SetBtnLink( "close", null, ValAll );

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ClearCursorUI();

		if (AppData.Doc.IsTutorial())
		{
			// During the tutorial's use-item step, the arrow type is set before the cursor is
			// attached to BtnUse.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem())
			{
				var obj = this.gameObject.GetComponentsInChildren<ButtonBase>(true);
				for (var i = 0; i < obj.Length; i++)
				{
					if (!obj[i].name.Equals("BtnUse"))
					{
						continue;
					}
					GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.GAME_ItemBuy);
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI(obj[i]);
				}
			}
		}

		// Numeric ID taken from the "I_" symbol, used to look up the player's level for the item.
		var id = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_", 0);
		var item = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem,TsvRecItem>().Find(GHData.Doc.ItemSelect());
		var cnt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam,TsvRecItemLevelParam>().FindItemID(GHData.Doc.ItemSelect()).Count;

		var lv = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(id);

		// Later rules win. Level 1 uses LvFirst, the top level (cnt, the number of level rows)
		// uses LvLast, a single-level item gets no suffix, and other levels use LvInterval plus
		// the number. With cnt 3: level 1 gets first, level 2 gets interval plus "2", and level 3
		// gets last.
		var LvP = "　" + item.LvInterval + lv.Lv.ToString();
		if (lv.Lv == 1)
		{
			LvP = "　" + item.LvFirst;

		}

		if (lv.Lv == cnt)
		{
			LvP = "　" + item.LvLast;
	}

		if (cnt == 1)
		{
			LvP = string.Empty;

		}

		SetLabelText("LblTitle", item.Name + LvP);

		m_PltItem.gameObject.SetActive(true);
		m_PltItem.OnInit(GHData.Doc.ItemSelect(), PltItem.BtnType.NoBtn);

		IsEventArea = GameStageData.Instance.IsEvent;
	}

	private void Update()
	{
		AndroidEscape();
	}

	public override void OnTapClose()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(GHData.Doc.MenuSelect());
		GHData.Doc.OverTypeSet();

		base.OnTapClose();
	}

	public void OnTapUse()
	{
		//ゲームに登場させる
		var id = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_", 0);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayUseItem(id);

		var k = TapjoyManager.EventKind.GAME_ITEMUSE;
		// Stages in an event area report a separate Tapjoy event kind.
		if (IsEventArea)
		{
			k = TapjoyManager.EventKind.EVENT_ITEMUSE;
		}

		//tapjoy
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventItem(k, GameStageData.Instance.AreaID, GameStageData.Instance.StageID, GHData.Doc.ItemSelect(), 1);

		GHData.Doc.ItemReset();
		GHData.Doc.MenuReset();
		GHData.Doc.GoldVisibleSet(true);
		if (ResetPageNo != null)
		{
			ResetPageNo();
		}
		// Calls the base close directly, so the override's reopening of the previous menu is
		// skipped; the selection and menu were reset just above.
		base.OnTapClose();
	}

	//チュートリアル
	public bool ValUse()
	{
		// In the tutorial, Use works only during the permit-item or use-item steps.
		if (AppData.Doc.IsTutorial())
		{
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() ||
			   SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem())
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	public bool ValAll()
	{
		if (!AppData.Doc.IsTutorial()){
			return true;
	  }

		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem())
		{
			return true;
		}
		return false;
	}
}
