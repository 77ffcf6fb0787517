/*
 * Lists gift code campaigns as a scrolling grid of PltGiftCode plates built from MenuDataGiftCode.
 * Plates are pooled in m_PltList: PlateInit grows the pool to the data count and hides any
 * surplus. OnOpen hides the plates and raises m_PltCheck. The first Update in the Stay state then
 * resets the scroll view and rebuilds the plates from fresh data.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinGiftCodeList : MenuBase
{
	public EventDelegate.Callback WinGiftCodeOpen;

	public UIScrollView Scroll;

	public UIGrid Grid;

	public GameObject PlatePrefab;

	private List<PltGiftCode> m_PltList;

	private bool m_PltCheck;

	private Vector3 pos;

	protected override void Awake()
	{
		base.Awake();
		// The window's own local position, later assigned to the scroll view each time it is
		// reset.
		pos = base.transform.localPosition;
	}

	protected override void Start()
	{
		List<MenuDataGiftCode.GiftCode> dataAll = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().GetDataAll();
		PlateInit(dataAll);
		base.Start();
		SetSyspopCheck();
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_PltCheck = true;
		if (m_PltList != null)
		{
			ActivePlate(m_PltList.Count, false);
		}
	}

	private void Update()
	{
		if (m_MenuWindow.State == MenuListView.WindowState.Stay)
		{
			// Runs once per open, because OnOpen sets the flag and this branch clears it.
			if (m_PltCheck)
			{
				m_PltCheck = false;
				Scroll.SetDragAmount(0f, 0f, true);
				UIPanel component = Scroll.gameObject.GetComponent<UIPanel>();
				component.clipOffset = Vector2.zero;
				Scroll.transform.localPosition = pos;
				Scroll.enabled = true;
				List<MenuDataGiftCode.GiftCode> dataAll = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().GetDataAll();
				PlateInit(dataAll);
				if (AppData.Doc.IsTutorial())
				{
					// During the tutorial the list is rebuilt but left unscrollable.
					Scroll.enabled = false;
				}
			}
			AndroidEscape();
		}
	}

	private void PlateInit(List<MenuDataGiftCode.GiftCode> dt)
	{
		if (m_PltList == null)
		{
			m_PltList = new List<PltGiftCode>();
			for (int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		if (m_PltList.Count < dt.Count)
		{
			for (int j = m_PltList.Count; j < dt.Count; j++)
			{
				CreatePlate(j);
			}
		}
		// Example: with 5 pooled plates and 3 entries, plates 0 to 2 are initialised with the
		// entry IDs and shown, and plates 3 and 4 are hidden.
		for (int k = 0; k < dt.Count; k++)
		{
			m_PltList[k].OnInit(dt[k].ID);
			m_PltList[k].InitEnd();
			m_PltList[k].SetActive(true);
		}
		for (int l = dt.Count; l < m_PltList.Count; l++)
		{
			m_PltList[l].SetActive(false);
		}
		Grid.Reposition();
	}

	private void CreatePlate(int i)
	{
		GameObject gameObject = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltGiftCode component = gameObject.GetComponent<PltGiftCode>();
		// Each plate receives both the WinGiftCodeOpen delegate and this window's OnTapClose.
		component.SetEvent(WinGiftCodeOpen);
		component.SetEvent(OnTapClose);
		gameObject.name = PlatePrefab.name + i.ToString();
		m_PltList.Add(component);
	}

	private void ActivePlate(int max, bool vis)
	{
		if (m_PltList != null)
		{
			for (int i = 0; i < max; i++)
			{
				m_PltList[i].SetActive(vis);
			}
		}
	}
}
