/*
 * Places one fixed map decoration. Create turns a map entry's cell and direction into a world
 * position and a yaw, and shifts some object types by half a cell. It then instantiates the given
 * prefab there as a separate object, which this component owns and destroys on release.
 */
using UnityEngine;

/// <summary>
/// MapObject
/// </summary>
public class MapObject : MonoBehaviour {

	protected GameObject			m_GmObj ;
	
	//PrefabTypeによる配置
	[SerializeField]	private int		m_AtrID;
	[SerializeField]	public	GameDef.MapObjFixed	m_ObjType;
	[SerializeField]	protected GameDef.MapObjDir	m_Dir4 ;
	[SerializeField]	private Vector3 m_Pos ;
	[SerializeField]	protected float			m_Scale ;
	[SerializeField]	protected Vector3		m_BaseLocalScale ;

	//パラメータ
	private readonly float	m_RotDir4	= 90.0f ;
	/// <summary>
	/// Height given to every placed object, slightly above the ground planes.
	/// </summary>
	private readonly float	m_BaseY		= 0.02f ;

	//無効
	public static readonly int INVALID_HANDLE = -1;	

	//　初期化
	void Awake(){
		m_Dir4	= GameDef.MapObjDir.Up;
		m_Scale	= 1.0f ;
	}

	void OnDestroy(){
		Release();
	}

	public void Release(){
		if( m_GmObj != null ){
			Destroy( m_GmObj );
		}
		m_GmObj = null ;
	}


	/// <summary>
	/// 生成
	/// </summary>
	public void Create( GameObject prefab, GameMapData.MapDataPrimitive mapDataPrimitive, Transform parent, float scale = 1.0f ){
		// Without a prefab nothing is created, and m_GmObj stays null.
		if( prefab == null ){
			DebugCommon.LogError( "Not Prefab Setting" ) ;
			return ;
		}
        int enumID			= mapDataPrimitive.m_Enum;
  		m_ObjType			= (GameDef.MapObjFixed)enumID ;
		// The position comes from the cell's attribute ID, so placement follows GameMapAtr's
		// layout.
		m_AtrID				= GameMapAtr.CellXYToAtrID( mapDataPrimitive.m_CellX,  mapDataPrimitive.m_CellY ) ;
		m_Pos				= GameMapAtr.AtrIDToPos( m_AtrID ) ;
		m_Pos.y				= m_BaseY;				//地面が　少し浮いている。
		m_Dir4				= mapDataPrimitive.m_Dir;
		//ちょっと動かす
		SetOffsetPos();
		// Yaw is 90 degrees per direction step, so a direction value of 3 gives 270.
		Quaternion angle	= Quaternion.Euler( 0.0f, m_RotDir4 * (int)m_Dir4, 0.0f ) ;
		m_GmObj	= (GameObject)Instantiate( prefab, m_Pos, angle );
		if( m_GmObj == null ){
			return ;
		}
		m_GmObj.transform.parent	= parent;
		//サイズを戻す
		Vector3 localScale			= m_GmObj.transform.localScale ;
		// The prefab's own scale is multiplied, not replaced: a scale of 2 on a prefab at (1,1,1)
		// gives (2,2,2).
		if (scale != 1.0f)
		{
			localScale *= scale;
		}
		m_GmObj.transform.localScale = localScale ;
	}

	/// <summary>
	/// 調整
	/// </summary>
	private void SetOffsetPos()
	{
		switch( m_ObjType )
		{
		case GameDef.MapObjFixed.F_018:	//左右の鉄塔
		case GameDef.MapObjFixed.F_021:	//左右の瓦壁
		case GameDef.MapObjFixed.F_028:	//左右の本棚
		case GameDef.MapObjFixed.F_031:	//左右の営業時間おしらせp
		case GameDef.MapObjFixed.F_035:	//左右のベッド下
		case GameDef.MapObjFixed.F_038:	//左右のベッド下用障害
		case GameDef.MapObjFixed.F_041:	//左右の棚
		case GameDef.MapObjFixed.F_044:	//左右のラック
		case GameDef.MapObjFixed.F_004:	//遺跡
		case GameDef.MapObjFixed.F_006:	//遺跡
		case GameDef.MapObjFixed.F_000:	//家
		case GameDef.MapObjFixed.F_024:	//屋台の骨組み
			// Facing Up or Down shifts the object half a cell along +X; facing sideways shifts it
			// half a cell along -Z.
			if( m_Dir4==GameDef.MapObjDir.Up || m_Dir4 == GameDef.MapObjDir.Down )
			{
				m_Pos.x += GameDef.CELL_SIZE/2;
			}
			else
			{
				m_Pos.z -= GameDef.CELL_SIZE/2;
			}
			break ;
		}
	}
}
