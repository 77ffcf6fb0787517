/*
 * Character table read from "game/csvdata/Character". Find returns the first record whose CharaID
 * equals the argument, or null when the argument is null or no row matches.
 */
using UnityEngine;

//---------------------------------
// table of character data.
//---------------------------------
public class TsvTblCharacter : TsvTbl<TsvRecCharacter>
{
	public TsvTblCharacter()
	{
        m_filename = "game/csvdata/Character";
        m_rowheadder = 1;
	}

    public TsvRecCharacter Find(string charaID)
    {
        if(charaID==null) return null;
        TsvRecCharacter result = m_data.Find(delegate (TsvRecCharacter x) {
            return x.CharaID == charaID; 
        });
        return result;
    }
}
