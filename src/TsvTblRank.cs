/*
 * Rank table read from "app/csvdata/Rank", with lookups by ID and by category and a list of
 * distinct categories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//---------------------------------
// table of rank data.
//---------------------------------
public class TsvTblRank : TsvTbl<TsvRecRank>
{
	public TsvTblRank() : base()
	{
		m_filename = "app/csvdata/Rank";
        m_rowheadder = 1;
	}

    public TsvRecRank Find(string id)
    {
		TsvRecRank result = m_data.Find (delegate (TsvRecRank x) {
			return x.ID == id;
		});
        return result;
    }

    /// <summary>
    /// Returns every record in the category in table order, an empty list when none match, and null
    /// for a null argument.
    /// </summary>
    public List<TsvRecRank> FindCategoryID(string CategoryID)
    {
        if(CategoryID==null) return null;
		
        List<TsvRecRank> result = m_data.FindAll (delegate (TsvRecRank x) {
			return x.CategoryID == CategoryID;
		});
        return result;
    }

    /// <summary>
    /// Collects each record's CategoryID, then removes duplicates through a HashSet, so the result
    /// follows the set's enumeration order, which is not guaranteed to match the table. Example:
    /// the categories A, B, A yield two entries.
    /// </summary>
    public List<string> CategoryIDList()
    {
        List<string> CategoryIDList = new List<string>();

        foreach(TsvRecRank record in m_data)
        {
            CategoryIDList.Add(record.CategoryID);
        }


        HashSet<string> hs = new HashSet<string>(CategoryIDList);

        string[] array  = new string[hs.Count];
        hs.CopyTo(array,0);

        return new List<string>(array);
    }
	
	
}
