/*
 * Placement table read from "game/csvdata/Placement". Find returns the first record whose
 * PlacementID equals the argument, or null when the argument is null or nothing matches.
 */
using UnityEngine;

//---------------------------------
// table of game placement data.
//---------------------------------
public class TsvTblPlacement : TsvTbl<TsvRecPlacement>
{
	public TsvTblPlacement()
	{
        m_filename = "game/csvdata/Placement";
        m_rowheadder = 1;
	}

    public TsvRecPlacement Find(string placementID)
    {
        if(placementID==null) return null;
        TsvRecPlacement result = m_data.Find(delegate (TsvRecPlacement x) {
            return x.PlacementID == placementID; 
        });
        return result;
    }


}
