/*
 * Reads an event banner row as an integer ID followed by three text columns: a plate name and the
 * left and right message image names, all kept as given. TsvTblEventBanner finds rows by ID.
 */
using UnityEngine;

//---------------------------------
// record of event banner data.
//---------------------------------
public class TsvRecEventBanner : TsvRecBase 
{
	public int ID  { get; set; }
	public string  PlateName { get; set; }
	public string    MesImageLeft  { get; set; }
	public string    MesImageRight  { get; set; }
	
	public override bool Import (int index, string[] cells)
	{
		int cellIndex = 0;
		ID  = StringConvert.GetInt (cells[cellIndex++]);
		PlateName  = cells[cellIndex++];
		MesImageLeft  = cells[cellIndex++];
		MesImageRight  = cells[cellIndex++];
		return true;
	}
}
