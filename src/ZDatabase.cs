/*
 * Each typed write turns its value into bytes (BitConverter, UTF-8, or floats packed four bytes
 * apiece) and hands them to WriteBytes, which stores the encrypted value, adds the key to the
 * field list once and saves. Each typed read goes through ReadBytes and then checks the byte
 * length, returning the caller's default, an empty string or zeros when the field is missing or
 * has the wrong size. RemoveField and RemoveAllFields delete values and keep the field list in
 * step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Encrypted key-value store kept in PlayerPrefs: each value is AES-encrypted (AesCryptography)
/// and stored as base64 under "zdb_" + key. The field names are listed under "zdb__fields" so that
/// RemoveAllFields removes only this store's fields.
/// </summary>
public static class ZDatabase
{
	private const string PREFIX		= "zdb_";
	/// <summary>
	/// Keys are kept here joined by "\n"; GetFields and SetFields read and write it, and
	/// RemoveAllFields deletes it.
	/// </summary>
	private const string FIELDS_KEY	= "zdb__fields";

	//--------------- 書込

	public static void WriteEnc( string key, int value )		{ WriteBytes( key, BitConverter.GetBytes( value ) ); }
	public static void WriteEnc( string key, float value )		{ WriteBytes( key, BitConverter.GetBytes( value ) ); }
	public static void WriteEnc( string key, bool value )		{ WriteBytes( key, BitConverter.GetBytes( value ) ); }
	/// <summary>
	/// A null string is stored as zero bytes, so it reads back as "" rather than as a missing
	/// field.
	/// </summary>
	public static void WriteEnc( string key, string value )		{ WriteBytes( key, System.Text.Encoding.UTF8.GetBytes( value ?? string.Empty ) ); }
	public static void WriteEnc( string key, Vector2 value )	{ WriteBytes( key, FloatsToBytes( value.x, value.y ) ); }
	public static void WriteEnc( string key, Vector3 value )	{ WriteBytes( key, FloatsToBytes( value.x, value.y, value.z ) ); }
	public static void WriteEnc( string key, Vector4 value )	{ WriteBytes( key, FloatsToBytes( value.x, value.y, value.z, value.w ) ); }
	public static void WriteEnc( string key, byte[] value )		{ WriteBytes( key, value ?? new byte[ 0 ] ); }

	//--------------- 読込(ないときは既定値)

	public static int ReadEncInt( string key, int defult )
	{
		byte[] data = ReadBytes( key );
		// The length check sends a 1-byte bool field to the default, but a 4-byte float field
		// passes and its bits are read as an int.
		return ( data != null && data.Length == 4 ) ? BitConverter.ToInt32( data, 0 ) : defult;
	}
	public static float ReadEncFloat( string key, float defult )
	{
		byte[] data = ReadBytes( key );
		return ( data != null && data.Length == 4 ) ? BitConverter.ToSingle( data, 0 ) : defult;
	}
	public static bool ReadEncBool( string key, bool defult )
	{
		byte[] data = ReadBytes( key );
		return ( data != null && data.Length == 1 ) ? BitConverter.ToBoolean( data, 0 ) : defult;
	}
	public static string ReadEncString( string key )
	{
		byte[] data = ReadBytes( key );
		// A missing field and a stored empty string both give "".
		return ( data != null ) ? System.Text.Encoding.UTF8.GetString( data ) : string.Empty;
	}
	public static Vector2 ReadEncVector2( string key )
	{
		// A missing or wrong-length field gives a zero vector, because BytesToFloats returns
		// zeros.
		float[] f = BytesToFloats( ReadBytes( key ), 2 );
		return new Vector2( f[0], f[1] );
	}
	public static Vector3 ReadEncVector3( string key )
	{
		float[] f = BytesToFloats( ReadBytes( key ), 3 );
		return new Vector3( f[0], f[1], f[2] );
	}
	public static Vector4 ReadEncVector4( string key )
	{
		float[] f = BytesToFloats( ReadBytes( key ), 4 );
		return new Vector4( f[0], f[1], f[2], f[3] );
	}
	public static byte[] ReadEncBytes( string key )
	{
		return ReadBytes( key );
	}

	//--------------- 削除

	public static void RemoveField( string key )
	{
		// The value is deleted even when the key is not listed; the list is rewritten only when
		// Remove found the key.
		PlayerPrefs.DeleteKey( PREFIX + key );
		List<string> fields = GetFields();
		if( fields.Remove( key ) ){
			SetFields( fields );
		}
		PlayerPrefs.Save();
	}

	public static void RemoveAllFields()
	{
		// Only listed keys are deleted, so other PlayerPrefs entries stay.
		foreach( string key in GetFields() ){
			PlayerPrefs.DeleteKey( PREFIX + key );
		}
		PlayerPrefs.DeleteKey( FIELDS_KEY );
		PlayerPrefs.Save();
	}

	//---------------

	private static void WriteBytes( string key, byte[] data )
	{
		PlayerPrefs.SetString( PREFIX + key, Convert.ToBase64String( AesCryptography.Encrypt( data ) ) );
		List<string> fields = GetFields();
		// Rewriting an existing key leaves the list unchanged, so it holds no duplicates.
		if( fields.Contains( key ) == false ){
			fields.Add( key );
			SetFields( fields );
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The stored bytes, or null when the field is missing or unreadable.
	/// </summary>
	private static byte[] ReadBytes( string key )
	{
		// A stored string that is not valid base64 is logged and treated as missing; any other
		// exception passes to the caller.
		if( PlayerPrefs.HasKey( PREFIX + key ) == false ) return null;
		try
		{
			byte[] enc = Convert.FromBase64String( PlayerPrefs.GetString( PREFIX + key ) );
			return AesCryptography.Decrypt( enc );
		}
		catch( FormatException )
		{
			DebugCommon.LogWarning( "ZDatabase read error:" + key );
			return null;
		}
	}

	private static List<string> GetFields()
	{
		string s = PlayerPrefs.GetString( FIELDS_KEY, string.Empty );
		// Without this check, Split on "" would give one empty key.
		if( s.Length == 0 ) return new List<string>();
		return new List<string>( s.Split( '\n' ) );
	}

	private static void SetFields( List<string> fields )
	{
		PlayerPrefs.SetString( FIELDS_KEY, string.Join( "\n", fields.ToArray() ) );
	}

	private static byte[] FloatsToBytes( params float[] values )
	{
		// For example, three floats give 12 bytes, with float i at offset i * 4.
		byte[] data = new byte[ values.Length * 4 ];
		for( int i = 0; i < values.Length; i++ ){
			BitConverter.GetBytes( values[i] ).CopyTo( data, i * 4 );
		}
		return data;
	}

	private static float[] BytesToFloats( byte[] data, int num )
	{
		float[] values = new float[ num ];
		// For example, num 3 needs exactly 12 bytes; any other length gives three zeros.
		if( data == null || data.Length != num * 4 ) return values;
		for( int i = 0; i < num; i++ ){
			values[i] = BitConverter.ToSingle( data, i * 4 );
		}
		return values;
	}
}
