/*
 * Confirmation window for one exchange. On open, it reads the chosen cost from GHData.Doc, looks
 * up the matching table record and shows its cost and gold. Confirming sends the exchange request,
 * applies the result to the user data and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinGoldConvert : MenuBase
{
	/// <summary>
	/// ページ管理用
	/// </summary>
	int m_PgNo;

	private int m_UseJewel;

	private GameObject m_Parent;

	public void SetWinParent(GameObject obj)
	{
		m_Parent = obj;
	}

	protected override void Awake()
	{
		base.Awake();

		m_PgNo = 0;
	}

	protected override void Start()
	{
		base.Start();

		// システムポップアップが開いていたら閉じる
		SetSyspopCheck();

		SetBtnLink("BtnGoldConvert", OnTapGoldConvert, null);

		// ボタンを一括で制御イベント
		SetAllBtnLink(IsEnable);

		OnOpen();

		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		// PltGoldConvert.OnTapPlate sets this cost before the window opens, and the table record
		// is looked up by this cost.
		m_UseJewel = GHData.Doc.GoldConvertUseJewel();

		// テーブルから値を取得
		TsvRecExchange tsvRecExc = TsvManager.Instance.GetTsv<TsvTblExchange, TsvRecExchange>().Find(m_UseJewel);

		SetLabelText("LblJewel", "[ff0000]宝石" + tsvRecExc.Jewel + "個[404040]を");
		SetLabelText("LblGold", tsvRecExc.Gold.ToString("#,0") + "G");

		// m_PgNo is only ever 0 in this class.
		SetActive(m_PgNo, true);
	}

	void OnEnable()
	{

	}

	// Update is called once per frame
	void Update() 
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		// The back key is ignored while a system popup is showing.
		if (SysPopManager.Instance.IsShow())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (IsComm())
		{
			return;
		}

		OnTapClose();
	}

	public override void OnTapClose()
	{
		base.OnTapClose();
	}

	/// <summary>
	/// オンタップで交換
	/// </summary>
	public void OnTapGoldConvert()
	{
		int useJewel = GHData.Doc.GoldConvertUseJewel();

		// ユーザーデータ交換処理を実行して終了待ち
		StartCoroutine("CommGoldConvert", useJewel);

		DebugCommon.Log("OnTapGoldConvert");
	}

	private IEnumerator CommGoldConvert(int useJewel)
	{
		NWExchange nw = NetWorkHelper.Instance.GetNWClass<NWExchange>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect(useJewel);

		while (!nw.isDone())
		{
			yield return 0;
		}

		// On error, the coroutine shows the popup, waits until it is dismissed, releases the
		// request object and leaves the window open.
		if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}

			NetWorkHelper.Instance.DelNWClass<NWExchange>();

			yield break; // コルーチンからの脱出	
		}

		// On success, the user data is updated from the response before the request is released;
		// the exchange is then reported to Tapjoy and the window closes.
		MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().SetData_Exchange(nw);

		NetWorkHelper.Instance.DelNWClass<NWExchange>();

		TapjoyManager.Instance.SendEventExchange(TapjoyManager.EventKind.HOME_GOLDBUY_JEWEL, useJewel);

		OnTapClose();
	}
}
