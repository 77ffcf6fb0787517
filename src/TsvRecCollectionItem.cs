using UnityEngine;


public class TsvRecCollectionItem : TsvRecBase
{
	///<summary>
	///レコード
	///</summary>
	public TsvRecCollectionItem()
	{
	}

	///<summary>
	//コレクションアイテムID
	///</summary>
	public string CollectionItemID { get; set; } // var

	///<summary>
	//画像ID
	///</summary>
	public int GraphicID { get; set; } // var

	///<summary>
	//アイテム名
	///</summary>
	public string Name { get; set; } // var

	///<summary>
	//コレクションシリーズID
	///</summary>
	public string CollectionSeriesID { get; set; } // var

	///<summary>
	//アイテム説明文
	///</summary>
	public string Info { get; set; } // var

	/// <summary>
	/// 取り込み処理
	/// </summary>
	public override bool Import (int index, string[] cells)
	{
		int cell = 0;
		// Only Name goes through escape replacement. Info is stored exactly as it appears in the
		// cell.
		this.CollectionItemID = cells[cell++] ; // var
		this.GraphicID = StringConvert.GetInt(cells[cell++],0) ; // var
		this.Name = StringConvert.GetRepEscape(cells[cell++]) ; // var
		this.CollectionSeriesID = cells[cell++] ; // var
		this.Info = cells[cell++] ; // var
		return true;
	}


}
