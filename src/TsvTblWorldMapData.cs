/*
 * World map table read from "app/csvdata/WorldMapData". Find returns the first record with the
 * given integer ID, or null when no row matches.
 */
using UnityEngine;


//---------------------------------
// table of world map data.
//---------------------------------
public class TsvTblWorldMapData : TsvTbl<TsvRecWorldMapData>
{
	public TsvTblWorldMapData() : base()
	{
		m_filename = "app/csvdata/WorldMapData";
		m_rowheadder = 1;
	}
	
	public TsvRecWorldMapData Find(int id)
	{
		TsvRecWorldMapData result = m_data.Find (delegate (TsvRecWorldMapData x) {
			return x.ID == id;
		});
		return result;
	}
}
