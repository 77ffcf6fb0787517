/*
 * Maps one character row onto six properties in column order. Name and CharaID stay as text, and
 * Heart, Step, Score and LockIgnore are parsed with StringConvert.GetInt. Columns are read through
 * a running index, so inserting a column shifts every later field.
 */
using UnityEngine;

//---------------------------------
// record of character data.
//---------------------------------
public class TsvRecCharacter : TsvRecBase 
{
    public string Name      { get; set; }
    public string CharaID   { get; set; }
	public int    Heart  	{ get; set; } 
	public int    Step      { get; set; }
    public int    Score     { get; set; }
    public int    LockIgnore{ get; set; }

    public override bool Import (int index, string[] cells)
    {
		int cellIndex = 0;
        Name    = cells[cellIndex++];
        CharaID = cells[cellIndex++];
		Heart   = StringConvert.GetInt (cells[cellIndex++]);
		Step    = StringConvert.GetInt (cells[cellIndex++]);
        Score   = StringConvert.GetInt (cells[cellIndex++]);
        LockIgnore = StringConvert.GetInt (cells[cellIndex++]);
        return true;
    }
}
