using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// MenuDataWorld.
/// </summary>
public class MenuDataWorld : MenuDataBase {
	/// <summary>
	/// One entry per world from act_record, rebuilt whole on each home response.
	/// </summary>
	[SerializeField] List<World> data;			//ワールドデータ

	[Serializable]
	public class World {
		public int ID;
		public bool IsActive;
		public int NewZone;
		public int NewArea;
		public int AreaMax;
	}

	protected override void Init() {
		// temp
		if (data == null) {
			data = new List<World>();
		}
	}

	/// <summary>
	/// Set the data.
	/// </summary>
	/// <param name="nw">Nw.</param>
	public void SetData(NWUserDataHome nw) {
		// Init ensures the list exists, since this can run before the base calls Init.
		Init();
		data.Clear ();
		for (int i = 0; i < nw.GetRespons.act_record.Count; i++) {
			World work = new World();
			work.ID = StringConvert.GetInt(nw.GetRespons.act_record[i].world_id);
			work.IsActive = StringConvert.GetInt(nw.GetRespons.act_record[i].world_active_flag).Equals(1);
			work.NewZone = StringConvert.GetInt(nw.GetRespons.act_record[i].zone_active_no);
			work.NewArea = StringConvert.GetInt(nw.GetRespons.act_record[i].area_active_no);
			work.AreaMax = StringConvert.GetInt(nw.GetRespons.act_record[i].area_max_no);
			data.Add (work);
		}
	}

	/// <summary>
	/// Gets the data all.
	/// </summary>
	/// <returns>The data all.</returns>
	public List<World> GetDataAll() {
		return (data);
	}

	/// <summary>
	/// Finds the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	public World FindData(int id) {
		// Linear search; the first matching ID wins if IDs repeat.
		foreach (World wk in data) {
			if (wk.ID != id) continue;
			return(wk);
		}
		return(null);
	}

	/// <summary>
	/// New the zone.
	/// </summary>
	/// <returns>The zone.</returns>
	/// <param name="id">Identifier.</param>
	public int NewZone(int id) {
		// Unknown world IDs read as 0 rather than throwing.
		if (FindData(id) == null) return(0);
		return (FindData(id).NewZone);
	}

	/// <summary>
	/// New the area.
	/// </summary>
	/// <returns>The area.</returns>
	/// <param name="id">Identifier.</param>
	public int NewArea(int id) {
		if (FindData(id) == null) return(0);
		return (FindData(id).NewArea);
	}

	/// <summary>
	/// Determines whether this instance is active the specified id.
	/// </summary>
	/// <returns><c>true</c> if this instance is active the specified id; otherwise, <c>false</c>.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsActive(int id) {
		if (FindData(id) == null) return(false);
		return (FindData(id).IsActive);
	}

	/// <summary>
	/// Areas the max.
	/// </summary>
	/// <returns>The max.</returns>
	/// <param name="id">Identifier.</param>
	public int AreaMax(int id) {
		if (FindData(id) == null) return(0);
		return (FindData(id).AreaMax);
	}
}
