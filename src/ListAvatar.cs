/*
 * Shows the avatar menu's top list: three fixed plates describing the user's current head, top and
 * bottom parts, two buttons that hand off to the buy and dress-up screens through callbacks, and a
 * model built under MichiruParent. Start wires the buttons, creates the plates once through
 * PlateInit, then runs OnOpen, which fills the plates and raises m_AvatarInit. Update does nothing
 * until the window reaches its Stay state. On the first such frame after an open it starts
 * AvatarInit, so the model is rebuilt once per open and not while the window is still moving.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ListAvatar : MenuBase
{
	//========================================//

	public EventDelegate.Callback OpenAvatarBuy;
	public EventDelegate.Callback OpenAvatarDressUp;
	public EventDelegate.Callback GoHome;

	public UIGrid Grid;
	public GameObject platebase;
	public GameObject MichiruParent;

	public MenuAvatar m_MenuAvatar;
	
	//========================================//
	const int PlateMax = 3;
	/// <summary>
	/// Raised by OnOpen and cleared by Update, so AvatarInit runs once, only after the window
	/// reaches Stay.
	/// </summary>
	private bool m_AvatarInit;
	private GameObject m_SprExBuy;
	private GameObject m_SprExDrs;
	
	private List<PltAvatarNow> m_PlateList;

	protected override void Awake()
	{
		m_MenuWindow = gameObject.AddComponent<MenuListView>();

		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);
	}

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();
		SetAllBtnLink( ValWinActiveCheck );
		SetBtnLink("BtnBuy", OnTapAvatarBuy);
		SetBtnLink("BtnDressUp", OnTapAvatarDressUp);
		
		// The SprEx markers are found under each button here, before OnOpen hides them.
		GameObject dt = GetButton("BtnBuy").gameObject;
		m_SprExBuy = FindObj("BtnSprBuy/SprEx", dt);
		
		dt = GetButton("BtnDressUp").gameObject;
		m_SprExDrs = FindObj("BtnSprDressUp/SprEx", dt);

		// Plates must exist before OnOpen, since PlateSet returns early while the list is null.
		PlateInit();
		
		OnOpen();
		BtnInitEnd();
	}
	
	protected override void OnOpen()
	{
		//試し着せ
		m_SprExBuy.SetActive(false);
		m_SprExDrs.SetActive(false);
		
		PlateSet();
		
		m_AvatarInit = true;

	}

	void Update()
	{
		//開いている途中でもAvatar変更がくるのでEnableが切り替わって
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		
		AndroidEscape();

		if (m_AvatarInit)
		{
			StartCoroutine("AvatarInit");
			
			m_AvatarInit = false;
		}
	}

	protected override void AndroidEscape()
	{
		if(!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		
		// Back is ignored while another window is up or communication is in progress; otherwise
		// the GoHome callback leaves this menu.
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return;
		}

		if(IsComm())
		{
			return;
		}

		GoHome();
	}

	public void PlateInit()
	{
		//not null : 退避済み
		if (m_PlateList != null)
		{
			return;
		}
		
		m_PlateList = new List<PltAvatarNow>();
		
		for (int i = 0; i < PlateMax; i++)
		{
			PltAvatarNow temp = new PltAvatarNow();
			GameObject win = NGUITools.AddChild(Grid.gameObject, platebase);
			// Appending the index keeps the three clones' names distinct.
			win.name = win.name + i.ToString();
			
			temp.m_SprBase = win.GetComponent<UISprite>();
			
			temp.m_LblName = FindAny<UILabel>("LblName", win);
			temp.m_LblEff = FindAny<UILabel>("LblEff", win);

			m_PlateList.Add(temp);
		}
		
		Grid.Reposition();
	}
	
	public void PlateSet()
	{
		//not null : 退避済み
		if (m_PlateList == null)
		{
			return;
		}

		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();

		// Part keys are zero-padded to three digits, e.g. Avatar_Head 7 becomes AVT_007. Plate i
		// takes record i of the result, so the lookup must return at least three records.
		string head = string.Format("AVT_{0:000}", dt.Avatar_Head);
		string body = string.Format("AVT_{0:000}", dt.Avatar_Top);
		string leg = string.Format("AVT_{0:000}", dt.Avatar_Bottom);

		List<TsvRecAvatarParts> list = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().FindAvatarSet(head, body, leg);
		
		for (int i = 0; i < m_PlateList.Count; i++)
		{
			m_PlateList[i].m_LblName.text = list[i].Name;
			m_PlateList[i].m_LblEff.text = list[i].Explain;

			//AVT_E_001:芸夢着用中のエフェクトは「効果なし」です。最もポイント取得率に影響の低いエフェクトです
			if(list[i].EffectID.Equals("AVT_E_001"))
			{
				m_PlateList[i].m_LblEff.color = Color.gray;
			}
			else
			{
				m_PlateList[i].m_LblEff.color = Color.red;
			}
		}
	}

	public void OnTapAvatarBuy()
	{
		OpenAvatarBuy();
	}

	public void OnTapAvatarDressUp()
	{
		OpenAvatarDressUp();
	}
	
	public bool ValWinActiveCheck()
	{
		return !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive();
	}
	
	
	private IEnumerator AvatarInit()
	{
		m_MenuAvatar.OnInit(MenuAvatar.MenuType.AvatarTop);
		
		MenuDataUser.User user  = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		// The array order head, top, bottom matches the user's saved avatar fields.
		m_MenuAvatar.Init(  MichiruParent, new int[3] { user.Avatar_Head,user.Avatar_Top, user.Avatar_Bottom }, 0 , true);
		yield break;
	}
	
	/// <summary>
	/// Plain holder for one plate's sprite and labels, filled by PlateInit.
	/// </summary>
	private class PltAvatarNow
	{
		public UISprite m_SprBase;
		public UILabel m_LblName;
		public UILabel m_LblEff;

		public PltAvatarNow()
		{
		}

		public void SetColor(bool vis = true)
		{
			if (!vis)
			{
				m_SprBase.color = Color.gray;
				return;
			}
			
			m_SprBase.color = Color.white;
		}
		
		public void SetActive(bool vis)
		{
			m_SprBase.gameObject.SetActive(vis);
		}
	}
}
