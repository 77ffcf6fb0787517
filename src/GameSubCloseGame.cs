/*
 * Closes a finished play session as a sub-step state machine that moves forward on each call of
 * SubStep. It returns LOOP until the last step hands back the next main step. INIT records the end
 * state and writes local results, and WAIT lets the pending save finish. Two coroutines then post
 * the game result and refresh user data, while the matching _SYNC steps poll the success flags
 * those coroutines set. A final save follows, and NEXT records daily-challenge progress and
 * chooses ACT_CLEAR or LOBIREC_SEND; with DebugFlag at 1 the game-result request is skipped.
 */
using UnityEngine;
using System.Collections;

/////////////////////////////////////////////////////////////////////////////////
///
/// クラス GameSubCloseGame
/// 
///ゲームが終了したときのリザルト通知、ユーザーデータ更新、セーブを行う
///
//////////////////////////////////////////////////////////////////////////////////

public class GameSubCloseGame : GameSubBase
{
	/// <summary>
	/// Stored as ints through SetSubStep and GetSubStep; each _SYNC step only polls for the work
	/// started by the step before it.
	/// </summary>
	public enum STEP
	{
		INIT,
		WAIT,
		NW_GAMERESULT,
		NW_GAMERESULT_SYNC,
		NW_USERDATA,
		NW_USERDATA_SYNC,
		GAMESAVE,
		GAMESAVE_SYNC,
		NEXT,
	}

	/// <summary>
	/// Set to false when ProcNWGameResult starts and to true only after the server reply has been
	/// imported. NW_GAMERESULT_SYNC waits on it, so after an abort it stays false and the state
	/// does not move on.
	/// </summary>
	private bool m_IsSuccessGameResult = false;
	/// <summary>
	/// Same contract as above, for ProcNWUserData and NW_USERDATA_SYNC.
	/// </summary>
	private bool m_IsSuccessUserData = false;

	/// <summary>
	/// Counts calls of SubStep spent in WAIT; INIT resets it for each session.
	/// </summary>
	private int m_WaitCounter = 0;

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch( GetSubStep())
		{
		case (int)STEP.INIT:
			DebugCommon.Log( "GameSubCloseGame");

			//一時停止していたら終了処理を呼んでおく
			PauseRec( gmData);

			SaveGameClear();
			
			// コインボーナス演出をフェードアウトさせる
			gmData.GetTelopManager().Destroy(TelopManager.TYPE.TUTO_BONUS);

			// PlayerPrefs.Save writes any changed Unity preferences to disk now, before the longer
			// network and save steps start.
			PlayerPrefs.Save();
			
			gmData.m_GameWorkGameStatus.IsGameEnd = true;
			// Only a clear computes the score, and it happens before the stage result is written
			// and before ProcNWGameResult reads GetScoreStage.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear)
			{
				// ゲームのスコアを算出
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.CalcScore();
			}

			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ImportLocal();	// メニューで参照するのでローカルに出力しておく.
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ExportSaveGame();

			m_WaitCounter = 0;
			SetSubStep((int)STEP.WAIT);
			break;

		case (int)STEP.WAIT :
			m_WaitCounter ++;
			
			// The counter reaches 10 on the tenth call into WAIT, so IsSaveDone is first checked
			// on that call and on every later one.
			if( m_WaitCounter < 10)
			{
				break;
			}
			if( IsSaveDone())
			{
				// The debug path writes results locally and skips the game-result request, but
				// user data is still refreshed.
				if( SingletonMonoBehaviour<GameSave>.Instance.GetData.DebugFlag == 1)
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAreaResult.ImportLocal();	// メニューで参照するのでローカルに出力.
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ExportSaveGame();
					SetSubStep((int)STEP.NW_USERDATA);
				}
				else
				{
					SetSubStep((int)STEP.NW_GAMERESULT);
				}
			}
			break;

		case (int)STEP.NW_GAMERESULT:
			// StartCoroutine runs the coroutine at once up to its first yield, so
			// m_IsSuccessGameResult is reset to false before NW_GAMERESULT_SYNC first reads it.
			StartCoroutine( ProcNWGameResult());
			
			SetSubStep((int)STEP.NW_GAMERESULT_SYNC);
			break;

		case (int)STEP.NW_GAMERESULT_SYNC:
			if( m_IsSuccessGameResult == false)
			{
				break;
			}
			SetSubStep((int)STEP.NW_USERDATA);
			break;

		case (int)STEP.NW_USERDATA:
			// As with the game result, the flag is reset to false inside the coroutine before its
			// first yield.
			StartCoroutine( ProcNWUserData());
			
			SetSubStep((int)STEP.NW_USERDATA_SYNC);
			break;

		case (int)STEP.NW_USERDATA_SYNC:
			if( m_IsSuccessUserData == false)
			{
				break;
			}
			SetSubStep((int)STEP.GAMESAVE);
			break;

		case (int)STEP.GAMESAVE:
			// Runs only after both network steps have finished, so this save comes after the
			// result imported in ProcNWGameResult.
			SaveGameEnd();
			
			SetSubStep((int)STEP.GAMESAVE_SYNC);
			break;

		case (int)STEP.GAMESAVE_SYNC:
			if( IsSaveDone() == false)
			{
				break;
			}
			SetSubStep((int)STEP.NEXT);
			break;

		case ((int)STEP.NEXT) :
			// クリア記録を付けてサーバにデイリーチャレンジデータを送る
			
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear)
			{
				// Clearing the last stage counts as an area clear, and any earlier stage counts as
				// a stage clear.
				if( !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsLastStage())
				{
					// ステージクリア.
					DailyChallengeSaveStageClear();
				}
				else
				{
					// エリアクリア.
					DailyChallengeSaveAreaClear();
				}
			}
			
			// 次のステップを返す
			if( GameStageData.Instance.AreaID == 1)	// チュートリアルだったらいったんロビー受取へ.
			{
				// Area 1 goes to LOBIREC_SEND even after a clear, so ACT_CLEAR is never returned
				// there.
				return GameMain.STEP.LOBIREC_SEND;
			}
			
			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear)
			{
				// ステージクリアの場合はアクトを挟む
				return GameMain.STEP.ACT_CLEAR;
			}
			else
			{
				//リタイアの場合はLOBIREC_SENDへ
				return GameMain.STEP.LOBIREC_SEND;
			}
		}
		
		// Every step that has not returned above keeps the main state machine on this sub-state.
		return GameMain.STEP.LOOP;
	}
	
	/// <summary>
	/// Collects the session's results, sends them until the request succeeds or the user aborts,
	/// imports the reply, and then reports a clear or retire event to Tapjoy.
	/// </summary>
	private IEnumerator ProcNWGameResult()
	{
		uint[] _ItemHashID = null;
		// Nine slots, filled from GetAddBonusTama(0) through GetAddBonusTama(8) below.
		int[]  _ArgBonusTama = new int[9];
		uint _HashID = 0;
		
		//-- @@ ローカル変数の宣言 @@ --//
		int _AreaID = GameStageData.Instance.AreaID;
		int _StageID = GameStageData.Instance.StageID;
		int _Score = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetScoreStage();
		int _NakamaNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNumTotal();
		int _StepNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetStep();
		// Mission and clear are sent as 0 or 1.
		int _Mission = 0;
		if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.IsMissionClear())
			_Mission = 1;
		int _ClearFlag = 0;
		if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear)
			_ClearFlag = 1;
		
		//-- @@ ローカル変数の格納 @@ --/

		_ItemHashID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetMapItemHashArrayGained();
		int _ArgBonusScore = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusScore();
		int _ArgBonusGold = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusGold();
		for(int i=0;i<9;i++)
		{
			_ArgBonusTama[i] = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetAddBonusTama(i);		
		}


		// HashID packs six random bits at bits 26–31, 13 bits of area at 13–25, four bits of stage
		// at 9–12 and nine random bits at 0–8. For example, area 3, stage 2 and both randoms at 0
		// give (3<<13)|(2<<9) = 25600.
		int  u6bit = UnityEngine.Random.Range(0, 64);				// Unsigned6bitRandomValueの作成
		int  d9bit = UnityEngine.Random.Range(0, 512);				// Digit9bitRandomValueの作成
		int  _a0   = _AreaID & 0x1fff;								// AreaIDをMask
		// Only the low four bits of the stage survive, so stage 17 is packed as 1.
		int  _a1   = _StageID & 0x0f;								// StageIDをMask
		_HashID    = (uint)( (u6bit << 26) | (_a0 << 13) | (_a1 << 9) | d9bit);		// 引数の整形 → HashID
		
		DebugCommon.LogWarning( "NW GameResult 開始\n"
		                       +"AreaID   :"+_AreaID+"\nStageID  :"+_StageID+"\nMission  :"+_Mission+"\nScore    :"+_Score
		                       +"\nClearFlag:"+_ClearFlag+"\nNakamaNum:"+_NakamaNum+"\nStepNum  :"+_StepNum
		                       +"\nAddBonusScore:"+_ArgBonusScore
		                       +"\nAddBonusGold :"+_ArgBonusGold
		                       +"\nAddBonusTama0:"+_ArgBonusTama[0]
		                       +"\nAddBonusTama1:"+_ArgBonusTama[1]
		                       +"\nAddBonusTama2:"+_ArgBonusTama[2]
		                       +"\nAddBonusTama3:"+_ArgBonusTama[3]
		                       +"\nAddBonusTama4:"+_ArgBonusTama[4]
		                       +"\nAddBonusTama5:"+_ArgBonusTama[5]
		                       +"\nAddBonusTama6:"+_ArgBonusTama[6]
		                       +"\nAddBonusTama7:"+_ArgBonusTama[7]
		                       +"\nAddBonusTama8:"+_ArgBonusTama[8]
		                       +"\nHashID:"+_HashID+"\n");
		
		m_IsSuccessGameResult = false;
		while( true)
		{
			//ローカル変数を使用 NWクラスをAPIに応じたものに変更.
			NWGameResult nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass< NWGameResult>();
			// A new popup helper is made for each attempt.
			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			
			//-- @@ APIのコールを変更 @@ --//
			nw.Connect( _Mission, _Score, _AreaID, _StageID, _ClearFlag, _NakamaNum, _StepNum, _ItemHashID, _ArgBonusScore, _ArgBonusGold, _ArgBonusTama, _HashID);
		
			while( !nw.isDone())
			{
				yield return 0;
			}
			// A true result means an error popup was shown; the coroutine waits until it closes
			// and then reads the user's choice.
			if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE))
			{
				while( nwpop.IsSysPopShow())
				{
					yield return 0;
				}
				if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT)
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass< NWGameResult>();
					
					// During maintenance the coroutine loops forever without setting the flag, so
					// the sub-state never moves on.
					if( IsMaintenance( nw.GetErrorStatus()))
					{
						while( true)
						{
							// 画面ロックがかかったままのはず...
							yield return 0;
						}
					}
					else
					{
						SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
					}
					
					yield return 0;
					
					// ここまできたら処理を抜けて終了しておく。
					yield break;
				}
				else
				{
					// Retry: this attempt's network object is released, and after one frame the
					// loop requests the class again and reconnects with the same arguments.
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass< NWGameResult>();
					yield return 0;
					continue;
				}
			}
			// The area result is imported from the reply, and then the stage result is exported to
			// the save game.
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAreaResult.ImportNW( nw);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ExportSaveGame();
			
			// 通信クラスの破棄
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass< NWGameResult>();
			break;
		}
		m_IsSuccessGameResult = true;
		DebugCommon.Log( "NW GameResult 完了");
		
		// タップジョイにイベント送信
		int evflag = GameStageData.Instance.IsEvent ? 1 : 0;
		int area = _AreaID;
		int stage = _StageID;
		int turnRemain = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain();
		int nakamaNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum();
		int heartRemain = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetHeartRemain();
		
		// This value is always replaced by one of the four branches below.
		TapjoyManager.EventKind evkind = TapjoyManager.EventKind.COLLECTION_SHARE;
		// Event stages map to EVENT_CLEAR or EVENT_RETIRE, and other stages to GAME_CLEAR or
		// GAME_RETIRE, according to _ClearFlag.
		if( evflag == 0)
		{
			if( _ClearFlag == 1)
				evkind = TapjoyManager.EventKind.GAME_CLEAR;
			else
				evkind = TapjoyManager.EventKind.GAME_RETIRE;
		}
		else
		{
			if( _ClearFlag == 1)
				evkind = TapjoyManager.EventKind.EVENT_CLEAR;
			else
				evkind = TapjoyManager.EventKind.EVENT_RETIRE;
		}
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGameClear( evkind, area, stage, turnRemain, nakamaNum, heartRemain, 0);
	}
	
	/// <summary>
	/// Requests user data in a loop with the same retry and abort handling as ProcNWGameResult,
	/// using the RETRY popup kind.
	/// </summary>
	private IEnumerator ProcNWUserData()
	{
		DebugCommon.Log( "NW UserData 開始");
		m_IsSuccessUserData = false;
		while( true)
		{
			NWUserDataHome nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass< NWUserDataHome>();

			NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
			// A linked Facebook account sends its user ID and access token, and a null value from
			// either is sent as an empty string; an unlinked account sends two empty strings.
			if( AppData.Doc.IsFbLink())
			{
				// Facebookログイン済み.
				string fb_ac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
				string token = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
			
				if( fb_ac == null)
				{
					fb_ac = string.Empty;
				}
				if( token == null)
				{
					token = string.Empty;
				}
				nw.Connect( fb_ac, token);
			}
			else
			{
				nw.Connect( string.Empty, string.Empty);
			}
		
			while( !nw.isDone())
			{
				yield return 0;
			}
			if( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY))
			{
				while( nwpop.IsSysPopShow())
				{
					yield return 0;
				}
				if( nwpop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT)
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass< NWGameResult>();
					
					if( IsMaintenance( nw.GetErrorStatus()))
					{
						while( true)
						{
							// 画面ロックがかかったままのはず...
							yield return 0;
						}
					}
					else
					{
						SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
					}
					
					yield return 0;
					
					// ここまできたら処理を抜けて終了しておく。
					yield break;
				}
				else
				{
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass< NWUserDataHome>();
					yield return 0;
					continue;
				}
			}
			// Reached only when no error popup was shown, which ends the retry loop.
			break;
		}
		m_IsSuccessUserData = true;
		DebugCommon.Log( "NW UserData 完了");
	}
}
