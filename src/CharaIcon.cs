/*
 * Places an icon above a given point with a vertical bob and turns it to face the camera. Its
 * picture is taken from one cell of an 8x8 or 4x4 texture grid.
 */
using UnityEngine;

// キャラクターアイコンクラス.
public class CharaIcon : MonoBehaviour
{
	[SerializeField] private int m_Pattern;
	[SerializeField] private float m_OfsY;					//高さ適当
	[SerializeField] private float m_WaveY;					//上下波
	[SerializeField] private int m_Counter;					//波カウンタ
	private int m_Grid;

	void Start() {
		// With -1 here and m_Grid still 0, the first SetPattern(0) always writes UVs.
		m_Pattern = -1;
		SetPattern(0);
	}
	
	public void SetPattern(int patno) {
		if(m_Pattern == patno && m_Grid == 8) {
			return;
		}
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		// The 8x8 and 4x4 patterns share m_Pattern; m_Grid records which grid was last set.
		meshFilter.mesh.uv = GameMainFunction.GetTexureDivisionUV(8,8, patno);
		m_Pattern = patno;
		m_Grid = 8;
	}

	public void SetPattern4x4(int patno) {
		if(m_Pattern == patno && m_Grid == 4) {
			return;
		}
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		meshFilter.mesh.uv = GameMainFunction.GetTexureDivisionUV(4,4, patno);
		m_Pattern = patno;
		m_Grid = 4;
	}
	
	void Update() {
		// Counts frames, not seconds, cycling through 0 to 60, so the bob speed depends on frame
		// rate.
		m_Counter++;
		if(m_Counter > 60) {
			m_Counter = 0;
		}
	}
	
	public void SetOfsY(float ofsy) {
		m_OfsY = ofsy;
	}
	
	public void SetWaveY(float wavey) {
		m_WaveY = wavey;
	}
	
	public void SetPos(Vector3 P) {
		P.y += m_OfsY;
		
		// The counter over 30 times pi gives one full sine wave per 60 frames. At counter 15,
		// sin(pi/2) is 1, so the icon sits the full m_WaveY above its offset.
		P.y += m_WaveY * Mathf.Sin(m_Counter/30.0f * 3.1415927f);
		
		transform.position = P;
	}
	
	public void SetRotBillboard() {
		// The rotation is left unchanged when no camera manager instance exists.
		if(SingletonMonoBehaviour<GameCameraManager>.Instance != null) {
			transform.rotation = SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard();
		}
	}
}
