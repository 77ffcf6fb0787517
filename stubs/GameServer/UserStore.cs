// Stand-in for the game's server: every user it knows, and what is shared between users.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// Every user by id, the move codes, the facebook links and the receipts the billing stand-in
	/// issued.
	/// </summary>
	public class UserStore
	{
		public class MoveCode
		{
			public string	m_UserId;
			public DateTime	m_Expire;
			public bool		m_Used;
		}

		public Dictionary<string, UserState>	m_Users = new Dictionary<string, UserState>();
		public Dictionary<string, MoveCode>		m_MoveCodes = new Dictionary<string, MoveCode>();
		public Dictionary<string, string>		m_FbLinks = new Dictionary<string, string>();	// account -> user id
		public HashSet<string>					m_IssuedReceipts = new HashSet<string>();
		public HashSet<string>					m_UsedReceipts = new HashSet<string>();
		public Random							m_Random = new Random();

		/// <summary>
		/// The registered user of the id: a missing id answers USER_ARG_ERROR, an unknown one
		/// USER_UNREGISTER, one that moved to another device USER_NOTUSE.
		/// </summary>
		public UserState Find( string _userId )
		{
			if( string.IsNullOrEmpty( _userId ) ) throw new ApiException( Status.USER_ARG_ERROR );
			UserState user;
			if( m_Users.TryGetValue( _userId, out user ) == false ) throw new ApiException( Status.USER_UNREGISTER );
			if( user.m_MovedOut ) throw new ApiException( Status.USER_NOTUSE );
			return user;
		}

		public UserState Create( string _userId )
		{
			UserState user;
			if( m_Users.TryGetValue( _userId, out user ) ) return user;
			user = new UserState( _userId );
			m_Users.Add( _userId, user );
			return user;
		}
	}
}
