/*
 * Runs the character-move phase as a sub-step machine: it starts the move and aims the camera,
 * then waits each call until the characters stop acting. It then resets taps, locks and gauges,
 * may wait for a tutorial, and checks the player's cell for a clearing gimmick and ticks down
 * C_019 counters. It returns GAME_END, RETRY_GAME or DOG_MOVE, and in sub-step 4 it waits while a
 * counter-triggered fall plays out. The expert flag from GetFenbeNoFlag changes the camera work
 * and the gauge resets.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
//		ゲームメインのサブステップ制御
//=============================================================================
public class GameSubCharaMove : GameSubBase 
{
	//---------------------------------------------------
	//	メインステップ
	//---------------------------------------------------
	public enum STEP
	{
		INIT,
		WAIT,
		TUTORIAL_SYNC,
		ISCLEAR,

		CHARA_WAIT,
	}

	/// <summary>
	/// Counts the calls spent in sub-step 4; it is reset to 0 just before that sub-step is entered.
	/// </summary>
	int		_ActCounter;
	
	//---------------------------------------------------
	//	コンストラクタ
	//---------------------------------------------------
	public GameSubCharaMove()
	{

	}

	//---------------------------------------------------
	//	サブステップ
	//---------------------------------------------------
	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case 0:
				//NPCの予約はクリアを忘れがち。クリアコードはstep0, step3の2箇所
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.ClearNpcRoute();
				
				gmData.GetCharaManager().StartCharaMove();
				
				//青春エキスパート
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ZeroFenbeNoTime();			//制限時間クリア
					
					// In expert mode the time limit is zeroed, the expert camera is selected, and
					// the focus is set 3 units past the player along z.
					SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera(GameCameraManager.Type.EXPCamera,false);
					
					Vector3 player_pos = gmData.GetCharaManager().FindPlayer().GetPos();
					player_pos.z += 3;
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(player_pos);
				}
				else
				{
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(gmData.GetCharaManager().FindPlayer().GetPos());
				}
				SetSubStep( 1 );

				break;

				
		case 1:

				//青春エキスパート
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
				{
					Vector3 player_pos = gmData.GetCharaManager().FindPlayer().GetPos();
					player_pos.y += 3;
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(player_pos);

					//カメラも半回転
					float ang = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetDirDegree() + 190;
					if(ang > 360)
					{
						ang -= 360;
					}
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(ang);
				}
				else
				{
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(gmData.GetCharaManager().FindPlayer().GetPos());
				}
			
				//  待機
				if( gmData.GetCharaManager().IsAct() )
				{
					// While any character is still acting, stay in this sub-step; the focus above
					// keeps following the player on each call.
					break;	
				}

				//  ロックリストのクリア
				gmData.GetCharaManager().UnlockAll();

				gmData.GetCharaManager().ChangeTokkyuTelop(gmData.m_GameWorkGameStatus.Grade);
				
				//  タップマネージャを稼働していない状態に
				gmData.GetTapManager().Clear();
				
				//  タップすれば見れる板の初期化
				gmData.m_GameWorkTap.ClearAtrIDList();
				
				// 青春エキスパート
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
				{
					// In expert mode the gauge and the time are reset after each completed move.
					gmData.m_GameWorkGameStatus.ResetSeishunGauge();					
					gmData.m_GameWorkGameStatus.ResetFenbeNoTime();
				}

				//プラスを+１されてたら、それを同期する
				gmData.m_GameWorkGameStatus.SynchroPlusGauge();

				// チュートリアル判定
				if (ExecTutorial(GameDef.TutorialTrigger.AfterCharaMove))
				{
					//  チュートリアル待機
					SetSubStep( 2 );
				}
				else
				{
					//  クリア判定
					SetSubStep( 3 );
					break;
				}
				break;
				
				
				
		case 2:
				//  チュートリアル待機
				if( !IsTutorialDone() )
				{
					break;
				}
				// Once the tutorial is done, tutorial mode on stage 3 with no retries yet forces a
				// game retry instead of going on.
				if( AppData.Doc.IsTutorial() && 
				    GameStageData.Instance.StageID == 3 &&
				    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() == 0 )
				{
					return GameMain.STEP.RETRY_GAME;
				}
				else
				{
					SetSubStep( 3 );
				}

				break;
				
				
		case 3:
				CharaParts player = gmData.GetCharaManager().FindPlayer();
				int atrID = player.GetAtrID();
				int index;
				GameDef.MapObjDir dir;
				GameDef.MapObjGimmick kind = gmData.m_GameMapAtr.GetGimmick( atrID, out index, out dir);
				// Reaching a G_016 cell ends the stage as cleared. If expert mode is on, it is
				// ended first and an achievement event is sent, using the event-only kind on event
				// stages.
				if( kind == GameDef.MapObjGimmick.G_016 )
				{
					if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
					{
						SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetFenbeNoFlag();
						SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().EndFenbeNo();

						// 青春エキスパートアチーブメント
						TapjoyManager.EventKind type = TapjoyManager.EventKind.GAME_FENBENO_MODE;
						if (GameStageData.Instance.IsEvent)
						{
							// イベント限定
							type = TapjoyManager.EventKind.EVENT_FENBENO_MODE;
						}
						// 青春エキスパートアチーブメント
						SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( type, 
						                                                             GameStageData.Instance.AreaID, 
						                                                             GameStageData.Instance.StageID,
						                                                             GameStageData.Instance.StageLevel);
					}

					//  エンドレスターゲット
					gmData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.GameClear );
					return GameMain.STEP.GAME_END;
				}

				if( GameStageData.Instance.AreaID == 1 &&
					GameStageData.Instance.StageID == 1 &&
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep( GameDef.TutorialStep.Step_6 )) 
				{
					// In area 1, stage 1, at tutorial step 6, the cursor is placed on cell (0, 5)
					// at height 3.
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, GameMapAtr.CellXYToAtrID(0, 5));
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(3f);
				}

				// 青春エキスパート
				if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
				{

					// カミナリオヤジ減算
					List<CharaParts> thunderList = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindCharaAll(GameDef.MapObjChara.C_019);
					// Only C_019 characters that are placed (m_LineOrder above 0) and not taken
					// over are counted down, and none are counted in expert mode.
					for (int i=0; i<thunderList.Count; ++i)
					{
						// マップに登場していない or イベントでおやじが護衛対象の時　はデクリメントしない
						if(thunderList[i].GWChara.m_LineOrder > 0 && !thunderList[i].GWChara.m_TakeOver)
						{
							thunderList[i].GWChara.m_param--;
							SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeThunderTelop( thunderList[i] , thunderList[i].GWChara.m_param );
							
							// The first counter to reach 0 starts its fall and switches to
							// sub-step 4, and the break leaves only the for loop. Later characters
							// in the list keep their value this turn: with counters [1, 2], the
							// first becomes 0 and the second stays 2.
							if (thunderList[i].GWChara.m_param == 0)
							{
								// キャラごとに3フレームずつ、順番に倒れるパラメーターを設定してるので、全部倒れるまでにかなり時間がかかる。
								thunderList[i].GetComponent<CharaControl>().ActThunderFall();

								_ActCounter = 0;
								SetSubStep( 4 );
								break;
							}
						}
					}
				}

				// The break above exits only the loop, so the sub-step is checked to tell a
				// started fall from the normal path; this relies on GetSubStep returning the value
				// just set.
				if( GetSubStep() == 4 )
				{
					break;
				}
				else
				{
					//　待たずに次へ
					return GameMain.STEP.DOG_MOVE;
				}

		// The fall gets a head start of 30 calls: IsAct is first checked on the 31st call, and the
		// move to DOG_MOVE then waits until no character is acting.
		case 4:
				//　ちょっとくらい早く進めたほうが、プレイヤーが混乱しないかなと
				if(++_ActCounter > 30)
				{
				//  待機
					if( SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().IsAct() )
					{
						break;
					}
				
					return GameMain.STEP.DOG_MOVE;
				}
			break;
		}
		return GameMain.STEP.LOOP;
	}

}
