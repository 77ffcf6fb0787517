// Stand-in for the SQLite kit's query result: the rows in the order SQLite returned them.
using System.Collections.Generic;

public class DataTable
{
	public List<DataRow> Rows = new List<DataRow>();
}
