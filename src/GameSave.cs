/*
 * Keeps one instance alive across scenes, holding GameSaveData, and converts it to and from an
 * AES-encrypted byte buffer. OnStart sets the file name and the temporaryCachePath directory
 * setting and builds a cleared data object. SetSaveBuffer serializes then encrypts it,
 * SetLoadBuffer decrypts then deserializes into that same object, and GetData hands out the live
 * object.
 */
using UnityEngine;

public class GameSave : SaveBase<GameSave> {

	// ローカルセーブ
	[SerializeField]
	GameSaveData m_GameSaveData;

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

		m_FileName = "EX102265";
		m_AppDeviceIO.SetPathDir(AppDeviceIO.PATHDIR.temporaryCachePath);

		//ゲームセーブ用情報の作成
		m_GameSaveData = new GameSaveData();
		m_GameSaveData.Init();
		// Clear follows Init so the data is in its empty state before any load.
		m_GameSaveData.Clear();

	}

	//-------------------------------------------------------------------------
	// セーブ用バッファ作成
	public override void SetSaveBuffer() {
		byte[] buffer = m_GameSaveData.Serialize();
		m_SaveBuffer = AesCryptography.Encrypt(buffer);
	}

	//-------------------------------------------------------------------------
	// ロード用バッファからのチェックサム処理
	public override void SetLoadBuffer(byte[] data) {

		byte[] buffer = AesCryptography.Decrypt(data);
		m_GameSaveData.Deserialize(buffer);

	}

	//-------------------------------------------------------------------------
	// 外部との受け渡し
	public GameSaveData GetData {
		get { return m_GameSaveData; }
	}

	//-------------------------------------------------------------------------
}
