/*
 * Shows or hides a tips panel and sets its text. Awake finds the Tips child and its TipsLabel by
 * path and starts the panel hidden.
 */
using UnityEngine;

public class TipsDisp : MonoBehaviour
{
	public GameObject			m_gmTips;	// ゲーム画面基礎オブジェ

	public GameObject			m_gmTipsLabel;
	public UILabel				m_uiLabelTips;

    void  Awake()
    {
		m_gmTips					= transform.Find("Tips").gameObject;

		m_gmTipsLabel				= transform.Find("Tips/TipsLabel").gameObject;
		m_uiLabelTips				= m_gmTipsLabel.GetComponent("UILabel") as UILabel;

		m_gmTips.SetActive( false );
    }

	// ゲームパネルアクティブ化　or　ディアクティブ化
    public void  SetActive( bool _sw )
	{
		// Unity's bool conversion skips a missing or destroyed panel.
		if( (bool)m_gmTips ) {	m_gmTips.SetActive( _sw );	}
    }

	// チップス文字列セット
    public void  SetTipsLabel( string _text )
	{
		if( m_uiLabelTips != null ){
			m_uiLabelTips.text = _text;
		}
	}

}
