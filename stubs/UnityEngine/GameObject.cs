// Stand-in for the Unity engine: GameObject holds its components, name, tag, layer and active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A node of the scene: a Transform plus components. Adding a behaviour to an active object wakes it at once.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		internal bool m_IsAsset;
		private Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject( string name )
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add( m_Transform );
			EngineLoop.Register( this );
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if( m_Destroyed || !m_ActiveSelf ) {
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return parent == null ? !m_IsAsset : parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Active with all its parents; unlike activeInHierarchy this holds for a prefab's tree too.</summary>
		internal bool IsActiveInTree()
		{
			for( Transform t = m_Transform; t != null; t = t.m_Parent ) {
				if( !t.gameObject.m_ActiveSelf ) {
					return false;
				}
			}
			return !m_Destroyed;
		}

		/// <summary>Turns the object on or off; behaviours whose state changes get OnEnable/OnDisable.</summary>
		public void SetActive( bool value )
		{
			if( m_ActiveSelf == value || m_Destroyed ) {
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree( tree );
			bool[] before = new bool[tree.Count];
			for( int i = 0; i < tree.Count; i++ ) {
				before[i] = tree[i].activeInHierarchy;
			}
			m_ActiveSelf = value;
			for( int i = 0; i < tree.Count; i++ ) {
				bool now = tree[i].activeInHierarchy;
				if( now == before[i] ) {
					continue;
				}
				if( now ) {
					tree[i].Activated();
				} else {
					tree[i].Deactivated();
				}
			}
		}

		/// <summary>This object and all below it, parents before children.</summary>
		internal void CollectTree( List<GameObject> tree )
		{
			tree.Add( this );
			foreach( Transform child in m_Transform.m_Children.ToArray() ) {
				child.gameObject.CollectTree( tree );
			}
		}

		/// <summary>The object became active in the hierarchy: wake and enable its behaviours.</summary>
		internal void Activated()
		{
			foreach( Component c in m_Components.ToArray() ) {
				MonoBehaviour mb = c as MonoBehaviour;
				if( !ReferenceEquals( mb, null ) && !mb.m_Destroyed && m_ActiveSelf && activeInHierarchy ) {
					mb.WakeAndEnable();
				}
			}
		}

		/// <summary>The object became inactive in the hierarchy: disable its behaviours and stop their coroutines.</summary>
		internal void Deactivated()
		{
			foreach( Component c in m_Components.ToArray() ) {
				MonoBehaviour mb = c as MonoBehaviour;
				if( !ReferenceEquals( mb, null ) && !mb.m_Destroyed ) {
					mb.StopAllCoroutines();
					if( mb.m_Awoken && mb.enabled ) {
						mb.CallMessage( "OnDisable" );
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		/// <summary>Adds a component (and those it requires); a behaviour on an active object gets Awake and OnEnable now.</summary>
		internal Component AddComponent( Type componentType )
		{
			if( typeof( Transform ).IsAssignableFrom( componentType ) ) {
				return m_Transform;
			}
			foreach( RequireComponent req in componentType.GetCustomAttributes( typeof( RequireComponent ), true ) ) {
				if( GetComponent( req.m_Type0 ) == null ) {
					AddComponent( req.m_Type0 );
				}
			}
			Component c = (Component)Activator.CreateInstance( componentType, true );
			c.m_GameObject = this;
			ObjectCopier.FillEmptyCollections( c );
			m_Components.Add( c );
			MonoBehaviour mb = c as MonoBehaviour;
			if( !ReferenceEquals( mb, null ) ) {
				EngineLoop.Register( mb );
				if( activeInHierarchy ) {
					mb.WakeAndEnable();
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent( typeof( T ) );
		}

		internal Component GetComponent( Type type )
		{
			foreach( Component c in m_Components ) {
				if( !c.m_Destroyed && type.IsInstanceOfType( c ) ) {
					return c;
				}
			}
			return null;
		}

		/// <summary>The first component whose class name is <paramref name="type"/>.</summary>
		public Component GetComponent( string type )
		{
			foreach( Component c in m_Components ) {
				if( c.m_Destroyed ) {
					continue;
				}
				for( Type t = c.GetType(); t != null; t = t.BaseType ) {
					if( t.Name == type || t.FullName == type ) {
						return c;
					}
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>( false );
		}

		public T GetComponentInChildren<T>( bool includeInactive )
		{
			return (T)(object)GetComponentInChildren( typeof( T ), includeInactive );
		}

		/// <summary>Depth first over this object and its children; inactive ones only when asked.</summary>
		internal Component GetComponentInChildren( Type type, bool includeInactive )
		{
			if( includeInactive || IsActiveInTree() ) {
				Component c = GetComponent( type );
				if( c != null ) {
					return c;
				}
			}
			foreach( Transform child in m_Transform.m_Children ) {
				Component c = child.gameObject.GetComponentInChildren( type, includeInactive );
				if( c != null ) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>( false );
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive )
		{
			List<T> found = new List<T>();
			CollectInChildren( typeof( T ), includeInactive, found );
			return found.ToArray();
		}

		private void CollectInChildren<T>( Type type, bool includeInactive, List<T> found )
		{
			if( !includeInactive && !IsActiveInTree() ) {
				return;
			}
			foreach( Component c in m_Components ) {
				if( !c.m_Destroyed && type.IsInstanceOfType( c ) ) {
					found.Add( (T)(object)c );
				}
			}
			foreach( Transform child in m_Transform.m_Children ) {
				child.gameObject.CollectInChildren( type, includeInactive, found );
			}
		}

		/// <summary>An active object by name, or by path: "a/b" is b under a, "/a/b" starts at a root object.</summary>
		public static GameObject Find( string name )
		{
			if( name == null ) {
				return null;
			}
			bool fromRoot = name.StartsWith( "/" );
			string[] parts = name.Trim( '/' ).Split( '/' );
			foreach( GameObject go in EngineLoop.LiveObjects() ) {
				if( go.m_Name != parts[parts.Length - 1] || !go.activeInHierarchy ) {
					continue;
				}
				Transform t = go.transform;
				bool match = true;
				for( int i = parts.Length - 2; i >= 0; i-- ) {
					t = t.m_Parent;
					if( t == null || t.gameObject.m_Name != parts[i] ) {
						match = false;
						break;
					}
				}
				if( match && fromRoot && t.m_Parent != null ) {
					match = false;
				}
				if( match ) {
					return go;
				}
			}
			return null;
		}
	}
}
