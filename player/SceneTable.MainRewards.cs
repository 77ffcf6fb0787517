// The start's scene table: the stage's area reward window and the jewel sale window (the home's too), blank.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: エリア報酬とセールのウインドウ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The area reward window that the fade-in opens: its label, the grid of the three reward icons with their
		/// shadows, and the icons' atlases (the common icons', the items').
		/// </summary>
		private static void AreaReward( GameObject go )
		{
			WinAreaReward win = go.AddComponent<WinAreaReward>();
			Child( go, "LblInfo" ).AddComponent<UILabel>();
			win.Grid = Child( go, "Grid" ).AddComponent<UIGrid>();
			for( int i = 0; i < 3; i++ ) {
				GameObject icon = Child( win.Grid.gameObject, "SprIcon" + i );
				icon.AddComponent<UISprite>();
				Child( icon, "SprShadow" ).AddComponent<UISprite>();
			}
			win.m_AtlasList = new List<UIAtlas> { Part<UIAtlas>( "IconAtlas0" ), Part<UIAtlas>( "IconAtlas1" ) };
		}

		/// <summary>
		/// The jewel sale's window (the script is added where it opens): its close button.
		/// </summary>
		private static GameObject SaleWindow( GameObject go )
		{
			Button( Child( go, "close" ) );
			return go;
		}
	}
}
