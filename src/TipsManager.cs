/*
 * Owns the tips panel under the persistent fade UI. Awake keeps one instance and marks the panel
 * to survive scene loads, and Start binds the message selector, popup and label. The methods then
 * pass the selected tip text to the label and toggle visibility.
 */
using UnityEngine;



public class TipsManager : SingletonMonoBehaviour<TipsManager>
{
	[System.NonSerialized] public GameObject				    m_gmParent;
	[System.NonSerialized] public UILabel					    m_uiLabelTips;
	[System.NonSerialized] public TipsMessageSel			m_TipsMesSel;
	[System.NonSerialized] public TipsDisp					    m_TipsDisp;
	
	//コンストラクタ（最初の1回だけ作られる）
	public TipsManager() {	}
	
	void Awake ()
	{
		// インスタンスがあれば、自身を削除する
		if( this != SingletonMonoBehaviour<TipsManager>.Instance ){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		// Find returns null when the path is absent, and .gameObject then throws, so the
		// FadeManager clone must exist before this Awake.
		m_gmParent = transform.Find("/FadeManager(Clone)/Fade UI Root/PanelTips").gameObject;
		SetDontDestroy( m_gmParent);
	}
	
	void Start()
	{
		m_TipsMesSel = this.gameObject.AddComponent<TipsMessageSel>();
		
		GameObject tipsPop = m_gmParent.transform.Find("TipsPop").gameObject;
		m_TipsDisp = (tipsPop.GetComponent("TipsDisp") as TipsDisp);
		
		GameObject tipsLabel = m_gmParent.transform.Find("TipsPop/Tips/TipsLabel").gameObject;
		m_uiLabelTips = (tipsLabel.GetComponent("UILabel") as UILabel);
	}
	
	void SetDontDestroy( GameObject g)
	{
		DontDestroyOnLoad( g);
		for( int i=0; i<g.transform.childCount; i++)
		{
			Transform e = g.transform.GetChild(i);
			SetDontDestroy( e.gameObject);
		}
	}
	
	//表示　非表示
	public void SetActive( bool _sw )
	{
		// Unity's bool conversion also treats a destroyed TipsDisp as absent.
		if(m_TipsDisp)
		{
			m_TipsDisp.SetActive( _sw);
		}
	}
	
	//テキストタイプ　選択
	public void SetTipsMesType( TipsMessageSel.TYPE _type )
	{
		if( m_TipsMesSel != null)
			m_TipsMesSel.SetTipsMessageType( _type);
	}
	
	//表示するテキストを設定
	public void SetTipsMes()
	{
		// Calls made before Start has bound the components are ignored by these null checks.
		if( m_TipsMesSel != null)
		{
			string text = m_TipsMesSel.GetTipsMessage();
			SetTipsLabel( text );
		}
	}
	
	// TIPSラベル　設定
	public void SetTipsLabel( string _text )
	{
		if( m_uiLabelTips != null)
			m_uiLabelTips.text = _text;
	}
}
