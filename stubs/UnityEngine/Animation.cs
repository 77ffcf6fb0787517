// Stand-in for the Unity engine: Animation, Animator and animation data; clips hold their settings and play as already finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
	}

	/// <summary>
	/// A clip asset; nothing is animated.
	/// </summary>
	public class AnimationClip : Object
	{
	}

	/// <summary>
	/// The play settings of one clip in an Animation.
	/// </summary>
	public class AnimationState
	{
		internal string m_Name;

		public WrapMode wrapMode;
		public float speed = 1f;
		public float time;
	}

	/// <summary>
	/// Legacy animation player: keeps its clips and their states; playing ends at once, so isPlaying is false.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return GetState( name, false ); }
		}

		private AnimationState GetState( string name, bool create )
		{
			foreach( AnimationState s in m_States ) {
				if( s.m_Name == name ) {
					return s;
				}
			}
			if( !create ) {
				return null;
			}
			AnimationState state = new AnimationState();
			state.m_Name = name;
			m_States.Add( state );
			return state;
		}

		public void AddClip( AnimationClip clip, string newName )
		{
			GetState( newName, true );
		}

		public bool isPlaying
		{
			get { return false; }
		}

		public bool IsPlaying( string name )
		{
			return false;
		}

		public bool Play()
		{
			return m_States.Count > 0;
		}

		/// <summary>Plays the named clip: it reports finished at once (its time at the end).</summary>
		public bool Play( string animation )
		{
			AnimationState state = GetState( animation, false );
			return state != null;
		}

		public AnimationState PlayQueued( string animation )
		{
			AnimationState state = GetState( animation, false );
			if( state != null ) {
				Play( animation );
			}
			return state;
		}

		public void Stop()
		{
		}

		public void Rewind()
		{
			foreach( AnimationState s in m_States ) {
				s.time = 0f;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}
	}

	/// <summary>
	/// The state an Animator reports: its full path hash and how far it has run (1 = one pass done).
	/// </summary>
	public struct AnimatorStateInfo
	{
		private int m_FullPathHash;
		private float m_NormalizedTime;

		internal AnimatorStateInfo( int fullPathHash, float normalizedTime )
		{
			m_FullPathHash = fullPathHash;
			m_NormalizedTime = normalizedTime;
		}

		public int fullPathHash
		{
			get { return m_FullPathHash; }
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}
	}

	/// <summary>
	/// Mecanim animator: keeps its parameters and speed. There is no controller asset, so it is in a state of
	/// hash 0 that is always finished (normalizedTime 1).
	/// </summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public float speed { get; set; } = 1f;

		/// <summary>A stable hash of the name.</summary>
		public static int StringToHash( string name )
		{
			unchecked {
				int h = (int)2166136261;
				foreach( char c in name ?? "" ) {
					h = ( h ^ c ) * 16777619;
				}
				return h;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo( int layerIndex )
		{
			return new AnimatorStateInfo( 0, 1f );
		}

		public void SetInteger( string name, int value )
		{
			m_Ints[name] = value;
		}

		public int GetInteger( string name )
		{
			int value;
			return m_Ints.TryGetValue( name, out value ) ? value : 0;
		}

		public void SetBool( string name, bool value )
		{
			m_Bools[name] = value;
		}

		public void ForceStateNormalizedTime( float normalizedTime )
		{
		}

		/// <summary>The parameters cleared.</summary>
		public void Rebind()
		{
			m_Ints.Clear();
			m_Bools.Clear();
		}
	}

	/// <summary>
	/// One key of an AnimationCurve.
	/// </summary>
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
	}

	/// <summary>
	/// A curve through keys, evaluated linearly between them and flat outside.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
		}

		public int length
		{
			get { return m_Keys.Length; }
		}

		public float Evaluate( float time )
		{
			if( m_Keys.Length == 0 ) {
				return 0f;
			}
			if( time <= m_Keys[0].time ) {
				return m_Keys[0].value;
			}
			for( int i = 1; i < m_Keys.Length; i++ ) {
				if( time <= m_Keys[i].time ) {
					Keyframe a = m_Keys[i - 1];
					Keyframe b = m_Keys[i];
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + ( b.value - a.value ) * ( time - a.time ) / span;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
