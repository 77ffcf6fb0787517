/*
 * Keeps one instance alive across scenes, holding a user ID and a list of 32-bit flag words, and
 * converts that data to and from an AES-encrypted byte buffer. OnStart sets the file name and
 * directory and builds an empty AppBackupSaveData. SetSaveBuffer serializes then encrypts it, and
 * SetLoadBuffer decrypts then deserializes into that same object. The user ID and flag accessors
 * read and write that object directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppBackupSave : SaveBase<AppBackupSave> {

	// ローカルセーブ //保存
	[SerializeField]
	AppBackupSaveData m_AppBackupSaveData;

	// Unity関数
	//-------------------------------------------------------------------------
	private void Awake() {
		// Only the instance that Instance reports survives. Any other copy removes just this
		// component, not its game object.
		if (this != Instance) {
			Destroy(this);
		} else {
			DontDestroyOnLoad(gameObject);
		}
	}

	//-------------------------------------------------------------------------
	// 初期化処理
	public override void OnStart() {

		m_FileName = "AP150626";
		m_AppDeviceIO.SetPathDir(AppDeviceIO.PATHDIR.persistentDataPath);

		//バックアップセーブ用情報の作成
		m_AppBackupSaveData = new AppBackupSaveData();
		// Init must come before Clear, because Clear empties the lists that Init creates.
		m_AppBackupSaveData.Init();
		m_AppBackupSaveData.Clear();

	}

	//-------------------------------------------------------------------------
	// セーブ用バッファ作成
	public override void SetSaveBuffer() {
		byte[] buffer = m_AppBackupSaveData.Serialize();
		// Serialize first, encrypt second. SetLoadBuffer undoes these steps in the opposite order.
		m_SaveBuffer = AesCryptography.Encrypt(buffer);
	}

	//-------------------------------------------------------------------------
	// ロード用バッファからのチェックサム処理
	public override void SetLoadBuffer(byte[] data) {
		byte[] buffer = AesCryptography.Decrypt(data);
		m_AppBackupSaveData.Deserialize(buffer);
	}

	//-------------------------------------------------------------------------
	public string GetUserID() {
		// An empty byte list gives an empty string without decoding.
		if (m_AppBackupSaveData.UserID.Count == 0) {
			return string.Empty;
		}
		byte[] buffer = m_AppBackupSaveData.UserID.ToArray();
		// UTF-16 little-endian, two bytes per code unit, matching SetUserID. For example, "ab" is
		// stored as 4 bytes.
		string userID = System.Text.Encoding.Unicode.GetString(buffer);
		DebugCommon.Log("AppBackupSave.GetUserID:" + buffer.Length + ":" + userID);
		return userID;
	}

	//-------------------------------------------------------------------------
	public void SetUserID(string UserID) {
		byte[] buffer = System.Text.Encoding.Unicode.GetBytes(UserID);
		m_AppBackupSaveData.UserID.Clear();
		m_AppBackupSaveData.UserID.AddRange(buffer);
		DebugCommon.Log("AppBackupSave.SetUserID:" + buffer.Length + ":" + UserID);
	}

	//-------------------------------------------------------------------------
	public uint GetFlags(int index) {
		int num = m_AppBackupSaveData.Flags.Count;
		// Any index at or past the end gives 0 with a warning, so an unset flag and a stored 0
		// look the same.
		if (num <= index) {
			DebugCommon.LogWarning("AppBackupSave.GetFlags elements " + num + " less than index " + index);
			return 0;
		}
		// Flags are kept as int, and this cast restores the bits, so a stored -1 comes back as
		// 0xFFFFFFFF.
		return (uint)m_AppBackupSaveData.Flags[index];
	}

	//-------------------------------------------------------------------------
	public void SetFlags(int index, uint flag) {
		int num = m_AppBackupSaveData.Flags.Count;
		// diff is how many entries are missing for index to exist. With 2 entries and index 4,
		// diff is 3, so three zeros are appended and the list reaches 5 entries.
		int diff = index - num + 1;
		if (diff > 0) {
			DebugCommon.LogWarning("AppBackupSave.SetFlags add element " + diff);
			for (int cnt = 0; cnt < diff; ++cnt) {
				m_AppBackupSaveData.Flags.Add(0);
			}
		}
		m_AppBackupSaveData.Flags[index] = (int)flag;
	}

	//-------------------------------------------------------------------------
}
