/*
 * Fills one avatar effect row from four cells in a fixed order. First comes the id text, then an
 * effect symbol that StringConvert turns into an AvatarDef.Affect value using the "AVT_EM_"
 * prefix, then two integer parameters. A row with fewer than four cells throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

//----------------------------------
// record of avatar effect data.
//----------------------------------
public class TsvRecAvatarEffect : TsvRecBase
{
    public string     Id       { get; set; }
	public AvatarDef.Affect Affect { get; set; }       // Effect
	public int        Param_1  { get; set; }       // Param 1
	public int        Param_2  { get; set; }       // Param 2

	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;
        Id      = cells[cellIndex++];
		Affect  = (AvatarDef.Affect)StringConvert.GetSym2Int(cells[cellIndex++], "AVT_EM_");
		Param_1 = StringConvert.GetInt (cells[cellIndex++]);
		Param_2 = StringConvert.GetInt (cells[cellIndex++]);
        return true;
    }
}
