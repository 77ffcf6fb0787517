/*
 * Plain serializable record of the daily challenge values, plus a version stamp and a 16-bit
 * checksum. Init creates the four lists, and Clear zeroes every value and empties those lists, so
 * Init must run first. All_Num computes the checksum that the data class writes on save and
 * compares on load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class DailyChallengeSaveRecord {

	// ローカルセーブ
	[SerializeField]
	public int Version;

	[SerializeField]
	public int Daily_comp;

	[SerializeField]
	public List<int> Event_clear;

	[SerializeField]
	public List<int> Nakama_num;

	[SerializeField]
	public List<int> Nakama_line;

	[SerializeField]
	public List<int> Seishun_ball;

	[SerializeField]
	public int Gold;

	[SerializeField]
	public int Collection;

	[SerializeField]
	public int Avatar_Change;

	[SerializeField]
	public int SecurityCode;

	readonly int VERSION = 1;

	//-------------------------------------------------------------------------
	public void Init() {
		Event_clear = new List<int>();
		Nakama_num = new List<int>();
		Nakama_line = new List<int>();
		Seishun_ball = new List<int>();
	}

	//-------------------------------------------------------------------------
	public void Clear() {

		Version = VERSION;
		Daily_comp = 0;

		Event_clear.Clear();

		Nakama_num.Clear();

		Nakama_line.Clear();

		Seishun_ball.Clear();

		Gold = 0;

		Collection = 0;

		Avatar_Change = 0;

		SecurityCode = 0;

	}

	//-------------------------------------------------------------------------
	public int All_Num() {

		// Adds every value except SecurityCode itself.
		int num = 0;

		num += Version;
		num += Daily_comp;

		for(int i = 0; i < Event_clear.Count; ++i){
			num += Event_clear[i];
		}

		for(int i = 0; i < Nakama_num.Count; ++i){
			num += Nakama_num[i];
		}

		for(int i = 0; i < Nakama_line.Count; ++i){
			num += Nakama_line[i];
		}

		for(int i = 0; i < Seishun_ball.Count; ++i){
			num += Seishun_ball[i];
		}

		num += Gold;

		num += Collection;

		num += Avatar_Change;

		// Keeps only the low 16 bits. Version 1 plus Gold 70000 sums to 70001, which masks to
		// 4465. An int overflow wraps before the mask, and negative sums still land in 0 to 65535.
		return num & 0xFFFF;

	}

	//-------------------------------------------------------------------------
	public bool IsVersionMatch() {
		return Version == VERSION;
	}

	//-------------------------------------------------------------------------
	public bool IsSecurityCodeMatch() {
		// Holds only when SecurityCode equals the checksum recomputed from the current fields.
		return SecurityCode == All_Num();
	}

}
