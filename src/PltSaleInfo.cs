/*
 * Header plate that shows when the current sale ends and opens the sale window when tapped.
 * OnUpdate reads the sale end text from MenuDataUser. An empty text hides the plate and clears
 * mIsSale, and every later OnUpdate call then returns early. During a sale, the plate is shown
 * only while MenuTelop is active and neither the tutorial nor a system popup is showing. Its
 * collider is enabled only when no window is active, and the end text goes to LblDate. A tap has
 * MenuManager create WinSale under the parent set by SetWinParent.
 */
using UnityEngine;
using System;

public class PltSaleInfo : PlateBase
{
	public GameObject m_WinSale;
	[HideInInspector]
	public ButtonBase m_HeadBtn;

	readonly string[] spname = {
		"Header_Button_Jewel",	// セール外
		"Header_Button_Jewel"	// セール中
	};
	Collider2D m_collider;

	bool mIsSale;
	GameObject m_WebParent;

	public void SetWinParent(GameObject obj)
	{
		m_WebParent = obj;
	}

	void Start()
	{
		// Only Start sets this to true, so once a sale is seen as ended it stays ended for this
		// instance.
		mIsSale = true;

		if (m_ButtonList == null)
		{
			return;
		}
		SetBtnLink(this.name, OnTapSaleInfo, null, false);

		m_collider = this.gameObject.GetComponent<Collider2D>();
	}

	public void OnUpdate()
	{
		string era = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SaleEnd();

		if (era.Equals(string.Empty))
		{
			SetActive(false);
			mIsSale = false;
			if (m_HeadBtn != null)
			{
				m_HeadBtn.SetBtnSprite(spname[0]);
			}
		}
		// When the sale has just ended, the code above has cleared the flag, so execution returns
		// here.
		if (!mIsSale)
		{
			return;
		}
		if (m_HeadBtn != null)
		{
			m_HeadBtn.SetBtnSprite(spname[1]);
		}
		bool val = ValInfo();
		SetActive(val);

		m_collider.enabled = ValButton();

		if (!val)
			return;
		SetLabelText("LblDate", era);
	}

	public void OnTapSaleInfo()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen<WinSale>(WinSaleOpen);
	}

	public void WinSaleOpen()
	{
		// Instantiates the window prefab under the parent from SetWinParent and attaches the
		// WinSale behaviour to it.
		GameObject wobj = NGUITools.AddChild(m_WebParent, m_WinSale);
		wobj.AddComponent<WinSale>();
	}

	// ボタンイベントの有効無効判別
	bool ValInfo()
	{
		if (AppData.Doc.IsTutorial())
		{
			return false;
		}
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return false;
		}
		if (!SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>())
		{
			return false;
		}
		return true;
	}

	bool ValButton()
	{
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return false;
		}
		return true;
	}
}
