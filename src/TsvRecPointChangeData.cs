/*
 * Reads only the first column of a point change row, as an integer ID; later columns are not read.
 */
using UnityEngine;

//---------------------------------
// record of point change data.
//---------------------------------
public class TsvRecPointChangeData : TsvRecBase 
{
	public int ID  { get; set; }
	public override bool Import (int index, string[] cells)
	{
		int cellIndex = 0;
		ID  = StringConvert.GetInt (cells[cellIndex++]);
		return true;
	}
}
