// Stand-in for the MessagePack library's writer: writes the MessagePack encoding to a stream, each number in its
// shortest format.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace MsgPack
{
	/// <summary>
	/// Array and map headers give only the count, so the caller must write that many values right
	/// after; a map takes key then value for each entry. A float or double always takes its full 5
	/// or 9 bytes.
	/// </summary>
	public class MsgPackWriter
	{
		private readonly Stream m_Stream;
		private readonly byte[] m_Buffer = new byte[9];

		public MsgPackWriter(Stream strm)
		{
			m_Stream = strm;
		}

		public void WriteNil()
		{
			m_Stream.WriteByte(0xc0);
		}

		public void Write(bool x)
		{
			m_Stream.WriteByte(x ? (byte)0xc3 : (byte)0xc2);
		}

		public void Write(byte x)
		{
			Write((ulong)x);
		}

		public void Write(ushort x)
		{
			Write((ulong)x);
		}

		public void Write(uint x)
		{
			Write((ulong)x);
		}

		public void Write(ulong x)
		{
			if (x <= 0x7f)
			{
				m_Stream.WriteByte((byte)x);
			}
			else if (x <= byte.MaxValue)
			{
				m_Buffer[0] = 0xcc;
				m_Buffer[1] = (byte)x;
				m_Stream.Write(m_Buffer, 0, 2);
			}
			else if (x <= ushort.MaxValue)
			{
				m_Buffer[0] = 0xcd;
				BinaryPrimitives.WriteUInt16BigEndian(new Span<byte>(m_Buffer, 1, 2), (ushort)x);
				m_Stream.Write(m_Buffer, 0, 3);
			}
			else if (x <= uint.MaxValue)
			{
				m_Buffer[0] = 0xce;
				BinaryPrimitives.WriteUInt32BigEndian(new Span<byte>(m_Buffer, 1, 4), (uint)x);
				m_Stream.Write(m_Buffer, 0, 5);
			}
			else
			{
				m_Buffer[0] = 0xcf;
				BinaryPrimitives.WriteUInt64BigEndian(new Span<byte>(m_Buffer, 1, 8), x);
				m_Stream.Write(m_Buffer, 0, 9);
			}
		}

		public void Write(sbyte x)
		{
			Write((long)x);
		}

		public void Write(short x)
		{
			Write((long)x);
		}

		public void Write(int x)
		{
			Write((long)x);
		}

		public void Write(long x)
		{
			if (x >= 0)
			{
				Write((ulong)x);
			}
			else if (x >= -32)
			{
				m_Stream.WriteByte((byte)(sbyte)x);
			}
			else if (x >= sbyte.MinValue)
			{
				m_Buffer[0] = 0xd0;
				m_Buffer[1] = (byte)(sbyte)x;
				m_Stream.Write(m_Buffer, 0, 2);
			}
			else if (x >= short.MinValue)
			{
				m_Buffer[0] = 0xd1;
				BinaryPrimitives.WriteInt16BigEndian(new Span<byte>(m_Buffer, 1, 2), (short)x);
				m_Stream.Write(m_Buffer, 0, 3);
			}
			else if (x >= int.MinValue)
			{
				m_Buffer[0] = 0xd2;
				BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(m_Buffer, 1, 4), (int)x);
				m_Stream.Write(m_Buffer, 0, 5);
			}
			else
			{
				m_Buffer[0] = 0xd3;
				BinaryPrimitives.WriteInt64BigEndian(new Span<byte>(m_Buffer, 1, 8), x);
				m_Stream.Write(m_Buffer, 0, 9);
			}
		}

		public void Write(float x)
		{
			m_Buffer[0] = 0xca;
			BinaryPrimitives.WriteSingleBigEndian(new Span<byte>(m_Buffer, 1, 4), x);
			m_Stream.Write(m_Buffer, 0, 5);
		}

		public void Write(double x)
		{
			m_Buffer[0] = 0xcb;
			BinaryPrimitives.WriteDoubleBigEndian(new Span<byte>(m_Buffer, 1, 8), x);
			m_Stream.Write(m_Buffer, 0, 9);
		}

		/// <summary>
		/// A string as its UTF-8 bytes: below 32 bytes in the fix code, else in the 8, 16 or 32 bit str format.
		/// </summary>
		public void Write(string x)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(x);
			if (bytes.Length < 32)
			{
				m_Stream.WriteByte((byte)(0xa0 | bytes.Length));
			}
			else if (bytes.Length <= byte.MaxValue)
			{
				m_Buffer[0] = 0xd9;
				m_Buffer[1] = (byte)bytes.Length;
				m_Stream.Write(m_Buffer, 0, 2);
			}
			else
			{
				WriteHeader(bytes.Length, 0xa0, 0xda, 0xdb);
			}
			m_Stream.Write(bytes, 0, bytes.Length);
		}

		public void WriteArrayHeader(int count)
		{
			WriteHeader(count, 0x90, 0xdc, 0xdd);
		}

		public void WriteMapHeader(int count)
		{
			WriteHeader(count, 0x80, 0xde, 0xdf);
		}

		/// <summary>
		/// An array, map or long string length: below 16 in the fix code, else in 16 or 32 bits.
		/// </summary>
		private void WriteHeader(int length, byte fixCode, byte code16, byte code32)
		{
			if (length < 16)
			{
				m_Stream.WriteByte((byte)(fixCode | length));
			}
			else if (length <= ushort.MaxValue)
			{
				m_Buffer[0] = code16;
				BinaryPrimitives.WriteUInt16BigEndian(new Span<byte>(m_Buffer, 1, 2), (ushort)length);
				m_Stream.Write(m_Buffer, 0, 3);
			}
			else
			{
				m_Buffer[0] = code32;
				BinaryPrimitives.WriteUInt32BigEndian(new Span<byte>(m_Buffer, 1, 4), (uint)length);
				m_Stream.Write(m_Buffer, 0, 5);
			}
		}
	}
}
