/*
 * Drives one route marker sprite: it sets mesh UVs from GameMainFunction.GetTexureDivisionUV with
 * a 4 by 4 division and a pattern number, then places, orients, mirrors and shows the sprite.
 * Hiding is either instant through SetShow or animated through SetShowScale's coroutine, and both
 * show paths stop that coroutine first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
	表示用のオブジェクトを管理
*/
public class TapMarker : MonoBehaviour
{
	private readonly float _SCALE = GameDef.CELL_SIZE;

	private MeshFilter m_mf = null;

	[SerializeField]
	private Renderer m_Renderer;
    public Material _mtrl_marker;
	[SerializeField]
	private float m_rx = 90;
	
	/// <summary>
	/// The marker starts hidden at cell size. m_mf must be fetched here because SetPattern
	/// dereferences it without a null check.
	/// </summary>
	private void Start()
	{
		m_Renderer = GetComponent<Renderer>();
		m_Renderer.enabled = false;
		this.transform.localScale = new Vector3(_SCALE,_SCALE,1.0f);
        m_Renderer.material = _mtrl_marker;

		m_mf = gameObject.GetComponent<MeshFilter>();
		SetPattern(0);
	}

	private void Update()
	{
    
	}
	
	public void SetPattern(int patno)
	{
		m_mf.mesh.uv = GameMainFunction.GetTexureDivisionUV(4,4, patno);
	}
	
	public void SetShow(bool flag)
	{
		m_Renderer.enabled = flag;
		if (flag)
		{
			// Stops a running ISetShowScale, whose last step would otherwise disable the renderer
			// and reset the scale right after this show.
			StopAllCoroutines();
			gameObject.transform.localScale = new Vector3(_SCALE, _SCALE, 1.0f);
		}
	}
	
	public void SetShowScale(bool flag)
	{
		if (flag)
		{
			StopAllCoroutines();
			m_Renderer.enabled = flag;
			gameObject.transform.localScale = new Vector3(_SCALE, _SCALE, 1.0f);
		}
		else
		{
			if (m_Renderer.enabled)
			{
				StartCoroutine(ISetShowScale(flag));
			}
		}
	}

	/// <summary>
	/// Each frame lerps the x and z scale from its current value toward 0 (hide) or 1 (show) by
	/// time/0.25. After about 0.25 s it restores the cell-sized scale and applies the flag.
	/// </summary>
	private IEnumerator ISetShowScale(bool flag)
	{
		Vector3 _scale = gameObject.transform.localScale;
		
		float _scale0 = _scale.x;
		float _scale1 = flag ? 1: 0;
		
		float _time = 0;
		float _span = .25f;
		while (_time >= 0 && _span > 0 && _time < _span)
		{
			_scale0 = Mathf.Lerp(_scale0, _scale1, _time / _span);
			gameObject.transform.localScale = new Vector3(_scale0, 1, _scale0);

			_time += Time.deltaTime;

			yield return 0;
		}
		gameObject.transform.localScale = new Vector3(_SCALE, _SCALE, 1.0f);
		m_Renderer.enabled = flag;
	}

	public void SetDir(int dir)
	{
		// Any other value, such as -1, keeps this Up rotation; each known direction adds a 90
		// degree step of yaw to the m_rx tilt.
		Quaternion rotate = Quaternion.Euler (m_rx, 0, 0);
		switch (dir) 
		{
		case (int)GameDef.MapObjDir.Up:
			rotate = Quaternion.Euler (m_rx, 0, 0);
			break;
		case (int)GameDef.MapObjDir.Right:
			rotate = Quaternion.Euler (m_rx, 90f, 0f);
			break;
		case (int)GameDef.MapObjDir.Down:
			rotate = Quaternion.Euler (m_rx, 180f, 0f);
			break;
		case (int)GameDef.MapObjDir.Left:
			rotate = Quaternion.Euler (m_rx, 270f, 0f);
			break;
		default:
			break;
		}
		transform.rotation = rotate;
	}

	public void SetRot(Quaternion q)
	{
		transform.rotation = q;
	}
	
	public void SetPos(Vector3 P)
	{
		transform.position = P;
	}

	public void SetFlip(bool flag)
	{
		Vector3 s = new Vector3(_SCALE, _SCALE, 1.0f);
		if (flag) {s.x = -s.x;}
		transform.localScale = s;
	}
}
