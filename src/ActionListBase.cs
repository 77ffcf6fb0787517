/*
 * Builds scripted camera, telop and effect sequences as two lists and hands them to the game's
 * action manager for playback. A subclass overrides Setup to call INIT, then command helpers that
 * each append an ActionCmd, and finally END; the camera helpers also append an ActionCamera and
 * store its list index in the command's m_Param. StartAction runs Setup, passes both lists and the
 * origin from ActionPos to the manager, starts playback and then drops its references. The
 * position helpers read player, dog, gimmick and map item positions from the shared game data to
 * pick that origin.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アクション用リスト
/// </summary>
public class ActionListBase
{
    //演出コマンド用定義
	protected const int TELOP_TURN_START = 1;
	/// <summary>
	/// Telop numbers for TELOP; some subclasses pass the same values as literals, e.g. 8 and 10 in
	/// the heart game-over sequence.
	/// </summary>
	protected const int TELOP_ITEM_USE = 2;
	protected const int TELOP_COLLECTION_APR = 6;
	protected const int TELOP_STAGE_CLEAR = 15;
	protected const int TELOP_AREA_CLEAR = 11;
	protected const int TELOP_GAMEOVER = 8;
	protected const int TELOP_GAMEOVER_TURN = 9;
	protected const int TELOP_GAMEOVER_HEART = 10;
	protected const int TELOP_GAMEOVER_TIME = 20;
	protected const int TELOP_KAKIN_ITEM_APR = 16;
	// ボーナスタイムテロップ
	protected const int TELOP_BONUS_TIME = 14;
	// 青春エキサイティングモードテロップ
	protected const int TELOP_FENBENO_MODE = 22;

	/// <summary>
	/// Effect numbers for EFFECT; the shown subclasses pass literals 4 and 6, matching EFFECT_004
	/// and EFFECT_006.
	/// </summary>
	protected const int EFFECT_001 = 1;
	protected const int EFFECT_004 = 4;
	protected const int EFFECT_006 = 6;
	protected const int EFFECT_034 = 34;

    /// <summary>
    /// Filled in call order by the helpers below; camera commands refer into m_ListCamera by index.
    /// </summary>
    [SerializeField]
    protected List<GameActionManager.ActionCmd> m_ListCmd;
    /// <summary>
    /// Entries are referenced by position from m_Param, so an entry must not be removed or
    /// reordered once a command points at it.
    /// </summary>
    [SerializeField]
    protected List<GameActionManager.ActionCamera> m_ListCamera;
    
	/// <summary>
	/// 演出アクションを実行する
	/// </summary>
    public void StartAction()
    {
        // The manager is fetched from the shared GameMainData singleton on each call.
        GameActionManager action = SingletonMonoBehaviour<GameMainData>.Instance.GetGameActionManager();

		// 前のアクションが残っていた場合はロギング
		if (action.IsAction())
		{
			// Returning here skips Setup, so a request made while another sequence is playing is
			// dropped, not queued.
			DebugCommon.LogWarning("前の演出が終わっていない！");
			return;
		}

		// 演出用データ取得
        this.Setup();


		// 演出開始
        action.SetAction(m_ListCmd, m_ListCamera);
		// ActionPos is evaluated once, right before playback starts, so player or item positions
		// are taken at that moment.
		action.SetActionPos(ActionPos());
        action.ExecAction();

		// データ解放
		this.m_ListCmd = null;
		// Both lists are rebuilt by INIT inside Setup on the next StartAction, so nothing carries
		// over between runs.
		this.m_ListCamera = null;
	}

	/// <summary>
	/// 演出アクション再生中かどうか
	/// </summary>
	/// <returns>The action.</returns>
	public bool IsAction()
	{
		GameActionManager action = SingletonMonoBehaviour<GameMainData>.Instance.GetGameActionManager();
		return action.IsAction();
	}

	/// <summary>
	/// データセットアップ
	/// </summary>
	public virtual void Setup()
    {
        // Fallback sequence holding only an END command, for subclasses that do not override
        // Setup.
        INIT();

        END();
    }
    
    /// <summary>
    /// アクションカメラ、エフェクトで使用される原点座標
    /// </summary>
    public virtual Vector3 ActionPos()
    {
        // The default origin is the world origin; subclasses return a character or map position
        // instead.
        return Vector3.zero;
    }

    // -以下内部データ操作

    protected void INIT()
    {
        // Must run first in every Setup: each command helper adds to these lists, and StartAction
        // leaves them null after each run.
        m_ListCmd = new List<GameActionManager.ActionCmd>();
        m_ListCamera = new List<GameActionManager.ActionCamera>();
    }

    protected void WAIT(float _Time)
    {
        // The pause length goes in m_Time; m_Param is unused and set to 0.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.WAIT;
        work.m_Time = _Time;
        work.m_Param = 0;
        this.m_ListCmd.Add(work);
    }

    protected void SYNC()
    {
        // Carries no time or parameter; it is only a marker in the command order.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.SYNC;
        work.m_Time = 0f;
        work.m_Param = 0;
        this.m_ListCmd.Add(work);
    }

    protected void TELOP(int _TelopNo, float _Time)
    {
        // The telop number travels in m_Param and the duration in m_Time.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.TELOP;
        work.m_Time = _Time;
        work.m_Param = _TelopNo;
        this.m_ListCmd.Add(work);
    }

    protected void EFFECT(int _EffectNo, float _Time)
    {
        // Same layout as TELOP: the effect number in m_Param and the duration in m_Time.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.EFFECT;
        work.m_Time = _Time;
        work.m_Param = _EffectNo;
        this.m_ListCmd.Add(work);
    }

	/// <summary>
	/// カメラを指定の座標に瞬時に移動する
	/// </summary>
	protected void CAMERA(float _Time, float _Ortho, float _FocusHeight, float _Distance, float _Height, float _RotationYAxis, float _nearClip = -0.2f)
    {
		// Unlike CAMERA_FREE, the focus height is kept as the Y of m_Offset.
		GameActionManager.ActionCamera setting = new GameActionManager.ActionCamera();
        {
            setting.m_Offset = new Vector3(0.0f, _FocusHeight, 0.0f);
            setting.m_Distance = _Distance;
            setting.m_Height = _Height;
            setting.m_Ortho = _Ortho;
            setting.m_RotationYAxis = _RotationYAxis;
            setting.m_NearClip = _nearClip;
        }
		// Read before Add, so it equals the slot the new entry takes; with two cameras already
		// queued it is 2.
		int ListCameraIndex = m_ListCamera.Count;
		m_ListCamera.Add(setting);


		GameActionManager.ActionCmd cmd = new GameActionManager.ActionCmd();
		// A time of exactly 0 yields an instant CAMERA command; any other value yields a
		// CAMERA_LEAP command carrying that time.
		if (_Time == 0)
        {
			cmd.m_Action  = GameActionManager.Action.CAMERA;
            cmd.m_Time = 0;
        }
        else
        {
			cmd.m_Action  = GameActionManager.Action.CAMERA_LEAP;
			cmd.m_Time = _Time;


        }
        cmd.m_Param = ListCameraIndex;
        this.m_ListCmd.Add(cmd);
    }

	/// <summary>
	/// カメラをフリーモードのままタップされるのを待つ
	/// </summary>
	protected void CAMERA_TAP()
	{
		// Only the action is set; time and parameter keep the defaults of a new ActionCmd.
		GameActionManager.ActionCmd cmd = new GameActionManager.ActionCmd();
		cmd.m_Action  = GameActionManager.Action.CAMERA_TAP;
		this.m_ListCmd.Add(cmd);
	}
    
	/// <summary>
	/// カメラのパラメータを変える　Freeモード設定
	/// </summary>
	protected void CAMERA_FREE(float _Time, float _Ortho, float _Distance, float _Height, float _RotationYAxis, float _nearClip = -0.2f)
	{
		// Uses a zero offset and, unlike CAMERA, records a CAMERA_FREE command for every time
		// value, zero included, with the new setting's index in m_Param.
		GameActionManager.ActionCamera setting = new GameActionManager.ActionCamera();
		{
			setting.m_Offset = new Vector3(0, 0.0f, 0);
			setting.m_Distance = _Distance;
			setting.m_Height = _Height;
			setting.m_Ortho = _Ortho;
			setting.m_RotationYAxis = _RotationYAxis;
			setting.m_NearClip = _nearClip;
		}
		int ListCameraIndex = m_ListCamera.Count;
		m_ListCamera.Add(setting);
        
        
		GameActionManager.ActionCmd cmd = new GameActionManager.ActionCmd();
		cmd.m_Action  = GameActionManager.Action.CAMERA_FREE;
		cmd.m_Time = _Time;
		cmd.m_Param = ListCameraIndex;
		this.m_ListCmd.Add(cmd);
	}

    protected void FADEOUT_WHITE(float _Time)
    {
        // Only action and time are set; m_Param keeps the default of a new ActionCmd.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.FADEOUT_WHITE;
		work.m_Time = _Time;
        this.m_ListCmd.Add(work);
    }

    protected void CHARA_LEAVESTAGE()
    {
        // The character commands carry only their action, with no time or parameter.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.CHARA_LEAVESTAGE;
        this.m_ListCmd.Add(work);
    }

    protected void CHARA_START_DANCE()
    {
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.CHARA_START_DANCE;
        this.m_ListCmd.Add(work);
    }

    protected void CHARA_STOP_DANCE()
    {
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.CHARA_STOP_DANCE;
        this.m_ListCmd.Add(work);
    }

    protected void END()
    {
        // Subclasses append this last, after all other commands.
        GameActionManager.ActionCmd work = new GameActionManager.ActionCmd();
        work.m_Action = GameActionManager.Action.END;
        work.m_Time = 0f;
        work.m_Param = 0;
        this.m_ListCmd.Add(work);
    }

	protected float FACEDIR()
	{
		// Reads the player's facing in degrees when called, so the angle is fixed when Setup
		// builds the list, not while it plays.
		return SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetDirDegree();
	}
    protected float DOGFACEDIR()
    {
        // The same facing lookup for the dog.
        return SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindDog().GetDirDegree();
    }
    
	private Vector3 GetPosMap()
    {
		return Vector3.zero;
    }

    private Vector3 GetPosPlayer()
    {
        CharaManager manager = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();

        return manager.FindPlayer().GetPos();
    }

    private Vector3 GetPosDog()
    {
        CharaManager manager = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();

        // A missing dog yields the world origin.
        if(manager.FindDog() == null)
        {
            return Vector3.zero;
        }

        return manager.FindDog().GetPos();
    }

    private Vector3 GetPosMapItemLastGained()
    {
        CharaManager manager = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();
        // A negative handle is treated as none and yields Vector3.zero.
        int Handle = manager.FindPlayer().GetMapItemHandleLastGained();
        if (Handle < 0)
        {
            return Vector3.zero;
        }
        
        GameWorkMapItem.GWMapItem work = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(Handle);

        // The item's cell X and Y become an attribute ID, which is then converted to a world
        // position.
        int Idx = GameMapAtr.CellXYToAtrID(work.m_CellX, work.m_CellY);
        return GameMapAtr.AtrIDToPos(Idx);
    }

    private Vector3 GetPosGimmick(GameDef.MapObjGimmick _MapObjGimmick)
    {
        // A negative attribute ID falls back to Vector3.zero, the same point
        // GetActionPos_MapCenter returns.
        int Idx = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID(_MapObjGimmick);
        if (Idx<0)
        {
            return Vector3.zero;
        }
        return GameMapAtr.AtrIDToPos(Idx);
    }

    private Vector3 GetPosMapItem(GameDef.MapItemType _MapItemType)
    {
        int Idx = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.FindMapItemAtrID(_MapItemType);
        if (Idx < 0)
        {
            return Vector3.zero;
        }
        return GameMapAtr.AtrIDToPos(Idx);
    }


	/// <summary>
	/// マップの中心
	/// </summary>
	/// <returns>The action position map center.</returns>
	protected Vector3 GetActionPos_MapCenter()
	{
		return Vector3.zero;
	}


	/// <summary>
	/// ゲート位置
	/// </summary>
	/// <returns>The action position gimmick gate.</returns>
	protected Vector3 GetActionPos_GimmickGate()
	{
		return GetPosGimmick(GameDef.MapObjGimmick.G_016);
	}

	/// <summary>
	/// ゲートの中心
	/// </summary>
	/// <returns>The action position gimmick gate center.</returns>
	protected Vector3 GetActionPos_GimmickGateCenter()
	{
		Vector3 Center = GetPosGimmick(GameDef.MapObjGimmick.G_016);
		// Only Y is replaced, so X and Z come from the gimmick; when it is not found the result is
		// (0, 2.5, 0).
		Center.y = 2.5f;
		return Center;
	}

	/// <summary>
	/// 出口位置
	/// </summary>
	/// <returns>The action position gimmick gate.</returns>
	protected Vector3 GetActionPos_GimmickExit()
	{
		return GetPosGimmick(GameDef.MapObjGimmick.G_017);
	}
    protected Vector3 GetActionPos_Player()
    {
        return GetPosPlayer();
    }
	/// <summary>
	/// プレイヤーの中心位置
	/// </summary>
	/// <returns>The action position player.</returns>
	protected Vector3 GetActionPos_PlayerBast()
	{
		// The player-anchored helpers keep the player's X and Z and replace Y with a fixed height:
		// 1 for the hip, 1.5 here, 2 for the face and 3.5 above the head.
		Vector3 Pos = GetPosPlayer();
		Pos.y = 1.5f;
		return Pos;
	}
	/// <summary>
	/// プレイヤーの中心位置
	/// </summary>
	/// <returns>The action position player.</returns>
	protected Vector3 GetActionPos_PlayerHip()
	{
		Vector3 Pos = GetPosPlayer();
		Pos.y = 1f;
		return Pos;
	}

    /// <summary>
    /// プレイヤーの顔位置
    /// </summary>
    /// <returns>The action position player.</returns>
    protected Vector3 GetActionPos_PlayerFace()
    {
        Vector3 Pos = GetPosPlayer();
        Pos.y = 2.0f;
        return Pos;
    }
    /// <summary>
    /// プレイヤーの顔位置
    /// </summary>
    /// <returns>The action position player.</returns>
    protected Vector3 GetActionPos_PlayerDown()
    {
        Vector3 Pos = GetPosPlayer();
        Pos.y = 2.0f;
				// On top of the face height of 2, X and Z are shifted by a quarter of CELL_SIZE
				// scaled by the sine and cosine of FACEDIR().
				Pos.x += Mathf.Sin(FACEDIR()) * GameDef.CELL_SIZE * 0.25f;
				Pos.z += Mathf.Cos(FACEDIR()) * GameDef.CELL_SIZE * 0.25f;
        return Pos;
    }

	protected Vector3 GetActionPos_PlayerOverHead()
	{
		Vector3 Pos = GetPosPlayer();
		Pos.y = 3.5f;
		return Pos;
	}

	/// <summary>
	/// アイテム落下エフェクト
	/// </summary>
	/// <returns>The action position.</returns>
	protected Vector3 GetActionPos_CollectionFall()
	{
		// Returns the cell position of a COLLECTION map item, or Vector3.zero when none is found.
		return GetPosMapItem (GameDef.MapItemType.COLLECTION);
	}

	/// <summary>
	/// 課金アイテム落下
	/// </summary>
	/// <returns>The action position.</returns>
	protected Vector3 GetActionPos_KakinItemFall()
	{
		return GetPosMapItem (GameDef.MapItemType.ITEM);
	}

    protected Vector3 GetActionPos_MapItemGained()
    {
        return GetPosMapItemLastGained();
    }
    
	protected Vector3 GetActionPos_Dog()
	{
		return GetPosDog();
	}
};
