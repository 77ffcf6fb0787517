/*
 * Tears down the game scene in a fixed order: back up the two tutorial flag sets and wait for that
 * save, fade out over 0.2 seconds, release everything, then request the next scene and stay in
 * WAIT until the scene changes. SubStep returns LOOP in every case, and IsNextGame and
 * GetReturnSceneName choose the target scene.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
///
/// クラス GameSubDestroy
/// 
///シーン前の破棄処理待ち
///
//////////////////////////////////////////////////////////////////////////////////

public class GameSubDestroy : GameSubBase
{
	/// <summary>
	/// The order here differs from the run order: FADEOUT and RELEASE run before NEXTSCENE.
	/// </summary>
	public enum STEP
	{
		APPBACKUP,
		APPBACKUP_SYNC,
		NEXTSCENE,
		FADEOUT,
		RELEASE,
		WAIT,
	}
	
	public override GameMain.STEP SubStep( ref GameMainData gmData)
	{
		switch( GetSubStep())
		{
		case (int)STEP.APPBACKUP :
			SingletonMonoBehaviour<AppBackupSave>.Instance.SetFlags( 0, AppSave.Doc.GetTutorialFlags(0) );
			SingletonMonoBehaviour<AppBackupSave>.Instance.SetFlags( 1, AppSave.Doc.GetTutorialFlags(1) );
			SingletonMonoBehaviour<AppBackupSave>.Instance.RequestSave();
			
			SetSubStep((int)STEP.APPBACKUP_SYNC);
			break;
		case (int)STEP.APPBACKUP_SYNC :
			if( SingletonMonoBehaviour<AppBackupSave>.Instance.IsDoneSave == false)
			{
				break;
			}
			SingletonMonoBehaviour<FadeManager>.Instance.Fadeout( 0.2f);
			
			//フェードアウトが完了するまでウェイトを掛けておく
			SetSubStep((int)STEP.FADEOUT);
			break;
			
		case (int)STEP.FADEOUT:
			// ReleaseAll runs only after the fade has finished.
			if( SingletonMonoBehaviour<FadeManager>.Instance.IsFading() == true)
			{
				break;
			}
			SetSubStep((int)STEP.RELEASE);
			break;
			
		case (int)STEP.RELEASE :
			DebugCommon.Log( "GameSubDestroy:RELEASE");
			
			ReleaseAll();
			
			SetSubStep((int)STEP.NEXTSCENE);
			break;
			
		case (int)STEP.NEXTSCENE :
			DebugCommon.Log( "GameSubDestroy");
			if( IsNextGame())
			{
				DebugCommon.Log( "NextSceneFadeOut GameMain");
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain", 0.3f);
			}
			else
			{
				DebugCommon.Log( "NextSceneFadeOut (not GameMain)");
				SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut(GetReturnSceneName(), 0.3f);
			}
			
			SetSubStep((int)STEP.WAIT);
			break;
			
		// This step only logs on every call until the scene load replaces this object.
		case (int)STEP.WAIT :
			DebugCommon.Log( "Step.Destroy wait for scene change...");
			break;
		}
		return GameMain.STEP.LOOP;
	}

	/// <summary>
	/// Returns true for either retry state, or for a clear that is neither a LittleBreak choice nor
	/// the last stage. For example, clearing the last stage returns false, so the game leaves
	/// GameMain.
	/// </summary>
	private bool IsNextGame()
	{
		if( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameTutoRetry)
		{
			return true;
		}
		if( SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry)
		{
			return true;
		}
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear)
		{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.LittleBreak)
			{
				return false;
			}
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsLastStage() == false)
			{
				// ステージクリア.
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The debug flag is checked before LittleBreak; a retire outside debug with no LittleBreak
	/// choice returns GameHome.
	/// </summary>
	private string GetReturnSceneName()
	{
		if( SingletonMonoBehaviour<GameSave>.Instance.GetData.DebugFlag == 1)
		{
			return "DebugMenuGame";
		}
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWay == GameWorkUI.SelectWayType.LittleBreak)
		{
			return "GameTitle";
		}
		return "GameHome";
	}
}
