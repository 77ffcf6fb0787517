using UnityEngine;

/// <summary>
/// One-way signal (G_021) turn, driven by MapGimmick04Oneway through the public flags. NaturalSpin
/// turns this object by RotateValue degrees about Y over RotateTime seconds; UnNaturalSpin ends the
/// turn at once and leaves the object where its gimmick put it. Each flag is cleared when read.
/// </summary>
public class G_021_AnimScript : MonoBehaviour {

	public int G_021_RotateValue;		// 回転角度
	public float G_021_RotateTime;		// 回転時間(秒)
	public bool G_021_NaturalSpin;		// 回転開始
	public bool G_021_UnNaturalSpin;	// 回転終了

	private float m_StartRotY;
	private float m_SpinTime;
	private bool m_IsSpin;

	void Update () {

		if (G_021_NaturalSpin) {
			G_021_NaturalSpin = false;
			m_StartRotY = transform.eulerAngles.y;
			m_SpinTime = 0f;
			m_IsSpin = true;
		}

		if (G_021_UnNaturalSpin) {
			G_021_UnNaturalSpin = false;
			m_IsSpin = false;
		}

		if (!m_IsSpin) {
			return;
		}

		m_SpinTime += Time.deltaTime;
		// A time of 0 or less turns the whole way in one frame.
		float rate = (G_021_RotateTime > 0f) ? Mathf.Clamp01(m_SpinTime / G_021_RotateTime) : 1f;
		Vector3 rot = transform.eulerAngles;
		rot.y = m_StartRotY + G_021_RotateValue * rate;
		transform.eulerAngles = rot;
		if (rate >= 1f) {
			m_IsSpin = false;
		}
	}
}
