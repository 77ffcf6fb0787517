// Stand-in for the Unity engine: Input, reading the mouse and keys that the host queued through EngineLoop; there are no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
	}

	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		A = 97,
		B = 98,
		D = 100,
		F = 102,
		G = 103,
		S = 115,
		Z = 122,
	}

	/// <summary>
	/// One finger on the screen.
	/// </summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Input state for the current frame. Each frame takes the next queued mouse state (the button stays as it was
	/// when nothing is queued) and the keys pressed since the last frame; no finger ever touches the screen.
	/// </summary>
	public static class Input
	{
		private static Queue<KeyValuePair<bool, Vector3>> s_MouseQueue = new Queue<KeyValuePair<bool, Vector3>>();
		private static List<KeyCode> s_KeyQueue = new List<KeyCode>();
		private static bool s_Pressed;
		private static bool s_WasPressed;
		private static Vector3 s_MousePosition;
		private static List<KeyCode> s_KeysDown = new List<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		/// <summary>Button 0 is the queued mouse button; the others are never down.</summary>
		public static bool GetMouseButton( int button )
		{
			return button == 0 && s_Pressed;
		}

		public static bool GetMouseButtonDown( int button )
		{
			return button == 0 && s_Pressed && !s_WasPressed;
		}

		public static bool GetMouseButtonUp( int button )
		{
			return button == 0 && !s_Pressed && s_WasPressed;
		}

		public static bool GetKeyDown( KeyCode key )
		{
			return s_KeysDown.Contains( key );
		}

		public static float GetAxis( string axisName )
		{
			return 0f;
		}

		internal static void QueueMouse( bool pressed, Vector3 position )
		{
			s_MouseQueue.Enqueue( new KeyValuePair<bool, Vector3>( pressed, position ) );
		}

		internal static void QueueKey( KeyCode key )
		{
			s_KeyQueue.Add( key );
		}

		/// <summary>Moves the queued input into the frame that starts now.</summary>
		internal static void NextFrame()
		{
			s_WasPressed = s_Pressed;
			if( s_MouseQueue.Count > 0 ) {
				KeyValuePair<bool, Vector3> state = s_MouseQueue.Dequeue();
				s_Pressed = state.Key;
				s_MousePosition = state.Value;
			}
			s_KeysDown = s_KeyQueue;
			s_KeyQueue = new List<KeyCode>();
		}

		internal static void Reset()
		{
			s_MouseQueue.Clear();
			s_KeyQueue.Clear();
			s_KeysDown.Clear();
			s_Pressed = false;
			s_WasPressed = false;
			s_MousePosition = Vector3.zero;
		}
	}
}
