// Stand-in for the Unity engine: Application (levels, quit, paths), Screen, SystemInfo, QualitySettings and Profiler.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
	}

	/// <summary>
	/// The running player: level loading takes effect at the end of the frame; Quit sets the quit flag.
	/// </summary>
	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		/// <summary>UNITY_DATA_PATH, or ".unitydata" in the working folder; created when asked for.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = EngineLoop.DataPath;
				Directory.CreateDirectory( path );
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine( EngineLoop.DataPath, "cache" );
				Directory.CreateDirectory( path );
				return path;
			}
		}

		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel( string name )
		{
			EngineLoop.QueueScene( name );
		}

		/// <summary>Loads the level at the end of this frame; the operation is done once it is loaded.</summary>
		public static AsyncOperation LoadLevelAsync( string name )
		{
			return EngineLoop.QueueScene( name );
		}

		public static void Quit()
		{
			EngineLoop.RequestQuit();
		}

		public static bool HasProLicense()
		{
			return false;
		}

		/// <summary>Nothing is opened; the URL is logged.</summary>
		public static void OpenURL( string url )
		{
			Debug.Log( "OpenURL: " + url );
		}
	}

	/// <summary>
	/// The screen: a fixed 640x1136 portrait.
	/// </summary>
	public static class Screen
	{
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 1136; }
		}
	}

	/// <summary>
	/// The device the player runs on.
	/// </summary>
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Headless"; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}

	/// <summary>
	/// Quality settings; held, not acted on.
	/// </summary>
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	/// <summary>
	/// Memory figures, from the .NET runtime.
	/// </summary>
	public static class Profiler
	{
		public static uint GetMonoHeapSize()
		{
			return (uint)Math.Min( uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes );
		}

		public static uint GetMonoUsedSize()
		{
			return (uint)Math.Min( uint.MaxValue, GC.GetTotalMemory( false ) );
		}

		public static uint GetTotalAllocatedMemory()
		{
			return (uint)Math.Min( uint.MaxValue, GC.GetTotalMemory( false ) );
		}

		public static uint GetTotalReservedMemory()
		{
			return (uint)Math.Min( uint.MaxValue, GC.GetGCMemoryInfo().TotalCommittedBytes );
		}
	}
}
