// Stand-in for the MessagePack library's reader: reads the MessagePack encoding one header at a time from a stream.
using System;
using System.Buffers.Binary;
using System.IO;

namespace MsgPack
{
	/// <summary>
	/// Read takes the next header: a number or constant is then in its Value property; a string, array or map has
	/// its Length, and a string's bytes are taken by ReadValueRaw. str and bin formats both read as Raw.
	/// Extension formats and bytes that end inside a value throw FormatException.
	/// </summary>
	public class MsgPackReader
	{
		private readonly Stream m_Stream;
		private readonly byte[] m_Buffer = new byte[8];

		public TypePrefixes Type { get; private set; }
		public uint Length { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }

		public MsgPackReader(Stream strm)
		{
			m_Stream = strm;
		}

		/// <summary>
		/// False when the data has ended.
		/// </summary>
		public bool Read()
		{
			int code = m_Stream.ReadByte();
			if (code < 0)
			{
				return false;
			}
			if (code <= 0x7f)
			{
				Type = TypePrefixes.PositiveFixNum;
				ValueSigned = code;
				return true;
			}
			if (code >= 0xe0)
			{
				Type = TypePrefixes.NegativeFixNum;
				ValueSigned = (sbyte)code;
				return true;
			}
			if (code <= 0x8f)
			{
				Type = TypePrefixes.FixMap;
				Length = (uint)(code & 0x0f);
				return true;
			}
			if (code <= 0x9f)
			{
				Type = TypePrefixes.FixArray;
				Length = (uint)(code & 0x0f);
				return true;
			}
			if (code <= 0xbf)
			{
				Type = TypePrefixes.FixRaw;
				Length = (uint)(code & 0x1f);
				return true;
			}
			switch (code)
			{
			case 0xc0:
				Type = TypePrefixes.Nil;
				break;
			case 0xc2:
				Type = TypePrefixes.False;
				break;
			case 0xc3:
				Type = TypePrefixes.True;
				break;
			case 0xc4:
			case 0xd9:
				Type = TypePrefixes.Raw8;
				Length = Fill(1)[0];
				break;
			case 0xc5:
			case 0xda:
				Type = TypePrefixes.Raw16;
				Length = BinaryPrimitives.ReadUInt16BigEndian(Fill(2));
				break;
			case 0xc6:
			case 0xdb:
				Type = TypePrefixes.Raw32;
				Length = BinaryPrimitives.ReadUInt32BigEndian(Fill(4));
				break;
			case 0xca:
				Type = TypePrefixes.Float;
				ValueFloat = BinaryPrimitives.ReadSingleBigEndian(Fill(4));
				break;
			case 0xcb:
				Type = TypePrefixes.Double;
				ValueDouble = BinaryPrimitives.ReadDoubleBigEndian(Fill(8));
				break;
			case 0xcc:
				Type = TypePrefixes.UInt8;
				ValueUnsigned = Fill(1)[0];
				break;
			case 0xcd:
				Type = TypePrefixes.UInt16;
				ValueUnsigned = BinaryPrimitives.ReadUInt16BigEndian(Fill(2));
				break;
			case 0xce:
				Type = TypePrefixes.UInt32;
				ValueUnsigned = BinaryPrimitives.ReadUInt32BigEndian(Fill(4));
				break;
			case 0xcf:
				Type = TypePrefixes.UInt64;
				ValueUnsigned64 = BinaryPrimitives.ReadUInt64BigEndian(Fill(8));
				break;
			case 0xd0:
				Type = TypePrefixes.Int8;
				ValueSigned = (sbyte)Fill(1)[0];
				break;
			case 0xd1:
				Type = TypePrefixes.Int16;
				ValueSigned = BinaryPrimitives.ReadInt16BigEndian(Fill(2));
				break;
			case 0xd2:
				Type = TypePrefixes.Int32;
				ValueSigned = BinaryPrimitives.ReadInt32BigEndian(Fill(4));
				break;
			case 0xd3:
				Type = TypePrefixes.Int64;
				ValueSigned64 = BinaryPrimitives.ReadInt64BigEndian(Fill(8));
				break;
			case 0xdc:
				Type = TypePrefixes.Array16;
				Length = BinaryPrimitives.ReadUInt16BigEndian(Fill(2));
				break;
			case 0xdd:
				Type = TypePrefixes.Array32;
				Length = BinaryPrimitives.ReadUInt32BigEndian(Fill(4));
				break;
			case 0xde:
				Type = TypePrefixes.Map16;
				Length = BinaryPrimitives.ReadUInt16BigEndian(Fill(2));
				break;
			case 0xdf:
				Type = TypePrefixes.Map32;
				Length = BinaryPrimitives.ReadUInt32BigEndian(Fill(4));
				break;
			default:
				throw new FormatException("unsupported MessagePack format 0x" + code.ToString("x2"));
			}
			return true;
		}

		/// <summary>
		/// Reads the bytes of the string or binary whose header Read took.
		/// </summary>
		public void ReadValueRaw(byte[] buf, int offset, int count)
		{
			ReadExactly(buf, offset, count);
		}

		private ArraySegment<byte> Fill(int count)
		{
			ReadExactly(m_Buffer, 0, count);
			return new ArraySegment<byte>(m_Buffer, 0, count);
		}

		private void ReadExactly(byte[] buf, int offset, int count)
		{
			while (count > 0)
			{
				int read = m_Stream.Read(buf, offset, count);
				if (read <= 0)
				{
					throw new FormatException("MessagePack data ends inside a value");
				}
				offset += read;
				count -= read;
			}
		}
	}
}
