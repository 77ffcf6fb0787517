/*
 * Window with BGM and SE toggles. Each tap flips the AppSave value and passes it to AudioManager
 * so it takes effect at once, then redraws the button through a 0 or 1 index into the sprite and
 * text arrays. Values are saved only in OnTapClose.
 */
using UnityEngine;

public class WinSound : MenuBase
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
		
		SetBtnLink("BtnBgm", OnTapBGM);
		SetBtnLink("BtnSe", OnTapSE);

		OnOpen();
	}
	
	protected override void OnOpen()
	{
		SetBtn("BtnBgm",IsOnOff(AppSave.Doc.GetSettingBgm()));
		SetBtn("BtnSe",IsOnOff(AppSave.Doc.GetSettingSe()));
	}
	
	void Update()
	{
		AndroidEscape();
	}
	
	public void OnTapBGM()
	{
		AppSave.Doc.SetSettingBgm(!AppSave.Doc.GetSettingBgm());
		SingletonMonoBehaviour<AudioManager>.Instance.SetBGMOnOff(AppSave.Doc.GetSettingBgm());
		SetBtn("BtnBgm",IsOnOff(AppSave.Doc.GetSettingBgm()));
	}

	public void OnTapSE()
	{
		AppSave.Doc.SetSettingSe(!AppSave.Doc.GetSettingSe());
		SingletonMonoBehaviour<AudioManager>.Instance.SetSEOnOff(AppSave.Doc.GetSettingSe());
		// The decision sound plays after the new SE setting is applied, so it can be heard only
		// when SE was just turned on.
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision");
		SetBtn("BtnSe",IsOnOff(AppSave.Doc.GetSettingSe()));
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
