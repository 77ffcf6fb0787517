// Stand-in for the Unity engine: Resources (host-registered prefabs, text files as TextAsset), TextAsset, AssetBundle and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Text or binary data loaded as an asset.
	/// </summary>
	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		public TextAsset()
		{
			m_Bytes = new byte[0];
		}

		internal TextAsset( string name, byte[] bytes )
		{
			m_Name = name;
			m_Bytes = bytes;
		}

		public string text
		{
			get { return WWW.DecodeText( m_Bytes ); }
		}

	}

	/// <summary>
	/// Assets by path: what the host registered through EngineLoop.RegisterResource, else a file under
	/// EngineLoop.ResourcesPath (as given or with .txt, .tsv, .csv, .bytes) as a TextAsset, else null
	/// (art and prefabs the host did not provide are missing, as in the engine).
	/// </summary>
	public static class Resources
	{
		private static readonly string[] s_Extensions = { "", ".txt", ".tsv", ".csv", ".bytes" };

		public static Object Load( string path )
		{
			return Load( path, typeof( Object ) );
		}

		private static Object Load( string path, Type systemTypeInstance )
		{
			Object registered = EngineLoop.FindResource( path );
			if( registered != null ) {
				return systemTypeInstance.IsInstanceOfType( registered ) ? registered : null;
			}
			if( !systemTypeInstance.IsAssignableFrom( typeof( TextAsset ) ) ) {
				return null;
			}
			foreach( string ext in s_Extensions ) {
				string file = Path.Combine( EngineLoop.ResourcesPath, path + ext );
				if( File.Exists( file ) ) {
					return new TextAsset( Path.GetFileNameWithoutExtension( path ), File.ReadAllBytes( file ) );
				}
			}
			return null;
		}

		/// <summary>Every registered object under the folder, then the folder's files as TextAssets.</summary>
		public static Object[] LoadAll( string path )
		{
			List<Object> found = new List<Object>( EngineLoop.FindResources( path ) );
			string dir = Path.Combine( EngineLoop.ResourcesPath, path );
			if( Directory.Exists( dir ) ) {
				foreach( string file in Directory.GetFiles( dir ) ) {
					if( file.EndsWith( ".meta" ) ) {
						continue;
					}
					found.Add( new TextAsset( Path.GetFileNameWithoutExtension( file ), File.ReadAllBytes( file ) ) );
				}
			}
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	/// <summary>
	/// A downloaded bundle. No art exists: it holds what the host registered under the bundle's file name
	/// (EngineLoop.RegisterResource( "ATLAS_MENU_WORLD01/WorldMap01", asset ), blank assets named as the data names
	/// them); any other asset asked for by name is a blank placeholder of the asked type (a GameObject named after
	/// the asset).
	/// </summary>
	public class AssetBundle : Object
	{
		private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal AssetBundle( string name )
		{
			m_Name = name;
		}

		public T LoadAsset<T>( string name ) where T : Object
		{
			return (T)LoadAsset( name, typeof( T ) );
		}

		public Object LoadAsset( string name, Type type )
		{
			if( m_Destroyed ) {
				return null;
			}
			string key = type.FullName + ":" + name;
			Object asset;
			if( m_Loaded.TryGetValue( key, out asset ) && asset != null ) {
				return asset;
			}
			asset = EngineLoop.FindResource( Folder + "/" + name );
			if( asset == null || !type.IsInstanceOfType( asset ) ) {
				asset = EngineLoop.CreatePlaceholder( name, type );
			}
			m_Loaded[key] = asset;
			return asset;
		}

		public Object[] LoadAllAssets()
		{
			return LoadAllAssets<Object>();
		}

		/// <summary>What the host registered under the bundle's file name, of the type.</summary>
		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> found = new List<T>();
			if( m_Destroyed ) {
				return found.ToArray();
			}
			foreach( Object asset in EngineLoop.FindResources( Folder ) ) {
				T t = asset as T;
				if( t != null ) {
					found.Add( t );
				}
			}
			return found.ToArray();
		}

		/// <summary>The bundle's file name without its extension, the folder of its registered assets.</summary>
		private string Folder
		{
			get { return Path.GetFileNameWithoutExtension( m_Name ); }
		}

		/// <summary>Frees the bundle; with true the assets taken from it are destroyed too.</summary>
		public void Unload( bool unloadAllLoadedObjects )
		{
			if( unloadAllLoadedObjects ) {
				foreach( Object asset in m_Loaded.Values ) {
					if( asset != null ) {
						EngineLoop.DestroyNow( asset );
					}
				}
			}
			m_Loaded.Clear();
			m_Destroyed = true;
		}
	}

	/// <summary>
	/// The download cache: knows what WWW.LoadFromCacheOrDownload fetched in this run.
	/// </summary>
	public static class Caching
	{
		private static Dictionary<string, KeyValuePair<int, byte[]>> s_Cached = new Dictionary<string, KeyValuePair<int, byte[]>>();

		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached( string url, int version )
		{
			KeyValuePair<int, byte[]> entry;
			return url != null && s_Cached.TryGetValue( url, out entry ) && entry.Key == version;
		}

		internal static void Clear()
		{
			s_Cached.Clear();
		}

		internal static byte[] Get( string url, int version )
		{
			return IsVersionCached( url, version ) ? s_Cached[url].Value : null;
		}

		internal static void Put( string url, int version, byte[] bytes )
		{
			s_Cached[url] = new KeyValuePair<int, byte[]>( version, bytes );
		}
	}
}
