// The start's scene table: the debug scenes (DebugMenu, DebugParameter, debugsave, debugavatar, DebugMenuGame,
// DebugGPGS, FacebookTest). The scenes the menus name whose scripts are not in src/ have no entry.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: デバッグシーン
	/// </summary>
	public static partial class SceneTable
	{
		private static void PlaceDebug( string scene )
		{
			switch( scene ) {
			case "DebugMenu":
				DebugScreen<DebugMenu>( scene );
				break;
			case "DebugParameter":
				DebugScreen<DebugParameter>( scene );
				break;
			case "debugsave":
				DebugScreen<DebugSave>( scene );
				break;
			case "debugavatar":
				DebugScreen<DebugAvatar>( scene ).m_PrefabCharaBody = CharaBodyPlayer( scene );
				break;
			case "DebugMenuGame":
				DebugScreen<DebugMenuGame>( scene );
				break;
			case "DebugGPGS":
				Root<DebugGPGS>( "DebugGPGS" );
				break;
			case "FacebookTest":
				Root<LobiRecWrapper>( "LobiRecWrap" );
				Root<FacebookTest>( "FacebookTest" );
				break;
			}
		}

		/// <summary>
		/// A debug menu with the button style prefab its inspector names (DebugBtnStyle and its GUIStyle).
		/// </summary>
		private static T DebugScreen<T>( string scene ) where T : DebugMenuBase
		{
			T screen = Root<T>( typeof( T ).Name );
			screen._debugbtnstyle = Prefab( scene, "DebugBtnStyle" );
			screen._debugbtnstyle.AddComponent<DebugBtnStyle>().g_btnstyle = new GUIStyle();
			return screen;
		}

		/// <summary>
		/// The player's body prefab: CharaBodyPlayer with its bone model (the nodes CharaBodyBase looks up, the
		/// Animation it plays), its face and the avatar model that carries each part.
		/// </summary>
		private static GameObject CharaBodyPlayer( string scene )
		{
			GameObject body = Prefab( scene, "CharaBodyPlayer" );
			CharaBodyPlayer player = body.AddComponent<CharaBodyPlayer>();
			player.m_PrefabModel = Prefab( scene, "A_00_Bone" );
			player.m_PrefabModel.AddComponent<Animation>();
			foreach( string node in new string[] { "Hips/Spine/Head/C103_Face", "Hips/Spine/LeftShoulder/LeftArm/LeftForeArm/LeftHand", "Hips/Spine/RightShoulder/RightArm/RightForeArm/RightHand" } ) {
				Path( player.m_PrefabModel, node );
			}
			player.m_PrefabModelFace = Prefab( scene, "ModelFace" );
			player.m_PrefabAvatarModel = Prefab( scene, "AvatarModel" );
			player.m_PrefabAvatarModel.AddComponent<AvatarModel>();
			return body;
		}
	}
}
