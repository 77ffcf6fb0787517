/*
 * Point change table read from "app/csvdata/PointChangeData". Find returns the first record with
 * the given integer ID, or null when no row matches.
 */
using UnityEngine;


//---------------------------------
// table of point change data.
//---------------------------------
public class TsvTblPointChangeData : TsvTbl<TsvRecPointChangeData>
{
	public TsvTblPointChangeData() : base()
	{
		m_filename = "app/csvdata/PointChangeData";
		m_rowheadder = 1;
	}
	
	public TsvRecPointChangeData Find(int id)
	{
		TsvRecPointChangeData result = m_data.Find (delegate (TsvRecPointChangeData x) {
			return x.ID == id;
		});
		return result;
	}
}
