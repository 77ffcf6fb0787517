/*
 * Holds three uint codes (continue, item use, item buy) taken from a network stage-hash response.
 * GameWorkRetry compares ContinueHash with its own retry hash.
 */
using UnityEngine;

[System.Serializable]
public class GameWorkStageHash
{
	[SerializeField] private uint	m_ContinueHash;		// "コンティニュー"しているか.
	[SerializeField] private uint	m_ItemUseHash;		// アイテムを使っているか.
	[SerializeField] private uint	m_ItemBuyHash;		// アイテムを買っているか.
	
	// 初期化処理.
	public void Init(){
		m_ContinueHash		= 0; // 0なら暗号再取得を促す値.
		m_ItemUseHash		= 0; // 0なら暗号再取得を促す値.
		m_ItemBuyHash		= 0; // 0なら暗号再取得を促す値.
	}
	
	// 解放処理.
	public void Release(){
	}
	
	public uint ContinueHash {
		get {
			return m_ContinueHash;
		}
	}
	
	public uint ItemUseHash {
		get {
			return m_ItemUseHash;
		}
	}
	
	public uint ItemBuyHash {
		get {
			return m_ItemBuyHash;
		}
	}
	
	// ネットワーク結果から取り込む.
	public void ImportNW( NWStageHash nw ){
		if( nw == null ){
			return;
		}
		
		NWStageHash.Respons respons = nw.GetRespons;
		if( respons == null ){
			return;
		}
		
		// Fields missing from the response keep their previous values. A null nw or response
		// changes nothing.
		if( respons.ContinueHash != null ){
			m_ContinueHash		= (uint)StringConvert.GetInt( respons.ContinueHash );
		}
		
		if( respons.ItemUseHash != null ){
			m_ItemUseHash		= (uint)StringConvert.GetInt( respons.ItemUseHash );
		}
		
		if( respons.ItemBuyHash != null ){
			m_ItemBuyHash		= (uint)StringConvert.GetInt( respons.ItemBuyHash );
		}

	}
}
