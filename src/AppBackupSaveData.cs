/*
 * Holds the backup record, a user ID byte list and an int flag list, and writes and reads those
 * two lists through the list helpers of SaveDataBase. OnInit builds the record and OnClear empties
 * its lists, so OnInit has to run first. The properties pass straight through to the record's
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AppBackupSaveData : SaveDataBase {

	// ローカルセーブ
	[SerializeField]
	AppBackupSaveRecord m_Record;

	//-------------------------------------------------------------------------
	public override void OnInit() {

		m_Record = new AppBackupSaveRecord();
		m_Record.Init();

	}

	public override void OnClear() {

		m_Record.Clear();

	}

	public override void OnSerialize() {

		// OnDeserialize reads the same two lists in this same order, and changing one order
		// without the other misaligns the bytes. Version and SecurityCode are not written here.
		StoreListByte(m_Record.UserID);
		StoreListInt(m_Record.Flags);

	}

	public override void OnDeserialize(byte[] byteArr) {

		LoadListByte(byteArr, ref m_Record.UserID);
		LoadListInt(byteArr, ref m_Record.Flags);

	}

	public int Version {
		get { return m_Record.Version; }
		set { m_Record.Version = value; }
	}
	public bool IsVersionMatch() {
		return m_Record.IsVersionMatch();
	}

	public List<byte> UserID {
		get { return m_Record.UserID; }
		set { m_Record.UserID = value; }
	}
	public List<int> Flags {
		get { return m_Record.Flags; }
		set { m_Record.Flags = value; }
	}
	public int SecurityCode {
		get { return m_Record.SecurityCode; }
		set { m_Record.SecurityCode = value; }
	}

}


[Serializable]
public class AppBackupSaveRecord {

	// ローカルセーブ
	[SerializeField]
	public int Version;

	[SerializeField]
	public List<byte> UserID;

	[SerializeField]
	public List<int> Flags;

	[SerializeField]
	public int SecurityCode;

	/// <summary>
	/// Clear stamps Version with this value, and IsVersionMatch compares against it.
	/// </summary>
	readonly int VERSION = 1;

	//-------------------------------------------------------------------------
	public void Init() {
		UserID = new List<byte>();
		Flags = new List<int>();
	}

	//-------------------------------------------------------------------------
	public void Clear() {
		Version = VERSION;
		UserID.Clear();
		Flags.Clear();
	}

	//-------------------------------------------------------------------------
	public bool IsVersionMatch() {
		return Version == VERSION;
	}

}
