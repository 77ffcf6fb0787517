/*
 * Toggles the stored movement setting in AppSave with one button whose sprite and text show off or
 * on. The settings are saved when the window closes.
 */
using UnityEngine;

public class WinMoveCheck : MenuBase
{
	private readonly string[] m_sprname = new string[2] { "Button1_Blue", "Button1_Red" };

	private readonly string[] m_btntext = new string[2] { "OFF", "ON" };

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		SetBtnLink("BtnCheck", OnTapMoveCheck, null);
		OnOpen();
	}

	protected override void OnOpen()
	{
		SetBtn("BtnCheck", IsOnOff(AppSave.Doc.GetSettingMove()));
	}

	private void Update()
	{
		AndroidEscape();
	}

	public void OnTapMoveCheck()
	{
		AppSave.Doc.SetSettingMove(!AppSave.Doc.GetSettingMove());
		SetBtn("BtnCheck", IsOnOff(AppSave.Doc.GetSettingMove()));
	}

	public override void OnTapClose()
	{
		AppSave.Doc.Save();
		base.OnTapClose();
	}

	private int IsOnOff(bool vis)
	{
		if (!vis)
		{
			return 0;
		}
		return 1;
	}

	private void SetBtn(string btnname, int num)
	{
		// Index 0 is the off look and 1 the on look, as given by IsOnOff.
		SetBtnSprite(btnname, m_sprname[num], true);
		SetBtnText(btnname, m_btntext[num]);
	}
}
