/*
 * Shows the exchange table as a scrolling list of PltGoldConvert plates and opens a WinGoldConvert
 * confirmation window when a plate is tapped. OnOpen loads the records and raises m_PltCheck, and
 * Update does the rebuild only once the menu window has reached the Stay state. Plates are pooled
 * in m_PltList, which grows but never shrinks, so reopening reuses earlier plates and hides the
 * surplus. While any managed window is open, plate buttons are gated and scrolling is turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListGoldConvert : MenuBase
{
	/// <summary>
	/// Called on the Android back key, so it must be assigned before this menu becomes idle.
	/// </summary>
	public EventDelegate.Callback BackListMenu = null;
	public EventDelegate.Callback GoHome = null;

	// リストボタンメニュー用
	public UIScrollView Scroll = null;		// スクロールビュー
	public UIGrid Grid = null;				// スクロールビューのグリッド objListGrid
	public GameObject PlatePrefab = null;	// リスト表示用Prefab pfListButton

	public GameObject m_WinGoldConvert = null;	//コインで交換ウィンドウ

	// スクロール制御
	UIPanel Panel;
	private List<PltGoldConvert> m_PltList = null;
	/// <summary>
	/// Raised by OnOpen and cleared before the rebuild, so each open rebuilds the list exactly
	/// once.
	/// </summary>
	private bool m_PltCheck = false;
	/// <summary>
	/// Scroll view position captured in Awake and restored on every rebuild to undo earlier
	/// dragging.
	/// </summary>
	Vector3 pos;

	private List<TsvRecExchange> m_TsvData;

	private GameObject m_Parent;

	public void SetWinParent(GameObject obj)
	{
		m_Parent = obj;
	}

	protected override void Awake()
	{
		// コンポーネント追加
		m_MenuWindow = gameObject.AddComponent<MenuListView>();

		// メニュー管理リストにPush
		MenuManager.Instance.Add(this);

		// Scroll is read here, so it must already be assigned in the prefab when Awake runs.
		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();

		DebugCommon.Log("MenuBase Awake");
	}

	protected override void Start()
	{
		base.Start();

		// システムポップアップが開いていたら閉じる
		SetSyspopCheck();

		// ボタンを一括で制御イベント
		SetAllBtnLink(ValWinActiveCheck);

		OnOpen();

		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_TsvData = TsvManager.Instance.GetTsv<TsvTblExchange, TsvRecExchange>().FindList();
		m_PltCheck = true;

		if (ReferenceEquals(m_PltList, null) == false)
		{
			// Hides every pooled plate until the deferred rebuild in Update reactivates the ones
			// that have records.
			ActivePlate(m_PltList.Count, false);
		}
	}

	// Update is called once per frame
	void Update() 
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		AndroidEscape();

		if (m_PltCheck)
		{
			m_PltCheck = false;

			// リスト作成
			PlateInit(m_TsvData);

			// スクロールの位置を一番上にする
			Scroll.SetDragAmount(0f, 0f, true);
			// Setting the drag amount is not enough on its own; the saved position and a zero clip
			// offset are also needed to bring the view back to the top.
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;

			// リストの整列
			Grid.Reposition();
		}

		// ウィンドウが閉じているか
		Scroll.enabled = ValWinActiveCheck();
	}

	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (MenuManager.Instance.IsWindowActive())
		{
			return;
		}

		if (IsComm())
		{
			return;
		}

		BackListMenu();
	}

	public void OpenGoldConvConf()
	{
		StartCoroutine("_OpenGoldConvConf");
	}

	private IEnumerator _OpenGoldConvConf()
	{
		if (MenuManager.Instance.IsWindowActive())
		{
			// Closes the open window and waits one frame at a time until none remains, so the new
			// window never overlaps the old one.
			MenuManager.Instance.WinClose();

			do
			{
				yield return 0;
			} while (MenuManager.Instance.IsWindowActive());
		}

		// A new window is built only when MenuOpen returns false, and it shares the parent that
		// SetWinParent supplied.
		if (MenuManager.Instance.MenuOpen<WinGoldConvert>() == false)
		{
			GameObject obj = NGUITools.AddChild(m_Parent, m_WinGoldConvert);
			WinGoldConvert wm = obj.GetComponent<WinGoldConvert>();
			wm.SetWinParent(m_Parent);
		}
	}

	/// <summary>
	/// ボタン制御用
	/// </summary>
	/// <returns></returns>
	public bool ValWinActiveCheck()
	{
		// True when no managed window is open; it gates the plate buttons and also enables
		// scrolling.
		return !MenuManager.Instance.IsWindowActive() ? true : false;
	}

	/// <summary>
	/// リスト初期化メソッド
	/// </summary>
	private void PlateInit(List<TsvRecExchange> dt)
	{
		if (ReferenceEquals(m_PltList, null))
		{
			m_PltList = new List<PltGoldConvert>();

			for (int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}

		// Grows the pool when the table has more records than plates; for example, 3 plates and 5
		// records create plates 3 and 4.
		if (m_PltList.Count < dt.Count)
		{
			for (int i = m_PltList.Count; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}

		// Only plates with a matching record are initialised; m_PltList holds at least dt.Count
		// plates here.
		for (int i = 0; i < dt.Count; i++)
		{
			m_PltList[i].OnInit(dt[i]);
			m_PltList[i].SetActive(true);
		}

		// Plates left over from a longer earlier table are hidden rather than destroyed.
		for (int i = dt.Count; i < m_PltList.Count; i++)
		{
			m_PltList[i].SetActive(false);
		}

		Grid.Reposition();
	}

	/// <summary>
	/// リスト生成メソッド
	/// </summary>
	private void CreatePlate(int i)
	{
		// Each plate is parented to the grid so that Grid.Reposition lays it out, and its name is
		// the prefab name with the index appended.
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltGoldConvert plt = obj.GetComponent<PltGoldConvert>();

		// 生成したボタンのプレハブに名前をつける
		obj.name = PlatePrefab.name + i.ToString();

		plt.EventInit();

		// 各プレートクリック時うごく
		plt.SetEvent(null, ValWinActiveCheck);

		plt.OpenGoldConvConf = OpenGoldConvConf;

		// プレートボタンが発動可能か判定
		plt.SetAllBtnValidEvent(IsEnable);

		m_PltList.Add(plt);
	}

	private void ActivePlate(int max, bool vis)
	{
		if (ReferenceEquals(m_PltList, null))
		{
			return;
		}

		// max must not exceed the pool size; OnOpen passes the full count.
		for (int i = 0; i < max; i++)
		{
			m_PltList[i].SetActive(vis);
		}
	}
}
