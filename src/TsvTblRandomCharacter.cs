/*
 * Random character table read from "game/csvdata/RandomCharacter", with m_rowheadder set to 2
 * where the other tables here use 1 or -1. Find matches on RandomID and FindMapID matches on
 * MapID. Each returns the first matching record, or null for a null argument or no match.
 */
using UnityEngine;

//---------------------------------
// table of random character data.
//---------------------------------
public class TsvTblRandomCharacter : TsvTbl<TsvRecRandomCharacter>
{
	public TsvTblRandomCharacter()
	{
        m_filename = "game/csvdata/RandomCharacter";
        m_rowheadder = 2;
	}

    public TsvRecRandomCharacter Find(string randomID)
    {
        if(randomID==null) return null;

        TsvRecRandomCharacter result = m_data.Find(delegate (TsvRecRandomCharacter x) {
            return x.RandomID == randomID;
        });
        return result;
    }
    public TsvRecRandomCharacter FindMapID(string mapID)
    {
        if(mapID==null) return null;

        TsvRecRandomCharacter result = m_data.Find(delegate (TsvRecRandomCharacter x) {
            return x.MapID == mapID;
        });
        return result;
    }

}
