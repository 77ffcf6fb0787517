/*
 * Runs after a chain so that collection items can fall into place. INIT starts an appear animation
 * only when items fell or a forced collection is pending. WAIT then polls the map item manager and
 * the action list until both are idle, after which the force flag is cleared, a save is started
 * and an optional tutorial runs before control moves to TAP_ROUTE.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
///
/// クラス GameSubCollectionFall
/// 
///連鎖の後、アイテム落下による出現を処理する状態
///
//////////////////////////////////////////////////////////////////////////////////

public class GameSubCollectionFall : GameSubBase 
{
	public enum STEP
	{
		INIT,
		WAIT,
		TUTORIAL_SYNC,
		SAVE_SYNC,
		NEXT,
	}
	
	private ActionListCollectionApr m_ALCollectionApr = null;

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch ( GetSubStep()) {
		case (int)STEP.INIT:
		
			// FallCollection(false) is always called; IsForceCollection is read only when it
			// reports no change. When neither is true, no animation, save or tutorial runs.
			if( !gmData.m_GameWorkMapItem.FallCollection(false) && !gmData.m_GameWorkMapItem.IsForceCollection())
			{
				// 変化無し
				SetSubStep((int)STEP.NEXT);
			}
			else
			{
				// 変化あり
				m_ALCollectionApr = new ActionListCollectionApr();
				m_ALCollectionApr.StartAction();
				
				SetSubStep((int)STEP.WAIT);
			}
			break;
			
		case (int)STEP.WAIT:
			if( gmData.GetMapItemManager().IsAct()  == true)
			{
				break;
			}
			if( m_ALCollectionApr.IsAction() == true)
			{
				break;
			}
			// The action list is dropped once both it and the map item manager are idle.
			m_ALCollectionApr = null;
			
			DebugCommon.Log( "Collection fall end.");
	
			gmData.m_GameWorkMapItem.ClearForceCollection();
			
			//落下により出現したアイテムに対してセーブ発動
			Save();
			
			if( ExecTutorial( GameDef.TutorialTrigger.AfterCollection))
			{
				SetSubStep((int)STEP.TUTORIAL_SYNC);
			}
			else
			{
				SetSubStep((int)STEP.SAVE_SYNC);
			}
			break;

		case (int)STEP.TUTORIAL_SYNC:
			if( IsTutorialDone() == false)
			{
				break;
			}
			SetSubStep((int)STEP.SAVE_SYNC);
			break;
			
		case (int)STEP.SAVE_SYNC:
			// Waits for the save started in WAIT; the tutorial, if any, has already finished by
			// this point.
			if( IsSaveDone())
			{
				SetSubStep((int)STEP.NEXT);
			}
			break;

		case (int)STEP.NEXT:
			GameMainFunction.SetTapCamera();
			return GameMain.STEP.TAP_ROUTE;
		}
		
		return GameMain.STEP.LOOP;
	}
}
