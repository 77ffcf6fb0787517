/*
 * SSEX table read from "app/csvdata/SEXP". Find returns the first record at the given level and
 * also stores it in _cur. When no level matches, it returns null and leaves _cur unchanged.
 */
using System;
using UnityEngine;


public class TsvTblSSEX:TsvTbl<TsvRecSSEX>
{
	public TsvTblSSEX():base()
	{
		m_filename="app/csvdata/SEXP";
		m_rowheadder=1;
	}

	public TsvRecSSEX Find(int Level)
	{
		foreach(TsvRecSSEX recSSEX  in m_data)
		{
			if(Level.Equals(recSSEX.Level))
			{
				_cur=recSSEX;
				return recSSEX;
			}
		}		
		return null;
	}
}
