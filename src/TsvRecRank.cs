/*
 * Reads a rank row as text ID and CategoryID, an integer Total, then a text Title, in that order.
 * TsvTblRank finds rows by ID and groups them by CategoryID.
 */
using UnityEngine;

//---------------------------------
// record of rank data.
//---------------------------------
public class TsvRecRank : TsvRecBase 
{
	public string    ID  		{ get; set; }
	public string    CategoryID	{ get; set; }
	public int       Total		{ get; set; }
	public string    Title  	{ get; set; }
	
	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;
		ID  		= cells[cellIndex++];
		CategoryID	= cells[cellIndex++];
		Total 		= StringConvert.GetInt (cells[cellIndex++]);
		Title  		= cells[cellIndex++];
        return true;
    }
}
