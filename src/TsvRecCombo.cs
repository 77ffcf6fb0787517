/*
 * Reads a combo row as two integer columns: the combo count, then the score it adds. TsvTblCombo
 * looks rows up by that combo count.
 */
using UnityEngine;

//---------------------------------
// record of combo data.
//---------------------------------
public class TsvRecCombo : TsvRecBase 
{
    public int ComboNum     { get; set; }
    public int AddScore     { get; set; }

    public override bool Import (int index, string[] cells)
    {
		int cellIndex = 0;
        ComboNum    = StringConvert.GetInt (cells[cellIndex++]);

        AddScore    = StringConvert.GetInt (cells[cellIndex++]);
        return true;
    }
}
