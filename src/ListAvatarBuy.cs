/*
 * Runs the avatar purchase list: one plate per product from MenuDataAvatar, a preview model
 * showing the selected set, an ad button, and a path to a child purchase window. OnOpen hides the
 * plates and the ad button and raises two flags. Once the window reaches Stay, Update resets the
 * scroll, shows the ad button if the GAME_HOME_AD placement is ready, rebuilds the plates and
 * starts AvatarInit. Plates call back into OpenWinAvatarBuy and ChangeAvatar, and the purchase
 * window calls SetPlatePurchased and ResetAvatar. Plate marks and the preview therefore follow the
 * selected set ID held in GHData.Doc.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ListAvatarBuy : MenuBase
{
	//========================================//

	public EventDelegate.Callback BackListMenu;
	public EventDelegate.Callback OpenAvatarDressUp;
	
	private UIPanel Panel;
	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;
	
	//子ウインドウのprefab
	public GameObject m_WinAvatarBuy;
	
	public GameObject MichiruParent;
	public MenuAvatar m_MenuAvatar;

	//========================================//
	private List<PltAvatarBuy> m_PltList;
	private bool m_AvatarInit;
	private GameObject m_BtnAd;
	private bool m_PltCheck;
	/// <summary>
	/// Scroll's local position as captured in Awake; it is restored on every open.
	/// </summary>
	Vector3 pos;
	/// <summary>
	/// Parent for the purchase window; it must be set through SetWinParent before any plate opens
	/// that window.
	/// </summary>
	private GameObject m_Parent;
	public EventDelegate.Callback OpenJewelShop;

	//========================================//

	public void SetWinParent(GameObject obj)
	{
		m_Parent = obj;
	}

	/// <summary>
	/// Scroll must be assigned in the inspector, since Awake reads its position and its UIPanel
	/// here.
	/// </summary>
	protected override void Awake()
	{
		m_MenuWindow = gameObject.AddComponent<MenuListView>();
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);
		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();
	}

	protected override void Start()
	{
		// Plates are built before OnOpen runs, so ActivePlate there sees a filled list.
		PlateInit();

		base.Start();
		SetSyspopCheck();
		SetAllBtnLink( ValWinActiveCheck );
		
		m_BtnAd = GetButton("BtnAd").gameObject;
		SetBtnLink("BtnAd", OnTapAd);
		SetBtnLink("BtnDressUp", OpenAvatarDressUp);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_BtnAd.SetActive(false);
		m_PltCheck = true;

		if (m_PltList != null)
		{
			// Hides every plate until Update rebuilds them in the Stay state.
			ActivePlate(m_PltList.Count, false);
		}
		m_AvatarInit = true;
	}

	void Update()
	{
		//開いてる間はEnabled切り替わっても更新しない
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (m_PltCheck)
		{
			m_PltCheck = false;
			// Drag amount, transform and clip offset are reset together so the list reopens at the
			// position captured in Awake.
			Scroll.SetDragAmount(0,0,true);
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;
			m_BtnAd.SetActive(SingletonMonoBehaviour<TapjoyManager>.Instance.IsContentReady(TapjoyManager.Placement.GAME_HOME_AD));
			PlateInit();
			Grid.Reposition();
		}

		if (m_AvatarInit)
		{
			StartCoroutine("AvatarInit");
			
			m_AvatarInit = false;
		}

		// Scrolling is turned off for as long as another window, such as the purchase window, is
		// active.
		Scroll.enabled = ValWinActiveCheck();
		
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if(!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return;
		}
		
		if(IsComm())
		{
			return;
		}
		
		BackListMenu();
	}
	
	public bool ValWinActiveCheck()
	{
		return !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
	}
	
	public void OpenWinAvatarBuy()
	{
		//AvatarBuyが表示されていなければ開く
		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinAvatarBuy>())
		{
			GameObject obj = NGUITools.AddChild(m_Parent, m_WinAvatarBuy);
			WinAvatarBuy win = obj.AddComponent<WinAvatarBuy>();
			win.SetPlatePurchased = SetPlatePurchased;
			win.OpenJewelShop = OpenJewelShop;
			win.ResetAvatar = ResetAvatar;
			win.Go_AvatarTop = BackListMenu;
		}
	}

	public void SetPlatePurchased()
	{
		for (int i = 0; i < m_PltList.Count; i++)
		{
			// Every plate whose ID equals the selected set ID is marked purchased; the others are
			// left as they are.
			if (!(m_PltList[i].ID).Equals(GHData.Doc.AvatarSetIDSelect()))
			{
				continue;
			}
			
			m_PltList[i].SetPurchased();
		}
	}

	public void OnTapAd()
	{
		DebugCommon.Log("OnTapAd - ListAvatar");

		// The placement is shown only when its content is ready, the same check that made the
		// button visible.
		if (!SingletonMonoBehaviour<TapjoyManager>.Instance.IsContentReady(TapjoyManager.Placement.GAME_HOME_AD))
		{
			return;
		}
		
		SingletonMonoBehaviour<TapjoyManager>.Instance.SetPlacement(TapjoyManager.Placement.GAME_HOME_AD);
	}
	
	//======================================//
	
	private void PlateInit()
	{
		// Plates are pooled. Missing ones are created to match the product count, each active
		// plate is re-initialised with its product's set ID, and surplus plates are hidden. For
		// example, with 5 plates and 3 products, plates 3 and 4 are deactivated.
		List<MenuDataAvatar.AvatarProduct> dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().GetProductAll();
		
		//plate board。なければ生成
		if (m_PltList == null)
		{
			m_PltList = new List<PltAvatarBuy> ();
			for (int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		
		//plateが足りなければ生成
		if (m_PltList.Count < dt.Count)
		{
			for (int i = m_PltList.Count; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		
		for (int i = 0; i < dt.Count; i ++)
		{
			//各plateの初期化
			m_PltList[i].OnInit(dt[i].AvatarSetID);
			m_PltList[i].SetActive(true);
		}
		
		//使い終わりをOffに
		for (int i = dt.Count; i < m_PltList.Count; i++)
		{
			m_PltList[i].SetActive(false);
		}

		Grid.Reposition();
	}

	private void CreatePlate(int i)
	{
		// Each plate gets its event setup and both callbacks before joining the pool; the index
		// only names the object.
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltAvatarBuy pl = obj.AddComponent<PltAvatarBuy>();
		obj.name = PlatePrefab.name + i.ToString();
		pl.EventInit();
		pl.OpenAvatarBuy = OpenWinAvatarBuy;
		pl.ChangeAvatar = ChangeAvatar;
		m_PltList.Add(pl);
	}
	
	private void ActivePlate(int max, bool vis)
	{
		if (m_PltList == null)
		{
			return;
		}
		
		// max must not exceed the list count; OnOpen passes the count itself.
		for (int i = 0; i < max ; i ++)
		{
			m_PltList[i].SetActive(vis);
		}
	}

	private IEnumerator AvatarInit()
	{
		m_MenuAvatar.OnInit(MenuAvatar.MenuType.AvatarBuy);
		
		MenuDataUser.User user  = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		m_MenuAvatar.Init(  MichiruParent, new int[3] { user.Avatar_Head,user.Avatar_Top, user.Avatar_Bottom }, 0 , true);
		yield break;
	}

	public void ChangeAvatar()
	{
		TsvRecAvatarSet rec = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().Find(GHData.Doc.AvatarSetIDSelect());

		// The set's part symbols are turned into numbers with the AVT_ prefix so ChangeAvatarSet
		// can show the selected set.
		int head = StringConvert.GetSym2Int(rec.AvatarIdHead, "AVT_");
		int body = StringConvert.GetSym2Int(rec.AvatarIdBody, "AVT_");
		int leg = StringConvert.GetSym2Int(rec.AvatarIdLeg, "AVT_");
			
		m_MenuAvatar.ChangeAvatarSet(head, body, leg, 0);
	}

	public void ResetAvatar()
	{
		// Does nothing unless IsEnable is true; otherwise the preview returns to the user's saved
		// head, top and bottom.
		if(!IsEnable())
		{
			return;
		}
		
		MenuDataUser.User user  = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		m_MenuAvatar.ChangeAvatarSet(user.Avatar_Head,user.Avatar_Top, user.Avatar_Bottom, 0);
	}
	
}
