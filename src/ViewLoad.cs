/*
 * Runs a loading panel: ReqStart resets and shows it, then each frame animates the c_michi sprite
 * and moves the meter toward the target percent. SetPercent jumps both values at once, while
 * SetPercentTarget lets the bar catch up.
 */
using UnityEngine;

public class ViewLoad : MonoBehaviour {
	private const int m_maxwidth = 226;
	public UISprite meter;
	public UILabel mestxt;
	public UILabel dttxt;
	public UISprite c_michi;
	public string[] spname;

	public enum MesID : int{
		DEF = 0,
		ASSET_CACHE,
		ASSET_LOAD,
	}

	private string[] m_MesText = new string[]{
		"青春読み込み中...",
		"追加データ読み込み中...",
		"データ読み込み中...",
	};

	private int m_percent;
	private int s_percent;
	private int m_Numerator;
	private int m_Denominator;

	private int m_frame;
	private bool m_stand;

	// Use this for initialization
	void Start () {
		// Hidden at start, so Update runs only after ReqStart activates the object.
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		MichiruUpdate();
		BarUpdate();
	}

	public void ReqStart() {
		meter.width = 0;
		dttxt.text = string.Empty;
		m_percent = 0;
		s_percent = 0;
		c_michi.spriteName = spname[0];
		this.gameObject.SetActive(true);
	}
	public void ReqStop() {
		this.gameObject.SetActive(false);
	}

	public void SetMesText( MesID mesID ) {
		mestxt.text = m_MesText[ (int)mesID ];
	}

	public void SetPercent( int percent ) {
		m_percent = percent;
		s_percent = percent;
	}

	public void SetPercentTarget( int percent) {
		m_percent = percent;
	}

	public void SetNum( int _Numerator, int _Denominator ) {
		m_Numerator = _Numerator;
		m_Denominator = _Denominator;
	}

	/// <summary>
	/// Pars演出が終わっているかチェック（%目標と一致で終了している）
	/// </summary>
	public bool IsPercentMatch() {
		return (m_percent == s_percent);
	}


	public void MichiruStart() {
		m_frame = 0;
		m_stand = false;
	}
	public void MichiruStand() {
		m_frame = 20;
		m_stand = true;
	}

	private void MichiruUpdate() {
		// Each sprite shows for two frames. Looping plays frames 0 to 19, sprites 0 to 9, then
		// wraps to frame 6 and repeats sprites 3 to 9; standing plays frames 20 to 30, sprites 10
		// to 15, and holds 15, so spname needs at least 16 names.
		int	sindex = m_frame/2;
		c_michi.spriteName = spname[sindex];
		m_frame++;

		if( !m_stand ) {
			if( m_frame >= 20 ) {
				m_frame = 6;
			}
		} else {
			if( m_frame > 30 ) {
				m_frame = 30;
			}
		}
	}

	private void BarUpdate() {
		if( m_percent > s_percent ) {
			int	speed = 50;
			// Rises by 50 a frame: going from 0 toward 80 it reads 50, then clamps at 80.
			s_percent += speed;
			if( s_percent > m_percent ) {
				s_percent = m_percent;
			}
			if( s_percent > 100 ) {
				s_percent = 100;
			}
		}

		// 2.26 per percent maps 100 percent to the 226 maximum width; 80 percent gives 180.
		float	par = 2.26f * s_percent;
		int	width = (int)par;
		if( width > m_maxwidth ) {
			width = m_maxwidth;
		}
		meter.width = width;

		if (m_Denominator != 0) {
			dttxt.text = m_Numerator.ToString() + "/" + m_Denominator.ToString();
		}
	}
}
