/*
 * Drives the free camera by blending between a start and a target state. Init copies the active
 * camera into m_Now, m_From and m_To and switches the manager to the free camera. Callers then set
 * targets with SetSee, SetPol or SetOrt and call Go, and Calc must run each frame to advance an
 * eased move and push m_Now to the manager through Apply. GetMaxOrtho derives an orthographic size
 * from the stage's cell dimensions.
 */
using UnityEngine;

//---------------------------
// フリーなカメラを操作するクラス
//---------------------------
[System.Serializable]
public class FreeCamera
{
	// パラメータ
	[SerializeField]
	private float		m_Sec;			// カメラ操作時間
	/// <summary>
	/// Length of the current move in seconds; 0 means Go jumped straight to m_To.
	/// </summary>
	[SerializeField]
	private float		m_Period;		// カメラ動作時間
	/// <summary>
	/// True only while a timed move is in progress; Calc does nothing when it is false.
	/// </summary>
	[SerializeField]
	private bool		m_Act;			// カメラ操作フラグ

	/// <summary>
	/// m_Now is what Apply writes to the camera, m_From is where the current move starts, and m_To
	/// is its target; the Set methods change only m_To.
	/// </summary>
	[SerializeField]
	private Param		m_Now = new Param();
	[SerializeField]
	private Param		m_From = new Param();
	[SerializeField]
	private Param		m_To = new Param();
    
    /// <summary>
    /// 動作しているか
    /// </summary>
    public bool IsAct()
    {
        return m_Act;
    }
    
	/// <summary>
	/// 現在のカメラの状態を取り込み、フリーカメラに切り替える
	/// </summary>
	public void Init()
	{
		GameCameraManager manager = SingletonMonoBehaviour<GameCameraManager>.Instance;
		GameCamera GameCamera = manager.m_CameraList[(int)manager.m_ActiveCameraType];

		m_Now.See = GameCamera.FocusPos;
		// Pol packs rotation Y, height and distance into x, y and z.
		m_Now.Pol.x = GameCamera.RotationYAxis;
		m_Now.Pol.y = GameCamera.Height;
		m_Now.Pol.z = GameCamera.Distance;
		m_Now.Ort = GameCamera.OrthoSize;
		
		m_From.Import(m_Now);
		m_To.Import(m_Now);
		
		m_Sec = 0;
		m_Period = 0;
		m_Act = false;

        // Apply runs after the switch and writes the copied values back through the manager.
        manager.ChangeCamera(GameCameraManager.Type.FreeCamera, false);
        
		Apply();
	}


	/// <summary>
	/// 注視点をプレイヤーに変更する（動作開始時）
	/// </summary>
	public void SetSeePlayer()
	{
		m_To.See = GetPosPlayer();
	}

	/// <summary>
	/// 注視点を変更する（動作開始時）
	/// </summary>
	/// <param name="See">See.</param>
	public void SetSee(Vector3 See)
	{
		m_To.See = See;
	}

	/// <summary>
	/// 位置を変更する（動作開始時）
	/// </summary>
	/// <param name="roty">Roty.</param>
	/// <param name="height">Height.</param>
	/// <param name="dist">Dist.</param>
	public void SetPol(float roty, float height, float dist)
	{
		m_To.Pol.x = roty;
		m_To.Pol.y = height;
		m_To.Pol.z = dist;
	}

	/// <summary>
	/// 視野を変更する（動作開始時）
	/// </summary>
	/// <param name="Ort">Ort.</param>
	public void SetOrt(float Ort)
	{
		m_To.Ort = Ort;
	}

	/// <summary>
	/// カメラ動作をスタートする
	/// </summary>
	public void Go(float _Period = 0)
	{
		m_Period = _Period;
		m_Sec = 0.0f;  // 動作時間クリア
		
		// A move starts from wherever the camera currently is, even if a previous move was only
		// partly done.
		m_From.Import(m_Now);

		m_Act = false;
		
        // A zero period jumps straight to m_To and leaves m_Act false, so Calc never divides by a
        // zero period.
        if(_Period == 0)
        {
            m_Now.Import(m_To);
            Apply();
        }
        else
        {
		    m_Act = true;
        }
	}

	/// <summary>
	/// カメラの位置計算.
	/// </summary>
	public void Calc()
	{
		if(m_Act == false)
		{
			return;
		}

		//------------
		// 動作時間計算
		//------------
		m_Sec += Time.deltaTime;
		
		// 何％か
		float Progress = (m_Sec / m_Period);
		// Clamping ends the move on the first frame whose elapsed time reaches the period.
		if (1.0f <= Progress) {
			Progress = 1.0f;
			m_Act = false;
		}
		
		//-----------
		// カメラ位置計算
		//-----------
		// クランプして最初と終わりを遅く動作する
		float Ratio = (Mathf.Sin (Mathf.PI * (Progress - 0.5f)) + 1) * 0.5f;

		// The sine easing maps progress 0 to 0, 0.25 to about 0.146, 0.5 to 0.5 and 1 to 1. Every
		// component, including the rotation in Pol.x, is blended as a plain number.
		m_Now.See	= (m_From.See * (1f - Ratio)) + (m_To.See * Ratio);
		m_Now.Pol	= (m_From.Pol * (1f - Ratio)) + (m_To.Pol * Ratio);
		m_Now.Ort	= (m_From.Ort * (1f - Ratio)) + (m_To.Ort * Ratio);

		Apply();

		if(m_Act == false)
		{
			// Setting both to the target means the next Go begins exactly at it.
			m_Now.Import(m_To);
			m_From.Import(m_To);
		}
	}

	/// <summary>
	/// カメラ動作を内部データに反映.
	/// </summary>
	private void Apply()
	{
		GameCameraManager manager = SingletonMonoBehaviour<GameCameraManager>.Instance;
		manager.SetRotationYAxis(m_Now.Pol.x);
		manager.SetHeight(m_Now.Pol.y);
		manager.SetDistance(m_Now.Pol.z);
		manager.SetFocus (m_Now.See);
		manager.SetOrthoSize(m_Now.Ort);
	}

	/// <summary>
	/// プレイヤーの位置を取得
	/// </summary>
	/// <returns>The position player.</returns>
	public Vector3 GetPosPlayer()
	{
		return SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos();
	}
    
	[System.Serializable]
	private class Param
	{
		[SerializeField]
		public Vector3	See;	// 注視点
		[SerializeField]
		public Vector3	Pol;	// 極座標位置
		[SerializeField]
		public float	Ort;	// 視野
			
		/// <summary>
		/// Vector3 is a struct, so after the copy the two Params share no state.
		/// </summary>
		public void Import(Param src)
		{
			this.See = src.See;
			this.Pol = src.Pol;
			this.Ort = src.Ort;
		}
	}
    /// <summary>
    /// 俯瞰する時などのオートカメラの最大視野
    /// </summary>
    /// <returns></returns>
    public float GetMaxOrtho()
    {
        // 斜め上からの撮影（視野角 150度）
        float Angle = 150f * (2 * Mathf.PI / 360f);
        // X軸
        float CellPosX = 0.5f * GameStageData.Instance.MapCellWidth * GameDef.CELL_SIZE;
        // Y軸
        float CellPosY = 0.5f * GameStageData.Instance.MapCellHeight * GameDef.CELL_SIZE;
        // 回転後のマップ端の位置
        float CellTheta = (CellPosX * Mathf.Cos(Angle)) - (CellPosY * Mathf.Sin(Angle));
        // 負の値になることがあるので、修正
        if(CellTheta < 0)
        {
            // cos 150° is about -0.866 and sin 150° is 0.5, so positive sizes give a negative
            // value that is flipped here; half-sizes of 10 and 10 give -8.66 - 5 = -13.66, which
            // becomes 13.66.
            CellTheta = -CellTheta;
        }
        // マップ端まで収める為に必要な視野（高さ）
        var Height = CellTheta / 9 * 16;    // 実機で検証する為に縦解像度 9 に対応させる
        // Continuing the example, 13.66 / 9 * 16 is about 24.3, and times 0.7 it is about 17.0.
        Height *= 0.7f;                     // Inspectorで設定した値に対しての実験値

        if(Height > 36f)
        {
            // The result never exceeds 36, whatever the map size.
            Height = 36f;
        }
        
        return Height;
    }

};
