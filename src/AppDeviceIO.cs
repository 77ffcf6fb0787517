using UnityEngine;
using System;
using System.IO;
using System.Collections;

/// <summary>
/// File I/O under the application's data folders. Read and Write work at once; WriteAsync and
/// ReadAsync do theirs on the next frame, IsWriteAsync/IsReadAsync stay true until then, and the
/// read's bytes wait in GetReadData until FreeReadData.
/// </summary>
public class AppDeviceIO : MonoBehaviour
{
	public enum PATHDIR
	{
		persistentDataPath = 0,
		temporaryCachePath,
	}

	private PATHDIR		m_PathDir = PATHDIR.persistentDataPath;
	private bool		m_IsWriteAsync = false;
	private bool		m_IsReadAsync = false;
	private byte[]		m_ReadData;

	void Awake()
	{
		// セーブ用に単独で作られるので、シーンをまたいで残す
		if( transform.parent == null ){
			DontDestroyOnLoad( gameObject );
		}
	}

	public void SetPathDir( PATHDIR _pathDir )
	{
		m_PathDir = _pathDir;
	}

	private string GetPath( string _filename )
	{
		string dir = ( m_PathDir == PATHDIR.temporaryCachePath ) ? Application.temporaryCachePath : Application.persistentDataPath;
		return Path.Combine( dir, _filename );
	}

	public bool IsFileExist( string _filename )
	{
		return File.Exists( GetPath( _filename ) );
	}

	//------------------------------------
	// 同期
	//------------------------------------

	/// <summary>
	/// The file's bytes, or null when there is no such file.
	/// </summary>
	public byte[] Read( string _filename )
	{
		string path = GetPath( _filename );
		if( File.Exists( path ) == false ){
			return null;
		}
		return File.ReadAllBytes( path );
	}

	public void Write( string _filename, byte[] _data )
	{
		string path = GetPath( _filename );
		Directory.CreateDirectory( Path.GetDirectoryName( path ) );
		File.WriteAllBytes( path, _data );
	}

	//------------------------------------
	// 非同期(次のフレームで読み書きする)
	//------------------------------------

	/// <summary>
	/// Starts writing a copy of the data; false while another write runs.
	/// </summary>
	public bool WriteAsync( string _filename, byte[] _data )
	{
		if( m_IsWriteAsync || _data == null ){
			return false;
		}
		m_IsWriteAsync = true;
		StartCoroutine( IWriteAsync( _filename, (byte[])_data.Clone() ) );
		return true;
	}

	private IEnumerator IWriteAsync( string _filename, byte[] _data )
	{
		yield return null;
		try
		{
			Write( _filename, _data );
		}
		catch( Exception e )
		{
			DebugCommon.LogError( "AppDeviceIO write error:" + e.Message );
		}
		m_IsWriteAsync = false;
	}

	public bool IsWriteAsync
	{
		get { return m_IsWriteAsync; }
	}

	/// <summary>
	/// Starts reading the file; false when it does not exist or another read runs.
	/// </summary>
	public bool ReadAsync( string _filename )
	{
		if( m_IsReadAsync || IsFileExist( _filename ) == false ){
			return false;
		}
		m_ReadData = null;
		m_IsReadAsync = true;
		StartCoroutine( IReadAsync( _filename ) );
		return true;
	}

	private IEnumerator IReadAsync( string _filename )
	{
		yield return null;
		try
		{
			m_ReadData = Read( _filename );
		}
		catch( Exception e )
		{
			DebugCommon.LogError( "AppDeviceIO read error:" + e.Message );
			m_ReadData = null;
		}
		m_IsReadAsync = false;
	}

	public bool IsReadAsync
	{
		get { return m_IsReadAsync; }
	}

	public byte[] GetReadData()
	{
		return m_ReadData;
	}

	public int GetReadSize()
	{
		return ( m_ReadData == null ) ? 0 : m_ReadData.Length;
	}

	public void FreeReadData()
	{
		m_ReadData = null;
	}
}
