/*
 * Caches ranking lists per area from NWGameRanking responses. SetData takes the area from the
 * first ranking record and builds a fresh Ranking through SetRanking. It then either replaces the
 * stored ranking for that area or appends a new one, so each area keeps at most one list. Lookups
 * search by area and user ID. The present flag is read by IsPresent and cleared by EndPresent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ランキングメニューデータ
/// </summary>
public class MenuDataRanking : MenuDataBase {

	[Serializable]
	public class RankData {
		public int Rank;
		public string UserID;
		public string Name;
		public string Picture;
		public int Score;
		public int Avatar_Head;
		public int Avatar_Top;
		public int Avatar_Bottom;
		public bool IsPresent;
	}

	[Serializable]
	public class Ranking {
		[SerializeField]
		public int AreaID;
		[SerializeField]
		public List<RankData> rdata;

		public Ranking() {
			rdata = new List<RankData>();
		}
	}

	[SerializeField]
	private List<Ranking> data;
	
	protected override void Init() {
		if (data == null) {
			data = new List<Ranking>();
		}
	}


	public void SetData(NWGameRanking nw) {
		// The area is taken from the first ranking record only. A parsed area of zero or less logs
		// and leaves the stored data untouched.
		int areaid = StringConvert.GetInt(nw.GetRespons.RankingRecord[0].AreaID, 0);
		if (areaid <= 0) {
			DebugCommon.Log("Game Ranking Data AreaID check please. AreaID:" + areaid);
			return;
		}
		for (int i = 0; i < data.Count; i++) {
			if (data[i].AreaID != areaid) {
				continue;
			}
			// The old list is emptied before being replaced, so a list FindData returned earlier
			// for this area becomes empty instead of keeping old rows.
			data[i].rdata.Clear();
			data[i] = SetRanking(nw);
			data[i].AreaID = areaid;
			return;
		}
		Ranking ranking = SetRanking(nw);
		ranking.AreaID = areaid;
		data.Add(ranking);
	}

	private Ranking SetRanking(NWGameRanking nw) {
		Ranking result = new Ranking();
		for (int i = 0; i < nw.GetRespons.RankingRecord.Count; i++) {
			RankData mdata = new RankData();
			// Ranking rows take their rank from their position, so the first record is rank 1. The
			// personal rows below use the rank sent in the response instead.
			mdata.Rank 			= i + 1;
			mdata.UserID		= nw.GetRespons.RankingRecord[i].UserID;
			mdata.Name			= nw.GetRespons.RankingRecord[i].Name;
			mdata.Picture		= nw.GetRespons.RankingRecord[i].Picture;
			mdata.Score			= StringConvert.GetInt(nw.GetRespons.RankingRecord[i].AreaScore, 0);
			mdata.Avatar_Head	= StringConvert.GetInt(nw.GetRespons.RankingRecord[i].AvatarHead, 0);
			mdata.Avatar_Top	= StringConvert.GetInt(nw.GetRespons.RankingRecord[i].AvatarTop, 0);
			mdata.Avatar_Bottom	= StringConvert.GetInt(nw.GetRespons.RankingRecord[i].AvatarBottom, 0);
			// TransFlag 0，未プレゼント　1，プレゼント済
			mdata.IsPresent		= StringConvert.GetInt(nw.GetRespons.RankingRecord[i].TransFlag, 0).Equals(0);
			result.rdata.Add(mdata);
		}
		// Personal rows are appended after the ranking rows unless the first personal record's
		// UserID is "0". A user can therefore appear twice, once in each part.
		if (nw.GetRespons.PersonalRecord[0].UserID.Equals("0") == false) {
			for (int i = 0; i < nw.GetRespons.PersonalRecord.Count; i++) {
				RankData mdata = new RankData();
				mdata.Rank 			= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].Rank, 0);
				mdata.UserID		= nw.GetRespons.PersonalRecord[i].UserID;
				mdata.Name			= nw.GetRespons.PersonalRecord[i].Name;
				mdata.Picture		= nw.GetRespons.PersonalRecord[i].Picture;
				mdata.Score			= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].AreaScore, 0);
				mdata.Avatar_Head	= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].AvatarHead, 0);
				mdata.Avatar_Top	= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].AvatarTop, 0);
				mdata.Avatar_Bottom	= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].AvatarBottom, 0);
				// TransFlag 0，未プレゼント　1，プレゼント済
				mdata.IsPresent		= StringConvert.GetInt(nw.GetRespons.PersonalRecord[i].TransFlag, 0).Equals(0);
				result.rdata.Add(mdata);
			}
		}
		return result;
	}

	public List<Ranking> GetDataAll() {
		return data;
	}

	/// <summary>
	/// Finds the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="areaid">Areaid.</param>
	public List<RankData> FindData(int areaid) {
		foreach (Ranking rank in data) {
			if (rank.AreaID != areaid) {
				continue;
			}
			return rank.rdata;
		}

		DebugCommon.Log("MenuDataRanking : FindData Error!  please check areaid:" + areaid);
		return null;
	}

	/// <summary>
	/// Finds the user data.
	/// </summary>
	/// <returns>The user data.</returns>
	/// <param name="areaid">Areaid.</param>
	/// <param name="userid">Userid.</param>
	public RankData FindUserData(int areaid, string userid) {
		foreach (Ranking rank in data) {
			if (rank.AreaID != areaid) {
				continue;
			}
			// Returns the first matching row, so for a user listed in both parts the ranking row
			// wins over the personal row.
			foreach (RankData data in rank.rdata) {
				if (data.UserID.Equals(userid) == false) {
					continue;
				}
				return data;
			}
		}

		DebugCommon.Log("MenuDataRanking : FindUserData Error!  please check areaid:" + areaid + ", userid:" + userid);
		return null;
	}


	/// <summary>
	/// プレゼント受け取りするか
	/// </summary>
	/// <returns><c>true</c>, if present was ised, <c>false</c> otherwise.</returns>
	/// <param name="areaid">Areaid.</param>
	/// <param name="userid">Userid.</param>
	public bool IsPresent(int areaid, string userid) {
		foreach (Ranking rank in data) {
			if (rank.AreaID != areaid) {
				continue;
			}
			foreach (RankData data in rank.rdata) {
				if (data.UserID.Equals(userid) == false) {
					continue;
				}
				return data.IsPresent;
			}
			// Once the area's ranking is found, a user missing from it gives false without
			// checking further rankings.
			return false;
		}

		return false;
	}

	/// <summary>
	/// 受け取り完了
	/// </summary>
	/// <param name="userid">Userid.</param>
	public void EndPresent(string userid) {
		// Clears the flag on every row for this user in every area, including a duplicate personal
		// row.
		foreach (Ranking rank in data) {
			foreach (RankData data in rank.rdata) {
				if (data.UserID.Equals(userid) == false) {
					continue;
				}
				data.IsPresent = false;
			}
		}
	}
}
