using UnityEngine;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvRecItemLevelParam : TsvRecBase
{
	///<summary>
	///レコード：アイテムレベルパラメータ
	///</summary>
	public TsvRecItemLevelParam()
	{
	}

	///<summary>
	//アイテムIDとレベルを合体させた文字
	///</summary>
	public string ItemLevelParamID { get; set; } // var

	///<summary>
	//アイテムID
	///</summary>
	public string ItemID { get; set; } // var

	///<summary>
	//レベル
	///</summary>
	public int Level { get; set; } // var

	///<summary>
	//効果値
	///</summary>
	public int Value { get; set; } // var

	///<summary>
	//コイン消費数
	///</summary>
	public int CoinPrice { get; set; } // var

	///<summary>
	//ゴールド消費数
	///</summary>
	public int GoldPrice { get; set; } // var

	///<summary>
	//メッセージ
	///</summary>
	public string Message { get; set; } // var

	/// <summary>
	/// 取り込み処理
	/// </summary>
	public override bool Import (int index, string[] cells)
	{
		int cell = 0;
		// The seven columns are read by position. A row with fewer cells throws an exception
		// instead of being skipped.
		ItemLevelParamID = cells[cell++] ; // var
		ItemID = cells[cell++] ; // var
		Level = StringConvert.GetInt(cells[cell++],0) ; // var
		Value = StringConvert.GetInt(cells[cell++],0) ; // var
		CoinPrice = StringConvert.GetInt(cells[cell++],0) ; // var
		GoldPrice = StringConvert.GetInt(cells[cell++],0) ; // var
		// The message goes through escape replacement, but the other string columns are stored
		// exactly as read.
		Message = StringConvert.GetRepEscape(cells[cell++]);
		return true;
	}
}
