/*
 * Builds a stage's fixed scenery over several calls to Prepare, driven by the STEP value in
 * m_PrepStep. The first call clones the sky dome, ground, enclosure and border roots from
 * m_PrefabList, indexed by KIND, and sets each up from GameStageData. The next call lets the
 * border place its walls and then clones the map object manager. The last call has that manager
 * place the objects and returns true. Callers poll Prepare until it returns true, and Init rewinds
 * it to the first step. OnDestroy destroys every root stored in m_arGmObj.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Map固定表示制御
/// </summary>
public class MapFixedControl : MonoBehaviour {

	/// <summary>
	/// Holds one cloned root per KIND and is sized to KIND.NUM in Awake. A slot stays null until
	/// its step clones it.
	/// </summary>
	public GameObject[]		m_arGmObj ;

	//---------------------------------
	//SerializeField
	//---------------------------------
	public MapSkyDome		m_MapSkyDome ;
	public MapGround		m_MapGround ;
	public MapEnclose		m_MapEnclose ;
	public MapBorder		m_MapBorder ;
	public MapObjectManager	m_MapObjectManager;
	public MapGroundOutSide m_MapGroundOutSide ;
	public MapGroundOutOne  m_MapGroundOutOne ;

	//---------------------------------
	//外部設定
	//---------------------------------
	public List<GameObject>	m_PrefabList = new List<GameObject>() ;	 

	//---------------------------------
	//内部パラメータ
	//---------------------------------
	private STEP		m_PrepStep ;

	//オブジェのタイプ
	public enum KIND {
		SKYDOME	= 0,
		GROUND,
		ENCLOSE,
		BOUND,
		MAPOBJECT,
		GROUND_OUTSIDE,
		GROUND_OUTONE,
		NUM
	}

	//--------------------------------------------------
	//
	//--------------------------------------------------
	
	//　初期化
	void Awake(){
		m_arGmObj = new GameObject[(int)KIND.NUM]; 
		m_PrepStep	= STEP.LOAD_00 ;
	}

	void OnDestroy(){
		for( int i = 0; i < m_arGmObj.Length; i++ ){
			if( m_arGmObj[i] != null ){
				Destroy( m_arGmObj[i] );
				m_arGmObj[i] = null ;
			}
		}
	}

	public void Init(){
		m_PrepStep	= STEP.LOAD_00 ;
	}

	//マップ素材の準備
	public bool Prepare(){
		KIND		kind = KIND.SKYDOME ;
		bool		isSetChild = false ;
		switch (m_PrepStep){
		case STEP.LOAD_00:
			kind = KIND.SKYDOME ;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild	= true ;
			m_MapSkyDome = m_arGmObj[ (int)kind ].GetComponent<MapSkyDome>();
			//夜のマップでは空のドーム作らない
			switch( GameStageData.Instance.MapBGKind ){
			case GameDef.MapBG.MBG_002_ROOM:
			case GameDef.MapBG.MBG_006_HALLOWEEN:
				//夜のマップでは空のドーム作らない
				break;
			default:
				m_MapSkyDome.Create( GameStageData.Instance.MapCellMax, GameStageData.Instance.IsSunset );
				break;
			}

			//地面
			kind = KIND.GROUND ;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild	= true ;
			m_MapGround	= m_arGmObj[ (int)kind ].GetComponent<MapGround>();
			m_MapGround.SetMapGround( GameStageData.Instance.MapBGKind );
			
			//外側地面
			kind = KIND.GROUND_OUTSIDE;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild = true;
			m_MapGroundOutSide = m_arGmObj[ (int)kind ].GetComponent<MapGroundOutSide>();
			m_MapGroundOutSide.SetMapGroundOutSide( GameStageData.Instance.MapBGKind );

			//壁の外側地面
			kind = KIND.GROUND_OUTONE;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild = true;
			m_MapGroundOutOne = m_arGmObj[ (int)kind ].GetComponent<MapGroundOutOne>();
			m_MapGroundOutOne.SetMapGroundOutOne( GameStageData.Instance.MapBGKind );

			//地面周囲の囲い
			kind = KIND.ENCLOSE ;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild	= true ;
			m_MapEnclose = m_arGmObj[ (int)kind ].GetComponent<MapEnclose>();
			m_MapEnclose.Create( GameStageData.Instance.MapBGKind, GameStageData.Instance.MapCellMax );

			//壁
			kind = KIND.BOUND ;
			m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
			isSetChild	= true ;
			m_MapBorder = m_arGmObj[ (int)kind ].GetComponent<MapBorder>();
			// The border is only cloned in this step; its wall placement waits for the next call.
			m_PrepStep	= STEP.LOAD_00_WAIT ;
			break;
		case STEP.LOAD_00_WAIT:
			if( m_MapBorder.Prepare( GameStageData.Instance.MapBGKind ) ){
				kind = KIND.MAPOBJECT ;
				m_arGmObj[ (int)kind ] = PrefabController.Clone( m_PrefabList[ (int)kind ] );
				isSetChild	= true ;
				m_MapObjectManager = m_arGmObj[ (int)kind ].GetComponent<MapObjectManager>();
				m_PrepStep	= STEP.LOAD_01_WAIT ;
			}
			break ;
		case STEP.LOAD_01_WAIT:
			if( m_MapObjectManager.Prepare() ){
				// The increment moves past LOAD_01_WAIT to a value with no case. Every later call
				// then reaches default and returns true until Init is called.
				m_PrepStep++ ;
				return true ;
			}
			break ;
		default:
			return true;
		}
		// kind holds the root cloned last in this call: BOUND after LOAD_00, or MAPOBJECT once the
		// border is done. Only that root is parented here.
		if( isSetChild ){
			m_arGmObj[ (int)kind ].transform.parent = gameObject.transform;
		}
		return false;
	}

	//生成ステップ
	public enum STEP {
		LOAD_00	= 0,
		LOAD_00_WAIT,
		LOAD_01_WAIT,
	}
}
