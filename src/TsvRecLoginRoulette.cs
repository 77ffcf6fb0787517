using UnityEngine;


public class TsvRecLoginRoulette : TsvRecBase
{
	///<summary>
	///ログインボーナスのルーレットの報酬テーブル
	///</summary>
	public TsvRecLoginRoulette()
	{
	}

	///<summary>
	//賞品ID
	///</summary>
	public int AwardID { get; set; } // var

	///<summary>
	//報酬確率
	///</summary>
	public int Rate { get; set; } // var

	///<summary>
	//報酬タイプ
	///</summary>
	public string TypeID { get; set; } // var

	///<summary>
	//パラメータ
	///</summary>
	public string ParamID { get; set; } // var

	///<summary>
	//数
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
		AwardID = StringConvert.GetInt(cells[cell++],0) ; // var
		Rate = StringConvert.GetInt(cells[cell++],0) ; // var
		TypeID = cells[cell++] ; // var
		ParamID = cells[cell++] ; // var
		Num = StringConvert.GetInt(cells[cell++],0) ; // var
		// Only the value 1 turns this entry on. Every other value, including a cell that can't be
		// parsed, counts as off.
		State = StringConvert.GetInt(cells[cell++],0).Equals(1) ; // var
		return true;
	}


}
