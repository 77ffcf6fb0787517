/*
 * Lists four friend-type plates for the selected stage and starts the game through the GameStart
 * callback when one is tapped. When the save holds an unfinished game (non-zero SecurityCode and
 * state GameStart or GameRetry), a tap first asks to discard it. On Yes, _OpenDeleteGame runs
 * procDeleteGame and then procUserDataHome, and either step stops the chain by setting
 * m_IsErrorGameStart. Closing returns to WinPlayTypeSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WinFriendBuy : MenuBase
{
	public EventDelegate.Callback GameStart;
	public UIGrid Grid;
	public GameObject PlateBase;
	private List<PltFriendBuy> m_PltList = null;
	/// <summary>
	/// Set by procDeleteGame or procUserDataHome on a network error; _OpenDeleteGame clears it
	/// first and checks it after each step.
	/// </summary>
	private bool m_IsErrorGameStart = false;

	protected override void Start ()
	{
		base.Start ();
		SetSyspopCheck();
		// Start calls OnOpen itself, so the labels and plates are set before BtnInitEnd.
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		TsvRecStageList param = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>().Find( GHData.Doc.StageSelect() );
		string areaname = "青春仲間選択";
		// Without a stage record, the default heading text stays.
		if( null != param )
		{
			areaname = param.AreaName;
		}
		SetLabelText("LblAreaName",areaname);
		PlateInit(GHData.Doc.StageSelect());
	}

	void Update()
	{
		AndroidEscape();
	}

	private void PlateInit(string stageID)
	{
		// There are always four plates; plate i gets FriendType i+1, so types 1 through 4 are
		// used.
		int count = 4;

		if( null == m_PltList )
		{
			m_PltList = new List<PltFriendBuy>();
			for( int i=0 ; i<count ; ++i )
			{
				CreatePlate(i);
			}
		}
		
		//追加分作る
		if( m_PltList.Count < count )
		{
			for( int i=m_PltList.Count; i<count; ++i )
			{
				CreatePlate(i);
			}
		}
		
		for( int i=0 ; i<count ; ++i )
		{
			m_PltList[i].OnInit(stageID,(PltFriendBuy.FriendType)(i+1));
			m_PltList[i].SetActive(true);
		}
		// Any plates beyond four are hidden.
		for( int i=count ; i<m_PltList.Count ; ++i )
		{
			m_PltList[i].SetActive(false);
		}	
		Grid.Reposition();
	}

	private void CreatePlate(int i)
	{
		GameObject obj = NGUITools.AddChild( Grid.gameObject, PlateBase );
		PltFriendBuy plt = obj.AddComponent<PltFriendBuy>();
		obj.name = PlateBase.name + i.ToString();
		// Every plate reports taps to OnTapPlateSelect.
		plt.SelectPlate = OnTapPlateSelect;
		m_PltList.Add( plt );
	}

	public override void SelectClose()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinPlayTypeSelect>();
	}


	public void OnTapPlateSelect()
	{
		// With a zero SecurityCode or any other game state, the tap starts the game at once.
		if( 0 != SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode ){
			if( GameSaveData.GameStateE.GameStart == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState
			    || GameSaveData.GameStateE.GameRetry == SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState ){
				StartCoroutine( "_OpenDeleteGame" );
				return;
			}
		}

		GameStart.Invoke();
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
			
			// Any result other than Yes closes without starting. Yes discards the old game,
			// reloads home data, resets the stage and starts.
			if( SysPop.RESULT.BTN_YES == SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() ){
				
				m_IsErrorGameStart = false;
				GHData.Doc.RestartSelectStart();
				
				yield return null;
				
				// Waits for the nested coroutine to finish, then reads the flag it may have set.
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
		// Takes goto_area_flag from the NWUserDataHome response already held, parsed as an int
		// defaulting to 0, and sends it as the area to reset.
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
		
		// On failure, both network objects are dropped and the local save is kept.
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
		// The local save is cleared only after the server reset succeeds; it is then written, and
		// the coroutine waits for IsDoneSave.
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
		// Drops the held NWUserDataHome, which procDeleteGame read from, before requesting home
		// data again.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();

		// A null id or token from FacebookManager becomes an empty string; without a link, both
		// are sent empty.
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
		
		
		// An error sets the flag, so _OpenDeleteGame stops before StageReset and GameStart.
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
