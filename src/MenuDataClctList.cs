/*
 * Holds collection series and their completion award flags, rebuilt from the collection response.
 * IsComplete is kept as an int counter, not a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuDataClctList : MenuDataBase
{
	[Serializable]
	public class ClctList
	{
		public int ID;
		public int IsComplete;
	}

	[SerializeField]
	private List<ClctList> data;

	protected override void Init()
	{
		if (data == null)
		{
			data = new List<ClctList>();
		}
	}

	public void SetData(NWCollection nw)
	{
		data.Clear();
		for (int i = 0; i < nw.GetRespons.ClctserieseRecord.Count; i++)
		{
			ClctList clctList = new ClctList();
			NWCollection.Clctseriese_info_record clctseriese = nw.GetRespons.ClctserieseRecord[i];
			clctList.ID = StringConvert.GetInt(clctseriese.ClctserieseID);
			clctList.IsComplete = StringConvert.GetInt(clctseriese.CompawardGetFlag);
			data.Add(clctList);
		}
	}

	public List<ClctList> GetDataAll()
	{
		return data;
	}

	/// <summary>
	/// A miss is logged and returns null.
	/// </summary>
	public ClctList FindData(int id)
	{
		foreach (ClctList datum in data)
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
	/// An unknown ID gives 0, the same as not complete.
	/// </summary>
	public int CompFlag(int id)
	{
		foreach (ClctList datum in data)
		{
			if (datum.ID.Equals(id))
			{
				return datum.IsComplete;
			}
		}
		return 0;
	}

	public void CompFlagInc(int id)
	{
		// Only the first matching entry is incremented; for example, 0 becomes 1.
		foreach (ClctList datum in data)
		{
			if (datum.ID.Equals(id))
			{
				datum.IsComplete++;
				break;
			}
		}
	}
}
