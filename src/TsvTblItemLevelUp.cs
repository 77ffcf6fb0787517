/*
 * Searches item level-up records in m_data by their own ID, by item ID, or by item ID and level.
 * Each record carries the per-color counts in Ball.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvTblItemLevelUp : TsvTbl<TsvRecItemLevelUp>
{
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblItemLevelUp()
	{
		m_filename = "app/csvdata/ItemLevelUp" ;
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// アイテムレベルアップIDで検索
	/// </summary>
	/// <returns>TsvRecItemLevelUp</returns>
	public TsvRecItemLevelUp Find(string itemLevelUpID)
	{
		if(itemLevelUpID==null) return null ;
		TsvRecItemLevelUp rec = m_data.Find( x => x.ItemLevelUpID == itemLevelUpID ) ;
		return rec ;
	}
	/// <summary>
	/// アイテムIDで検索
	/// </summary>
	/// <returns>TsvRecItemLevelUp</returns>
	public List<TsvRecItemLevelUp> FindItemID(string itemID)
	{
		if(itemID==null) return null ;
		// A new list in table order is returned, empty when the item has no level-up rows.
		List<TsvRecItemLevelUp> recList = m_data.FindAll( x => x.ItemID == itemID ) ;
		return recList ;
	}
	/// <summary>
	/// アイテムIDとレベルで検索
	/// </summary>
	/// <returns>TsvRecItemLevelUp</returns>
	public TsvRecItemLevelUp FindItemLevel(string itemID,int level)
	{
		if(itemID==null) return null ;
		// Both the item ID and the level must match, and the first such record in table order is
		// returned, or null.
		TsvRecItemLevelUp rec = m_data.Find( x => x.ItemID == itemID && x.Level == level) ;
		return rec ;
	}




}
