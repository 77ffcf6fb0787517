/*
 * Lets a player start a new account or move an existing one by entering a code. Both paths send a
 * request through NetWorkHelper and stop at a network error popup; otherwise they pass the
 * returned user id to Save1st, which writes it to the local save and the backup save and resets
 * the game save before the window closes. m_isComm marks a request in progress and locks the text
 * input and the Android back key.
 */
using UnityEngine;
using System.Collections;

public class WinNewGame : MenuBase 
{
	public UIInput	minput;

	// 通信が起動中か
	private bool	m_isComm = false;



	protected override void Start()
	{
		base.Start();

		// 通信が起動中か
		m_isComm = false;


		// 最初からボタン
		SetBtnLink("btnNewGame", OnTapFirst);
		// 引っ越しボタン
		SetBtnLink("btnHikkoshi", OnTapCode);


		SetSyspopCheck();		// SayPOPを表示可 必要なボタンのみ触れるように上二つのラベルを調整


		// TextBox
		minput = base.gameObject.GetComponentInChildren<UIInput>();

		OnOpen();				// 最初のオープンイベントに対しては送ってあげる
		BtnInitEnd();			// 上二つのラベルは連続タップ対策の為
	}

	protected override void OnOpen()
	{
		// リセット
		minput.value = string.Empty;
	}


	private void Update()
	{
		switch( this.m_MenuWindow.State ) {
		case MenuListView.WindowState.Open:
			break;

		case MenuListView.WindowState.Stay:
			// The input and its collider are turned off together so the text box neither edits nor
			// takes taps while a popup or request is active.
			if(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() || m_isComm) {
				minput.enabled = false;
				minput.GetComponent<Collider2D>().enabled = false;
			}else{ 
				minput.enabled = true;
				minput.GetComponent<Collider2D>().enabled = true;
			}
			break;

		case MenuListView.WindowState.Close:
			break;

		case MenuListView.WindowState.End:
			break;
		}


		AndroidEscape();
	}



	protected override void AndroidEscape()
	{
		// Back closes the window only when pressed, with no popup shown, the window in Stay and no
		// request running.
		if( !SystemInput.IsAndroidEscape() ) {
			return;
		}

		// SysPopWindowがアクティブなら表示しないように制御する
		if( SysPopManager.Instance.IsShow() ) {
			return;
		}

		// アクティブでないなら
		if( this.m_MenuWindow.State != MenuListView.WindowState.Stay ) {
			return;
		}

		// 通信が起動中か
		if( this.IsComm() ) {
			return;
		}

		OnTapClose();
	}


	// 最初から
	public void OnTapFirst()
	{
		StartCoroutine("UserIDCreate");
	}

	// 引っ越しコード
	public void OnTapCode()
	{
		StartCoroutine("MoveCodeCheck");
	}




	/***
	 * 最初から
	 */
	private IEnumerator UserIDCreate()
	{
		m_isComm = true;

		// 通信に投げる
		NWUserCreate		nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserCreate>();
		NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

		nw.Connect();
		while( !nw.isDone() ) yield return 0;

		// A true result means an error popup was shown; the request is released and the flag
		// cleared before returning.
		if( nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) ) {
			while(nwpop.IsSysPopShow()) yield return 0;

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserCreate>();
			m_isComm = false;
			yield break;
		}


		// 通信設定のためにセーブ
		yield return StartCoroutine(Save1st(nw.GetRespons.UserID));
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserCreate>();

		m_isComm = false;

		this.m_MenuWindow.CloseMenu();
	}

	/**
	 * 引っ越し
	 */
	private IEnumerator MoveCodeCheck()
	{
		m_isComm = true;

		// An empty code shows a popup and sends nothing.
		if(minput.value.Equals(string.Empty)){
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.BACKUPCODE_NOT_INPUT,string.Empty);
			while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())  yield return 0;
			m_isComm = false;
			yield break;
		}


		// 通信に投げる
		NWUserMoveInput		nw		= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserMoveInput>();
		NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

		nw.Connect(minput.value);

		while( !nw.isDone() ) yield return 0;


		if( nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE) ) {
			while( nwpop.IsSysPopShow() ) yield return 0;

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserMoveInput>();
			this.m_isComm = false;
			yield break;
		}


		// 通信設定のためにセーブ
		yield return StartCoroutine(Save1st(nw.GetRespons.UserID));


		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserMoveInput>();

		m_isComm = false;

		this.m_MenuWindow.CloseMenu();
	}



	///セーブが終わるまで待ち
	private IEnumerator Save1st(string userid)
	{
		DebugCommon.Log("move_code_input success. userid=" +userid);

		AppSave.Doc.SetUserId(userid);
		// The user id is saved locally first, then copied into the backup save.
		AppSave.Doc.Save();
		PlayerPrefs.Save();
		DebugCommon.Log("save userid=" +userid);


		// バックアップ
		AppBackupSave abs = SingletonMonoBehaviour<AppBackupSave>.Instance;

		abs.SetUserID(userid);
		// Clears backup flags 0 and 1 (the tutorial flags) for the new account.
		abs.SetFlags(0, 0u);
		abs.SetFlags(1, 0u);
		abs.RequestSave();

		// セーブ待ち
		yield return 0;
		while( !abs.IsDoneSave ) yield return 0;


		// The backup is loaded back after saving and its user id compared with the one just
		// written; only a match is logged.
		abs.RequestLoad();

		while( !abs.IsDoneLoad ) yield return 0;
		yield return 0;


		if( userid.Equals(abs.GetUserID()) ) {
			DebugCommon.Log("userid verify ok!");
		}



		GameSave gs = SingletonMonoBehaviour<GameSave>.Instance;
		// Setting NoGame and waiting for the save leaves the game save with no game in progress
		// before the window closes.
		gs.GetData.GameState = GameSaveData.GameStateE.NoGame;
		gs.RequestSave();

		// セーブ待ち
		yield return 0;
		while( !gs.IsDoneSave ) yield return 0;
	}

}
