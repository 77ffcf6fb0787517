/*
 * Runs a scripted sequence of commands as a coroutine. A caller stores commands and optional
 * camera presets with SetAction, sets a focus position or transform, then calls ExecAction.
 * IUpdate reads commands from m_CmdStep onward and hands each one to the telop, effect, camera,
 * fade or character managers. Only WAIT and SYNC yield, so every command between them runs in the
 * same frame. An END command, or reaching the end of the list, calls InitAction, which clears the
 * list, presets and focus and destroys telops made during the run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameActionManager : MonoBehaviour
{
	/// <summary>
	/// Selects the case in IUpdate; NUM has no case, so a command holding it does nothing and the
	/// next command runs.
	/// </summary>
	public enum Action
	{
		END,
		EFFECT,
		TELOP,
		CAMERA,
		CAMERA_LEAP,
		CAMERA_TAP,
		CAMERA_FREE,
		WAIT,
		SYNC,
		FADEOUT_WHITE,
		CHARA_LEAVESTAGE,
		CHARA_START_DANCE,
		CHARA_STOP_DANCE,
		NUM,
	}

	/// <summary>
	/// Depending on m_Action, m_Time is the effect time, camera blend base, free camera time, wait
	/// seconds or fade time, and m_Param is a telop type, effect type or camera preset index.
	/// </summary>
	public class ActionCmd
	{
		public Action m_Action;
		public float m_Time;
		public int m_Param;
	}

	public class ActionCamera
	{
		public Vector3 m_Offset;
		public float m_Distance;
		public float m_Height;
		public float m_Ortho;
		public float m_RotationYAxis;
		public float m_NearClip;
	}

	public List<ActionCmd> m_CmdList;

	/// <summary>
	/// Index of the next command to run; SetAction sets it to 0 and InitAction sets it to -1.
	/// </summary>
	[SerializeField]
	private int m_CmdStep;

	public List<ActionCamera> m_CameraList;

	public Vector3 m_ActPos;
	public Transform m_ActTrans;

	[SerializeField]
	private List<GameObject> m_GmTelopList;

	[SerializeField]
	private FreeCamera m_FreeCamera;

	/// <summary>
	/// GetCamera returns this one shared instance, so a change to it affects every later fallback;
	/// m_NearClip is left at 0.
	/// </summary>
	public static ActionCamera m_DefCamListData = new ActionCamera()
	{
		m_Offset = new Vector3(0.0f, 0.0f, 0.0f),
		m_Distance = 5.0f,
		m_Height = 1.0f,
		m_Ortho = 8.0f,
		m_RotationYAxis = 180,
	};

	void Awake()
	{
		InitAction();
		m_GmTelopList = new List<GameObject>();
	}

	/// <summary>
	/// Drives the free camera each frame once a CAMERA_FREE command has created it, until Release
	/// drops it.
	/// </summary>
	void Update()
	{
		if (m_FreeCamera != null)
		{
			m_FreeCamera.Calc();
		}
	}

	/// <summary>
	/// Destroys the telop objects made by TELOP commands and drops the free camera.
	/// </summary>
	void Release()
	{
		for (int i = 0; i < m_GmTelopList.Count; ++i)
		{
			if (m_GmTelopList[i] != null)
			{
				Destroy(m_GmTelopList[i]);
			}

			m_GmTelopList[i] = null;
		}

		m_GmTelopList.Clear();
		m_FreeCamera = null;
	}

	/// <summary>
	/// Falls back to the default preset when no list was given or No is past the end, e.g. No 5
	/// with three presets; a negative No makes the List indexer throw.
	/// </summary>
	ActionCamera GetCamera(int No)
	{
		if (m_CameraList == null)
		{
			return m_DefCamListData;
		}
		else
		{
			if (No >= m_CameraList.Count)
			{
				return m_DefCamListData;
			}
			return m_CameraList[No];
		}
	}
	
	IEnumerator IUpdate(List<ActionCmd> actCmd)
	{
		while (true)
		{
			// The post-increment reads the current command and advances the step before the
			// command runs.
			ActionCmd _actCmd = m_CmdList[m_CmdStep++];

			switch (_actCmd.m_Action)
			{
				case Action.TELOP:
				{
					TelopManager _telopManager = GameMainData.Instance.GetTelopManager();
					GameObject _gmObj = _telopManager.Create((TelopManager.TYPE)_actCmd.m_Param);
					m_GmTelopList.Add(_gmObj);
					TelopBase _tlBase = _telopManager.GetClass<TelopBase>((TelopManager.TYPE)_actCmd.m_Param);
					_tlBase.SetPlayTween(0);

					// For parameter 2, the created object is also read as TelopItemUse and given
					// the ID of the item now in use.
					if (_actCmd.m_Param == 2)
					{
						var ItemUse = _telopManager.GetClass<TelopItemUse>(_gmObj);
						ItemUse.SetItem(GameMainData.Instance.m_GameWorkItem.GetUseItemID());
					}
				}
				break;

				case Action.EFFECT:
				{
					EffectManager _effectManager = SingletonMonoBehaviour<EffectManager>.Instance;
					_effectManager.Create((GameDef.EffectType)_actCmd.m_Param, _actCmd.m_Time, m_ActPos);
				}
				break;

				case Action.CAMERA:
				case Action.CAMERA_LEAP:
				{
					SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera(GameCameraManager.Type.EventCamera_1);
					ActionCamera _actCamera = GetCamera(_actCmd.m_Param);
					Vector3 _pos;
					// A tracked transform wins over m_ActPos, and in that case the preset offset
					// is not applied.
					if (m_ActTrans)
					{
						_pos = m_ActTrans.position;
						SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(m_ActTrans);
					}
					else
					{
						_pos = m_ActPos;
						_pos += _actCamera.m_Offset;
						DebugCommon.Log("Cam Look Vector3:" + _pos);
						SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(_pos);
					}

					bool _slerpflag = false;
					if (_actCmd.m_Action == Action.CAMERA_LEAP)
					{
						_slerpflag = true;
						// CAMERA_LEAP blends at half of m_Time, e.g. 2.0 gives 1.0 for position,
						// ortho and rotation. CAMERA leaves the speeds unchanged and turns
						// blending off, so it cuts.
						float speed = _actCmd.m_Time * 0.5f;
						SingletonMonoBehaviour<GameCameraManager>.Instance.SetPosSpeed(speed);
						SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSpeed(speed);
						SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotSpeed(speed);
					}

					SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(_slerpflag);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(_slerpflag);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(_slerpflag);

					SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(_actCamera.m_Height);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(_actCamera.m_RotationYAxis);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(_actCamera.m_Ortho);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetDistance(_actCamera.m_Distance);
					SingletonMonoBehaviour<GameCameraManager>.Instance.SetNearClip(_actCamera.m_NearClip);
				}
				break;

				case Action.CAMERA_FREE:
				{
					ActionCamera _actCamera = GetCamera(_actCmd.m_Param);

					if (m_FreeCamera == null)
					{
						m_FreeCamera = new FreeCamera();
					}

					m_FreeCamera.Init();

					SingletonMonoBehaviour<GameCameraManager>.Instance.SetNearClip(-100f);

					m_FreeCamera.SetSee(m_ActPos);
					m_FreeCamera.SetPol(
						_actCamera.m_RotationYAxis,
						_actCamera.m_Height,
						_actCamera.m_Distance);

					float Ortho = _actCamera.m_Ortho;

					// Clamps to the free camera's limit, e.g. a preset value of 8 with a limit of
					// 6 gives 6.
					if (Ortho > m_FreeCamera.GetMaxOrtho())
					{
						Ortho = m_FreeCamera.GetMaxOrtho();
					}

					m_FreeCamera.SetOrt(Ortho);
					m_FreeCamera.Go(_actCmd.m_Time);
				}
				break;

				case Action.CAMERA_TAP:
					GameMainFunction.SetTapCamera();
					break;

				case Action.WAIT:
					yield return new WaitForSeconds(_actCmd.m_Time);
					break;

				case Action.SYNC:
					yield return null;
					break;

				case Action.FADEOUT_WHITE:
					// In area 1 the fade keeps its current colour instead of switching to white.
					if (GameStageData.Instance.AreaID != 1)
					{
						SingletonMonoBehaviour<FadeManager>.Instance.FadeColor_White();
					}

					SingletonMonoBehaviour<FadeManager>.Instance.Fadeout(_actCmd.m_Time);
					break;

				case Action.CHARA_LEAVESTAGE:
					GameMainData.Instance.GetCharaManager().StartLeaveStage();
					break;

				case Action.CHARA_START_DANCE:
					GameMainData.Instance.GetCharaManager().StartDance();
					break;

				case Action.CHARA_STOP_DANCE:
					GameMainData.Instance.GetCharaManager().StopDance();
					break;

				case Action.END:
					InitAction();
					yield break;
			}

			// Reached only when no END came; with three commands the step is 3 after the third, so
			// the error is logged and the state is reset.
			if (m_CmdStep >= m_CmdList.Count)
			{
				DebugCommon.LogError("Action End Not Data");
				InitAction();
				yield break;
			}
		}
	}
	
	public void InitAction()
	{
		m_CmdList		= null;
		m_CmdStep		= -1;
		m_CameraList	= null;
		m_ActPos		= Vector3.zero;
		m_ActTrans		= null;

		Release();
	}
	
	/// <summary>
	/// Does not reset m_CmdStep; a second call before the first run finishes starts another
	/// coroutine that advances the same step.
	/// </summary>
	public void ExecAction()
	{
		if (m_CmdList != null)
		{
			StartCoroutine(IUpdate(m_CmdList));
		}
	}
	
	/// <summary>
	/// A null camList keeps the previous presets, which are null after InitAction.
	/// </summary>
	public void SetAction(List<ActionCmd> actCmdList, List<ActionCamera> camList = null)
	{
		m_CmdList = actCmdList;
		m_CmdStep = 0;

		if (camList != null)
		{
			m_CameraList = camList;
		}
	}

	public void SetActionPos(Vector3 actPos)
	{
		m_ActPos = actPos;
	}

	public void SetActionTrans(Transform trans)
	{
		m_ActTrans = trans;
	}

	/// <summary>
	/// True from SetAction until END or the end of the list resets the state.
	/// </summary>
	public bool IsAction()
	{
		if (m_CmdList != null)
		{
			return true;
		}

		return false;
	}
}
