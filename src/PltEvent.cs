/*
 * Drives one event plate in the list: OnInit fills it from the event record and the stage table
 * for an area id, level and page type. Update then keeps polling for a remote banner texture and
 * keeps refreshing the end-date label and the collider state. Taps write the plate's area, level,
 * event type, reward count and coupon flag into GHData through SelectPlate, then call OpenEvent or
 * OpenWebView, which the owning list supplies. The child objects are looked up lazily and cached
 * the first time OnInit runs.
 */
using UnityEngine;
using System;

//*****************************************************************************
//  イベント対象面
//*****************************************************************************
public class PltEvent : PlateBase
{
	public Sprite m_DefaultSprite;
	public EventDelegate.Callback OpenWebView;
	public EventDelegate.Callback OpenEvent;
	
	private UI2DSprite m_SprBunner2D;
	private GameObject m_SprClear;
	private GameObject m_BtnUnable;
	private GameObject m_Ticket;
	private GameObject m_Jewel;

	/// <summary>
	/// Area key in the form "area_" plus a four-digit id, as built in OnInit.
	/// </summary>
	private string	m_Id;
	private int 	m_Level;
	private string	m_Url;
	private string	m_BunnerUrl;
	private int		m_PlateType;
	/// <summary>
	/// True when the plate belongs to page type 0; the event lookups take it to choose the data
	/// set.
	/// </summary>
	private bool	IsPlateType;
	private BoxCollider2D  m_Collider;

	private bool	IsPlayable;
	private bool	IsBunner;
	/// <summary>
	/// Counts the banner fetch attempts; once it passes 120, polling stops for good.
	/// </summary>
	private int		m_CheckCnt;

	private void Update()
	{
		UpdateBunner();

		// The banner is shown and the title cleared only when the texture actually loaded. A
		// timeout also sets IsBunner, but by then m_CheckCnt is 121, so the default look stays.
		if (IsBunner && m_CheckCnt <= 120)
		{
			m_SprBunner2D.gameObject.SetActive(true);
			SetLabelText("LblTitle", string.Empty);
		}

		if (m_Collider == null) return;

		// The dummy collider is enabled only when the event is not playable.
		m_Collider.enabled = !IsPlayable;

		int id = StringConvert.GetSym2Int(m_Id, "area_", 0);
		string end = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().EventEnd(id, m_Level, IsPlateType);
		// The end date is queried every frame and shown in red when it is present, so the label
		// changes without another OnInit.
		if (end.Equals(string.Empty))
		{
			SetLabelText("LblDate", string.Empty);
		}
		else
		{
			SetLabelText("LblDate", "[ff0000]" + end);
		}
	}
	
	private void UpdateBunner()
	{
		// No polling takes place for a record with an empty URL, and none after a load or a
		// timeout.
		if (m_Url.Equals(string.Empty)) return;
		if (IsBunner) return;

		string URL = NetWorkURL.GetURLNotice() + m_BunnerUrl;
		m_CheckCnt ++;
		// Asked again on each poll until a texture comes back. The banner path is the lookup key,
		// and the full URL is the notice base plus that path.
		Texture2D texture = FacebookIconManager.Instance.GetTexture(m_BunnerUrl, URL);
		if (texture != null)
		{
			Sprite sp = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), new Vector2( 0f, 0f ) );
			m_SprBunner2D.color = Color.white;
			m_SprBunner2D.sprite2D = sp;
			IsBunner = true;
		}
		if (m_CheckCnt > 120)
		{
			IsBunner = true;
		}
	}

	//*************************************************************************
	//  初期化
	//*************************************************************************	
	public void OnInit(int id, int lv, int pltType)
	{
		IsBunner = false;
		IsPlateType = false;

		m_CheckCnt = 0;

		GetSprite();

		IsPlateType = pltType.Equals(0);
		m_PlateType = pltType;

		// Example: id 12 gives "area_0012", the key used for the stage table and again by the tap
		// handlers.
		m_Id	= "area_" + String.Format("{0:0000}", id);
		m_Level = lv;
		MenuDataEvent.Event data = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().FindData_Lv(id, lv, IsPlateType);
		// The first stage record of the area supplies the title, so the area must exist in the
		// stage table.
		TsvRecStageList[] areaData = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>().FindArea(m_Id);

		m_Ticket.SetActive(IsEventType(data));
		m_Jewel.SetActive(pltType == 1);

		SetLabelActive("LblDate", pltType == 0);

		m_Url = data.Url;
		m_BunnerUrl = data.BannerURL;
		IsPlayable = data.Playable;
		
		string end = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().EventEnd(id, m_Level, IsPlateType);
		SetLabelText("LblDate", end);

		string title = areaData[0].AreaName;
		bool isArea = false;
		SetLabelText("LblTitle", title);
		SetLabelText("LblTicket", "[ffff00]×[00ffff]" + data.TicketNum);
		SetLabelText("LblJewel", "[ff0000]×[0000ff]" + data.CoinNum);
		
		m_SprBunner2D.sprite2D = m_DefaultSprite;
		m_SprBunner2D.color = new Color(28/255f, 233/255f, 1);
		// isArea is always false here, so the banner object is always shown with the default
		// tinted sprite until a texture loads.
		m_SprBunner2D.gameObject.SetActive(!isArea);

		bool clear = false;
		// The clear mark is shown only for a plate that is not playable and whose Restration flag
		// is false.
		if(!IsPlayable && !data.Restration) 
		{
			clear = true;
		}

		m_SprClear.SetActive(clear);
		m_BtnUnable.SetActive(!IsPlayable);

		// The root button gets the tap handler plus ValPlare, so it works only while the event is
		// playable.
		if(m_ButtonList != null) SetBtnLink(gameObject.name, OnTapPlate, ValPlare);
		SetBtnLink("BtnDetail", OnTapDetail);
		
		if (m_Collider == null)
		{
			GameObject obj = transform.FindChild("BtnDummy").gameObject;
			m_Collider = obj.gameObject.GetComponent<BoxCollider2D>();
		}

		BtnInitEnd();
	}

	private void GetSprite()
	{
		if (m_SprBunner2D == null)
		{	
			GameObject obj = transform.FindChild("BtnEvent/SprBunner2D").gameObject;
			m_SprBunner2D = obj.GetComponent<UI2DSprite>();
		}
		if (m_SprClear == null)
		{
			m_SprClear = transform.FindChild("BtnEvent/SprClear").gameObject;
		}
		if (m_BtnUnable == null)
		{
			m_BtnUnable = transform.FindChild("BtnEvent_Unable").gameObject;
			// Runs only on the first lookup, because m_BtnUnable is cached afterwards. It gives
			// the BtnEvent button its disabled sprite.
			foreach (ButtonBase btn in m_ButtonList) {
				if(btn.name.Equals("BtnEvent"))
				{
					btn.SetBtnSprite_Disable("EventButton1");
				}
			}
		}
		if (m_Ticket == null)
		{
			m_Ticket = transform.FindChild("BtnEvent/Ticket").gameObject;
		}
		if (m_Jewel == null)
		{
			m_Jewel = transform.FindChild("BtnEvent/Jewel").gameObject;
		}
	}

	//*************************************************************************
	//	ボタンコールバック
	//*************************************************************************
	public void SetEvent(ButtonBase.valid valcall)
	{
		// Only sets the validity callback; a null handler leaves the tap actions to OnInit.
		SetBtnLink(gameObject.name, null, valcall);
		SetBtnLink("BtnDetail", null, valcall);
	}

	private bool IsEventType(MenuDataEvent.Event dt)
	{
		// The ticket marker is shown for a ticket cost above 1, or when more than one event of
		// this type shares the record's ID.
		if (dt.TicketNum > 1) return true;
		if (MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().IsEventNum(dt.ID, IsPlateType) > 1) return true;
		return false;
	}

	public void OnTapPlate()
	{	
		// A plate tap selects the area directly and clears any check-area selection. The detail
		// tap instead sets the check area and the event URL before the web view opens.
		GHData.Doc.AreaSet(m_Id);
		GHData.Doc.CheckAreaReset();
		SelectPlate();
		OpenEvent();
	}
	public void OnTapDetail()
	{
		GHData.Doc.CheckAreaSet(m_Id);
		GHData.Doc.EventUrlSet(m_Url);
		SelectPlate();
		OpenWebView();
	}

	private void SelectPlate()
	{
		// Publishes the plate's level, event flags, page type, reward count and coupon flag to
		// GHData before the callback runs, since the opened windows read the selection from there.
		GHData.Doc.AreaLevelSet(m_Level);
		GHData.Doc.IsEventSet();
		GHData.Doc.IsEventTypeSet(m_PlateType);

		// 報酬数
		int id = StringConvert.GetSym2Int(m_Id, "area_", 0);
		MenuDataEvent.Event dt = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().FindData_Lv(id, m_Level, IsPlateType);
		int count = dt.RewardCount;
		GHData.Doc.RewardCountSet(count);

		GHData.Doc.IsCouponEvent = dt.IsCouponEvent;
	}

	// プレートの状態によってビジブル
	public bool ValPlare(){
		return IsPlayable;
	}
}
