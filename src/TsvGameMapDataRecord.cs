/*
 * Keeps each imported row's raw cell array unchanged, so TsvGameMapData can scan the tags and
 * cells itself.
 */
using UnityEngine;

//---------------------------------
// Record of map data. (map~.csv)
//---------------------------------
public class TsvGameMapDataRecord : TsvRecBase 
{
    public string[] m_Cells;

	public override bool Import (int _Index, string[] _Cells)
    {
        m_Cells = _Cells;
        return true;
    }
}
