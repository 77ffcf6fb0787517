/*
 * World data table read from "app/csvdata/WorldData". Find returns the first record with the given
 * integer ID, or null when none matches.
 */
using UnityEngine;


//---------------------------------
// table of world data.
//---------------------------------
public class TsvTblWorldData : TsvTbl<TsvRecWorldData>
{
	public TsvTblWorldData() : base()
	{
		m_filename = "app/csvdata/WorldData";
		m_rowheadder = 1;
	}
	
	public TsvRecWorldData Find(int id)
	{
		TsvRecWorldData result = m_data.Find (delegate (TsvRecWorldData x) {
			return x.ID == id;
		});
		return result;
	}
}
