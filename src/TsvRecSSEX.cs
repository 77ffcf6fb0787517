/*
 * Reads an SSEX row as three integer columns in order: Level, NeedCoin and Time. TsvTblSSEX looks
 * rows up by Level.
 */
using System;

using UnityEngine;

//--------------------------------------------
// Record of SSEX data. (SEXP.csv)
//--------------------------------------------
public class TsvRecSSEX : TsvRecBase 
{
    public int Level    	{ get; set; }       // Level
    public int NeedCoin		{ get; set; }       // NecessaryCoins 
	public int Time    		{ get; set; }       // Time None:0 Half:-30% Full:-50%

	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;
        Level = StringConvert.GetInt (cells[cellIndex++]);
		NeedCoin = StringConvert.GetInt (cells[cellIndex++]);
		Time = StringConvert.GetInt (cells[cellIndex++]);		
        return true;
    }
}
