// Stand-in for the Unity engine: the immediate-mode GUI; nothing is drawn, and a button answers a press the host queued.
namespace UnityEngine
{
	/// <summary>
	/// A text style; only the font size is kept.
	/// </summary>
	public class GUIStyle
	{
		public int fontSize;
	}

	/// <summary>
	/// The styles of the immediate-mode GUI.
	/// </summary>
	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	/// <summary>
	/// Draws nothing; a button is clicked when its caption is the one the host pressed (EngineLoop.PressGUIButton),
	/// once, in the OnGUI that draws it.
	/// </summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		/// <summary>The caption pressed and not yet drawn, or null.</summary>
		internal static string s_Pressed;

		public static bool Button( Rect position, string text )
		{
			if( text == null || text != s_Pressed ) {
				return false;
			}
			s_Pressed = null;
			return true;
		}

		public static bool Button( Rect position, string text, GUIStyle style )
		{
			return Button( position, text );
		}
	}
}
