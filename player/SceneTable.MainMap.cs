// The start's scene table: the stage's map prefabs (the fixed map and the gimmicks), blank.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain のマップ
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// MapFixedControl with its prefabs in KIND order: the sky dome with its sun and clouds, the grounds, the
		/// enclosure whose scenery holds a "SkyDoom", the border and the map object manager.
		/// </summary>
		private static GameObject MapFixed()
		{
			MapFixedControl control = Part<MapFixedControl>( "MapFixedControl" );
			MapSkyDome dome = Part<MapSkyDome>( "MapSkyDome" );
			dome.m_PrefabList = Parts( Prefab( "GameMain", "SkyDomeModel" ), 2 );
			MapSkyDomeParts parts = Part<MapSkyDomeParts>( "MapSkyDomeParts" );
			parts.m_PrefabList = Parts( Prefab( "GameMain", "SkyDomePartsModel" ), 2 );
			dome.m_PrefabPartsList = Parts( parts.gameObject, 2 );

			MapGround ground = Part<MapGround>( "MapGround" );
			ground.m_MaterialList = Nulls<Material>( typeof( GameDef.MapBG ) );
			MapGroundOutSide outSide = Part<MapGroundOutSide>( "MapGroundOutSide" );
			outSide.m_MaterialList = Nulls<Material>( typeof( GameDef.MapBG ) );
			MapGroundOutOne outOne = Part<MapGroundOutOne>( "MapGroundOutOne" );
			outOne.m_MaterialList = Nulls<Material>( typeof( GameDef.MapBG ) );
			outOne.m_Prefab = Prefab( "GameMain", "GroundOutOneModel" );

			MapEnclose enclose = Part<MapEnclose>( "MapEnclose" );
			GameObject scenery = Prefab( "GameMain", "EncloseModel" );
			Child( scenery, "SkyDoom" ).AddComponent<MeshRenderer>();
			enclose.m_PrefabList = Parts( scenery, (int)GameDef.MapBG.NUM );
			enclose.m_SkyTexList = Nulls<Texture>( typeof( GameDef.SkyDome ) );

			MapBorder border = Part<MapBorder>( "MapBorder" );
			GameObject wall = Prefab( "GameMain", "BorderModel" );
			border.m_PrefabList = Parts( wall, (int)GameDef.MapBG.NUM );
			border.m_PrefabObliqueList = Parts( wall, (int)GameDef.MapBG.NUM );

			MapObjectManager objects = Part<MapObjectManager>( "MapObjectManager" );
			objects.m_PrefabMapObject = Part<MapObject>( "MapObject" ).gameObject;
			objects.m_PrefabList = Parts( Prefab( "GameMain", "MapObjectModel" ), System.Enum.GetNames( typeof( GameDef.MapObjFixed ) ).Length );

			control.m_PrefabList.AddRange( new GameObject[] { dome.gameObject, ground.gameObject, enclose.gameObject, border.gameObject,
				objects.gameObject, outSide.gameObject, outOne.gameObject } );
			return control.gameObject;
		}

		/// <summary>
		/// MapGimmickManager with a prefab for each gimmick number that has a script, each with its model (an
		/// Animator, which the gimmicks set their states on, but the wall's).
		/// </summary>
		private static GameObject MapGimmicks()
		{
			MapGimmickManager manager = Part<MapGimmickManager>( "MapGimmickManager" );
			manager.m_PrefabList = new List<GameObject>( new GameObject[(int)GameDef.MapObjGimmick.G_NUM] );
			GameObject model = Prefab( "GameMain", "GimmickModel" );
			model.AddComponent<Animator>();
			Gimmick<MapGimmick01Jump>( manager, model );
			Gimmick<MapGimmick04Oneway>( manager, model );
			Gimmick<MapGimmick05Warp>( manager, model );
			Gimmick<MapGimmick06FloorUp>( manager, model );
			Gimmick<MapGimmick07Pitfall>( manager, model );
			Gimmick<MapGimmick09Cannon>( manager, model );
			Gimmick<MapGimmick10Ibara>( manager, model );
			// The wall waits for its named states only with an Animator, and sets none without one.
			Gimmick<MapGimmick11Wall>( manager, Prefab( "GameMain", "WallModel" ) );
			Gimmick<MapGimmick12Spa>( manager, model );
			Gimmick<MapGimmick13IceBahn>( manager, model );
			Gimmick<MapGimmick14Nukarumi>( manager, model );
			Gimmick<MapGimmick15Smog>( manager, model );
			Gimmick<MapGimmick16Gate>( manager, model );
			Gimmick<MapGimmick17ExitGate>( manager, model );
			Gimmick<MapGimmick20DogHouse>( manager, model );
			Gimmick<MapGimmick22CannonTarget>( manager, model );
			Gimmick<MapGimmick23Switch>( manager, model );
			Gimmick<MapGimmick24UpFloor>( manager, model );
			Gimmick<MapGimmick25CuttingGate>( manager, model );
			return manager.gameObject;
		}

		/// <summary>
		/// A gimmick's prefab with its script and model, at its number (the one in the script's name).
		/// </summary>
		private static void Gimmick<T>( MapGimmickManager manager, GameObject model ) where T : MapGimmickBase
		{
			T gimmick = Part<T>( typeof( T ).Name );
			gimmick.m_Prefab = model;
			manager.m_PrefabList[int.Parse( typeof( T ).Name.Substring( "MapGimmick".Length, 2 ) )] = gimmick.gameObject;
		}
	}
}
