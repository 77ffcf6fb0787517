using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 of bytes, and its lowercase hex form (the form get_csvhash.php sends).
/// </summary>
public static class MD5Cryptography
{
	public static byte[] GetByteHash( byte[] _data )
	{
		return MD5.HashData( _data ?? new byte[ 0 ] );
	}

	public static string ConvByteToString( byte[] _hash )
	{
		StringBuilder sb = new StringBuilder();
		foreach( byte b in _hash ){
			sb.Append( b.ToString( "x2" ) );
		}
		return sb.ToString();
	}
}
