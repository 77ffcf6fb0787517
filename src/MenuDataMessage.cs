/*
 * Stores the message list from an NWMessageList response as Message entries that menus can list,
 * look up and mark. SetData discards the previous entries and rebuilds them. The other methods
 * read or flip flags on those same objects, so a list returned by GetDataAll reflects later
 * changes. IsNew and CheckNew track the new-arrival flag across all messages. Clearing State
 * through SetState removes that message's ID from IDList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Menu data message. メッセージデータ
/// </summary>
public class MenuDataMessage : MenuDataBase {

	[Serializable]
	public class Message {
		public string ID;
		public NWMessageList.PresentType Type;
		public int ItemID;
		public int Num;
		public string Info;
		public bool	IsNew;
		public bool State;	// true:出現中　false:出現してない
		public string DeadLine;
	}

	[SerializeField]
	private List<Message> data;
	
	protected override void Init() {
		if (data == null) {
			data = new List<Message>();
		}
	}

	// ===============================================
	// セットメソッド

	public void SetData(NWMessageList nw) {
		data.Clear();
		for (int i = 0; i < nw.GetRespons.MessageListRecord.Count; i++) {
			Message mdata = new Message();
			mdata.ID 		= nw.GetRespons.MessageListRecord[i].MessageNo;
			mdata.Type 		= (NWMessageList.PresentType) StringConvert.GetInt(nw.GetRespons.MessageListRecord[i].PresentType, 0);
			mdata.ItemID 	= StringConvert.GetInt(nw.GetRespons.MessageListRecord[i].PresentItemID, 0);
			mdata.Num 		= StringConvert.GetInt(nw.GetRespons.MessageListRecord[i].PresentNum, 0);
			mdata.Info 		= nw.GetRespons.MessageListRecord[i].Message;
			// Only the exact string "1" marks a message as new. Any other value, including "0",
			// leaves IsNew false.
			mdata.IsNew 	= nw.GetRespons.MessageListRecord[i].NewArribals.Equals("1");
			mdata.State		= true;
			mdata.DeadLine	= nw.GetRespons.MessageListRecord[i].Deadline;
			//日付フォーマット
			DateTime dateTime;
			// A deadline that parses is rewritten as month/day hour:minute. For example, a parsed
			// 5 March 14:07 becomes "03/05 14:07". A deadline that fails to parse keeps the server
			// string unchanged.
			if (DateTime.TryParse(nw.GetRespons.MessageListRecord[i].Deadline, out dateTime)) {
				//"MM/dd HH:mm"の形で変換
				mdata.DeadLine = dateTime.ToString ("MM/dd HH:mm");
			}
			data.Add(mdata);
		}
	}
	
	// ===============================================
	// ゲットメソッド
	
	public List<Message> GetDataAll() {
		return data;
	}

	/// <summary>
	/// Finds the message.
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="id">Identifier.</param>
	public Message FindData(string id) {
		foreach (Message nw in data) {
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
	public Message FindSeq(int seq) {
		if (seq >= data.Count) {
			DebugCommon.Log ("MenuDataMessage FindSeq : Index Over.");
			return null;
		}
		return data[seq];
	}

	/// <summary>
	/// Collects, in list order, the IDs of messages still shown. It skips the ID "0" and any
	/// message whose State was cleared by SetState.
	/// </summary>
	public List<string> IDList() {
		List<string> list = new List<string>();
		foreach (Message nw in data) {
			if (nw.ID.Equals("0")) {
				continue;
			}
			
			if (nw.State == false) {
				continue;
			}
			list.Add(nw.ID);
		}
		return list;
	}
	

	// ===============================================
	// その他

	/// <summary>
	/// NEWが来ているか？
	/// </summary>
	/// <returns><c>true</c>, if new was ised, <c>false</c> otherwise.</returns>
	public bool IsNew() {
		foreach(Message message in data) {
			if (message.IsNew == false) {
				continue;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Clears the new flag on every message. After this, IsNew returns false until SetData runs
	/// again.
	/// </summary>
	public void CheckNew() {
		foreach(Message message in data) {
			message.IsNew = false;
		}
	}
	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetState(string id) {
		// Hides every message with the given ID, not just the first.
		foreach (Message message in data) {
			if (message.ID != id) {
				continue;
			}
			message.State = false;
		}
	}
}
