/*
 * Builds the sky around the map. Create clones a noon or sunset dome, scales it to the map size,
 * and creates one sun and CLOUD_NUM clouds as MapSkyDomeParts, each with its own orbit settings.
 * The dome's scale also sets the static AxisX and AxisZ. Every MapSkyDomeParts reads these each
 * frame to place itself, so the most recently built dome governs all parts. Release destroys the
 * dome and the sun.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSkyDome : MonoBehaviour {

	//SKY DOMEの軸
	[SerializeField]	private	GameObject					m_SkyDome;
	[SerializeField]	private GameObject					m_GmObjSun ;
	[SerializeField]	private List<MapSkyDomeParts>		m_Cloud ;
	/// <summary>
	/// Number of clouds that Create adds; each cloud gets its own random orbit.
	/// </summary>
	private readonly int CLOUD_NUM = 16 ;

	//-------------------------------
	//
	//-------------------------------
	public List<GameObject>	m_PrefabList = new List<GameObject>() ;	 
	public List<GameObject> m_PrefabPartsList = new List<GameObject>() ;

	/// <summary>
	/// Only SKYDOME_NOON and SKYDOME_SUNSET are used here, as indexes into m_PrefabList.
	/// </summary>
	public enum KIND
	{
		SKYDOME_NOON	= 0,
		SKYDOME_SUNSET,
		SUN,
		CLOUD,
	}

	/// <summary>
	/// Indexes into m_PrefabPartsList for the sun and cloud prefabs.
	/// </summary>
	public enum KIND_PARTS
	{
		SUN		= 0,
		CLOUD,
	}

	//SKY　DOMEの水平に広がる軸（横）
	public static float AxisX { get; set; }

	//SKY DOMEの水平に広がる軸（縦）
	public static float AxisZ { get; set; }

    public bool IsSunSet { get; set; }

	//　初期化
	void Awake(){
        IsSunSet = false;
	}

	void Update () {
	}

	void OnDestory(){
		Release();
	}

	//解放
	public void Release()
	{
		if( m_SkyDome != null ){
			GameObject.Destroy( m_SkyDome );
		}
		m_SkyDome = null ;
		if( m_GmObjSun != null )
		{
			GameObject.Destroy( m_GmObjSun );
		}
		m_GmObjSun = null ;
	}

	//Scaleを求める
	public static float GetMapSkyDomeScale( int cellCnt ){
		// Returns half the map size divided by GameDef.SKYDOME_RADIUS. SetParamSkyDome then
		// multiplies this by SKYDOME_SCALE_COE.
		float mapSkydomScale = GameDef.GetMapSize( cellCnt ) / 2.0f / GameDef.SKYDOME_RADIUS ;
		return mapSkydomScale ;
	}

	//生成
	public void Create(int cellCnt, bool isSunset = false ){
		IsSunSet = isSunset ;
		KIND	kind ;
		if( IsSunSet ){
			kind = KIND.SKYDOME_SUNSET ;
		}
		else{
			kind = KIND.SKYDOME_NOON ;
		}
		m_SkyDome = PrefabController.Clone( m_PrefabList[ (int)kind ] );

		//半径を求める
		SetParamSkyDome( ref m_SkyDome, cellCnt ) ;
		// The dome is left inactive after scaling, while the sun and clouds are still created.
		m_SkyDome.SetActive(false);
		
		//太陽生成
		CreateSun() ;

		//雲生成
		m_Cloud = new List<MapSkyDomeParts>();
		for (int i = 0; i < CLOUD_NUM; i++)
		{
			m_Cloud.Add(CreateCloud());
		}
	}

	//パラメータをセット
	private void SetParamSkyDome( ref GameObject gmObj, int cellCnt ) {

		//半径を求める
		DebugCommon.Log( "Dome Radius:" + GetMapSkyDomeScale( cellCnt ) ) ;

		// One uniform factor scales both the dome and the two orbit axes, so the parts' orbits
		// grow with the dome.
		float	 mapSkydomScale	= GetMapSkyDomeScale( cellCnt ) * GameDef.SKYDOME_SCALE_COE;
		Vector3  skyDomeScale ;
		skyDomeScale.x	= mapSkydomScale ;
		skyDomeScale.y	= mapSkydomScale ;
		skyDomeScale.z	= mapSkydomScale ;
		gmObj.transform.localScale = skyDomeScale ;

		//水平軸半径決定
		AxisX	= GameDef.SKYDOME_AXIS * mapSkydomScale ;		//半径に合わせて、軸を決定する
		AxisZ	= GameDef.SKYDOME_AXIS * mapSkydomScale ;		//半径に合わせて、軸を決定する

		gmObj.transform.parent = gameObject.transform ;
	}

	//太陽生成
	private MapSkyDomeParts CreateSun(){

		float	azmAngle ;
		float	altAngle ;
		float	distCoe ;
		float	speed ;
		
		//デフォルト値
		azmAngle = 0.0f ;
		// A speed of 0 keeps the sun in place. At sunset it sits lower, at 3 degrees instead of
		// 20.
		altAngle = 20.0f ;
		distCoe  = 1.38f ;
		speed    = 0.0f;
		if (IsSunSet)
		{
			azmAngle = 5.0f ;
			altAngle = 3.0f ;
		}

		m_GmObjSun = PrefabController.CloneAsChildren( m_PrefabPartsList[ (int)KIND_PARTS.SUN ], transform, PrefabController.CloneMode.FollowParent );
		MapSkyDomeParts mapSkyDomeParts = m_GmObjSun.GetComponent<MapSkyDomeParts >();
		if( mapSkyDomeParts==null )
		{
			DebugCommon.LogError( "Component Error(MapSkyDomeParts)" );
		}
		MapSkyDomeParts.KIND	partsKind ;
		if( IsSunSet ){
			partsKind = MapSkyDomeParts.KIND.SUNSET;
		}
		else{
			partsKind = MapSkyDomeParts.KIND.NOON;
		}
		mapSkyDomeParts.Create( partsKind, azmAngle, altAngle, distCoe, speed, new Vector3( 0.6f, 0.6f, 0.0f ) );
		return mapSkyDomeParts;
	}

	//雲（軌跡）生成
	private MapSkyDomeParts CreateCloud(){

		float	azmAngle ;
		float	altAngle ;
		float	distCoe ;
		float	speed ;
		
		//デフォルト値
		azmAngle = Random.Range( 0, 360f ) ;
		// Each cloud gets a random azimuth anywhere around the circle, a height of 18.5 to 24.5
		// degrees, and a speed of 0.002 to 0.06 degrees added per frame.
		altAngle = Random.Range( 18.5f, 24.5f );
		distCoe  = 1.33f;
		speed    = Random.Range( 0.002f, 0.06f ) ;

		if( GameStageData.Instance.MapBGKind == GameDef.MapBG.MBG_002_ROOM ){
			distCoe  = 1.35f;
			altAngle = Random.Range( 21.5f, 25.5f ) ;
		}

		GameObject go		= PrefabController.Clone( m_PrefabPartsList[ (int)KIND_PARTS.CLOUD ] );
		MapSkyDomeParts	mapSkyDomeParts = go.GetComponent<MapSkyDomeParts >();
		if( mapSkyDomeParts==null )
		{
			DebugCommon.LogError( "Component Error(MapSkyDomeParts)" );
		}
		// Unlike the sun, clouds are cloned without a parent and attached here.
		go.transform.parent = gameObject.transform ;
		MapSkyDomeParts.KIND	partsKind ;
		if( IsSunSet ){
			partsKind = MapSkyDomeParts.KIND.SUNSET;
		}
		else{
			partsKind = MapSkyDomeParts.KIND.NOON;
		}
		mapSkyDomeParts.Create( partsKind, azmAngle, altAngle, distCoe, speed, new Vector3( 0.5f, 0.5f, 0.1f ) );
		return mapSkyDomeParts;
	}
}
