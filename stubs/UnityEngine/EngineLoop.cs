// Stand-in for the Unity engine: the host's side of the player, running frames (Start, Update, coroutines, LateUpdate, end of frame).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop and what the host (the start program, tests) uses to drive the engine stand-in.
	/// Frames are not paced to the clock: each adds a fixed step to Time.
	/// </summary>
	public static class EngineLoop
	{
		private class InvokeEntry
		{
			public MonoBehaviour m_Owner;
			public string m_MethodName;
			public float m_Time;
			public bool m_Cancelled;
		}

		private class PendingDestroy
		{
			public Object m_Object;
			public float m_Time;
		}

		/// <summary>Called with the scene name after a level load has destroyed every object not kept by
		/// DontDestroyOnLoad; the host places that scene's objects (new GameObject, AddComponent).</summary>
		public static Action<string> SceneLoader;

		private static List<GameObject> s_Objects = new List<GameObject>();
		private static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
		private static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		private static string s_PendingScene;
		private static List<AsyncOperation> s_PendingSceneOps = new List<AsyncOperation>();
		private static bool s_Quit;
		private static bool s_QuitCalled;
		private static bool s_InFrame;
		private static int s_FrameCount;
		private static string s_DataPath;
		private static string s_ResourcesPath;
		private static List<Action> s_ResetActions = new List<Action>();

		/// <summary>True once Application.Quit was called.</summary>
		public static bool IsQuit
		{
			get { return s_Quit; }
		}

		/// <summary>Frames run since the start or the last Reset.</summary>
		public static int FrameCount
		{
			get { return s_FrameCount; }
		}

		/// <summary>The folder whose files Resources.Load returns as TextAsset when no object is registered for the path;
		/// default: UNITY_RESOURCES_PATH, else "Resources".</summary>
		public static string ResourcesPath
		{
			get
			{
				if( s_ResourcesPath == null ) {
					string env = Environment.GetEnvironmentVariable( "UNITY_RESOURCES_PATH" );
					s_ResourcesPath = string.IsNullOrEmpty( env ) ? "Resources" : env;
				}
				return s_ResourcesPath;
			}
			set { s_ResourcesPath = value; }
		}

		/// <summary>UNITY_DATA_PATH, or ".unitydata" in the working folder (read again at Reset).</summary>
		internal static string DataPath
		{
			get
			{
				if( s_DataPath == null ) {
					string env = Environment.GetEnvironmentVariable( "UNITY_DATA_PATH" );
					s_DataPath = Path.GetFullPath( string.IsNullOrEmpty( env ) ? ".unitydata" : env );
				}
				return s_DataPath;
			}
		}

		/// <summary>Runs one frame: Start of new behaviours, Update, Invoke, coroutines, LateUpdate, OnGUI, then the destroys
		/// that are due and a pending level load.</summary>
		public static void Frame()
		{
			s_InFrame = true;
			try {
				s_FrameCount++;
				Time.Advance();
				Input.NextFrame();
				RunStarts();
				RunMessage( "Update" );
				RunInvokes();
				RunCoroutines();
				RunMessage( "LateUpdate" );
				RunMessage( "OnGUI" );
				RunDestroys();
				if( s_PendingScene != null ) {
					DoLoadScene();
				}
				if( s_Quit && !s_QuitCalled ) {
					CallQuit();
				}
				Compact();
			} finally {
				s_InFrame = false;
			}
		}

		/// <summary>Runs frames until maxFrames have run or Application.Quit was called; returns the frames run.</summary>
		public static int Run( int maxFrames )
		{
			int count = 0;
			while( count < maxFrames && !s_Quit ) {
				Frame();
				count++;
			}
			return count;
		}

		/// <summary>Runs frames until done() is true (checked before each frame and after the last), at most maxFrames,
		/// stopping early on Application.Quit; returns done().</summary>
		public static bool RunUntil( Func<bool> done, int maxFrames )
		{
			for( int i = 0; i < maxFrames; i++ ) {
				if( done() ) {
					return true;
				}
				if( s_Quit ) {
					return false;
				}
				Frame();
			}
			return done();
		}

		/// <summary>Destroys every object at once (OnDisable, OnDestroy) and clears time, the scene name, the quit flag,
		/// coroutines, invokes, input and registered resources; reads UNITY_DATA_PATH again, reloads PlayerPrefs
		/// from that folder and runs what AtReset registered.</summary>
		public static void Reset()
		{
			foreach( GameObject go in s_Objects.ToArray() ) {
				if( !go.m_Destroyed && go.transform.m_Parent == null ) {
					DestroyNow( go );
				}
			}
			foreach( Object res in s_Resources.Values ) {
				if( !ReferenceEquals( res, null ) && !res.m_Destroyed ) {
					DestroyNow( res );
				}
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			foreach( Coroutine co in s_Coroutines ) {
				co.Stop();
			}
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			s_Resources.Clear();
			s_PendingScene = null;
			s_PendingSceneOps.Clear();
			s_Quit = false;
			s_QuitCalled = false;
			s_FrameCount = 0;
			Application.s_LoadedLevelName = "";
			Application.targetFrameRate = -1;
			Time.Reset();
			Input.Reset();
			GUI.s_Pressed = null;
			Caching.Clear();
			s_DataPath = null;
			PlayerPrefs.Unload();
			foreach( Action clear in s_ResetActions ) {
				clear();
			}
		}

		/// <summary>Runs _clear at every Reset from now on: a plug-in stand-in drops there what a test's own call set.</summary>
		public static void AtReset( Action _clear )
		{
			if( !s_ResetActions.Contains( _clear ) ) {
				s_ResetActions.Add( _clear );
			}
		}

		/// <summary>Loads the level now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene( string name )
		{
			QueueScene( name );
			DoLoadScene();
		}

		/// <summary>Makes obj what Resources.Load(path) returns. A game object's tree leaves the scene and becomes a
		/// prefab: never updated, found or destroyed by a level load; its root counts as active, so copies made by
		/// Instantiate start active. Build it with SetActive(false) before adding components so that its own
		/// behaviours never wake.</summary>
		public static void RegisterResource( string path, Object obj )
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if( ReferenceEquals( go, null ) && !ReferenceEquals( c, null ) ) {
				go = c.gameObject;
			}
			if( !ReferenceEquals( go, null ) ) {
				MakeAsset( go.transform.root.gameObject );
			}
			s_Resources[path] = obj;
		}

		/// <summary>Queues the mouse state for the next frame that has none queued; GetMouseButtonDown/Up are true on
		/// the frame the button state changes.</summary>
		public static void SetMouse( bool pressed, Vector3 position )
		{
			Input.QueueMouse( pressed, position );
		}

		/// <summary>GetKeyDown(key) is true on the next frame only.</summary>
		public static void PressKey( KeyCode key )
		{
			Input.QueueKey( key );
		}

		/// <summary>The GUI.Button with this caption answers true in the next OnGUI that draws it; null takes the press back.</summary>
		public static void PressGUIButton( string _caption )
		{
			GUI.s_Pressed = _caption;
		}

		/// <summary>True while a pressed GUI button has not been drawn.</summary>
		public static bool IsGUIButtonPressed
		{
			get { return GUI.s_Pressed != null; }
		}

		internal static void MakeAsset( GameObject root )
		{
			root.m_IsAsset = true;
			root.m_ActiveSelf = true;
		}

		internal static void Register( GameObject go )
		{
			s_Objects.Add( go );
		}

		internal static void Register( MonoBehaviour mb )
		{
			s_Behaviours.Add( mb );
		}

		/// <summary>The live scene objects (not destroyed, not prefabs), in creation order.</summary>
		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>( s_Objects.Count );
			foreach( GameObject go in s_Objects ) {
				if( !go.m_Destroyed && !go.transform.root.gameObject.m_IsAsset ) {
					live.Add( go );
				}
			}
			return live;
		}

		internal static Object FindResource( string path )
		{
			Object obj;
			if( path != null && s_Resources.TryGetValue( path, out obj ) && obj != null ) {
				return obj;
			}
			return null;
		}

		internal static List<Object> FindResources( string folder )
		{
			List<Object> found = new List<Object>();
			string prefix = folder.TrimEnd( '/' ) + "/";
			foreach( KeyValuePair<string, Object> kv in s_Resources ) {
				if( kv.Key.StartsWith( prefix ) && kv.Value != null ) {
					found.Add( kv.Value );
				}
			}
			return found;
		}

		/// <summary>A blank asset of the type: a GameObject (with the component when one is asked) named after the
		/// asset, outside the scene; or a new instance of another asset type; null when the type cannot be made.</summary>
		internal static Object CreatePlaceholder( string name, Type type )
		{
			if( type == typeof( Object ) || type == typeof( GameObject ) || typeof( Component ).IsAssignableFrom( type ) ) {
				GameObject go = new GameObject( name );
				go.m_ActiveSelf = false;
				MakeAsset( go );
				if( type == typeof( Object ) || type == typeof( GameObject ) ) {
					return go;
				}
				return go.AddComponent( type );
			}
			if( !typeof( Object ).IsAssignableFrom( type ) || type.IsAbstract ) {
				return null;
			}
			try {
				Object obj = (Object)Activator.CreateInstance( type, true );
				obj.m_Name = name;
				return obj;
			} catch( MissingMethodException ) {
				return null;
			}
		}

		internal static void QueueDestroy( Object obj, float time )
		{
			PendingDestroy entry = new PendingDestroy();
			entry.m_Object = obj;
			entry.m_Time = time;
			s_PendingDestroys.Add( entry );
		}

		/// <summary>Destroys at once: OnDisable for what was active and enabled, OnDestroy for what had woken; the
		/// object turns null after its messages have run.</summary>
		internal static void DestroyNow( Object obj )
		{
			if( ReferenceEquals( obj, null ) || obj.m_Destroyed || obj.m_Dying ) {
				return;
			}
			GameObject go = obj as GameObject;
			if( !ReferenceEquals( go, null ) ) {
				DestroyGameObject( go );
				return;
			}
			Component c = obj as Component;
			if( ReferenceEquals( c, null ) ) {
				obj.m_Destroyed = true;
				return;
			}
			if( c is Transform ) {
				Debug.LogError( "Destroy: a Transform goes only with its object; '" + c.name + "' is kept" );
				return;
			}
			c.m_Dying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if( !ReferenceEquals( mb, null ) ) {
				bool active = mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
				if( mb.m_Awoken && mb.m_Enabled && active ) {
					mb.CallMessage( "OnDisable" );
				}
				if( mb.m_Awoken ) {
					mb.CallMessage( "OnDestroy" );
				}
				StopOwned( mb );
			}
			c.m_Destroyed = true;
			if( !ReferenceEquals( c.m_GameObject, null ) ) {
				c.m_GameObject.m_Components.Remove( c );
			}
		}

		private static void DestroyGameObject( GameObject root )
		{
			List<GameObject> tree = new List<GameObject>();
			root.CollectTree( tree );
			List<MonoBehaviour> disable = new List<MonoBehaviour>();
			List<MonoBehaviour> destroy = new List<MonoBehaviour>();
			foreach( GameObject go in tree ) {
				bool active = go.activeInHierarchy;
				go.m_Dying = true;
				foreach( Component c in go.m_Components ) {
					c.m_Dying = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if( ReferenceEquals( mb, null ) || mb.m_Destroyed || !mb.m_Awoken ) {
						continue;
					}
					if( active && mb.m_Enabled ) {
						disable.Add( mb );
					}
					destroy.Add( mb );
				}
			}
			foreach( MonoBehaviour mb in disable ) {
				mb.CallMessage( "OnDisable" );
			}
			foreach( MonoBehaviour mb in destroy ) {
				mb.CallMessage( "OnDestroy" );
			}
			root.transform.Detach();
			foreach( GameObject go in tree ) {
				go.m_Destroyed = true;
				foreach( Component c in go.m_Components ) {
					c.m_Destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if( !ReferenceEquals( mb, null ) ) {
						StopOwned( mb );
					}
				}
			}
		}

		private static void StopOwned( MonoBehaviour mb )
		{
			foreach( Coroutine co in s_Coroutines ) {
				if( co.m_Owner == (object)mb ) {
					co.Stop();
				}
			}
			foreach( InvokeEntry entry in s_Invokes ) {
				if( entry.m_Owner == (object)mb ) {
					entry.m_Cancelled = true;
				}
			}
		}

		internal static AsyncOperation QueueScene( string name )
		{
			AsyncOperation op = new AsyncOperation();
			s_PendingScene = name;
			s_PendingSceneOps.Add( op );
			return op;
		}

		/// <summary>Destroys what is not kept, then has the host place the scene.</summary>
		private static void DoLoadScene()
		{
			string name = s_PendingScene;
			s_PendingScene = null;
			foreach( GameObject go in s_Objects.ToArray() ) {
				if( !go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad && !go.m_IsAsset ) {
					DestroyNow( go );
				}
			}
			Application.s_LoadedLevelName = name;
			Debug.Log( "LoadLevel: " + name );
			if( SceneLoader != null ) {
				try {
					SceneLoader( name );
				} catch( Exception e ) {
					Debug.LogException( e );
				}
			}
			List<AsyncOperation> ops = new List<AsyncOperation>( s_PendingSceneOps );
			s_PendingSceneOps.Clear();
			foreach( AsyncOperation op in ops ) {
				op.Complete();
			}
		}

		internal static void RequestQuit()
		{
			s_Quit = true;
			if( !s_InFrame && !s_QuitCalled ) {
				CallQuit();
			}
		}

		private static void CallQuit()
		{
			s_QuitCalled = true;
			foreach( MonoBehaviour mb in s_Behaviours.ToArray() ) {
				if( !mb.m_Destroyed && mb.m_Awoken ) {
					mb.CallMessage( "OnApplicationQuit" );
				}
			}
			// The engine writes PlayerPrefs to disk when the application quits.
			PlayerPrefs.Save();
		}

		private static bool IsRunning( MonoBehaviour mb )
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		/// <summary>Start for every enabled behaviour that has not started, including those made by another's Start.</summary>
		private static void RunStarts()
		{
			for( int i = 0; i < s_Behaviours.Count; i++ ) {
				MonoBehaviour mb = s_Behaviours[i];
				if( mb.m_Started || !mb.m_Awoken || !IsRunning( mb ) ) {
					continue;
				}
				mb.m_Started = true;
				System.Collections.IEnumerator routine = mb.CallMessage( "Start" ) as System.Collections.IEnumerator;
				if( routine != null && IsRunning( mb ) ) {
					mb.StartRoutine( routine, null );
				}
			}
		}

		private static void RunMessage( string message )
		{
			MonoBehaviour[] all = s_Behaviours.ToArray();
			foreach( MonoBehaviour mb in all ) {
				if( mb.m_Started && IsRunning( mb ) ) {
					mb.CallMessage( message );
				}
			}
		}

		internal static void AddCoroutine( Coroutine co )
		{
			s_Coroutines.Add( co );
		}

		internal static void StopCoroutines( MonoBehaviour owner, Predicate<Coroutine> match )
		{
			foreach( Coroutine co in s_Coroutines.ToArray() ) {
				if( co.m_Owner == (object)owner && !co.m_Done && match( co ) ) {
					co.Stop();
				}
			}
		}

		/// <summary>Steps the coroutines whose wait is over.</summary>
		private static void RunCoroutines()
		{
			foreach( Coroutine co in s_Coroutines.ToArray() ) {
				if( co.m_Done ) {
					continue;
				}
				if( co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy ) {
					co.Stop();
					continue;
				}
				if( co.m_LastStepFrame == s_FrameCount ) {
					continue;
				}
				if( co.IsReady() ) {
					co.Step();
				}
			}
		}

		internal static void AddInvoke( MonoBehaviour owner, string methodName, float time )
		{
			InvokeEntry entry = new InvokeEntry();
			entry.m_Owner = owner;
			entry.m_MethodName = methodName;
			entry.m_Time = Time.time + time;
			s_Invokes.Add( entry );
		}

		private static void RunInvokes()
		{
			foreach( InvokeEntry entry in s_Invokes.ToArray() ) {
				if( entry.m_Cancelled || entry.m_Owner.m_Destroyed ) {
					entry.m_Cancelled = true;
					continue;
				}
				if( Time.time < entry.m_Time ) {
					continue;
				}
				entry.m_Cancelled = true;
				System.Reflection.MethodInfo method = MonoBehaviour.FindMethod( entry.m_Owner.GetType(), entry.m_MethodName, 0 );
				if( method == null ) {
					Debug.LogError( "Invoke: " + entry.m_Owner.GetType().Name + " has no method " + entry.m_MethodName + " without arguments" );
					continue;
				}
				entry.m_Owner.CallMethod( method, null );
			}
		}

		private static void RunDestroys()
		{
			List<PendingDestroy> due = new List<PendingDestroy>();
			foreach( PendingDestroy entry in s_PendingDestroys ) {
				if( entry.m_Time <= Time.time ) {
					due.Add( entry );
				}
			}
			s_PendingDestroys.RemoveAll( entry => due.Contains( entry ) );
			foreach( PendingDestroy entry in due ) {
				DestroyNow( entry.m_Object );
			}
		}

		/// <summary>Drops what is destroyed or finished from the lists.</summary>
		private static void Compact()
		{
			s_Objects.RemoveAll( go => go.m_Destroyed );
			s_Behaviours.RemoveAll( mb => mb.m_Destroyed );
			s_Coroutines.RemoveAll( co => co.m_Done );
			s_Invokes.RemoveAll( entry => entry.m_Cancelled );
		}
	}
}
