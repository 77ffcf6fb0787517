/*
 * Searches the collection-item records in m_data by item ID or by series ID. The constructor sets
 * the data file name and m_rowheadder for this table.
 */
using UnityEngine;
using System.Collections.Generic;

public class TsvTblCollectionItem : TsvTbl<TsvRecCollectionItem>
{		
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblCollectionItem()
	{
		m_filename = "app/csvdata/CollectionItem";
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// コレクションアイテムIDで検索
	/// </summary>
	/// <returns>TsvRecCollectionItem</returns>
	public TsvRecCollectionItem Find(string collectionItemID)
	{
		if(collectionItemID==null) return null ;
		// List.Find returns the first record in table order with that ID, or null when none
		// matches.
		TsvRecCollectionItem rec = m_data.Find( x => x.CollectionItemID == collectionItemID ) ;
		return rec ;
	}

	/// <summary>
	/// コレクションシリーズIDで検索
	/// </summary>
	/// <returns>TsvRecCollectionItem</returns>
	public TsvRecCollectionItem[] FindCollectionSeriesID(string collectionSeriesID)
	{
		if(collectionSeriesID==null) return null ;
		List<TsvRecCollectionItem> recList = m_data.FindAll( x => x.CollectionSeriesID == collectionSeriesID ) ;
		// An ID with no match returns an empty array. Null is returned only for a null argument.
		return recList.ToArray() ;
	}




}
