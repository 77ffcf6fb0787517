// Stand-in for the Unity engine: Debug, printing to standard output with a level prefix for warnings and errors.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Log output: plain lines for Log, "Warning: " and "Error: " prefixes for the others.
	/// </summary>
	public static class Debug
	{
		private static readonly object s_Lock = new object();

		private static void Write( string prefix, object message )
		{
			lock( s_Lock ) {
				Console.WriteLine( prefix + ( message == null ? "Null" : message.ToString() ) );
			}
		}

		public static void Log( object message )
		{
			Write( "", message );
		}

		public static void LogWarning( object message )
		{
			Write( "Warning: ", message );
		}

		public static void LogError( object message )
		{
			Write( "Error: ", message );
		}

		public static void LogException( Exception exception )
		{
			Write( "Error: ", exception );
		}

		public static void LogException( Exception exception, Object context )
		{
			string where = ReferenceEquals( context, null ) ? "" : "(" + context.GetType().Name + ") ";
			Write( "Error: " + where, exception );
		}
	}
}
