using UnityEngine;

/// <summary>
/// アイテムの個数の動的でデータを扱うために追加
/// </summary>
public class TsvRecItemLevelUp : TsvRecBase
{
	///<summary>
	///レコード
	///</summary>
	public TsvRecItemLevelUp()
	{
	}

	///<summary>
	//アイテムレベルアップID
	///</summary>
	public string ItemLevelUpID { get; set; } // var

	///<summary>
	//アイテムID
	///</summary>
	public string ItemID { get; set; } // var

	///<summary>
	//レベル
	///</summary>
	public int Level { get; set; } // var

	///<summary>
	//色ごとの数
	///</summary>
	public int[] Ball = new int[(int)COLOR.NUM]; // var

	//色の定義
	public enum COLOR {
		/// <summary>
		/// The order of these values is the order of the Ball columns in the table. NUM sets both
		/// the array size and the number of columns read.
		/// </summary>
		RAINBOW = 0,
		RED,
		BLUE,
		GREEN,
		YELLOW,
		PURPLE,
		ORANGE,
		CYAN,
		PUCHI,
		NUM,
	}

	/// <summary>
	/// 取り込み処理
	/// </summary>
	public override bool Import (int index, string[] cells)
	{
		int cell = 0;
		ItemLevelUpID = cells[cell++] ; // var
		ItemID = cells[cell++] ; // var
		Level = StringConvert.GetInt(cells[cell++],0) ; // var
		// After the ID, item and level, one column is read for each color, so a row has to hold
		// three cells plus NUM more.
		for (int i = 0; i < (int)COLOR.NUM; i++) {
			Ball [i] = StringConvert.GetInt (cells [cell++], 0);
		}
		return true;
	}


}
