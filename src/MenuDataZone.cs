using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// MenuDataZone.
/// </summary>
public class MenuDataZone : MenuDataBase {
	/// <summary>
	/// Zones keyed by both world and zone ID, as a zone ID alone is not searched for.
	/// </summary>
	[SerializeField] List<Zone> data;

	[Serializable]
	public class Zone {
		public int ID;
		public int WorldID;			//親ID.
		public bool IsOpen;
		public bool IsClear;
		public int SumStar;			//星の合計数
	}

	protected override void Init() {
		if (data == null) data = new List<Zone>();
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWUserDataHome nw) {
		// Unlike MenuDataWorld, no Init call here, so data must already exist.
		data.Clear();
		for (int i = 0; i < nw.GetRespons.norikae_record.Count; i++) {
			Zone work = new Zone();
			work.ID = StringConvert.GetInt(nw.GetRespons.norikae_record[i].zone_id);
			work.WorldID = StringConvert.GetInt(nw.GetRespons.norikae_record[i].world_id);
			// Any nonzero flag counts as true, while worlds require exactly 1.
			work.IsOpen = StringConvert.GetInt(nw.GetRespons.norikae_record[i].open_flag) != 0 ? true : false;
			work.IsClear = StringConvert.GetInt(nw.GetRespons.norikae_record[i].clear_flag) != 0 ? true : false;
			work.SumStar = StringConvert.GetInt(nw.GetRespons.norikae_record[i].star_num);
			data.Add (work);
		}
	}

	/// <summary>
	/// Gets the data all.
	/// </summary>
	/// <returns>The data all.</returns>
	public List<Zone> GetDataAll() {
		return (data);
	}

	/// <summary>
	/// Finds the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="wid">Wid.</param>
	/// <param name="zid">Zid.</param>
	public Zone FindData(int wid, int zid) {
		foreach (Zone wk in data) {
			if (wk.ID != zid) continue;
			if (wk.WorldID != wid) continue;
			return(wk);
		}
		return(null);
	}
	
	/// <summary>
	/// Determines whether this instance is open the specified wid zid.
	/// </summary>
	/// <returns><c>true</c> if this instance is open the specified wid zid; otherwise, <c>false</c>.</returns>
	/// <param name="wid">Wid.</param>
	/// <param name="zid">Zid.</param>
	public bool IsOpen(int wid, int zid) {
		if (FindData(wid, zid) == null) return(false);
		return (FindData(wid, zid).IsOpen);
	}

	/// <summary>
	/// Determines whether this instance is clear the specified wid.
	/// </summary>
	/// <returns><c>true</c> if this instance is clear the specified wid; otherwise, <c>false</c>.</returns>
	/// <param name="wid">Wid.</param>
	/// <param name="zid">Zid.</param>
	public bool IsClear(int wid, int zid) {
		if (FindData(wid, zid) == null) return(false);
		return (FindData(wid, zid).IsClear);
	}

	/// <summary>
	/// Opens the set.
	/// </summary>
	/// <param name="wid">Wid.</param>
	/// <param name="zid">Zid.</param>
	public void OpenSet(int wid, int zid) {
		// Changes only the local copy; unknown zones are ignored.
		if (FindData(wid, zid) == null) return;
		FindData(wid, zid).IsOpen = true;
	}

	/// <summary>
	/// Clears the set.
	/// </summary>
	/// <param name="wid">Wid.</param>
	/// <param name="zid">Zid.</param>
	public void ClearSet(int wid, int zid) {
		if (FindData(wid, zid) == null) return;
		FindData(wid, zid).IsClear = true;
	}

	/// <summary>
	/// Is the clear number.
	/// </summary>
	/// <returns>The clear number.</returns>
	/// <param name="wid">Wid.</param>
	public int IsClearNum(int wid) {
		int wk = 0;
		foreach (Zone wjd in data) {
			if (wjd.WorldID != wid) continue;
			if (wjd.IsClear == false) continue;
			wk++;
		}
		return(wk);
	}

	/// <summary>
	/// Is the open point.
	/// </summary>
	/// <returns>The open point.</returns>
	/// <param name="wid">Wid.</param>
	public int IsOpenPoint(int wid) {
		foreach (Zone wjd in data) {
			if (wjd.WorldID != wid) continue;
			if (wjd.IsClear) continue;
			if (wjd.IsOpen == false) continue;
			return(wjd.ID);
		}
		return(0);
	}
}
