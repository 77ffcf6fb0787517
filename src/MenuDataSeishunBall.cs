/*
 * Tracks ball counts by ID, filled from home, level-up and game-reward responses. SetData and
 * SetData_LevelUp replace the whole list. SetData_GameRewardChoice only overwrites or adds the IDs
 * it receives, through BallSet. BallAdd and BallRemove change the counts of entries already
 * present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// メニューデータ青春玉
/// </summary>
public class MenuDataSeishunBall : MenuDataBase {
	[Serializable]
	public class Ball {
		public int ID;
		public int Num;
	}

	[SerializeField]
	private List<Ball> data;
	
	protected override void Init() {
		if (data == null) {
			data = new List<Ball>();
		}
	}


	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWUserDataHome nw) {
		data.Clear();
		for (int i = 0; i < nw.GetRespons.tama_record.Count; i++) {
			Ball mdata = new Ball();
			mdata.ID	= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_id, 0);
			mdata.Num	= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_num, 0);
			data.Add(mdata);
		}
	}

	/// <summary>
	/// Sets the data_ level up.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_LevelUp(NWItemLevelUp nw) {
		data.Clear();
		for (int i = 0; i < nw.GetRespons.tama_record.Count; i++) {
			Ball mdata = new Ball();
			mdata.ID	= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_id, 0);
			mdata.Num	= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_num, 0);
			data.Add(mdata);
		}
	}

	/// <summary>
	/// Sets the data_ game reward choice.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData_GameRewardChoice(NWGameRewardChoice nw) {
		int id;
		int num;
		// Each received count replaces the stored one, while IDs absent from the response keep
		// their previous counts. For example, stored {1:5, 2:3} plus response {2:7, 4:1} gives
		// {1:5, 2:7, 4:1}.
		for (int i = 0; i < nw.GetRespons.tama_record.Count; i++) {
			id		= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_id, 0);
			num		= StringConvert.GetInt(nw.GetRespons.tama_record[i].tama_num, 0);
			BallSet(id, num);
		}
	}

	public List<Ball> GetDataAll() {
		return data;
	}


	public Ball FindData(int id) {
		foreach (Ball bdata in data) {
			if (bdata.ID != id) {
				continue;
			}
			return bdata;
		}
		DebugCommon.Log("FindData Error!  please check id:" + id);
		return null;
	}

	/// <summary>
	/// A missing ID yields 0, and FindData logs the miss.
	/// </summary>
	public int Num(int id) {
		if (FindData(id) == null) {
			return 0;
		}
		return FindData(id).Num;
	}


	// Set : 数の設定
	public void BallSet(int id, int num) {
		// Updates the first entry with this ID or appends a new one, so BallSet itself never
		// creates a duplicate.
		for (int i = 0; i < data.Count; i++) {
			if (data[i].ID != id) {
				continue;
			}
			data[i].Num = num;
			return;
		}
		// Init
		Ball add = new Ball();
		add.ID = id;
		add.Num = num;
		data.Add(add);
	}
	// 各オブジェクト毎に切り替えられるように定義
	// Add : 玉の追加
	public void BallAdd(int id, int addnum) {
		// IDs not present are ignored, unlike in BallSet, which adds them. Every matching entry is
		// changed.
		foreach (Ball bdata in data) {
			if (bdata.ID != id) {
				continue;
			}
			bdata.Num += addnum;
		}
	}
	// Remove : 玉の削除
	public void BallRemove(int id, int rem) {
		foreach (Ball bdata in data) {
			if (bdata.ID != id) {
				continue;
			}
			bdata.Num -= rem;
		}
	}
}
