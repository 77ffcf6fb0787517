// The start's scene table: the stage scene (GameMain) and what it holds.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The stage: the effects, the menu data, the recorder, the web view the jewel shop's legal pages show in, the
		/// camera and GameMain with its data, whose
		/// m_PrefabList holds the managers GameSubLoad makes ([5] is not read: the scene's EffectManager is taken).
		/// </summary>
		private static void PlaceMain()
		{
			PlaceEffects();
			Root<MenuDataManager>( "MenuDataManager" );
			Root<LobiRecWrapper>( "LobiRecWrap" );
			Root<WebViewScene>( "WebViewScene" );
			Root<Camera>( "Main Camera" ).gameObject.tag = "MainCamera";
			GameObject main = new GameObject( "GameMain" );
			GameMainData data = main.AddComponent<GameMainData>();
			main.AddComponent<GameMain>();
			data.m_PrefabList.AddRange( new GameObject[] {
				MapFixed(), MapGimmicks(), Charas(), MapItems(), Taps(), null, Telops(), GameUI(), Part<GameActionManager>( "GameActionManager" ).gameObject } );
		}

		/// <summary>
		/// A blank prefab of the stage's with its script.
		/// </summary>
		private static T Part<T>( string name ) where T : Component
		{
			return Prefab( "GameMain", name ).AddComponent<T>();
		}

		/// <summary>
		/// A list of the same blank prefab, one an entry of a list the scripts index by an enum: its art differs, not
		/// its parts.
		/// </summary>
		private static List<GameObject> Parts( GameObject prefab, int count )
		{
			List<GameObject> list = new List<GameObject>();
			for( int i = 0; i < count; i++ ) {
				list.Add( prefab );
			}
			return list;
		}

		/// <summary>
		/// A list of as many nulls as the enum has names (materials and textures, which are art).
		/// </summary>
		private static List<T> Nulls<T>( System.Type kinds ) where T : class
		{
			return new List<T>( new T[System.Enum.GetNames( kinds ).Length] );
		}
	}
}
