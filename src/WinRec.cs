/*
 * Settings window with three toggles, Rokuga, Mike and Doga, kept in AppSave and saved only when
 * the window closes. Each stored value maps through IsOnOff to index 0 or 1 into the sprite and
 * text arrays. Mike depends on Rokuga, and Rokuga on the recording wrapper's support check. OnOpen
 * and OnTapRec force Mike off whenever Rokuga is off, and the validity callbacks ValRec and
 * ValMike apply the same chain to the buttons.
 */
using UnityEngine;

public class WinRec : MenuBase
{
	bool IsSupported;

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
		
		SetBtnLink("BtnRec", OnTapRec, ValRec);
		SetBtnLink("BtnMike", OnTapMike, ValMike);
		SetBtnLink("BtnMovie", OnTapDoga);

		OnOpen();
	}
	
	protected override void OnOpen()
	{
		// When recording is unsupported, Rokuga is forced off before any button is drawn.
		IsSupported = LobiRecWrapper.IsSupported();
		if(!IsSupported)
		{
			AppSave.Doc.SetSettingRokuga(false);
		}
		SetBtn("BtnRec",IsOnOff(AppSave.Doc.GetSettingRokuga()));
		if(!AppSave.Doc.GetSettingRokuga())
		{
			AppSave.Doc.SetSettingMike(false);
		}
		SetBtn("BtnMike",IsOnOff(AppSave.Doc.GetSettingMike()));
		SetBtn("BtnMovie",IsOnOff(AppSave.Doc.GetSettingDoga()));
	}
	
	void Update()
	{
		AndroidEscape();
	}
	
	public void OnTapRec()
	{
		if(!IsSupported)
		{
			return;
		}
		
		AppSave.Doc.SetSettingRokuga(!AppSave.Doc.GetSettingRokuga());
		SetBtn("BtnRec",IsOnOff(AppSave.Doc.GetSettingRokuga()));
		if(!AppSave.Doc.GetSettingRokuga())
		{
			AppSave.Doc.SetSettingMike(false);
			SetBtn("BtnMike",IsOnOff(AppSave.Doc.GetSettingMike()));
		}
	}
	
	public void OnTapMike()
	{
		if(!AppSave.Doc.GetSettingRokuga())
		{
			return;
		}
		
		AppSave.Doc.SetSettingMike(!AppSave.Doc.GetSettingMike());
		SetBtn("BtnMike",IsOnOff(AppSave.Doc.GetSettingMike()));
		
		if(AppSave.Doc.GetSettingMike())
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.LOBIREC_MIKE_ON, string.Empty);
		}
	}
	
	public void OnTapDoga()
	{
		AppSave.Doc.SetSettingDoga(!AppSave.Doc.GetSettingDoga());
		SetBtn("BtnMovie",IsOnOff(AppSave.Doc.GetSettingDoga()));
		
	}

	public override void OnTapClose()
	{
		// The toggles only change AppSave in memory; this is where the values are saved.
		AppSave.Doc.Save();
		base.OnTapClose();
	}
	
	public bool ValRec()
	{
		return IsSupported;
	}
	
	public bool ValMike()
	{
		if(!ValRec())
		{
			return false;
		}
		return AppSave.Doc.GetSettingRokuga();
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
