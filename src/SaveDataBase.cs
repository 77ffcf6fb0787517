/*
 * Serializes save data to a flat byte list. Serialize empties m_byteList, lets the subclass append
 * values through the Store helpers in OnSerialize, and returns the bytes. Deserialize resets
 * m_byteLoadIndex and lets OnDeserialize read the values back through the Load helpers in the same
 * order. Ints and floats take four bytes each in BitConverter's machine byte order, and lists are
 * prefixed with a four-byte count. Int2Bit and Bit2Int pack small fields inside one int.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SaveDataBase
{
	/// <summary>
	/// The Store helpers append to this list. Init must create it before Clear or Serialize is
	/// called.
	/// </summary>
	protected List<byte> m_byteList;
	/// <summary>
	/// This is the read position in bytes. Each successful Load helper advances it by the size of
	/// what it read.
	/// </summary>
	protected int m_byteLoadIndex;

	public SaveDataBase()
	{
	}

	public void Init()
	{
		// Any list created earlier is replaced, and then the subclass hook runs.
		m_byteList = new List<byte>();
		OnInit();
	}

	//----------------------
	public void Clear()
	{
		m_byteList.Clear();
		OnClear();
	}

	//----------------------
	public byte[] Serialize()
	{
		// The list is emptied first, so each call returns only what the current OnSerialize
		// writes.
		m_byteList.Clear();
		OnSerialize();
		return m_byteList.ToArray();
	}

	//----------------------
	public void Deserialize(byte[] byteArr)
	{
		// Reading always restarts from byte 0, so OnDeserialize must load fields in the same order
		// OnSerialize stored them.
		m_byteLoadIndex = 0;
		OnDeserialize(byteArr);
	}

	public virtual void OnInit()
	{
	}

	public virtual void OnClear()
	{
	}
	
	public virtual void OnSerialize()
	{
	}
	
	public virtual void OnDeserialize(byte[] byteArr)
	{
	}
	
	//----------------------
	//	ビットシリアライズ
	//--------------------------------
	// int型データを任意のビット数に変更して
	// ofs で指定したビット位置へ加算
	// ofs には 加えたビット数が返ってくる
	public static int Int2Bit(int src,int bits,ref int ofs)
	{
		// The code masks src to its low bits and shifts it to ofs. For example, src 5, bits 3 and
		// ofs 4 give (5&7)<<4 = 80, and ofs becomes 7. Higher bits are dropped, so src 9 in 3 bits
		// stores 1. The caller ORs the results together. This holds for bits 1 to 31 with ofs+bits
		// up to 32.
		int dst = (src & ((1 << bits) - 1)) << ofs;
		ofs += bits;
		return dst;
	}
	
	//--------------------------------
	// 任意のビットデータをint型に変換
	// ofs で指定したビット位置から取得
	// ofs には 加えたビット数が返ってくる
	public static int Bit2Int(int src,int bits,ref int ofs)
	{
		// This reverses Int2Bit. With src 80, bits 3 and ofs 4, (80>>4)&7 gives 5 and ofs becomes
		// 7. The mask removes any sign bits that the arithmetic shift copies in.
		int dst = (src >> ofs) & ((1 << bits) - 1);
		ofs += bits;
		return dst;
	}


	//=================================================================
	// protected 固有実装用
	//=================================================================
	//---------------------------
	protected void StoreInt(int _value)
	{
		// BitConverter produces four bytes for an int, in the machine's byte order, and LoadInt
		// reads them back with the same convention.
		byte[] byteArr = BitConverter.GetBytes(_value);

		foreach(byte b in byteArr) {
			m_byteList.Add(b);
		}
	}
	
	//---------------------------
	protected void StoreListInt(List<int> _listInt)
	{
		// The count comes first, so LoadListInt knows how many values to read. An empty list
		// writes only a zero count.
		StoreInt(_listInt.Count);

		foreach(int listInt in _listInt) {
			StoreInt(listInt);
		}
	}
	//-------------------------------
	protected void StoreListByte(List<byte> _listByte)
	{
		StoreInt(_listByte.Count);
		foreach(byte listByte in _listByte) {
			m_byteList.Add(listByte);
		}
	}
	
	//---------------------------
	protected void StoreFloat(float _value)
	{
		byte[] byteArr = BitConverter.GetBytes(_value);

		foreach(byte b in byteArr) {
			m_byteList.Add(b);
		}
	}
	
	//---------------------------
	protected void LoadInt(byte[] _byteArr,out int _intValue)
	{
		// On null or too-short data, the value becomes 0 and the index does not move, so every
		// later load from that point also fails and returns defaults.
		if( _byteArr == null || _byteArr.Length < m_byteLoadIndex + 4) { 
			DebugCommon.LogError ("GameSaveData.LoadInt error load data too short."); 
			_intValue = 0;
			return  ; 
		}
		_intValue = BitConverter.ToInt32( _byteArr, m_byteLoadIndex  );
		m_byteLoadIndex += 0x04;
	}

	//----------------------------	
	protected void LoadListInt(byte[] _byteArr,ref List<int> _listInt)
	{
		int intNum = 0;
		_listInt.Clear();
		LoadInt(_byteArr,out intNum);
		// A negative or zero count skips the loop, leaving the list empty.
		for(int i=0; i<intNum; i++)
		{
			// Breaking here keeps a truncated list from being padded with the zeros LoadInt would
			// return once the data runs out.
			if( _byteArr.Length < m_byteLoadIndex + 4) { 
				DebugCommon.LogError ("GameSaveData.LoadInt error load data too short."); 
				break ; 
			}
			int intValue;
			LoadInt(_byteArr,out intValue);
			_listInt.Add(intValue);
		}
	}
	//----------------------------	
	protected void LoadListByte(byte[] _byteArr,ref List<byte> _listByte)
	{
		int byteNum = 0;
		_listByte.Clear();
		LoadInt(_byteArr,out byteNum);
		for(int i=0; i<byteNum; i++)
		{
			// Bytes are read one at a time without a size prefix each. A count larger than the
			// remaining data stops at the end of the array.
			if( _byteArr.Length < m_byteLoadIndex + 1) { 
				DebugCommon.LogError ("GameSaveData.LoadInt error load data too short."); 
				break ; 
			}
			_listByte.Add(_byteArr[m_byteLoadIndex++]);
		}
	}
	
	//---------------------------
	protected void LoadFloat(byte[] _byteArr,out float _floatValue)
	{
		if( _byteArr == null || _byteArr.Length < m_byteLoadIndex + 4) { 
			DebugCommon.LogError ("GameSaveData.LoadInt error load data too short."); 
			_floatValue = 0f;
			return  ; 
		}
		_floatValue = BitConverter.ToSingle( _byteArr, m_byteLoadIndex  );
		m_byteLoadIndex += 0x04;
	}
}
