// The start's input: the user's lines (taps, typed text, touches, the back key, the debug menus' buttons), applied
// between frames as the host hands a device's input to the engine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// ユーザー入力
	/// One action a line, applied in order, each once the scene has faded in and it can be: `NAME` or `a/b/NAME` taps the newest shown object of
	/// that name (or NAME(Clone)) a frame after it shows and once its button takes taps; `NAME=text` types into the
	/// UIInput on or under NAME; `touch X Y` presses the screen there for a frame; `drag X1 Y1 X2 Y2 …` presses at the
	/// first point, moves through the others a frame each and lets go at the last; `back` is Android's back key;
	/// `gui CAPTION` presses the GUI button of that caption; `wait N` lets N frames pass. A line whose object does
	/// not show within WAIT_FRAMES frames is logged and dropped.
	/// </summary>
	public class UserInput
	{
		public const int WAIT_FRAMES = 300;
		public const int SETTLE_FRAMES = 3;
		public const int UNFADED_FRAMES = 30;

		private ConcurrentQueue<string> m_Lines = new ConcurrentQueue<string>();
		private Queue<KeyValuePair<bool, Vector3>> m_Mouse = new Queue<KeyValuePair<bool, Vector3>>();
		private string m_Line;
		private int m_Frames;
		private GameObject m_Seen;
		private bool m_Popup;
		private bool m_Pressed;
		private string m_Level;
		private bool m_Faded;
		private int m_ShownFrames;

		/// <summary>
		/// Takes a line the user gave; it is applied after those before it.
		/// </summary>
		public void Add( string _line )
		{
			m_Lines.Enqueue( _line.Trim() );
		}

		/// <summary>
		/// Hands the engine what the user does before the next frame: the mouse state of a touch under way, or the
		/// current line's action when it can be applied.
		/// </summary>
		public void BeforeFrame()
		{
			Watch();
			if( m_Mouse.Count > 0 ) {
				KeyValuePair<bool, Vector3> state = m_Mouse.Dequeue();
				EngineLoop.SetMouse( state.Key, state.Value );
				return;
			}
			if( m_Line == null ) {
				if( !m_Lines.TryDequeue( out m_Line ) ) {
					return;
				}
				m_Frames = 0;
				m_Seen = null;
				m_Pressed = false;
			}
			bool wait = m_Line.StartsWith( "wait " );
			if( m_Line.Length == 0 || ( ( wait || m_Pressed || IsScreenShown() ) && TryApply( m_Line ) ) ) {
				m_Line = null;
			} else if( ++m_Frames > WAIT_FRAMES && !wait ) {
				Debug.Log( "input: " + Target( m_Line ) + " not shown" );
				if( m_Line.StartsWith( "gui " ) ) {
					EngineLoop.PressGUIButton( null );
				}
				m_Line = null;
			}
		}

		/// <summary>
		/// What the user sees that the host tells: the system popup's text as it opens; and whether the scene has
		/// faded in.
		/// </summary>
		private void Watch()
		{
			bool popup = MenuManager.Instance != null && SysPopManager.Instance != null && SysPopManager.Instance.IsShow();
			if( popup && !m_Popup && SysPopManager.Instance.m_SysPop.m_mes != null ) {
				Debug.Log( "popup: " + SysPopManager.Instance.m_SysPop.m_mes.text );
			}
			m_Popup = popup;
			if( m_Level != Application.loadedLevelName ) {
				m_Level = Application.loadedLevelName;
				m_Faded = false;
				m_ShownFrames = 0;
			}
			if( FadeManager.Instance != null && FadeManager.Instance.IsFading() ) {
				m_Faded = true;
				m_ShownFrames = 0;
			} else {
				m_ShownFrames++;
			}
		}

		/// <summary>
		/// The user acts on what is shown: once the scene has faded in and no fade has covered it for SETTLE_FRAMES
		/// (the screen's steps go on from the fade's end), or, in a scene that does not fade in, once it has run
		/// UNFADED_FRAMES.
		/// </summary>
		private bool IsScreenShown()
		{
			return !string.IsNullOrEmpty( m_Level ) && m_ShownFrames > ( m_Faded ? SETTLE_FRAMES : UNFADED_FRAMES );
		}

		/// <summary>
		/// Applies the line as Apply does; what a tapped script throws is logged and the line is done, as the
		/// engine logs an exception from a script and goes on.
		/// </summary>
		private bool TryApply( string _line )
		{
			try {
				return Apply( _line );
			} catch( Exception e ) {
				Debug.LogException( e );
				return true;
			}
		}

		/// <summary>
		/// Applies the line, or returns false while it has to wait.
		/// </summary>
		private bool Apply( string _line )
		{
			string[] words = _line.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
			switch( words[0] ) {
			case "back":
				EngineLoop.PressKey( KeyCode.Escape );
				return true;
			case "wait":
				return m_Frames >= int.Parse( words[1] );
			case "touch":
			case "drag":
				Vector3 point = Vector3.zero;
				for( int i = 1; i + 1 < words.Length; i += 2 ) {
					point = new Vector3( float.Parse( words[i] ), float.Parse( words[i + 1] ), 0f );
					m_Mouse.Enqueue( new KeyValuePair<bool, Vector3>( true, point ) );
				}
				m_Mouse.Enqueue( new KeyValuePair<bool, Vector3>( false, point ) );
				KeyValuePair<bool, Vector3> first = m_Mouse.Dequeue();
				EngineLoop.SetMouse( first.Key, first.Value );
				return true;
			case "gui":
				if( !m_Pressed ) {
					m_Pressed = true;
					EngineLoop.PressGUIButton( Target( _line ) );
					return false;
				}
				return !EngineLoop.IsGUIButtonPressed;
			}
			int equal = _line.IndexOf( '=' );
			GameObject found;
			if( equal < 0 ) {
				found = Find( _line, go => go.GetComponent<UIButton>() != null );
			} else {
				found = Find( _line.Substring( 0, equal ), go => go.GetComponentInChildren<UIInput>() != null );
			}
			// A window binds its buttons in the frame it shows: it is taken a frame later.
			bool ready = found != null && found == m_Seen;
			m_Seen = found;
			if( !ready ) {
				return false;
			}
			if( equal >= 0 ) {
				found.GetComponentInChildren<UIInput>().value = _line.Substring( equal + 1 );
				return true;
			}
			if( !CanTap( found ) ) {
				return false;
			}
			Tap( found );
			return true;
		}

		/// <summary>
		/// What the line names: the object's path or the GUI button's caption.
		/// </summary>
		private static string Target( string _line )
		{
			if( _line.StartsWith( "gui " ) ) {
				return _line.Substring( 4 ).Trim();
			}
			int equal = _line.IndexOf( '=' );
			return equal < 0 ? _line : _line.Substring( 0, equal );
		}

		/// <summary>
		/// The newest shown object whose name and parents' names end as the path does, and that fits.
		/// </summary>
		private static GameObject Find( string _path, Func<GameObject, bool> _fits )
		{
			string[] names = _path.Split( '/' );
			UnityEngine.Object[] shown = UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) );
			for( int i = shown.Length - 1; i >= 0; i-- ) {
				GameObject go = (GameObject)shown[i];
				if( IsNamed( go.transform, names ) && _fits( go ) ) {
					return go;
				}
			}
			return null;
		}

		private static bool IsNamed( Transform _t, string[] _names )
		{
			for( int i = _names.Length - 1; i >= 0; i-- ) {
				if( _t == null || ( _t.name != _names[i] && _t.name != _names[i] + "(Clone)" ) ) {
					return false;
				}
				_t = _t.parent;
			}
			return true;
		}

		/// <summary>
		/// Whether the button takes a tap: shown, and its UIButton enabled (ButtonBase's checks switch it).
		/// </summary>
		public static bool CanTap( GameObject _button )
		{
			return _button.activeInHierarchy && _button.GetComponent<UIButton>().isEnabled;
		}

		/// <summary>
		/// A tap, as NGUI's click reaches a button: its UIButton's onClick, where ButtonBase and the screens put
		/// their callbacks.
		/// </summary>
		public static void Tap( GameObject _button )
		{
			EventDelegate.Execute( _button.GetComponent<UIButton>().onClick );
		}
	}
}
