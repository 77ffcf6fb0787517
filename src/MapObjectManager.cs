/*
 * Places every fixed map object except the outer walls and corners, which MapBorder handles.
 * Prepare walks the map data in one pass. Each object is built by cloning a MapObject holder as a
 * child and letting that holder instantiate the prefab chosen by the entry's enum.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapObjectManager : MonoBehaviour {

	//---------------------------------
	//SerializeField
	//---------------------------------
	public GameObject					m_PrefabMapObject;			//prefabMapObjectは配置物をまとめたprefab
	/// <summary>
	/// Indexed by m_Enum. Entries 0 and 1 are never read, because Prepare skips those values.
	/// </summary>
	public List<GameObject>				m_PrefabList = new List<GameObject>() ;	//配置物（GameDef.MapObjFixed列挙との並び）
	public List<GameObject>				m_GameObjectList = new List<GameObject>() ;
	public List<MapObject>				m_MapObjectList = new List<MapObject>() ;

	void Awake(){
		m_GameObjectList = new List<GameObject>();
		m_MapObjectList = new List<MapObject>() ;
	}

	void Start () {
	}

	void OnDestory(){
		DebugCommon.Log( "OnDestroy MapObjectManager" );
		Release() ;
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
		if( m_MapObjectList != null ){
			m_MapObjectList.Clear() ;
		}
	}

	public void Init()
	{
	}

	public bool Prepare()
	{
        List<GameMapData.MapDataPrimitive>	mapDataPrimitiveList = GameMapData.Instance.MapDataList ;
		foreach( GameMapData.MapDataPrimitive mapDataPrimitive in  mapDataPrimitiveList ){
			if( mapDataPrimitive.m_Category == GameDef.MapObjCategory.Fixed ){
				switch( mapDataPrimitive.m_Enum ){
				case 0:		//外壁の壁はスキップ
				case 1:		//外壁の角はスキップ
					break ;
				default:
					//マップオブジェクト生成
					Create( mapDataPrimitive ) ;
					break;
				}
			}
		}
		// Prepare completes in one call, so the last step of MapFixedControl finishes on its first
		// call.
		return true ;
	}

	//マップオブジェクト生成
	public MapObject Create( GameMapData.MapDataPrimitive _mapDataPrimitive ){
		int enumID = _mapDataPrimitive.m_Enum ;
		// An enum past the end of the list returns null and adds nothing to either list.
		if( enumID >= m_PrefabList.Count ){
			//データが壊れていた場合は生成せずに抜ける
			return null ;
		}
		GameObject go		= PrefabController.CloneAsChildren( m_PrefabMapObject, transform, PrefabController.CloneMode.FollowParent );
		MapObject mapObject = go.GetComponent<MapObject>();
		// The holder is registered before MapObject.Create runs, so Release destroys it even when
		// no prefab gets instantiated.
		m_GameObjectList.Add( go );
		m_MapObjectList.Add( mapObject ) ;
		mapObject.Create( m_PrefabList[enumID], _mapDataPrimitive, transform );
		return mapObject ;
	}
}
