/*
 * Reads only the first column of a main stage row, as an integer ID; any later columns are not
 * read.
 */
using UnityEngine;

//---------------------------------
// record of main stage data.
//---------------------------------
public class TsvRecMainStageData : TsvRecBase 
{
	public int ID  { get; set; }
	public override bool Import (int index, string[] cells)
	{
		int cellIndex = 0;
		ID  = StringConvert.GetInt (cells[cellIndex++]);
		return true;
	}
}
