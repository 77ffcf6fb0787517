/*
 * Window with a single toggle for the resume setting in AppSave. Each tap flips the stored value
 * and redraws the button using index 0 for off and 1 for on into the sprite and text arrays. The
 * change is written out only when the window closes through OnTapClose.
 */
using UnityEngine;

public class WinResumeCheck : MenuBase
{
	readonly string[] m_sprname =
	{
		 "Button1_Blue",	//OFF
		 "Button1_Red",		//ON
	};
	
	readonly string[] m_btntext =
	{
		 "OFF",	//OFF
		 "ON",	//ON
	};

	protected override void Start()
	{
		base.Start();

		SetSyspopCheck();
		
		SetBtnLink("BtnCheck", OnTapResumeCheck);

		OnOpen();
	}
	
	protected override void OnOpen()
	{
		SetBtn("BtnCheck",IsOnOff(AppSave.Doc.GetSettingResume()));
	}
	
	void Update()
	{
		AndroidEscape();
	}
	
	public void OnTapResumeCheck()
	{
		AppSave.Doc.SetSettingResume(!AppSave.Doc.GetSettingResume());
		SetBtn("BtnCheck",IsOnOff(AppSave.Doc.GetSettingResume()));
	}

	public override void OnTapClose()
	{
		AppSave.Doc.Save();
		base.OnTapClose();
	}
	
	int IsOnOff(bool vis)
	{
		if(vis)
		{
			return 1;
		}
		return 0;
	}
	
	void SetBtn(string btnname, int num)
	{
		SetBtnSprite(btnname, m_sprname[num], true);
		SetBtnText(btnname, m_btntext[num]);
	}
}
