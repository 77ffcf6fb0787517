/*
 * Holds the player's avatar items and the avatar set product list, which are rebuilt from server
 * responses and then queried by menu code. SetData and SetData_Buy replace the item list from two
 * response types in the same way, looking up each item's body part and set in the avatar TSV
 * tables. SetData_Product replaces the product list and builds each product's sale-end label. Both
 * lists are created in Init, which MenuDataBase calls from Awake, so the setters depend on Awake
 * having run. Lookups are linear scans that return the first ID match, and SetData_Present changes
 * entries in place until the next SetData replaces them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuDataAvatar : MenuDataBase
{
	/// <summary>
	/// One avatar item. Parts and SetID are not sent by the server; they are worked out locally
	/// from ID.
	/// </summary>
	[Serializable]
	public class Avatar
	{
		public int ID;
		public bool Purchased;
		public AvatarDef.AvatarPart Parts;
		public int SetID;
	}

	[Serializable]
	public class AvatarProduct
	{
		public int AvatarSetID;
		public bool LimitedProducts;
		public string SaleEnd;
	}

	[SerializeField]
	private List<Avatar> data;

	[SerializeField]
	private List<AvatarProduct> product;

	protected override void Init()
	{
		if (data == null)
		{
			data = new List<Avatar>();
		}
		if (product == null)
		{
			product = new List<AvatarProduct>();
		}
	}

	public void SetData(NWUserDataHome nw)
	{
		// The list is replaced, not merged, so any purchase flags set by SetData_Present are lost
		// here.
		data.Clear();
		for (int i = 0; i < nw.GetRespons.avatar_record.Count; i++)
		{
			Avatar avatar = new Avatar();
			NWUserDataHome.Avatar_info_record avatar_record = nw.GetRespons.avatar_record[i];
			avatar.ID = StringConvert.GetInt(avatar_record.avatar_id);
			// Purchased is true only when GetInt gives exactly 1; any other value, such as 2,
			// means not purchased.
			avatar.Purchased = StringConvert.GetInt(avatar_record.purchased).Equals(1);
			avatar.Parts = IsParts(avatar.ID);
			avatar.SetID = IsSetId(avatar.ID);
			data.Add(avatar);
		}
	}

	public void SetData_Buy(NWAvatarBuy nw)
	{
		data.Clear();
		for (int i = 0; i < nw.GetRespons.avatar_record.Count; i++)
		{
			Avatar avatar = new Avatar();
			NWAvatarBuy.Avatar_record avatar_record = nw.GetRespons.avatar_record[i];
			avatar.ID = StringConvert.GetInt(avatar_record.avatar_id);
			avatar.Purchased = StringConvert.GetInt(avatar_record.purchased).Equals(1);
			avatar.Parts = IsParts(avatar.ID);
			avatar.SetID = IsSetId(avatar.ID);
			data.Add(avatar);
		}
	}

	public void SetData_Product(NWAvatarProductList nw)
	{
		product.Clear();
		DateTime result;
		// BaseTime is the reference date for the last-day check. If it fails to parse, the failure
		// is logged and the local clock is used instead.
		if (!DateTime.TryParse(nw.GetRespons.BaseTime, out result))
		{
			DebugCommon.Log("DateTime.TryParse Error.  data:" + nw.GetRespons.BaseTime);
			result = DateTime.Now;
		}
		for (int i = 0; i < nw.GetRespons.ProductRecord.Count; i++)
		{
			AvatarProduct avatarProduct = new AvatarProduct();
			NWAvatarProductList.Product product = nw.GetRespons.ProductRecord[i];
			avatarProduct.AvatarSetID = StringConvert.GetInt(product.AvatarSetID);
			avatarProduct.LimitedProducts = StringConvert.GetInt(product.LimitedProducts).Equals(1);
			// The label stays empty when SaleEnd does not parse, so a product with an unparseable
			// end time shows no label.
			avatarProduct.SaleEnd = string.Empty;
			DateTime result2;
			if (DateTime.TryParse(product.SaleEnd, out result2))
			{
				avatarProduct.SaleEnd = result2.ToString("M月d日まで");
				// Only day and month are compared. For example, a SaleEnd of 3/15 and a base time
				// of 3/15 give the fixed last-day text instead of the date label.
				if (result2.Day.Equals(result.Day) && result2.Month.Equals(result.Month))
				{
					avatarProduct.SaleEnd = "本日最終日！";
				}
			}
			this.product.Add(avatarProduct);
		}
	}

	private AvatarDef.AvatarPart IsParts(int id)
	{
		// The key is the ID padded to three digits: 7 gives AVT_007, and 1234 gives AVT_1234.
		string key = string.Format("AVT_{0:000}", id);
		TsvRecAvatarParts tsvRecAvatarParts = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().Find(key);
		// An ID with no parts record falls back to AVT_P_000.
		if (tsvRecAvatarParts == null)
		{
			return AvatarDef.AvatarPart.AVT_P_000;
		}
		return tsvRecAvatarParts.Part;
	}

	private int IsSetId(int id)
	{
		string key = string.Format("AVT_{0:000}", id);
		TsvRecAvatarSet tsvRecAvatarSet = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().FindParts(key);
		// Zero means the item is in no set. It is returned when the item has no set record or when
		// that record's SetFlag is off.
		if (tsvRecAvatarSet == null)
		{
			return 0;
		}
		if (!tsvRecAvatarSet.SetFlag)
		{
			return 0;
		}
		return StringConvert.GetSym2Int(tsvRecAvatarSet.Id, "AVT_S_");
	}

	public List<Avatar> GetDataAll()
	{
		return data;
	}

	public Avatar Find(int id)
	{
		foreach (Avatar datum in data)
		{
			if (datum.ID.Equals(id))
			{
				return datum;
			}
		}
		return null;
	}

	/// <summary>
	/// An unknown ID is ignored. Passing vis as false can also clear the purchase flag.
	/// </summary>
	public void SetData_Present(int id, bool vis = true)
	{
		Avatar avatar = Find(id);
		if (avatar != null)
		{
			avatar.Purchased = vis;
		}
	}

	public void SetData_SetPresent(int headid, int topid, int bottomid, bool vis = true)
	{
		SetData_Present(headid, vis);
		SetData_Present(topid, vis);
		SetData_Present(bottomid, vis);
	}

	public bool IsPurchased(int id)
	{
		Avatar avatar = Find(id);
		if (avatar == null)
		{
			return false;
		}
		return avatar.Purchased;
	}

	/// <summary>
	/// Returns true only when all three IDs are purchased; an ID that is not in the list counts as
	/// not purchased.
	/// </summary>
	public bool IsSetPurchased(int headid, int topid, int bottomid)
	{
		bool result = true;
		if (!IsPurchased(headid))
		{
			result = false;
		}
		if (!IsPurchased(topid))
		{
			result = false;
		}
		if (!IsPurchased(bottomid))
		{
			result = false;
		}
		return result;
	}

	public List<int> PurchasedPartsList(AvatarDef.AvatarPart _parts)
	{
		List<int> list = new List<int>();
		foreach (Avatar datum in data)
		{
			if (datum.Parts.Equals(_parts) && datum.Purchased)
			{
				list.Add(datum.ID);
			}
		}
		list.Sort();
		return list;
	}

	public List<int> PurchasedSetList()
	{
		List<int> list = new List<int>();
		foreach (Avatar datum in data)
		{
			// Only purchased items of part AVT_P_001 that belong to a set are counted, so each set
			// appears once for each such item. The result is sorted in ascending order.
			if (datum.Parts.Equals(AvatarDef.AvatarPart.AVT_P_001) && datum.Purchased && datum.SetID != 0)
			{
				list.Add(datum.SetID);
			}
		}
		list.Sort();
		return list;
	}

	public List<AvatarProduct> GetProductAll()
	{
		return product;
	}

	public AvatarProduct FindProduct(int id)
	{
		foreach (AvatarProduct item in product)
		{
			if (item.AvatarSetID.Equals(id))
			{
				return item;
			}
		}
		return null;
	}
}
