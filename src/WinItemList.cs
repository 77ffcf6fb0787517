/*
 * In-game item list window. OnOpen hides the shared gold display, shows the jewel and gold counts,
 * picks the sale or normal jewel-add sprite and hides the old plates. The plates themselves are
 * rebuilt in Update once the slide-in finishes. The buy, use and jewel-purchase callbacks are
 * supplied from outside, and closing restores the gold display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WinItemList : MenuBase
{
	public EventDelegate.Callback OpenJewelBuy;
	public EventDelegate.Callback OnTapBuy;
	public EventDelegate.Callback OnTapUse;

	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;

	private List<PltItem> m_PltList;

	/// <summary>
	/// Set by OnOpen so that Update rebuilds the plates exactly once per open, after the window
	/// reaches Stay.
	/// </summary>
	private bool m_PltCheck;

	private Vector3 pos;

	private bool IsSale;

	private readonly string[] spname = new string[]{
		"PlusButton",
		"PlusButton_Red",
	};

	protected override void Start()
	{
		base.Start();

		SetSyspopCheck();

		SetBtnLink( "BtnJewelAdd", OpenJewelBuy, null );
		SetBtnLink( "close", null,null );

		SetAllBtnLink(IsEnable);
		// ValAll is registered alongside IsEnable for every button; in the tutorial it returns
		// false until item use is permitted.
		SetAllBtnLink(ValAll);
		
		pos = new Vector3(-6, 0);

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		GHData.Doc.GoldVisibleSet(false);

		m_PltCheck = true;

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ClearCursorUI();

		var data_user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		SetLabelText("LblJewelNum", data_user.SeishunCoin.ToString());

		//プレイヤー所持ゴールドを表示
		var plr_gold = data_user.Gold;
		// Capped so the label never exceeds seven digits; 12345678 shows as 9999999.
		if (plr_gold > 9999999)
		{
			plr_gold = 9999999;
		}
		SetAllLabelText("LblGoldNum", plr_gold.ToString());

		//値段表示を制御するフラグ
		IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();

		//アイコン表示を制御するフラグ
		if(!IsSale)
		{
			SetBtnSprite( "BtnJewelAdd", spname[0], true );
		}
		else
		{
			SetBtnSprite( "BtnJewelAdd", spname[1], true );
		}

		//プレートが作られていなければ終了
		if (m_PltList == null)
		{
			return;
		}

		ActivePlate(m_PltList.Count,false);
	}

	private void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (m_PltCheck)
		{
			m_PltCheck = false;

			// The scroll view is reset to its start and moved to pos before the plates are filled.
			Scroll.SetDragAmount(0, 0);
			var p = Scroll.gameObject.GetComponent<UIPanel>();
			p.clipOffset = Vector2.zero;
			Scroll.gameObject.transform.localPosition = pos;
			Scroll.enabled=true;

			var dt =  SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.GetListItemID();
			PlateInit(dt);
			Grid.Reposition();
			
			//チュートリアル
			if (AppData.Doc.IsTutorial())
			{
				// In the tutorial, scrolling stays disabled until item use is permitted.
				if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem())
				{
					Scroll.enabled=false;

				}
			}

		}

		AndroidEscape();

		// 割引可能フラグが割引不可能になったら、
		// 購入ボタンを非割引アイコン(通常アイコン)に切り替え。
		if(IsSale != SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale())
		{
			IsSale = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale();
			if(!IsSale)
			{
				SetAllBtnSprite( "BtnJewelAdd", spname[0], true );
			}
			else
			{
				SetAllBtnSprite( "BtnJewelAdd", spname[1], true );
			}
		}
	}

	/// <summary>
	/// The gold display is restored before the base close, and OverTypeSet runs after it.
	/// </summary>
	public override void OnTapClose()
	{
		GHData.Doc.GoldVisibleSet(true);
		base.OnTapClose();
		GHData.Doc.OverTypeSet();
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

	#region プレート管理
	//プレート管理
	private void PlateInit(List<int> dt)
	{
		// Plates are created lazily and reused: only the missing ones are added, and any surplus
		// ones are hidden below.
		if (m_PltList == null)
		{
			m_PltList = new List<PltItem>();
			for (var i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}

		if (m_PltList.Count < dt.Count)
		{
			for (var i = m_PltList.Count; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}

		for (var i = 0; i < dt.Count; i++)
		{
			// Item IDs become two-digit symbols, so 5 becomes "I_05" and 12 becomes "I_12".
			var id = "I_" + string.Format("{0:00}", dt[i]);
			m_PltList[i].OnInit(id, PltItem.BtnType.Use);
			m_PltList[i].SetActive(true);

			if (AppData.Doc.IsTutorial() )
			{
				if ( !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() )
				{
					m_PltList[i].TutoInit(true);
				}
			}

		}

		for (var i = dt.Count; i < m_PltList.Count; i++)
		{
			m_PltList[i].SetActive(false);
		}

		Grid.Reposition();
	}

	private void CreatePlate(int i)
	{
		// 所持しているアイテムのプレート
		var obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		var plate = obj.AddComponent<PltItem>();
		obj.name = PlatePrefab.name + i;

		plate.EventInit();
		// ボタン押したときに実行する処理
		plate.SelectBuy = OnTapBuy;
		plate.SelectUse = OnTapUse;
		// Each plate's buttons share this window's IsEnable check.
		plate.SetAllBtnValidEvent(IsEnable);

		m_PltList.Add(plate);
	}

	//アイテムの登録個数一気にセット
	private void ActivePlate(int max, bool vis)
	{
		if (m_PltList == null)
		{
			return;
		}

		for (var i = 0; i < max; i++)
		{
			m_PltList[i].SetActive(vis);
		}
	}
	#endregion プレート管理

}
