// The start: does the host's part. `player [scene] [frames]` places the scene (Boot when none is named) and runs the
// engine stand-in's frame loop until the number of frames (600 when none is given) or Application.Quit.
using System;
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
			SceneTable.Start( scene );
			int ran = EngineLoop.Run( frames );
			if( !EngineLoop.IsQuit ) {
				// The run ends as a user closes the app.
				Application.Quit();
				EngineLoop.Frame();
			}
			Debug.Log( "player: " + ran + " frames, scene " + Application.loadedLevelName + ( EngineLoop.IsQuit ? ", quit" : "" ) );
			return 0;
		}
	}
}
