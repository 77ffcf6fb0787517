/*
 * Lets the player change the nickname. Page 0 shows the current name from MenuDataUser and
 * prefills the input. The send button runs a coroutine that posts the name through
 * NWProfileChange. On success the name returned by the server is stored into the cached user
 * record and shown, and a nickname challenge is recorded in AppSave. On failure the input is
 * unlocked with its text kept.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class WinProfileChange : MenuBase
{
	private UIInput m_Input;

	private int m_PgNo;

	private MenuDataUser.User m_MenuDataUser;

	protected override void Awake()
	{
		base.Awake();
		m_Input = base.gameObject.GetComponentInChildren<UIInput>();
		m_PgNo = 0;
	}

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		SetBtnLink("BtnSend", OnTapNameSend, null);
		SetAllBtnLink(IsEnable);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_Input.value = string.Empty;
		SetActive(m_PgNo, true);
		if (m_PgNo != 0)
		{
			return;
		}
		// Kept for CommNameSend, which writes the new nickname into it, so OnOpen must have run on
		// page 0 before a send.
		m_MenuDataUser = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		SetLabelText("LblName", m_MenuDataUser.NickName);
		m_Input.value = m_MenuDataUser.NickName;
	}

	private void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			InputSet(false);
			return;
		}
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			InputSet(false);
			return;
		}
		InputSet(true);
		AndroidEscape();
	}

	public override void OnTapClose()
	{
		m_PgNo = 0;
		base.OnTapClose();
	}

	public void OnTapNameSend()
	{
		InputSet(false);
		StartCoroutine("CommNameSend");
	}

	private void InputSet(bool vis)
	{
		m_Input.enabled = vis;
		m_Input.GetComponent<Collider2D>().enabled = vis;
	}

	public void OnChange()
	{
	}

	public void OnSubmit()
	{
		m_Input.value = new Regex("\r\n\t\b'\"").Replace(m_Input.value, string.Empty);
		DebugCommon.LogWarning("OnSubmit:" + m_Input.value);
	}

	private IEnumerator CommNameSend()
	{
		if (m_Input.value.Equals(string.Empty))
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.PROFILE_NICKNAME_NULL, string.Empty);
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
			{
				yield return 0;
			}
			InputSet(true);
			m_Input.value = string.Empty;
		}
		else
		{
			// Carriage returns and line feeds are removed before sending, so a multi-line entry
			// goes out as one line.
			string _name = m_Input.value.Replace("\r", string.Empty);
			_name = _name.Replace("\n", string.Empty);
			NWProfileChange nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWProfileChange>();
			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			nw.Connect(_name);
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
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWProfileChange>();
				InputSet(true);
			}
			else
			{
				// The label then shows the nickname the server returned, not the typed text.
				m_MenuDataUser.NickName = nw.GetRespons.nickname;
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWProfileChange>();
				AppSave.Doc.SetTotalChallenge(AppSave.ChallengeType.NICKNAME);
				SetLabelText("LblName", m_MenuDataUser.NickName);
				m_Input.value = string.Empty;
			}
		}
	}
}
