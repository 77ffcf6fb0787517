// Stand-in for the SQLite kit: runs the SQL it is given on a database file under Application.persistentDataPath,
// through Microsoft.Data.Sqlite.
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The file is created empty when it does not exist yet. Each call opens the file and closes it again.
/// </summary>
public class SqliteDatabase
{
	private readonly string m_Path;

	public SqliteDatabase(string dbName)
	{
		m_Path = Path.Combine(Application.persistentDataPath, dbName);
		Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
	}

	public void ExecuteNonQuery(string query)
	{
		using (SqliteConnection connection = Open())
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = query;
			command.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Each row maps its column names to the values: text as string, integers as long, reals as double,
	/// blobs as byte[] and NULL as null.
	/// </summary>
	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		using (SqliteConnection connection = Open())
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = query;
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					DataRow row = new DataRow();
					for (int i = 0; i < reader.FieldCount; i++)
					{
						row.Set(reader.GetName(i), reader.IsDBNull(i) ? null : reader.GetValue(i));
					}
					table.Rows.Add(row);
				}
			}
		}
		return table;
	}

	private SqliteConnection Open()
	{
		SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
		builder.DataSource = m_Path;
		// Without pooling the file is let go after each call.
		builder.Pooling = false;
		SqliteConnection connection = new SqliteConnection(builder.ToString());
		connection.Open();
		return connection;
	}
}
