// Stand-in for the game's server: writes its replies as MessagePack.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// MessagePack writer for the replies. Integers go out as fixnum or signed int8/16/32/64 only, so
	/// the client's unpacker boxes every value of the int range as int and its (int) casts work;
	/// strings go out as fixraw/raw16/raw32.
	/// </summary>
	public static class MsgPackOut
	{
		public static byte[] Pack( object _value )
		{
			using( MemoryStream ms = new MemoryStream() )
			{
				Write( ms, _value );
				return ms.ToArray();
			}
		}

		private static void Write( Stream _s, object _value )
		{
			if( _value == null ){
				_s.WriteByte( 0xc0 );
				return;
			}
			if( _value is string ){
				WriteString( _s, (string)_value );
				return;
			}
			if( _value is bool ){
				_s.WriteByte( (bool)_value ? (byte)0xc3 : (byte)0xc2 );
				return;
			}
			if( _value is int || _value is long || _value is short || _value is uint || _value is ushort || _value is byte ){
				WriteInt( _s, Convert.ToInt64( _value ) );
				return;
			}
			if( _value is IDictionary ){
				IDictionary dic = (IDictionary)_value;
				WriteHeader( _s, dic.Count, 0x80, 0xde, 0xdf );
				foreach( DictionaryEntry kv in dic ){
					Write( _s, kv.Key );
					Write( _s, kv.Value );
				}
				return;
			}
			if( _value is IList ){
				IList list = (IList)_value;
				WriteHeader( _s, list.Count, 0x90, 0xdc, 0xdd );
				foreach( object o in list ){
					Write( _s, o );
				}
				return;
			}
			// Anything else (e.g. an unsigned long) goes as its text.
			WriteString( _s, Convert.ToString( _value, System.Globalization.CultureInfo.InvariantCulture ) );
		}

		private static void WriteInt( Stream _s, long _v )
		{
			if( _v >= 0 && _v <= 0x7f ){
				_s.WriteByte( (byte)_v );
			}else if( _v < 0 && _v >= -32 ){
				_s.WriteByte( (byte)( _v & 0xff ) );
			}else if( _v >= sbyte.MinValue && _v <= sbyte.MaxValue ){
				_s.WriteByte( 0xd0 );
				_s.WriteByte( (byte)( _v & 0xff ) );
			}else if( _v >= short.MinValue && _v <= short.MaxValue ){
				_s.WriteByte( 0xd1 );
				WriteBig( _s, _v, 2 );
			}else if( _v >= int.MinValue && _v <= int.MaxValue ){
				_s.WriteByte( 0xd2 );
				WriteBig( _s, _v, 4 );
			}else{
				_s.WriteByte( 0xd3 );
				WriteBig( _s, _v, 8 );
			}
		}

		private static void WriteString( Stream _s, string _str )
		{
			byte[] bin = Encoding.UTF8.GetBytes( _str );
			if( bin.Length < 32 ){
				_s.WriteByte( (byte)( 0xa0 | bin.Length ) );
			}else if( bin.Length <= 0xffff ){
				_s.WriteByte( 0xda );
				WriteBig( _s, bin.Length, 2 );
			}else{
				_s.WriteByte( 0xdb );
				WriteBig( _s, bin.Length, 4 );
			}
			_s.Write( bin, 0, bin.Length );
		}

		private static void WriteHeader( Stream _s, int _count, int _fix, int _head16, int _head32 )
		{
			if( _count < 16 ){
				_s.WriteByte( (byte)( _fix | _count ) );
			}else if( _count <= 0xffff ){
				_s.WriteByte( (byte)_head16 );
				WriteBig( _s, _count, 2 );
			}else{
				_s.WriteByte( (byte)_head32 );
				WriteBig( _s, _count, 4 );
			}
		}

		private static void WriteBig( Stream _s, long _v, int _bytes )
		{
			for( int i = _bytes - 1; i >= 0; i-- ){
				_s.WriteByte( (byte)( ( _v >> ( i * 8 ) ) & 0xff ) );
			}
		}
	}
}
