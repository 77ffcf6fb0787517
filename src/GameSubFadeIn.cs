/*
 * Fades the game scene in and plays the opening sequence. INIT hides the loading overlay, stores
 * the player position as the camera target, may show the bonus telop, and starts ProcNewGame or
 * ProcSaveGame. WAIT polls m_SyncProc, which the coroutine sets last. A coroutine may switch the
 * sub-step to LITTLEBREAK before raising that flag, and then WAIT is bypassed and DESTROY is
 * returned; otherwise LOBIREC starts recording on a new game and returns GAME_START.
 */
using UnityEngine;
using System.Collections;

/////////////////////////////////////////////////////////////////////////////////
///
/// クラス GameSubFadeIn
/// 
///フェードインの待ち合わせ。
///
//////////////////////////////////////////////////////////////////////////////////

public class GameSubFadeIn : GameSubBase
{
	public enum STEP
	{
		INIT,
		WAIT,
		LOBIREC,
		LITTLEBREAK,
	}
	
	/// <summary>
	/// Captured in INIT before either coroutine starts; both coroutines aim the camera here.
	/// </summary>
	private Vector3 m_Focus;
	
	private bool m_SyncProc = false;

	public override GameMain.STEP SubStep( ref GameMainData gmData)
	{
		switch( GetSubStep()) {
		case (int)STEP.INIT:
			DebugCommon.Log( "GameSubFadeIn");
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading( false);
			SingletonMonoBehaviour<TipsManager>.Instance.SetActive(false);

			m_Focus = m_FreeCamera.GetPosPlayer();
			
			MenuDataArea.Area area = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().Find( SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID);

			// The default record gives the bonus check below ClearReward 0, so for a new area only
			// ClearArea_1 can show the telop.
			if( area == null)
			{
				// 初めてこのエリアにきた場合はデータが作られていない.
				// 現在のプレイ可能エリアなので初期値を作っておく.
				area = new MenuDataArea.Area();
				area.ID = SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID;
				area.Score = 0;
				area.Star = new bool[5];
				area.StageNum = 5;
				area.RewardAccept = false;
				area.ClearReward = 0;
				area.ClearRewardAccept = false;
			}

			//隣に座ってる友達用の吹き出し
			if( GameStageData.Instance.FriendSelect < 1)
			{
				// && binds tighter than ||, so this reads: area 1 not yet cleared, or (a clear
				// reward exists and has not been accepted).
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ClearArea_1 == false || area.ClearReward > 0 && area.ClearRewardAccept == false )
				{
					GameObject obj1 = gmData.GetTelopManager().Create(TelopManager.TYPE.TUTO_BONUS);					obj1.GetComponentInChildren<TelopTutoBonus>().SetStage( GameStageData.Instance.StageID);

					Vector3 pos = new Vector3( 10f, 385f, 0f);
					obj1.gameObject.transform.localPosition = pos;
				}
			}
			if( gmData.NewGame)
			{
				StartCoroutine( ProcNewGame());
			}
			else
			{
				StartCoroutine( ProcSaveGame());
			}
			SetSubStep((int)STEP.WAIT);
			break;

		case (int)STEP.WAIT :
			if( m_SyncProc == false)
			{
				break;
			}
			gmData.GetCharaManager().ChangeTokkyuTelop( gmData.m_GameWorkGameStatus.Grade);
			
			SetSubStep((int)STEP.LOBIREC);
			break;

		case (int)STEP.LOBIREC:
			// ロビレ初期化
			if( gmData.NewGame && gmData.Rokuga && !gmData.RokugaStart)
			{
				// Runs only for a new game with recording enabled; RokugaStart stops a second
				// start.
				gmData.m_LobiRecWrap.Init();
				DebugCommon.Log( "LobiRecWrap.Init");
				gmData.m_LobiRecWrap.StartRecoding( true);
				DebugCommon.Log( "LobiRecWrap.StartRecoding");
				gmData.RokugaStart = true;
				gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.TELOP_REC);
			}
			return GameMain.STEP.GAME_START;
			
		case (int)STEP.LITTLEBREAK:
			return GameMain.STEP.DESTROY;
		}
		
		return GameMain.STEP.LOOP;
	}

	// 新規にゲームを初めたとき.
	private IEnumerator ProcNewGame()
	{
		m_SyncProc = false;
		GameMainData gmData = SingletonMonoBehaviour<GameMainData>.Instance;

		m_FreeCamera.Init();
		// The new-game intro starts at the origin at maximum ortho with the player hidden, then
		// later moves to m_Focus.
		m_FreeCamera.SetSee( Vector3.zero);
		m_FreeCamera.SetPol( 150, 9, 10);
		m_FreeCamera.SetOrt( m_FreeCamera.GetMaxOrtho());
		m_FreeCamera.Go( 0);
		gmData.GetCharaManager().SetShowPlayer( false);
		gmData.m_GameWorkUI.Disable();

		SingletonMonoBehaviour<FadeManager>.Instance.Fadein( 1.0f);
		// One frame passes before IsFading is polled.
		yield return 0;
		while( SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			yield return 0;
		}
		
		// Any status other than None (play goes on) skips the intro windows and also the LittleBreak check
		// below.
		if( gmData.m_GameWorkGameStatus.GetGameStatus() != GameWorkGameStatus.GameStatus.None)
		{
			// リトライ等は演出不要.
			m_SyncProc = true;
			yield break;
		}
		
		//エリア報酬が存在する時のみ該当エリアを表示.
		if( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().IsReward())
		{
			// The area reward window is shown only when a reward is pending, and its close is
			// awaited before the detail window opens.
			gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.AREA_REWARD);
			yield return 0;
			while( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			{
				yield return 0;
			}
		}

		//ステージが一話の場合は詳細を見せない.
		if( GameStageData.Instance.StageID > 1)
		{
			// Stage 1 skips the detail window, but the wait below still runs for any window still
			// open.
			gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.AREA_DETAIL);
			yield return 0;
		}
		while( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			yield return 0;
		}
		
		if( gmData.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.LittleBreak)
		{
			// The save and the switch to LITTLEBREAK come before m_SyncProc is set, so the next
			// SubStep call returns DESTROY.
			Save();
			SetSubStep((int)STEP.LITTLEBREAK);
			m_SyncProc = true;
			yield break;
		}

		m_FreeCamera.SetSee( m_Focus);
		m_FreeCamera.SetPol( 150, 9, 10);
		m_FreeCamera.SetOrt( 13f);
		// The camera moves from the overview to m_Focus at ortho 13 over 2 seconds.
		m_FreeCamera.Go( 2.0f);
		
		gmData.GetCharaManager().StartGame();
		yield return 0;
		yield return 0;
		gmData.GetCharaManager().SetShowPlayer( true);
		// The loop ends as soon as either the camera or the characters stop acting.
		while( m_FreeCamera.IsAct() && gmData.GetCharaManager().IsAct())
		{
			m_FreeCamera.Calc();
			yield return 0;
		}
		m_SyncProc = true;
	}

	// セーブデータから作り直したとき.
	private IEnumerator ProcSaveGame()
	{
		m_SyncProc = false;

		GameMainData gmData = SingletonMonoBehaviour<GameMainData>.Instance;

		m_FreeCamera.Init();

		m_FreeCamera.SetSee( m_Focus);
		m_FreeCamera.SetPol( 150, 9, 10);
		m_FreeCamera.SetOrt( 13f);
		m_FreeCamera.Go( 0);
		gmData.m_GameWorkUI.Disable();


		SingletonMonoBehaviour<FadeManager>.Instance.Fadein( 1.0f);
		yield return 0;
		while( SingletonMonoBehaviour<FadeManager>.Instance.IsFading())
		{
			yield return 0;
		}
		
		if( gmData.m_GameWorkGameStatus.GetGameStatus() != GameWorkGameStatus.GameStatus.None)
		{
			// リトライ等は演出不要.
			m_SyncProc = true;
			yield break;
		}
		// For example, area 1, stage 3 with one or more earlier retries skips the detail window
		// and starts at once.
		if( GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() > 0)
		{
			//エリア1ステージ3の2回目以降のリトライの場合はそのまま開始.
		}
		else
		{
			//ステージが一話の場合は詳細を見せない.
			if( GameStageData.Instance.StageID > 1)
			{
				gmData.GetGameUIManager().Create(GameUIManager.ELEMENT.AREA_DETAIL);
				yield return 0;
			}
			while( SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			{
				yield return 0;
			}
		}
		
		if( gmData.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.LittleBreak)
		{
			// Unlike ProcNewGame, no Save is called before switching to LITTLEBREAK.
			SetSubStep((int)STEP.LITTLEBREAK);
		}
		m_SyncProc = true;
	}
}
