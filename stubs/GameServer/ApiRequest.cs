// Stand-in for the game's server: one request as an API sees it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Path, API name and the url-encoded fields (query and body); a field sent more than once,
	/// like put_items[], keeps every value in order.
	/// </summary>
	public class ApiRequest
	{
		public string m_Path;
		public string m_Api;
		private Dictionary<string, List<string>> m_Fields = new Dictionary<string, List<string>>();

		public ApiRequest( string _target, byte[] _body )
		{
			string query = string.Empty;
			int q = _target.IndexOf( '?' );
			m_Path = ( q >= 0 ) ? _target.Substring( 0, q ) : _target;
			if( q >= 0 ) query = _target.Substring( q + 1 );
			m_Path = WebUtility.UrlDecode( m_Path );
			m_Api = m_Path.Substring( m_Path.LastIndexOf( '/' ) + 1 );
			AddFields( query );
			if( _body != null && _body.Length > 0 ){
				AddFields( Encoding.UTF8.GetString( _body ) );
			}
		}

		private void AddFields( string _text )
		{
			foreach( string pair in _text.Split( '&' ) ){
				if( pair.Length == 0 ) continue;
				int eq = pair.IndexOf( '=' );
				string key = WebUtility.UrlDecode( eq >= 0 ? pair.Substring( 0, eq ) : pair );
				string val = WebUtility.UrlDecode( eq >= 0 ? pair.Substring( eq + 1 ) : string.Empty );
				List<string> list;
				if( m_Fields.TryGetValue( key, out list ) == false ){
					list = new List<string>();
					m_Fields.Add( key, list );
				}
				list.Add( val );
			}
		}

		/// <summary>
		/// The last value sent under the name, or null.
		/// </summary>
		public string Get( string _name )
		{
			List<string> list;
			if( m_Fields.TryGetValue( _name, out list ) == false || list.Count == 0 ) return null;
			return list[ list.Count - 1 ];
		}

		/// <summary>
		/// Every value sent under the name, in order (empty when none).
		/// </summary>
		public List<string> GetAll( string _name )
		{
			List<string> list;
			if( m_Fields.TryGetValue( _name, out list ) == false ) return new List<string>();
			return list;
		}

		/// <summary>
		/// An integer field; a missing one throws _missing, one that is not a number throws _bad.
		/// </summary>
		public int GetInt( string _name, Status _missing, Status _bad )
		{
			string s = Get( _name );
			if( string.IsNullOrEmpty( s ) ) throw new ApiException( _missing );
			int v;
			if( int.TryParse( s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v ) == false ) throw new ApiException( _bad );
			return v;
		}

		/// <summary>
		/// An integer field, or _default when it is missing or not a number.
		/// </summary>
		public int GetInt( string _name, int _default )
		{
			int v;
			if( int.TryParse( Get( _name ), NumberStyles.Integer, CultureInfo.InvariantCulture, out v ) == false ) return _default;
			return v;
		}
	}
}
