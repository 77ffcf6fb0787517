/*
 * Looks up login roulette award records in m_data by their integer award ID.
 */
using UnityEngine;

public class TsvTblLoginRoulette : TsvTbl<TsvRecLoginRoulette>
{	
	///<summary>
	///コンストラクタ
	///</summary>
	public TsvTblLoginRoulette()
	{
		m_filename = "app/csvdata/LoginRoulette";
		m_rowheadder = 1 ;
	}

	/// <summary>
	/// 賞品IDで検索
	/// </summary>
	/// <returns>TsvRecLoginRoulette</returns>
	public TsvRecLoginRoulette Find(int awardID)
	{
		// Because the key is an int, no null check is needed. The first record with that AwardID
		// is returned, or null.
		TsvRecLoginRoulette rec = m_data.Find( x => x.AwardID == awardID ) ;
		return rec ;
	}



}
