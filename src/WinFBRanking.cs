/*
 * Shows one of four pages in a window that sits over WinAreaDetail: an unlinked page with the area
 * score, a ranking list, a notice page, or a coupon-event progress page. OnOpen picks the page
 * into m_PgNo and, only for the ranking page, raises m_IsInitRanking and m_AvatarInit. Update then
 * starts CommRanking, which fetches ranking data for the selected area when none is cached, builds
 * the plates with PlateInit and starts AvatarInit. Plates call back into CommTicketPresent to send
 * a present to the friend picked in GHData.Doc. The link button runs NotBeenFBLink, which logs in
 * through FacebookManager, closes this window and opens WinLinkFB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static TextUtility;

public class WinFBRanking : MenuBase
{
	/// <summary>
	/// Clipping panel of the scroll view, taken in Awake; its clipOffset is reset together with the
	/// scroll position.
	/// </summary>
	private UIPanel Panel;
	public UIScrollView Scroll;
	public UIGrid Grid;
	public UICenterOnChild Center;
	/// <summary>
	/// Pool of ranking plates, created lazily and only ever grown; entries past the current data
	/// count are hidden, not destroyed.
	/// </summary>
	private List<PltFBRanking> m_PltList = null;
	private GameObject m_LblCheck = null;
	
	public GameObject[] MichiruParent = null;
	public MenuAvatar m_MenuAvatar = null;
	/// <summary>
	/// Set by OnOpen on the ranking page and cleared once CommRanking starts AvatarInit, so avatars
	/// are built at most once per open.
	/// </summary>
	private bool m_AvatarInit = false;
	private bool m_bNwClose = false;

	private UILabel m_LblAttention;

	public UnityEngine.GameObject m_WinLinkFB;

	public UnityEngine.GameObject PlatePrefab;

	public UISprite m_SprCoupon;

	private int m_PgNo;

	/// <summary>
	/// Local position of the scroll view at Awake; CommRanking and PlateInit put the list back here
	/// to show its top.
	/// </summary>
	private UnityEngine.Vector3 pos;

	/// <summary>
	/// Update starts CommRanking while this is true; CommRanking clears it before its first yield,
	/// so only one fetch starts.
	/// </summary>
	private bool m_IsInitRanking;

	protected override void Awake(){
		base.Awake ();

		pos = Scroll.transform.localPosition;
		Panel = Scroll.gameObject.GetComponent<UIPanel>();
	}
	protected override void Start ()
	{
		base.Start ();

		SetSyspopCheck();

		m_LblCheck = FindObj ("LblCheck",Scroll.gameObject);

		SetBtnLink("BtnFbLink", new EventDelegate.Callback(OnTapFbLink), null);

		BtnInitEnd();

	}

	protected override void OnOpen()
	{
		// Later checks override earlier ones. The page is 1 by default, 0 when
		// PackageInfo.IsModern("1.1.4") is false and the login or link is missing, 2 for an event
		// or area_0001, and 3 for a coupon event. For example, an unlinked player in a coupon
		// event ends on page 3.
		m_PgNo = 1;

        // NSチェック
        if (!PackageInfo.IsModern("1.1.4")) {
            if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink()) {
                m_PgNo = 0;
            }
        }


		if( true == GHData.Doc.IsEvent() ){
			m_PgNo = 2;
		}

		if( true == GHData.Doc.AreaSelect().Equals( "area_0001" ) ){
			m_PgNo = 2;
		}

		if( true == GHData.Doc.IsEvent() && true == GHData.Doc.IsCouponEvent ){
			m_PgNo = 3;
		}

		SetActive( m_PgNo );


		m_IsInitRanking = false;
		m_bNwClose = false;

		SetAllLabelText("LblTitle","フレンドランキング");

		switch( m_PgNo )
		{
			case 0: //FB未リンク
			{
				// Missing area data falls back to a new Area, so the label shows its default score
				// instead of failing.
				int areaid = StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 );
				MenuDataArea.Area dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().Find( areaid );
				if( null == dt )
				{
					dt = new MenuDataArea.Area();
				}
				SetLabelText("LblScore",dt.Score.ToString());
				break;
			}

			case 1: //表示
			{
				if( true == PackageInfo.IsModern( "1.1.4" ) ){
					SetAllLabelText("LblTitle","エリアランキング");
				}
				// Hides plates left from an earlier open until CommRanking fills them for the
				// current area.
				PlateActive(false);
				m_IsInitRanking = true;
				m_AvatarInit = true;

				break;
			}

			case 2: //チュートリアル、イベント
			{
				if( null == m_LblAttention ){
					m_LblAttention = GetLabel("LblAttention");
				}
				// Line spacing is 8 for the area_0001 notice and 0 for the longer event notice.
				m_LblAttention.spacingY = 8;
				string atten = "\n[323232]チュートリアルエリアなので \n[ff0000]フレンドランキングはありません。";
				if( true == GHData.Doc.IsEvent() ){
					m_LblAttention.spacingY = 0;
					atten = "\n[ff0000]イベントでは紹介前の青春仲間や\nギミックが登場することがあります。\n\nそれらの詳しい説明は\nポーズメニューの「遊び方」から\nいつでも確認することができます。";
					SetAllLabelText("LblTitle","！イベントへ行く前に！");
				}
				SetLabelText("LblAttention",atten);
				break;
			}
			case 3:
			{
				//クーポンイベント
				int areaid = StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 );
				// is_abb is true when IsEventType() is 0, and is passed to FindData_Lv with the
				// area id and level.
				bool is_abb = GHData.Doc.IsEventType().Equals(0);
				MenuDataEvent.Event evt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().FindData_Lv(areaid,GHData.Doc.AreaLevelSelect(),is_abb);
				SetAllLabelText("LblTitle",evt.CouponName);
				if( string.Empty != evt.CouponAtrasID ){
					m_SprCoupon.spriteName = evt.CouponAtrasID;
				}

				string text = "引換券をあつめて\nイベント限定アバターをGET！";

				// Once the count reaches the maximum, the count fields are blanked and a completed
				// marker is shown. For example, 5 of 5 shows only the marker, while 3 of 5 shows 3
				// and /5.
				if( evt.CouponCount >= evt.CouponMax ){
					text = " 引き続き期間限定イベントを\n遊んで報酬をGET！";
					SetLabelText("LblCount",string.Empty);
					SetLabelText("LblMax",string.Empty);
					SetLabelText("LblComp","[ff0000]引換済み");
				}else{
					SetLabelText("LblCount","[ff0000]" + evt.CouponCount.ToString());
					SetLabelText("LblMax","/" + evt.CouponMax + "枚");
					SetLabelText("LblComp",string.Empty);
				}

				SetLabelText("LblNote",text);

				break;
			}
		}
	}

	void Update()
	{
		// Nothing happens until the window has settled in the Stay state.
		if( m_MenuWindow.State != MenuListView.WindowState.Stay ){
			return;
		}
		// This window only lives on top of WinAreaDetail; if that menu is gone, it closes itself.
		if( false == SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinAreaDetail>()){
			OnTapClose();
			return;
		}

		if( true == m_IsInitRanking ){
			StartCoroutine("CommRanking");
		}

	}

	public override void OnTapClose(){
		// Stops a running fetch by name, which works because Update starts CommRanking by string;
		// its retry loop would otherwise keep going after close.
		StopCoroutine("CommRanking");
		base.OnTapClose();
	}



	/// <summary>
	/// Fits the plate pool to dt, fills each plate with its row's user, and scrolls so that the
	/// local user's row is visible.
	/// </summary>
	private void PlateInit(List< MenuDataRanking.RankData > dt)
	{
		if( null == m_PltList )
		{
			m_PltList = new List<PltFBRanking>();
			for( int i=0 ; i<dt.Count ; ++i )
			{
				CreatePlate(i);
			}
		}

		//追加分作る
		if( m_PltList.Count < dt.Count )
		{
			for( int i=m_PltList.Count; i<dt.Count; ++i )
			{
				CreatePlate(i);
			}
		}

		// DefSelect ends as the last index whose UserID matches the local user, or 0 when none
		// matches.
		int DefSelect = 0;
		for( int i=0 ; i<dt.Count ; ++i )
		{
			if( true == dt[i].UserID.Equals( AppData.Doc.GetInfoUserID()) ){
				DefSelect = i;
			}
			m_PltList[i].OnInit(dt[i].UserID);
			m_PltList[i].SetActive(true);

		}
		for( int i=dt.Count ; i<m_PltList.Count ; ++i )
		{
			m_PltList[i].SetActive(false);
		}	
		Grid.Reposition();

		// Dragging is enabled only with more than three rows, so three or fewer rows stay fixed.
		Scroll.enabled = (3 < dt.Count);

		// Rows 0 and 1 keep the list at its top. Otherwise, with 4 or more rows, a row among the
		// last two scrolls the list to its end and any other row is centred. With 10 rows, row 8
		// scrolls to the end and row 5 is centred; row 2 of a 3-row list leaves the position
		// unchanged.
		if( 2 > DefSelect )
		{
			Scroll.SetDragAmount(0f,0f,true);
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;
		}
		else if( 4 <= dt.Count )
		{
			if( DefSelect >= (dt.Count - 2) )
			{
				Scroll.SetDragAmount(0f,1f,true);
				Vector3 myp = pos;
				// Keeps x and z from the saved position and takes y from the current position less
				// the clip offset.
				myp.y = Scroll.transform.localPosition.y-Panel.clipOffset.y;
				Scroll.transform.localPosition = myp;
			}
			else
			{
				// CommRanking turns Center back off one frame after PlateInit returns.
				Center.enabled = true;
				Center.CenterOn(m_PltList[DefSelect].transform);
			}
		}


	}

	/// <summary>
	/// Names each plate after the prefab plus its index and routes its present action to
	/// CommTicketPresent.
	/// </summary>
	private void CreatePlate(int i)
	{
		GameObject obj = NGUITools.AddChild( Grid.gameObject, PlatePrefab );
		PltFBRanking plt = obj.AddComponent<PltFBRanking>();
		obj.name = PlatePrefab.name + i.ToString();
		plt.EventInit();
		plt.CommPresent = CommTicketPresent;
		plt.SetAllBtnValidEvent(IsEnable);
		m_PltList.Add( plt );
	}


	private void PlateActive( bool vis = false)
	{
		// Does nothing before the first PlateInit has built the pool.
		if( null == m_PltList ){
			return;
		}
		for( int i=0 ; i<m_PltList.Count ; ++i )
		{
			m_PltList[i].SetActive(vis);
		}

	}


	public void OnTapFbLink()
	{
		StartCoroutine( "NotBeenFBLink" );
	}

	/// <summary>
	/// If not logged in, starts a login and polls LoginState each frame. Cancel or error shows the
	/// FB_CANCELED popup, waits for it to close and ends without opening anything.
	/// </summary>
	IEnumerator NotBeenFBLink()
	{

		//RetLogin
		if( false == SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() ){
			SingletonMonoBehaviour<FacebookManager>.Instance.Login();

			yield return null;

			FacebookManager.LOGIN_STATE ls = FacebookManager.LOGIN_STATE.LOGIN_STATE_NONE;
			while(FacebookManager.LOGIN_STATE.LOGIN_STATE_SUCCESS != ( ls = (FacebookManager.LOGIN_STATE)SingletonMonoBehaviour<FacebookManager>.Instance.LoginState ))
			{
				if( FacebookManager.LOGIN_STATE.LOGIN_STATE_CANCEL == ls )
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.FB_CANCELED, string.Empty );
					yield return null;

					while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
					{
						yield return null;
					}
					yield break;
				}
				if( FacebookManager.LOGIN_STATE.LOGIN_STATE_ERROR == ls )
				{
					SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.FB_CANCELED, string.Empty );
					yield return null;

					while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
					{
						yield return null;
					}
					yield break;
				}
				yield return null;
			}
		}

		//失敗したら下へ
		if( false == SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() ){
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.FB_CANCELED, string.Empty );
			yield return null;
			while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
			{
				yield return null;
			}
			yield break;
		}


		//開く
		GHData.Doc.MenuSet_Point( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuIndex_Select<WinAreaDetail>() );
		OnTapClose();

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinLinkFB>( FBLinkOpen );


	}

	public void FBLinkOpen()
	{
		// Creates the WinLinkFB window under the same parent as this window.
		GameObject obj = NGUITools.AddChild( transform.parent.gameObject, m_WinLinkFB ) as GameObject;
		WinLinkFB win = obj.AddComponent<WinLinkFB>();
	}

	/// <summary>
	/// Builds avatars for at most the first three ranking rows, one per frame, into the
	/// MichiruParent slot of the same rank; fewer rows fill fewer slots.
	/// </summary>
	IEnumerator AvatarInit()
	{
		m_MenuAvatar.OnInit(MenuAvatar.MenuType.FBRanking);

		int areaid = StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 );
		List< MenuDataRanking.RankData > rdata = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().FindData(areaid);

		for (int inc = 0; inc < rdata.Count; inc++) {
		
			if( inc >= 3 ) {
				break;
			}

			// Each avatar takes its head, top and bottom ids from its row.
			m_MenuAvatar.Init(MichiruParent[inc], new int[3] { rdata[inc].Avatar_Head, rdata[inc].Avatar_Top, rdata[inc].Avatar_Bottom }, inc, false); 

			yield return 0;
		}

	}

	//データ取得
	IEnumerator CommRanking()
	{
		// Cleared first so that Update does not start a second copy next frame; the scroll is then
		// reset to the saved top.
		m_IsInitRanking = false;
		Scroll.SetDragAmount(0f,0f,true);
		Scroll.transform.localPosition = pos;
		Panel.clipOffset = Vector2.zero;

		int areaid = StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 );
		List< MenuDataRanking.RankData > rdata = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().FindData(areaid);
		if( (null == rdata) )
		{
			// An area id of 0 is the default from GetSym2Int, so no request is made for it.
			if( 0 == areaid ){
				DebugCommon.Log("FBRanking - Check AreaID:" + areaid);
				yield break;
			}

			//取得
			m_LblCheck.SetActive(true);
			// Drops any NWGameRanking left from an earlier request before the loop gets one.
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameRanking>();

            string fbac = string.Empty;
            string fbtkn = string.Empty;
            // The FacebookManager user id and token are sent only when IsModern("1.1.4") is false;
            // otherwise Connect takes only the area and the score.
            if (!PackageInfo.IsModern("1.1.4"))
            {
                fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
                fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
            }

			int score = 0;

			// Retries every 5 seconds until a request succeeds, and each attempt deletes its
			// NWGameRanking. A success stores the result in MenuDataRanking. While failures
			// continue, OnTapClose stopping the coroutine is the only exit.
			while( true )
			{
                NWGameRanking nw2 = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameRanking>();
                if (!PackageInfo.IsModern("1.1.4"))
                {
                    nw2.Connect(fbac, fbtkn, areaid, score);
                }
                else
                {
                    nw2.Connect(areaid, score);
                }

				while( false == nw2.isDone() )
				{
					yield return 0;
				}

				if( nw2.GetErrorStatus() == NetWorkError.ErrorStatus.SUCCESS ){
					SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().SetData(nw2);
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameRanking>();
					break;
				}else{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameRanking>();
				}
				yield return new WaitForSeconds(5);
				
			}

			m_LblCheck.SetActive(false);


			// Reads back what SetData stored; if nothing is found for the area, no plates are
			// built.
			rdata = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().FindData(areaid);
			if( (null == rdata) ){
				yield break;
			}
		}


		//表示
		PlateInit(rdata);

		// Avatars are skipped while a scene change is under way.
		if( true == SingletonMonoBehaviour<SceneManager>.Instance.IsSceneChange() ){
			yield break;
		}

		//ミチル
		if( true == m_AvatarInit ){

			StartCoroutine("AvatarInit");
			m_AvatarInit = false;
		}

		// Center is disabled one frame after PlateInit, which may have enabled it to centre the
		// player's row.
		yield return 0;
		Center.enabled = false;

	}

	public void CommTicketPresent()
	{
		// Captures the friend selected in GHData.Doc at tap time and passes it as the single
		// argument that the string form of StartCoroutine allows.
		StartCoroutine( "_CommTicketPresent", GHData.Doc.FriendSelect() );
	}

	IEnumerator _CommTicketPresent( string userid)
	{
		// Sends the FacebookManager id and token with a one-element friend list.
		string fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
		string[] friid = { userid };

		NWPresentLifeCoin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWPresentLifeCoin>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect(fbac, fbtkn, friid);

		
		while(false == nw.isDone() )
		{
			yield return 0;
		}
		
		// On error, a CLOSE popup is shown and awaited, and the cached ranking is left unchanged.
		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE )){	
			while( nwpop.IsSysPopShow() ){
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentLifeCoin>();
			yield break;
		}	

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWPresentLifeCoin>();
        // Only a successful request marks the present for userid as done in the cached ranking.
        SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().EndPresent(userid);
		DebugCommon.Log("Ticket Present Success.");
	}


}
