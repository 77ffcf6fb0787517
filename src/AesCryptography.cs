using UnityEngine;
using System;
using System.Security.Cryptography;

/// <summary>
/// AES (128-bit, CBC, PKCS7) with the application's own key and IV: the form of the save files,
/// the table cache and the encrypted preferences.
/// </summary>
public static class AesCryptography
{
	private static readonly byte[] KEY = new byte[] {
		0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x48, 0xB6, 0x1D, 0x74, 0xC9, 0x20, 0x8F, 0x56, 0xAB, 0x13, 0xF0
	};
	private static readonly byte[] IV = new byte[] {
		0x62, 0x0E, 0xD5, 0x39, 0x87, 0x4B, 0xF1, 0x2C, 0x9A, 0x06, 0x7D, 0xE8, 0x15, 0xB3, 0x50, 0xC4
	};

	public static byte[] Encrypt( byte[] _data )
	{
		using( Aes aes = Create() )
		{
			return aes.EncryptCbc( _data ?? new byte[ 0 ], IV, PaddingMode.PKCS7 );
		}
	}

	/// <summary>
	/// An empty array when the data is missing or not in this form (a broken or foreign file).
	/// </summary>
	public static byte[] Decrypt( byte[] _data )
	{
		if( _data == null || _data.Length == 0 ){
			return new byte[ 0 ];
		}
		try
		{
			using( Aes aes = Create() )
			{
				return aes.DecryptCbc( _data, IV, PaddingMode.PKCS7 );
			}
		}
		catch( CryptographicException )
		{
			DebugCommon.LogWarning( "AesCryptography.Decrypt error. length=" + _data.Length );
			return new byte[ 0 ];
		}
	}

	private static Aes Create()
	{
		Aes aes = Aes.Create();
		aes.KeySize = 128;
		aes.Key = KEY;
		return aes;
	}
}
