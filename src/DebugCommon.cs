using UnityEngine;
using System;

/// <summary>
/// デバッグ共通クラス
/// Logging goes through Debug. The debug menus and the ad debug switch are off, as in a release build.
/// </summary>
public class DebugCommon
{
	private static bool m_IsEnable		= true;		// ログ出力
	private static bool m_IsDebugMode	= false;	// デバッグメニュー
	private static bool m_IsAdDebugMode	= false;	// 広告非表示

	public static bool IsEnable()
	{
		return m_IsEnable;
	}

	public static bool IsDebugMode()
	{
		return m_IsDebugMode;
	}

	public static bool IsAdDebugMode()
	{
		return m_IsAdDebugMode;
	}

	public static void Log( object message )
	{
		if( m_IsEnable == false ) return;
		Debug.Log( message );
	}

	public static void LogWarning( string message )
	{
		if( m_IsEnable == false ) return;
		Debug.LogWarning( message );
	}

	public static void LogError( string message )
	{
		if( m_IsEnable == false ) return;
		Debug.LogError( message );
	}

	/// <summary>
	/// メモリ使用量をログに出す
	/// </summary>
	public static void MemoryInfo()
	{
		if( m_IsEnable == false ) return;
		Debug.Log( "Memory :" + GC.GetTotalMemory( false ) );
	}
}
