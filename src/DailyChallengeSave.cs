/*
 * Keeps one instance alive across scenes, holding the daily challenge data, and converts it to and
 * from an AES-encrypted byte buffer. OnStart sets the file name and the temporaryCachePath
 * directory setting and builds a cleared DailyChallengeSaveData. SetSaveBuffer serializes then
 * encrypts it, SetLoadBuffer decrypts then deserializes into that same object, and GetData hands
 * that object out.
 */
using UnityEngine;

public class DailyChallengeSave : SaveBase<DailyChallengeSave> {

	// ローカルセーブ
	[SerializeField]
	DailyChallengeSaveData m_DailyChallengeSaveData;

	// Unity関数
	//-------------------------------------------------------------------------
	private void Awake() {
		// A second instance removes only this component. The one Instance reports keeps its game
		// object across scene loads.
		if (this != Instance) {
			Destroy(this);
		} else {
			DontDestroyOnLoad(gameObject);
		}
	}

	//-------------------------------------------------------------------------
	// 初期化処理
	public override void OnStart() {

		m_FileName = "AP151202";
		m_AppDeviceIO.SetPathDir(AppDeviceIO.PATHDIR.temporaryCachePath);

		//バックアップセーブ用情報の作成
		m_DailyChallengeSaveData = new DailyChallengeSaveData();
		m_DailyChallengeSaveData.Init();
		// Clear after Init fills the lists with zeros, so the object has its full layout before
		// any load.
		m_DailyChallengeSaveData.Clear();

	}

	//-------------------------------------------------------------------------
	// セーブ用バッファ作成
	public override void SetSaveBuffer() {
		byte[] buffer = m_DailyChallengeSaveData.Serialize();
		m_SaveBuffer = AesCryptography.Encrypt(buffer);
	}

	//-------------------------------------------------------------------------
	// ロード用バッファからのチェックサム処理
	public override void SetLoadBuffer(byte[] data) {
		byte[] buffer = AesCryptography.Decrypt(data);
		m_DailyChallengeSaveData.Deserialize(buffer);
	}

	//-------------------------------------------------------------------------
	// 外部との受け渡し
	public DailyChallengeSaveData GetData {
		// Returns the live object, not a copy, so changes a caller makes are what the next
		// SetSaveBuffer writes.
		get { return m_DailyChallengeSaveData; }
	}

	//-------------------------------------------------------------------------
}
