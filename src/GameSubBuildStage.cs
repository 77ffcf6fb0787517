/*
 * Builds the playable stage in one call: on sub-step 0 it reads the stage-list and map-queue rows
 * for the current MapCode. It turns their string IDs into sky, event, background, ground,
 * enclosure, rule and expert-mode settings on GameStageData. It then sets up GameMapData and
 * writes the outer, NG and fixed cells into the shared map attributes. Next it loads each work
 * object fresh, as a retry or from the save, depending on the saved game state. Finally it
 * prepares the tutorial, picks the BGM and hands control to BUILD_NETWORK, while any other
 * sub-step only returns LOOP.
 */
using UnityEngine;

//=============================================================================
//		ゲームメインのサブステップ制御
//=============================================================================
public class GameSubBuildStage : GameSubBase 
{
	//---------------------------------------------------
	//	メインステップ
	//---------------------------------------------------
	public enum STEP
	{
		/// <summary>
		/// Only INIT is declared; SubStep switches on the integer sub-step, and 0 plays this role.
		/// </summary>
		INIT,
	}

	/// <summary>
	/// Stage-list row for the current MapCode; its string IDs decide the sky, event, field and rule
	/// settings below.
	/// </summary>
	TsvRecStageList 	m_tsvRecStageList;
	/// <summary>
	/// Map-queue row for the same MapCode; only its SSEXP_Flag is read here.
	/// </summary>
	TsvRecMapque	 	m_tsvRecMapque;

	//---------------------------------------------------
	//	コンストラクタ
	//---------------------------------------------------
	public GameSubBuildStage()
	{
	}

	//---------------------------------------------------
	//	サブステップ
	//---------------------------------------------------
	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		// All building happens in this one call, so the next main step is returned straight from
		// it without ever advancing the sub-step.
		case 0:
			{
				DebugCommon.Log("GameSubBuildStage");

				var tsvTbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>(false);
				// Both lookups use the same MapCode, so the two tables need rows under the same
				// key for the reads below.
				m_tsvRecStageList = tsvTbl.Find(GameStageData.Instance.MapCode);

				var tsvTblQ = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>(false);
				m_tsvRecMapque = tsvTblQ.Find(GameStageData.Instance.MapCode);

				//  時間モードか
				switch(m_tsvRecStageList.MapSkyboxID)
				{
				// Only SKY_01 and its alias count as daytime, and every other value, unknown ones
				// included, sets IsSunset. This is decided apart from the sky dome below, so an
				// unknown ID such as SKY_99 gives a sunset flag together with the blue-sky dome.
				case "SKY_01":
				case "青空":
					GameStageData.Instance.IsSunset = false;
					break;
				default:
					GameStageData.Instance.IsSunset = true;
					break;
				}

				//  背景
				switch(m_tsvRecStageList.MapSkyboxID)
				{
				// SKY_04 maps to the night dome but has already set IsSunset above, so outside
				// events PlayBGM picks the evening track for it.
				case "SKY_04":
					GameStageData.Instance.SkyDomeKind = GameDef.SkyDome.DBG_004_NIGHT;
					break;
				case "SKY_03":
				case "ハロウィン":
					GameStageData.Instance.SkyDomeKind = GameDef.SkyDome.DBG_003_HALLOWEEN;
					break;
				case "SKY_02":
				case "夕焼け":
					GameStageData.Instance.SkyDomeKind = GameDef.SkyDome.DBG_002_SUNSET;
					break;
				default:
					GameStageData.Instance.SkyDomeKind = GameDef.SkyDome.DBG_001_BLUESKY;
					break;
				}

				//  イベントフラグ
				switch(m_tsvRecStageList.EventID)
				{
				// Only EV_00001 marks a normal stage; any other ID marks it as an event, which
				// later selects the event BGM.
				case "EV_00001":
					GameStageData.Instance.IsEvent = false;
					break;
				default:
					GameStageData.Instance.IsEvent = true;
					break;
				}

				//  フィールド
				switch(m_tsvRecStageList.MapBGID)
				{
				// Backgrounds 1 to 5 accept both the two-digit and three-digit ID forms, while 6
				// to 19 accept only the three-digit form; an unmatched ID falls back to the park
				// background instead of failing.
				case "MBG_01":	  case "MBG_001": GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_001_PARK;         break;
				case "MBG_02":	  case "MBG_002": GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_002_ROOM;         break;
				case "MBG_03":	  case "MBG_003": GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_003_TOWN;         break;
				case "MBG_04":	  case "MBG_004": GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_004_TPARK;        break;
				case "MBG_05":	  case "MBG_005": GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_005_FPARK;        break;
				case "MBG_006":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_006_HALLOWEEN;    break;
				case "MBG_007":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_007_HANAMI;       break;
				case "MBG_008":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_008_SUMMER_FES;   break;
				case "MBG_009":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_009_HIMAWARI;     break;
				case "MBG_010":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_010_AUTUMN_FES;   break;
				case "MBG_011":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_011_SNOW_FES;     break;
				case "MBG_012":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_012_HANAMI_N;     break;
				case "MBG_013":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_013_SUMMER_FES_N; break;
				case "MBG_014":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_014_HIMAWARI_N;   break;
				case "MBG_015":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_015_AUTUMN_FES_N; break;
				case "MBG_016":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_016_SNOW_FES_N;   break;
				case "MBG_017":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_017_CHRISTMAS;    break;
				case "MBG_018":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_018_NEWYEAR;      break;
				case "MBG_019":                  GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_019_SETSUBUN;     break;
				default:						 GameStageData.Instance.MapBGKind = GameDef.MapBG.MBG_001_PARK;			break;
				}

				//  床
				switch(m_tsvRecStageList.MapGroundID)
				{
				// Unlike the background, the ground accepts only three-digit IDs, so MGD_01 would
				// fall through to the park default.
				case "MGD_001": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_001_PARK;         break;
				case "MGD_002": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_002_ROOM;         break;
				case "MGD_003": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_003_TOWN;         break;
				case "MGD_004": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_004_TPARK;        break;
				case "MGD_005": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_005_FPARK;        break;
				case "MGD_006": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_006_HALLOWEEN;    break;
				case "MGD_007": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_007_HANAMI;       break;
				case "MGD_008": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_008_SUMMER_FES;   break;
				case "MGD_009": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_009_HIMAWARI;     break;
				case "MGD_010": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_010_AUTUMN_FES;   break;
				case "MGD_011": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_011_SNOW_FES;     break;
				case "MGD_012": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_012_HANAMI_N;     break;
				case "MGD_013": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_013_SUMMER_FES_N; break;
				case "MGD_014": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_014_HIMAWARI_N;   break;
				case "MGD_015": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_015_AUTUMN_FES_N; break;
				case "MGD_016": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_016_SNOW_FES_N;   break;
				case "MGD_017": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_017_CHRISTMAS;    break;
				case "MGD_018": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_018_NEWYEAR;      break;
				case "MGD_019": GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_019_SETSUBUN;     break;
				default:		GameStageData.Instance.MapGDKind = GameDef.MapGD.MGD_001_PARK;			break;
				}

				//  囲い
				switch(m_tsvRecStageList.MapEncloseID)
				{
				// The enclosure uses MBD_ IDs and the MapBD enum, with the same three-digit-only
				// matching and park fallback as the ground.
				case "MBD_001": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_001_PARK;         break;
				case "MBD_002": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_002_ROOM;         break;
				case "MBD_003": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_003_TOWN;         break;
				case "MBD_004": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_004_TPARK;        break;
				case "MBD_005": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_005_FPARK;        break;
				case "MBD_006": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_006_HALLOWEEN;    break;
				case "MBD_007": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_007_HANAMI;       break;
				case "MBD_008": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_008_SUMMER_FES;   break;
				case "MBD_009": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_009_HIMAWARI;     break;
				case "MBD_010": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_010_AUTUMN_FES;   break;
				case "MBD_011": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_011_SNOW_FES;     break;
				case "MBD_012": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_012_HANAMI_N;     break;
				case "MBD_013": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_013_SUMMER_FES_N; break;
				case "MBD_014": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_014_HIMAWARI_N;   break;
				case "MBD_015": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_015_AUTUMN_FES_N; break;
				case "MBD_016": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_016_SNOW_FES_N;   break;
				case "MBD_017": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_017_CHRISTMAS;    break;
				case "MBD_018": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_018_NEWYEAR;      break;
				case "MBD_019": GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_019_SETSUBUN;     break;
				default:		GameStageData.Instance.MapEncKind = GameDef.MapBD.MBD_001_PARK;			break;
				}

				// SSEXP解禁
				if (PackageInfo.IsModern("1.1.0"))
				{
					// Only a flag of exactly 1 enables expert mode. When IsModern returns false
					// this whole block is skipped, and IsSSEXP keeps whatever value it already
					// held.
					if (m_tsvRecMapque.SSEXP_Flag == 1)
					{
						GameStageData.Instance.IsSSEXP = true;
					}
					else
					{
						GameStageData.Instance.IsSSEXP = false;
					}
				}

				// The number derived from RuleID is cast straight to GameRuleType; a C# enum cast
				// does not check the value, so a number with no matching member is kept as is.
				GameStageData.Instance.GameRule = (GameDef.GameRuleType)StringConvert.GetSym2Int(m_tsvRecStageList.RuleID, "RL_", 0);

				//  マップデータ
				GameMapData.Instance.SetupByDirect(GameStageData.Instance.MapCode);
				
				//  セルの長さ
				GameStageData.Instance.MapCellWidth  = GameMapData.Instance.CellNumW;
				// The cell counts are read after SetupByDirect has set up the map for this
				// MapCode, so they describe that map.
				GameStageData.Instance.MapCellHeight = GameMapData.Instance.CellNumH;
				
				// Each Build call takes gmData.m_GameMapAtr by reference, so the outer, NG and
				// fixed cells land in the caller's shared map attributes, in this order.
				GameMapData.Instance.BuildOuter(ref gmData.m_GameMapAtr);
				GameMapData.Instance.BuildNG(ref gmData.m_GameMapAtr);
				GameMapData.Instance.BuildFixed(ref gmData.m_GameMapAtr);
				
				//  エリア、ステージの結果
				if(GameStageData.Instance.StageID == 1 )
				{
					// Stage 1 starts the stage and area results from scratch; any other stage
					// continues them from the save.
					gmData.m_GameWorkStageResult.ImportNewGame();
					gmData.m_GameWorkAreaResult.ImportNewGame();
				}
				else
				{
					gmData.m_GameWorkStageResult.ImportSaveGame();
					gmData.m_GameWorkAreaResult.ImportSaveGame();
				}
				
				
				//  初期化
				switch(SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState )
				{
				// NoGame and GameStart both begin a fresh stage: NewGame is flagged, random
				// characters and gimmicks are placed, and every work object imports new-game data.
				case GameSaveData.GameStateE.NoGame:
				case GameSaveData.GameStateE.GameStart:
					
					//  初期化フラグ
					gmData.NewGame = true;
					
					//  ランダム
					GameMapData.Instance.AddRandomChara();
					GameMapData.Instance.AddRandomGimmick();
					
					//  ステータス
					gmData.m_GameWorkGameStatus.ImportNewGame();
					gmData.m_GameWorkChara.ImportNewGame();
					gmData.m_GameWorkMapItem.ImportNewGame();
					gmData.m_GameWorkGimmick.ImportNewGame();
					gmData.m_GameWorkItem.ImportNewGame();
					gmData.m_GameWorkMission.ImportNewGame();
					gmData.m_GameWorkDog.ImportNewGame();
					gmData.m_GameWorkAvatar.ImportNewGame();
					break;
					
					
				// A retry places random characters and gimmicks again and resets most work
				// objects. Characters and map items take their retry import instead, and NewGame
				// is not set here.
				case GameSaveData.GameStateE.GameRetry:
					
					//  ランダム
					GameMapData.Instance.AddRandomChara();
					GameMapData.Instance.AddRandomGimmick();
					
					//  ステータス
					gmData.m_GameWorkGameStatus.ImportNewGame();
					gmData.m_GameWorkChara.ImportRetryGame();
					gmData.m_GameWorkMapItem.ImportRetryGame();
					gmData.m_GameWorkGimmick.ImportNewGame();
					gmData.m_GameWorkItem.ImportNewGame();
					gmData.m_GameWorkMission.ImportNewGame();
					gmData.m_GameWorkDog.ImportNewGame();
					gmData.m_GameWorkAvatar.ImportNewGame();
					break;
					
					
					
					//  セーブデータ
				default:
					
					//  ステータス
					gmData.m_GameWorkGameStatus.ImportSaveGame();
					// Any other state resumes from the save: every work object imports saved data,
					// and no random placement is done.
					gmData.m_GameWorkChara.ImportSaveGame();
					gmData.m_GameWorkMapItem.ImportSaveGame();
					gmData.m_GameWorkGimmick.ImportSaveGame();
					gmData.m_GameWorkItem.ImportSaveGame();
					gmData.m_GameWorkMission.ImportSaveGame();
					gmData.m_GameWorkDog.ImportSaveGame();
					gmData.m_GameWorkAvatar.ImportSaveGame();
					break;
				}

				//  チュートリアルのメッセージをセット				
				gmData.m_GameWorkTutorial.SetupMessage();
				gmData.m_GameWorkTutorial.SetupWindow();
				
				
				// マップから設定
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetInMapRect();			
				

				//  小袋生成済みフラグに
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ImportStageHash();


				//  BGM・再生
				PlayBGM();

			}
			// Reached only after sub-step 0 has done all the work, which moves the main flow on to
			// the network build.
			return GameMain.STEP.BUILD_NETWORK;
		}
		return GameMain.STEP.LOOP;
	}

	/// <summary>
	/// Chooses the stage BGM from the flags set in SubStep, and the event flag wins. An event stage
	/// gets BGM_EventArea whatever its sky, a non-event sunset stage gets BGM_Game2, and any other
	/// stage gets BGM_Game1. For example, SKY_02 with EV_00001 gives BGM_Game2, while SKY_02 with
	/// any other event ID gives BGM_EventArea.
	/// </summary>
	private void PlayBGM()
	{
		string bgm = "BGM_Game1";

		//  イベントはイベント用テーマ
		if(GameStageData.Instance.IsEvent)
		{
			bgm = "BGM_EventArea";
		}

		//  夕方
		if(!GameStageData.Instance.IsEvent && GameStageData.Instance.IsSunset)
		{
			bgm = "BGM_Game2";
		}
		
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgm, true);	
	}
}
