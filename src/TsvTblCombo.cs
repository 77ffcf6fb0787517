/*
 * Combo table read from "game/csvdata/Combo". Find returns the first record whose ComboNum equals
 * the argument, or null when no row has that count.
 */
using UnityEngine;

//---------------------------------
// table of combo data.
//---------------------------------
public class TsvTblCombo : TsvTbl<TsvRecCombo>
{
	public TsvTblCombo()
	{
        m_filename = "game/csvdata/Combo";
        m_rowheadder = 1;
	}

    public TsvRecCombo Find(int ComboNum)
    {
        TsvRecCombo result = m_data.Find(delegate (TsvRecCombo x) {
            return x.ComboNum == ComboNum; 
        });
        return result;
    }
}
