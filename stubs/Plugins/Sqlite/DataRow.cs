// Stand-in for the SQLite kit's result row: the values by column name.
using System.Collections.Generic;

/// <summary>
/// Reading a column the query did not return throws KeyNotFoundException.
/// </summary>
public class DataRow
{
	private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

	public object this[string column]
	{
		get { return m_Values[column]; }
	}

	internal void Set(string column, object value)
	{
		m_Values[column] = value;
	}
}
