/*
 * Reads a random ID and a map ID, followed by up to fifteen pairs of character ID and count, into
 * a fixed fifteen-slot array.
 */
using System;

using UnityEngine;

//---------------------------------
// Record of Random Character. (RandomCharacter.csv)
//---------------------------------
public class TsvRecRandomCharacter : TsvRecBase 
{
    public readonly int RAMDOM_CHARA_MAX = 15;

    //--class--
    public class CharacterInfo
    {
        public string CharaID { get; set; }    
        public int    Num { get; set; }
    }
    //setup datas.
    public string RandomID    { get; set; }    
    public string MapID { get; set; }                
    public CharacterInfo[] Chara;

	/// <summary>
	/// Only slots that the loop reaches get an object. Slots after the point where parsing stops
	/// stay null, so readers of Chara must check each entry.
	/// </summary>
	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;
        RandomID        = cells[cellIndex++];
        MapID       = cells[cellIndex++];
        Chara = new CharacterInfo[RAMDOM_CHARA_MAX];
        
        for(int i=0; i<RAMDOM_CHARA_MAX; ++i)
        {
            Chara[i] = new CharacterInfo();
            // When the cells run out, the slot just created keeps a null CharaID and a Num of 0,
            // and the loop ends.
            if(cellIndex>=cells.Length)
            {
                    DebugCommon.LogError(
                        "bound error."+cellIndex+"/"+cells.Length
                    );
                break;          
            }
            Chara[i].CharaID = cells[cellIndex++];  
            Chara[i].Num = StringConvert.GetInt (cells[cellIndex++]);
            // Parsing stops when the next unread cell is "-". Example: the cells "R1", "M1", "c1",
            // "2", "-" fill slot 0, then cells[4] is "-", so slots 1 to 14 stay null.
            if(cellIndex<cells.Length && cells[cellIndex]=="-")break;
        }
        return true;
    }
}
