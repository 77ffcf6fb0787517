/*
 * Reads a placement row as a text placement ID followed by TypeID, ObjectKind and ObjectDir parsed
 * as integers, in that column order. TsvTblPlacement looks rows up by the placement ID.
 */
using UnityEngine;

//---------------------------------
// Record of Placement. (Placement.csv)
//---------------------------------
public class TsvRecPlacement : TsvRecBase 
{
   	public string PlacementID   { get; set; }
   	public int    TypeID        { get; set; }
    public int    ObjectKind    { get; set; }
   	public int    ObjectDir     { get; set; }
    

	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;
        PlacementID     = cells[cellIndex++];
        TypeID          = StringConvert.GetInt (cells[cellIndex++]);
        ObjectKind      = StringConvert.GetInt (cells[cellIndex++]);
        ObjectDir       = StringConvert.GetInt (cells[cellIndex++]);
        return true;
    }
}
