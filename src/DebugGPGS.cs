/*
 * Draws Google Play Games test buttons in a two-column grid. When signed out it offers only
 * sign-in; when signed in it offers sign-out, the achievements view and setting the AREA_001
 * achievement to 100. Button places each button in the next cell and advances the cursor, which
 * OnGUI resets on every pass.
 */
using UnityEngine;

public class DebugGPGS : MonoBehaviour
{

	private const float X_OFFSET = 10f;
	private const float Y_OFFSET = 10f;
	
	private const int SMALL_SCREEN_SIZE = 800;
	private const int LARGE_FONT_SIZE = 34;
	private const int SMALL_FONT_SIZE = 24;

	private const int LARGE_WIDTH = 380;
	private const int SMALL_WIDTH = 160;
	private const int LARGE_HEIGHT = 100;
	private const int SMALL_HEIGHT = 40;

	private int _column;
	private int _row;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Cell width is half the screen minus 20; on a 1080-wide screen that is 520, so column 1
	/// starts at x = 10 + 20 + 520 = 550. Height is 100 when either side reaches 800, else 40.
	/// </summary>
	private bool Button ( string text )
	{
		float width = (Screen.width / 2f) - (X_OFFSET * 2);
		float height = Screen.width >= SMALL_SCREEN_SIZE || Screen.height >= SMALL_SCREEN_SIZE ? LARGE_HEIGHT : SMALL_HEIGHT;
		bool retVal = GUI.Button(new Rect(10 + (_column * X_OFFSET * 2 + (_column * width)),
		                           110 + (_row * Y_OFFSET + (_row * height)),
		                           width,
		                           height),
		              text);
		_column++;
		if(_column > 1)
		{
			_column = 0;
			_row++;
		}
		return retVal;
	}

	private void OnGUI ()
	{
		//Reset to the beginning of row 0 each frame
		_column = 0;
		_row = 0;

		GUI.skin.button.fontSize = Screen.width >= SMALL_SCREEN_SIZE || Screen.height >= SMALL_SCREEN_SIZE ? LARGE_FONT_SIZE : SMALL_FONT_SIZE;
		if (!SingletonMonoBehaviour<GPGSManager>.Instance.IsSignIn()) {
						if (Button ("Google Login")) {
								SingletonMonoBehaviour<GPGSManager>.Instance.SignIn ();
						}
				} else {
						// LOGIN中
						if (Button ("Google Logout")) {
								SingletonMonoBehaviour<GPGSManager>.Instance.Signout ();
						}
				
						if (Button ("Google Achiv Show")) {
								SingletonMonoBehaviour<GPGSManager>.Instance.ShowAchievement ();
						}
				
						if (Button ("Google Achiv Area001")) {
								SingletonMonoBehaviour<GPGSManager>.Instance.SetAchievement (GPGSManager.AchivementID.AREA_001, 100.0f);
						}
				}
		}
}
