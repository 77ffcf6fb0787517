using System;
using UnityEngine;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvRecItem : TsvRecBase
{
	///<summary>
	///レコード：アイテムレコード
	///</summary>
	public TsvRecItem()
	{
	}

	///<summary>
	//アイテムID
	///</summary>
	public string ItemID { get; set; } // var

	///<summary>
	//アイテム名
	///</summary>
	public string Name { get; set; } // var

	///<summary>
	//アイテム効果ID
	///</summary>
	public string ItemAffectID { get; set; } // var

	///<summary>
	//表示順
	///</summary>
	public int DisplayOrder { get; set; } // var

	///<summary>
	//レベル初期
	///</summary>
	public string LvFirst { get; set; } // var

	///<summary>
	//レベル間隔
	///</summary>
	public string LvInterval { get; set; } // var

	///<summary>
	//レベル終端
	///</summary>
	public string LvLast { get; set; } // var

	///<summary>
	//販売フラグ
	///</summary>
	public bool SellFlag { get; set; } // var

	/// <summary>
	/// 取り込み処理
	/// </summary>
	public override bool Import (int index, string[] cells)
	{
		int cell = 0;
		// The columns are read in fixed order, so the table must have at least eight cells per row
		// or the index goes out of range.
		ItemID = cells[cell++] ; // var
		Name = cells[cell++] ; // var
		ItemAffectID = cells[cell++] ; // var
		DisplayOrder = StringConvert.GetInt(cells[cell++],0) ; // var
		LvFirst = cells[cell++] ; // var
		LvInterval = cells[cell++] ; // var
		LvLast = cells[cell++] ; // var
		// Any nonzero number in this column marks the item as sold.
		SellFlag = StringConvert.GetInt(cells[cell++],0) == 0 ? false : true ; // var
		// Rows whose name contains this marker are rejected even though they parsed without error.
		if(this.Name.IndexOf("欠番") >= 0){
			return false;
		}
		return true;
	}
}
