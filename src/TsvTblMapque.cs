/*
 * Mapque table read from "game/csvdata/Mapque". Find returns the first record whose MapID equals
 * the argument, or null for a null argument or no match.
 */
using UnityEngine;

//---------------------------------
// table of map data.
//---------------------------------
public class TsvTblMapque : TsvTbl<TsvRecMapque>
{
	public TsvTblMapque()
	{
        m_filename = "game/csvdata/Mapque";
        m_rowheadder = 1;
	}

    public TsvRecMapque Find(string mapID)
    {
        if(mapID==null) return null;
        TsvRecMapque result = m_data.Find(delegate (TsvRecMapque x) {
            return x.MapID == mapID;
        });
        return result;
    }
}
