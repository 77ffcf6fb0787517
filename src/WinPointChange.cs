/*
 * Runs the point-change window, which offers four routes: waiting until a free-time deadline,
 * reaching a star target, filling every friend slot, or spending 5 SeishunCoin. OnOpen reads
 * MenuDataNorikae into the IsTime, IsStar and IsFriend flags. ValTime, ValStar and ValOther turn
 * those flags into button availability, and Update shows a shadow over each unavailable button,
 * advances the countdown and loads friend icons. Each tap starts a coroutine that sends a request
 * through a NetWorkHelper class, polls until it is done and shows a popup on error. On success it
 * stores the result, clears the zone, reports the event, calls PlayPointChange and closes the
 * window through MenuBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WinPointChange : MenuBase
{
    /// <summary>
    /// NotJewel invokes this after the player agrees to buy. It is invoked without a null check, so
    /// the window's creator has to assign it first.
    /// </summary>
    public EventDelegate.Callback OpenWinPurchase;
	/// <summary>
	/// Invoked after each successful change, just before the window closes. Like OpenWinPurchase,
	/// it has to be assigned beforehand.
	/// </summary>
	public EventDelegate.Callback PlayPointChange;
	/// <summary>
	/// The prefab that FBLinkOpen instantiates next to this window.
	/// </summary>
	public GameObject m_WinLinkFB;
	/// <summary>
	/// One friend icon slot: the friend's id and image URL, the sprite to draw into, and IsIcon.
	/// IsIcon is true once no more loading is wanted, either because the texture has been applied
	/// or because the slot has no friend.
	/// </summary>
	private class FBIcon
	{
		public string id;
		public string url;
		public UI2DSprite SprIcon;
		public bool IsIcon;

		public FBIcon( string _id , string _url , UI2DSprite _spr )
		{
			id = _id;
			url = _url;
			SprIcon = _spr;
			IsIcon = false;
		}
	}
	/// <summary>
	/// Built once in Start from every UI2DSprite under this window, in GetComponentsInChildren
	/// order. InitFriend matches its entries to the friend arrays by index.
	/// </summary>
	private List<FBIcon> m_FBIconList;
	/// <summary>
	/// These overlays are shown while the matching button is unavailable. They are found in Start
	/// and toggled in Update.
	/// </summary>
	private GameObject m_BtnTime_Shadow;
	private GameObject m_BtnStar_Shadow;
	private GameObject m_BtnFB_Shadow;
	private GameObject m_BtnJewel_Shadow;

    /// <summary>
    /// IsTime becomes true only inside AtTimeMessage, once the free-time deadline has passed, and
    /// InitTime is the one place that resets it.
    /// </summary>
    private bool IsTime = false;
    private bool IsStar = false;
    /// <summary>
    /// True only when every icon slot holds a friend; it makes OnTapFriend choose CommFriend over
    /// CommFriendCoop.
    /// </summary>
    private bool IsFriend = false;

    /// <summary>
    /// OnTapTime and OnTapStar set this just before starting CommStar, which reads it to choose the
    /// request flag and the event parameter for the two routes.
    /// </summary>
    private bool useTime = false;

    private DateTime m_FreeTime;

    protected override void Start()
    {
        base.Start();

        useTime = false;

        SetSyspopCheck();
        // Each button gets its tap handler and a predicate, and the friend and coin buttons share
        // ValOther.
        SetBtnLink("BtnTime", OnTapTime, ValTime, false);
        SetBtnLink("BtnStar", OnTapStar, ValStar, false);
        SetBtnLink("BtnFriend", OnTapFriend, ValOther, false);
        SetBtnLink("BtnCoin", OnTapJewel, ValOther, false);

		foreach( var bt in m_ButtonList )
		{
			if( bt.name.Equals( "BtnTime" ) )
			{
				m_BtnTime_Shadow = GetShadow( bt , "EventButton1" , "BtnTimeSpr/BtnUnable" );
			}
			if( bt.name.Equals( "BtnStar" ) )
			{
				m_BtnStar_Shadow = GetShadow( bt , "Button4_Blue" , "BtnStarSpr/BtnUnable" );

			}
			if( bt.name.Equals( "BtnFriend" ) )
			{
				m_BtnFB_Shadow = GetShadow( bt , "Button4_Blue" , "BtnFriendSpr/BtnUnable" );
			}
			if( bt.name.Equals( "BtnCoin" ) )
			{
				m_BtnJewel_Shadow = GetShadow( bt , "Button4_Blue" , "BtnCoinSpr/BtnUnable" );
			}
		}

		// The true argument includes inactive children, so hidden icon sprites are collected as
		// well.
		UI2DSprite[] fbicons = gameObject.GetComponentsInChildren<UI2DSprite>(true);

		if( m_FBIconList == null )
		{
			m_FBIconList = new List<FBIcon>();
		}
		for( int i = 0 ; i < fbicons.Length ; i++ )
		{
			FBIcon fb = new FBIcon( null , null , fbicons[i] );
			m_FBIconList.Add( fb );
		}

        // OnOpen has to run after the icon list exists, because InitFriend walks that list.
        OnOpen();

        BtnInitEnd();
    }

	/// <summary>
	/// Sets the button's disabled sprite and returns the child found at the slash-separated path
	/// ShadowAdr under the button.
	/// </summary>
	private GameObject GetShadow( ButtonBase bb , string SprName , string ShadowAdr )
	{
		bb.SetBtnSprite_Disable( SprName );
		return bb.transform.FindChild( ShadowAdr ).gameObject;
	}

    protected override void OnOpen()
    {
        // All three routes are refreshed from this one snapshot of the change data.
        MenuDataNorikae.Norikae dt = MenuDataManager.Instance.GetMenuDataClass<MenuDataNorikae>().GetData();

        InitTime( dt );
        InitStar( dt );
        InitFriend( dt );
        InitJewel();
    }

    private void Update()
    {
        // Nothing is refreshed or polled until the window has settled in the Stay state. Until
        // then, icons are not loaded, shadows do not change and AndroidEscape is not called.
        if (m_MenuWindow.State != MenuListView.WindowState.Stay)
        {
            return;
        }

		for( int i = 0 ; i < m_FBIconList.Count ; i++ )
		{
			UpdateFBIcon( i );
		}

        // Called every frame so the countdown advances and IsTime turns true as soon as the
        // deadline passes, which also updates the shadows below in the same frame.
        SetLabelText("LblAtTime", AtTimeMessage());

		// A shadow is shown while its button's predicate is false. When IsTime is true, ValOther
		// is false, so the friend and coin buttons are shadowed too.
		if (m_BtnTime_Shadow != null) { m_BtnTime_Shadow.SetActive(!ValTime());}
		if (m_BtnStar_Shadow != null) { m_BtnStar_Shadow.SetActive(!ValStar());}
		if (m_BtnFB_Shadow != null) { m_BtnFB_Shadow.SetActive(!ValOther());}
		if (m_BtnJewel_Shadow != null) { m_BtnJewel_Shadow.SetActive(!ValOther());}

        AndroidEscape();
    }

    public override void OnTapClose()
    {
        // Resets the zone before the normal close.
        GHData.Doc.ZoneReset();

        base.OnTapClose();
    }

    public void OnTapTime()
    {
        // Unlike OnTapStar, a tap on an unavailable time route is ignored with no popup.
        if (!IsTime)
        {
            return;
        }

        useTime = true;

        StartCoroutine("CommStar");
    }

    public void OnTapStar()
    {
        if (!IsStar)
        {
            SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.TRANSFER_STAR_NONE, string.Empty);

            return;
        }

        useTime = false;

        StartCoroutine("CommStar");
    }

    public void OnTapFriend()
    {
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin()
            || !AppData.Doc.IsFbLink())
        {
            StartCoroutine("NotBeenFBLink");
            return;
        }

        if (!IsFriend)
        {
            StartCoroutine("CommFriendCoop");
            return;
        }

        StartCoroutine("CommFriend");
    }

    public void OnTapJewel()
    {
        // The price is 5 coins, and CommJewel deducts the same 5 locally after the server accepts.
        if (MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin() < 5)
        {
            StartCoroutine("NotJewel");
            return;
        }

        StartCoroutine("CommJewel");
    }

    public bool ValTime()
    {
        return IsTime;
    }

    public bool ValStar()
    {
        return IsStar;
    }

    /// <summary>
    /// True only when neither the time route nor the star route is open: IsTime true gives false,
    /// and otherwise the result is the inverse of IsStar. For example, IsTime false and IsStar
    /// false give true, which enables the friend and coin buttons.
    /// </summary>
    public bool ValOther()
    {
        if (IsTime)
        {
            return false;
        }

        return !ValStar();
    }

    private void InitTime(MenuDataNorikae.Norikae dt)
    {
        m_FreeTime = dt.FreeTime;

        IsTime = false;

        SetLabelText("LblAtTime", AtTimeMessage());
    }

    /// <summary>
    /// Builds the countdown to m_FreeTime from the current time shifted by MenuDataUser.DiffTime,
    /// naming only the largest nonzero unit among days, hours and minutes. For example, 1 day 5
    /// hours left gives the day text with 1, and 40 seconds left gives the minute text with 0. Once
    /// the deadline is reached it sets IsTime and returns an empty string.
    /// </summary>
    private string AtTimeMessage()
    {
        TimeSpan timediff = MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().DiffTime();
        DateTime nowtime = DateTime.Now.Add(timediff);

        if (m_FreeTime > nowtime)
        {
            TimeSpan diff = (m_FreeTime - nowtime);

            if (diff.Days > 0)
            {
                return "あと" + diff.Days + "日で切り替え可！";
            }
            else if (diff.Hours > 0)
            {
                return "あと" + diff.Hours + "時間で切り替え可！";
            }
            else if (diff.Minutes >= 0)
            {
                return "あと" + diff.Minutes + "分で切り替え可！";
            }
        }
        else
        {
            IsTime = true;

            return string.Empty;
        }

        return string.Empty;
    }

    private void InitStar(MenuDataNorikae.Norikae dt)
    {
        // Shows progress as current/target, for example 12/30; reaching or passing the target
        // opens the star route.
        string msg = dt.StarNum.ToString() + "/" + dt.NormaStar;
        SetLabelText("LblStarNum", msg);

        IsStar = false;

        if (dt.StarNum >= dt.NormaStar)
        {
            IsStar = true;
        }
    }

    /// <summary>
    /// Serves both the time route and the star route, told apart by useTime. CommFriend and
    /// CommJewel follow the same steps: connect, poll isDone once per frame, and on error wait for
    /// the popup to close and release the NetWorkHelper class without changing any data.
    /// </summary>
    private IEnumerator CommStar()
    {
        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
        int zid = GHData.Doc.ZoneSelect();

		int timecheck = 0;
		if( useTime )
		{
			// The request carries 1 for the time route and 0 for the star route.
			timecheck = 1;
		}

        NWNorikaeNorma nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNorikaeNorma>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        nw.Connect(wid, zid,timecheck);

        while (!nw.isDone())
        {
            yield return 0;
        }

        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeNorma>();

            yield break;
        }

        // On success the returned data replaces the change data and the selected zone is passed to
        // ClearSet, both before the network class is released.
        MenuDataManager.Instance.GetMenuDataClass<MenuDataNorikae>().SetData_Norma(nw);
        MenuDataManager.Instance.GetMenuDataClass<MenuDataZone>().ClearSet(wid, zid);

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeNorma>();
		// Tap jyoy
		{
			TapjoyManager.EventParam evparam = TapjoyManager.EventParam.STAR;
			if( useTime )
			{
				evparam = TapjoyManager.EventParam.TIME;
			}
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPointChange( TapjoyManager.EventKind.POINTCHANGE , zid , evparam );
		}

		GHData.Doc.PointChangePlay();
		PlayPointChange();

        // Calls MenuBase's close directly, which skips the ZoneReset in this class's OnTapClose
        // override.
        base.OnTapClose();

        yield break;
    }

    /// <summary>
    /// Fills the icon slots by index from the parallel FriendID and FriendURL arrays, where "0" in
    /// either array marks an empty slot. Empty slots get IsIcon true so UpdateFBIcon skips them,
    /// and any empty slot clears IsFriend. For example, ids {x, 0, y} with matching URLs give Num
    /// 2, the label "2/3" and IsFriend false.
    /// </summary>
    private void InitFriend(MenuDataNorikae.Norikae dt)
    {
        IsFriend = true;
        SetLabelText("LblFriendNum", "0/3");

        // Without friend data every icon is hidden and the friend route stays closed.
        if (dt.FriendID == null
            || dt.FriendURL == null)
        {
			for( int i = 0 ; i < m_FBIconList.Count ; i++ )
			{
				m_FBIconList[i].SprIcon.gameObject.SetActive( false );
				m_FBIconList[i].IsIcon = true;

				IsFriend = false;
			}
            return;
        }
        int Num = 0;
		for( int i = 0 ; i < m_FBIconList.Count ; i++ )
        {
            if (dt.FriendID[i].Equals("0")
                || dt.FriendURL[i].Equals("0"))
            {
				m_FBIconList[i].IsIcon = true;

                IsFriend = false;
                continue;
            }

			m_FBIconList[i].id = dt.FriendID[i];
			m_FBIconList[i].url = dt.FriendURL[i];
			m_FBIconList[i].SprIcon.gameObject.SetActive( true );
			m_FBIconList[i].IsIcon = false;

            Num += 1;
        }

        SetLabelText("LblFriendNum", Num + "/3");
    }

    /// <summary>
    /// Gets the player logged in and then opens the link window; a player who is logged in but not
    /// linked goes straight to the link step. Otherwise it starts Login and polls LoginState each
    /// frame. Cancel and error both show the same popup, wait until it closes and stop.
    /// </summary>
    private IEnumerator NotBeenFBLink()
    {
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
        {
            SingletonMonoBehaviour<FacebookManager>.Instance.Login();

            yield return null;

            FacebookManager.LOGIN_STATE login_stat = FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE;

            while (true)
            {
                login_stat = (FacebookManager.LOGIN_STATE)SingletonMonoBehaviour<FacebookManager>.Instance.LoginState;
                if (login_stat == FacebookManager.LOGIN_STATE.LOGIN_STATE_SUCCESS)
                {
                    break;
                }
                else if (login_stat == FacebookManager.LOGIN_STATE.LOGIN_STATE_CANCEL)
                {
                    SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);

                    yield return null;

                    while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
                    {
                        yield return null;
                    }

                    yield break;
                }
                else if (login_stat == FacebookManager.LOGIN_STATE.LOGIN_STATE_ERROR)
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

        // Checked again after a reported success, and the link window is not opened if isLogin is
        // still false.
        if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin())
        {
            SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);

            yield return null;

            while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
            {
                yield return null;
            }

            yield break;
        }

        GHData.Doc.MenuSet();

        // FBLinkOpen is handed to MenuManager, which uses it to create the link window.
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinLinkFB>(FBLinkOpen);
    }

    public void FBLinkOpen()
    {
        // The link window is placed as a sibling of this window, under the same parent.
        GameObject win = NGUITools.AddChild(transform.parent.gameObject, m_WinLinkFB);
        win.AddComponent<WinLinkFB>();
    }

    /// <summary>
    /// After a yes on the popup, sends a friend-help request for the selected world and zone. The
    /// user id and access token are sent only when the player is logged in and linked, and are
    /// empty strings otherwise. Success shows a message popup but leaves the change data and the
    /// window as they are.
    /// </summary>
    private IEnumerator CommFriendCoop()
    {
        SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.TRANSFER_FRIEND_NONE, string.Empty);
        while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
        {
            yield return 0;
        }
        if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
        {
            yield break;
        }

        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
        int zid = GHData.Doc.ZoneSelect();

		string fbid = string.Empty;
		string fbtkn = string.Empty;
		if(  SingletonMonoBehaviour<FacebookManager>.Instance.isLogin()
			&& AppData.Doc.IsFbLink() )
		{
			fbid = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
		}

        NWNorikaeFriendAsk nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNorikaeFriendAsk>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		nw.Connect(fbid,fbtkn,wid, zid);

        while (!nw.isDone())
        {
            yield return 0;
        }

        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeFriendAsk>();

            yield break;
        }

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeFriendAsk>();

        SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.TRANSFER_FRIEND_MESSAGE, string.Empty);

        yield break;
    }

    /// <summary>
    /// The friend route uses CommStar's request pattern with NWNorikaeFriend, stores the result
    /// through SetData_Friend and reports the FACEBOOK event parameter.
    /// </summary>
    private IEnumerator CommFriend()
    {
        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
        int zid = GHData.Doc.ZoneSelect();

        NWNorikaeFriend nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNorikaeFriend>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        nw.Connect(wid, zid);

        while (!nw.isDone())
        {
            yield return 0;
        }

        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeFriend>();

            yield break;
        }

        MenuDataManager.Instance.GetMenuDataClass<MenuDataNorikae>().SetData_Friend(nw);
        MenuDataManager.Instance.GetMenuDataClass<MenuDataZone>().ClearSet(wid, zid);

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeFriend>();
		// Tap jyoy
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPointChange( TapjoyManager.EventKind.POINTCHANGE , zid , TapjoyManager.EventParam.FACEBOOK );
		}

		GHData.Doc.PointChangePlay();
		PlayPointChange();

        base.OnTapClose();

        yield break;
    }

    private void InitJewel()
    {

    }

    private IEnumerator NotJewel()
    {
        // Any answer other than yes leaves this window as it is, without opening the purchase
        // window.
        SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.TRANSFER_JEWEL_NONE, string.Empty);
        while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
        {
            yield return 0;
        }

        if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
        {
            yield break;
        }

        GHData.Doc.MenuSet();

        OpenWinPurchase();

        yield break;
    }

    /// <summary>
    /// The coin route: after the server accepts, the change data is stored, the zone is marked, and
    /// 5 coins are removed from the local MenuDataUser count, matching the check in OnTapJewel.
    /// </summary>
    private IEnumerator CommJewel()
    {
        int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
        int zid = GHData.Doc.ZoneSelect();

        NWNorikaeSeishunCoin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNorikaeSeishunCoin>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        nw.Connect(wid, zid);

        while (!nw.isDone())
        {
            yield return 0;
        }

        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeSeishunCoin>();

            yield break;
        }

        MenuDataManager.Instance.GetMenuDataClass<MenuDataNorikae>().SetData_Scoin(nw);
        MenuDataManager.Instance.GetMenuDataClass<MenuDataZone>().ClearSet(wid, zid);
        MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Remove(5);

        SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeSeishunCoin>();

		// Tap jyoy
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPointChange( TapjoyManager.EventKind.POINTCHANGE , zid , TapjoyManager.EventParam.JEWEL );
		}

		GHData.Doc.PointChangePlay();
		PlayPointChange();

        base.OnTapClose();

        yield break;
    }

	/// <summary>
	/// Update calls this each frame for each slot. It skips slots without friend data or already
	/// finished, and asks FacebookIconManager for the texture until one is returned.
	/// </summary>
	private void UpdateFBIcon( int i )
	{
		if( m_FBIconList == null ) {return;}
		if( m_FBIconList[i].id == null ) {return;}
		if( m_FBIconList[i].url == null ) {return;}
		if( m_FBIconList[i].SprIcon == null ) {return;}
		if( m_FBIconList[i].IsIcon ) {return;}

		Texture2D tex = SingletonMonoBehaviour<FacebookIconManager>.Instance.GetTexture( m_FBIconList[i].id , m_FBIconList[i].url );
		if( tex != null )
		{
			// The sprite covers the whole texture with its pivot at (0,0), and setting IsIcon
			// afterwards stops further requests.
			Sprite spr = Sprite.Create( tex , new Rect( 0 , 0 , tex.width , tex.height ) , new Vector2( 0 , 0 ) );
			m_FBIconList[i].SprIcon.sprite2D = spr;
			m_FBIconList[i].IsIcon = true;
		}
	}
}
