/*
 * Extracts the number after a fixed prefix in a code string. code2int returns 0 when either
 * argument is null, the string is shorter than the prefix, or the string does not start with it.
 */
using UnityEngine;
using System;


/// <summary>
/// TSVデータ用のユーティリティ
/// </summary>
public class AppTsv
{
	public AppTsv() { }
	//------------------------------------
	public static int code2int( string prefix, string s )
	{
		if(s==null) return 0 ;
		if(prefix==null) return 0 ;
		if(s.Length<prefix.Length) return 0 ;
		// The prefix comparison is exact and case-sensitive. With prefix "it" and s "it25", the
		// remainder "25" goes to StringConvert.GetInt with a fallback of 0.
		if( prefix.Equals(s.Substring(0,prefix.Length))==false ) return 0 ;
		string n = s.Substring(prefix.Length,s.Length-prefix.Length);
		return StringConvert.GetInt(n,0);
	}
	//------------------------------------
}
