// Stand-in for the Unity engine: the vector types Vector2, Vector3 and Vector4 with their arithmetic.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 2D vector or point.
	/// </summary>
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2( 0f, 0f ); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }

		public static float Distance( Vector2 a, Vector2 b )
		{
			return ( a - b ).magnitude;
		}

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator -( Vector2 a ) { return new Vector2( -a.x, -a.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator /( Vector2 a, float d ) { return new Vector2( a.x / d, a.y / d ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return ( a - b ).sqrMagnitude < 1e-10f; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0f ); }

		public override bool Equals( object other )
		{
			return other is Vector2 && x.Equals( ( (Vector2)other ).x ) && y.Equals( ( (Vector2)other ).y );
		}

		public override int GetHashCode()
		{
			// Like Vector3 and Vector4 below, this uses HashCode.Combine, which is seeded once per
			// process, so the hash changes from run to run, unlike Unity's, which is built from
			// the component hashes alone.
			return HashCode.Combine( x, y );
		}

		public override string ToString()
		{
			return "(" + x.ToString( "F1" ) + ", " + y.ToString( "F1" ) + ")";
		}
	}

	/// <summary>
	/// A 3D vector or point.
	/// </summary>
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3( float x, float y )
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }
		public static Vector3 forward { get { return new Vector3( 0f, 0f, 1f ); } }
		public static Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }
		public static Vector3 right { get { return new Vector3( 1f, 0f, 0f ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Distance( Vector3 a, Vector3 b )
		{
			return ( a - b ).magnitude;
		}

		public static float Dot( Vector3 a, Vector3 b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}

		public static Vector3 Scale( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
		}

		/// <summary>From a to b by t, t clamped to 0..1.</summary>
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Vector3( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t, a.z + ( b.z - a.z ) * t );
		}

		/// <summary>From current towards target by at most maxDistanceDelta.</summary>
		public static Vector3 MoveTowards( Vector3 current, Vector3 target, float maxDistanceDelta )
		{
			Vector3 d = target - current;
			float dist = d.magnitude;
			if( dist <= maxDistanceDelta || dist < float.Epsilon ) {
				return target;
			}
			return current + d / dist * maxDistanceDelta;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 1e-10f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }

		public override bool Equals( object other )
		{
			if( !( other is Vector3 ) ) {
				return false;
			}
			Vector3 v = (Vector3)other;
			return x.Equals( v.x ) && y.Equals( v.y ) && z.Equals( v.z );
		}

		public override int GetHashCode()
		{
			return HashCode.Combine( x, y, z );
		}

		public override string ToString()
		{
			return "(" + x.ToString( "F1" ) + ", " + y.ToString( "F1" ) + ", " + z.ToString( "F1" ) + ")";
		}
	}

	/// <summary>
	/// A 4D vector.
	/// </summary>
	[Serializable]
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 zero { get { return new Vector4( 0f, 0f, 0f, 0f ); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }
		public float magnitude { get { return (float)Math.Sqrt( sqrMagnitude ); } }

		public static float Distance( Vector4 a, Vector4 b )
		{
			return ( a - b ).magnitude;
		}

		public static Vector4 Lerp( Vector4 a, Vector4 b, float t )
		{
			t = Mathf.Clamp01( t );
			return a + ( b - a ) * t;
		}

		public static Vector4 operator +( Vector4 a, Vector4 b ) { return new Vector4( a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w ); }
		public static Vector4 operator -( Vector4 a, Vector4 b ) { return new Vector4( a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w ); }
		public static Vector4 operator *( Vector4 a, float d ) { return new Vector4( a.x * d, a.y * d, a.z * d, a.w * d ); }
		public static bool operator ==( Vector4 a, Vector4 b ) { return ( a - b ).sqrMagnitude < 1e-10f; }
		public static bool operator !=( Vector4 a, Vector4 b ) { return !( a == b ); }
		public static implicit operator Vector4( Vector3 v ) { return new Vector4( v.x, v.y, v.z, 0f ); }
		public static implicit operator Vector3( Vector4 v ) { return new Vector3( v.x, v.y, v.z ); }
		public static implicit operator Vector4( Color c ) { return new Vector4( c.r, c.g, c.b, c.a ); }
		public static implicit operator Color( Vector4 v ) { return new Color( v.x, v.y, v.z, v.w ); }

		public override bool Equals( object other )
		{
			if( !( other is Vector4 ) ) {
				return false;
			}
			Vector4 v = (Vector4)other;
			return x.Equals( v.x ) && y.Equals( v.y ) && z.Equals( v.z ) && w.Equals( v.w );
		}

		public override int GetHashCode()
		{
			return HashCode.Combine( x, y, z, w );
		}

		public override string ToString()
		{
			return "(" + x.ToString( "F1" ) + ", " + y.ToString( "F1" ) + ", " + z.ToString( "F1" ) + ", " + w.ToString( "F1" ) + ")";
		}
	}
}
