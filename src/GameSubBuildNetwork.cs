/*
 * Runs the network requests needed before a stage is built, as a step machine driven by repeated
 * SubStep calls. INIT starts the game-start coroutine and WAIT polls m_bNwGameStart until the
 * coroutine clears it. USERDATAHOME then starts the user-home coroutine, and USERDATAHOME_SYNC
 * polls m_bNwUserDataHome before returning BUILD_MAP. Each coroutine connects, waits for the
 * reply, and on error shows a popup, then retries, goes to the title scene or stops during
 * maintenance. On success the replies are copied into menu data and into game work data shared
 * through singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameSubBuildNetwork : GameSubBase {

	public enum STEP
	{
		INIT,
		WAIT,

		USERDATAHOME,
		USERDATAHOME_SYNC,
		END
	};

	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
		switch (GetSubStep()) {
			case (int)STEP.INIT :
			// With DebugFlag 1 the game-start request and its item list are skipped entirely, and
			// only the user-home request runs.
			if (SingletonMonoBehaviour<GameSave>.Instance.GetData.DebugFlag == 1) {	//テスト時はゲームスタートプロトコル通らない
				SetSubStep((int)STEP.USERDATAHOME);
				break;																//シーケンス飛ばす
			}
			// Set before the coroutine starts, so WAIT cannot see a stale false; only the
			// coroutine's resume and success paths clear it.
			m_bNwGameStart = true;
			//NetWorkHelperからProtocolを検索
			//===================================
			StartCoroutine(ReqGameStart(gmData));
			//-----------------------------------
			SetSubStep((int)STEP.WAIT);
			break;
			case (int)STEP.WAIT :
			// On the paths that leave for the title scene the flag stays true, so this step never
			// moves on.
			if ( m_bNwGameStart ) {
				break;
			}
			SetSubStep((int)STEP.USERDATAHOME);
			break;
			//=========================
			case (int)STEP.USERDATAHOME :
			m_bNwUserDataHome = true;
			//NetWorkHelperからProtocolを検索
			//===================================
			StartCoroutine(ReqUserDataHome());
			//-----------------------------------
			SetSubStep((int)STEP.USERDATAHOME_SYNC);
			break;
			case (int)STEP.USERDATAHOME_SYNC :
			if ( m_bNwUserDataHome ) {
				break;
			}
			// END lets any further call return BUILD_MAP straight away without starting another
			// request.
			SetSubStep((int)STEP.END);
			return GameMain.STEP.BUILD_MAP;
			//=========================
			case (int)STEP.END :
			return GameMain.STEP.BUILD_MAP;
		}
		return GameMain.STEP.LOOP;
	}

	//-----------------------------------
	private	bool m_bNwGameStart;

	/// <summary>
	/// Sends the game-start request, unless the stored home reply already points at this stage, and
	/// retries for as long as the error popup asks to.
	/// </summary>
	private IEnumerator ReqGameStart(GameMainData gmData)
	{
		//途中再開調査 ここまで
		NWUserDataHome _NWUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();
		if ( _NWUserDataHome != null ) {
			if ( _NWUserDataHome.GetRespons != null ) {
				if ( _NWUserDataHome.GetRespons.goto_stage_flag != null ) {
					int _stageId = StringConvert.GetInt(_NWUserDataHome.GetRespons.goto_stage_flag);
					// A matching goto_stage_flag means the stage was saved and can be resumed, so
					// no save and no request are made.
					if ( _stageId == GameStageData.Instance.StageID ) {	//セーブできてる。このまま再開
						m_bNwGameStart = false;
						yield break;
					}
				}
			}
		}

		//取得アイテム ここから
		GetItemRecord(gmData);
//============

		uint   _HashID = 0;
		// Unity's integer Random.Range excludes its maximum, so this gives 0 to 63 and the next
		// line gives 0 to 511.
		int    u6bit   = Random.Range( 0, 64);
		int    d9bit   = Random.Range( 0, 512);
		int    _a0     = ( GameStageData.Instance.AreaID  & 8191 );
		int    _a1     = ( GameStageData.Instance.StageID & 15   );
		// Packs four fields into 32 bits: u6bit in bits 26 to 31, the area in 13 to 25, the stage
		// in 9 to 12 and d9bit in 0 to 8. They never overlap, so the sum acts like an OR. For
		// example u6bit 1, area 3, stage 2 and d9bit 5 give 67108864 + 24576 + 1024 + 5 =
		// 67134469. With u6bit of 32 or more the int sum goes negative, but in the default
		// unchecked context the cast keeps the bit pattern.
		_HashID = (uint)((u6bit << 26) + (_a0 << 13) + (_a1 << 9) + d9bit);

		// The save finishes before any request is sent.
		Save();	//リトライ前にセーブ
		yield return 0;

		while ( !IsSaveDone() ) {	//セーブ完了待ち
			yield return 0;
		}

		//ゲームスタートプロトコル試行
		while ( true ) {
			// The hash and item list are built once, before this loop, so every retry sends the
			// same values.
			NWGameStart _NWGameStart = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWGameStart>();
			_NWGameStart.Connect( GameStageData.Instance.AreaID,
								  GameStageData.Instance.StageID,
								  m_PutItemRecList.ToArray(),
								  _HashID,
								  GameStageData.Instance.StageLevel,
								  GameStageData.Instance.FriendSelect
			);

			//完了待ち
			while ( !_NWGameStart.isDone() ) {
				yield return null;
			}

			//エラー処理
			NetWorkSysPopStep NwSysPop = new NetWorkSysPopStep();

			//期間外エラー
			if ( _NWGameStart.GetErrorStatus() == NetWorkError.ErrorStatus.AREA_OUT_OF_PERIOD &&
				 NwSysPop.ShowNetWorkError( _NWGameStart.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) ) {
				SingletonMonoBehaviour<TipsManager>.Instance.SetActive( false );
				SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading( false );

				while ( NwSysPop.IsSysPopShow() ) {
					yield return 0;
				}
				while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ) {
					yield return 0;
				}
				if ( IsMaintenance(_NWGameStart.GetErrorStatus())){
					// Maintenance stops this coroutine forever while it keeps yielding, and
					// nothing after this runs.
					while (true){	//メンテナンス中は動かせない
						yield return 0;
					}
				}
				DebugCommon.LogWarning("期間外イベントステージです.");

				GameSaveData _gsData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
				// The save state is reset to NoGame and written before the title scene is
				// requested.
				_gsData.GameState = GameSaveData.GameStateE.NoGame;
				SingletonMonoBehaviour<GameSave>.Instance.RequestSave();	//セーブデータ初期化の要求
				yield return 0;
				while ( ! SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave ) {
					yield return 0;
				}
				SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
				yield break;
			}

			//エラー処理(システムポップアップ表示
			if ( NwSysPop.ShowNetWorkError( _NWGameStart.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.RETRY_CLOSE ) ) {
				SingletonMonoBehaviour<TipsManager>.Instance.SetActive( false );
				SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading( false );

				while ( NwSysPop.IsSysPopShow() ) {
					yield return 0;
				}
				while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ) {
					yield return 0;
				}

				// ABORT goes to the title scene; any other choice after the popup falls through to
				// a retry.
				if ( NwSysPop.GetAfterStep == NetWorkSysPopStep.AFTER_STEP.ABORT ) {
					if ( IsMaintenance(_NWGameStart.GetErrorStatus()) ){
						while (true){	//メンテナンス中は動かせない
							yield return 0;
						}
					}
					SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
					yield return 0;
					yield break;
				}
				// The failed request object is removed from the helper before the loop fetches one
				// again and reconnects.
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameStart>();
				yield return 0;
				continue;
			} else {
				m_bNwGameStart = false;

				//誰の?
				if ( GameStageData.Instance.FriendSelect < 1 ) {
					//自分
					bool _IsEvent = GameStageData.Instance.IsEvent;
					TapjoyManager.EventKind _EvKind = TapjoyManager.EventKind.GAME_PLAY;
					if ( _IsEvent ) {
						_EvKind = TapjoyManager.EventKind.EVENT_PLAY;
					}
					int area_id=GameStageData.Instance.AreaID;
					int stage_id=GameStageData.Instance.StageID;
					int level=GameStageData.Instance.StageLevel;

					SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( _EvKind,area_id,stage_id,level );
				} else {
					//ヘルプ
					TapjoyManager.EventKind _EvKind = TapjoyManager.EventKind.GAME_PLAY_STAGE_ONLY;
					int area_id=GameStageData.Instance.AreaID;
					int stage_id=GameStageData.Instance.StageID;
					int friend=GameStageData.Instance.FriendSelect;
					
					SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame( _EvKind,area_id,stage_id,friend);
				}


				//取得したリソースをメニューデータに上書き
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().SetData_Reward ( _NWGameStart);
				SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWGameStart>();
				yield return null;
				break;
			}
		}
	}

	/// <summary>
	/// SerializeField exposes the private list in the Unity inspector; GetItemRecord replaces it on
	/// each call.
	/// </summary>
	[SerializeField]
	private List<NWGameStart.PutItemRecord>		m_PutItemRecList;

	/// <summary>
	/// Builds one record per map item, pairing its type, parameter and capsule kind with the item's
	/// hash.
	/// </summary>
	private void GetItemRecord(GameMainData gmData)
	{
		int	_MaxMapItem ;
		//mapItemの数分回す
		_MaxMapItem = gmData.m_GameWorkMapItem.GetGWMapItemNum();

		// An empty map leaves an empty list, and an empty array is then sent.
		m_PutItemRecList = new List<NWGameStart.PutItemRecord>();
		for (int i = 0; i < _MaxMapItem; i++) {
			NWGameStart.PutItemRecord _Rec = new NWGameStart.PutItemRecord();

			GameWorkMapItem.GWMapItem	_GWMapItem ;
			_GWMapItem = gmData.m_GameWorkMapItem.GetGWMapItem( i );
		
			switch ( (GameDef.MapItemType)_GWMapItem.m_MapItemType ) {
			case GameDef.MapItemType.GOLD:
				_Rec.ArgItemType = NWGameStart.ItemType.GOLD;
				_Rec.ArgItemParam = _GWMapItem.m_Param;
				_Rec.ArgCapsuleType = NWGameStart.CapsuleType.NONE;
				break;
			case GameDef.MapItemType.SEISHUN:
				_Rec.ArgItemType = NWGameStart.ItemType.SEISHUNBALL;
				_Rec.ArgItemParam = _GWMapItem.m_Param;
				_Rec.ArgCapsuleType = NWGameStart.CapsuleType.NONE;
				break;
			case GameDef.MapItemType.COLLECTION:
				_Rec.ArgItemType = NWGameStart.ItemType.COLLECTION;
				_Rec.ArgItemParam = _GWMapItem.m_Param;
				_Rec.ArgCapsuleType = NWGameStart.CapsuleType.NONE;
				break;
			case GameDef.MapItemType.CAPSULE:
				{
					_Rec.ArgItemType = NWGameStart.ItemType.NONE;
					_Rec.ArgItemParam = 0;
					// For a capsule the parameter only picks the kind: 0 gives GOLD and any other
					// value gives SILVER, and the item type and parameter are sent as NONE and 0.
					if(_GWMapItem.m_Param == 0){
						_Rec.ArgCapsuleType = NWGameStart.CapsuleType.GOLD;
					}else{
						_Rec.ArgCapsuleType = NWGameStart.CapsuleType.SILVER;
					}
				}
				break;
			case GameDef.MapItemType.ITEM:
				{
					_Rec.ArgItemType = NWGameStart.ItemType.ITEM;
					_Rec.ArgItemParam = _GWMapItem.m_Param;
					_Rec.ArgCapsuleType = NWGameStart.CapsuleType.NONE;
				}
				break;
			default:
				DebugCommon.LogError("ItemList ServerType Undefine." + (int)_GWMapItem.m_MapItemType );
				// continue skips setting the hash and adding the record, so unknown types are left
				// out of the request.
				continue;	//データがおかしい時は配列に入れない
			}

			_Rec.ArgHashID = _GWMapItem.m_Hash;
			m_PutItemRecList.Add(_Rec);
		}
	}

//-----------------------------------

	// サーバからデータを取得してください.
	private bool	m_bNwUserDataHome;		//	待機用

	/// <summary>
	/// Requests the user-home data and, on success, fills the menu data and the game work data from
	/// the reply, then clears m_bNwUserDataHome as its final step.
	/// </summary>
	private IEnumerator ReqUserDataHome()
	{
		//NetWorkHelperからProtocolを検索
		//===================================
		NWUserDataHome NwUserDataHome = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();

		//-----------------------------------
		if ( AppData.Doc.IsFbLink() ) {
			string _FbAccount = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			string _FbToken = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
			if ( _FbAccount == null ) {
				_FbAccount = string.Empty;
			}
			if ( _FbToken == null ) {
				_FbToken = string.Empty;
			}
			NwUserDataHome.Connect(_FbAccount, _FbToken);
		} else {
			NwUserDataHome.Connect(string.Empty, string.Empty);
		}

		//完了待ち
		while ( !NwUserDataHome.isDone() ) {
			yield return null;
		}

		//エラー処理
		NetWorkSysPopStep NwSysPop = new NetWorkSysPopStep();
		// Errors here use the CLOSE popup only, so there is no retry: the code either goes to the
		// title scene or stops during maintenance.
		if (NwSysPop.ShowNetWorkError(NwUserDataHome.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE)) {
			SingletonMonoBehaviour<TipsManager>.Instance.SetActive( false );
			SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading( false );

			while (NwSysPop.IsSysPopShow()) {
				yield return 0;
			}
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) {
				yield return 0;
			}
			if ( IsMaintenance(NwUserDataHome.GetErrorStatus()) ){
				while (true){	//メンテナンス中は動かせない
					yield return 0;
				}
			}
			SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
			yield break;
		}

		// The three menu data sets are filled from the reply before the ImportMenuData and Setup
		// calls below run.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData(NwUserDataHome);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().SetData(NwUserDataHome);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().SetData(NwUserDataHome);
		// These calls use the GameMainData singleton instance, not a passed-in gmData.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.ImportMenuData( );
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.Setup();

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.ClearArea_1 = AppData.IsClearArea_1( NwUserDataHome );	//チュートリアルランド1クリア状況取得

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ImportMenuData();	//残り回数関係	
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.ImportMenuData();	//ミッション	
		//デビル依頼回数
		int _SsexLevel	=StringConvert.GetInt( NwUserDataHome.GetRespons.ssex_level );
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Get_SSEX_info(_SsexLevel);

		
		// The avatar increases run after ImportMenuData on the game status.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Avatar_TurnAdd();	//アバターによる残り回数増加
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Avatar_HeartFour();	//アバターによるハート回復増加

		SingletonMonoBehaviour<AvatarManager>.Instance.PrepareGame(
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.AvatarHead
			,SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.AvatarBody
			,SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.AvatarLeg );	//ゲーム用アバターデータ設定

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		// Cleared only after all the data above is set, so USERDATAHOME_SYNC moves on only once
		// setup is complete.
		m_bNwUserDataHome = false;
		yield return null;
	}

}
