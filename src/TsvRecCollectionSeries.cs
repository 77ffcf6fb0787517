using UnityEngine;


public class TsvRecCollectionSeries : TsvRecBase
{
	///<summary>
	///レコード
	///</summary>
	public TsvRecCollectionSeries()
	{
	}

	///<summary>
	//コレクションシリーズID
	///</summary>
	public string CollectionSeriesID { get; set; } // var

	///<summary>
	//コレクション名
	///</summary>
	public string Name { get; set; } // var

	///<summary>
	//報酬ID
	///</summary>
	public string CompRewardID { get; set; } // var

	///<summary>
	//出題タイプ
	///</summary>
	public string TypeID { get; set; } // var

	///<summary>
	//パラメータ
	///</summary>
	public string ItemID { get; set; } // var

	///<summary>
	//取集必要数
	///</summary>
	public int Num { get; set; } // var

	///<summary>
	//状態
	///</summary>
	public bool State { get; set; } // var
	/// <summary>
	/// 取り込み処理
	/// </summary>
	public override bool Import (int index, string[] cells)
	{
		int cell = 0;
		CollectionSeriesID = cells[cell++] ; // var
		Name = cells[cell++] ; // var
		CompRewardID = cells[cell++] ; // var
		TypeID = cells[cell++] ; // var
		ItemID = cells[cell++] ; // var
		Num = StringConvert.GetInt(cells[cell++],0) ; // var
		// Only the exact value 1 turns the series on, so 2 or any other value counts as off.
		State = StringConvert.GetInt(cells[cell++],0).Equals(1) ; // var
		return true;
	}


}
