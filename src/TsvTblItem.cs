/*
 * Searches item records in m_data by item ID and builds the list of items marked for sale.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvTblItem : TsvTbl<TsvRecItem>
{
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblItem()
	{
		m_filename = "app/csvdata/Item" ;
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// アイテムIDで検索
	/// </summary>
	/// <returns>TsvRecItem</returns>
	public TsvRecItem Find(string itemID)
	{
		if(itemID==null) return null ;
		TsvRecItem rec = m_data.Find( x => x.ItemID == itemID ) ;
		return rec ;
	}

	/// <summary>
	/// 販売アイテムを表示順で取得
	/// </summary>
	/// <returns>TsvRecItem</returns>
	public List<TsvRecItem> SellList()
	{
		List<TsvRecItem> list = m_data.FindAll( x => x.SellFlag );
		// The subtraction comparator sorts in ascending DisplayOrder; orders 3, 1, 2 become 1, 2,
		// 3. List.Sort is unstable, so items with equal DisplayOrder may appear in any order.
		list.Sort( delegate(TsvRecItem a, TsvRecItem b) { return a.DisplayOrder - b.DisplayOrder; });
		return list ;
	}



}
