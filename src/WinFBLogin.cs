/*
 * Links the player's account to Facebook from a small window. A tap on the link button starts a
 * coroutine that logs in through FacebookManager if needed and polls the login state each frame. A
 * cancel or error is reported through a SysPopManager popup. Only when FacebookManager reports a
 * login afterwards does the window close and ask MenuManager to create WinLinkFB, with FBLinkOpen
 * as the creation step.
 */
using System.Collections;
using UnityEngine;

public class WinFBLogin : MenuBase
{
	public GameObject m_WinLinkFB;

	private int m_PgNo;

	protected override void Awake()
	{
		base.Awake();
		m_PgNo = 0;
	}

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		SetBtnLink("BtnFbLink", OnTapFBLink, null);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
	}

	private void Update()
	{
		AndroidEscape();
	}

	public void OnTapFBLink()
	{
		StartCoroutine("CommFBLink");
	}

	private IEnumerator CommFBLink()
	{
		// When already logged in, the polling is skipped and control goes straight to the second
		// isLogin check.
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			SingletonMonoBehaviour<FacebookManager>.Instance.Login();
			yield return null;
			FacebookManager.LOGIN_STATE ls = FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE;
			// Loops once per frame until the state is success, cancel or error; any other state
			// keeps it waiting.
			while (true)
			{
				ls = (FacebookManager.LOGIN_STATE)SingletonMonoBehaviour<FacebookManager>.Instance.LoginState;
				if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_SUCCESS)
				{
					break;
				}
				if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_CANCEL)
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
					yield return null;
					while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
					{
						yield return null;
					}
					yield break;
				}
				if (ls == FacebookManager.LOGIN_STATE.LOGIN_STATE_ERROR)
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
					yield return null;
					while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
		}
		// Checked again after a success state, so the link window opens only if FacebookManager
		// also reports a login.
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
			yield return null;
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
			{
				yield return null;
			}
		}
		else
		{
			OnTapClose();
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinLinkFB>(FBLinkOpen);
		}
	}

	public void FBLinkOpen()
	{
		// Instantiates the m_WinLinkFB prefab under this window's parent and attaches a WinLinkFB
		// component to it.
		GameObject gameObject = NGUITools.AddChild(base.transform.parent.gameObject, m_WinLinkFB);
		gameObject.AddComponent<WinLinkFB>();
	}
}
