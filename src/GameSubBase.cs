using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//=========================================================
// GameSubBase
//=========================================================
[System.Serializable]
public class GameSubBase : MonoBehaviour
{
	[SerializeField] protected int				m_SubStep;
	[SerializeField] protected bool				m_SaveExec;
	[SerializeField] protected bool				m_SaveDone;
	[SerializeField] protected bool				m_TutorialDone;
	[SerializeField] protected int				m_ReturnCode;
	[SerializeField] protected FreeCamera		m_FreeCamera = null;

	//0526追加（アイテム発動前のセーブ時に通信を行うための変数）
	[SerializeField] protected bool m_UseItemSync = false;



	protected void SetSubStep(int step){
		m_SubStep=step;
	}

	protected int GetSubStep(){
		return m_SubStep;
	}

	public int GetReturnCode{
		get{return m_ReturnCode;}
	}

	public void Init(ref GameMainData gmData){

		m_SubStep				= 0;
		m_ReturnCode			= -1;
		m_SaveDone				= false;
		m_SaveExec				= false;
		m_FreeCamera			= new FreeCamera();
	}

	//---------------------------------------------------------
	// 更新
	//---------------------------------------------------------
	public virtual GameMain.STEP SubStep(ref GameMainData gmData){
		GameMain.STEP 		nextStep	= GameMain.STEP.LOOP;
		return nextStep;
	}

	public void ReleaseAll(){

		GameMainData	gmData	= SingletonMonoBehaviour<GameMainData>.Instance;

		gmData.GetMapFixedControl().m_MapObjectManager.Release();
		gmData.GetMapFixedControl().m_MapSkyDome.Release();
		gmData.GetMapGimmickManager().Release();
		gmData.GetEffectManager().Release();
		gmData.GetMapItemManager().Release();
	}

	public IEnumerator ProcActionList<T>() where T : ActionListBase, new(){

		T	_AL = new T();
		_AL.StartAction();
		while(_AL.IsAction()){
			yield return 0;
		}
		_AL = null;
	}

	//=========================================================
	// ゲームセーブ
	//=========================================================
	protected void Save(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		GameMainData	gmData	= SingletonMonoBehaviour<GameMainData>.Instance;

		gmData.m_GameWorkGameStatus	.ExportSaveGame();
		gmData.m_GameWorkChara		.ExportSaveGame();
		gmData.m_GameWorkMapItem	.ExportSaveGame();
		gmData.m_GameWorkGimmick	.ExportSaveGame();
		gmData.m_GameWorkItem		.ExportSaveGame();
		gmData.m_GameWorkMission	.ExportSaveGame();
		gmData.m_GameWorkRetry		.ExportSaveGame();
		gmData.m_GameWorkDog		.ExportSaveGame();
		gmData.m_GameWorkAvatar		.ExportSaveGame();

		
		StartCoroutine(ProcSave());
	}
	
	protected void SaveGameClear(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		GameMainData	gmData	= SingletonMonoBehaviour<GameMainData>.Instance;


		gmData.m_GameWorkItem		.ExportSaveGameClear();

		StartCoroutine(ProcSave());
	}
	
	protected void SaveGameRetry(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		GameMainData	gmData	= SingletonMonoBehaviour<GameMainData>.Instance;

		if((GameStageData.Instance.AreaID==1) && (GameStageData.Instance.StageID==3))
		{
			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() > 0)
			{
				gmData.m_GameWorkChara		.ExportSaveGameRetry();
			}
		}else{
			gmData.m_GameWorkChara		.ExportSaveGameRetry();
		}
		
		gmData.m_GameWorkGameStatus	.ExportSaveGameRetry();
		gmData.m_GameWorkRetry		.ExportSaveGameCommit();
		
		StartCoroutine(ProcSave());
	}
	
	protected void SaveGameEnd(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		GameMainData	gmData	= SingletonMonoBehaviour<GameMainData>.Instance;
		GameSaveData	sData	= SingletonMonoBehaviour<GameSave>.Instance.GetData;
		
		if(gmData.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameClear){
			if(!gmData.m_GameWorkGameStatus.IsLastStage()){
				gmData.m_GameWorkGameStatus	.ExportSaveGame();
				gmData.m_GameWorkChara		.ExportSaveGameClear();
				sData.StageID=sData.StageID+1;
				sData.GameState=GameSaveData.GameStateE.GameStart;
			}else{
				sData.GameState=GameSaveData.GameStateE.NoGame;
			}
		}else{
			sData.GameState=GameSaveData.GameStateE.NoGame;
		}
		
		StartCoroutine(ProcSave());
	}
	
	
	protected void DailyChallengeSaveAreaClear(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		DailyChallengeSaveData	sData	= SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData;
		
		for(int i=0; i < sData.Event_clearAll(); i++){
			if(sData.Event_clearNum() <= i){
				sData.Event_clearAdd(0);
			}
			
			if(GameStageData.Instance.IsEvent && GameStageData.Instance.StageLevel == (i + 1)){
				switch(i + 1){
				case 1:	sData.Event_clearSet(1, sData.Event_clearGet(1) + 1);	break;
				case 2:	sData.Event_clearSet(2, sData.Event_clearGet(2) + 1);	break;
				case 3:	sData.Event_clearSet(3, sData.Event_clearGet(3) + 1);	break;
				}
			}
		}
		
		for(int i=0; i < 23; i++)
		{
			if(sData.Nakama_numNum() <= i)
			{
				sData.Nakama_numAdd(0);
			}
			
			sData.Nakama_numPlus(i, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.LineCharaNum((GameDef.MapObjChara)i));
		}
		
		for(int i=0; i < sData.Nakama_lineAll(); i++){
			if(sData.Nakama_lineNum() <= i){
				sData.Nakama_lineAdd(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() == ((i + 1) * 10) ? 1 : 0);
			}
			if(sData.Nakama_lineGet(i) == 0){
				sData.Nakama_lineSet(i, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() == ((i + 1) * 10) ? 1 : 0);
			}
		}
		
		for(int i=0; i < 10; i++){
			if(sData.Seishun_ballNum() <= i){
				sData.Seishun_ballAdd(0);
			}
			switch(i){
			case 1:	break;
			case 2:	sData.Seishun_ballPlus(2, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_007());	break;
			case 3:	sData.Seishun_ballPlus(3, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_008());	break;
			case 4:	sData.Seishun_ballPlus(4, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_009());	break;
			case 5:	sData.Seishun_ballPlus(5, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_010());	break;
			case 6:	sData.Seishun_ballPlus(6, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_011());	break;
			case 7:	sData.Seishun_ballPlus(7, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_012());	break;
			case 8:	sData.Seishun_ballPlus(8, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_013());	break;
			case 9:	sData.Seishun_ballPlus(9, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_003());
					sData.Seishun_ballPlus(9, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_018());	break;
			}
		}
		
		List<GameStageResult.ResultItem> _ResultItemList = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageResult.ResultItem;
		for(int i=0; i < _ResultItemList.Count; i++)
		{
			if(_ResultItemList[i].m_MapItemType != GameDef.MapItemType.SEISHUN) continue;
			sData.Seishun_ballPlus(_ResultItemList[i].m_Enum, _ResultItemList[i].m_Num);
		}
		
		sData.Gold += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetGold();

		for(int i = 0; i < _ResultItemList.Count; i++)
		{
			if(_ResultItemList[i].m_MapItemType != GameDef.MapItemType.COLLECTION) continue;
			sData.Collection += _ResultItemList[i].m_Num;
		}
		
		StartCoroutine(ProcDailySave());
	}
	
	protected void DailyChallengeSaveStageClear(){
		if(m_SaveExec==true){ return; }
		m_SaveDone=false;
		
		DailyChallengeSaveData	sData	= SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData;
		
		for(int i=0; i < sData.Nakama_lineAll(); i++){
			if(sData.Nakama_lineNum() <= i){
				sData.Nakama_lineAdd(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() == ((i + 1) * 10) ? 1 : 0);
			}
			if(sData.Nakama_lineGet(i) == 0){
				sData.Nakama_lineSet(i, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() == ((i + 1) * 10) ? 1 : 0);
			}
		}
		
		StartCoroutine(ProcDailySave());
	}
	
	protected bool IsSaveDone(){
		return m_SaveDone;
	}
	
	//=========================================================
	// ゲームセーブ
	//=========================================================
	private IEnumerator ProcSave(){
		
		if(m_SaveExec==true){ yield break; }
		m_SaveDone=false;

		SingletonMonoBehaviour<GameSave>.Instance.RequestSave ();
		
		//セーブ終了まで待ち
		yield return 0;
		while(SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave==false){
			yield return 0;
		}
		
		m_SaveExec=false;
		m_SaveDone=true;
	}
	
	//=========================================================
	// ゲームセーブ
	//=========================================================
	private IEnumerator ProcDailySave(){
		
		if(m_SaveExec==true){ yield break; }
		m_SaveDone=false;
		
		SingletonMonoBehaviour<DailyChallengeSave>.Instance.RequestSave();
		
		//セーブ終了まで待ち
		yield return 0;
		while(SingletonMonoBehaviour<DailyChallengeSave>.Instance.IsDoneSave==false){
			yield return 0;
		}
		
		m_SaveExec=false;
		m_SaveDone=true;
	}

	//-----------------------------------------------------
	protected bool ExecTutorial(GameDef.TutorialTrigger _Trigger){
		
		GameWorkTutorial _GWTutorial	= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial;
		List<CharaParts> _CharaPartslist = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindCharaAll(GameDef.MapObjChara.C_002);
		
		if(GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 1 ) //初期セットかつステージ１なら
		{
			//カーソルアイコンのABC強制設定とかその辺
				if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_2)
				&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_3)
				){
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, GameMapAtr.CellXYToAtrID(0,5));
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(3);
				}
				
				if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_3)
				&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4)
				){
					
					if(_CharaPartslist[0].GWChara.m_LineOrder == 0) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, _CharaPartslist[0].GWChara.m_AtrID);
					if(_CharaPartslist[1].GWChara.m_LineOrder == 0) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(1, _CharaPartslist[1].GWChara.m_AtrID);
					if(_CharaPartslist[2].GWChara.m_LineOrder == 0) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(2, _CharaPartslist[2].GWChara.m_AtrID);
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(4);
				}
				
				if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5)
				&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_6) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNumTotal() >= 3
				){
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, GameMapAtr.CellXYToAtrID(0,5));
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(3);
				}
				
				if((	SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4)
					&&  !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5)
					&& (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNumTotal() + SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().LockAllNum()) < 3
					)
					|| (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5)
					&&  !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_6)
					&&  SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNumTotal() < 3
					)
				){
					if(_CharaPartslist[0].GWChara.m_LineOrder == 0 && !_CharaPartslist[0].GWChara.m_MapOut) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, _CharaPartslist[0].GWChara.m_AtrID);
					if(_CharaPartslist[1].GWChara.m_LineOrder == 0 && !_CharaPartslist[1].GWChara.m_MapOut) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(1, _CharaPartslist[1].GWChara.m_AtrID);
					if(_CharaPartslist[2].GWChara.m_LineOrder == 0 && !_CharaPartslist[2].GWChara.m_MapOut) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(2, _CharaPartslist[2].GWChara.m_AtrID);
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(4);
					
					return false; //カーソルアイコンを表示させるために、ここで抜ける。キャラの動きをロック
				}
		}
		
		if(GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 4
		&&  !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_1)
		){
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(0, GameMapAtr.CellXYToAtrID(0,1));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(1, GameMapAtr.CellXYToAtrID(-1,0));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(2, GameMapAtr.CellXYToAtrID(0,0));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(3, GameMapAtr.CellXYToAtrID(1,0));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(4, GameMapAtr.CellXYToAtrID(-1,-1));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(5, GameMapAtr.CellXYToAtrID(0,-1));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(6, GameMapAtr.CellXYToAtrID(1,-1));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialCursorAtrID(7, GameMapAtr.CellXYToAtrID(0,-2));
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetTutorialY(4);
		}
		
		//2013.9.19 03ステージの宿舎以外にいるときはチュートリアルスキップ
		if(
			GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3
			&& SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetAtrID() != 841 //宿舎以外にいるとき
		)
		{
			if(
				(
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() == 0
					&& SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_1)
					&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_2)
				)
				//リトライの時は、ダイコンが発見された後にし終わったら抜ける
				||
				(
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetRetryNum() > 0
					&& SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_1)
					&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4)
				)
			){
				return false; //しばらくはチュートリアルメッセージが出ないように操作していても抜ける
			}
		}
		
		if(
			GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 4
			&& SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_1)
			&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_2)
			&& SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetPlusGauge() <= 0
		){
			return false; //しばらくはチュートリアルメッセージが出ないように操作していても抜ける
		}
		
		//---------------------------------------------------
		if(_GWTutorial.IsExistMessage(_Trigger)){
			
			StartCoroutine(ProcTutorialMessage());
			m_TutorialDone=false;
			return true;
			
		}else if(_GWTutorial.IsExistWindow(_Trigger)){
			
			StartCoroutine(ProcTutorialWindow(_Trigger));
			m_TutorialDone=false;
			return true;
		}
		return false;
	}
	
	//-----------------------------------------------------
	protected bool IsTutorialDone(){
		return m_TutorialDone;
	}
	
	//-----------------------------------------------------
	private IEnumerator ProcTutorialMessage(){
		
		GameWorkTutorial	_GWTutorial	= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial;
		
		int	_num=0;
		_GWTutorial.MessageNum=_num;
		
		while(_GWTutorial.OpenTutorialMessage()){
			
			yield return 0;
			while(_GWTutorial.IsOpenTutorialMessage()){
				yield return 0;
			}
			yield return 0;
			_num++;
			_GWTutorial.MessageNum=_num;
		}
		_GWTutorial.ProgressNext();
		_GWTutorial.MessageNum=-1;
		m_TutorialDone=true;
	}
	
	private IEnumerator ProcTutorialWindow(GameDef.TutorialTrigger _Trigger){
		
		GameWorkTutorial	_GWTutorial	= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial;
		
		if(_GWTutorial.OpenTutorialWindow(_Trigger)){
			
			yield return 0;
			while(_GWTutorial.IsOpenTutorialWindow()){
				yield return 0;
			}
			yield return 0;
		}
		AppSave.Doc.Save();
		m_TutorialDone=true;
	}

	#if UNITY_IPHONE || UNITY_ANDROID
	//-----------------------------------------------------
	protected void StopRec(GameMainData gmData){

		DebugCommon.LogWarning("StopRec()");

		// 起動していないか
		if(!gmData.RokugaStart)
		{
			return ;
		}

		// 既に終了している
		if(gmData.RokugaStop)
		{
			return ;
		}


		DebugCommon.LogWarning("LobiRecWrap.StopRecording");
		// Rokuga停止
		gmData.m_LobiRecWrap.StopRecoding();
		gmData.RokugaStop = true;
		gmData.RokugaSaveTimeOut = 0;
	}
	
	protected void PauseRec(GameMainData gmData){

	DebugCommon.LogWarning("PauseRec()");
		// 起動していないか
		if(!gmData.RokugaStart)
		{
			return ;
		}

		// 既に終了している
		if(gmData.RokugaStop)
		{
			return ;
		}

		// 既に一時停止中
		if (gmData.RokugaPause)
		{
			return;
		}

		DebugCommon.LogWarning("LobiRecWrap.PauseRecording");
		// Rokuga一時停止
		gmData.m_LobiRecWrap.PauseRecoding();
		gmData.RokugaPause = true;
	}

	protected void ResumeRec(GameMainData gmData){

		DebugCommon.LogWarning("ResumeRec()");
		// 起動していないか
		if (!gmData.RokugaStart)
		{
			return ;
		}

		// 既に終了している
		if (gmData.RokugaStop)
		{
			return ;
		}

		// 既に一時停止中でないとき
		if (!gmData.RokugaPause)
		{
			return;
		}

		DebugCommon.LogWarning("LobiRecWrap.ResumeRecording");
		// Rokuga再開
		gmData.m_LobiRecWrap.ResumeRecoding();
		gmData.RokugaPause = false;
	}
	#endif


	protected void UseItem(GameMainData gmData){
		StartCoroutine(ProcUseItem(gmData));
	}

	protected bool IsUseItemSync(){
		return m_UseItemSync;
	}

	private IEnumerator ProcUseItem(GameMainData gmData){
		m_UseItemSync = false;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.UseItem((GameDef.ItemType)gmData.m_GameWorkUI.UseItemID);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.TransUseItem(false);
		gmData.m_GameWorkTutorial.SetUseItemDisable();
		gmData.m_GameWorkTutorial.SetPermitItemEnable();
		
		Save();
		
		while(!IsSaveDone()){
			yield return 0;
		}
		
		yield return 0;
		
		//サイコロステーキ食ったら帰る
		if((GameStageData.Instance.AreaID == 1 && GameStageData.Instance.StageID == 3) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5)
		&& !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_7)
		){
			//何もしない。
		}else if(gmData.m_GameWorkItem.GetUseItemHash() != 0){
		
			//アイテム使用通信(リトライ時のみ)
			while(true) {
				NWItemUseGame nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWItemUseGame>();
				NetWorkSysPopStep nwpop = new NetWorkSysPopStep(); 
				
				//データを送信
				nw.Connect((int)gmData.m_GameWorkItem.GetUseItemID(), GameStageData.Instance.StageID, gmData.m_GameWorkItem.GetUseItemHash());
				
				//終了まで待機
				while(!nw.isDone()) {
					yield return 0;	
				}
		
				if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE)) {
					
					//リトライ処理待ち
					while(nwpop.IsSysPopShow()) {
						yield return 0;	
					}
		
					switch(nwpop.GetAfterStep) {
					//アプリ強制終了
					case NetWorkSysPopStep.AFTER_STEP.ABORT:
						SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemUseGame>();
						if(IsMaintenance(nw.GetErrorStatus())) {
							while(true) {
						    	yield return 0;
						    }
						}else{
							SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameTitle", 0.3f);
							yield return 0;
							yield break;
						}
						
					//リトライ
					case NetWorkSysPopStep.AFTER_STEP.RETRY:
					default:
						SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemUseGame>();
						yield return 0;
						break;
					}
				} else {
					SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemUseGame>();
					yield return 0;
					break;
				}
			}
		}
		//チュートリアル出覚への職場さんへのセリフ処理時、アイテム使うとメッセージ表示のタイミングがずれることがあるので、いったん待つ。
		yield return new WaitForSeconds(1);
		m_UseItemSync = true;
	}

	protected bool IsMaintenance(NetWorkError.ErrorStatus errorStatus) {
		switch(errorStatus) {
		case NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW:
		case NetWorkError.ErrorStatus.MAINTENANCE:
				return true;
		}
		return false;
	}
}
