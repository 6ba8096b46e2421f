// Stand-in for the game engine's player loop: the lifecycle methods found by name, frames and
// coroutines, Time and Debug. Engine itself is stand-in only: a host builds a scene and calls
// RunFrame, as the engine's loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs lifecycle methods and coroutines on each RunFrame; unlike Unity, coroutines belong to
	/// no behaviour, so deactivating a game object does not stop them.
	/// </summary>
	public static class Engine
	{
		private static readonly List< MonoBehaviour > s_behaviours = new List< MonoBehaviour >();
		private static readonly List< Coroutine > s_coroutines = new List< Coroutine >();

		/// <summary>
		/// Stand-in only: destroys every behaviour (OnDestroy on those that woke) and forgets every
		/// coroutine, as loading a new scene would.
		/// </summary>
		public static void Reset()
		{
			foreach( MonoBehaviour behaviour in s_behaviours.ToArray() )
			{
				if( behaviour.m_awoken )
				{
					Call( behaviour, "OnDestroy" );
				}
			}
			s_behaviours.Clear();
			s_coroutines.Clear();
		}

		/// <summary>
		/// Stand-in only: runs Start on behaviours not yet started, Update on every live one, then
		/// every coroutine once. An exception thrown by game code stops the frame and reaches the
		/// host.
		/// </summary>
		public static void RunFrame()
		{
			foreach( MonoBehaviour behaviour in s_behaviours.ToArray() )
			{
				if( behaviour.gameObject.activeSelf && !behaviour.m_started )
				{
					behaviour.m_started = true;
					if( Call( behaviour, "Start" ) is IEnumerator routine )
					{
						StartCoroutine( routine );
					}
				}
			}
			foreach( MonoBehaviour behaviour in s_behaviours.ToArray() )
			{
				if( behaviour.gameObject.activeSelf && behaviour.m_started )
				{
					Call( behaviour, "Update" );
				}
			}
			foreach( Coroutine coroutine in s_coroutines.ToArray() )
			{
				if( coroutine.IsWaiting() )
				{
					continue;
				}
				// A throwing coroutine is dropped and its exception rethrown, ending the frame,
				// whereas Unity logs it and goes on with the rest.
				try
				{
					Step( coroutine );
				}
				catch
				{
					s_coroutines.Remove( coroutine );
					throw;
				}
			}
		}

		internal static void Register( MonoBehaviour a_behaviour )
		{
			s_behaviours.Add( a_behaviour );
			if( a_behaviour.gameObject.activeSelf )
			{
				SetEnabled( a_behaviour, true );
			}
		}

		internal static void SetEnabled( MonoBehaviour a_behaviour, bool a_enabled )
		{
			if( a_enabled && !a_behaviour.m_awoken )
			{
				a_behaviour.m_awoken = true;
				Call( a_behaviour, "Awake" );
			}
			Call( a_behaviour, a_enabled ? "OnEnable" : "OnDisable" );
		}

		internal static Coroutine StartCoroutine( IEnumerator a_routine )
		{
			Coroutine coroutine = new Coroutine( a_routine );
			s_coroutines.Add( coroutine );
			Step( coroutine );
			return coroutine;
		}

		private static void Step( Coroutine a_coroutine )
		{
			if( a_coroutine.m_routine.MoveNext() )
			{
				a_coroutine.Wait( a_coroutine.m_routine.Current );
			}
			else
			{
				s_coroutines.Remove( a_coroutine );
			}
		}

		private static object Call( MonoBehaviour a_behaviour, string a_method )
		{
			for( Type type = a_behaviour.GetType(); type != typeof( MonoBehaviour ); type = type.BaseType )
			{
				MethodInfo method = type.GetMethod( a_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
				if( method != null )
				{
					try
					{
						return method.Invoke( a_behaviour, null );
					}
					catch( TargetInvocationException exception )
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( exception.InnerException ).Throw();
					}
				}
			}
			return null;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator m_routine;
		private float m_resumeTime;
		private object m_waitFor;

		internal Coroutine( IEnumerator a_routine )
		{
			m_routine = a_routine;
		}

		internal void Wait( object a_yielded )
		{
			m_waitFor = a_yielded;
			if( a_yielded is WaitForSeconds wait )
			{
				m_resumeTime = Time.realtimeSinceStartup + wait.m_seconds;
			}
		}

		internal bool IsWaiting()
		{
			switch( m_waitFor )
			{
				case WaitForSeconds _:
					// Waits on real time, unlike Unity's WaitForSeconds, which uses scaled game
					// time.
					return Time.realtimeSinceStartup < m_resumeTime;
				case AsyncOperation operation:
					return !operation.isDone;
				// A yielded Coroutine is not waited on here, unlike Unity, which resumes only once
				// that coroutine ends.
				default:
					return false;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds( float a_seconds )
		{
			m_seconds = a_seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get { return true; } }
	}

	public static class Time
	{
		private static readonly Stopwatch s_clock = Stopwatch.StartNew();

		public static float realtimeSinceStartup { get { return ( float )s_clock.Elapsed.TotalSeconds; } }
	}

	public static class Debug
	{
		public static void Log( object a_message )
		{
			Console.WriteLine( a_message );
		}

		public static void LogWarning( object a_message )
		{
			Console.WriteLine( "Warning: " + a_message );
		}

		public static void LogError( object a_message )
		{
			Console.WriteLine( "Error: " + a_message );
		}
	}
}
