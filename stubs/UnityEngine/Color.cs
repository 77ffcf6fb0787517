// Stand-in for the Unity engine: Color, an RGBA value with blending.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A colour with red, green, blue and alpha in 0..1.
	/// </summary>
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color( float r, float g, float b ) : this( r, g, b, 1f )
		{
		}

		public static Color white { get { return new Color( 1f, 1f, 1f, 1f ); } }
		public static Color black { get { return new Color( 0f, 0f, 0f, 1f ); } }
		public static Color gray { get { return new Color( 0.5f, 0.5f, 0.5f, 1f ); } }
		public static Color red { get { return new Color( 1f, 0f, 0f, 1f ); } }

		/// <summary>From a to b by t, t clamped to 0..1.</summary>
		public static Color Lerp( Color a, Color b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public static bool operator ==( Color x, Color y ) { return (Vector4)x == (Vector4)y; }
		public static bool operator !=( Color x, Color y ) { return !( x == y ); }

		public override bool Equals( object other )
		{
			if( !( other is Color ) ) {
				return false;
			}
			Color c = (Color)other;
			return r.Equals( c.r ) && g.Equals( c.g ) && b.Equals( c.b ) && a.Equals( c.a );
		}

		public override int GetHashCode()
		{
			return HashCode.Combine( r, g, b, a );
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString( "F3" ) + ", " + g.ToString( "F3" ) + ", " + b.ToString( "F3" ) + ", " + a.ToString( "F3" ) + ")";
		}
	}
}
