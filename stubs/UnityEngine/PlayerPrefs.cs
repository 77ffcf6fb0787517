// Stand-in for the Unity engine: PlayerPrefs, kept as JSON in "playerprefs.json" under UNITY_DATA_PATH.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Key/value settings. Loaded from the file on first use; written on Save and on each Set.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FILE_NAME = "playerprefs.json";

		private static Dictionary<string, object> s_Values;
		private static readonly object s_Lock = new object();

		private static string FilePath
		{
			get { return Path.Combine( EngineLoop.DataPath, FILE_NAME ); }
		}

		/// <summary>Forgets what was loaded; the next use reads the file again.</summary>
		internal static void Unload()
		{
			lock( s_Lock ) {
				s_Values = null;
			}
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if( s_Values == null ) {
					s_Values = Load();
				}
				return s_Values;
			}
		}

		/// <summary>The file holds {"key": {"i": 1}} / {"s": "text"}.</summary>
		private static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			string path = FilePath;
			if( !File.Exists( path ) ) {
				return values;
			}
			try {
				using( JsonDocument doc = JsonDocument.Parse( File.ReadAllText( path ) ) ) {
					foreach( JsonProperty prop in doc.RootElement.EnumerateObject() ) {
						foreach( JsonProperty entry in prop.Value.EnumerateObject() ) {
							if( entry.Name == "i" ) {
								values[prop.Name] = entry.Value.GetInt32();
							} else if( entry.Name == "s" ) {
								values[prop.Name] = entry.Value.GetString();
							}
						}
					}
				}
			} catch( Exception e ) {
				Debug.LogWarning( "PlayerPrefs: cannot read " + path + ": " + e.Message );
			}
			return values;
		}

		public static void Save()
		{
			lock( s_Lock ) {
				string path = FilePath;
				Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( path ) ) );
				using( MemoryStream ms = new MemoryStream() ) {
					using( Utf8JsonWriter w = new Utf8JsonWriter( ms, new JsonWriterOptions { Indented = true } ) ) {
						w.WriteStartObject();
						foreach( KeyValuePair<string, object> kv in Values ) {
							w.WriteStartObject( kv.Key );
							if( kv.Value is int ) {
								w.WriteNumber( "i", (int)kv.Value );
							} else {
								w.WriteString( "s", (string)kv.Value );
							}
							w.WriteEndObject();
						}
						w.WriteEndObject();
					}
					string tmp = path + ".tmp";
					File.WriteAllBytes( tmp, ms.ToArray() );
					File.Move( tmp, path, true );
				}
			}
		}

		private static void Set( string key, object value )
		{
			lock( s_Lock ) {
				Values[key] = value;
			}
			// Every SetInt and SetString writes the whole file at once in this stub, and so do
			// DeleteKey and DeleteAll. Unity instead keeps changes in memory until Save is called
			// or the application quits normally.
			Save();
		}

		private static T Get<T>( string key, T defaultValue )
		{
			lock( s_Lock ) {
				object value;
				if( key != null && Values.TryGetValue( key, out value ) && value is T ) {
					return (T)value;
				}
				return defaultValue;
			}
		}

		public static void SetInt( string key, int value )
		{
			Set( key, value );
		}

		public static void SetString( string key, string value )
		{
			Set( key, value ?? "" );
		}

		public static int GetInt( string key )
		{
			return Get( key, 0 );
		}

		public static int GetInt( string key, int defaultValue )
		{
			return Get( key, defaultValue );
		}

		public static string GetString( string key )
		{
			return Get( key, "" );
		}

		public static string GetString( string key, string defaultValue )
		{
			return Get( key, defaultValue );
		}

		public static bool HasKey( string key )
		{
			lock( s_Lock ) {
				return key != null && Values.ContainsKey( key );
			}
		}

		public static void DeleteKey( string key )
		{
			lock( s_Lock ) {
				Values.Remove( key );
			}
			Save();
		}

		public static void DeleteAll()
		{
			lock( s_Lock ) {
				Values.Clear();
			}
			Save();
		}
	}
}
