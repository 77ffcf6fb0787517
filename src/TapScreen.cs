/*
 * Moves the camera focus each frame from touch and mouse input. m_FocusPos is its working copy of
 * the camera focus. A pending focus-on-player glide takes priority over everything else. Otherwise
 * the mode decides: Disable clears the gesture state, Manual applies pinch zoom then swipe drag,
 * and AutoRoute scrolls toward the cell under the pointer. The last two act only while the tap
 * camera is active. SetMode and Init resync m_FocusPos from the camera. Any camera move made by
 * the user clears GameWorkTap.FocusPlayer.
 */
using System;
using UnityEngine;

[Serializable]
public class TapScreen : MonoBehaviour
{
	public enum Mode
	{
		Disable,
		Manual,
		AutoRoute
	}

	[SerializeField]
	private Mode m_Mode;

	[SerializeField]
	public Vector3 m_FocusPos;

	[SerializeField]
	private bool m_Swipe;

	[SerializeField]
	private Vector2 m_SwipePos;

	[SerializeField]
	private bool m_Pinch;

	private float m_PinchRate = 0.02f;

	private float m_PinchDist;

	[SerializeField]
	private int m_AutoRouteAtrID;

	[SerializeField]
	private int m_AutoRouteFrame;

	[SerializeField]
	private int m_AutoRouteFrameMax = 30;

	[SerializeField]
	private float m_AutoRouteAreaRatio = 0.65f;

	[SerializeField]
	private float m_AutoRouteSpeed = 1f;

	[SerializeField]
	private float m_FocusPlayerSpeed = 2f;

	[SerializeField]
	private bool m_IsFocusPlayer;

	private void Awake()
	{
		m_Mode = Mode.Disable;
		m_Swipe = false;
		m_Pinch = false;
		m_AutoRouteAtrID = -1;
		m_IsFocusPlayer = false;
	}

	private void Update()
	{
		if (m_IsFocusPlayer)
		{
			UpdateFocusPlayer();
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(m_FocusPos);
			return;
		}
		switch (m_Mode)
		{
		case Mode.Disable:
			m_Swipe = false;
			m_Pinch = false;
			m_AutoRouteAtrID = -1;
			break;
		case Mode.Manual:
			if (SingletonMonoBehaviour<GameCameraManager>.Instance.m_ActiveCameraType == GameCameraManager.Type.TapCamera)
			{
				m_FocusPos = SingletonMonoBehaviour<GameCameraManager>.Instance.GetFocus();
				// Pinch runs before Swipe so a two-finger frame sets m_Pinch and suppresses the
				// drag in the same frame.
				Pinch();
				Swipe();
				SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(m_FocusPos);
			}
			break;
		case Mode.AutoRoute:
			if (SingletonMonoBehaviour<GameCameraManager>.Instance.m_ActiveCameraType == GameCameraManager.Type.TapCamera)
			{
				AutoRoute();
				SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(m_FocusPos);
			}
			break;
		}
	}

	public void Init()
	{
		m_FocusPos = SingletonMonoBehaviour<GameCameraManager>.Instance.GetFocus();
		m_IsFocusPlayer = false;
	}

	public void SetMode(Mode _Mode)
	{
		m_Mode = _Mode;
		m_Swipe = false;
		m_Pinch = false;
		m_AutoRouteAtrID = -1;
		m_FocusPos = SingletonMonoBehaviour<GameCameraManager>.Instance.GetFocus();
	}

	/// <summary>
	/// Has no effect in AutoRoute mode.
	/// </summary>
	public void SetFocusPlayer()
	{
		if (m_Mode != Mode.AutoRoute)
		{
			m_IsFocusPlayer = true;
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.FocusPlayer = true;
		}
	}

	private void Swipe()
	{
		if (m_Pinch)
		{
			m_Swipe = false;
		}
		else if (!Input.GetMouseButton(0))
		{
			m_Swipe = false;
		}
		else
		{
			Vector2 vector = Input.mousePosition;
			// The first frame of a press only records the position. Later frames shift the focus
			// by previous world point minus current, so the ground follows the finger: a drag from
			// world (0,0,0) to (1,0,0) adds (-1,0,0).
			if (m_Swipe)
			{
				Vector3 result = default(Vector3);
				SingletonMonoBehaviour<GameCameraManager>.Instance.CalcScreenToWorldPoint(vector, out result);
				Vector3 result2 = default(Vector3);
				SingletonMonoBehaviour<GameCameraManager>.Instance.CalcScreenToWorldPoint(m_SwipePos, out result2);
				if (result2 != result)
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.FocusPlayer = false;
				}
				m_FocusPos += result2 - result;
			}
			m_SwipePos = vector;
			m_Swipe = true;
		}
	}

	private void Pinch()
	{
		if (Input.touchCount != 2)
		{
			m_Pinch = false;
			return;
		}
		float num = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
		// When either touch has just begun the base distance is reset, so a new pinch starts with
		// zero zoom.
		if (Input.touches[0].phase == TouchPhase.Began)
		{
			m_PinchDist = num;
		}
		if (Input.touches[1].phase == TouchPhase.Began)
		{
			m_PinchDist = num;
		}
		// Spreading the fingers by 50 pixels passes (0 - 50) * 0.02 = -1 to SetPinch.
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetPinch((m_PinchDist - num) * m_PinchRate);
		m_PinchDist = num;
		m_Pinch = true;
	}

	private void AutoRoute()
	{
		Vector3 result;
		SingletonMonoBehaviour<GameCameraManager>.Instance.CalcScreenToWorldPoint(Input.mousePosition, out result);
		int num = GameMapAtr.PosToAtrID(result);
		Vector3 vector = SingletonMonoBehaviour<GameCameraManager>.Instance.CalcWorldPointToScreenPoint(GameMapAtr.AtrIDToPos(num));
		// Scales the pointer cell's screen offset so that 1 marks the edge of the central 65
		// percent area. On a 1000-wide screen, 500 * 0.65 = 325, so a cell at x 900 gives 400 /
		// 325, about 1.23. Inside the area nothing moves; outside it the lerp factor grows with
		// that distance.
		float num2 = (float)Screen.width * 0.5f;
		float num3 = (float)Screen.height * 0.5f;
		vector.x -= num2;
		vector.y -= num3;
		vector.x /= num2 * m_AutoRouteAreaRatio;
		vector.y /= num3 * m_AutoRouteAreaRatio;
		vector.z = 0f;
		float num4 = vector.magnitude;
		if (!(num4 < 1f))
		{
			Vector3 pos = GameMapAtr.AtrIDToPos(num);
			float t = m_AutoRouteSpeed * Time.deltaTime;
			t *= num4;
			m_FocusPos = Vector3.Lerp(m_FocusPos, pos, t);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.FocusPlayer = false;
		}
	}

	private void UpdateFocusPlayer()
	{
		if (!m_IsFocusPlayer)
		{
			return;
		}
		// Moves m_FocusPlayerSpeed units per frame, not scaled by time. Once within that distance
		// it snaps to the player and ends the glide.
		Vector3 pos = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos();
		Vector3 vector = pos - m_FocusPos;
		if (vector.sqrMagnitude < m_FocusPlayerSpeed * m_FocusPlayerSpeed)
		{
			m_FocusPos = pos;
			m_IsFocusPlayer = false;
		}
		else
		{
			vector.Normalize();
			m_FocusPos += vector * m_FocusPlayerSpeed;
		}
	}
}
