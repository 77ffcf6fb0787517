/*
 * Reads a world map row as four integers (ID, WorldID, AreaID, AtlusNo) followed by SpriteName
 * kept as text. TsvTblWorldMapData finds rows by ID.
 */
using UnityEngine;

//---------------------------------
// record of world map data.
//---------------------------------
public class TsvRecWorldMapData : TsvRecBase 
{
	public int ID  { get; set; }
	public int WorldID  { get; set; }
	public int AreaID  { get; set; }
	public int AtlusNo  { get; set; }
	public string    SpriteName  { get; set; }
	
	public override bool Import (int index, string[] cells)
	{
		int cellIndex = 0;
		ID  = StringConvert.GetInt (cells[cellIndex++]);
		WorldID  = StringConvert.GetInt (cells[cellIndex++]);
		AreaID  = StringConvert.GetInt (cells[cellIndex++]);
		AtlusNo  = StringConvert.GetInt (cells[cellIndex++]);
		SpriteName  = cells[cellIndex++];
		return true;
	}
}
