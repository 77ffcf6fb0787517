/*
 * Holds telop messages from the home response, each with its public state parsed to an int, and
 * gives them out as a list or by index. SetData replaces the whole list on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuDataTelop : MenuDataBase {

	[Serializable]
	public class MenuTelop {
		public string Message;
		public int State;
	}

	[SerializeField]
	private List<MenuTelop> data;

	protected override void Init() {
		if (data == null) {
			data = new List<MenuTelop>();
		}
	}

	public void SetData(NWUserDataHome nw) {
		data.Clear();
		for (int i = 0; i < nw.GetRespons.telop_record.Count; i++) {
			MenuTelop mdata = new MenuTelop();
			mdata.Message	= nw.GetRespons.telop_record[i].message;
			mdata.State	= StringConvert.GetInt(nw.GetRespons.telop_record[i].public_state, 0);
			data.Add(mdata);
		}
	}


	public List<MenuTelop> GetDataAll() {
		return data;
	}

	/// <summary>
	/// Finds the seq.
	/// </summary>
	/// <returns>The seq.</returns>
	/// <param name="i">The index.</param>
	public MenuTelop FindSeq(int i) {
		// Negative and too-large indexes both return null after logging. For example, index 3 with
		// three telops returns null.
		if (i < 0 || i >= data.Count) {
			DebugCommon.Log("MenuDataTelop FindSeq : Index Over.");
			return null;
		}
		return data[i];
	}
}
