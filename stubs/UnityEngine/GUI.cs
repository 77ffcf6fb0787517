// Stand-in for the Unity engine: the immediate-mode GUI; nothing is drawn and no button is ever pressed.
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
	/// Draws nothing; a button is never clicked.
	/// </summary>
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static bool Button( Rect position, string text )
		{
			return false;
		}

		public static bool Button( Rect position, string text, GUIStyle style )
		{
			return false;
		}
	}
}
