using UnityEngine;
using System;
using System.Collections.Generic;

//---------------------------------
// base of every TSV table.
//---------------------------------
public class TsvTbl<T> : TsvManager.ITsvTbl where T : TsvRecBase, new()
{
	public string	m_filename;		// path of the table, e.g. "app/csvdata/Rank"
	public int		m_rowheadder;	// header rows to skip; below 0 keeps every line, blank ones too
	public List<T>	m_data;			// records in file order
	public T		_cur;			// last record a Find returned
	public int		m_numrow;		// records the last Parse made
	public string	m_rowdata;		// the raw text the records came from

	public TsvTbl()
	{
		m_filename		= string.Empty;
		m_rowheadder	= 0;
		m_data			= new List<T>();
		_cur			= null;
		m_numrow		= 0;
		m_rowdata		= string.Empty;
	}

	/// <summary>
	/// Splits the text into rows and tab-separated cells, skips the header rows and imports each
	/// row into a new record. A row whose Import fails or returns false is left out.
	/// </summary>
	public List<R> Parse<R>( string _rowdata ) where R : TsvRecBase, new()
	{
		List<R> list = new List<R>();
		string[] rows = SplitRow( _rowdata );

		int index = 0;
		for( int i = Math.Max( m_rowheadder, 0 ); i < rows.Length; i++ )
		{
			// Blank lines are rows only for the tables that keep every line (map data).
			if( m_rowheadder >= 0 && rows[i].Trim().Length == 0 ) continue;

			string[] cells = rows[i].Split( '\t' );
			R rec = new R();
			try
			{
				if( rec.Import( index, cells ) == false ) continue;
			}
			catch( Exception e )
			{
				DebugCommon.LogError( "TsvTbl.Parse error. " + m_filename + " row " + i + " : " + e.Message );
				continue;
			}
			list.Add( rec );
			index++;
		}
		m_numrow = list.Count;
		return list;
	}

	/// <summary>
	/// Rows of the text: line ends "\r\n" or "\n", no BOM, no empty last line.
	/// </summary>
	public static string[] SplitRow( string _rowdata )
	{
		if( string.IsNullOrEmpty( _rowdata ) ) return new string[ 0 ];

		string text = _rowdata.TrimStart( '\uFEFF' ).Replace( "\r\n", "\n" ).Replace( '\r', '\n' );
		if( text.EndsWith( "\n", StringComparison.Ordinal ) ) text = text.Substring( 0, text.Length - 1 );
		if( text.Length == 0 ) return new string[ 0 ];
		return text.Split( '\n' );
	}

	//--TsvManager.ITsvTbl--
	public string GetFileName()
	{
		return m_filename;
	}

	public int GetRowHeadder()
	{
		return m_rowheadder;
	}

	public string GetRowData()
	{
		return m_rowdata;
	}

	/// <summary>
	/// Keeps the text as the table's row data and replaces the records with those made from it.
	/// </summary>
	public void Import( string _rowdata )
	{
		m_rowdata	= _rowdata;
		m_data		= Parse<T>( _rowdata );
		_cur		= null;
	}
}
