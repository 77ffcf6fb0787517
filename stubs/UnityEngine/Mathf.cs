// Stand-in for the Unity engine: Mathf (float maths) and Random (int ranges exclusive, float ranges inclusive).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float maths helpers.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }

		public static float Clamp( float value, float min, float max )
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01( float value )
		{
			return Clamp( value, 0f, 1f );
		}

		/// <summary>From a to b by t, t clamped to 0..1.</summary>
		public static float Lerp( float a, float b, float t )
		{
			return a + ( b - a ) * Clamp01( t );
		}

		private static float Repeat( float t, float length )
		{
			return Clamp( t - (float)Math.Floor( t / length ) * length, 0f, length );
		}

		/// <summary>The shortest signed difference from current to target, in -180..180.</summary>
		public static float DeltaAngle( float current, float target )
		{
			float delta = Repeat( target - current, 360f );
			if( delta > 180f ) {
				delta -= 360f;
			}
			return delta;
		}
	}

	/// <summary>
	/// Random numbers, from a fixed seed so that a run with the same input plays the same (InitState sets another).
	/// </summary>
	public static class Random
	{
		private static System.Random s_Random = new System.Random( 0 );

		public static void InitState( int seed )
		{
			s_Random = new System.Random( seed );
		}

		/// <summary>A float in 0..1, both ends included.</summary>
		public static float value
		{
			get { return (float)( s_Random.Next( 0, 16777217 ) / 16777216.0 ); }
		}

		/// <summary>An int in min..max-1 (min when max is not above it).</summary>
		public static int Range( int min, int max )
		{
			if( max <= min ) {
				return min;
			}
			return s_Random.Next( min, max );
		}

		/// <summary>A float in min..max, both ends included.</summary>
		public static float Range( float min, float max )
		{
			return min + ( max - min ) * value;
		}
	}
}
