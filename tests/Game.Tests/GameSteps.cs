// Steps the tests share: the objects the first scenes leave behind, a request through NetWorkHelper, a new user.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public static class GameSteps
	{
		/// <summary>
		/// The persistent managers of InitSetting and the objects GameTitle makes when they are missing.
		/// </summary>
		public static void Managers()
		{
			Player.SceneTable.Install();
			Player.SceneTable.PlaceAfterInitSetting();
			Player.SceneTable.PlaceAfterTitle();
			EngineLoop.Frame();
		}

		/// <summary>
		/// Runs frames until the system popup shows (at most _frames) and gives it back; its text is in m_mes, its
		/// buttons (m_close, m_yes...) are pressed with Tap.
		/// </summary>
		public static SysPop Popup( int _frames )
		{
			Assert.True( EngineLoop.RunUntil( () => SysPopManager.Instance.IsShow(), _frames ), "no popup" );
			return SysPopManager.Instance.m_SysPop;
		}

		/// <summary>
		/// A tap on a button, as NGUI's click reaches it: a frame at least (the button's scripts start and check),
		/// then frames until the button shows and its ButtonBase checks let it take touches (at most 60), then its
		/// UIButton's onClick, where ButtonBase and the screens put their callbacks.
		/// </summary>
		public static void Tap( GameObject _button )
		{
			EngineLoop.Frame();
			Assert.True( EngineLoop.RunUntil( () => Player.UserInput.CanTap( _button ), 60 ), _button.name + " cannot be tapped" );
			Player.UserInput.Tap( _button );
		}

		/// <summary>
		/// A tap on the window's button of that name (its ButtonBase, as the screens bind them by name), the shown one
		/// where pages repeat it.
		/// </summary>
		public static void Tap( Component _window, string _name )
		{
			ButtonBase[] buttons = _window.gameObject.GetComponentsInChildren<ButtonBase>( true );
			ButtonBase button = System.Array.Find( buttons, b => b.name == _name && b.gameObject.activeInHierarchy ) ?? System.Array.Find( buttons, b => b.name == _name );
			Assert.True( button != null, "no " + _name + " on " + _window.name );
			Tap( button.gameObject );
		}

		/// <summary>
		/// Sends one request as the scripts do and runs frames until it is done.
		/// </summary>
		public static T Connect<T>( Action<T> _connect ) where T : NetWorkBase
		{
			T nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<T>();
			_connect( nw );
			Assert.True( EngineLoop.RunUntil( () => nw.isDone(), 600 ), typeof( T ).Name + " did not finish" );
			return nw;
		}

		/// <summary>
		/// Registers a new user on the server stand-in and keeps its id in AppSave, as WinNewGame does.
		/// </summary>
		public static string NewUser()
		{
			NWUserCreate nw = Connect<NWUserCreate>( n => n.Connect() );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			string userid = nw.GetRespons.UserID;
			AppSave.Doc.SetUserId( userid );
			AppSave.Doc.Save();
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserCreate>();
			return userid;
		}

		/// <summary>
		/// The title's table download (GameTitle.procGameStart_DL), run until every table is loaded.
		/// </summary>
		public static void Tables()
		{
			Assert.True( Player.SceneTable.LoadTables() );
			Assert.False( TsvManager.Instance.IsError() );
		}

		/// <summary>
		/// A new user with the home data, in the MenuDataManager that the scene table places with the title (where
		/// the user starts), filled as GameHomeInit fills it.
		/// </summary>
		public static void HomeUser()
		{
			GHData.Clear();
			Player.SceneTable.Place( "GameTitle" );
			NewUser();
			Tables();
			HomeData();
		}

		/// <summary>
		/// get_userdata_home again, into the menu data (what the server holds now).
		/// </summary>
		public static void HomeData()
		{
			NWUserDataHome nw = Connect<NWUserDataHome>( n => n.Connect() );
			Assert.Equal( NetWorkError.ErrorStatus.SUCCESS, nw.GetErrorStatus() );
			GHData.Doc.MenuDataSetup( nw );
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		}

		/// <summary>
		/// The newest shown button whose name, and its parents' names, end as the path does (a name or its copy's
		/// NAME(Clone)), as the player's input finds it; null when none shows.
		/// </summary>
		public static GameObject ShownButton( string _path )
		{
			string[] names = _path.Split( '/' );
			UnityEngine.Object[] shown = UnityEngine.Object.FindObjectsOfType( typeof( UIButton ) );
			for( int i = shown.Length - 1; i >= 0; i-- ) {
				Transform t = ( (UIButton)shown[i] ).transform;
				int n = names.Length - 1;
				while( n >= 0 && t != null && ( t.name == names[n] || t.name == names[n] + "(Clone)" ) ) {
					t = t.parent;
					n--;
				}
				if( n < 0 ) {
					return ( (UIButton)shown[i] ).gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// A tap on the button the path names once it shows (at most 300 frames).
		/// </summary>
		public static void Tap( string _path )
		{
			GameObject button = null;
			Assert.True( EngineLoop.RunUntil( () => ( button = ShownButton( _path ) ) != null, 300 ), _path + " not shown" );
			Tap( button );
		}

		/// <summary>
		/// A touch of the screen at the point: pressed for a frame, then let go (queued; the next frames take it).
		/// </summary>
		public static void Touch( Vector3 _point )
		{
			EngineLoop.SetMouse( true, _point );
			EngineLoop.SetMouse( false, _point );
		}

		/// <summary>
		/// The stage cell's point on the screen, through the stage's camera.
		/// </summary>
		public static Vector3 Cell( int _x, int _y )
		{
			return SingletonMonoBehaviour<GameCameraManager>.Instance.CalcWorldPointToScreenPoint( GameMapAtr.AtrIDToPos( GameMapAtr.CellXYToAtrID( _x, _y ) ) );
		}

		/// <summary>
		/// Runs frames until the route can be drawn (the HUD's focus button is live), closing with a touch the area
		/// reward window and each tutorial message that has come to rest, and with a tap the area window of a stage
		/// past the first (its start button) and a tutorial's page (its close).
		/// </summary>
		public static void RouteReady( GameMainData _data )
		{
			Assert.True( EngineLoop.RunUntil( () => {
				GameUIManager ui = _data.GetGameUIManager();
				if( ui != null && ( AtRest( ui.GetClass<WinAreaReward>() ) || AtRest( ui.GetClass<WinTutorialMessage>() ) ) ) {
					Touch();
				}
				TapShown( ui == null ? null : ui.GetClass<WinAreaDetail>(), "BtnGameStart" );
				TapShown( ui == null ? null : ui.GetClass<WinTuto>(), "close" );
				return _data.m_GameWorkUI.IsEnableFocusPlayer();
			}, 3000 ), "the route cannot be drawn" );
		}

		/// <summary>
		/// The window is shown and takes the user's touches.
		/// </summary>
		private static bool AtRest( MenuBase _win )
		{
			return _win != null && _win.gameObject.activeSelf && _win.IsEnable();
		}

		/// <summary>
		/// A tap on the shown window's button of that name once it takes taps; nothing while it does not.
		/// </summary>
		private static void TapShown( MenuBase _win, string _name )
		{
			ButtonBase button = _win == null ? null : System.Array.Find( _win.GetComponentsInChildren<ButtonBase>(), b => b.name == _name );
			if( button != null && Player.UserInput.CanTap( button.gameObject ) ) {
				Player.UserInput.Tap( button.gameObject );
			}
		}

		/// <summary>
		/// One turn's route as the user draws it: a drag from the player's cell along the cells (x, y pairs), then,
		/// once the route waits for its confirmation, a touch on its last cell.
		/// </summary>
		public static void Route( GameMainData _data, params int[] _cells )
		{
			RouteReady( _data );
			for( int i = 0; i < _cells.Length; i += 2 ) {
				EngineLoop.SetMouse( true, Cell( _cells[i], _cells[i + 1] ) );
			}
			Vector3 last = Cell( _cells[_cells.Length - 2], _cells[_cells.Length - 1] );
			EngineLoop.SetMouse( false, last );
			EngineLoop.Run( _cells.Length / 2 + 2 );
			RouteReady( _data );
			Touch( last );
			EngineLoop.Run( 3 );
		}

		/// <summary>
		/// A touch on the screen: pressed for a frame, then let go.
		/// </summary>
		public static void Touch()
		{
			Touch( Vector3.zero );
		}

		/// <summary>
		/// Runs frames until an object of the name is shown (at most 60) and gives it back.
		/// </summary>
		public static GameObject Shown( string _name )
		{
			GameObject go = null;
			Assert.True( EngineLoop.RunUntil( () => ( go = GameObject.Find( _name ) ) != null, 60 ), "no " + _name );
			return go;
		}

		/// <summary>
		/// A press on the GUI button of the caption in the next OnGUI that draws it (at most 60 frames).
		/// </summary>
		public static void PressGUI( string _caption )
		{
			EngineLoop.PressGUIButton( _caption );
			Assert.True( EngineLoop.RunUntil( () => !EngineLoop.IsGUIButtonPressed, 60 ), _caption + " not drawn" );
		}

		/// <summary>
		/// The home's first visit of the day for a new user with the tables, answered as the user does: the roulette
		/// stopped and its prize touched away, the login bonus and the window after it closed, until the home waits at
		/// its world map (the first area's plate takes taps).
		/// </summary>
		public static void HomeScreen()
		{
			HomeTests.LoadHome();
			Tap( "BtnStop" );
			Assert.True( EngineLoop.RunUntil( () => GameObject.Find( "PgResult" ) != null, 300 ) );
			Touch();
			Tap( "WinPresent/close" );
			// What the visit opens next (the first area's window, or the ticket window when none is left) is closed.
			GameObject area = null;
			int settled = 0;
			Assert.True( EngineLoop.RunUntil( () => {
				GameObject close = ShownButton( "close" );
				if( close != null && Player.UserInput.CanTap( close ) ) {
					Player.UserInput.Tap( close );
				}
				bool idle = !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() && ( area = ShownButton( AREA_1 ) ) != null && Player.UserInput.CanTap( area );
				settled = idle ? settled + 1 : 0;
				return settled > 10;
			}, 300 ) );
		}

		/// <summary>
		/// A new user's first home visit of the day with the managers and the tables, answered (HomeScreen).
		/// </summary>
		public static void FirstVisit()
		{
			Managers();
			NewUser();
			Tables();
			HomeScreen();
		}

		/// <summary>
		/// The first area's plate on the world map's first zone.
		/// </summary>
		public const string AREA_1 = "ZonePlateBase(Clone)0/AreaIconBase(Clone)1";

		/// <summary>
		/// A second run of the player, as a new process finds what the first one saved: the engine and the game's
		/// static documents start empty, the data folder stays.
		/// </summary>
		public static void Restart()
		{
			EngineLoop.Reset();
			typeof( AppData ).GetField( "gDoc", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
			typeof( AppSave ).GetField( "gDoc", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
			GHData.Clear();
		}

		/// <summary>
		/// Runs the player from the scene with the lines as its standard input, unpaced; gives back the log.
		/// </summary>
		public static string Play( string _scene, string _lines, int _frames )
		{
			Player.UserInput input = new Player.UserInput();
			foreach( string line in _lines.Split( '\n' ) ) {
				input.Add( line );
			}
			return TitleTests.Logged( () => Player.Program.Run( _scene, _frames, input, false ) );
		}
	}
}
