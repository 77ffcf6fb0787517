// Stand-in for the Unity engine: Transform, the place of an object in the tree and in space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Local position, rotation and scale under a parent; world values are composed through the parents.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent( value, true ); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while( t.m_Parent != null ) {
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler( value ); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint( m_LocalPosition ); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler( value ); }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale( m_Parent.lossyScale, m_LocalScale ); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>A point in this transform's space to world space.</summary>
		public Vector3 TransformPoint( Vector3 point )
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale( m_LocalScale, point );
			return m_Parent == null ? p : m_Parent.TransformPoint( p );
		}

		/// <summary>A world point to this transform's space.</summary>
		public Vector3 InverseTransformPoint( Vector3 point )
		{
			Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint( point );
			p = Quaternion.Inverse( m_LocalRotation ) * ( p - m_LocalPosition );
			return new Vector3( SafeDiv( p.x, m_LocalScale.x ), SafeDiv( p.y, m_LocalScale.y ), SafeDiv( p.z, m_LocalScale.z ) );
		}

		private static float SafeDiv( float a, float b )
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 TransformDirection( Vector3 direction )
		{
			return rotation * direction;
		}

		/// <summary>Moves along this transform's own axes.</summary>
		public void Translate( float x, float y, float z )
		{
			position += TransformDirection( new Vector3( x, y, z ) );
		}

		/// <summary>Turns about this transform's own axes.</summary>
		public void Rotate( float xAngle, float yAngle, float zAngle )
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler( xAngle, yAngle, zAngle );
		}

		/// <summary>Turns the forward axis toward the target, keeping up near the world's up.</summary>
		public void LookAt( Transform target )
		{
			LookAt( target.position, Vector3.up );
		}

		private void LookAt( Vector3 worldPosition, Vector3 worldUp )
		{
			Vector3 dir = worldPosition - position;
			if( dir.sqrMagnitude > 0f ) {
				rotation = Quaternion.LookRotation( dir, worldUp );
			}
		}

		/// <summary>Moves this transform under <paramref name="parent"/>; the world place is kept when asked.</summary>
		public void SetParent( Transform parent, bool worldPositionStays )
		{
			if( parent == m_Parent ) {
				return;
			}
			for( Transform t = parent; t != null; t = t.m_Parent ) {
				if( t == this ) {
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			List<GameObject> tree = new List<GameObject>();
			gameObject.CollectTree( tree );
			bool[] before = new bool[tree.Count];
			for( int i = 0; i < tree.Count; i++ ) {
				before[i] = tree[i].activeInHierarchy;
			}
			if( m_Parent != null ) {
				m_Parent.m_Children.Remove( this );
			}
			m_Parent = parent;
			if( parent != null ) {
				parent.m_Children.Add( this );
			}
			if( worldPositionStays ) {
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3( SafeDiv( scale.x, ps.x ), SafeDiv( scale.y, ps.y ), SafeDiv( scale.z, ps.z ) );
			}
			for( int i = 0; i < tree.Count; i++ ) {
				bool now = tree[i].activeInHierarchy;
				if( now != before[i] ) {
					if( now ) {
						tree[i].Activated();
					} else {
						tree[i].Deactivated();
					}
				}
			}
		}

		/// <summary>Removes this transform from its parent's list; used when the object is destroyed.</summary>
		internal void Detach()
		{
			if( m_Parent != null ) {
				m_Parent.m_Children.Remove( this );
				m_Parent = null;
			}
		}

		public Transform GetChild( int index )
		{
			return m_Children[index];
		}

		/// <summary>A descendant by path of child names, "a/b" being child b of child a; a path starting with "/" starts
		/// at the scene's root objects, as GameObject.Find does.</summary>
		public Transform Find( string name )
		{
			if( name == null ) {
				return null;
			}
			if( name.StartsWith( "/" ) ) {
				GameObject found = GameObject.Find( name );
				return found == null ? null : found.transform;
			}
			Transform t = this;
			foreach( string part in name.Split( '/' ) ) {
				if( part.Length == 0 ) {
					continue;
				}
				Transform next = null;
				if( part == ".." ) {
					next = t.m_Parent;
				} else {
					foreach( Transform child in t.m_Children ) {
						if( child.gameObject.name == part ) {
							next = child;
							break;
						}
					}
				}
				if( next == null ) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild( string name )
		{
			return Find( name );
		}

		/// <summary>The children as they are now (a copy, so the loop may change the tree).</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
