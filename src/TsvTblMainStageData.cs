/*
 * Main stage table read from "app/csvdata/MainStageData". Find returns the first record with the
 * given integer ID, or null when none matches.
 */
using UnityEngine;


//---------------------------------
// table of main stage data.
//---------------------------------
public class TsvTblMainStageData : TsvTbl<TsvRecMainStageData>
{
	public TsvTblMainStageData() : base()
	{
		m_filename = "app/csvdata/MainStageData";
		m_rowheadder = 1;
	}
	
	public TsvRecMainStageData Find(int id)
	{
		TsvRecMainStageData result = m_data.Find (delegate (TsvRecMainStageData x) {
			return x.ID == id;
		});
		return result;
	}
}
