/*
 * Runs the Facebook link window: OnOpen shows either the link page or the unlink page with the
 * user's shortened name, and while the window stays open Update polls for the user's icon. The
 * link and unlink buttons start coroutines that set isConnect to block taps, call the server
 * through NetWorkHelper, record the outcome in m_fblinked, then show a result popup and close the
 * window or reload the scene. The menu index taken on open lets closing in GameHome reopen that
 * menu while still unlinked.
 */
using UnityEngine;
using System.Collections;
using System;




/**
 *  Facebookリンク設定
 */
public class WinLinkFB : MenuBase
{
	public UISprite window;

	public UILabel m_username;
	public UI2DSprite m_usericon;

	// フラグ
	bool m_fbicon;
	bool m_fblinked;

	// 通信中のブロック
	[SerializeField]
	private bool isConnect;


	private int menuIndex;


	protected override void Start()
	{
		base.Start();

		// Every button, close included, is gated by IsTapEnable, so taps are refused while a
		// request runs.
		SetBtnLink("close",			null, IsTapEnable);
		SetBtnLink("btnLinkFB",		OnTapAdd, IsTapEnable);
		SetBtnLink("btnUnLinkFB",	OnTapRemove, IsTapEnable);
		SetSyspopCheck();		// SayPOPを表示可 必要なボタンのみ触れるように上二つのラベルを調整

		OnOpen();				// 最初のオープンイベントに対しては送ってあげる
		BtnInitEnd();			// 上二つのラベルは連続タップ対策の為
	}



	protected override void OnOpen()
	{
		this.menuIndex = -1;
		this.isConnect = false;

		m_fbicon = false;
		m_fblinked = false;

		// GameObject
		GameObject subwin_linkgm = FindObj("base/link");
		GameObject subwin_unlinkgm = FindObj("base/unlink");
		// icon
		UILabel namelabel = FindAny<UILabel>("base/unlink/userbg/username");
		m_usericon = FindAny<UI2DSprite>("base/unlink/userbg/usericon");

		if( !AppData.Doc.IsFbUnlinkEnable() ) {
			// リンクページ
			subwin_linkgm.SetActive(true);
			subwin_unlinkgm.SetActive(false);
		}
		else {
			// リンク解除ページ
			subwin_linkgm.SetActive(false);
			subwin_unlinkgm.SetActive(true);

			string	username = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserName();
			// Names longer than 12 characters keep the first 12 and gain an ellipsis: a 15
			// character name shows 12 characters plus the ellipsis.
			if( username.Length > 12 ) {
				username = username.Remove(12);
				username += "…";
			}
			namelabel.text = username;
		}


		// Taken once and then reset so the selection is consumed here; OnTapClose reopens it only
		// when it is 0 or more.
		this.menuIndex = GHData.Doc.MenuSelect();	
		GHData.Doc.MenuReset();
	}




	private void Update()
	{
		switch( this.m_MenuWindow.State ) {
		case MenuListView.WindowState.Open:
			break;
		case MenuListView.WindowState.Stay:
			this.updateFbIcon();
			break;
		case MenuListView.WindowState.Close:
			break;
		case MenuListView.WindowState.End:
			break;
		}


		AndroidEscape();
	}


	// アバター取得
	private void updateFbIcon()
	{
		if( m_usericon == null ) {
			return;
		}

		// Once a texture has become a sprite this flag stops further lookups; until then the
		// lookup repeats every frame in the Stay state.
		if( m_fbicon ) {
			return;
		}

		string	userid = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string	usericonurl = SingletonMonoBehaviour<FacebookManager>.Instance.GetFriendIconUrl(userid);

		Texture2D fbtex = SingletonMonoBehaviour<FacebookIconManager>.Instance.GetTexture(userid, usericonurl);
		if( fbtex != null ) {
			// The sprite covers the whole texture with its pivot at the bottom-left corner.
			Sprite	fbsp = Sprite.Create( fbtex, new Rect(0, 0, fbtex.width, fbtex.height), new Vector2(0,0));
			m_usericon.sprite2D = fbsp;

			m_fbicon = true;
		}
	}





	public bool IsTapEnable()
	{
		if( isConnect ) {
			return false;
		}
		return true;
	}
	public override void OnTapClose()
	{
		// ゲームホーム画面で、フルアクセスメニューから開いていて
		// リンクしていない状態なら・・・
		if( SceneManager.Instance.m_NowScene.Equals("GameHome")
			&& !AppData.Doc.IsFbLink()
			&& this.menuIndex >= 0 ) 
		{
			// 0番目のメニューを開く
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(this.menuIndex);
		}

		base.OnTapClose();
	}

	public void OnTapAdd() {
		StartCoroutine("IFbLink");
	}
	public void OnTapRemove() {
		StartCoroutine("IFbUnlink");
	}



	/**
	 * FbLinkに投げる
	 */
	private IEnumerator IFbLink()
	{
		isConnect = true;
		m_fblinked = false;


		string  fbac = null;
		// Without a Facebook login no request is made, m_fblinked stays false and the canceled
		// popup follows.
		if(  SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() ) {
			fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		}

		if( fbac != null ) {
			// 通信に投げる
			NWLinkFB			nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLinkFB>();
			NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

			yield return StartCoroutine( IFbLinkSeq(fbac, nw, nwpop) );


			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLinkFB>();
		}
		else {
			DebugCommon.LogError("not login for facebook.");
		}


		if(this.m_fblinked) {
			AppData.Doc.SetFbLink(true);

			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_LINK_SUCCESS, string.Empty);
			while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) yield return 0;
		}
		else {
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_CANCELED, string.Empty);
			while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) yield return 0;
		}

		// In GameHome the scene is reloaded with a fade of 0.3 and the coroutine ends here instead
		// of calling OnTapClose.
		if( SceneManager.Instance.m_NowScene.Equals("GameHome") ) {
			SceneManager.Instance.NextSceneFadeOut("GameHome", 0.3f);
			yield break;
		}

		OnTapClose();

		this.isConnect = false;
		yield break;
	}



	private IEnumerator IFbLinkSeq( string fbac, NWLinkFB nw, NetWorkSysPopStep nwpop)
	{
		// 通信開始
		nw.Connect(fbac, 0);
		while(!nw.isDone()) yield return 0;

		// 通信エラー
		if( nw.isError() ) {
			// FBユーザーが既に登録されている
			if( nw.GetErrorStatus() == NetWorkError.ErrorStatus.FB_LINK_OTHER ) {
				// 解除 確認画面
				SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.FB_UNLINK_CONFIRM, string.Empty);
				while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) yield return 0;

				// NOを押したならば 終了
				if( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_NO ) {
					// Declining leaves m_fblinked false, so IFbLink shows the canceled popup.
					yield break;
				}


				// 解除処理
				nw.Connect(fbac, 1);
				while(!nw.isDone()) yield return 0;

				// After the retry with 1 as the second argument, a true result from
				// ShowNetWorkError is treated as failure; otherwise flow falls through to mark the
				// link done.
				if( nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) ) {
					while(nwpop.IsSysPopShow()) yield return 0;
					yield break;
				}
			}
			else {
				nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE);
				while(nwpop.IsSysPopShow()) yield return 0;
				yield break;
			}
		}


		// リンク済み
		this.m_fblinked = true;
		// Reached only on a first success or on a successful retry after confirmation.
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.FACEBOOK_LINK);
		yield break;
	}


	/**
	 * FbLink解除に投げる
	 */
	private IEnumerator IFbUnlink()
	{
		isConnect = true;
		// m_fblinked starts true and IFbUnlinkSeq clears it only on success, so any error skips
		// the logout and the local flag change.
		m_fblinked = true;

		// 通信に投げる
		NWLinkFBRelease nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWLinkFBRelease>();
		NetWorkSysPopStep nwpop	= new NetWorkSysPopStep();


		yield return StartCoroutine( IFbUnlinkSeq(nw, nwpop) );


		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWLinkFBRelease>();


		// 通信エラーがなければ
		if( !this.m_fblinked ) {
			SingletonMonoBehaviour<FacebookManager>.Instance.Logout();

			AppData.Doc.SetFbLink(false);

			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.FB_UNLINK_SUCCESS, string.Empty);
			while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ) yield return 0;
		}


		// The window closes whether or not unlinking worked.
		OnTapClose();

		this.isConnect = false;
		yield break;
	}



	private IEnumerator IFbUnlinkSeq( NWLinkFBRelease nw, NetWorkSysPopStep nwpop )
	{
		// 通信開始
		nw.Connect();
		// One extra frame is yielded after Connect before isDone is polled.
		yield return 0;
		while( !nw.isDone() ) {
			yield return 0;
		}

		// 通信エラー
		if( nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) ) {
			while( nwpop.IsSysPopShow() ) yield return 0;
		}
		// エラーがなければ
		else {
			this.m_fblinked = false;
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEvent(TapjoyManager.EventKind.FACEBOOK_UNLINK);
		}


		yield break;
	}
}
