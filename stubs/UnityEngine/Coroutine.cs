// Stand-in for the Unity engine: coroutines and what they can wait on (a frame, seconds, another coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Something a coroutine yields to wait on.
	/// </summary>
	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits the given seconds of scaled game time.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds( float seconds )
		{
			m_Seconds = seconds;
		}
	}

	/// <summary>
	/// A background operation (level load, unloading): done when isDone is true.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		internal void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
		}
	}

	/// <summary>
	/// A running coroutine: a stack of enumerators (a yielded IEnumerator runs as a sub-coroutine).
	/// Another coroutine can yield it to wait until it has finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal bool m_Done;
		internal int m_LastStepFrame = -1;
		private Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private object m_Wait;
		private float m_ResumeTime;

		internal Coroutine( MonoBehaviour owner, IEnumerator routine, string methodName )
		{
			m_Owner = owner;
			m_MethodName = methodName;
			m_Stack.Push( routine );
		}

		/// <summary>True when what the coroutine yielded lets it go on.</summary>
		internal bool IsReady()
		{
			if( m_Wait == null ) {
				return true;
			}
			if( m_Wait is WaitForSeconds ) {
				return Time.time >= m_ResumeTime;
			}
			Coroutine co = m_Wait as Coroutine;
			if( co != null ) {
				return co.m_Done;
			}
			WWW www = m_Wait as WWW;
			if( www != null ) {
				return www.isDone;
			}
			AsyncOperation op = m_Wait as AsyncOperation;
			if( op != null ) {
				return op.isDone;
			}
			return true;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Stack.Clear();
			m_Wait = null;
		}

		/// <summary>Runs the coroutine up to its next yield; an exception ends it and is logged.</summary>
		internal void Step()
		{
			m_LastStepFrame = EngineLoop.FrameCount;
			m_Wait = null;
			while( !m_Done ) {
				if( m_Stack.Count == 0 ) {
					Stop();
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch( Exception e ) {
					Debug.LogException( e, m_Owner );
					Stop();
					return;
				}
				if( m_Done ) {
					return;
				}
				if( !moved ) {
					m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				IEnumerator sub = current as IEnumerator;
				if( sub != null ) {
					m_Stack.Push( sub );
					continue;
				}
				m_Wait = current;
				WaitForSeconds wait = current as WaitForSeconds;
				if( wait != null ) {
					m_ResumeTime = Time.time + wait.m_Seconds;
				}
				return;
			}
		}
	}
}
