// Stand-in for the Unity engine: MonoBehaviour, whose messages (Awake, Start, Update...) the frame loop calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts: messages found by name (private ones too), coroutines and Invoke.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		private static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal bool m_Awoken;
		internal bool m_Started;

		public override bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if( m_Enabled == value ) {
					return;
				}
				m_Enabled = value;
				if( m_Destroyed || !m_Awoken || m_GameObject == null || !m_GameObject.activeInHierarchy ) {
					return;
				}
				CallMessage( value ? "OnEnable" : "OnDisable" );
			}
		}

		/// <summary>Awake once, then OnEnable when enabled; called when the object is active in the hierarchy.</summary>
		internal void WakeAndEnable()
		{
			if( !m_Awoken ) {
				m_Awoken = true;
				CallMessage( "Awake" );
			}
			if( !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy ) {
				CallMessage( "OnEnable" );
			}
		}

		/// <summary>The instance method of that name and parameter count on this type or a base type, or null.</summary>
		internal static MethodInfo FindMethod( Type type, string methodName, int paramCount )
		{
			(Type, string, int) key = ( type, methodName, paramCount );
			MethodInfo method;
			lock( s_Methods ) {
				if( s_Methods.TryGetValue( key, out method ) ) {
					return method;
				}
			}
			for( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType ) {
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if( m.Name == methodName && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters ) {
						method = m;
						break;
					}
				}
				if( method != null ) {
					break;
				}
			}
			lock( s_Methods ) {
				s_Methods[key] = method;
			}
			return method;
		}

		/// <summary>Calls a message by name; an exception is logged and swallowed, as the engine does.</summary>
		internal object CallMessage( string methodName )
		{
			MethodInfo method = FindMethod( GetType(), methodName, 0 );
			if( method == null ) {
				return null;
			}
			return CallMethod( method, null );
		}

		internal object CallMethod( MethodInfo method, object[] args )
		{
			try {
				return method.Invoke( this, args );
			} catch( TargetInvocationException e ) {
				Debug.LogException( e.InnerException ?? e, this );
			} catch( Exception e ) {
				Debug.LogException( e, this );
			}
			return null;
		}

		public Coroutine StartCoroutine( IEnumerator routine )
		{
			return StartRoutine( routine, null );
		}

		public Coroutine StartCoroutine( string methodName )
		{
			return StartCoroutine( methodName, null );
		}

		public Coroutine StartCoroutine( string methodName, object value )
		{
			MethodInfo method = FindMethod( GetType(), methodName, value == null ? 0 : 1 );
			if( method == null && value == null ) {
				method = FindMethod( GetType(), methodName, 1 );
			}
			if( method == null || !typeof( IEnumerator ).IsAssignableFrom( method.ReturnType ) ) {
				Debug.LogError( "StartCoroutine: " + GetType().Name + " has no coroutine method " + methodName );
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = CallMethod( method, args ) as IEnumerator;
			if( routine == null ) {
				return null;
			}
			return StartRoutine( routine, methodName );
		}

		internal Coroutine StartRoutine( IEnumerator routine, string methodName )
		{
			if( routine == null ) {
				throw new NullReferenceException( "StartCoroutine: no routine given" );
			}
			if( m_GameObject == null || !m_GameObject.activeInHierarchy ) {
				Debug.LogError( "StartCoroutine: '" + name + "' is not active; nothing is run" );
				return null;
			}
			Coroutine co = new Coroutine( this, routine, methodName );
			EngineLoop.AddCoroutine( co );
			co.Step();
			return co;
		}

		/// <summary>Stops the coroutines started by this method name.</summary>
		public void StopCoroutine( string methodName )
		{
			EngineLoop.StopCoroutines( this, co => co.m_MethodName == methodName );
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines( this, co => true );
		}

		/// <summary>Calls the method by name after <paramref name="time"/> seconds of game time.</summary>
		public void Invoke( string methodName, float time )
		{
			EngineLoop.AddInvoke( this, methodName, time );
		}
	}
}
