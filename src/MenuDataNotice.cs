/*
 * Holds notice entries built from an NWNoticeList response and lets menus find them by ID or
 * position and mark them through SetState. SetData clears the list and skips records numbered "0".
 * Positions used by FindSeq and IsData therefore count only the kept notices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Menu data notice. タップを促す何か用
/// </summary>
public class MenuDataNotice : MenuDataBase {

	[Serializable]
	public class Notice {
		public string ID;
		public NWNoticeList.PresentType Type;
		public int ItemID;
		public int Num;
		public string Info;

		public bool state;
	}

	[SerializeField]
	private List<Notice> data;
	
	protected override void Init() {
		if (data == null) {
			data = new List<Notice>();
		}
	}


	public void SetData(NWNoticeList nw) {
		data.Clear();
		for (int i = 0; i < nw.GetRespons.NoticeListRecord.Count; i++) {
			Notice mdata = new Notice();
			mdata.ID		= nw.GetRespons.NoticeListRecord[i].MessageNo;
			// Records numbered "0" are dropped before their other fields are read. For example,
			// records "0", "5" and "7" give "5" at position 0 and "7" at position 1.
			if (mdata.ID.Equals("0")) {
				continue;
			}
			mdata.Type		= (NWNoticeList.PresentType) StringConvert.GetInt(nw.GetRespons.NoticeListRecord[i].PresentType, 0);
			mdata.ItemID	= StringConvert.GetInt(nw.GetRespons.NoticeListRecord[i].PresentItemID, 0);
			mdata.Num		= StringConvert.GetInt(nw.GetRespons.NoticeListRecord[i].PresentNum, 0);
			mdata.Info		= nw.GetRespons.NoticeListRecord[i].Message;
			// Each notice starts unmarked. SetState sets the flag to true for every notice with a
			// matching ID.
			mdata.state		= false;
			data.Add(mdata);
		}
	}
	

	public List<Notice> GetDataAll() {
		return data;
	}

	/// <summary>
	/// Finds the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="id">Identifier.</param>
	public Notice FindData(string id) {
		foreach (Notice nw in data) {
			if (nw.ID != id) {
				continue;
			}
			
			return nw;
		}
		
		DebugCommon.Log ("MenuDataMessage FindData : ID Error. Select:" + id);
		return null;
	}

	/// <summary>
	/// Finds the seq.
	/// </summary>
	/// <returns>The seq.</returns>
	/// <param name="seq">Seq.</param>
	public Notice FindSeq(int seq) {
		if (seq >= data.Count) {
			DebugCommon.Log ("MenuDataMessage FindSeq : Index Over.");
			return null;
		}
		return data[seq];
	}

	/// <summary>
	/// Same upper-bound test as FindSeq, but returns a flag instead of the entry.
	/// </summary>
	public bool IsData(int seq) {
		if (seq >= data.Count) {
			DebugCommon.Log ("MenuDataMessage FindSeq : Index Over.");
			return false;
		}
		return true;
	}

	public void SetState(string id) {
		foreach (Notice d in data) {
			if (d.ID != id) {
				continue;
			}
			d.state =  true;
		}
	}
}
