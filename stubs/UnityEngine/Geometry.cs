// Stand-in for the Unity engine: Rect, Ray, Plane and RaycastHit; plain geometry, nothing is simulated.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rectangle by position and size.
	/// </summary>
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return "(x:" + x.ToString( "F2" ) + ", y:" + y.ToString( "F2" ) + ", width:" + width.ToString( "F2" ) + ", height:" + height.ToString( "F2" ) + ")";
		}
	}

	/// <summary>
	/// A half line from an origin along a direction.
	/// </summary>
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}
	}

	/// <summary>
	/// An infinite plane by normal and distance from the origin.
	/// </summary>
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane( Vector3 inNormal, Vector3 inPoint )
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot( m_Normal, inPoint );
		}

		/// <summary>Where the ray meets the plane; false (and the distance 0) when it runs parallel.</summary>
		public bool Raycast( Ray ray, out float enter )
		{
			float vdot = Vector3.Dot( ray.direction, m_Normal );
			float ndot = -Vector3.Dot( ray.origin, m_Normal ) - m_Distance;
			if( Math.Abs( vdot ) < 1e-6f ) {
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	/// <summary>
	/// What a physics ray hit; the stand-in's physics never hits anything.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider
		{
			get { return null; }
		}
	}
}
