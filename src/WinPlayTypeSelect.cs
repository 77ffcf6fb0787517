/*
 * Offers two ways to play the selected area: from the start of the area, or a single stage through
 * the OpenFriendBuy callback. OnOpen shows the area and stage names, plus a Continue marker when
 * the save holds an unfinished game of this same area. Tapping area play resumes that game by
 * loading the GameMain scene, asks to discard an unfinished game from another area, or otherwise
 * resets friend type and stage and calls GameStart. The discard path runs procDeleteGame and then
 * procUserDataHome, and either step stops the chain through m_IsErrorGameStart. Closing returns to
 * WinAreaDetail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinPlayTypeSelect : MenuBase
{
	public EventDelegate.Callback GameStart;
	public EventDelegate.Callback OpenFriendBuy;

	/// <summary>
	/// Raised by either network step on error and read by _OpenDeleteGame after each one.
	/// </summary>
	private bool m_IsErrorGameStart = false;

	protected override void Start ()
	{
		base.Start ();
		SetSyspopCheck();

		SetBtnLink("BtnPlayArea",OnTapPlayArea,null);
		SetBtnLink("BtnPlayStage",OnTapPlayStage,null);

		// OnOpen is called from Start after both buttons are linked.
		OnOpen();
		BtnInitEnd();
	}
	
	protected override void OnOpen()
	{
		TsvRecStageList param = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>().Find( GHData.Doc.StageSelect() );
		string areaname = "プレイタイプ選択";
		if( null != param )
		{
			areaname = param.AreaName;
		}
		SetLabelText("LblAreaName",areaname);

		SetLabelText("LblStagePlay",param.StageName+"のみを\nプレイ");

		//コンティニュー
		UnityEngine.GameObject cObj = this.transform.Find("base/BtnPlayArea/Continue").gameObject;
		cObj.SetActive(false);
		if( 0 != SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode ){
			if( GameSaveData.GameStateE.GameStart == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState
			   || GameSaveData.GameStateE.GameRetry == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState ){
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 )){

					cObj.SetActive(true);

				}
			}
		}
	}

	void Update()
	{
		AndroidEscape();
	}

	public override void SelectClose()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinAreaDetail>();
	}

	/// <summary>
	///  エリアを最初から
	/// </summary>
	public void OnTapPlayArea()
	{
		if( 0 != SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode ){
			if( GameSaveData.GameStateE.GameStart == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState
			   || GameSaveData.GameStateE.GameRetry == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState ){



				// A saved game in the same area is resumed by fading into GameMain over 0.3
				// seconds; for another area, the player must first confirm losing it.
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == StringConvert.GetSym2Int( GHData.Doc.AreaSelect(), "area_", 0 )){
					SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain",0.3f);

					return;
				}else{
					StartCoroutine( "_OpenDeleteGame" );
					return;
				}

				
			}
		}
		
		// With no unfinished game, friend type and stage are reset so the whole area is played.
		GHData.Doc.FriendTypeReset();
		GHData.Doc.StageReset();
		GameStart.Invoke();
	}

	public void OnTapPlayStage()
	{
		// Single-stage play is handed to the owner through OpenFriendBuy.
		OpenFriendBuy.Invoke();
	}

	IEnumerator _OpenDeleteGame()
	{
		string msg = "このステージを遊ぶ場合、\n直前まで遊んでいたゲームの\n続きが遊べなくなります。\nよろしいですか？\n\n\n[ff0000]「はい」を選ぶと直前のゲームで\n入手したコレクション、\n青春玉、ゴールドも\n手に入らなくなります。";
		while( true )
		{
			
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowTextYN(msg);
			yield return 0;
			while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ){
				yield return 0;
			}
			
			// Only Yes proceeds. After a successful reset and reload, friend type and stage are
			// reset before GameStart, as in the no-save path.
			if( SysPop.RESULT.BTN_YES == SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() ){
				
				m_IsErrorGameStart = false;
				GHData.Doc.RestartSelectStart();
				
				yield return null;
				
				// Each step runs to its end before the flag is checked.
				yield return StartCoroutine( procDeleteGame() );
				if( m_IsErrorGameStart ){
					yield break;
				}
				
				yield return null;
				//ホームデータ取得
				yield return StartCoroutine( procUserDataHome() );
				if( m_IsErrorGameStart ){
					yield break;
				}

				GHData.Doc.FriendTypeReset();
				GHData.Doc.StageReset();
				GameStart.Invoke();
				yield break;
			}else{
				yield break;
			}
		}
	}
	//ゲームリセット
	IEnumerator procDeleteGame()
	{
		DebugCommon.LogWarning("前回ゲームを破棄します");
		
		//userdata/home
		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		// goto_area_flag from the held home response, parsed as an int with 0 as fallback, names
		// the area that the reset request sends.
		int ServerAreaID = StringConvert.GetInt(nwUserDataHome.GetRespons.goto_area_flag,0);
		//ゲームデータ削除
		DebugCommon.LogWarning("GameReset送信");
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		
		NWGameReset nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameReset>();
		
		nw.Connect(ServerAreaID);
		
		while(false == nw.isDone() )
		{
			yield return 0;
		}
		
		// A failed reset leaves the local save untouched and drops both network objects.
		if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE )){
			m_IsErrorGameStart = true;
			while( nwpop.IsSysPopShow() ){
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameReset>();
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			yield break;
		}				
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameReset>();
		DebugCommon.Log("GameSave saving...");
		// After a successful reset, the save is cleared and written, and the coroutine waits for
		// IsDoneSave.
		SingletonMonoBehaviour<GameSave>.Instance.GetData.Clear();
		SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
		yield return 0;
		while( !SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave ){
			yield return 0;
		}
		DebugCommon.Log("GameSave save done!");
	}
	
	IEnumerator procUserDataHome()
	{
		// A fresh home request replaces the response that procDeleteGame read.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		
		// The FacebookManager id and token are sent only with a link, with null turned into empty;
		// otherwise both are empty.
		if( true == AppData.Doc.IsFbLink() ){
			string fb_ac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			string token = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
			
			
			if( null == fb_ac){
				fb_ac = string.Empty;
			}
			if( null == token){
				token = string.Empty;
			}
			nwUserDataHome.Connect( fb_ac, token );
			
		}else{
			nwUserDataHome.Connect( string.Empty, string.Empty);
		}
		
		
		while( false == nwUserDataHome.isDone() )
		{
			yield return 0;
		}
		
		
		// On error, m_IsErrorGameStart stops _OpenDeleteGame before GameStart.
		if( nwpop.ShowNetWorkError( nwUserDataHome.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE )){
			m_IsErrorGameStart = true;
			while( nwpop.IsSysPopShow()){
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			yield break;
		}
		
	}
}
