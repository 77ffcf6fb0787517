/*
 * Lets the player redeem a code for the campaign selected in GHData. Page 0 shows that campaign's
 * details and an input field. The send button runs a coroutine that checks the input, posts the
 * code through NWCampaignCodeInput and waits for the reply. On success it counts a new message,
 * sends a Tapjoy event, switches to page 1 and reopens the window; on failure the input is
 * unlocked for another try. Closing resets to page 0 and schedules the gift code list to open.
 */
using System.Collections;
using UnityEngine;

public class WinGiftCode : MenuBase
{
	private UIInput m_Input;

	private int m_PgNo;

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
		SetBtnLink("BtnSend", OnTapCodeSend, null);
		SetAllBtnLink(IsEnable);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_Input.value = string.Empty;
		SetActive(m_PgNo, true);
		if (m_PgNo == 0)
		{
			MenuDataGiftCode.GiftCode giftCode = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataGiftCode>().Find(GHData.Doc.CodeSelect());
			// With no data for the selected campaign both labels are blanked; LblEx is cleared
			// only when data is found.
			if (giftCode == null)
			{
				SetLabelText("LblInfo", string.Empty);
				SetLabelText("LblFromTo", string.Empty);
			}
			else
			{
				SetLabelText("LblInfo", giftCode.Name + "\n内容：" + giftCode.Privilege);
				SetLabelText("LblFromTo", "受付開始→" + giftCode.LimitFrom + "から\n受付終了→" + giftCode.LimitTo + "まで");
				SetLabelText("LblEx", string.Empty);
			}
		}
	}

	private void Update()
	{
		// The input field and its collider are disabled while the window is not in Stay or a
		// system popup is showing, and enabled otherwise.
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
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinGiftCodeList>();
		base.OnTapClose();
	}

	public void OnTapCodeSend()
	{
		InputSet(false);
		StartCoroutine("CommCodeSend");
	}

	private void InputSet(bool vis)
	{
		m_Input.enabled = vis;
		m_Input.GetComponent<Collider2D>().enabled = vis;
	}

	private IEnumerator CommCodeSend()
	{
		// An empty code is rejected with a popup and no request is sent.
		if (m_Input.value.Equals(string.Empty))
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.CAMPAIGNCODE_FAILED_CODE, string.Empty);
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
			{
				yield return 0;
			}
			InputSet(true);
			m_Input.value = string.Empty;
		}
		else
		{
			string cid = GHData.Doc.CodeSelect();
			NWCampaignCodeInput nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWCampaignCodeInput>();
			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			nw.Connect(cid, m_Input.value);
			while (!nw.isDone())
			{
				yield return 0;
			}
			// On the error path the coroutine waits for the popup to close, releases the NW class
			// and unlocks the input, keeping the typed code.
			if (nwpop.ShowNetWorkError(nw.GetErrorStatus()))
			{
				while (nwpop.IsSysPopShow())
				{
					yield return 0;
				}
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCampaignCodeInput>();
				InputSet(true);
			}
			else
			{
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWCampaignCodeInput>();
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_Inc();
				SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCampaignCode(TapjoyManager.EventKind.CAMPAIGN_CODE, cid, AppSave.Doc.GetUserId());
				m_Input.value = string.Empty;
				m_PgNo = 1;
				SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinGiftCode>();
			}
		}
	}
}
