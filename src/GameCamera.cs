/*
 * Holds one camera's settings (focus, distance, height, yaw, zoom, smoothing and shake) and
 * applies them to a Camera passed by reference. The caller runs CalcSize, CalcLook, CalcPos and
 * then CalcRot each frame. CalcPos and CalcRot read the Look value that CalcLook has just
 * produced, and CalcRot aims from the position CalcPos has just written. Update only lowers the
 * shake intensity; the random offsets themselves are added in CalcPos.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	[System.Serializable]
	public class ShakeParam
	{
		public bool IsShake{ set; get; }
		public float Decay{ set; get; }
		public float Intensity{ set; get; }
	}

	public float OrthoSize;
	public float Distance;
	public float RotationYAxis;
	public float Height;
	public bool IsTracking;
	public bool IsLerpPos;
	public bool IsLerpRot;
	public bool IsLerpOrtho;
	public float PosSpeed;
	public float RotSpeed;
	public float OrthoSpeed;
	public Vector3 FocusPosReq;
	public Vector3 FocusPos;
	public Vector3 Look;
	public bool IsBoundFocusRange;
	[SerializeField] public ShakeParam Shake;

	void Awake()
	{
		this.OrthoSize = 13f;
		this.Distance = 10f;
		this.Height = 10f;
		this.RotationYAxis = 180f;

		this.IsTracking = false;

		this.IsLerpPos = false;
		this.IsLerpRot = false;
		this.IsLerpOrtho = false;

		this.PosSpeed = 1f;
		this.RotSpeed = 1f;
		this.OrthoSpeed = 1f;

		this.FocusPosReq = Vector3.zero;
		this.FocusPos = Vector3.zero;
		this.IsBoundFocusRange = false;

		this.Shake = new ShakeParam();
		this.Shake.IsShake = false;
	}

	void Update()
	{
		if( this.Shake.IsShake )
		{
			// Intensity falls linearly by Decay per second, and shaking ends once it drops below
			// zero; for example, intensity 1 with decay 2 stops after about 0.5 s.
			this.Shake.Intensity -= this.Shake.Decay * Time.deltaTime;
			if( this.Shake.Intensity < 0f ) this.Shake.IsShake = false;
		}
	}

	//===========================================================================

	public void CalcLook()
	{
		if (IsLerpPos)
		{
			Look = Vector3.Lerp(Look, FocusPos, PosSpeed * Time.deltaTime);
		}
		else
		{
			Look = FocusPos;
		}
	}

	public void CalcPos(ref Camera cam)
	{
        // lookと重なった場合の特異点を回避（目視カメラ側）
        if (cam.transform.position == Look)
        {
            cam.transform.AddPositionZ(0.05f);
        }

        Vector3 To;
        if( IsTracking )
        {
		    // Degrees become radians, and the horizontal direction is (sin, 0, cos). With the
		    // Awake defaults (180°, Distance 10, Height 10) the camera sits at Look + (0, 10,
		    // -10).
		    float Rad =(float)(Mathf.PI * RotationYAxis) / 180f;
		    To.x = Mathf.Sin(Rad);
		    To.y = 0f;
		    To.z = Mathf.Cos(Rad);
		    To *= Distance;
		    // Height replaces the vertical part after scaling, so Distance governs only the
		    // horizontal offset.
		    To.y = Height;
		    To += Look;
        }
        else
        {
            To = cam.transform.position;
        }

		if( IsLerpPos ) cam.transform.position = Vector3.Lerp( cam.transform.position, To, PosSpeed * Time.deltaTime );
		else cam.transform.position = To;
		
		if( this.Shake.IsShake )
		{
			// Each axis gets an independent offset in [-Intensity, Intensity], with the vertical
			// offset halved. When tracking without lerp, the next frame recomputes the position
			// from Look, so the jitter is not carried over.
			cam.transform.position = new Vector3(cam.transform.position.x + Random.Range(-this.Shake.Intensity,this.Shake.Intensity)
											,cam.transform.position.y + Random.Range(-this.Shake.Intensity,this.Shake.Intensity)*0.5f
											,cam.transform.position.z + Random.Range(-this.Shake.Intensity,this.Shake.Intensity)
											);
		}
	}

	public void CalcRot(ref Camera cam)
	{
		// Aims from the position CalcPos wrote this frame, including any shake offset.
		Vector3 Forward = Look - cam.transform.position;
		Quaternion To = Quaternion.LookRotation(Forward);

		if( IsLerpRot ) cam.transform.rotation = Quaternion.Slerp( cam.transform.rotation, To, RotSpeed * Time.deltaTime );
		else cam.transform.rotation = To;
	}

	public void CalcSize(ref Camera cam)
	{
		if( IsLerpOrtho )
		{
			cam.orthographicSize = Mathf.Lerp( cam.orthographicSize, OrthoSize, OrthoSpeed * Time.deltaTime );
		}
		else
		{
			cam.orthographicSize = OrthoSize;
		}
	}

	//---------------------------------------------------------------------------

	public void SetShake( float intensity, float decay )
	{
		this.Shake.IsShake = true;
		this.Shake.Intensity = intensity;
		this.Shake.Decay = decay;
	}

	public void SetShakeTime( float intensity, float time )
	{
		this.Shake.IsShake = true;
		this.Shake.Intensity = intensity;
		// Decay is chosen so the intensity reaches zero after time seconds; for example, intensity
		// 2 over 0.5 s gives decay 4.
		this.Shake.Decay = intensity/time;
	}
}
