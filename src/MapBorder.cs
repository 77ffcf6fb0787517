/*
 * Places the outer wall and corner pieces of the map. Prepare picks one wall prefab and one corner
 * prefab by background kind, clones a child for each matching fixed map entry, and keeps each
 * clone so Release can destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBorder : MonoBehaviour {

	//外周壁は画像順になっている
	public List<GameObject>					m_PrefabList = new List<GameObject>() ;
	public List<GameObject>					m_PrefabObliqueList = new List<GameObject>() ;
	public List<GameObject>					m_GameObjectList = new List<GameObject>() ;

	//　初期化
	void Awake(){
		m_GameObjectList = new List<GameObject>();
	}

	void OnDestory(){
		Release();
	}

	public void Release(){
		if( m_GameObjectList != null ){
			foreach( GameObject go in m_GameObjectList ){
				if( go != null ){
					Destroy( go ) ;
				}
			}
			m_GameObjectList.Clear();
		}
	}

	public bool Prepare( GameDef.MapBG mapBGKind ){
		GameObject prefab = m_PrefabList[ (int)mapBGKind ];
		GameObject prefabOblique = m_PrefabObliqueList[ (int)mapBGKind ];
        List<GameMapData.MapDataPrimitive>	mapDataPrimitiveList = GameMapData.Instance.MapDataList ;
		foreach( GameMapData.MapDataPrimitive mapDataPrimitive in mapDataPrimitiveList ){
			if( mapDataPrimitive.m_Category == GameDef.MapObjCategory.Fixed ){
				GameObject go = null ;
				switch( mapDataPrimitive.m_Enum ){
				case 0:		//外壁の壁
					go = PrefabController.CloneAsChildren( prefab, transform,  PrefabController.CloneMode.FollowParent ) ;
					break;
				case 1:		//外壁の角
					go = PrefabController.CloneAsChildren( prefabOblique, transform,  PrefabController.CloneMode.FollowParent ) ;
					break;
				}
				if( go != null ){
					// Cell coordinates become world X and Z. Cell (3,5) lands at (3*CELL_SIZE,
					// 0.01, 5*CELL_SIZE), slightly above the ground at y 0.
					float x = mapDataPrimitive.m_CellX * GameDef.CELL_SIZE;
					float y = mapDataPrimitive.m_CellY * GameDef.CELL_SIZE;
					go.transform.position = new Vector3( x, 0.01f, y ) ;
					// Each direction step turns the piece 90 degrees around Y, so a direction
					// value of 2 gives 180 degrees.
					float angler = (int)mapDataPrimitive.m_Dir * 90.0f ;
					go.transform.rotation = Quaternion.Euler( 0, angler, 0.0f );
					m_GameObjectList.Add( go ) ;
				}
			}
		}
		// Prepare finishes in one pass, so the LOAD_00_WAIT step of MapFixedControl moves on after
		// its first call.
		return true;
	}
}
