/*
 * Drives a full-screen fade panel that survives scene loads. Fadein and Fadeout write a start
 * alpha, a target and a duration into shared fields. The IFade coroutine interpolates m_alpha over
 * time, and Update copies it onto the panel every frame. A fade requested while one is running
 * resets those fields, so the running coroutine heads for the new target from the current alpha.
 * The colour choice lasts for one fade only: it falls back to black when a fade or flash ends.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {

	private float m_alpha;

	private bool m_isfading = false;

	private bool m_isColor = false;

	public Color m_Color;

	private float m_span;
	private float m_time;
	private float m_alpha0;
	private float m_alpha1;

	[SerializeField]
	private GameObject	m_GmFadeBack;
	private UIPanel		m_panelback;
	private UISprite	m_panelbackSpr;

	void Awake() {
		//重複インスタンス排除処理
		if( this != SingletonMonoBehaviour<FadeManager>.Instance ) {
			Destroy( this );
			return;
		}

		//シーン遷移しても破棄しない
		DontDestroyOnLoad( gameObject );
	}


	void Start() {

		//UIで追加したモノからPanelとSpriteを探す
		m_GmFadeBack	= GameObject.Find ( "Fadeback" );
		m_panelback		= setupPanel	( "PanelBack" );
		// Update overwrites this on its first frame with m_alpha, which stays 0 until FadeSet or a
		// fade changes it.
		m_panelback.alpha = 1.0f;
		m_panelbackSpr	= setupSprite	( "Fadeback" );
		if( m_panelbackSpr == null ) {
			// Falls back to the other capitalisation and takes the fade object from that sprite.
			m_panelbackSpr = setupSprite( "FadeBack" );
			m_GmFadeBack = m_panelbackSpr.gameObject;
		}
	}



	void Update() {

		if (m_panelback != null) {
			m_panelback.alpha = m_alpha;
		}
	}
	private UIPanel setupPanel( string name ) {
		GameObject objBack;
		objBack = GameObject.Find ( name );
		// Marks the whole hierarchy under the panel so it survives scene loads together with this
		// manager.
		setDontDestroy( objBack );
		return objBack.GetComponent<UIPanel>();
	}

	private void setDontDestroy( GameObject g ) {
		DontDestroyOnLoad( g );
		for( int i=0;i<g.transform.childCount;i++) {
			Transform child = g.transform.GetChild ( i );
			setDontDestroy( child.gameObject );
		}
	}

	private UISprite setupSprite( string name ) {
		GameObject objBack;
		objBack = GameObject.Find ( name );
		if( objBack == null ) {
			return null;
		}
		return objBack.GetComponent<UISprite>();
	}


    public void FadeColor_Black()
    {
        m_isColor = false;
    }



    public void FadeColor_White()
    {
        m_isColor = true;
        m_Color = Color.white;
    }

    public void FadeColor_Custom(Color color)
    {
        m_isColor = true;
        m_Color = color;
    }

    public bool IsFading()
    {
		return m_isfading;
	}

	public void FadeSet() {

		m_alpha = 1.0f;
		m_GmFadeBack.SetActive ( true );
	
	}

	public void Fadein(float sec = 0.5f) {

		if (!m_isColor) {
			m_panelbackSpr.color = Color.black;
		} else {
			m_panelbackSpr.color = m_Color;
		}

		// Starting from the current alpha keeps a fade that interrupts another one from jumping.
		m_alpha0 = m_alpha;
		m_alpha1 = 0.0f;
		m_time = 0.0f;
		m_span = sec;

		// Only one IFade runs at a time; a running one picks up the reset fields on its next
		// frame.
		if (!m_isfading) {
			StartCoroutine ( IFade() );
		}

		m_isfading = true;

	}

	public void Fadeout(float sec = 0.5f) {

		if (!m_isColor) {
			m_panelbackSpr.color = Color.black;
		} else {
			m_panelbackSpr.color = m_Color;
		}

		m_alpha0 = m_alpha;
		m_alpha1 = 1.0f;
		m_time = 0.0f;
		m_span = sec;

		if (!m_isfading) {
			StartCoroutine( IFade() );
		}
	
		m_isfading = true;

	}


	IEnumerator IFade() {

		m_GmFadeBack.SetActive ( true );

		while ( m_time >= 0.0f && m_span > 0.0f && m_time < m_span ) {
			// Example: fading from 0 to 1 over 0.5 s, at m_time 0.25 the alpha is 0.5.
			m_alpha = Mathf.Lerp( m_alpha0, m_alpha1, m_time / m_span );
			m_time += Time.deltaTime;
			yield return 0;
		}
		m_alpha = m_alpha1;
		yield return 0;

		// A fade requested after the loop ended restarts the coroutine for the new target.
		if ( m_alpha != m_alpha1 ) {
			StartCoroutine( IFade() );
			yield break;
		}

		// The back object is hidden only after a fade that ends fully clear.
		if ( m_alpha < float.Epsilon) {
			m_GmFadeBack.SetActive( false );
		}

		m_isfading = false;
		m_isColor = false;

	}


    public void Flash(Color color, float sec = 0.5f, float alpha = 0.6f) {
        m_panelbackSpr.color = color;
        StartCoroutine(IFlash(sec, alpha));
    }


    /// <summary>
    /// フラッシュ演出コルーチン
    /// </summary>
    IEnumerator IFlash(float sec, float alpha) {


        m_GmFadeBack.SetActive(true);

        m_alpha0 = m_alpha;
        m_alpha1 = alpha;
        m_time = 0.0f;
        m_span = sec;
        // The flash alpha applies at once, is held for sec seconds, then drops to 0 and the back
        // object is hidden; m_time and m_span are shared with IFade.
        m_alpha = m_alpha1;
        while (m_time >= 0.0f && m_span > 0.0f && m_time < m_span)
        {
            m_time += Time.deltaTime;
            yield return 0;
        }
        m_alpha = 0;
        m_GmFadeBack.SetActive(false);
        m_isColor = false;

    }

}
