/*
 * Handles the dog's turn before GATE_OPEN. INIT chooses one of two coroutines from the dog's
 * position and its wait-turn counter, and WAIT polls m_SyncDog until that coroutine finishes. NEXT
 * decrements the counter on every path, including when no dog exists or nothing runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////
///
/// クラス GameSubDogMove
///
///ワンコの移動を担当する状態
///
//////////////////////////////////////////////////////////////////////////////////

public class GameSubDogMove : GameSubBase
{
	public enum STEP
	{
		INIT,
		WAIT,
		NEXT,
	}

	/// <summary>
	/// Each coroutine sets this to false before its first yield, and StartCoroutine runs that far
	/// at once, so WAIT never sees a leftover true from an earlier turn.
	/// </summary>
	private bool m_SyncDog = false;
	
	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch( GetSubStep()) {
		case (int)STEP.INIT:
			// In the house the dog acts only when the counter reads exactly 1, and outside it only
			// when it reads 0; any other value goes straight to NEXT.
			if( gmData.GetCharaManager().FindDog() == null)
			{
				// ワンコがいない
				SetSubStep((int)STEP.NEXT);
			}
			else if( gmData.GetCharaManager().IsDogHouse())
			{
				// ワンコ小屋にいるとき
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnGet() == 1)
				{
					StartCoroutine(ProcDogHouse(gmData));
		
					SetSubStep((int)STEP.WAIT);
				}
				else
				{
					// 何もしない
					SetSubStep((int)STEP.NEXT);
				}
			}
			else
			{
				// 小屋にはいないとき
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnGet() == 0)
				{
					StartCoroutine(ProcDogMove(gmData));

					SetSubStep((int)STEP.WAIT);
				}
				else
				{
					// 何もしない
					SetSubStep((int)STEP.NEXT);
				}
			}
			break;
			
		case (int)STEP.WAIT :
			if( m_SyncDog == false)
			{
				break;
			}
			gmData.GetCharaManager().ChangeTokkyuTelop( gmData.m_GameWorkGameStatus.Grade);
			
			SetSubStep((int)STEP.NEXT);
			break;
			
		case (int)STEP.NEXT :
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnDec();
			return GameMain.STEP.GATE_OPEN;
		}
		return GameMain.STEP.LOOP;
	}
	
	private IEnumerator ProcDogHouse( GameMainData gmData)
	{
		m_SyncDog = false;

		// 移動しない
		SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera( GameCameraManager.Type.MoveCamera, false);
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( gmData.GetCharaManager().FindDog().GetTransform());

		// Sends event 1 to each G_020 gimmick; the callback returns true for every gimmick.
		gmData.m_GameWorkGimmick.ForEach( (GameWorkGimmick.GWGimmick gw) => {
			if( gw.m_Enum == GameDef.MapObjGimmick.G_020)
			{
				gw.m_MapGimmick.NotifyEvent( 1);
			}
			return true;
		} );

		// The two one-second waits around StartDogAwake keep the camera on the dog for about two
		// seconds.
		yield return new WaitForSeconds( 1.0f);

		gmData.GetCharaManager().StartDogAwake();

		yield return new WaitForSeconds( 1.0f);
		
		m_SyncDog = true;
	}

	private IEnumerator ProcDogMove( GameMainData gmData)
	{
		m_SyncDog = false;

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.ClearNpcRoute();
		
		gmData.GetCharaManager().StartDogMove();
		
		SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera( GameCameraManager.Type.MoveCamera, false);
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( gmData.GetCharaManager().FindDog().GetTransform());

		// One frame passes before IsAct is first polled.
		yield return 0;
		while( gmData.GetCharaManager().IsAct())
		{
			yield return 0;
		}
		
		m_SyncDog = true;
	}
}
