/*
 * Holds the player's collection items and their counts. The list is filled from either the home
 * response or the collection response and adjusted locally through NumDec and NumAdd. Only the
 * collection response sets IsGet; the home response leaves it false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuDataClctItem : MenuDataBase
{
	[Serializable]
	public class ClctItem
	{
		public int ID;
		public int Num;
		public bool IsGet;
	}

	[SerializeField]
	private List<ClctItem> data;

	protected override void Init()
	{
		if (data == null)
		{
			data = new List<ClctItem>();
		}
	}

	public void SetData(NWUserDataHome nw)
	{
		data.Clear();
		for (int i = 0; i < nw.GetRespons.clct_record.Count; i++)
		{
			ClctItem clctItem = new ClctItem();
			NWUserDataHome.Clct_info_record record = nw.GetRespons.clct_record[i];
			clctItem.ID = StringConvert.GetInt(record.clctitem_id);
			clctItem.Num = StringConvert.GetInt(record.clctitem_num);
			// The home response has no get flag, so IsGet is reset to false.
			clctItem.IsGet = false;
			data.Add(clctItem);
		}
	}

	public void SetData(NWCollection nw)
	{
		data.Clear();
		for (int i = 0; i < nw.GetRespons.ClctitemRecord.Count; i++)
		{
			ClctItem clctItem = new ClctItem();
			NWCollection.Clctitem_info_record clctitem = nw.GetRespons.ClctitemRecord[i];
			clctItem.ID = StringConvert.GetInt(clctitem.ClctitemID);
			clctItem.Num = StringConvert.GetInt(clctitem.ClctitemNum);
			clctItem.IsGet = false;
			// Any nonzero flag counts as got.
			if (StringConvert.GetInt(clctitem.ClctitemGetFlag) != 0)
			{
				clctItem.IsGet = true;
			}
			data.Add(clctItem);
		}
	}

	public List<ClctItem> GetDataAll()
	{
		return data;
	}

	public ClctItem FindData(int id)
	{
		foreach (ClctItem datum in data)
		{
			if (datum.ID.Equals(id))
			{
				return datum;
			}
		}
		DebugCommon.Log("FindData Error!  please check id:" + id);
		return null;
	}

	/// <summary>
	/// An unknown ID gives 0, the same as an owned count of zero.
	/// </summary>
	public int Num(int id)
	{
		foreach (ClctItem datum in data)
		{
			if (datum.ID.Equals(id))
			{
				return datum.Num;
			}
		}
		return 0;
	}

	public void NumDec(int id)
	{
		// Every entry with a matching ID is changed, not just the first. No lower bound is kept,
		// so a count of 0 becomes -1.
		foreach (ClctItem datum in data)
		{
			if (datum.ID.Equals(id))
			{
				datum.Num--;
			}
		}
	}

	public void NumAdd(int id, int addnum)
	{
		foreach (ClctItem datum in data)
		{
			if (datum.ID.Equals(id))
			{
				datum.Num += addnum;
			}
		}
	}
}
