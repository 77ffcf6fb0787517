// The start's scene table: the stage scene (GameMain) and what it holds.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The stage: the effects, the menu data, the recorder, the camera and GameMain with its data.
		/// </summary>
		private static void PlaceMain()
		{
			Root<EffectManager>( "EffectManager" );
			Root<MenuDataManager>( "MenuDataManager" );
			Root<LobiRecWrapper>( "LobiRecWrap" );
			Root<Camera>( "Main Camera" );
			GameObject main = new GameObject( "GameMain" );
			main.AddComponent<GameMainData>();
			main.AddComponent<GameMain>();
		}
	}
}
