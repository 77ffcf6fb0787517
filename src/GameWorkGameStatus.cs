/*
 * Tracks the play status of one stage run and the totals carried over from earlier stages of the
 * same area: turns, frame-based timers, hearts, rescued companions, score, gold, collected tama,
 * steps, gauges and bit flags. The values live in the nested serializable GWGameStatus, where
 * "Area" fields hold carried totals and "Stage" fields hold what the current stage has added.
 * ImportNewGame builds that block from the map table and the save data, ImportSaveGame restores it
 * from save data, and ExportSaveGame and ExportSaveGameRetry write it back. Shown totals add
 * avatar and item effects read through the GameMainData singleton. Bonus getters return zero in
 * tutorial mode, and AddScore adds nothing there.
 */
using UnityEngine;
using System;


[Serializable]
public class GameWorkGameStatus
{
	/// <summary>
	/// Holds all per-run counters in one serializable block so that Clear can reset them together.
	/// Area fields are totals carried from earlier stages and Stage fields count only the current
	/// stage.
	/// </summary>
	[Serializable]
	private class GWGameStatus
	{
		/// <summary>
		/// Mapped to and from GameSaveData.GameStateE by ExportSaveGame and ImportSaveGame.
		/// </summary>
		public GameStatus				m_GameStatus;
		public int						m_TurnUsed;						// ターン：使用数
		public int						m_TurnRemain;					// ターン：残り数
		public int						m_TurnRemainPrevStage;			// ターン：前ステージの残り数
		/// <summary>
		/// Counted in frames at 30 per second, so the time getters divide by 30.
		/// </summary>
		public int						m_TimeRemain;					// タイム：残り数
		/// <summary>
		/// Can fall to -1. IsNoHeart treats only a negative value as having no hearts left.
		/// </summary>
		public int						m_HeartRemain;					// 体力：残り数
		public int						m_HeartMax;						// 体力：最大数
		/// <summary>
		/// Bit set: 1 marks the gate as open, 2 marks the game as started, 4 turns on recovery when
		/// hearts reach zero, and 256 to 16384 mark tutorial steps 1 to 7.
		/// </summary>
		public int						m_Flags;						// フラグ類
		public int						m_GateQueNum;					// 改札口：有効数
		public int						m_NakamaNumTotal;				// 仲間：全救出数
		public int						m_NakamaNum;					// 仲間：ステージでの救出数
		public int						m_ScoreArea;					// スコア：エリアまで
		public int						m_ScoreStage;					// スコア：ステージ分
		public int						m_GoldArea;						// 金：エリアまで
		public int						m_GoldStage;					// 金：ステージ分
		public int						m_SeishunNumArea;				// 青春玉：エリアまで
		public int						m_SeishunNumStage;				// 青春玉：ステージ分
		public int						m_SeishunPutyNumArea;			// 青春玉プレチケ：エリアまで
		public int						m_SeishunPutyNumStage;			// 青春玉プレチケ：ステージ分
		public int						m_StepArea;						// 歩数：エリアまで
		public int						m_StepStage;					// 歩数：ステージ分
		/// <summary>
		/// Built by CreateRetryHash. It is stored in the save data as an int through a cast.
		/// </summary>
		public uint						m_RetryHash;					// リトライ判定用Hash
		public uint						m_StageRevision;				// ステージのリビジョン
		public int						m_StageLevel;					// ステージレベル(難易度)
		public int						m_FriendSelect;					// 一緒に頑張る仲間選択
		/// <summary>
		/// Compared with FENBENO_NEED by GetStepNum and SetFenbeNoFlag. It is copied into the save
		/// data and back.
		/// </summary>
		public float					m_SeishunGauge;					// 青春ゲージ
		public float					m_PlusGauge;					// プラスゲージ
		public bool						m_FenbeNoFlag;				// 青春EXP発動フラグ
		/// <summary>
		/// Counted in frames, the same as m_TimeRemain.
		/// </summary>
		public int						m_FenbeNoTime;				// 青春EXP：残り時間
		public int						m_FenbeNoLevel;				// 青春EXPレベル

		public void Clear()
		{
			m_GameStatus			= GameStatus.None;
			m_TurnUsed				= 0;
			m_TurnRemain			= 0;
			m_TurnRemainPrevStage	= 0;
			m_TimeRemain			= 0;
			m_HeartRemain			= 0;
			m_HeartMax				= 0;
			m_Flags					= 0;
			m_GateQueNum			= 0;
			m_NakamaNumTotal		= 0;
			m_NakamaNum				= 0;
			m_ScoreArea				= 0;
			m_ScoreStage			= 0;
			m_GoldArea				= 0;
			m_GoldStage				= 0;
			m_SeishunNumArea		= 0;
			m_SeishunNumStage		= 0;
			m_SeishunPutyNumArea	= 0;
			m_SeishunPutyNumStage	= 0;
			m_StepArea				= 0;
			m_StepStage				= 0;
			m_RetryHash				= 0;
			m_StageRevision			= 0;
			m_StageLevel			= 0;
			m_FriendSelect			= 0;
			m_SeishunGauge			= 0;
			m_PlusGauge				= 0;
			m_FenbeNoFlag		= false;
			// The time comes from the static FENBENO_TIME, which Get_SSEX_info may already have
			// changed, so it is not always 300. The level restarts at 1.
			m_FenbeNoTime		= FENBENO_TIME;
			m_FenbeNoLevel		= 1;
		}
	}

	/// <summary>
	/// ImportSaveGame and ExportSaveGame map these values to and from GameSaveData.GameStateE case
	/// by case.
	/// </summary>
	public enum GameStatus
	{
		#region Region_Enum
		None			= 0,
		GameClear		= 1,	// ゲームクリア
		GameOverByHeart	= 2,	// ゲームオーバー：体力切れ
		GameOverByTurn	= 3,	// ゲームオーバー：ターン切れ
		GameOverByTime	= 4,	// ゲームオーバー：タイム切れ
		GameOverByHamari= 5,
		#endregion
	};

	[SerializeField]
	GWGameStatus					m_GWGameStatus;
	[SerializeField]
	bool							m_EXPPlusSwitch;

	[SerializeField]
	int								m_RetryNum;				// リトライ回数

	[SerializeField]
	bool							m_IsGameStart;
	[SerializeField]
	bool							m_IsGameEnd;

	[SerializeField]
	int								m_UserFrameCount;	// ゲームのフレーム計算

	[SerializeField]
	int								m_StageNum;				// メニューに戻ってこれるステージ数

	/// <summary>
	/// Used by ImportNewGame as both the starting hearts and the heart maximum, before game rules
	/// or avatar effects change them.
	/// </summary>
	public readonly int				DEFAULT_HEART		= 3;	// デフォルト体力
	public int Get_FENBENO_NEED(){return FENBENO_NEED;}
									
	static readonly int				DEFAULT_STEP		= 5;		// デフォルトの歩数
	static readonly int				FLAGS_GATEOPEN		= 1;		// 改札フラグ
	static readonly int				FLAGS_ACTGAMESTART	= 2;		// フラグ
	static readonly int				FLAGS_RECOVER_HEARTZERO = 4;	// 体力「ゼロになったら回復」派
									
	/// <summary>
	/// The tutorial bits take bits 8 to 14, apart from the low gameplay flags, so setting tutorial
	/// progress never touches the gate, start or recovery bits.
	/// </summary>
	static readonly int				FLAGS_TUTORIAL_STEP_1	= 256;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_2	= 512;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_3	= 1024;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_4	= 2048;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_5	= 4096;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_6	= 8192;	// フラグ
	static readonly int				FLAGS_TUTORIAL_STEP_7	= 16384;	// フラグ
	/// <summary>
	/// Gauge threshold. At or above it, GetStepNum returns the fixed large value and SetFenbeNoFlag
	/// sets the flag.
	/// </summary>
	static readonly int				FENBENO_NEED = 1000;					//青春ゲージが何以上でEXゲージを使用できるようになるか
	/// <summary>
	/// 300 frames is 10 seconds at 30 frames per second.
	/// </summary>
	static int						FENBENO_TIME = 300;					//EXゲージ持続時間(フレーム)

	public GameStatus GetGameStatus(){	 return m_GWGameStatus.m_GameStatus;}
	public void SetGameStatus(GameStatus _GameStatus){ m_GWGameStatus.m_GameStatus = _GameStatus;}
	public bool GetEXPSwitch(){
		return m_EXPPlusSwitch;
	}
	public void SetEXPSwitch(bool _flag){
		m_EXPPlusSwitch = _flag;
	}

	public int GetTurnUsed(){	 return m_GWGameStatus.m_TurnUsed;}
	public int GetTurnRemain(){	 return m_GWGameStatus.m_TurnRemain;}
	/// <summary>
	/// The remaining count stops at 0, but the used count grows on every call. For example, with 0
	/// turns left, a call leaves remain at 0 and raises used by one.
	/// </summary>
	public void DecTurnRemain(){
		if( m_GWGameStatus.m_TurnRemain > 0)
		{
			m_GWGameStatus.m_TurnRemain--;
		}
		m_GWGameStatus.m_TurnUsed++;
	}
	/// <summary>
	/// Returns the new total. There is no lower bound, so a negative argument can take the count
	/// below zero.
	/// </summary>
	public int AddTurnRemain(int _Add){ return m_GWGameStatus.m_TurnRemain += _Add;}

	/// <summary>
	/// Turns the frame count into seconds. For example, 95 frames gives 3.1667 here, 3 from
	/// GetTimeRemainSec, and 95 * 1000 / 30 = 3166 from GetTimeRemainMSec, because the integer
	/// versions truncate.
	/// </summary>
	public float GetTimeRemain(){	 return (float)m_GWGameStatus.m_TimeRemain / 30f;}
	public int GetTimeRemainSec(){	 return (int)(m_GWGameStatus.m_TimeRemain / 30);}
	public int GetTimeRemainMSec(){	 return (int)(m_GWGameStatus.m_TimeRemain * 1000 / 30);}
	/// <summary>
	/// Stops at zero, so calling this every frame after time runs out keeps it at 0.
	/// </summary>
	public void DecTimeRemain(){
		if( m_GWGameStatus.m_TimeRemain > 0)
		{
			m_GWGameStatus.m_TimeRemain--;
		}
	}

	public int GetHeartMax(){	 return m_GWGameStatus.m_HeartMax;}
	public int GetHeartRemain(){	 return m_GWGameStatus.m_HeartRemain;}
	/// <summary>
	/// Hearts may step from 0 to -1 but no lower. For example, 1 becomes 0, then -1, then stays -1.
	/// Only the -1 state makes IsNoHeart true.
	/// </summary>
	public void DecHeartRemain(){
		if(m_GWGameStatus.m_HeartRemain >= 0)
		{
			m_GWGameStatus.m_HeartRemain--;
		}
	}
	public bool IsNoHeart(){	 return (m_GWGameStatus.m_HeartRemain < 0);}

	/// <summary>
	/// Sets the maximum and the current hearts to the same value, so a heal can also raise or lower
	/// the maximum.
	/// </summary>
	public void ApplyKaifuku(int _Value){
		m_GWGameStatus.m_HeartMax = _Value;
		m_GWGameStatus.m_HeartRemain = _Value;
	}

	/// <summary>
	/// Refills the current hearts to the present maximum without changing the maximum.
	/// </summary>
	public void ApplyOnsen(){
		m_GWGameStatus.m_HeartRemain = m_GWGameStatus.m_HeartMax;
	}

	public bool IsDamage(){	 return (m_GWGameStatus.m_HeartRemain < m_GWGameStatus.m_HeartMax);}

	/// <summary>
	/// Once set, the gate bit is cleared only when ImportNewGame clears the flags or a save import
	/// replaces them.
	/// </summary>
	public bool IsGateOpened(){		 return ( (m_GWGameStatus.m_Flags & FLAGS_GATEOPEN) != 0);}
	public void SetGateOpened(){		 m_GWGameStatus.m_Flags |= FLAGS_GATEOPEN;}

	public int GetGateQueNum(){	 return m_GWGameStatus.m_GateQueNum;}

	public int GetNakamaNumTotal(){	 return m_GWGameStatus.m_NakamaNumTotal;}
	public void IncNakamaNumTotal(){	 m_GWGameStatus.m_NakamaNumTotal++;}

	public int GetNakamaNum(){	 return m_GWGameStatus.m_NakamaNum;}
	/// <summary>
	/// Reads the step count before and after the change because GetStepNum depends on m_NakamaNum /
	/// 3. A step-up or step-down telop appears only when that bucket moves. For example, going from
	/// 5 to 6 companions moves the base bonus from 1 to 2 and shows STEP_UP, while 6 to 7 shows
	/// nothing.
	/// </summary>
	public void SetNakamaNum(int _Num, bool bTelop = true){
		int		old_step	= GetStepNum();

		m_GWGameStatus.m_NakamaNum	= _Num;

		int		new_step	= GetStepNum();

		//UIにもステップを出すのでテロップ生成直前にUIに値が反映されるように変更したので処理を変更する。
		if(bTelop){
			if( new_step > old_step){
				// Creates the telop, places it at the origin, then fetches it to start its tween.
				// The order matters because GetClass reads the instance that Create just made.
				SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(	TelopManager.TYPE.STEP_UP);
				SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().SetPos(	TelopManager.TYPE.STEP_UP, new Vector3(0, 0, 0));
				TelopBase	telop	= SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopBase>( TelopManager.TYPE.STEP_UP);
				telop.SetPlayTween(0);
			}else if(new_step < old_step){
				SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(	TelopManager.TYPE.STEP_DOWN);
				SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().SetPos(	TelopManager.TYPE.STEP_DOWN, new Vector3(0, 0, 0));
				TelopBase	telop	= SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopBase>( TelopManager.TYPE.STEP_DOWN);
				telop.SetPlayTween(0);
			}
		}
		// Runs even when bTelop is false, so the mission line count and line maximum always follow
		// the new companion count.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.SetLineCnt(_Num);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.SetLineMax(_Num);
	}

	public int GetStepNum(){
		//EXゲージ発動中(ステップ爆発状態)ならばここでステップを強制的に山ほど増やす。
		int		num= 0;
		// While the gauge is below FENBENO_NEED, steps are 5 plus one per three companions plus
		// avatar and item bonuses. For example, 7 companions with no bonuses gives 5 + 2 = 7. At
		// or above the threshold, the fixed 9999 replaces the whole sum.
		if(GetSeishunGauge() < FENBENO_NEED){
			num += DEFAULT_STEP;
			num += (m_GWGameStatus.m_NakamaNum / 3);
			num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_002();
			num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_017();
			num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect( GameDef.ItemType.I_016);
		}else{
			num = 9999; //足りない位ならここの値多くする
		}
		return num;
	}

	/// <summary>
	/// Returns the running total: the score carried from earlier stages plus this stage's score.
	/// </summary>
	public int GetScoreArea(){	 return m_GWGameStatus.m_ScoreArea + m_GWGameStatus.m_ScoreStage;}
	public int GetScoreStage(){	 return m_GWGameStatus.m_ScoreStage;}
	/// <summary>
	/// In tutorial mode the score is left unchanged.
	/// </summary>
	public void AddScore(int _AddScore){
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
		{
			return;
		}

		m_GWGameStatus.m_ScoreStage += _AddScore;
	}

	/// <summary>
	/// Adds avatar effects 004 and 019 to the carried gold and stage gold. GetUIGold uses the same
	/// sum.
	/// </summary>
	public int GetGold(){
		int		num = 0;
		num += m_GWGameStatus.m_GoldArea;
		num += m_GWGameStatus.m_GoldStage;
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_004();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_019();
		return num;
	}
	/// <summary>
	/// Only the stage part grows. The area part changes only when an import loads it.
	/// </summary>
	public void AddGold(int _AddGold){
		m_GWGameStatus.m_GoldStage += _AddGold;
	}
	public void IncSeishunNum(){	 m_GWGameStatus.m_SeishunNumStage++;}
	public void IncSeishunPutyNum(){	 m_GWGameStatus.m_SeishunPutyNumStage++;}

	public int GetSeishunNumArea(){	 return m_GWGameStatus.m_SeishunNumArea;}
	public int GetSeishunPutyNumArea(){	 return m_GWGameStatus.m_SeishunPutyNumArea;}

	public int GetSeishunNumStage(){	 return m_GWGameStatus.m_SeishunNumStage;}
	public int GetSeishunPutyNumStage(){	 return m_GWGameStatus.m_SeishunPutyNumStage;}

	/// <summary>
	/// The carried step total plus the steps taken in this stage.
	/// </summary>
	public int GetStep(){	 return m_GWGameStatus.m_StepArea + m_GWGameStatus.m_StepStage;}
	public int GetStepStage(){	 return m_GWGameStatus.m_StepStage;}
	public void IncStep(){	 m_GWGameStatus.m_StepStage++;}

	public uint GetStageRevision(){	 return m_GWGameStatus.m_StageRevision;}
	public int GetStageLevel(){	 return m_GWGameStatus.m_StageLevel;}
	public int GetFriendSelect(){	 return m_GWGameStatus.m_FriendSelect;}

	//青春ゲージ(EXPゲージみたいなもの)
	public float GetSeishunGauge(){	 return m_GWGameStatus.m_SeishunGauge;	}
	/// <summary>
	/// Does nothing unless the stage has IsSSEXP set. There is no upper cap, so the gauge can go
	/// past FENBENO_NEED.
	/// </summary>
	public void AddSeishunGauge(float _AddPoint){
		if(!GameStageData.Instance.IsSSEXP){
			return;
		}
		m_GWGameStatus.m_SeishunGauge +=_AddPoint;	
	}
	public void ResetSeishunGauge(){	 m_GWGameStatus.m_SeishunGauge = 0;	}

	//+~ゲージ
	public float GetPlusGauge(){	return m_GWGameStatus.m_PlusGauge;}
	public void AddPlusGauge(float _AddPoint){
		if(!GameStageData.Instance.IsSSEXP){
			return;
		}
		m_GWGameStatus.m_PlusGauge +=_AddPoint;	
	}
	/// <summary>
	/// Works under the same IsSSEXP condition. There is no floor, so removing more than is held
	/// leaves a negative gauge.
	/// </summary>
	public void RemovePlusGauge(float _RemovePoint){
		if(!GameStageData.Instance.IsSSEXP){
			return;
		}
		m_GWGameStatus.m_PlusGauge -=_RemovePoint;	
	}
	/// <summary>
	/// Makes the plus gauge equal to the gauge again. Both imports start them equal in the same
	/// way.
	/// </summary>
	public void SynchroPlusGauge(){
		 m_GWGameStatus.m_PlusGauge = m_GWGameStatus.m_SeishunGauge;
	}
	public void ResetPlusGauge(){
		m_GWGameStatus.m_PlusGauge = 0;
	}
	
	
	//青春EXPフラグ
	public bool GetFenbeNoFlag(){	 return m_GWGameStatus.m_FenbeNoFlag;	}
	/// <summary>
	/// Recomputes the flag from the gauge on every call. For example, 999.5 clears it and 1000 sets
	/// it.
	/// </summary>
	public void SetFenbeNoFlag(){
		if( m_GWGameStatus.m_SeishunGauge >= FENBENO_NEED ){
			m_GWGameStatus.m_FenbeNoFlag = true;
		}
		else{
			m_GWGameStatus.m_FenbeNoFlag = false;
		}
	}

	/// <summary>
	/// Uses the same 30-frames-per-second conversion as the time getters. For example, 300 frames
	/// gives 10.0, 10 and 10000.
	/// </summary>
	public float GetFenbeNoTime(){	 return m_GWGameStatus.m_FenbeNoTime / 30f;}
	public int GetFenbeNoTimeSec(){	 return (int)(m_GWGameStatus.m_FenbeNoTime / 30);}
	public int GetFenbeNoTimeMSec(){	 return (int)(m_GWGameStatus.m_FenbeNoTime * 1000 / 30);}

	/// <summary>
	/// Stops at zero, so the countdown cannot go negative.
	/// </summary>
	public void DecFenbeNoTime(){
		if(m_GWGameStatus.m_FenbeNoTime > 0)
		{
			m_GWGameStatus.m_FenbeNoTime--;
		}
	}

	/// <summary>
	/// Setting the time to zero ends the effect at once. ResetFenbeNoTime restores the full
	/// duration from FENBENO_TIME.
	/// </summary>
	public void ZeroFenbeNoTime(){	 m_GWGameStatus.m_FenbeNoTime = 0;	}
	public void ResetFenbeNoTime(){	 m_GWGameStatus.m_FenbeNoTime = FENBENO_TIME;	}

	public int GetFenbeNoLevel(){	return m_GWGameStatus.m_FenbeNoLevel;}
	public void SetFenbeNoLevel(int _Level){	m_GWGameStatus.m_FenbeNoLevel = _Level;}

	public void AddRetryNum(){	 m_RetryNum ++;}
	public int GetRetryNum(){	 return m_RetryNum;}

	/// <summary>
	/// Depends on ImportMenuData having set m_StageNum first. Otherwise the comparison uses
	/// whatever value the field already holds.
	/// </summary>
	public bool IsLastStage(){
		return (GameStageData.Instance.StageID == m_StageNum);
	}

	public bool IsActGameStart(){	 return ( (m_GWGameStatus.m_Flags & FLAGS_ACTGAMESTART) != 0);}
	public void SetActGameStart(){ 	 m_GWGameStatus.m_Flags |= FLAGS_ACTGAMESTART;}

	/// <summary>
	/// Maps the step to its flag bit. A step value not listed leaves flag at 0, so the check
	/// returns false.
	/// </summary>
	public bool IsTutorialStep(GameDef.TutorialStep _step)
	{
		int		flag = 0;
		switch(_step)
		{
			case GameDef.TutorialStep.Step_1:	flag = FLAGS_TUTORIAL_STEP_1;	break;
			case GameDef.TutorialStep.Step_2:	flag = FLAGS_TUTORIAL_STEP_2;	break;
			case GameDef.TutorialStep.Step_3:	flag = FLAGS_TUTORIAL_STEP_3;	break;
			case GameDef.TutorialStep.Step_4:	flag = FLAGS_TUTORIAL_STEP_4;	break;
			case GameDef.TutorialStep.Step_5:	flag = FLAGS_TUTORIAL_STEP_5;	break;
			case GameDef.TutorialStep.Step_6:	flag = FLAGS_TUTORIAL_STEP_6;	break;
			case GameDef.TutorialStep.Step_7:	flag = FLAGS_TUTORIAL_STEP_7;	break;
		}
		return ( (m_GWGameStatus.m_Flags & flag) != 0);
	}
	/// <summary>
	/// Uses the same mapping as IsTutorialStep. With an unlisted step the OR adds nothing. No
	/// method here clears a step bit, so the bit stays set until the flags are replaced.
	/// </summary>
	public void SetTutorialStep(GameDef.TutorialStep _step)
	{
		int		flag = 0;
		switch(_step)
		{
			case GameDef.TutorialStep.Step_1:	flag = FLAGS_TUTORIAL_STEP_1;	break;
			case GameDef.TutorialStep.Step_2:	flag = FLAGS_TUTORIAL_STEP_2;	break;
			case GameDef.TutorialStep.Step_3:	flag = FLAGS_TUTORIAL_STEP_3;	break;
			case GameDef.TutorialStep.Step_4:	flag = FLAGS_TUTORIAL_STEP_4;	break;
			case GameDef.TutorialStep.Step_5:	flag = FLAGS_TUTORIAL_STEP_5;	break;
			case GameDef.TutorialStep.Step_6:	flag = FLAGS_TUTORIAL_STEP_6;	break;
			case GameDef.TutorialStep.Step_7:	flag = FLAGS_TUTORIAL_STEP_7;	break;
		}
		m_GWGameStatus.m_Flags |= flag;
	}

	// 体力ゼロになったら回復するかどうか？
	public bool IsRecoverHeartZero()
	{
		return ( (m_GWGameStatus.m_Flags & FLAGS_RECOVER_HEARTZERO) != 0);
	}

	// 体力ゼロになったら回復する
	public void SetRecoverHeartZero(bool flag)
	{
		// Sets or clears only the recovery bit and leaves the other flags as they are.
		if (flag)
		{
			m_GWGameStatus.m_Flags |= FLAGS_RECOVER_HEARTZERO;
		}
		else
		{
			m_GWGameStatus.m_Flags &= ~FLAGS_RECOVER_HEARTZERO;
		}
	}
		

	/// <summary>
	/// This and the following bonus properties each return 0 in tutorial mode, so CalcScore adds
	/// nothing there.
	/// </summary>
	public int BonusNakamaNum{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return (GetNakamaNum());
		}
	}
	public int BonusNakamaScoreUnit{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return GameDef.BONUS_NAKAMA_SCORE_UNIT;
		}
	}
	public int BonusNakamaScoreTotal{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			// The number of companions rescued in this stage times the score per companion from
			// GameDef.
			return ( BonusNakamaNum * BonusNakamaScoreUnit );
		}
	}

	public int BonusTurnNum{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			// The turns left over after the stage.
			return (GetTurnRemain());
		}
	}
	public int BonusTurnScoreUnit{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return GameDef.BONUS_TURN_SCORE_UNIT;
		}
	}
	public int BonusTurnScoreTotal{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return ( BonusTurnNum * BonusTurnScoreUnit);
		}
	}

	public int BonusTimeNum{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			// The remaining time in milliseconds, from GetTimeRemainMSec.
			return (GetTimeRemainMSec());
		}
	}
	public int BonusTimeScoreUnit{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			return GameDef.BONUS_TIME_SCORE_UNIT;
		}
	}
	public int BonusTimeScoreTotal{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			// Integer steps run from left to right: milliseconds become hundredths of a second,
			// are multiplied by the unit and then divided by 100. For example, 3166 ms gives 316,
			// so the result is 316 * unit / 100, about the unit per remaining second with the
			// remainder truncated.
			return (BonusTimeNum / 10) * BonusTimeScoreUnit / 100;
		}
	}

	/// <summary>
	/// Checks from the highest threshold down, using only this stage's companion count. For
	/// example, 35 gives LIMITED_EXPRESS and 9 gives LOCAL.
	/// </summary>
	public GameDef.GradeType Grade{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return GameDef.GradeType.NONE;
			}
			if     (m_GWGameStatus.m_NakamaNum >= 50){	return GameDef.GradeType.SEISHUN_EXPRESS;	}
			else if(m_GWGameStatus.m_NakamaNum >= 40){	return GameDef.GradeType.SUPER_EXPRESS;		}
			else if(m_GWGameStatus.m_NakamaNum >= 30){	return GameDef.GradeType.LIMITED_EXPRESS;	}
			else if(m_GWGameStatus.m_NakamaNum >= 20){	return GameDef.GradeType.EXPRESS;			}
			else if(m_GWGameStatus.m_NakamaNum >= 10){	return GameDef.GradeType.RAPID;				}
			else									 {	return GameDef.GradeType.LOCAL;				}
		}
	}
	/// <summary>
	/// Turns the grade into a flat score: LOCAL and NONE give 0, and the top grade gives 10000.
	/// </summary>
	public int BonusGradeScore{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			switch(Grade){
				case GameDef.GradeType.NONE			:	return 0;
				case GameDef.GradeType.LOCAL		:	return 0;
				case GameDef.GradeType.RAPID		:	return 1000;
				case GameDef.GradeType.EXPRESS		:	return 3000;
				case GameDef.GradeType.LIMITED_EXPRESS:	return 5000;
				case GameDef.GradeType.SUPER_EXPRESS	:	return 7000;
				case GameDef.GradeType.SEISHUN_EXPRESS:	return 10000;
				default								:	return 0;
			}
		}
	}

	/// <summary>
	/// Gives the perfect bonus only when IsPerfect finds every counted character placed in line.
	/// </summary>
	public int BonusPerfectScore{
		get{
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() ){
				return 0;
			}
			if( !IsPerfect() ){
				return 0;
			}
			return GameDef.BONUS_PERFECT;
		}
	}

	/// <summary>
	/// Goes through every character and skips C_001, C_201 and C_202. Any other character with
	/// m_LineOrder below 1 fails the check unless m_Insert is set. An empty list returns true.
	/// </summary>
	public bool IsPerfect(){
		GameWorkChara		GWChara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara;
		for(int i=0; i<GWChara.GetGWCharaNum(); i++){
			GameWorkChara.GWChara	chara = GWChara.GetGWChara(i);
			if(chara.m_Enum == GameDef.MapObjChara.C_001){
				continue;
			}
			if(chara.m_Enum == GameDef.MapObjChara.C_201){
				continue;
			}
			if(chara.m_Enum == GameDef.MapObjChara.C_202){
				continue;
			}
			if(chara.m_LineOrder < 1){
				if( chara.m_Insert ){
					continue;
				}else{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Auto-properties with their own hidden backing fields, so they do not read or write the
	/// serialized m_IsGameStart and m_IsGameEnd.
	/// </summary>
	public bool IsGameStart
	{
		get;
		set;
	}
	public bool IsGameEnd
	{
		get;
		set;
	}

	public int GetUserFrameCount(){
		return(m_UserFrameCount);
	}
	public void IncUserFrameCount(){
		m_UserFrameCount++;
	}
	public void ResetUserFrameCount() {
		m_UserFrameCount = 0;
	}


	/// <summary>
	/// Steps in this stage times (avatar effect 005 - 1) times the step score unit. An effect of 1
	/// gives 0, and an effect of 2 with 20 steps gives 20 units.
	/// </summary>
	public int GetAddBonusScore()
	{
		return	m_GWGameStatus.m_StepStage * (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_005()-1) * GameDef.STEP_SCORE_UNIT;
	}

	/// <summary>
	/// Returns only one source, with effect 004 taking priority over 019. GetGold, by contrast,
	/// adds both.
	/// </summary>
	public int GetAddBonusGold()
	{
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_004() > 0)
		{
			return (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_004());
		}
		else if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_019() > 0)
		{
			return (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_019());
		}
		return	0;
	}

	/// <summary>
	/// Index 1 to 7 map to avatar effects 007 to 013. Index 8 picks effect 003, or 018 if 003 is
	/// not positive. Index 0 and any other index give 0.
	/// </summary>
	public int GetAddBonusTama(int index)
	{
		switch(index)
		{
			case 0:
				return	0;
			case 1:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_007();
			case 2:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_008();
			case 3:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_009();
			case 4:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_010();
			case 5:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_011();
			case 6:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_012();
			case 7:
				return	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_013();
			case 8:
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_003() > 0)
				{
					return (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_003());
				}
				else if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_018() > 0)
				{
					return (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_018());
				}
				return 0;
			default:
				return 0;
		}
	}

	public void Init()
	{
	}

	public void Release()
	{
	}

	// UIに出力するスコア
	public int GetUIScore()
	{
		// The same total as GetScoreArea plus the same step bonus that GetAddBonusScore computes.
		int		num = 0;
		num += m_GWGameStatus.m_ScoreArea;
		num += m_GWGameStatus.m_ScoreStage;
		num += (m_GWGameStatus.m_StepStage * GameDef.STEP_SCORE_UNIT) * (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_005()-1);
		return num;
	}

	// UIに出力する金
	public int GetUIGold()
	{
		int		num = 0;
		num += m_GWGameStatus.m_GoldArea;
		num += m_GWGameStatus.m_GoldStage;
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_004();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_019();
		return num;
	}

	// UIに出力する青春玉ぷれちけ
	public int GetUITamaNumPuty()
	{
		// Adds both effect 003 and effect 018, while GetAddBonusTama index 8 picks only one of
		// them.
		int		num = 0;
		num += m_GWGameStatus.m_SeishunPutyNumArea;
		num += m_GWGameStatus.m_SeishunPutyNumStage;
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_003();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_018();
		return num;
	}

	// UIに出力する青春玉
	public int GetUITamaNum()
	{
		// Adds all seven avatar effects that GetAddBonusTama indexes 1 to 7 return one at a time.
		int		num = 0;
		num += m_GWGameStatus.m_SeishunNumArea;
		num += m_GWGameStatus.m_SeishunNumStage;
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_007();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_008();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_009();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_010();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_011();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_012();
		num += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_013();
		return num;
	}

	// ステージを新規に開始
	public void ImportNewGame(){

		// Looks up the map record by the stage's MapCode. Difficulty levels 1 to 3 choose a
		// MinusTurn entry, and any other level leaves the turn cut at 0.
		TsvTblMapque	table	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>();
		TsvRecMapque	record	= table.Find( GameStageData.Instance.MapCode);

		int			option_turn = 0;
		switch(GameStageData.Instance.StageLevel){
			case 1:	option_turn = record.MinusTurn[0];	break;
			case 2:	option_turn = record.MinusTurn[1];	break;
			case 3:	option_turn = record.MinusTurn[2];	break;
		}

		// Clearing first also resets the FenbeNo time and level, which the assignments below do
		// not set.
		m_GWGameStatus.Clear();

		m_GWGameStatus.m_Flags						= 0;
		m_GWGameStatus.m_TurnUsed					= 0;
		// For example, a record with TurnNum 30 on level 2 with MinusTurn[1] = 5 starts the stage
		// with 25 turns.
		m_GWGameStatus.m_TurnRemain					= (record.TurnNum - option_turn);
		m_GWGameStatus.m_TurnRemainPrevStage		= 0;
		m_GWGameStatus.m_TimeRemain					= 0;
		m_GWGameStatus.m_HeartRemain				= DEFAULT_HEART;
		m_GWGameStatus.m_HeartMax					= DEFAULT_HEART;
		m_GWGameStatus.m_GateQueNum					= record.GateNum;
		m_GWGameStatus.m_NakamaNumTotal				= 0;
		m_GWGameStatus.m_NakamaNum					= 0;
		m_GWGameStatus.m_ScoreArea					= 0;
		m_GWGameStatus.m_ScoreStage					= 0;
		m_GWGameStatus.m_GoldArea					= 0;
		m_GWGameStatus.m_GoldStage					= 0;
		m_GWGameStatus.m_SeishunNumArea				= 0;
		m_GWGameStatus.m_SeishunNumStage			= 0;
		m_GWGameStatus.m_SeishunPutyNumArea			= 0;
		m_GWGameStatus.m_SeishunPutyNumStage		= 0;
		m_GWGameStatus.m_StepArea					= 0;
		m_GWGameStatus.m_StepStage					= 0;
		m_GWGameStatus.m_RetryHash					= 0;
		m_GWGameStatus.m_StageRevision 				= RefStageRevision();
		m_GWGameStatus.m_StageLevel					= GameStageData.Instance.StageLevel;
		m_GWGameStatus.m_FriendSelect				= GameStageData.Instance.FriendSelect;
		m_GWGameStatus.m_SeishunGauge				= 0;
		m_GWGameStatus.m_PlusGauge					= 0;

		GameSaveData		GSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// From the second stage on, carries the area totals from the stage results and the save
		// data, so the stage counters start from zero again.
		if(GSaveData.StageID > 1){
			m_GWGameStatus.m_ScoreArea				= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.GetResultAreaScore();
			m_GWGameStatus.m_GoldArea				= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ResultAreaGoldAll;
			m_GWGameStatus.m_SeishunNumArea			= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.GetResultAreaTamaNum();
			m_GWGameStatus.m_SeishunPutyNumArea		= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.GetResultAreaTamaPutyNum();
			// Moves the previous stage's steps into the area total. For example, StepArea 40 plus
			// StepStage 12 gives 52, and this stage then starts at 0.
			m_GWGameStatus.m_StepArea				= GSaveData.StepArea + GSaveData.StepStage;
			m_GWGameStatus.m_TurnRemainPrevStage	= GSaveData.TurnRemainPrevStage;
			m_GWGameStatus.m_SeishunGauge			= GSaveData.SeishunGauge;
			m_GWGameStatus.m_PlusGauge				= GSaveData.SeishunGauge;
		}

		// Only area 1, stage 3 keeps the saved retry count, which matches the special retry
		// handling in ExportSaveGameRetry. Every other stage starts with a count of 0.
		if(GSaveData.AreaID == 1 && GSaveData.StageID == 3){
			m_RetryNum	= GSaveData.RetryNum;
		}else{
			m_RetryNum	= 0;
		}

		m_EXPPlusSwitch = true;
		// Rule changes come after the base values so that they can override them. TakeOverTurn
		// adds the carried turns after the first stage. MinimumHeart sets hearts to 0, so one
		// DecHeartRemain leads to IsNoHeart. TimeLimit reads TurnNum as seconds, so 60 becomes
		// 1800 frames, and sets turns to 0.
		switch( GameStageData.Instance.GameRule){
			case GameDef.GameRuleType.TakeOverTurn:			{if(GameStageData.Instance.StageID > 1){m_GWGameStatus.m_TurnRemain += m_GWGameStatus.m_TurnRemainPrevStage;}}	break;
			case GameDef.GameRuleType.MinimumHeart:			{m_GWGameStatus.m_HeartRemain = 0;	m_GWGameStatus.m_HeartMax = 0;}	break;
			case GameDef.GameRuleType.TimeLimit:			{m_GWGameStatus.m_TimeRemain = (record.TurnNum * 30);	m_GWGameStatus.m_TurnRemain = 0;}	break;
			case GameDef.GameRuleType.CautionDog:			{}	break;
		}

		m_UserFrameCount			= 0;
	}


	// ミッドウェイから再開
	public void ImportSaveGame(){
		// The map record is needed here only for the gate count, which comes from the table and
		// not from the save data.
		TsvTblMapque	table	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>();
		TsvRecMapque	record	= table.Find( GameStageData.Instance.MapCode);

		m_GWGameStatus.Clear();

		GameSaveData		GSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// NoGame and GameStart log an error and return, leaving the cleared state. A save state
		// with no case here, such as GameRetry, keeps the None status set by Clear.
		switch(GSaveData.GameState){
			case GameSaveData.GameStateE.NoGame			:	DebugCommon.LogError("ありえない!(ImportNewGameに行くはず)");	return;	// セーブデータがなかったら、ここの関数に来てはいけない
			case GameSaveData.GameStateE.GameStart		:	DebugCommon.LogError("ありえない!(ImportNewGameに行くはず)");	return;	// セーブデータがなかったら、ここの関数に来てはいけない
			case GameSaveData.GameStateE.GamePlay		:	m_GWGameStatus.m_GameStatus = GameStatus.None;					break;	// そのステージをプレイ中のままセーブした
																														//	1.リザルト画面で章選択でやり直し(ステージ1の場合はインするので、このパターンにはこない)
																														//	2.外からの割り込み（着信、ホームボタン）
			case GameSaveData.GameStateE.GameClear		:	m_GWGameStatus.m_GameStatus = GameStatus.GameClear;				break;	// セーブして終了前はでセーブされているはず
			case GameSaveData.GameStateE.GameOverByHeart:	m_GWGameStatus.m_GameStatus = GameStatus.GameOverByHeart;		break;	// 今のところここにはこない
			case GameSaveData.GameStateE.GameOverByTurn	:	m_GWGameStatus.m_GameStatus = GameStatus.GameOverByTurn;		break;	// 今のところここにはこない
			case GameSaveData.GameStateE.GameOverByTime	:	m_GWGameStatus.m_GameStatus = GameStatus.GameOverByTime;		break;	// 今のところここにはこない
			case GameSaveData.GameStateE.GameOverByHamari:	m_GWGameStatus.m_GameStatus = GameStatus.GameOverByHamari;		break;	// 今のところここにはこない
		}

		m_GWGameStatus.m_Flags					= GSaveData.Flags;
		m_GWGameStatus.m_TurnUsed				= GSaveData.TurnUsed;
		m_GWGameStatus.m_TurnRemain				= GSaveData.TurnRemain;
		m_GWGameStatus.m_TurnRemainPrevStage	= GSaveData.TurnRemainPrevStage;
		m_GWGameStatus.m_TimeRemain				= GSaveData.TimeRemain;
		m_GWGameStatus.m_HeartRemain			= GSaveData.HeartRemain;
		m_GWGameStatus.m_HeartMax				= GSaveData.HeartMax;
		m_GWGameStatus.m_GateQueNum				= record.GateNum;
		m_GWGameStatus.m_NakamaNumTotal			= GSaveData.NakamaNumTotal;
		// The stage companion count starts at 0 again and is not restored from the save data.
		m_GWGameStatus.m_NakamaNum				= 0;
		m_GWGameStatus.m_ScoreArea				= GSaveData.ScoreArea;
		m_GWGameStatus.m_ScoreStage				= GSaveData.ScoreStage;
		m_GWGameStatus.m_GoldArea				= GSaveData.GoldArea;
		m_GWGameStatus.m_GoldStage				= GSaveData.GoldStage;
		m_GWGameStatus.m_SeishunNumArea			= GSaveData.SeishunNumArea;
		m_GWGameStatus.m_SeishunNumStage		= GSaveData.SeishunNumStage;
		m_GWGameStatus.m_SeishunPutyNumArea		= GSaveData.SeishunPutyNumArea;
		m_GWGameStatus.m_SeishunPutyNumStage	= GSaveData.SeishunPutyNumStage;
		m_GWGameStatus.m_StepArea				= GSaveData.StepArea;
		m_GWGameStatus.m_StepStage				= GSaveData.StepStage;
		// The explicit casts between int and uint keep the bit pattern in the default unchecked
		// context, so hashes above int.MaxValue survive the save round trip.
		m_GWGameStatus.m_RetryHash				= (uint)GSaveData.RetryHash;
		m_GWGameStatus.m_StageRevision			= (uint)GSaveData.StageRevision;
		m_GWGameStatus.m_StageLevel				= GSaveData.StageLevel;
		m_GWGameStatus.m_FriendSelect			= GSaveData.FriendSelect;
		m_GWGameStatus.m_SeishunGauge			= GSaveData.SeishunGauge;
		m_GWGameStatus.m_PlusGauge				= GSaveData.SeishunGauge;
		m_EXPPlusSwitch = true;
		m_RetryNum								= GSaveData.RetryNum;
	}

	/// <summary>
	/// Writes the current status into the GameSaveData object held by the GameSave singleton.
	/// </summary>
	public void ExportSaveGame()
	{
		GameSaveData		GSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// A status with no case here leaves the saved GameState as it was.
		switch(m_GWGameStatus.m_GameStatus){
			case GameStatus.None				: GSaveData.GameState = GameSaveData.GameStateE.GamePlay;			break;
			case GameStatus.GameClear			: GSaveData.GameState = GameSaveData.GameStateE.GameClear;			break;
			case GameStatus.GameOverByHeart		: GSaveData.GameState = GameSaveData.GameStateE.GameOverByHeart;	break;
			case GameStatus.GameOverByTurn		: GSaveData.GameState = GameSaveData.GameStateE.GameOverByTurn;		break;
			case GameStatus.GameOverByHamari	: GSaveData.GameState = GameSaveData.GameStateE.GameOverByHamari;	break;
		}
		GSaveData.Flags						= m_GWGameStatus.m_Flags	;
		GSaveData.TurnUsed					= m_GWGameStatus.m_TurnUsed;
		GSaveData.TurnRemain				= m_GWGameStatus.m_TurnRemain;
		GSaveData.TimeRemain				= m_GWGameStatus.m_TimeRemain;
		GSaveData.HeartRemain				= m_GWGameStatus.m_HeartRemain;
		GSaveData.HeartMax					= m_GWGameStatus.m_HeartMax;
		GSaveData.NakamaNumTotal			= m_GWGameStatus.m_NakamaNumTotal;
		GSaveData.ScoreArea					= m_GWGameStatus.m_ScoreArea;
		GSaveData.ScoreStage				= m_GWGameStatus.m_ScoreStage;
		GSaveData.GoldArea					= m_GWGameStatus.m_GoldArea;
		GSaveData.GoldStage					= m_GWGameStatus.m_GoldStage;
		GSaveData.SeishunNumArea			= m_GWGameStatus.m_SeishunNumArea;
		GSaveData.SeishunNumStage			= m_GWGameStatus.m_SeishunNumStage;
		GSaveData.SeishunPutyNumArea		= m_GWGameStatus.m_SeishunPutyNumArea;
		GSaveData.SeishunPutyNumStage		= m_GWGameStatus.m_SeishunPutyNumStage;
		GSaveData.StepArea					= m_GWGameStatus.m_StepArea;
		GSaveData.StepStage					= m_GWGameStatus.m_StepStage;
		GSaveData.RetryHash					= (int)m_GWGameStatus.m_RetryHash;
		GSaveData.StageRevision				= (int)m_GWGameStatus.m_StageRevision;
		GSaveData.StageLevel				= m_GWGameStatus.m_StageLevel;
		GSaveData.SeishunGauge				= m_GWGameStatus.m_SeishunGauge;

		// On a clear, the turns still left become the next stage's carry-over, which ImportNewGame
		// adds under the TakeOverTurn rule.
		if(m_GWGameStatus.m_GameStatus == GameStatus.GameClear){
			GSaveData.TurnRemainPrevStage	= m_GWGameStatus.m_TurnRemain;
		}else{
			GSaveData.TurnRemainPrevStage	= m_GWGameStatus.m_TurnRemainPrevStage;
		}
		GSaveData.RetryNum = m_RetryNum;
	}

	// リトライ時、ポーズメニューから
	public void ExportSaveGameRetry()
	{
		// Resets the values this stage added, so a retry starts from the carried area totals. At
		// area 1, stage 3, the first retry, with m_RetryNum still 0, keeps the stage values.
		if(GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3){
			if(m_RetryNum > 0){
				m_GWGameStatus.m_ScoreStage					= 0;
				m_GWGameStatus.m_GoldStage					= 0;
				m_GWGameStatus.m_SeishunNumStage			= 0;
				m_GWGameStatus.m_SeishunPutyNumStage		= 0;
				m_GWGameStatus.m_StepStage					= 0;
				m_GWGameStatus.m_RetryHash					= 0;
			}
		}else{
			m_GWGameStatus.m_ScoreStage					= 0;
			m_GWGameStatus.m_GoldStage					= 0;
			m_GWGameStatus.m_SeishunNumStage			= 0;
			m_GWGameStatus.m_SeishunPutyNumStage		= 0;
			m_GWGameStatus.m_StepStage					= 0;
			m_GWGameStatus.m_RetryHash					= 0;
		}
		// Counting the retry before ExportSaveGame makes the saved RetryNum include it.
		AddRetryNum();
		ExportSaveGame();
		// GameState is overwritten after ExportSaveGame, which has just set it from the status.
		// The first retry at area 1, stage 3 is marked as a tutorial retry and every other retry
		// as a plain retry.
		if(GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3 && m_RetryNum == 1){
			GameSaveData		GSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
			GSaveData.GameState = GameSaveData.GameStateE.GameTutoRetry;
		}else{
			GameSaveData		GSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
			GSaveData.GameState = GameSaveData.GameStateE.GameRetry;
		}
	}

	/// <summary>
	/// m_StageNum starts at 5, is replaced by the area and level record's StageNum if there is one,
	/// and with a friend selected is set to the current stage, so IsLastStage is true at once.
	/// </summary>
	public void ImportMenuData()
	{
		int		area	= GameStageData.Instance.AreaID;
		int		level	= GameStageData.Instance.StageLevel;

		TsvTblAreaMaster	Tbl = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster>();
		AreaLevelData	Record = Tbl.Find_LevelData(area, level);

		m_StageNum = 5;

		if(Record != null)
		{
			m_StageNum = Record.StageNum;
		}
		if(GameStageData.Instance.FriendSelect > 0)
		{
			m_StageNum = GameStageData.Instance.StageID;
		}
	}

	/// <summary>
	/// Records the level and loads that level's duration from the table, given in seconds and
	/// stored in frames. For example, Time 10 gives 300 frames.
	/// </summary>
	public void Get_SSEX_info(int _Level){

		m_GWGameStatus.m_FenbeNoLevel = _Level;
		TsvTblSSEX		Tbl    = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>();
		TsvRecSSEX      Record = Tbl.Find(m_GWGameStatus.m_FenbeNoLevel);
		m_GWGameStatus.m_FenbeNoTime = ( Record.Time * 30 );
		// FENBENO_TIME is static, so the duration loaded here outlives this call. Later Clear
		// and ResetFenbeNoTime calls use the last loaded level's time, converted to frames at
		// 30 per second.
		FENBENO_TIME = ( Record.Time * 30 );
	}

	//-----------------------------------------------------------
	// Avatar効能
	//-----------------------------------------------------------
	public void Avatar_TurnAdd(){
		// Adds avatar effect 015 as extra turns when it is at least 1.
		GameWorkAvatar	gwAvatar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar;
		if(gwAvatar.GetAvatarAffect_015() >= 1){
			AddTurnRemain( gwAvatar.GetAvatarAffect_015() );
		}
	}
	/// <summary>
	/// Replaces both current and maximum hearts with avatar effect 016, but not under the
	/// MinimumHeart rule. ImportNewGame resets hearts, so this has to run after it to last.
	/// </summary>
	public void Avatar_HeartFour(){
		GameWorkAvatar	gwAvatar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar;
		if(gwAvatar.GetAvatarAffect_016() >= 1 && GameStageData.Instance.GameRule != GameDef.GameRuleType.MinimumHeart ){
			m_GWGameStatus.m_HeartRemain	= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_016();
			m_GWGameStatus.m_HeartMax		= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_016();
		}
	}

	//-----------------------------------------------------------
	// スコア計算
	//-----------------------------------------------------------

	public void CalcScore()
	{
		// スコア加算
		m_GWGameStatus.m_ScoreStage += BonusNakamaScoreTotal;
		// Each call adds every bonus into the stage score again, so calling it twice counts the
		// bonuses twice.
		m_GWGameStatus.m_ScoreStage += BonusTurnScoreTotal;
		m_GWGameStatus.m_ScoreStage += BonusTimeScoreTotal;
		m_GWGameStatus.m_ScoreStage += BonusGradeScore;
		m_GWGameStatus.m_ScoreStage += BonusPerfectScore;
	}

	//-----------------------------------------------------------
	// リトライ判定用Hash計算
	//-----------------------------------------------------------
	public uint CreateRetryHash()
	{
		// ORs together the area ID in the low bits, the stage ID from bit 8 and a random value
		// from bit 11. Unity's integer Random.Range excludes the maximum, so that value is from 1
		// to 0xFFFFF. For example, area 2, stage 3 and a random value of 1 give 0x2 | 0x300 |
		// 0x800 = 0xB02.
		m_GWGameStatus.m_RetryHash	= (uint)GameStageData.Instance.AreaID;
		m_GWGameStatus.m_RetryHash |= (uint)(GameStageData.Instance.StageID << 8);
		m_GWGameStatus.m_RetryHash |= (uint)(UnityEngine.Random.Range(0x00000001, 0x00100000) << 11);
		return	m_GWGameStatus.m_RetryHash;
	}

	//-------------------------------------------------------------

	public uint RefStageRevision()
	{
		// uint.Parse throws on a revision string that is not a plain unsigned number.
		return	uint.Parse(GameMapData.Instance.MapDataRevision);
	}



}
