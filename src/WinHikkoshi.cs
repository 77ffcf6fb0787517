/*
 * Creates a transfer code for moving the account. The code button sends NWUserMoveCreate. On
 * success the returned code and expiry replace the shown fields, and page 1 is selected before the
 * window is reopened to show them. Errors are shown by NetWorkSysPopStep and leave the page
 * unchanged.
 */
using System.Collections;

public class WinHikkoshi : MenuBase
{
	private int m_PgNo;

	private string m_Code;

	private string m_Limit;

	protected override void Awake()
	{
		base.Awake();
		m_PgNo = 0;
		m_Code = "AAAAAAAA";
		m_Limit = "2014年12月31日 23：59";
	}

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		SetBtnLink("BtnCode", OnTapCodeCreate, null);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		SetActive(m_PgNo, true);
		SetLabelText("LblCode", m_Code);
		SetLabelText("LblLimit", m_Limit + "まで有効\n※期限時刻にはご注意下さい。");
	}

	private void Update()
	{
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		// Escape closes the window only when no popup or request is active and the window is in
		// Stay. Page 1 must be showing, or the close button must exist and be enabled.
		if (SystemInput.IsAndroidEscape() && !SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() && !IsComm() && m_MenuWindow.State == MenuListView.WindowState.Stay && (m_PgNo != 0 || (!(m_CloseButton == null) && m_CloseButton.IsBtnEnable())))
		{
			OnTapClose();
		}
	}

	public void OnTapCodeCreate()
	{
		StartCoroutine("CommHikkoshiCreate");
	}

	private IEnumerator CommHikkoshiCreate()
	{
		NWUserMoveCreate nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserMoveCreate>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect();
		while (!nw.isDone())
		{
			yield return 0;
		}
		if (nwpop.ShowNetWorkError(nw.GetErrorStatus()))
		{
			while (nwpop.IsSysPopShow())
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserMoveCreate>();
			yield break;
		}
		m_Code = nw.GetRespons.MoveCode;
		m_Limit = nw.GetRespons.ExpireDate;
		// An expiry with at least three dash-separated parts is rebuilt from its first three parts
		// with year, month and day markers; otherwise the text is kept as received.
		string[] dt = m_Limit.Split('-');
		if (dt.Length >= 3)
		{
			m_Limit = dt[0] + "年" + dt[1] + "月" + dt[2] + "日";
		}
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserMoveCreate>();
		m_PgNo = 1;
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinHikkoshi>();
	}
}
