/*
 * Converts boxed .NET values to and from MessagePack bytes without any schema. Packing checks the
 * runtime type in a fixed order and recurses into dictionaries and arrays through a MsgPackWriter.
 * Unpacking reads one token at a time from a MsgPackReader and rebuilds the values. Maps always
 * come back as Dictionary<object, object>, arrays as object[], and raw bytes as strings, whatever
 * the original type was. The stream is passed down the recursion so declared lengths can be
 * checked against the bytes that remain.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace MsgPack
{
	public class BoxingPacker
	{
		/// <summary>
		/// The open KeyValuePair&lt;,&gt; definition, cached once in the static constructor.
		/// Element types such as KeyValuePair&lt;string, int&gt; match it by comparing their
		/// generic definitions.
		/// </summary>
		private static Type KeyValuePairDefinitionType;
		static BoxingPacker() {
			KeyValuePairDefinitionType = typeof(KeyValuePair<object, object>).GetGenericTypeDefinition();
		}
		
		public void Pack(Stream strm, object o) {
			MsgPackWriter writer = new MsgPackWriter(strm);
			Pack(writer, o);
		}
		
		public byte[] Pack(object o) {
			using (MemoryStream buffer = new MemoryStream()) {
				Pack(buffer, o);
				return buffer.ToArray();
			}
		}
		
		/// <summary>
		/// Checks run in this order: null, primitive, IDictionary, array, then string. Char, IntPtr
		/// and UIntPtr count as primitives but are not listed, so they throw. A List&lt;T&gt; is
		/// neither an array nor an IDictionary, so it also throws.
		/// </summary>
		private void Pack(MsgPackWriter writer, object o) {
			if (o == null) {
				writer.WriteNil();
				return;
			}
			Type t = o.GetType();
			if (t.IsPrimitive) {
				if (t.Equals(typeof(Int32))) {
					writer.Write((Int32)o);
				} else if (t.Equals(typeof(UInt32))) {
					writer.Write((UInt32)o);
				} else if (t.Equals(typeof(Single))) {
					writer.Write((Single)o);
				} else if (t.Equals(typeof(Double))) {
					writer.Write((Double)o);
				} else if (t.Equals(typeof(Int64))) {
					writer.Write((Int64)o);
				} else if (t.Equals(typeof(UInt64))) {
					writer.Write((UInt64)o);
				} else if (t.Equals(typeof(Boolean))) {
					writer.Write((Boolean)o);
				} else if (t.Equals(typeof(Byte))) {
					writer.Write((Byte)o);
				} else if (t.Equals(typeof(SByte))) {
					writer.Write((SByte)o);
				} else if (t.Equals(typeof(Int16))) {
					writer.Write((Int16)o);
				} else if (t.Equals(typeof(UInt16))) {
					writer.Write((UInt16)o);
				} else {
					throw new NotSupportedException();
				}
				return;
			}
			// Hashtable and Dictionary<K,V> both implement the non-generic IDictionary. Entries
			// are written in the order the dictionary enumerates them, each key followed by its
			// value.
			if (o is IDictionary) {
				IDictionary dict = (IDictionary)o;
				writer.WriteMapHeader(dict.Count);
				foreach(DictionaryEntry entry in dict) {
					Pack(writer, entry.Key);
					Pack(writer, entry.Value);
				}
				return;
			}

			if (t.IsArray) {
				Array array = (Array)o;
				Type elemType = t.GetElementType();
				// An array of key/value pairs is written as a map. Key and Value are read by
				// reflection because the type arguments are unknown here. For example,
				// KeyValuePair<string,int>[2] gives a map header of 2, then key, value, key,
				// value.
				if (elemType.IsGenericType && elemType.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType)) {

					PropertyInfo keyProperty = elemType.GetProperty("Key");
					PropertyInfo valueProperty = elemType.GetProperty("Value");
					writer.WriteMapHeader(array.Length);
					for(int i=0; i < array.Length; i++) {
						object elem = array.GetValue(i);
						Pack(writer, keyProperty.GetValue(elem, null));
						Pack(writer, valueProperty.GetValue(elem, null));
					}
				} else {
					// For example, int[] {1, 2} gives an array header of 2, then each boxed
					// element is packed as Int32.
					writer.WriteArrayHeader(array.Length);
					for(int i=0; i < array.Length; i++) {
						Pack(writer, array.GetValue(i));
					}
				}
				return;
			}
			// Strings are written as UTF-8 raw, which Unpack reads back as a string. Any other
			// type throws, as an unlisted primitive does.
			if (o is string) {
				writer.Write((string)o);
				return;
			}
			throw new NotSupportedException();
		}
		
		public object Unpack(Stream strm) {
			MsgPackReader reader = new MsgPackReader(strm);
			return Unpack(reader, strm);
		}
		
		/// <summary>
		/// The MemoryStream over the slice is seekable and its Length equals size, so CheckLength
		/// applies to every nested item.
		/// </summary>
		public object Unpack(byte[] buf, int offset, int size) {
			using (MemoryStream strm = new MemoryStream(buf, offset, size)) {
				return Unpack(strm);
			}
		}
		
		public object Unpack(byte[] buf) {
			return Unpack(buf, 0, buf.Length);
		}
		
		/// <summary>
		/// Passing a null stream turns off all length checks.
		/// </summary>
		private object Unpack(MsgPackReader reader) {
			return Unpack(reader, null);
		}
		
		/// <summary>
		/// Every array element or map entry takes at least one byte. A count larger than the bytes
		/// left therefore cannot be valid, and it is rejected before the allocation. Example: a
		/// 10-byte stream at position 5 whose header declares 1000 elements gives 1000 &gt; 5, so
		/// it throws. Streams that cannot seek are not checked.
		/// </summary>
		private static void CheckLength(Stream strm, long length) {
			if (strm != null && strm.CanSeek && length > strm.Length - strm.Position) {
				throw new FormatException();
			}
		}
		
		private object Unpack(MsgPackReader reader, Stream strm) {
			// Read returning false means the input ended before a token, so the data is malformed.
			if (!reader.Read()) {
				throw new FormatException();
			}
			switch(reader.Type) {
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.PositiveFixNum:
					return reader.ValueSigned;
				case TypePrefixes.Int64:
					return reader.ValueSigned64;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					return reader.ValueUnsigned;
				case TypePrefixes.UInt64:
					return reader.ValueUnsigned64;
				case TypePrefixes.True:
					return true;
				case TypePrefixes.False:
					return false;
				case TypePrefixes.Float:
					return reader.ValueFloat;
				case TypePrefixes.Double:
					return reader.ValueDouble;
				case TypePrefixes.Nil:
					return null;
				case TypePrefixes.Raw8:
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32:
				case TypePrefixes.FixRaw:
				{
					CheckLength(strm, (long)reader.Length);
					byte[] bin = new byte[reader.Length];
					reader.ReadValueRaw(bin, 0, bin.Length);
					// Raw bytes are always decoded as UTF-8, so binary data that is not valid text
					// loses bytes in decoding.
					return Encoding.UTF8.GetString(bin);
				}
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
				case TypePrefixes.FixArray:
				{
					CheckLength(strm, (long)reader.Length);
					object[] array = new object[reader.Length];
					for(int i=0; i < array.Length; i++) {
						array[i] = Unpack(reader, strm);
					}
					return array;
				}
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
				case TypePrefixes.FixMap:
				{
					CheckLength(strm, (long)reader.Length);
					IDictionary<object, object> dict = new Dictionary<object, object>((int)reader.Length);
					int count = (int)reader.Length;
					for(int i=0; i < count; i++) {
						object key = Unpack(reader, strm);
						object value = Unpack(reader, strm);
						// Add throws on a duplicate key and on a nil key, so such maps fail
						// instead of overwriting entries.
						dict.Add(key, value);
					}
					return dict;
				}
				default:
					throw new FormatException();
			}
		}
	}
}
