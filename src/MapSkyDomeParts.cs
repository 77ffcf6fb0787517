/*
 * Moves one sun or cloud along a circle around the world origin. Create stores the part's angles
 * and spawns its visual from m_PrefabList. Each frame, Update places the part on the orbit set by
 * MapSkyDome's axes, hides the visual when it lies away from the camera's forward direction, and
 * advances the azimuth.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 空での太陽、雲用の個別制御
/// </summary>
public class MapSkyDomeParts : MonoBehaviour {
	[SerializeField]	private GameObject		m_GmObj;
	[SerializeField]	private float			m_Azm ;
	[SerializeField]	private float			m_AzmSpd ;
	[SerializeField]	private float			m_Alt ;
	[SerializeField]	private float			m_DistCoe ;
	[SerializeField]	private Vector3			m_Scale ;
	public List<GameObject>	m_PrefabList = new List<GameObject>() ;	 
	
	public enum KIND{
		NOON			= 0,
		SUNSET			= 1,
	}
	
	//　初期化
	void Awake(){
		m_GmObj = null ;
	}
	
	void Update () {
		if( !m_GmObj ){
			return ;
		}
		
		//円の回転運動　方法１
		float cosAlt		= Mathf.PI * m_Alt / 180.0f ;
		float cosAzm		= Mathf.PI * m_Azm / 180.0f ;
		float sinLatitude	= Mathf.Sin( cosAzm ) ;
		float cosLatitude	= Mathf.Cos( cosAzm ) ;
		float AltCos		= Mathf.Sin( cosAlt ) ;
		float AltSin		= Mathf.Cos( cosAlt ) ;
		float cosLatitudeAbs= Mathf.Abs( sinLatitude ) ; 
		// The orbit radius blends AxisZ and AxisX by |sin azimuth|. MapSkyDome sets both axes
		// equal, so the radius works out to that axis times m_DistCoe.
		float Dist			= ( ( 1.0f - cosLatitudeAbs ) * MapSkyDome.AxisZ + cosLatitudeAbs * MapSkyDome.AxisX) * m_DistCoe ;
		Vector3 pos1;
		// At altitude 20 and azimuth 0 the part sits at x 0, y about 0.34 Dist and z about 0.94
		// Dist.
		pos1.x	= AltSin * sinLatitude * Dist ;
		pos1.y	= AltCos * Dist ;
		pos1.z	= AltSin * cosLatitude * Dist ;
		
		gameObject.transform.position	= pos1 ;
		gameObject.transform.rotation   = Quaternion.Euler( m_Alt, m_Azm, 0 ) ;
		
		//カメラの前方向と見比べて非表示にする
		if( SingletonMonoBehaviour<GameCameraManager>.Instance != null )
		{
			Vector3	cameraForward	= SingletonMonoBehaviour<GameCameraManager>.Instance.GetForward();
			float dot	= Vector3.Dot( cameraForward, gameObject.transform.position );
			// The position is read as a direction from the origin. A dot product below 0.1 counts
			// as outside the view, and the visual is hidden.
			if( dot < 0.1f )
			{
				m_GmObj.SetActive( false );
			}
			else
			{
				m_GmObj.SetActive( true );
			}
		}

		m_Azm += m_AzmSpd ;
		// The azimuth wraps once it passes 360 degrees, which keeps it bounded.
		if( m_Azm>360.0f ){
			m_Azm -= 360.0f;
		}
	}
	
	void OnDestory(){
		if( m_GmObj != null ){
			GameObject.Destroy( m_GmObj );
		}
		m_GmObj = null ;
	}
	
	//太陽の生成
	public void Create(KIND kind, float azm, float alt, float distCoe, float speed, Vector3 scale ){
		m_Azm		= azm ;
		m_Alt		= alt ;
		m_DistCoe	= distCoe ;
		m_AzmSpd	= speed ;
		m_Scale		= scale ;

		m_GmObj		= PrefabController.Clone( m_PrefabList[ (int)kind ] );
		m_GmObj.transform.parent = gameObject.transform;
		m_GmObj.transform.localScale = m_Scale;
	}
}
