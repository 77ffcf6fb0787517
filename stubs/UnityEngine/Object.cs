// Stand-in for the Unity engine: the base of every engine object; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of engine objects. Destroy takes effect at the end of the frame; Instantiate copies an object tree.
	/// </summary>
	public class Object
	{
		private static int s_NextId = 1;

		internal bool m_Destroyed;
		internal bool m_Dying;
		internal string m_Name = "";
		internal int m_InstanceId = s_NextId++;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals( object other )
		{
			Object obj = other as Object;
			if( ReferenceEquals( obj, null ) && other != null ) {
				return false;
			}
			return this == obj;
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		private static bool IsNull( Object obj )
		{
			return ReferenceEquals( obj, null ) || obj.m_Destroyed;
		}

		public static bool operator ==( Object x, Object y )
		{
			bool xNull = IsNull( x );
			bool yNull = IsNull( y );
			if( xNull || yNull ) {
				return xNull && yNull;
			}
			return ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y )
		{
			return !( x == y );
		}

		public static implicit operator bool( Object obj )
		{
			return !IsNull( obj );
		}

		/// <summary>Destroys the object at the end of this frame.</summary>
		public static void Destroy( Object obj )
		{
			Destroy( obj, 0f );
		}

		/// <summary>Destroys the object at the end of the first frame that is <paramref name="t"/> seconds later.</summary>
		public static void Destroy( Object obj, float t )
		{
			if( IsNull( obj ) ) {
				return;
			}
			EngineLoop.QueueDestroy( obj, Time.time + t );
		}

		public static void DestroyObject( Object obj )
		{
			Destroy( obj, 0f );
		}

		/// <summary>Keeps the object's whole tree across level loads.</summary>
		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject;
			if( ReferenceEquals( go, null ) ) {
				Component c = target as Component;
				if( !ReferenceEquals( c, null ) ) {
					go = c.gameObject;
				}
			}
			if( IsNull( go ) ) {
				return;
			}
			go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		public static T Instantiate<T>( T original ) where T : Object
		{
			return (T)ObjectCopier.Copy( original, null, null );
		}

		public static T Instantiate<T>( T original, Vector3 position, Quaternion rotation ) where T : Object
		{
			return (T)ObjectCopier.Copy( original, position, rotation );
		}

		/// <summary>Every live object of the type on an active game object (components, game objects).</summary>
		public static Object[] FindObjectsOfType( Type type )
		{
			List<Object> found = new List<Object>();
			foreach( GameObject go in EngineLoop.LiveObjects() ) {
				if( !go.activeInHierarchy ) {
					continue;
				}
				if( type.IsInstanceOfType( go ) ) {
					found.Add( go );
				}
				foreach( Component c in go.m_Components ) {
					if( !c.m_Destroyed && type.IsInstanceOfType( c ) ) {
						found.Add( c );
					}
				}
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType( Type type )
		{
			Object[] found = FindObjectsOfType( type );
			return found.Length > 0 ? found[0] : null;
		}
	}
}
