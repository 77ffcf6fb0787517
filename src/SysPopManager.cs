/// <summary>
/// システムポップアップのマネージャ
/// </summary>
using UnityEngine;

public class SysPopManager : SingletonMonoBehaviour<SysPopManager> {

	/// <summary>
	/// Bound in Awake. When the popup object is missing it stays null, and every public method
	/// below then returns early or a default.
	/// </summary>
	[System.NonSerialized] public SysPop					m_SysPop;

	void Awake () {
		// A duplicate destroys only this component and returns before looking up the popup.
		if( this != SingletonMonoBehaviour<SysPopManager>.Instance ){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		Transform s_FadeManager;
		// Absolute path lookup: the FadeManager clone must already exist when this Awake runs.
		// Otherwise no popup is bound and no warning is logged.
		s_FadeManager = transform.Find( "/FadeManager(Clone)/Fade UI Root/PanelFore");
		if( s_FadeManager != null) {

			Transform     child_transform;
			GameObject    child_gameObject;
			
			child_transform		= s_FadeManager.transform.Find("SysPop");
			if( child_transform != null)
			{
				child_gameObject	= child_transform.gameObject;
				m_SysPop			= child_gameObject.GetComponent<SysPop>();
				// Recursively marks the popup and every descendant to survive scene loads along
				// with this manager.
				SetDontDestroy( child_gameObject);
			}
			
			// Warns only when the fade UI exists but has no SysPop child.
			if(child_transform == null) { DebugCommon.LogWarning("SysPopManager:cannot find SysPop");	}
		}
	}

	void Start() {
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
	
	//表示
	public void Show( TextUtility.ID textid, string addtext = "")
	{
		if( m_SysPop == null) return;
		// Each Show variant picks the button layout first; Open then sets the text and opens the
		// popup.
		m_SysPop.SetBtnClose();
		Open( textid, addtext);
	}
	
	public void ShowBtnRetry( TextUtility.ID textid, string addtext = "")
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnRetry();
		Open( textid, addtext);
	}
	
	public void ShowBtnRetryClose( TextUtility.ID textid, string addtext = "")
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnRetryClose();
		Open( textid, addtext);
	}

	public void ShowBtnYN( TextUtility.ID textid, string addtext = "")
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnYN();
		Open( textid, addtext);
	}
	public void ShowBtnNone( TextUtility.ID textid, string addtext = "")
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnNone();
		Open( textid, addtext);
	}

	//直接テキストを表示する
	public void ShowText( string text)
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnClose();
		m_SysPop.SetText( text, false);
		m_SysPop.Open();
	}

	public void ShowTextYN( string text)
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnYN();
		m_SysPop.SetText( text, false);
		m_SysPop.Open();
	}

	//開く
	private void Open(TextUtility.ID textid, string addtext = "")
	{
		bool shopping = false;
		// Only the purchase-connect text passes true as SetText's second argument; every other id
		// and the ShowText variants pass false.
		if(textid == TextUtility.ID.PURCHASE_CONNECT)
		{
			shopping = true;
		}
		m_SysPop.SetText(TextUtility.GetText(textid) + addtext, shopping);
		m_SysPop.Open();
	}

	
	//閉じる
	public void Close()
	{
		if( m_SysPop == null) return;
		m_SysPop.Close();
	}

	//表示中？
	public bool IsShow() 
	{
		if( m_SysPop == null) return false;
		return m_SysPop.IsShow();
	}
	
	//ポップアップの結果を取得
	public SysPop.RESULT GetResult()
	{
		// With no popup bound, the result reported is NONE.
		if( m_SysPop == null) return SysPop.RESULT.NONE;
		return m_SysPop.GetResult();
	}
	
	public void SetBtnNone()
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnNone();
	}
	public void SetBtnClose()
	{
		if( m_SysPop == null) return;
		m_SysPop.SetBtnClose();
	}
}
