// Stand-in for the Unity engine: Component and Behaviour, the parts a GameObject is made of.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A part of a GameObject; its lookups go to the owning object.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject == null ? null : m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject == null ? m_Name : m_GameObject.name; }
			set
			{
				if( m_GameObject != null ) {
					m_GameObject.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>( bool includeInactive )
		{
			return m_GameObject.GetComponentInChildren<T>( includeInactive );
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}
	}

	/// <summary>
	/// A component that can be switched on and off.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public virtual bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}
}
