using UnityEngine;

//---------------------------------
// base of every TSV record.
//---------------------------------
public class TsvRecBase
{
	public TsvRecBase() { }

	/// <summary>
	/// Takes one data row's cells; the table keeps the record only when this returns true.
	/// </summary>
	public virtual bool Import( int index, string[] cells )
	{
		return true;
	}

	/// <summary>
	/// Int cell: an empty, "-" or unreadable cell gives 0.
	/// </summary>
	public static int _i( string s )
	{
		return StringConvert.GetInt( s, 0 );
	}
}
