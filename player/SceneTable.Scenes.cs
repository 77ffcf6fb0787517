// The start's scene table: the other scenes (Prologue, Maintenance, VersionUp, ItemPowerUp, the debug scenes).
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: その他のシーン
	/// </summary>
	public static partial class SceneTable
	{
		private static void PlaceOther( string scene )
		{
			switch( scene ) {
			case "Prologue":
				Root<Prologue>( "Prologue" );
				break;
			case "ItemPowerUp":
				Root<ItemPowerUp>( "ItemPowerUp" );
				break;
			case "Maintenance":
				Root<WebViewScene>( "WebViewScene" );
				Root<Maintenance>( "Maintenance" );
				break;
			case "VersionUp":
				Root<VersionUp>( "VersionUp" );
				break;
			case "DebugMenu":
				Root<DebugMenu>( "DebugMenu" );
				break;
			case "DebugParameter":
				Root<DebugParameter>( "DebugParameter" );
				break;
			case "debugsave":
				Root<DebugSave>( "DebugSave" );
				break;
			case "debugavatar":
				Root<DebugAvatar>( "DebugAvatar" );
				break;
			case "DebugMenuGame":
				Root<DebugMenuGame>( "DebugMenuGame" );
				break;
			case "DebugGPGS":
				Root<DebugGPGS>( "DebugGPGS" );
				break;
			case "FacebookTest":
				Root<FacebookTest>( "FacebookTest" );
				break;
			}
		}
	}
}
