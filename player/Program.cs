// The start: does the host's part. `player [scene] [frames]` places the scene (Boot when none is named) and runs the
// engine stand-in's frame loop until the number of frames (600 when none is given) or Application.Quit, handing it
// the user's input lines from standard input (UserInput). Typed at a terminal, the frames are paced to the clock.
using System;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main( string[] args )
		{
			string scene = "Boot";
			int frames = 600;
			foreach( string arg in args ) {
				int n;
				if( int.TryParse( arg, out n ) ) {
					frames = n;
				} else {
					scene = arg;
				}
			}
			UserInput input = new UserInput();
			bool paced = !Console.IsInputRedirected;
			if( paced ) {
				Thread reader = new Thread( () => Read( input ) );
				reader.IsBackground = true;
				reader.Start();
			} else {
				Read( input );
			}
			int ran = Run( scene, frames, input, paced );
			Debug.Log( "player: " + ran + " frames, scene " + Application.loadedLevelName + ( EngineLoop.IsQuit ? ", quit" : "" ) );
			return 0;
		}

		/// <summary>
		/// Places the scene and runs frames with the user's input until the frame count or Application.Quit, then
		/// closes the app as a user does; returns the frames run. Paced, each frame takes its time on the clock.
		/// </summary>
		public static int Run( string _scene, int _frames, UserInput _input, bool _paced )
		{
			SceneTable.Start( _scene );
			int ran = 0;
			while( ran < _frames && !EngineLoop.IsQuit ) {
				_input.BeforeFrame();
				EngineLoop.Frame();
				ran++;
				if( _paced ) {
					// The frame time of the engine stand-in's Time.
					Thread.Sleep( 1000 / ( Application.targetFrameRate > 0 ? Application.targetFrameRate : 30 ) );
				}
			}
			if( !EngineLoop.IsQuit ) {
				// The run ends as a user closes the app.
				Application.Quit();
				EngineLoop.Frame();
			}
			return ran;
		}

		/// <summary>
		/// Hands each line of the standard input to the input, until it ends.
		/// </summary>
		private static void Read( UserInput _input )
		{
			string line;
			while( ( line = Console.In.ReadLine() ) != null ) {
				_input.Add( line );
			}
		}
	}
}
