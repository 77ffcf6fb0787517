/*
 * Searches item level parameter records in m_data by their combined ID, by item ID, or by item ID
 * together with level. Each search keeps table order and returns null for a null ID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvTblItemLevelParam : TsvTbl<TsvRecItemLevelParam>
{
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblItemLevelParam()
	{
		m_filename = "app/csvdata/ItemLevelParam" ;
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// アイテムレベルパラメータIDで検索
	/// </summary>
	/// <returns>TsvRecItemLevelParam</returns>
	public TsvRecItemLevelParam Find(string itemLevelParamID)
	{
		if(itemLevelParamID==null) return null ;
		// The first record in table order with that ID is returned, or null when none matches.
		TsvRecItemLevelParam rec = m_data.Find( x => x.ItemLevelParamID == itemLevelParamID ) ;
		return rec ;
	}

	/// <summary>
	/// アイテムレベルパラメータの列挙
	/// </summary>
	/// <returns>TsvRecItemLevelParam</returns>
	public List<TsvRecItemLevelParam> FindItemID(string itemID)
	{
		if(itemID==null) return null ;
		// FindAll builds a new list each call, which is empty rather than null when the item has
		// no levels.
		List<TsvRecItemLevelParam> recList = m_data.FindAll( x => x.ItemID == itemID ) ;
		return recList ;
	}

	/// <summary>
	/// アイテムIDとレベルで検索
	/// </summary>
	/// <returns>TsvRecItemLevelParam</returns>
	public TsvRecItemLevelParam FindItemIDAndLevel(string itemID,int Level)
	{
		if(itemID==null) return null ;
		// Every record matching both item and level is collected, but only the first in table
		// order is returned.
		List<TsvRecItemLevelParam> recList = m_data.FindAll( x => x.ItemID == itemID && x.Level == Level) ;
		if(recList == null){
			return null;
		}
		// An item ID without a row for that level returns null.
		if(recList.Count == 0){
			return null;
		}
		return recList[0] ;
	}
}
