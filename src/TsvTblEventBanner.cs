/*
 * Event banner table read from "app/csvdata/EventBanner". Find returns the first record with the
 * given integer ID, or null when none matches.
 */
using UnityEngine;


//---------------------------------
// table of event banner data.
//---------------------------------
public class TsvTblEventBanner : TsvTbl<TsvRecEventBanner>
{
	public TsvTblEventBanner() : base()
	{
		m_filename = "app/csvdata/EventBanner";
		m_rowheadder = 1;
	}
	
	public TsvRecEventBanner Find(int id)
	{
		TsvRecEventBanner result = m_data.Find (delegate (TsvRecEventBanner x) {
			return x.ID == id;
		});
		return result;
	}
}
