/*
 * Manages the characters on a map. It builds them over several frames from GameWorkChara data,
 * links the player, the dog and the marching line, and then drives their per-frame updates, status
 * effects and footstep sounds each frame. Callers run Init, then call Prepare once per frame until
 * it returns true, then call Setting once. PrepareDance, SyncPrepareDance and SettingDance follow
 * the same pattern for the dance animations. m_CharaPartsList is the shared roster that the bulk
 * methods loop over, fetching each character's CharaControl to issue actions, while player-only
 * calls go through m_CharaPartsPlayer. Release tears the built characters down.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaManager : MonoBehaviour 
{
	/// <summary>
	/// Upper limit on how many characters one Prepare call clones, so a large cast is spread over
	/// several frames instead of stalling one.
	/// </summary>
	public		readonly int SYNC_BUILD_NUM		= 25;

	public static Vector3 ScaleAdj				= new Vector3( 1.5f, 1.5f, 1.5f);

	/// <summary>
	/// Holds the cloned root objects, added in step with m_CharaPartsList by Prepare; once Update
	/// sorts m_CharaPartsList for Z order, the two lists no longer share indices, so only walk this
	/// one for destruction.
	/// </summary>
	[SerializeField]public		List<GameObject>	m_GameObjectList	= new List<GameObject>();
	[SerializeField]public		List<CharaParts>	m_CharaPartsList	= new List<CharaParts>();

	[SerializeField]public		GameObject			m_PrefabCharaParts = null;
	[SerializeField]public		GameObject			m_PrefabCharaAnimManager = null;

	[SerializeField]public		CharaAnimManager	m_CharaAnimManager = null;

	/// <summary>
	/// Index of the next GWChara that Prepare will build; it persists between calls so building
	/// resumes where the previous frame stopped.
	/// </summary>
	[SerializeField]private int			m_PrepareCount = 0;
	/// <summary>
	/// Filled by Setting from the character whose IsPlayer is true; if several match, the last one
	/// in GWChara order wins, and the same holds for m_CharaPartsDog with IsDog.
	/// </summary>
	[SerializeField]private CharaParts	m_CharaPartsPlayer = null;
	[SerializeField]private CharaParts	m_CharaPartsDog = null;
	/// <summary>
	/// Set by Setting or SetNeedSort and consumed by the next Update, so a single re-sort happens
	/// per frame however many requests arrive.
	/// </summary>
	[SerializeField]private bool		m_NeedSort = false;
	/// <summary>
	/// Starts at 0, so the first SetActSpeed(1.0f) differs from it and is pushed to every
	/// character.
	/// </summary>
	[SerializeField]private float		m_ActSpeed = 0.0f;
	[SerializeField]private CharaEffect	m_CharaEffect = null;


//===========================================================================
	public void SetNeedSort()
	{ m_NeedSort = true; }



	
//===========================================================================
	public float ActSpeed
	{
		get { return m_ActSpeed; }
	}



//===========================================================================
	[SerializeField]private	CharaAnim.Motion		m_DanceH_Motion;
	public		CharaAnim.Motion		DanceH_Motion
	{
		set { m_DanceH_Motion = value; }
		get { return m_DanceH_Motion; }
	}

	/// <summary>
	/// Awake sets this to 21, which SetupDance treats as "no override"; any other value is cast
	/// straight to a CharaAnim.Motion and replaces the crew-size-based choice.
	/// </summary>
	[SerializeField]private	int		m_ForceMotion = 0;
	public		int		ForceMotion
	{
		set { m_ForceMotion = value; }
		get { return m_ForceMotion; }
	}



//===========================================================================
	[SerializeField]private	bool	m_IsFootStep = false;
	/// <summary>
	/// Frames left until the next footstep sound may play; 0 means one plays on the next frame that
	/// footsteps are enabled.
	/// </summary>
	[SerializeField]private	int		m_FootStepCounter = 0;
	/// <summary>
	/// Only a call made during this frame's UpdateFrame loop takes effect, because Update clears
	/// the flag just before that loop and checks it right after.
	/// </summary>
	public void			SetFootStepEnable()
	{ m_IsFootStep = true; }

	// 初期化を開始する.
	private void Awake() 
	{
		m_CharaPartsList           	= new List<CharaParts>();
		m_CharaPartsPlayer      		= null;
		m_CharaPartsDog      		= null;

		// The effect component is added at runtime here, so the null checks in the Effect and
		// ForceOff methods only matter if they are called before Awake has run.
		m_CharaEffect	= gameObject.AddComponent<CharaEffect>();

		m_ForceMotion = 21;

		m_DanceH_Motion	= CharaAnim.Motion.EMPTY;
	}

	// 開始
	private void Start() 
	{
	}

	// 更新
	private void Update() 
	{
		if( m_NeedSort == true )
		{ // ZOrder用のソート
			// Sort uses SortCharaParts, ascending by SortOrder, so characters with smaller
			// SortOrder come first in every later loop over the roster.
			m_CharaPartsList.Sort( SortCharaParts);	
			m_NeedSort = false;
		}


		//----------------------------------------------
		m_IsFootStep = false;
		// Clearing m_IsFootStep just before this loop means footsteps stay enabled only if some
		// character re-enables them during its UpdateFrame this frame.
		foreach( CharaParts chara in m_CharaPartsList)
		{
			chara.UpdateFrame();
		}
		//----------------------------------------------


		//----------------------------------------------
		bool	flag = false;
		// The item aura is shown when any of the four listed item effects has a positive value,
		// and hidden when none does.
		GameWorkItem	itemWork = GameMainData.Instance.m_GameWorkItem;

		if( itemWork.GetItemAffect( GameDef.ItemType.I_005) > 0)
		{ flag = true; }
		if( itemWork.GetItemAffect( GameDef.ItemType.I_006) > 0)
		{ flag = true; }
		if( itemWork.GetItemAffect( GameDef.ItemType.I_007) > 0)
		{ flag = true; }
		if( itemWork.GetItemAffect( GameDef.ItemType.I_016) > 0)
		{ flag = true; }
		m_CharaEffect.SetItemEffect( flag);
		//----------------------------------------------


		//----------------------------------------------
		flag = false;
		// The avatar aura follows the same rule: any one of the three avatar effects being active
		// turns it on.
		GameWorkAvatar	avatarWork = GameMainData.Instance.m_GameWorkAvatar;
		
		if( avatarWork.GetAvatarAffect_002() > 0)
		{ flag = true; }
		if( avatarWork.GetAvatarAffect_006() == true)
		{ flag = true; }
		if( avatarWork.GetAvatarAffect_017() > 0)
		{ flag = true; }
		m_CharaEffect.SetAvatarEffect( flag);
		//----------------------------------------------


		//----------------------------------------------
		flag = false;
		GameWorkGameStatus	statusWork = GameMainData.Instance.m_GameWorkGameStatus;

		// Three outcomes: gauge below the threshold turns both EXP effects off, because flag is
		// still false here; gauge at or above it with the flag unset shows only the pre-EXP
		// effect; with the flag set, only the EXP effect shows.
		if( statusWork.GetSeishunGauge() >= statusWork.Get_FENBENO_NEED())
		{ // 青春MAX
			if( statusWork.GetFenbeNoFlag() == false)
			{ // 青春EXPステータス付与可能
				m_CharaEffect.SetPreEXPEffect( true);
				m_CharaEffect.SetEXPEffect( false);
			}
			else
			{ // 青春EXPステータス中
				m_CharaEffect.SetPreEXPEffect( false);
				m_CharaEffect.SetEXPEffect( true);
			}
		}
		else
		{
			m_CharaEffect.SetPreEXPEffect( flag);
			m_CharaEffect.SetEXPEffect( flag);
		}
		//----------------------------------------------


		//----------------------------------------------
		if( m_IsFootStep == true)
		{
			// The sound plays when the counter is 0; it is then set to 7 and at once decremented
			// to 6, so it reaches 0 again six frames later and plays every 7 frames while
			// footsteps continue. Stopping resets it to 0, so the first step after a pause sounds
			// immediately.
			if( m_FootStepCounter == 0)
			{
				CharaControl	playerControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
				if( playerControl.IsStepMud == true)
				{
					AudioManager.Instance.PlaySE( "SE_Gimmick_Mud");
				}
				else
				{
					// Crew size picks the step sound: 0–4 gives A, 5–9 gives B, 10 and above gives
					// C; mud overrides all of them.
					int	nakamaNum = statusWork.GetNakamaNum();
					if( nakamaNum < 5)
					{
						AudioManager.Instance.PlaySE( "SE_Footstep_A");
					}
					else if( nakamaNum < 10)
					{
						AudioManager.Instance.PlaySE( "SE_Footstep_B");
					}
					else
					{
						AudioManager.Instance.PlaySE( "SE_Footstep_C");
					}
				}
				m_FootStepCounter = 7;
			}
			if( m_FootStepCounter > 0)
			{
				m_FootStepCounter --;
			}
		}
		else
		{
			m_FootStepCounter = 0;
		}
		//----------------------------------------------
	}

	/// <summary>
	/// Ascending comparison by SortOrder for List.Sort; a negative result places a before b.
	/// </summary>
	static int	SortCharaParts( CharaParts a, CharaParts b)
	{
		return a.SortOrder - b.SortOrder;
	}



//===========================================================================
	//-------------------------------------------------
	// バックグラウンドや解放できるメモリがないと判断した時に呼ばれる.
	// 解放できるメモリがあれば開放する.
	//-------------------------------------------------
	public void Release()
	{
		DebugCommon.Log( "CharaManager.Release()");

		// Drops the camera focus first, since it may point at a character that is about to be
		// destroyed.
		if( SingletonMonoBehaviour<GameCameraManager>.Instance != null)
		{
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus( null);
		}

		// リソース本体
		foreach( CharaParts chara in m_CharaPartsList)
		{
			// Each character releases its own resources before its game object is destroyed below.
			chara.Release();
		}


		// 上記のリソースを使って生成したキャラ
		foreach( GameObject go in m_GameObjectList)
		{
			// Skips entries already destroyed elsewhere, which Unity's overloaded null check
			// reports as null.
			if( go != null)
			{
				Destroy( go);
			}
		}
		m_GameObjectList.Clear();
		m_CharaPartsList.Clear();

		if( m_CharaAnimManager != null)
		{
			// The anim manager is released but stays referenced, so a later Prepare skips creating
			// it and goes straight to waiting on SyncPrepare.
			m_CharaAnimManager.Release();
		}
	}



//===========================================================================
	public void Init()
	{
		// Must run before a new Prepare sequence, because Prepare resumes building from
		// m_PrepareCount.
		m_PrepareCount = 0;
	}

	//-------------------------------------------------
	// 非同期読み込みを行うメソッド
	// 同期読み込みを複数フレームに渡って行う
	//
	// return : True = 準備完了
	//-------------------------------------------------
	public bool Prepare( GameWorkChara _GameWorkChara)
	{
		int counter = 0;

		// The first call only creates the anim manager and starts its preparation, then returns
		// false so building waits for later frames.
		if( m_CharaAnimManager == null)
		{ // キャラアニメコントローラ生成
			GameObject	go = PrefabController.CloneAsChildren( m_PrefabCharaAnimManager, transform, PrefabController.CloneMode.FollowParent);
			m_CharaAnimManager = go.GetComponent<CharaAnimManager>();
			m_CharaAnimManager.Prepare();

			return false;
		}

		if( (m_CharaAnimManager != null) && (m_CharaAnimManager.SyncPrepare() == false))
		{ // キャラアニメの設定が完了していない
			return false;
		}


		// Builds characters from m_PrepareCount onward, at most SYNC_BUILD_NUM per call. For
		// example, 60 characters take three calls building 25, 25 and 10, which return false,
		// false and true.
		for( int i = m_PrepareCount; i < _GameWorkChara.GetGWCharaNum(); i ++)
		{
			GameWorkChara.GWChara	gwChara = _GameWorkChara.GetGWChara( i);
			GameObject	go = PrefabController.CloneAsChildren( m_PrefabCharaParts, transform, PrefabController.CloneMode.FollowParent);
			CharaParts	chara = go.GetComponent<CharaParts>();
			m_GameObjectList.Add( go);
			m_CharaPartsList.Add( chara);
			// Stores the new CharaParts on its GWChara so Setting, SettingDance and the line
			// ordering can later reach it by GWChara index.
			gwChara.m_CharaParts = chara;

			chara.Create( gwChara.m_Enum);


			m_PrepareCount ++;
			counter ++;
			if( counter >= SYNC_BUILD_NUM)
			{ // 一度に生成する量
				break;
			}
		}

		// True is returned only once every GWChara has been built; an empty GWChara list reports
		// ready as soon as the anim manager is prepared.
		if( m_PrepareCount < _GameWorkChara.GetGWCharaNum())
		{
			return false;
		}

		return true;
	}

	//-------------------------------------------------
	// 非同期読み込み終了後に1回だけコールされるメソッド.
	//-------------------------------------------------
	public void Setting( GameWorkChara _GameWorkChara)
	{
		// Every GWChara must already have m_CharaParts filled in by Prepare, since each one is
		// dereferenced here without a check.
		for( int i = 0; i < _GameWorkChara.GetGWCharaNum(); i ++)
		{
			GameWorkChara.GWChara	gwChara = _GameWorkChara.GetGWChara( i);

			CharaParts	chara = gwChara.m_CharaParts;
			chara.Setting( gwChara);

			if( chara.IsPlayer() == true)
			{
				m_CharaPartsPlayer = chara;
			}
			if( chara.IsDog() == true)
			{
				m_CharaPartsDog = chara;
			}
		}

		// Without a player the method stops here, so no line is formed, CharaEffect is not placed
		// and no sort is requested.
		if( m_CharaPartsPlayer == null)
		{
			DebugCommon.LogError( string.Empty + GameStageData.Instance.MapCode + ":プレイヤーキャラが設定されていない!");
			return;
		}



		List<GameWorkChara.GWChara> lineList = new List<GameWorkChara.GWChara>();
		lineList.Clear();

		for( int i = 0; i < _GameWorkChara.GetGWCharaNum(); i ++)
		{
			GameWorkChara.GWChara	gwChara = _GameWorkChara.GetGWChara( i);
			// Only characters with a positive m_LineOrder join the player's line; 0 or below means
			// they are not in it.
			if( gwChara.m_LineOrder > 0)
			{
				lineList.Add( gwChara);
			}
		}
		if( lineList.Count > 0)
		{
			DebugCommon.Log( "隊列化:" + lineList.Count);

			// 隊列順に並べる.
			lineList.Sort( (a,b) => 
			{
				// Ascending line order; for example, orders 3, 1 and 2 are attached to the player
				// as 1, 2, 3.
				return a.m_LineOrder - b.m_LineOrder;
			});

			foreach( GameWorkChara.GWChara targetChara in lineList)
			{
				m_CharaPartsPlayer.SettingLineAdd( targetChara.m_CharaParts);
			}
		}
		lineList.Clear();
		lineList = null;

		// キャラの吹き出し位置を更新する
		m_CharaEffect.Setting( m_CharaPartsPlayer.GetTransform());

		m_NeedSort = true;
	}



//===========================================================================
	public void PrepareDance()
	{
		// Relies on Prepare having already created m_CharaAnimManager.
		m_CharaAnimManager.PrepareDance();
	}
	//-------------------------------------------------
	public bool SyncPrepareDance()
	{
		return m_CharaAnimManager.SyncPrepareDance();
	}
	//-------------------------------------------------
	public void SettingDance( GameWorkChara _GameWorkChara)
	{
		// Runs after SyncPrepareDance reports ready, and like Setting it needs every GWChara to
		// have its CharaParts.
		for( int i = 0; i < _GameWorkChara.GetGWCharaNum(); i ++)
		{
			GameWorkChara.GWChara	gwChara = _GameWorkChara.GetGWChara( i);

			CharaParts	chara = gwChara.m_CharaParts;
			chara.SettingDance();
		}
	}
	//-------------------------------------------------



//===========================================================================
	public CharaParts FindPlayer()
	{
		return m_CharaPartsPlayer;
	}

	public CharaParts FindDog()
	{
		return m_CharaPartsDog;
	}

	/// <summary>
	/// Returns the first match in the current roster order, which follows SortOrder once a sort has
	/// run, or null if no character has that type.
	/// </summary>
	public CharaParts Find( GameDef.MapObjChara _CharaType)
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			if( charaControl.CharaType == _CharaType)
			{
				return chara;
			}
		}
		return null;
	}
	public List<CharaParts> FindCharaAll( GameDef.MapObjChara _CharaType)
	{
		List<CharaParts>	ret = new List<CharaParts>();

		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			if( charaControl.CharaType == _CharaType)
			{
				ret.Add( chara);
			}
		}
		return ret;
	}

	//-------------------------------------------------
	/// <summary>
	/// 指定のスクリーン位置にいるキャラを返す.
	/// </summary>
	/// <param name="_PosScreen"></param>
	/// <returns></returns>
	public CharaParts FindByScreenPosition( Vector3 _PosScreen, GameDef.MapObjChara _CharaType = GameDef.MapObjChara.C_000)
	{
		// The ray goes through Camera.main at the given screen point and collects every collider
		// hit along it.
		Ray				ray = Camera.main.ScreenPointToRay( _PosScreen);
		RaycastHit[]	hits = Physics.RaycastAll( ray);

		if( hits == null)
		{ // 何もない
			return null;
		}


		// ヒットしたものを一つずつチェック
		for( int i = 0; i < hits.Length; i ++)
		{
			// RaycastAll does not order its hits by distance, so the first acceptable hit in array
			// order is returned, not necessarily the nearest one.
			if( hits[i].collider == null)
			{
				continue;
			}
			GameObject	go = hits[i].collider.gameObject;

			if( go == null)
			{
				continue;
			}
			CharaParts	chara = go.GetComponent<CharaParts>();
			// A collider without a CharaParts on the same object is logged and skipped instead of
			// ending the search.
			if( chara == null)
			{
				DebugCommon.LogError( "CharaParts.FindByScreenPosition() error.");
				continue;
			}

			//--------------------
			if( _CharaType == GameDef.MapObjChara.C_000)
			{
				return chara;
			}
			if( chara.GWChara.m_Enum == _CharaType)
			{
				return chara;
			}
		}
		return null;
	}



//===========================================================================
	public bool IsAct()
	{
		// True as soon as any one character reports IsAct; false for an empty roster.
		foreach( CharaParts chara in m_CharaPartsList)
		{
			if( chara.IsAct() == true)
			{
				return true;
			}
		}
		return false;
	}



//===========================================================================
	public void SetShowPlayer( bool flag)
	{
		m_CharaPartsPlayer.GWChara.m_Visible = flag;
	}
	public void SetShowAll( bool flag)
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			// The dog keeps its current visibility; everyone else, the player included, is
			// switched, and the player's rope follows the flag too.
			if( chara.IsDog() == true)
			{ // 犬キャラは例外
			}
			else
			{
				chara.SetShow( flag);
			}
		}

		m_CharaPartsPlayer.SetShowRope( flag);
	}

	public void SetEnableEquipPlayer( bool flag)
	{
		m_CharaPartsPlayer.SetEnableEquip( flag);
	}



//===========================================================================
	public void StartCharaMove()
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();

			// The player always starts its route. Non-players get no action while avatar effect
			// 006 is active, and types not listed in the switch get no action either.
			if( charaControl.IsPlayer == true)
			{
			 	charaControl.ActWalkRoute();
			}
			else if( GameMainData.Instance.m_GameWorkAvatar.GetAvatarAffect_006() == true)
			{ // アバター効果に、遭遇キャラ速度が停止というものが有る場合、停止させる
			}
			else
			{
				switch( charaControl.CharaType)
				{
				case GameDef.MapObjChara.C_002:
				case GameDef.MapObjChara.C_003:
				case GameDef.MapObjChara.C_004:
				case GameDef.MapObjChara.C_005:
				case GameDef.MapObjChara.C_006:
				case GameDef.MapObjChara.C_007:
				case GameDef.MapObjChara.C_008:
				case GameDef.MapObjChara.C_009:
				case GameDef.MapObjChara.C_010:
				case GameDef.MapObjChara.C_011:
				case GameDef.MapObjChara.C_012:
				case GameDef.MapObjChara.C_013:
				case GameDef.MapObjChara.C_014:
				case GameDef.MapObjChara.C_015:
				case GameDef.MapObjChara.C_202:
				 	charaControl.ActWalkRandom();
					break;

				case GameDef.MapObjChara.C_016:
				 	charaControl.ActWarpRandom();
					break;

				case GameDef.MapObjChara.C_017:
				 	charaControl.ActApproachWalk();
					break;
				}
			}
		}

		// Speed is set after the actions are issued; SetActSpeed does nothing if the speed is
		// already 1.0.
		SetActSpeed( 1.0f);
	}

	public void StartDogAwake()
	{
		// Maps without a dog make the dog starters and IsDogHouse quietly do nothing or return
		// false.
		if( m_CharaPartsDog == null)
		{
			return;
		}
		CharaControl	charaControl = m_CharaPartsDog.GetComponent<CharaControl>();

		SetActSpeed( 1.0f);
		charaControl.ActDogAwake();
	}

	public void StartDogMove()
	{
		if( m_CharaPartsDog == null)
		{
			return;
		}
		CharaControl	charaControl = m_CharaPartsDog.GetComponent<CharaControl>();

		SetActSpeed( 1.0f);
		charaControl.ActDogWalk();
	}

	public void StartItemJishaku()
	{
		m_CharaEffect.OneShotStart( GameDef.EffectType.E_003, 3.0f);
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActItemJishaku();
	}

	public void StartItemMegaphone( int _Num)
	{
		m_CharaEffect.OneShotStart( GameDef.EffectType.E_004, 3.0f);
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActItemMegaphone();


		// Refreshes the empty-cell pool before drawing random cells from it for returning
		// characters.
		GameMainData.Instance.m_GameMapAtr.SetupEmpty();

		foreach( CharaParts chara in m_CharaPartsList)
		{
			// _Num caps how many off-map characters are brought back, and each success decrements
			// it. A negative cell from TakeEmptyRandom ends the loop early, so fewer than _Num may
			// return.
			if( _Num < 1)
			{
				break;
			}
			CharaControl	chara_ctrl = chara.GetComponent<CharaControl>();
			if( chara_ctrl.MapOut == false)
			{ // マップ外にいない
				continue;
			}

			int		atr = GameMainData.Instance.m_GameMapAtr.TakeEmptyRandom();
			if( atr < 0)
			{ // 場所が無いので中止.
				break;
			}
			chara_ctrl.ActReturnFromMapOut( atr);
			_Num --;
		}
	}

	public void StartItemGoggle()
	{
		// Only characters on the map, not in an insert, and alone are made visible.
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	chara_ctrl = chara.GetComponent<CharaControl>();
			if( chara_ctrl.MapOut == true)
			{ // マップ外にいる
				continue;
			}

			if( chara_ctrl.Insert == true)
			{ // 差し込み中
				continue;
			}
			if( chara_ctrl.IsAlone == false)
			{ // 孤立していない
				continue;
			}

			chara_ctrl.ActVisible();
		}
	}

	public void StartItemDogFood()
	{
		if( m_CharaPartsDog == null)
		{
			return;
		}
		CharaControl	charaControl = m_CharaPartsDog.GetComponent<CharaControl>();

		SetActSpeed( 1.0f);
		charaControl.ActDogFood();
	}

	public void StartItemFukiya()
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	chara_ctrl = chara.GetComponent<CharaControl>();

			// Only balloon characters receive the blowgun action.
			if( chara_ctrl.IsBalloon == false)
			{
				continue;
			}

			chara_ctrl.ActFukiya();
		}
	}

	public void StartGame()
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			charaControl.ActGameStart();
		}
	}

	public void StartGameClear()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActGameClear();
	}

	public void StartGameOver()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActGameOver();
	}

	public void StartTurnTimeGameOver()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActTurnTimeGameOver();
	}

	public void StartLeaveStage()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActLeaveStage();
	}

	public void StartKaifuku()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActKaifuku();
	}

	public void StartInsert( int _Num)
	{
		if( GameMainData.Instance.m_GameWorkTutorial.IsTutorial() == true)
		{ // チュートリアル中だったら処理をしない
			return;
		}

		foreach( CharaParts chara in m_CharaPartsList)
		{
			if( _Num < 1)
			{
				break;
			}
			CharaControl	chara_ctrl = chara.GetComponent<CharaControl>();
			if( chara_ctrl.Insert == false)
			{
				continue;
			}
			// 孤立者はここで差し込まない
			if( chara.GWChara.m_Handle >= (GameMainData.Instance.m_GameWorkChara.GetGWCharaNum() - 10))
			{
				continue;
			}

			// This draws from the empty-cell pool as last set up elsewhere, since this method does
			// not call SetupEmpty itself; any result below 1 stops all further inserts.
			int		atr = GameMainData.Instance.m_GameMapAtr.TakeEmptyRandom();
			if( atr < 1)
			{ // 場所が無いので中止.
				break;
			}
			chara_ctrl.ActInsert( atr);
			_Num --;
		}
	}

	/// <summary>
	/// 指定人数分、ワープ差し込みさせる.
	/// ただし、マップ外にいるキャラは対象外となる
	/// </summary>
	/// <param name="_Num"></param>
	public void StartInsertItemChara( int _Num)
	{
		if( GameMainData.Instance.m_GameWorkTutorial.IsTutorial() == true)
		{ // チュートリアル中だったら処理をしない
			return;
		}

		GameMainData.Instance.m_GameMapAtr.SetupEmpty();

		// Walks the roster from the end, so characters later in the current order are inserted
		// first; unlike StartInsert, it does not skip the last 10 handles.
		for( int i = m_CharaPartsList.Count-1; i >= 0; i --)
		{
			if( _Num < 1)
			{
				break;
			}
			CharaParts	chara = m_CharaPartsList[i];
			CharaControl	chara_ctrl = chara.GetComponent<CharaControl>();
			if( chara_ctrl.Insert == false)
			{
				continue;
			}

			int		atr = GameMainData.Instance.m_GameMapAtr.TakeEmptyRandom();
			if( atr < 1)
			{ // 場所が無いので中止.
				break;
			}
			chara_ctrl.ActInsert( atr);
			_Num --;
		}
	}

	public void StartFenbeNoPrev()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActEXPPrev();
	}

	public void StartFenbeNo()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActEXP( true);
	}
	public void EndFenbeNo()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActEXP( false);
	}

	public void StartEXPGather()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.ActEXPGather();
	}



//===========================================================================
	public void SetupDance()
	{
		if( GameMainData.Instance.m_GameWorkTutorial.IsTutorial() == true)
		{ // チュートリアル中は何もしない
			return;
		}

		// Motion choice by crew size: 0 gives GAMEOVER_ST; 1–19 gives DANCE_H_3; 20–39 gives H_0;
		// 40–54 gives H_4; 55–64 gives H_2; 65–74 gives H_6; 75 and above gives H_5. Negative
		// counts keep the DANCE_H_3 default.
		if( m_ForceMotion != 21)
		{
			m_DanceH_Motion = (CharaAnim.Motion)m_ForceMotion;
		}
		else if( GameMainData.Instance.m_GameWorkGameStatus.GetNakamaNum() == 0)
		{
			m_DanceH_Motion = CharaAnim.Motion.GAMEOVER_ST;
		}
		else
		{
			m_DanceH_Motion = CharaAnim.Motion.DANCE_H_3;
			int	nakamaNum = GameMainData.Instance.m_GameWorkGameStatus.GetNakamaNum();
			if(( nakamaNum >= 1) && ( nakamaNum < 20))
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_3;
			}
			else if(( nakamaNum >= 20) && ( nakamaNum < 40))
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_0;
			}
			else if(( nakamaNum >= 40) && ( nakamaNum < 55))
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_4;
			}
			else if(( nakamaNum >= 55) && ( nakamaNum < 65))
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_2;
			}
			else if(( nakamaNum >= 65) && ( nakamaNum < 75))
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_6;
			}
			else if( nakamaNum >= 75)
			{
				m_DanceH_Motion = CharaAnim.Motion.DANCE_H_5;
			}
		}



		// The motion must be chosen before positions are built, because AddDancePos squeezes
		// spacing for DANCE_H_2.
		List<Vector3>	PosList = MakeDancePosList();
		int index = 0;
		CharaControl	charaControl = null;

		charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		// The player always takes the first position, at the centre column of the front row.
		charaControl.ActDance( PosList[index ++]);
		m_CharaPartsPlayer.SetShow( true);

		foreach( CharaParts chara in m_CharaPartsList)
		{
			charaControl = chara.GetComponent<CharaControl>();
			if( charaControl.IsPlayer == true)
			{ // 主人公キャラは既に対応済である
				continue;
			}

			// 非表示にしておく.
			chara.SetShow( false);

			// Characters outside the line stay hidden and consume no position; each line member
			// takes the next position in list order.
			if( charaControl.LineOrder == 0)
			{
				continue;
			}
			charaControl.ActDance( PosList[index ++]);
			chara.SetShow( true);
		}
		m_CharaPartsPlayer.ChangeTokkyuTelop( GameDef.GradeType.NONE);
	}

	private List<Vector3>	MakeDancePosList()
	{
		List<Vector3>	List = new List<Vector3>();
		// Grid size comes from the total roster count: under 10 gives 3×5 (15 slots), under 30
		// gives 3×11 (33), under 50 gives 5×11 (55), otherwise 7×15 (105). SetupDance needs at
		// least one slot per dancer.
		int				charaNum = m_CharaPartsList.Count;
		int				wide = 5;
		int				depth = 5;

		if( charaNum < 10)
		{
			wide = 3;
			depth = 5;
		}
		else if( charaNum < 30)
		{
			wide = 3;
			depth = 11;
		}
		else if( charaNum < 50)
		{
			wide = 5;
			depth = 11;
		}
		else
		{
			wide = 7;
			depth = 15;
		}

		for( int d = 0; d < depth; d ++)
		{
			// Rows run from z = -depth/2 to +depth/2. Within a row the order is centre, then
			// alternating left and right outward; for width 3 that gives x = 0, -1, +1.
			AddDancePos( List, 0, d-(depth/2));
			for( int w = 0; w < wide / 2; w ++)
			{
				AddDancePos( List, -w - 1, d-(depth/2));
				AddDancePos( List, w + 1, d-(depth/2));
			}
		}

		Vector3		temp = List[ 0];
		List.RemoveAt( 0);
		List.Insert( 0, temp);

		return List;
	}
	private void AddDancePos( List<Vector3> _List, int x, int z)
	{
		Vector3	pos = new Vector3();
		pos.x = GameDef.CELL_SIZE * x;
		pos.y = 0.0f;
		pos.z = GameDef.CELL_SIZE * z;

		switch( m_DanceH_Motion)
		{
		case CharaAnim.Motion.DANCE_H_2:	// 間を開けて密集ダンス
			// DANCE_H_2 narrows the sideways spacing to 0.6 cells while keeping full-cell depth.
			pos.x = GameDef.CELL_SIZE * 0.6f * x;
			pos.y = 0.0f;
			pos.z = GameDef.CELL_SIZE * 1.0f * z;
			break;
		}

		_List.Add( pos);
	}

	public void StartDance()
	{
		// Static on CharaControl, so it acts on the dance state shared by all characters, not on
		// one instance.
		CharaControl.DanceStart();
	}

	public void StopDance()
	{
		CharaControl.DanceStop();
	}



//===========================================================================
	public void SetActSpeed( float _ActSpeed)
	{
		// Skipping an unchanged value avoids pushing the same speed to every character again.
		if( _ActSpeed == m_ActSpeed)
		{
			return;
		}
		// The speed is forwarded to each current character and then remembered; characters built
		// later do not receive it.
		foreach( CharaParts chara in m_CharaPartsList)
		{
			chara.SetActSpeed( _ActSpeed);
		}

		m_ActSpeed = _ActSpeed;
	}



//===========================================================================
	public bool IsGather()
	{
		// This and the other player-forwarding methods assume Setting found a player, since
		// m_CharaPartsPlayer is used without a null check.
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		return charaControl.IsGather();
	}



//===========================================================================
	/// <summary>
	/// 犬キャラが主人公キャラにヒットしたことを知らせる.
	/// </summary>
	public void NotifyHitDog( int LineOrder, int _Dir)
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.NotifyHitDog( LineOrder, _Dir);
	}
	/// <summary>
	/// 犬がハウス内に入っているかどうかを返す.
	/// </summary>
	/// <returns></returns>
	public bool IsDogHouse()
	{
		if( m_CharaPartsDog == null)
		{ // 対象の犬が存在しない
			return false;
		}

		CharaControl	charaControl = m_CharaPartsDog.GetComponent<CharaControl>();
		return charaControl.IsDogHouse;
	}



//===========================================================================
	/// <summary>
	/// ふきだし君 キャラにヒットしたことを知らせる.
	/// </summary>
	public void NotifyHitBalloon( CharaControl _chara)
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		charaControl.NotifyHitBalloon( _chara);
	}



//===========================================================================
	/// <summary>
	/// 全てのキャラの移動停止状態を解除する.
	/// </summary>
	public void UnlockAll()
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			charaControl.NotifyTapLock( false);
		}
	}
	/// <summary>
	/// 全て移動停止しているキャラを数える.
	/// </summary>
	/// <returns></returns>
	public int LockAllNum()
	{
		// Counts the characters whose TapLock is currently set; UnlockAll clears it on all of
		// them.
		int	num = 0;
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			if( charaControl.TapLock == true)
			{
				num ++;
			}
		}
		return num;
	}



//===========================================================================
	/// <summary>
	/// 主人公キャラの一つ前にいたマスの属性番号を返す
	/// </summary>
	/// <returns></returns>
	public int GetPlayerPrevAtrID()
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		return charaControl.PrevAtrID;
	}



//===========================================================================
//===========================================================================
//===========================================================================
	//-------------------------------------------------
	// 単発エフェクトを開始させる
	//-------------------------------------------------
	public void EffectStart( GameDef.EffectType effectType, float lifeSec)
	{
		// The null guard lets effect calls arrive before Awake has added the component, with no
		// effect.
		if( m_CharaEffect == null)
		{
			return;
		}
		m_CharaEffect.OneShotStart( effectType, lifeSec);
	}
	//-------------------------------------------------
	// 単発エフェクトを開始させる
	//-------------------------------------------------
	public void EffectAnimPlay( int _AnimNo)
	{
		if( m_CharaEffect == null)
		{
			return;
		}
		m_CharaEffect.OneShotAnimPlay( _AnimNo);
	}
	//-------------------------------------------------
	// 単発エフェクトを停止させる
	//-------------------------------------------------
	public void EffectStop()
	{
		if( m_CharaEffect == null)
		{
			return;
		}
		m_CharaEffect.OneShotStop();
	}



//===========================================================================
	public void SetItemEffectForceOff( bool flag)
	{
		if( m_CharaEffect == null)
		{
			return;
		}
		// This flag is passed straight to CharaEffect; Update keeps sending the computed item
		// state regardless, and how the two combine is up to CharaEffect.
		m_CharaEffect.ItemEffectForceOff = flag;
	}

	public void SetAvatarEffectForceOff( bool flag)
	{
		if( m_CharaEffect == null)
		{
			return;
		}
		m_CharaEffect.AvatarEffectForceOff = flag;
	}

	public void NotifyUseItem()
	{
		foreach( CharaParts chara in m_CharaPartsList)
		{
			CharaControl	charaControl = chara.GetComponent<CharaControl>();
			charaControl.NotifyUseItem();
		}
	}



//===========================================================================
	public void ChangeTokkyuTelop( GameDef.GradeType	Grade)
	{
		m_CharaPartsPlayer.ChangeTokkyuTelop( Grade);
	}



//===========================================================================
	public void ChangeTokkyuFlag( bool flag)
	{
		m_CharaPartsPlayer.ChangeTokkyuFlag( flag);
	}



//===========================================================================
	public void ChangeThunderTelop( CharaParts chara, int num)
	{
		// Acts on whichever CharaParts is passed in, not on the player, unlike the Tokkyu methods
		// above.
		chara.ChangeThunderTelop( num);
	}



//===========================================================================
	public void NotifyHitGimmick( int		_AtrID)
	{
		CharaControl	charaControl = m_CharaPartsPlayer.GetComponent<CharaControl>();
		// Forwards the attribute ID of the gimmick cell that was hit to the player's control.
		charaControl.GimmickHitChara( _AtrID);
	}
}
