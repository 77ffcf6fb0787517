/*
 * Searches the collection-series records in m_data by series ID, or lists the records whose State
 * flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TsvTblCollectionSeries : TsvTbl<TsvRecCollectionSeries>
{	
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblCollectionSeries()
	{
		m_filename = "app/csvdata/CollectionSeriese";
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// コレクションシリーズIDで検索
	/// </summary>
	/// <returns>TsvRecCollectionSeries</returns>
	public TsvRecCollectionSeries Find(string collectionSeriesID)
	{
		if(collectionSeriesID==null) return null ;
		TsvRecCollectionSeries rec = m_data.Find( x => x.CollectionSeriesID == collectionSeriesID ) ;
		return rec ;
	}

	/// <summary>
	/// The result is a new list in table order, containing only records whose State column parsed
	/// as 1, and it is empty when none qualify.
	/// </summary>
	public List<TsvRecCollectionSeries> FindState()
	{
		List<TsvRecCollectionSeries> recList = new List<TsvRecCollectionSeries>();
		foreach( TsvRecCollectionSeries res in m_data)
			{
				if ( !res.State)
				{
					continue;
				}
				recList.Add(res);
			}
		return recList;
	}

}
