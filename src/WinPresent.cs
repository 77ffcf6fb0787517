/*
 * Shows a popup, one record at a time. Depending on the page number m_PgNo, the record is a
 * present notice, a login bonus message, a weekly login stamp card or an avatar award. m_DtNo is a
 * cursor into the menu data. Each page init reads the record at the cursor and closes the window
 * when that record is missing or its state flag is already set; otherwise it fills the page and
 * advances the cursor. OnTapClose then either closes for good or reopens this window through
 * MenuManager, so OnOpen runs again for the next record. Page 2 also runs a per-frame stamp
 * animation from Update, and its close button stays disabled until that animation reaches END.
 */
using UnityEngine;
using System.Collections.Generic;
using static GHData;

public class WinPresent : MenuBase
{
	public UIGrid			Grid;
	public GameObject		m_PlateBase;

	/// <summary>
	/// Created once, on the first PlateInit, sized to that call's item count and reused by later
	/// opens.
	/// </summary>
	private List<PltPresent> m_PltPresent;

	public GameObject		m_PlateBaseStamp;		// LoginBonus
	public UIGrid			m_GridStamp;
	/// <summary>
	/// Starts at INIT as the enum default and is advanced only by PlateStampUpdate.
	/// </summary>
	private StateStamp 		m_StateStamp;
	private MenuDataLoginBonus.Bonus	m_DataLoginBounsStamp;
	private int 		m_PltStampMax;
	private List<PltLoginBonus> m_PltLoginBonus;
	private PltLoginBonus	m_PltStamp;
	/// <summary>
	/// Seconds spent in MOVEWAIT; the grid tween starts once this reaches 0.6.
	/// </summary>
	private float			m_TwPosWait;
	private TweenPosition 	m_TwPosStamp;
	/// <summary>
	/// Set by PageInit_02 only when the grid should scroll after the stamp is pressed.
	/// </summary>
	private bool			m_IsTwPosStamp;
	/// <summary>
	/// Raised by OnTweenEnd and polled in the MOVE state.
	/// </summary>
	private bool			m_TwPosEndStamp;

	public List<UIAtlas>	m_AtlasList;
	private RewardIcon	m_SpriteIcon;

	/// <summary>
	/// Page 2 moves through INIT, then PUSH, then optionally MOVEWAIT and MOVE, and finally END.
	/// </summary>
	public enum StateStamp
	{
		INIT = 0,
		WAIT = 1,

		PUSH = 2,

		MOVEWAIT = 3,
		MOVE = 4,
		END = 5,
	};

	/// <summary>
	/// Pairs an award icon with its child shadow sprite; the shadow is hidden unless explicitly
	/// requested.
	/// </summary>
	private class RewardIcon
	{
		public UISprite Icon;
		public UISprite Shadow;
		public void SetActive(bool vis, bool shadowvis = false)
		{
			Icon.gameObject.SetActive(vis);
			Shadow.gameObject.SetActive(shadowvis);
		}
	}

	int m_PgNo;
	int m_DtNo;
	protected override void Start()
	{
		base.Start();
		
		SetSyspopCheck();
		
		OnOpen();
		BtnInitEnd();
	}
	
	/// <summary>
	/// Out-of-range pages fall back to 1, so with three active pages SetPage(3) shows page 1.
	/// </summary>
	public void SetPage(int pg)
	{
		if(m_ActiveList.Count <= pg)
		{
			pg = 1;
		}
		m_PgNo = pg;
	}

	/// <summary>
	/// Rewinds the cursor so the next open reads the first record again.
	/// </summary>
	public void Init()
	{
		m_DtNo = 0;
	}

	/// <summary>
	/// open.
	/// </summary>
	protected override void OnOpen()
	{
		// The fanfare below plays on every open, even when the page init closes at once for lack
		// of data.
		SetActive(m_PgNo, true);

		switch(m_PgNo)
		{
		case 0:	PageInit_00(); break;
		case 1:	PageInit_01(); break;
		// Page 2 ties the close button to IsEnableClose, so it cannot be pressed before the stamp
		// sequence ends.
		case 2:	PageInit_02(); SetAllBtnLink(IsEnable); SetAllBtnValid("close", IsEnableClose); break;
		case 3: PageInit_03(); break;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("JG_Fanfare");
	}

	private void Update()
	{
		AndroidEscape();

		switch(m_PgNo)
		{
		case 2:	PlateStampUpdate(); break;
		}
	}

	private bool IsEnableClose()
	{
		if(m_StateStamp != StateStamp.END)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// An avatar notice switches to the page 3 layout, but m_PgNo stays 0, so OnTapClose keeps
	/// using the page 0 branch.
	/// </summary>
	private void PageInit_00()
	{
		var dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().FindSeq(m_DtNo);
		if(dt == null)
		{
			DebugCommon.Log("MenuDataNotice Data is None. m_DtNo : " +m_DtNo);
			base.OnTapClose();
		}
		else if(dt.state)
		{
			DebugCommon.Log("MenuDataNotice Data : dt.state is true , m_DtNo : " +m_DtNo);
			base.OnTapClose();
		}
		else if(dt.Type == NWNoticeList.PresentType.AVATAR)
		{
			// プレゼントアバター獲得表示
			SetActive(3, true);
			// PageInit_03 rereads the same record at m_DtNo and advances the cursor itself.
			PageInit_03();
		}
		else
		{
			Grid.transform.localPosition = new Vector3(0f, 184f, 0f);
			
			var listData = new List<MenuDataNotice.Notice>();
			listData.Add(dt);
			PlateInit(null, listData);
			PlateActive(1);
			
			SetAllLabelText("LblInfo", dt.Info);
			
			// Marks the notice by its ID as shown before the cursor moves past it.
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().SetState(dt.ID);
			
			m_DtNo++;
		}
	}

	private void PageInit_01()
	{
		// Ends the login stamp state before the bonus is even looked up.
		Doc.LoginStampEnd();
		var dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().FindBonus_Seq(m_DtNo);
		if(dt == null)
		{
			base.OnTapClose();
		}
		else if(dt.state)
		{
			base.OnTapClose();
		}
		else
		{
			Grid.transform.localPosition = new Vector3(0f, 196f, 0f);
			
			PlateInit(dt.Today, null);
			PlateActive(dt.Today.Count);
			
			SetLabelText("LblTitle", dt.BonusName);
			SetLabelText("LblTopInfo", dt.LoginCount +"日目ボーナスがメッセージに届きました！");
			
			// Lists the next login's rewards: gold as an amount followed by ゴールド, other items as
			// their name, count and 個.
			string sbZ = "[323232]【次のログインボーナス】[ff0000]";
			for(int i = 0; i < dt.Next.Count; ++i)
			{
				if(dt.Next[i].BonusKind == NWLoginBonus.AwardType.GOLD)
				{
					sbZ += "\n" +dt.Next[i].BonusNum +"ゴールド";
				}
				else
				{
					string name = GetItemName(dt.Next[i]);
					sbZ += "\n" +name +dt.Next[i].BonusNum +"個";
				}
			}
			SetAllLabelText("LblInfo", sbZ);
			
			m_DtNo++;
		}
	}

	private void PageInit_02()
	{
		var dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().FindBonus_Seq(m_DtNo);
		// Kept so OnTapPlateCB can show the item list of any tapped day.
		m_DataLoginBounsStamp = dt;

		if(dt == null)
		{
			base.OnTapClose();
			Doc.LoginStampEnd();
		}
		else if(dt.state)
		{
			// 表示したメッセージでログインボーナス終了にしない
			base.OnTapClose();
			Doc.LoginStampEnd();
		}
		else
		{
			Doc.LoginStampPlay();
			
			PlateStampInit(dt.Weekly, dt.LoginCount);		
			m_TwPosEndStamp = false;
			m_IsTwPosStamp = false;
			// m_GridStamp の Tween回収
			m_TwPosStamp = m_GridStamp.GetComponent<TweenPosition>();
			m_TwPosStamp.ResetToBeginning();
			// Replaces any earlier finish handler, so repeated opens do not stack callbacks.
			EventDelegate.Set(m_TwPosStamp.onFinished, this.OnTweenEnd);
			// The grid position depends on how far the login count is past the first weekly day.
			// With Weekly[0].Day = 1, login 5 or later jumps the grid to the tween's end, login 4
			// scrolls it after the stamp, and login 2 or 3 leaves it at the start.
			if(dt.Weekly[0].Day + 4 <= dt.LoginCount)
			{
				m_GridStamp.transform.localPosition = m_TwPosStamp.to;
			}
			else if(dt.Weekly[0].Day + 3 == dt.LoginCount)
			{
				m_IsTwPosStamp = true;
			}
			
			SetLabelText("LblTitle", dt.BonusName);
			SetLabelText("LblDate", "通算"+dt.LoginCount + "日目");
			SetLabelText("LblMessage", StringConvert.GetRepEscape(dt.BonusComment));
			
			// Shows today's items by default; tapping a plate replaces this text.
			PlateStampInfo(dt.LoginCount, dt.Today);
			
			m_DtNo++;
		}
	}

	void PageInit_03()
	{
		var dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().FindSeq(m_DtNo);
		if(dt == null)
		{
			DebugCommon.Log("MenuDataNotice Data is None. m_DtNo : " +m_DtNo);
			base.OnTapClose();
		}
		else if(dt.state)
		{
			DebugCommon.Log("MenuDataNotice Data : dt.state is true , m_DtNo : " +m_DtNo);
			base.OnTapClose();
		}
		else
		{
			SpriteAwardInit();
			SpriteAwardSet(dt);
			
			m_DtNo++;
		}
	}

	private void PlateCreate(int i)
	{
		// Instantiates the plate prefab under the grid and suffixes its name with the index.
		var go = NGUITools.AddChild(Grid.gameObject, m_PlateBase);
		go.name += i.ToString();
		var plate = go.GetComponent<PltPresent>();
		m_PltPresent.Add(plate);
	}

	/// <summary>
	/// When both lists are given, the notice count decides how many plates are filled.
	/// </summary>
	private void PlateInit(List<MenuDataLoginBonus.BonusItem> bonus = null, List<MenuDataNotice.Notice> notice = null)
	{
		int max = 0;
		if(bonus != null)
		{
			max = bonus.Count;
		}
		if(notice != null)
		{
			max = notice.Count;
		}
		if(m_PltPresent == null)
		{
			// create
			m_PltPresent = new List<PltPresent>();
			for(int i = 0; i < max; ++i)
			{
				PlateCreate(i);
			}
		}

		for(int i = 0; i < max; ++i)
		{
			if(bonus != null)
			{
				m_PltPresent[i].OnInit_Bonus(bonus[i]);
			}
			if(notice != null)
			{
				m_PltPresent[i].OnInit_Notice(notice[i]);
			}
		}
	}

	/// <summary>
	/// Shows the first max plates, hides the rest, then repositions the grid.
	/// </summary>
	private void PlateActive(int max)
	{
		if(m_PltPresent == null)
		{
			return;
		}
		for(int i = 0; i < m_PltPresent.Count; ++i)
		{
			m_PltPresent[i].SetActive(max > i);
		}
		Grid.Reposition();
	}

	private void PlateStampCreate(int i)
	{
		GameObject go = NGUITools.AddChild(m_GridStamp.gameObject, m_PlateBaseStamp);
		go.name += i.ToString();
		PltLoginBonus plate = go.GetComponent<PltLoginBonus>();
		m_PltLoginBonus.Add(plate);
	}

	/// <summary>
	/// Days before loginDate are passed as already reached. The plate whose day equals loginDate
	/// becomes m_PltStamp and is selected. All plates are then hidden until the INIT state reveals
	/// them.
	/// </summary>
	private void PlateStampInit(List<MenuDataLoginBonus.BonusDay> bonusDay, int loginDate)
	{
		m_PltStampMax = 0;
		if(bonusDay != null)
		{
			m_PltStampMax = bonusDay.Count;
		}
		if(m_PltLoginBonus == null)
		{
			// create
			m_PltLoginBonus = new List<PltLoginBonus>();
			for(int i = 0; i < m_PltStampMax; ++i)
			{
				PlateStampCreate(i);
			}
		}

		for(int i = 0; i < m_PltStampMax; ++i)
		{
			m_PltLoginBonus[i].OnInit(bonusDay[i], (bonusDay[i].Day < loginDate));
			m_PltLoginBonus[i].SetOnTapPlateCB(OnTapPlateCB);
			if(bonusDay[i].Day == loginDate)
			{
				m_PltStamp = m_PltLoginBonus[i];
				m_PltLoginBonus[i].SetDispSelect(true);
			}
		}
		for(int i = 0; i < m_PltStampMax; ++i)
		{
			m_PltLoginBonus[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Visibility is decided by m_PltStampMax, not by the argument.
	/// </summary>
	private void PlateStampActive(int max)
	{
		if(m_PltLoginBonus == null)
		{
			return;
		}
		for(int i = 0; i < m_PltLoginBonus.Count; ++i)
		{
			m_PltLoginBonus[i].SetActive(m_PltStampMax > i);
		}
		m_GridStamp.Reposition();
	}

	// スタンプの下のメッセージ表示
	private void PlateStampInfo(int day, List<MenuDataLoginBonus.BonusItem> listItem)
	{
		string sbZ;
		sbZ = "[323232]【"+day.ToString()+"日目のログインボーナス】[ff0000]";

		for(int i = 0; i < listItem.Count; ++i)
		{
			if(listItem[i].BonusKind == NWLoginBonus.AwardType.GOLD)
			{
				sbZ += "\n" +listItem[i].BonusNum +"ゴールド";
			}
			else
			{
				string name = GetItemName(listItem[i]);
				sbZ += "\n" +name +" × " +listItem[i].BonusNum +"個";
			}
		}

		SetAllLabelText("LblInfo", sbZ);
	}

	/// <summary>
	/// Runs once per frame on page 2. INIT waits for IsEnable, reveals the plates and starts
	/// today's stamp. PUSH waits for the stamp animation to finish. It then ends, or waits 0.6
	/// seconds in MOVEWAIT, plays the grid tween and ends when OnTweenEnd fires.
	/// </summary>
	private void PlateStampUpdate()
	{
		switch(m_StateStamp)
		{
			case StateStamp.INIT:
				if(IsEnable())
				{
					PlateStampActive(m_PltStampMax);
					// The stamp is given the active page object of the current page.
					m_PltStamp.SetLoginBonusStampOn(m_ActiveList[m_PgNo]);
					m_StateStamp = StateStamp.PUSH;
				}
				break;
			case StateStamp.PUSH:
				if(!m_PltStamp.IsLoginBonusStampOnAnim())
				{
					DebugCommon.Log("IsLoginBonusStampOnAnim");
					if(m_IsTwPosStamp)
					{
						m_TwPosWait = 0f;
						m_StateStamp = StateStamp.MOVEWAIT;
					}
					else
					{
						m_StateStamp = StateStamp.END;
					}
				}
				break;

			case StateStamp.MOVEWAIT:
				m_TwPosWait += Time.deltaTime;
				if(m_TwPosWait >= 0.6f)
				{
					m_TwPosStamp.PlayForward();
					m_StateStamp = StateStamp.MOVE;
				}
				break;

			case StateStamp.MOVE:
				if(m_TwPosEndStamp)
				{
					m_StateStamp = StateStamp.END;
				}
				break;

			case StateStamp.END:
				break;
		}
	}

	/// <summary>
	/// Registered as the grid tween's onFinished handler in PageInit_02.
	/// </summary>
	public void OnTweenEnd()
	{
		DebugCommon.Log("TweenEnd");
		m_TwPosEndStamp = true;
	}

	// プレートタップ
	public void OnTapPlateCB(int day)
	{
		DebugCommon.Log("OnTapPlateCB:" + day);
		for(int i = 0; i < m_DataLoginBounsStamp.Weekly.Count; ++i)
		{
			if(m_DataLoginBounsStamp.Weekly[i].Day == day)
			{
				PlateStampInfo(day, m_DataLoginBounsStamp.Weekly[i].Items);
				m_PltLoginBonus[i].SetDispSelect(true);
			}
			else
			{
				m_PltLoginBonus[i].SetDispSelect(false);
			}
		}

	}
	/// <summary>
	/// Searches every child sprite, inactive ones included. The last sprite whose name starts with
	/// SprIconAward becomes the icon, and its child SprShadow becomes the shadow.
	/// </summary>
	private void SpriteAwardInit()
	{
		if(m_SpriteIcon == null)
		{
			// create
			m_SpriteIcon = new RewardIcon();
		}
		
		UISprite[] aS = gameObject.GetComponentsInChildren<UISprite>(true);
		
		for(int i = 0; i < aS.Length; ++i)
		{
			if(!aS[i].name.StartsWith("SprIconAward"))
			{
				continue;
			}
			
			RewardIcon sprite = new RewardIcon();
			sprite.Icon = aS[i];
			sprite.Shadow = aS[i].transform.FindChild("SprShadow").gameObject.GetComponent<UISprite>();
			m_SpriteIcon = sprite;
		}
	}
	
	/// <summary>
	/// Maps the present type to an icon type number, for example COIN to 4 and AVATAR to 6. Unknown
	/// types hide the icon. Returns true only when a special avatar sprite replaces the default
	/// one.
	/// </summary>
	private bool SpriteAwardSet(MenuDataNotice.Notice ev)
	{
		bool avatar = false;
		var sprite = m_SpriteIcon;
		if(sprite == null)
		{
			return avatar;
		}

		var objBase = FindObj("base/PgPresentAward/IconTop", gameObject);

		int num = 0;

		switch(ev.Type)
		{
			case NWNoticeList.PresentType.GOLD: num = 0; break;
			case NWNoticeList.PresentType.COIN: num = 4; break;
			case NWNoticeList.PresentType.BALL: num = 1; break;
			case NWNoticeList.PresentType.TICKET: num = 3; break;
			case NWNoticeList.PresentType.ITEM: num = 2; break;
			case NWNoticeList.PresentType.COLLECTION: num = 5; break;
			case NWNoticeList.PresentType.AVATAR: num = 6; break;
			default:	// 不明
				sprite.SetActive(false);
				return avatar;
		}
		
		var icon = GHData.Doc.GetIconData((GHData.IconType)num, "", ev.ItemID);
		
		if(num == 6)
		{
			// Avatar
			var sp = GHData.Doc.CheckSpAvatar(ev.ItemID);
			// A special avatar overrides the sprite name and the size slot used below.
			if(sp != null)
			{
				icon.SpriteName = sp.spriteName;
				icon.Size[4] = sp.spriteSize;
				avatar = true;
			}
		}
		
		sprite.Icon.spriteName = icon.SpriteName;
		sprite.Icon.atlas = m_AtlasList[icon.AtlasNo];
		// Size index 4 is the size this window uses to display the icon.
		sprite.Icon.width = (int)icon.Size[4].x;
		sprite.Icon.height = (int)icon.Size[4].y;
		// The shadow is shown only for coins.
		sprite.SetActive(true, num.Equals(4));
		
		if(objBase != null)
		{
			objBase.transform.localPosition = new Vector3(0f, 118f, 0f);
			
			// The avatar sprite icon_buy takes its position and size from Doc instead of the
			// default offset.
			if(num == 6 && icon.SpriteName == "icon_buy")
			{
				objBase.transform.localPosition = new Vector3 (Doc.m_IconAvatarPos.x, Doc.m_IconAvatarPos.y, 0f );
				sprite.Icon.width = (int)Doc.m_IconAvatarSize.x;
				sprite.Icon.height = (int)Doc.m_IconAvatarSize.y;
			}
		}

		string getText = "[333333][ff0000]" + icon.ViewName + "[-]をゲット！\nメッセージから\n受け取ろう！[-]";

		SetLabelText("LblInfoAward", getText);
		return avatar;
	}

	/// <summary>
	/// Uses the same type numbering as SpriteAwardSet, but for login bonus kinds; an unmatched kind
	/// keeps 0, the gold type.
	/// </summary>
	private string GetItemName(MenuDataLoginBonus.BonusItem dt)
	{
		// アイコン参照アトラスと番号
		int num = 0;
		GHData.IconData icon = null;
		switch(dt.BonusKind)
		{
		case NWLoginBonus.AwardType.GOLD:
			num = 0;
			break;
		case NWLoginBonus.AwardType.COIN:
			num = 4;
			break;
		case NWLoginBonus.AwardType.BALL:
			num = 1;
			break;
		case NWLoginBonus.AwardType.TICKET:
			num = 3;
			break;
		case NWLoginBonus.AwardType.ITEM:
			num = 2;
			break;
		case NWLoginBonus.AwardType.AVATAR:
			num = 6;
			break;
		}
		icon = GHData.Doc.GetIconData ((GHData.IconType)num, "", dt.BonusItemID);
		return icon.ViewName;
	}

	/// <summary>
	/// The cursor has already moved past the shown record. For example, with notices 0 and 1,
	/// closing after notice 0 finds IsData(1) true and reopens; closing after notice 1 finds
	/// IsData(2) false and closes. Page 2 always closes and ends the login stamp.
	/// </summary>
	public override void OnTapClose()
	{
		if(m_PgNo == 0 && !SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().IsData(m_DtNo))
		{
			base.OnTapClose();
		}
		else if(m_PgNo == 1 && !SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().IsBonusData(m_DtNo))
		{
			base.OnTapClose();
		}
		else if(m_PgNo == 2)
		{
			base.OnTapClose();
			Doc.LoginStampEnd();
		}
		else if(m_PgNo == 3 && !SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNotice>().IsData(m_DtNo))
		{
			// プレゼントアバター獲得表示. 終了時処理.
			base.OnTapClose();
		}
		else
		{
			SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinPresent>();
		}
	}

}
