/*
 * Shows the detail window for one area. On opening it works out the area ID, from the home
 * selection or, outside the home scene, from the running stage, and loads the stage, mission and
 * level data. It builds one plate per stage under a grid, then fills in the stage name, mission
 * text, clear mark and arrow for the selected stage. Page 0 is the home layout and also opens a
 * ranking window beside this one; page 1 is the in-game layout. The start button checks tickets,
 * then resumes a save, asks before discarding one, starts a new game, or opens play-type selection
 * through callbacks set by the owner.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WinAreaDetail : MenuBase
{
	/// <summary>
	/// Set true once a new game start is requested; ValHomeStart returns its negation and is passed
	/// to SetBtnLink for the stage-start and close buttons.
	/// </summary>
	bool IsSelect;
	/// <summary>
	/// False only when the number read from the first stage's event ID equals 1.
	/// </summary>
	bool IsEventArea;
	/// <summary>
	/// True when the saved area score is above zero; cleared areas go to play-type selection
	/// instead of starting directly.
	/// </summary>
	bool IsClear;
	int UseTicketNum;
	/// <summary>
	/// Taken from the level data in OnOpen and clamped to 5, because the per-stage arrays and the
	/// default star array hold five entries.
	/// </summary>
	int StageMaxNum;

	public GameObject m_WinFBRanking;
	/// <summary>
	/// Created on the first home-page open as a sibling of this window, then reused on later opens.
	/// </summary>
	private WinFBRanking winFbRanking;

	public UIGrid Grid;
	/// <summary>
	/// Only ever grows; plates past StageMaxNum are hidden rather than removed.
	/// </summary>
	private List<PltStage> m_PltList;

	public GameObject PlatePrefab;
	private List<GameObject> m_SprClear;
	private List<GameObject> m_SprArrow;
	private List<UISprite> m_SprAreaRole;

	//---------

	private readonly static Vector3[] GridPos =
	{
		new Vector3( 0f, 222, 0f ),
		new Vector3( 0f, 236, 0f ),
	};

	//----

	[SerializeField]
	private GameObject m_GmBackground;
	[SerializeField]
	private Animator m_AnimatorBackground; 

	/// <summary>
	/// OpenWinTicket runs when tickets are short, OpenPlayCheck for event types, GameStart for a
	/// new game, and OpenPlayTypeSelect for a cleared area.
	/// </summary>
	public EventDelegate.Callback OpenWinTicket;
	public EventDelegate.Callback OpenPlayCheck;
	public EventDelegate.Callback OpenPlayTypeSelect;
	public EventDelegate.Callback GameStart;

	public MenuAvatar m_MenuAvatar = null;


	//----

	private MenuDataArea.Area udt = null;
	/// <summary>
	/// Indexed by stage number minus one and filled in OnOpen from the area's stage rows, at most
	/// five of them.
	/// </summary>
	private string[] missiondt = new string[5];
	private string[] stagename = new string[5];
	private string[] stageid = new string[5];
	/// <summary>
	/// Area symbol such as "area_0012", used to look up the stage rows and level data.
	/// </summary>
	private string m_Id = null;
	/// <summary>
	/// Zero-based index of the stage shown in the labels; a cleared area starts this stage from
	/// OnTapStageStart.
	/// </summary>
	private int m_StageIndex = 0;

	/// <summary>
	/// 0 on the home scene, 1 elsewhere; picks the grid position, arrow height and the behaviour of
	/// Update and the back key.
	/// </summary>
	private int m_PgNo = 0;

	//----

	protected override void Start()
	{
		IsSelect = false;
		IsEventArea = false;
		IsClear = false;
		UseTicketNum = 1;
		StageMaxNum = 5;

		missiondt = new string[5];
		stagename = new string[5];
		stageid = new string[5];
		m_StageIndex = 0;

		// SpriteInit has to run after this and before OnOpen, because OnOpen sets the role sprites
		// and SetMissionInit reads m_SprArrow[0].
		base.Start();

		///全エフェクト設定
		SpriteInit();
		SetSyspopCheck();

		///スタート
		SetBtnLink("BtnGameStart", OnTapGameStart, null, true);
		SetBtnLink("BtnResume", OnTapResume, null, true);

		// ValHomeStart is passed with the stage-start and close links so they can check IsSelect.
		SetBtnLink("BtnStageStart", OnTapStageStart, ValHomeStart, false);
		SetBtnLink("close", null, ValHomeStart, false);

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		m_PgNo = 0;
		if( !SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameHome" ) )
		{
			m_PgNo = 1;
		}

		m_Id = GHData.Doc.AreaSelect();
		if( m_PgNo == 1 )
		{
			// Outside home the running stage decides the area, e.g. AreaID 7 gives "area_0007".
			m_Id = "area_" + string.Format("{0:0000}", GameStageData.Instance.AreaID);
		}

		// Numeric area ID, used to find the saved progress and to compare with the save's AreaID.
		int i = StringConvert.GetSym2Int( m_Id, "area_" );
		udt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().Find( i );
		if( udt == null )
		{
			// With no progress record, a default with zero score and five unset stars is used, so
			// the area counts as not cleared.
			udt = new MenuDataArea.Area();
			udt.ID = i;
			udt.Score = 0;
			udt.Star = new bool[5];
			udt.StageNum = 5;
			udt.RewardAccept = false;

			udt.ClearReward = 0;
			udt.ClearRewardAccept = false;
		}

		IsClear = false;
		if( udt.Score > 0 )
		{
			IsClear = true;
		}

		// Stage rows for this area; wk[0] also supplies the rule, event and area name.
		TsvRecStageList[] wk = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>().FindArea( m_Id );

		//	デバッグ
		if( wk.Length <= 0 )
		{
			// With no rows the page is shown empty and no plates are built, so m_PltList can stay
			// null, which OnEnable checks.
			DebugCommon.Log( "AreaData is None." );
			SetActive( m_PgNo, true );
			return;
		}

		//-------------------

		int LevelValue = GHData.Doc.AreaLevelSelect();
		if( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			// In the game scene the running stage's level takes the place of the home selection.
			LevelValue = GameStageData.Instance.StageLevel;
		}

		AreaLevelData levelData = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster,TsvRecAreaMaster>().Find_LevelData( m_Id, LevelValue );

		UseTicketNum = levelData.UseTicket;
		StageMaxNum = levelData.StageNum;
		if( StageMaxNum > 5 )
		{
			StageMaxNum = 5;
		}

		GHData.AreaRole _role = GHData.Doc.FindAreaRole( wk[0].RuleID );
		string spriteName = _role.SpriteName;
		// A single-stage area with rule "RL_0002" shows no role sprite.
		if( levelData.StageNum <= 1 && wk[0].RuleID.Equals( "RL_0002" ) )
		{
			spriteName = string.Empty;
		}
		SetSpriteName( m_SprAreaRole, spriteName );


		int EventID = StringConvert.GetSym2Int( wk[0].EventID, "EV_" );

		// エリア１はイベントではない
		IsEventArea = !EventID.Equals(1);
		SetActive( m_PgNo, true );

		//----

		for( int j = 0; j < wk.Length; j ++ )
		{
			// Stops at five stages, the size of the per-stage arrays.
			if( missiondt.Length <= j ){	break; }

			TsvRecMission mission = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission,TsvRecMission>().Find( wk[j].MissionID );
			// A temporary mission table, when present, takes the place of the main one for the
			// lookup.
			if( SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission() != null )
			{
				mission = SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission().Find( wk[j].MissionID );
			}

			// Placeholder text for a stage whose mission is not found.
			missiondt[j] = "ミッションはありません。";
			if( mission != null )
			{
				missiondt[j] = mission.Message;
			}

			stagename[j] = wk[j].StageName;
			stageid[j] = wk[j].StageID;
		}

		//-----

		PlateInit( wk );

		// A valid save (SecurityCode not 0) for this area in GameStart or GameRetry state
		// preselects the saved stage, e.g. StageID 3 gives index 2; otherwise the first stage.
		int stage = 0;
		if( SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0 )
		{
			if( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart ||
				SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry )
			{
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == i )
				{
					stage = SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID-1;
				}
			}
		}
		SetMissionInit( stage );

		Grid.transform.localPosition = GridPos[m_PgNo];

		if( m_PgNo == 1 )
		{
			// In-game page: the running stage is clamped to at least 0. Its plate is marked and
			// tapped, so SetMissionInfo fills the labels, and the method returns before the
			// ranking window code.
			int id = GameStageData.Instance.StageID-1;
			if( id < 0 ){	id = 0;	}

			SetAllLabelText("LblAreaName", wk[id].StageName);

			GameObject bs = base.transform.FindChild("base").gameObject;
			bs.transform.localPosition = Vector3.zero;

			for( int j = 0; j < m_PltList.Count; j ++ )
			{
				m_PltList[j].SetGame( id.Equals( j ) );
				if( id.Equals( j ) )
				{
					m_PltList[j].OnTapIcon();
				}
			}

			return;
		}

		//ゲームスタートの時フレンド選出
		GHData.Doc.FriendTypeReset();

		SetAllLabelText("LblAreaName", wk[0].AreaName);

		if( winFbRanking == null )
		{
			//　親操作
			GameObject create = NGUITools.AddChild( base.transform.parent.gameObject , m_WinFBRanking ) ;

			create.transform.localPosition	=  m_WinFBRanking.transform.localPosition ;
			create.transform.localRotation	=  m_WinFBRanking.transform.localRotation ;
			create.transform.localScale		=  m_WinFBRanking.transform.localScale ;

			winFbRanking	=	create.GetComponent<WinFBRanking>() ;

			winFbRanking.m_MenuAvatar = m_MenuAvatar;
		}
		else
		{
			winFbRanking.m_MenuAvatar = m_MenuAvatar;
		}
		winFbRanking.Open(); 
	}

	void OnEnable()
	{
		// When the window is shown again on the home page after plates exist, the stage recorded
		// in GHData is reselected (1-based to 0-based, negative to 0) and then cleared.
		Grid.Reposition();
		if (m_PltList != null && m_PgNo != 1)
		{
			int stage = GHData.Doc.StageSelect_Int() - 1;
			if (stage < 0) stage = 0;
			SetMissionInit(stage);
			GHData.Doc.StageReset();
		}
	}

	void Update()
	{
		AndroidEscape();

		#region 個別処理
		if( m_PgNo == 1 )
		{
			return;
		}

		// On the home page, each frame while the menu window is Close, the avatar is reset and the
		// ranking window is closed as well.
		if( m_MenuWindow.State == MenuListView.WindowState.Close && winFbRanking != null )
		{
			if (m_MenuAvatar != null)
			{
				m_MenuAvatar.OnInit(MenuAvatar.MenuType.None);
			}

			winFbRanking.OnTapClose();
		}
		#endregion

	}

	protected override void AndroidEscape() 
	{		
		// The back key is ignored during communication or unless the window is in Stay. It closes
		// the window on the home page and acts like BtnGameStart in game.
		if(!SystemInput.IsAndroidEscape()){ return ; }

		if(IsComm()){ return ; }
		if ( m_MenuWindow.State != MenuListView.WindowState.Stay ){ return; }

	#region 個別処理
		if( m_PgNo != 1 )
		{
			OnTapClose();
			return;
		}

		OnTapGameStart();
	#endregion
	}
	
	public override void OnTapClose()
	{
		// Home-page close clears the event, area and menu selections. If an area selection still
		// remains, the event web view is queued before closing.
		if( m_PgNo != 1 )
		{
			GHData.Doc.IsEventReset();
			GHData.Doc.AreaReset();
			GHData.Doc.MenuReset();
		}

		if( !GHData.Doc.CheckAreaSelect().Equals( string.Empty ) )
		{
			GHData.Doc.UrlKindSet( WebViewScene.URL_KIND.EVENT );
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinWebView_S>();
		}

		base.OnTapClose();
	}

	public void OnTapStageStart()
	{
		//	チケットチェック
		if( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Now() < UseTicketNum )
		{
			// Not enough tickets: the ranking window is closed and the ticket window opens
			// instead.
			GHData.Doc.MenuSet();
			if( winFbRanking != null )
			{
				if (m_MenuAvatar != null)
				{
					m_MenuAvatar.OnInit(MenuAvatar.MenuType.None);
				}
				
				winFbRanking.OnTapClose();
			}

			OpenWinTicket.Invoke();
			return ;
		}

		GHData.Doc.ClearRewardSet( udt.ClearReward );
		GHData.Doc.ClearRewardAcceptSet( udt.ClearRewardAccept );

		int iAreaID = StringConvert.GetSym2Int( m_Id, "area_" );

		//	イベント
		if( IsEventArea || iAreaID == 1 )
		{
			if( GHData.Doc.IsEventType() > 0 )
			{
				OpenPlayCheck.Invoke();
				return;
			}

			//	セーブデータの状態チェック // 再ダウンロード対応
			if( SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0 )
			{
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart ||
					SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry )
				{
					// The save's area is compared with the area selected in GHData. A match
					// resumes the saved game in the game scene; a different area asks before
					// discarding the save.
					if( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == StringConvert.GetSym2Int( GHData.Doc.AreaSelect() , "area_" ) )
					{
						//	セーブデータから再開
						SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain" , 0.3f );

						return;
					}

					//	別のエリアをセーブしている場合
					StartCoroutine( "_OpenDeleteGame" );

					return;
				}
			}

			GHData.Doc.StageReset();
			IsSelect = true;
			GameStart.Invoke();
			return;
		}

		// Uncleared areas follow the same save check as the event path before starting a new game.
		if( !IsClear )
		{
			//	セーブデータの状態チェック // 再ダウンロード対応
			if( SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0 )
			{
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart ||
					SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry )
				{
					if( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == StringConvert.GetSym2Int( GHData.Doc.AreaSelect() , "area_" ) )
					{
						//	セーブデータから再開
						SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "GameMain" , 0.3f );

						return;
					}

					//	別のエリアをセーブしている場合
					StartCoroutine( "_OpenDeleteGame" );

					return;
				}
			}
			GHData.Doc.StageReset();
			IsSelect = true;
			GameStart.Invoke();
			return ;
		}

		// Cleared area: the selected stage's ID is stored before play-type selection opens.
		GHData.Doc.StageSet( stageid[ m_StageIndex ] );
		OpenPlayTypeSelect.Invoke();
	}

	/// <summary>
	/// Only closes the window through the base class; in game the back key also ends here.
	/// </summary>
	public void OnTapGameStart()
	{
		base.OnTapClose();
	}
	public void OnTapResume()
	{
		// Tells the running game UI to take its short-break path, then closes.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayLittleBreak();
		base.OnTapClose();
	}

	public bool ValHomeStart()
	{
		return ( !IsSelect );
	}

	/// <summary>
	/// Set by either network step on failure so _OpenDeleteGame stops before starting a game.
	/// </summary>
	private bool m_IsErrorGameStart = false;
	/// <summary>
	/// Started by name from OnTapStageStart. It waits one frame so the yes/no popup registers, then
	/// waits until the popup closes. On yes it deletes the save, refreshes home data and starts a
	/// new game, aborting after any failed step. Any other answer leaves the loop after one pass.
	/// </summary>
	private IEnumerator _OpenDeleteGame()
	{
		string msg = "このステージを遊ぶ場合、\n直前まで遊んでいたゲームの\n続きが遊べなくなります。\nよろしいですか？\n\n\n[ff0000]「はい」を選ぶと直前のゲームで\n入手したコレクション、\n青春玉、ゴールドも\n手に入らなくなります。";

		while( true )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.ShowTextYN( msg );
			yield return 0;
			while( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
			{
				yield return 0;
			}

			//	YES
			if( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() == SysPop.RESULT.BTN_YES )
			{
				m_IsErrorGameStart = false;
				GHData.Doc.RestartSelectStart();

				//	セーブデータ削除
				yield return null;
				yield return StartCoroutine( procDeleteGame() );

				if( m_IsErrorGameStart ){	yield break;	}

				//	ホームAPI(ゲーム終了フラグ更新用)
				yield return null;
				yield return StartCoroutine( procUserDataHome() );

				if( m_IsErrorGameStart ){	yield break;	}

				GHData.Doc.StageReset();
				GameStart.Invoke();

                yield break;
			}

			break;
		}
	}

	/// <summary>
	/// Sends a game reset for the area in the cached home response (0 if unreadable). On error it
	/// waits for the error popup and discards both network objects. On success it clears the local
	/// save and waits for the save to finish writing.
	/// </summary>
	private IEnumerator procDeleteGame()
	{
		DebugCommon.LogWarning( "前回ゲームを破棄します" );

		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		int ServerAreaID = StringConvert.GetInt( nwUserDataHome.GetRespons.goto_area_flag , 0 );

		DebugCommon.LogWarning( "GameReset送信" );
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		NWGameReset nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameReset>();
		nw.Connect( ServerAreaID );

		while( !nw.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nw.GetErrorStatus() , NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			m_IsErrorGameStart = true;

			while( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameReset>();
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			yield break;
		}

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameReset>();

		DebugCommon.Log( "GameSave saving..." );

		//	セーブデータクリア
		SingletonMonoBehaviour<GameSave>.Instance.GetData.Clear();

		//	保存
		SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
		yield return 0;

		while( !SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave )
		{
			yield return 0;
		}

		DebugCommon.Log( "GameSave save done!" );
	}

	private IEnumerator procUserDataHome()
	{
		// Discards the cached home object so a fresh request is made.
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();

		//	 ホームAPI
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

		NWUserDataHome nwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		// A linked account sends its user ID and token, with null replaced by empty strings;
		// otherwise both are empty.
		if( AppData.Doc.IsFbLink() )
		{
			string fb_ac	=	SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID() ;
			string token	=	SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken() ;
			
			if( fb_ac == null ){	fb_ac = string.Empty;	}
			if( token == null ){	token = string.Empty;	}

			nwUserDataHome.Connect( fb_ac , token );
		}
		else
		{
			nwUserDataHome.Connect( string.Empty , string.Empty );
		}

		while( !nwUserDataHome.isDone() )
		{
			yield return 0;
		}

		if( nwpop.ShowNetWorkError( nwUserDataHome.GetErrorStatus() , NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			m_IsErrorGameStart = true;

			while( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
			yield break;
		}
	}

	/// <summary>
	/// Adds plates until there is one per stage row, then shows and initializes the first
	/// StageMaxNum with 1-based number, star and row, hiding the rest. E.g. five plates and a
	/// three-stage area: plates 0 to 2 shown, 3 and 4 hidden.
	/// </summary>
	private void PlateInit( TsvRecStageList[] data )
	{
		if (m_PltList == null)
		{
			m_PltList = new List<PltStage>();

			for( int j = 0; j < data.Length; j ++ )
			{
				CreatePlate(j);
			}
		}

		if( m_PltList.Count < data.Length )
		{
			for( int j = m_PltList.Count; j < data.Length; j ++ )
			{
				CreatePlate(j);
			}
		}

		//----------

		for( int j = 0; j < StageMaxNum; j ++ )
		{
			m_PltList[j].OnInit( j+1, udt.Star[j], data[j] );
			m_PltList[j].SetActive( true );
		}

		for( int j = StageMaxNum; j < m_PltList.Count; j ++ )
		{
			m_PltList[j].SetActive( false );
		}

		Grid.Reposition();
	}

	private void CreatePlate( int i )
	{
		// Each plate is named with the prefab name plus its index, and its tap handler is
		// SetMissionInfo.
		GameObject copy = NGUITools.AddChild( Grid.gameObject , PlatePrefab );
		PltStage pltWork = copy.AddComponent<PltStage>();

		copy.name = PlatePrefab.name + i.ToString();
		pltWork.OnTapPlate = SetMissionInfo;

		m_PltList.Add( pltWork );
	}

	private void ActivePlate( int max , bool vis)
	{
		// Does nothing before plates are created.
		if (m_PltList == null) { return; }
		for( int j = 0; j < max; j ++ )
		{
			m_PltList[j].SetActive(vis);
		}
	}

	private void SpriteInit()
	{
		if( m_SprArrow == null )
		{
			m_SprArrow = new List<GameObject>();
		}
		if( m_SprClear == null )
		{
			m_SprClear = new List<GameObject>();
		}
		if( m_SprAreaRole == null )
		{
			m_SprAreaRole = new List<UISprite>();
		}

		// Includes inactive children; matches are appended to the lists on each call.
		UISprite[] _wk = base.gameObject.GetComponentsInChildren<UISprite>( true );
		for( int j = 0; j < _wk.Length; j ++ )
		{
			if( _wk[j].name.Equals( "SprClear" ) )
			{
				m_SprClear.Add( _wk[j].gameObject );
			}
			if( _wk[j].name.Equals( "SprArrow" ) )
			{
				m_SprArrow.Add( _wk[j].gameObject );
			}
			if( _wk[j].name.Equals( "SprAreaRole" ) )
			{
				m_SprAreaRole.Add( _wk[j] );
			}
		}
	}

	private void SetSpritePos( List<GameObject> obj, Vector3 pos )
	{
		for( int j = 0; j < obj.Count; j ++ )
		{
			obj[j].transform.localPosition = pos;
		}
	}
	
	private void SetSpriteActive( List<GameObject> obj, bool vis )
	{
		for( int j = 0; j < obj.Count; j ++ )
		{
			obj[j].SetActive( vis );
		}
	}

	private void SetSpriteName( List<UISprite> spr, string _name )
	{
		for( int j = 0; j < spr.Count; j ++ )
		{
			spr[j].spriteName = _name;
		}
	}

	//--------

	private void SetMissionInit( int no = 0 )
	{
		// The plate at index no gets the selected icon and all others the normal one. The plate's
		// ID minus one then indexes the stage arrays and stars.
		for( int j = 0; j < m_PltList.Count; j ++ )
		{
			m_PltList[j].SetStageIcon( !no.Equals( j ), j+1 );
		}

		int stage = m_PltList[no].ID;

		Vector3 pos = m_SprArrow[0].transform.localPosition;
		pos.x = m_PltList[no].Pos.x;
		
		// The arrow follows the plate's x position at height 141 on the home page, 97 in game.
		if( m_PgNo == 0 )
		{
			pos.y = 141;
		}
		else
		{
			pos.y = 97;
		}

		int id = stage - 1;

		if( udt == null ){	DebugCommon.LogWarning( "SetMissionInit : MenuDataArea AreaData is None." ) ;	return ;	}

		SetAllLabelText("LblStageName", stagename[id]);
		SetAllLabelText("LblMission", missiondt[id]);

		SetSpriteActive( m_SprClear, udt.Star[id] );
		m_StageIndex = id;
		
		SetSpritePos( m_SprArrow, pos );
	}

	//---- 

	private void SetMissionInfo()
	{
		// Runs on a plate tap. i counts the 1-based position for unselected plates, and the last
		// selected plate decides id and arrow x. If none is selected id stays 0 and nothing else
		// changes.
		int i = 0;
		int id = 0;
		Vector3 pos = m_SprArrow[0].transform.localPosition;

		foreach( PltStage plt in m_PltList )
		{
			i ++;
			if( !plt.IsSelect )
			{
				plt.SetStageIcon( true, i );
				continue;
			}

			id = plt.ID;
			pos.x = plt.Pos.x;
			plt.SetStageIcon( false, id );
		}

		if( id == 0 )
		{
			return;
		}
		
		if( m_PgNo == 0 )
		{
			pos.y = 141;
		}
		else
		{
			pos.y = 97;
		}

		int num = id - 1;

		if( udt == null ){	DebugCommon.LogWarning( "SetMissionInfo : MenuDataArea AreaData is None." ) ;	return ;	}

		SetAllLabelText("LblStageName", stagename[num]);
		SetAllLabelText("LblMission", missiondt[num]);
		SetSpriteActive( m_SprClear, udt.Star[num] );
		m_StageIndex = num;

		SetSpritePos( m_SprArrow, pos );
	}

}
