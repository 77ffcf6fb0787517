// Stand-in for the Unity engine: Quaternion rotations (Euler angles in the engine's Z, X, Y order).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation.
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		/// <summary>The point rotated by the rotation.</summary>
		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				( 1f - ( yy + zz ) ) * v.x + ( xy - wz ) * v.y + ( xz + wy ) * v.z,
				( xy + wz ) * v.x + ( 1f - ( xx + zz ) ) * v.y + ( yz - wx ) * v.z,
				( xz - wy ) * v.x + ( yz + wx ) * v.y + ( 1f - ( xx + yy ) ) * v.z );
		}

		public static bool operator ==( Quaternion a, Quaternion b ) { return Dot( a, b ) > 0.999999f; }
		public static bool operator !=( Quaternion a, Quaternion b ) { return !( a == b ); }

		public static float Dot( Quaternion a, Quaternion b )
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Inverse( Quaternion q )
		{
			float n = Dot( q, q );
			if( n <= 0f ) {
				return identity;
			}
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			Vector3 a = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin( half );
			return new Quaternion( a.x * s, a.y * s, a.z * s, (float)Math.Cos( half ) );
		}

		/// <summary>Rotation by z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler( float x, float y, float z )
		{
			return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
		}

		public static Quaternion Euler( Vector3 euler )
		{
			return Euler( euler.x, euler.y, euler.z );
		}

		/// <summary>The angles, each in 0..360, that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalize( this );
				// Rows of the rotation matrix needed for Z, X, Y order.
				float m12 = 2f * ( q.y * q.z - q.w * q.x );
				float sx = Mathf.Clamp( -m12, -1f, 1f );
				float ex = (float)Math.Asin( sx );
				float ey, ez;
				if( Math.Abs( sx ) < 0.9999f ) {
					float m02 = 2f * ( q.x * q.z + q.w * q.y );
					float m22 = 1f - 2f * ( q.x * q.x + q.y * q.y );
					float m10 = 2f * ( q.x * q.y + q.w * q.z );
					float m11 = 1f - 2f * ( q.x * q.x + q.z * q.z );
					ey = (float)Math.Atan2( m02, m22 );
					ez = (float)Math.Atan2( m10, m11 );
				} else {
					float m01 = 2f * ( q.x * q.y - q.w * q.z );
					float m00 = 1f - 2f * ( q.y * q.y + q.z * q.z );
					ey = (float)Math.Atan2( m01 * ( sx > 0 ? 1f : -1f ), m00 );
					ez = 0f;
				}
				return new Vector3( Wrap( ex * Mathf.Rad2Deg ), Wrap( ey * Mathf.Rad2Deg ), Wrap( ez * Mathf.Rad2Deg ) );
			}
			set { this = Euler( value ); }
		}

		private static float Wrap( float angle )
		{
			angle %= 360f;
			if( angle < 0f ) {
				angle += 360f;
			}
			return angle;
		}

		private static Quaternion Normalize( Quaternion q )
		{
			float n = (float)Math.Sqrt( Dot( q, q ) );
			if( n < 1e-6f ) {
				return identity;
			}
			return new Quaternion( q.x / n, q.y / n, q.z / n, q.w / n );
		}

		public static Quaternion LookRotation( Vector3 forward )
		{
			return LookRotation( forward, Vector3.up );
		}

		/// <summary>The rotation whose forward is <paramref name="forward"/> and whose up is as near <paramref name="upwards"/> as it can be.</summary>
		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here with no message; Unity also returns identity, but
			// it logs that the look rotation viewing vector is zero.
			if( f.sqrMagnitude < 1e-10f ) {
				return identity;
			}
			Vector3 r = Vector3.Cross( upwards, f );
			if( r.sqrMagnitude < 1e-10f ) {
				return FromToRotation( Vector3.forward, f );
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross( f, r );
			// Matrix with columns r, u, f to a quaternion.
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if( trace > 0f ) {
				float s = (float)Math.Sqrt( trace + 1f ) * 2f;
				q = new Quaternion( ( m21 - m12 ) / s, ( m02 - m20 ) / s, ( m10 - m01 ) / s, 0.25f * s );
			} else if( m00 > m11 && m00 > m22 ) {
				float s = (float)Math.Sqrt( 1f + m00 - m11 - m22 ) * 2f;
				q = new Quaternion( 0.25f * s, ( m01 + m10 ) / s, ( m02 + m20 ) / s, ( m21 - m12 ) / s );
			} else if( m11 > m22 ) {
				float s = (float)Math.Sqrt( 1f + m11 - m00 - m22 ) * 2f;
				q = new Quaternion( ( m01 + m10 ) / s, 0.25f * s, ( m12 + m21 ) / s, ( m02 - m20 ) / s );
			} else {
				float s = (float)Math.Sqrt( 1f + m22 - m00 - m11 ) * 2f;
				q = new Quaternion( ( m02 + m20 ) / s, ( m12 + m21 ) / s, 0.25f * s, ( m10 - m01 ) / s );
			}
			return Normalize( q );
		}

		/// <summary>The rotation that turns fromDirection onto toDirection.</summary>
		public static Quaternion FromToRotation( Vector3 fromDirection, Vector3 toDirection )
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			float d = Vector3.Dot( a, b );
			if( d >= 1f - 1e-6f ) {
				return identity;
			}
			if( d <= -1f + 1e-6f ) {
				Vector3 axis = Vector3.Cross( Vector3.right, a );
				if( axis.sqrMagnitude < 1e-6f ) {
					axis = Vector3.Cross( Vector3.up, a );
				}
				return AngleAxis( 180f, axis );
			}
			Vector3 c = Vector3.Cross( a, b );
			return Normalize( new Quaternion( c.x, c.y, c.z, 1f + d ) );
		}

		/// <summary>Spherical interpolation from a to b, t clamped to 0..1.</summary>
		public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
		{
			t = Mathf.Clamp01( t );
			float cos = Dot( a, b );
			if( cos < 0f ) {
				b = new Quaternion( -b.x, -b.y, -b.z, -b.w );
				cos = -cos;
			}
			float k0, k1;
			if( cos > 0.9995f ) {
				k0 = 1f - t;
				k1 = t;
			} else {
				float angle = (float)Math.Acos( cos );
				float sin = (float)Math.Sin( angle );
				k0 = (float)Math.Sin( ( 1f - t ) * angle ) / sin;
				k1 = (float)Math.Sin( t * angle ) / sin;
			}
			return Normalize( new Quaternion( a.x * k0 + b.x * k1, a.y * k0 + b.y * k1, a.z * k0 + b.z * k1, a.w * k0 + b.w * k1 ) );
		}

		public override bool Equals( object other )
		{
			if( !( other is Quaternion ) ) {
				return false;
			}
			Quaternion q = (Quaternion)other;
			return x.Equals( q.x ) && y.Equals( q.y ) && z.Equals( q.z ) && w.Equals( q.w );
		}

		public override int GetHashCode()
		{
			// HashCode.Combine is seeded once per process, so this hash changes from run to run,
			// unlike Unity's, which is built from the component hashes alone and stays the same.
			return HashCode.Combine( x, y, z, w );
		}

		public override string ToString()
		{
			return "(" + x.ToString( "F1" ) + ", " + y.ToString( "F1" ) + ", " + z.ToString( "F1" ) + ", " + w.ToString( "F1" ) + ")";
		}
	}
}
