// Stand-in for the game's server: an API's answer of a bare Status.
using System;

namespace GameServer
{
	/// <summary>
	/// Thrown by an API to answer a reply that holds only this Status.
	/// </summary>
	public class ApiException : Exception
	{
		public Status m_Status;

		public ApiException( Status _status ) : base( _status.ToString() )
		{
			m_Status = _status;
		}
	}
}
