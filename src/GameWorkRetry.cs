/*
 * Keeps the retry kind (jewel or one of two ad types) and a retry hash. The retry counts as active
 * only while the hash matches the continue hash from GameWorkStageHash. SetupRetryType picks the
 * kind from the UI's AdMovie value, and CreateRetryHash builds the hash from area, stage and a
 * random part. Both values go to and from the save data, and ExportSaveGameCommit clears them
 * before saving.
 */
using UnityEngine;

[System.Serializable]
public class GameWorkRetry
{
	/// <summary>
	/// Stored in the save data as its int value, so reordering the members changes how older saves
	/// load.
	/// </summary>
	private enum RetryType {
		None,
		Jewel,			// ジュエル.
		Ad_Tapjoy,		// Ad広告視聴によるリトライ（Tapjoy）.
		Ad_FIVE,		// Ad広告視聴によるリトライ（FIVE）.
	}

	[SerializeField] private RetryType	m_RetryType;
	[SerializeField] private uint		m_RetryHash;
	
	//Adかどうかの調査
	public int IsRetryAd()
	{
		// Returns 1 and 2 for the two ad types, the same values SetupRetryType reads from AdMovie,
		// and 0 for None or Jewel.
		if(m_RetryType==RetryType.Ad_Tapjoy){
			return 1;
			}
		if(m_RetryType==RetryType.Ad_FIVE){
			return 2;
			}
		return 0;
	}
		

	// 広告視聴とジュエル消費によるリトライか.
	public void SetupRetryType(){
		m_RetryType = RetryType.Jewel;

		// Defaults to Jewel. An AdMovie value of 1 or 2 replaces that with an ad type, and any
		// other value keeps Jewel.
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.AdMovie==1 ){
			m_RetryType = RetryType.Ad_Tapjoy;
		}

		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.AdMovie==2 ){
			m_RetryType = RetryType.Ad_FIVE;
		}
	}

	// リトライ状態の作成.
	public uint CreateRetryHash(){
		//リトライ状態にしたマップデータの記録
		
		m_RetryHash  = (uint)GameStageData.Instance.AreaID;	// [0～ 7].
		// Example: AreaID 3, StageID 2 and a random value of 1 give 3 | 512 | 2048 = 2563. The
		// random part is at least 1, so the hash is never 0, which IsRetryHashValid treats as
		// having no retry.
		m_RetryHash |= (uint)GameStageData.Instance.StageID<<8;		// [8～10].
		m_RetryHash |= (uint)(UnityEngine.Random.Range(1,1024*1024))<<11;	// [11～31].
		
		return m_RetryHash;
	}

	// 初期化処理.
	public void Init(){}
	// 解放処理.
	public void Release(){}

	//リトライ状態かどうか
	public bool IsRetryHashValid(){
		// A zero on either side means no retry, even if both are zero.
		if( m_RetryHash == 0 ){
			return false;
		}

		uint hash = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageHash.ContinueHash;
		if( hash == 0 ){
			return false;
		}

		//ハッシュ値が同じなら継続でリトライとする。
		return m_RetryHash == hash;
	}

	#region Save/Load

	// "新規"ゲームの時の処理.
	public void ImportNewGame(){
		m_RetryType = RetryType.None;
		m_RetryHash = 0;
	}

	// セーブデータからの復帰
	public void ImportSaveGame(){
		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// Both values are stored as int and cast back to RetryType and uint here.
		m_RetryType = (RetryType)( saveData.RetryType );
		m_RetryHash = (uint)saveData.RetryHash;
	}

	// セーブデータへの決済
	public void ExportSaveGame(){
		GameSaveData	saveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		saveData.RetryType	= (int)m_RetryType;
		saveData.RetryHash	= (int)m_RetryHash;
	}

	//マップから帰って来たらリトライはできないという料金体系の表現スイッチ
	public void ExportSaveGameCommit(){	
		// Clears the retry before saving, so after a reload IsRetryHashValid returns false and the
		// retry cannot be used.
		m_RetryType = RetryType.None;
		m_RetryHash = 0;
		ExportSaveGame();	//この仕様だとマップから帰って来たらリトライはできなくなる。
	}

	#endregion Save/Load
}
