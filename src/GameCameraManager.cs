/*
 * Singleton that owns the scene's main camera and a list of GameCamera setting components, and
 * drives the main camera each LateUpdate from the entry selected by m_ActiveCameraType. A list
 * index equals a Type value, so after Init clears the list, cameras must be added with
 * AddGameCamera in enum order. The setters forward to the active entry. Focus comes from a Vector3
 * request or a followed Transform, and can be clamped so the orthographic view stays near the map.
 * Also wraps point conversions for the main camera and for the NGUI camera found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

//カメラクラスのマネージャ
//カメラの種類ごとにカメラが分けられる
public class GameCameraManager : SingletonMonoBehaviour<GameCameraManager>
{
	public Camera m_MainCamera;
	public Camera m_NGUICamera;

	/// <summary>
	/// Entries are GameCamera components added to this same GameObject; the entry at index i serves
	/// Type i.
	/// </summary>
	public List<GameCamera> m_CameraList;
	
	public enum Type
	{
		StartCamera = 0,		//スタート地点から車のカメラ
		TapCamera,				//地点をタップした時のカメラ
		MoveCamera,             //進行方向矢印を押した時のカメラ
		EventCamera_1,			//イベントカメラ
		FreeCamera,


        EXPCamera,              // 実験用カメラ

		NUM,
	};

	//カメラ
	public Type m_ActiveCameraType;
	public Type m_PrevCameraType;
	/// <summary>
	/// A negative near clip lets the orthographic camera also draw objects lying behind its own
	/// position.
	/// </summary>
	private readonly float m_NearClipDefault = -100f;

    readonly float DefaultOrtho = 13f;
    //現在のズーム位置
    public float m_OrthoSizeMin;
    public float m_OrthoSizeMax;
	
	/// <summary>
	/// SetPinch clamps zoom to this range; Init fills it from the min/max zoom and caps the upper
	/// bound at 30.
	/// </summary>
	public float m_OrthoSizePinchLower;
	public float m_OrthoSizePinchUpper;
	
	public Transform m_FocusTransform;
	
	//--------------------------------------------------------------
	
	[SerializeField] public float m_MapHalfX;		//!<	マップの範囲
	[SerializeField] public float m_MapHalfZ;		//!<	マップの範囲
	[SerializeField] private Vector3 m_FocusPosDelta;		//!<	今のフォーカスとひとつ前のフォーカスの差分
	[SerializeField] private Vector3    m_Forward;          //!<	カメラの向き
	[SerializeField] private float m_AspectRev;		//!<	ビューポート割合		minus: 左右にはみ出ている		plus: 上下にはみ出ている

	[SerializeField] private float decl;		//!< z軸の成分
	[SerializeField] private float FocusSizeX;		//!<	X方向のはみ出しの大きさ
	[SerializeField] private float FocusSizeZ;		//!<	Z方向のはみ出しの大きさ
	
	// -------------------------------------------------------------
	
	private void Awake()
	{
		//--------------------------------------------------------------
		// カメラ生成
		GameObject camera = GameObject.Find("Main Camera");
		// GameObject.Find returns null when no object has this name, so Awake needs a "Main
		// Camera" object in the scene.
		m_MainCamera = camera.GetComponent<Camera>();

		//--------------------------------------------------------------
		// カメラリスト生成
		m_CameraList = new List<GameCamera>();
		
		// ------------------------------------------------
		// NGUIカメラ
		
		camera = GameObject.Find("FadeManager(Clone)/Fade UI Root/Camera");
		// Found by hierarchy path, so the cloned fade manager must already exist when this Awake
		// runs.
		m_NGUICamera = camera.GetComponent<Camera>();
	}

	void Update()
	{
	}

	private void LateUpdate()
	{
		// With no cameras added, or an active type past the list, the main camera is left
		// untouched.
		if ((int)m_ActiveCameraType >= m_CameraList.Count)
			return;

		GameCamera _OrgnGameCamera = m_CameraList[(int)m_ActiveCameraType];

		//------------------------------------------------------
		
		if (m_FocusTransform != null)
		{
			// A followed Transform overrides any SetFocus(Vector3) request every frame until
			// ChangeCamera clears it.
			_OrgnGameCamera.FocusPosReq = m_FocusTransform.position;
		}
		
		if (_OrgnGameCamera.IsBoundFocusRange)
		{
			// 移動先を制限
			BoundFocusRange();
		}
		else
		{
			_OrgnGameCamera.FocusPos = _OrgnGameCamera.FocusPosReq;
		}
		
		// CalcLook must precede CalcPos and CalcRot, and CalcPos must precede CalcRot, because
		// each reads what the previous step wrote.
		_OrgnGameCamera.CalcSize(ref m_MainCamera);	//	サイズ
		_OrgnGameCamera.CalcLook();					//	注視点
		_OrgnGameCamera.CalcPos(ref m_MainCamera); //	位置姿勢
		_OrgnGameCamera.CalcRot(ref m_MainCamera); //	回転

		// Clearing the delta here means BoundFocusRange only reacts to a SetFocus(Vector3) made
		// since the last frame.
		m_FocusPosDelta = Vector3.zero;
		m_Forward = m_MainCamera.transform.TransformDirection(Vector3.forward);
	}

	//------------------------------------------------------
	
	public void Init()
	{
		// Clear drops the references, but GameCamera components already added stay on this
		// GameObject.
		m_CameraList.Clear( );
		
		m_ActiveCameraType = Type.StartCamera;
		m_PrevCameraType = Type.StartCamera;

		// The width/height ratio is read once here; later screen size changes are not picked up.
		m_AspectRev = (float)Screen.width / (float)Screen.height;
		
		//カメラの情報を設定
		m_OrthoSizeMin = 7f;
		m_OrthoSizeMax = 100f;

		// Example: a map 14 cells wide and 9 tall gives 13*14/7 = 26 and 13*9/9 = 13, so the max
		// is 26. The earlier 100 is always replaced by one of these.
		float OrthoSizeMaxX = DefaultOrtho * GameStageData.Instance.MapCellWidth / 7f;
		float OrthoSizeMaxY = DefaultOrtho * GameStageData.Instance.MapCellHeight / 9f;
		if(OrthoSizeMaxX > OrthoSizeMaxY){
			m_OrthoSizeMax = OrthoSizeMaxX;
		}else{
			m_OrthoSizeMax = OrthoSizeMaxY;
		}

		m_OrthoSizePinchLower = m_OrthoSizeMin;
		m_OrthoSizePinchUpper = m_OrthoSizeMax;

		// 最大縮尺下限上限 測定調整用
		if(m_OrthoSizePinchUpper > 30f){
			m_OrthoSizePinchUpper = 30f;
		}

		//MAIN_CAMERAの設定
		m_MainCamera.orthographic = true;
		m_MainCamera.orthographicSize = m_OrthoSizeMin;
        // Starts at (0, 10, -10) looking at the origin, the same offset a GameCamera computes with
        // its Awake defaults.
        m_MainCamera.transform.position = new Vector3(0f, 10f, -10f); 
        m_MainCamera.transform.rotation = Quaternion.LookRotation(-m_MainCamera.transform.position);
		m_MainCamera.nearClipPlane = m_NearClipDefault;
		
		// 移動の限界値
		m_MapHalfX = GameDef.CELL_SIZE * 0.5f * GameStageData.Instance.MapCellWidth; 
		m_MapHalfX += GameDef.CELL_SIZE * 0.5f;
		m_MapHalfZ = GameDef.CELL_SIZE * 0.5f * GameStageData.Instance.MapCellHeight; 
		m_MapHalfZ += GameDef.CELL_SIZE * 0.5f;
	}
	
	//カメラを追加する
	public void AddGameCamera()
	{
		//カメラを追加する
		GameCamera _GameCamera = gameObject.AddComponent<GameCamera>( );

		//一番最初に追加したカメラを現在地指定のカメラにする
		m_ActiveCameraType = (Type)m_CameraList.Count;
		m_PrevCameraType = m_ActiveCameraType;

		m_CameraList.Add( _GameCamera );
	}
	
	//カメラのタイプを変える
	public void ChangeCamera( Type cameraType, bool takeOver = false )
	{
		//カメラリストになかったら何もしない
		if ((int)cameraType >= m_CameraList.Count)
		{
			DebugCommon.LogError("CameraManager.ChangeCamera error. invalid cameraType.");
			return;
		}
		
		m_PrevCameraType = m_ActiveCameraType;
		m_ActiveCameraType = cameraType;
		
		// Dropping the followed Transform lets the new camera keep its own FocusPosReq.
		m_FocusTransform = null;
		
		//TapカメラとMoveカメラのときは、nearClipPlaneはデフォにしておく
		if ((int)m_ActiveCameraType < (int)Type.EventCamera_1)
		{
			// Only StartCamera, TapCamera and MoveCamera reset the near clip; EventCamera_1 and
			// later keep whatever SetNearClip last set.
			m_MainCamera.nearClipPlane = m_NearClipDefault;
		}
	}

	//------------------------------------------------------

	//起きっぱなしで、遠く見えている時間が長くて、ジタジタと点滅してしまうので、
	//基本はカメラに近づけておくためのnearClipの設定
	//こいつを通常オブジェクトに近づける
	public void SetNearClip( float nearClip )
	{
		m_MainCamera.nearClipPlane = nearClip;
	}

	public void SetFocus( Vector3 _FocusPos )
	{
		// This and the other accessors index the list without the range check LateUpdate uses, so
		// they need the active camera to exist.
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];

		//カメラの差分を調べる
		m_FocusPosDelta = _FocusPos - _GameCamera.FocusPosReq;
		
		//カメラの目的地を設定
		_GameCamera.FocusPosReq = _FocusPos;
	}
	
	public void SetFocus( Transform _FocusTransform )
	{
		//カメラの追従対象を設定
		m_FocusTransform = _FocusTransform;
	}
	
	public Vector3 GetFocus()
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		return _GameCamera.FocusPosReq;
	}
	
	//カメラのズームを設定
	public void SetOrthoSize( float orthoSize )
	{
		//カメラのズームを設定
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		// Only the target is set; CalcSize moves toward it, and unlike SetPinch, no range is
		// applied.
		_GameCamera.OrthoSize = orthoSize;
	}

	//カメラのアングルを設定
	public void SetRotationYAxis( float RotationYAxis )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.RotationYAxis = RotationYAxis;
	}
	
	public float GetRotationYAxis()
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		
		return _GameCamera.RotationYAxis;
	}

	//カメラの高さ
	public void SetHeight( float Height )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.Height = Height;
	}
	
	//カメラの距離
	public void SetDistance( float Distance )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.Distance = Distance;
	}
	
	//カメラが移動するときに補完するか
	public void SetLerpPos( bool isLerpPos )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.IsLerpPos = isLerpPos;
	}
	
	//カメラの注視点が回転するときに補完するか
	public void SetLerpRot( bool isLerpRot )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.IsLerpRot = isLerpRot;
	}
	
	//カメラが拡大縮小するときに補完するか
	public void SetLerpOrtho( bool isLerpOrtho )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.IsLerpOrtho = isLerpOrtho;
	}

	//追従するかどうか
	public void SetTraking( bool isTracking )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.IsTracking = isTracking;
	}
	
	//カメラの動く速さ
	public void SetPosSpeed( float posSpeed )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.PosSpeed = posSpeed;
	}
	
	//カメラの注視点が回転する速さ
	public void SetRotSpeed( float rotSpeed )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.RotSpeed = rotSpeed;
	}
	
	//カメラの拡大縮小する速さ
	public void SetOrthoSpeed( float orthoSpeed )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.OrthoSpeed = orthoSpeed;
	}
	
	//カメラのフォーカスが現在のズーム状態から見切れないようにするかどうか
	public void SetBoundFocusRange( bool flag )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];
		_GameCamera.IsBoundFocusRange = flag;
	}

	//-------------
	// シェイク
	public void SetShake(float intensity, float decay)
	{
		GameCamera _GameCamera = m_CameraList [(int)m_ActiveCameraType];
		_GameCamera.SetShake (intensity, decay);
	}

	public void SetShakeTime(float intensity, float time)
	{
		GameCamera _GameCamera = m_CameraList [(int)m_ActiveCameraType];
		_GameCamera.SetShakeTime (intensity, time);
	}

	//------------------------------------------------------
	
	//カメラの向き
	public Vector3 GetForward()
	{
		return m_Forward;
	}
	
	//スプライト、パーティクルのビルボード回転値
	public Quaternion GetBillboard()
	{
		return m_MainCamera.transform.rotation;
	}
	
	//ワールド座標→スクリーン座標へ変換
	public Vector3 CalcWorldPointToScreenPoint( Vector3 WorldPoint )
	{
		return m_MainCamera.WorldToScreenPoint( WorldPoint );
	}
	
	//スクリーン座標→ワールド座標へ変換
	public bool CalcScreenToWorldPoint( Vector3 screenPoint, out Vector3 WorldPoint )
	{
		// Set first so that the failure path still returns a defined point.
		WorldPoint = Vector3.zero;
		
		Ray ray = m_MainCamera.ScreenPointToRay( screenPoint );
		Plane plane;
		
		// The ground plane is y = 0 through the origin.
		Vector3 normal = new Vector3( 0.0f, 1.0f, 0.0f );
		Vector3 point = new Vector3( 0.0f, 0.0f, 0.0f );
		plane= new Plane( normal, point );
		
		float distance;
		// Plane.Raycast is false when the ray is parallel to the plane or points away from it.
		if( !plane.Raycast( ray, out distance ) )
		{
			DebugCommon.LogError( "GameCameraManager.CalcScreenToWorldPoint:Raycast error" );
			return false;
		}
		
		WorldPoint = ray.origin + ray.direction * distance; 

		return true;
	}

	//ワールド座標→ビューポート座標へ変換
	public Vector3 CalcWorldToViewportPoint( Vector3 WorldPoint )
	{
		return m_MainCamera.WorldToViewportPoint( WorldPoint );
	}
	
	//ビューポート座標→ワールド座標へ変換
	public Vector3 CalcViewportToWorldPoint( Vector3 ViewPortPoint )
	{
		return m_MainCamera.ViewportToWorldPoint( ViewPortPoint );
	}

	//------------------------------------------------------
	
	//ワールド座標→スクリーン座標へ変換 NGUI Camera
	public Vector3 CalcWorldPointToScreenPointNGUI( Vector3 WorldPoint )
	{
		return m_NGUICamera.WorldToScreenPoint( WorldPoint );
	}
	
	//ワールド座標→ビューポート座標へ変換 NGUI Camera
	public Vector3 CalcWorldToViewportPointNGUI( Vector3 WorldPoint )
	{
		return m_NGUICamera.WorldToViewportPoint( WorldPoint );
	}
	
	//ビューポート座標→ワールド座標へ変換 NGUI Camera
	public Vector3 CalcViewportToWorldPointNGUI( Vector3 ViewPortPoint )
	{
		return m_NGUICamera.ViewportToWorldPoint( ViewPortPoint );
	}

	//------------------------------------------------------

	//カメラの位置を制限
	private void BoundFocusRange()
	{
		// The absolute z of the camera's forward vector; at the default 45° pitch it is about
		// 0.707, so the depth bound shrinks by OrthoSize*0.707 instead of the full OrthoSize.
		decl = Mathf.Abs((m_MainCamera.transform.rotation * new Vector3(0, 0, 1)).z);

		GameCamera gamecam = m_CameraList[(int)m_ActiveCameraType];
		// Example: m_MapHalfX 10, OrthoSize 5 and aspect 16/9 give FocusSizeX ≈ 1.11, so the focus
		// x is held within ±1.11.
		FocusSizeX = (m_MapHalfX - gamecam.OrthoSize * m_AspectRev);
		FocusSizeZ = (m_MapHalfZ - gamecam.OrthoSize * decl);

		Vector3 FocusPosReq = gamecam.FocusPosReq;

		//目的地をステージ上で見切れないように制限をかける
		if(FocusPosReq.z < -FocusSizeZ){
			FocusPosReq.z = -FocusSizeZ;
		}
		if(FocusPosReq.z > FocusSizeZ){
			FocusPosReq.z = FocusSizeZ;
		}
		if(FocusPosReq.x < -FocusSizeX){
			FocusPosReq.x = -FocusSizeX;
		}
		if(FocusPosReq.x > FocusSizeX){
			FocusPosReq.x = FocusSizeX;
		}

		// Only FocusPos is clamped here; FocusPosReq may stay outside the bounds, subject to the
		// check below.
		gamecam.FocusPos = FocusPosReq;
		
		//カメラを制限したので、もう制限する必要がない場合、フォーカスがあてられた地点も修正しなければならない
		//受け取った値から算出された方向の差分
		Vector3 focusPosDelta = m_FocusPosDelta;
		
		//方向(距離情報はいらないので、方向に直す)
		if (focusPosDelta.sqrMagnitude > 0.0001f)
		{
			//正規化する
			focusPosDelta.Normalize();
			
			//移動先の(0,0)からの方向
			Vector3 destForward = gamecam.FocusPosReq;
			
			//正規化する
			destForward.Normalize();

			//2つのベクトルの内積で向きを比べる
			float dotValue = Vector3.Dot(focusPosDelta, destForward);
			
			// Compares the last move's direction with the request's direction from the world
			// origin. For a request at (20,0,0) moved by (-1,0,0) the dot is -1, so the request
			// snaps to the clamped point and the camera responds at once; a move of (+1,0,0) gives
			// 1 and the overshoot is kept.
			if (dotValue < 0.01f)
			{
				//フォーカスの再指定
				gamecam.FocusPosReq = gamecam.FocusPos;
			}
		}
	}
	
	//ピンチイン、ピンチアウト
	//寄りは最小距離
	//引きは最大距離
	//引けるのは、マップの範囲
	public void SetPinch( float deltaSize )
	{
		GameCamera _GameCamera = m_CameraList[(int)m_ActiveCameraType];

		float orthoSize = _GameCamera.OrthoSize;
		
		// Example: OrthoSize 10 with deltaSize -5 gives 5, which is raised to the lower bound (7
		// after Init).
		orthoSize += deltaSize;
		
		//寄りのとき
		if (orthoSize < m_OrthoSizePinchLower)
		{
			orthoSize = m_OrthoSizePinchLower;
		}
		
		//引きのとき
		if (orthoSize > m_OrthoSizePinchUpper)
		{
			orthoSize = m_OrthoSizePinchUpper;
		}

		_GameCamera.OrthoSize = orthoSize;
	}
}
