/*
 * Lists the tutorials in the order returned by ListOrderFind as pooled plates. Each plate is wired
 * to open a tutorial and to close this list with TempClose. TempClose marks the list as the parent
 * in GHData.Doc before closing, which WinTuto checks so it can reopen the list after its last
 * page. A full close clears the tutorial selection. When UseGame was called and no selection
 * remains, it also opens WinGameOption.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinTutoList : MenuBase
{
	//========================================//

	public EventDelegate.Callback WinTutoOpen;

	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;
	
	//========================================//

	private List<PltTuto> m_PltList;
	/// <summary>
	/// Set only by UseGame; Awake resets it, so UseGame must be called after Awake has run.
	/// </summary>
	bool IsUseGame;

	public void UseGame()
	{
		IsUseGame = true;
	}
	
	protected override void Awake()
	{
		base.Awake();
		IsUseGame = false;
	}

	protected override void Start()
	{
		//info plate生成
		PlateInit(SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblTutorial, TsvRecTutorial>().ListOrderFind());
		
		base.Start();

		SetSyspopCheck();
		SetAllBtnLink(IsEnable);
		SetBtnLink("close", null, null, true);

		OnOpen();
		BtnInitEnd();
	}
	
	protected override void OnOpen()
	{
		GHData.Doc.TutoReset();
	}

	void Update()
	{
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if( !SystemInput.IsAndroidEscape() )
		{
			return;
		}
		
		// Back is accepted only when the close button exists and is enabled. No popup, jewel
		// shortfall, ad movie, communication or window transition may be in progress.
		if(m_CloseButton == null)
		{
			return;
		}
		
		if(!m_CloseButton.IsBtnEnable())
		{
			return;
		}
		
		//SysPop表示中はEscape受付けない
		if( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
		{
			return;
		}

		//足りない表示中はEscape受付けない
		if(GHData.Doc.IsJewelBuy())
		{
			return;
		}

		//AdMovie表示中はEscape受付けない
		if(GHData.Doc.IsAdMovie())
		{
			return;
		}

		if(IsComm())
		{
			return;
		}
		
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		
		SelectClose();
		OnTapClose();
	}
	
	public override void OnTapClose()
	{
		//ゲームから呼ばれていて、ゲームの途中で来ている場合はここで戻す
		if(IsUseGame && (GHData.Doc.TutoSelect().Count <= 0) )
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinGameOption>();
		}
		GHData.Doc.TutoReset();
		base.OnTapClose();
	}

	public void TempClose()
	{
		GHData.Doc.TutoListSet();
		base.OnTapClose();
	}

	//========================================//	
	
	private void PlateInit(List<TsvRecTutorial> dt)
	{
		
		//plate board。なければ生成
		if (m_PltList == null)
		{
			m_PltList = new List<PltTuto> ();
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
			m_PltList[i].OnInit(dt[i].TutorialID);
			// Each plate gets two events, WinTutoOpen and then TempClose, and InitEnd runs after
			// both are set.
			m_PltList[i].SetEvent(WinTutoOpen);
			m_PltList[i].SetEvent(TempClose);
			m_PltList[i].InitEnd();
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
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltTuto pl = obj.AddComponent<PltTuto>();
		obj.name = PlatePrefab.name + i.ToString();
		m_PltList.Add(pl);
	}
}
