/*
 * Reads a world data row as four integers (ID, WorldID, AreaID, BunnerID), two text columns kept
 * as given, and a state column.
 */
using System;

using UnityEngine;

//---------------------------------
// record of world data.
//---------------------------------
public class TsvRecWorldData : TsvRecBase 
{
	public int ID  { get; set; }
	public int WorldID  { get; set; }
	public int AreaID  { get; set; }
	public int BunnerID  { get; set; }
	public string FromTo  { get; set; }
	public string Info  { get; set; }
	public bool State { get; set; }
	
	public override bool Import (int index, string[] cells)
	{
		int cellIndex = 0;
		ID  = StringConvert.GetInt (cells[cellIndex++]);
		WorldID  = StringConvert.GetInt (cells[cellIndex++]);
		AreaID  = StringConvert.GetInt (cells[cellIndex++]);
		BunnerID  = StringConvert.GetInt (cells[cellIndex++]);
		FromTo = cells[cellIndex++];
		Info = cells[cellIndex++];
		// State is true only when the column parses to exactly 1; 0, 2 or any other value gives
		// false.
		State = StringConvert.GetInt (cells[cellIndex++]).Equals(1);
		return true;
	}
}
