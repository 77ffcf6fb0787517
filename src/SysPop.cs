/*
 * A modal system popup with one message label and six buttons. The SetBtn methods arrange the
 * buttons into layouts, and any tap handler records which button was pressed and closes the
 * window. Start binds the buttons, registers the popup with MenuManager, looks up the child
 * objects and then closes the window, so the popup starts hidden. Callers set the text and layout,
 * open it, poll IsShow, and read GetResult after it closes. In the Stay state, Update blinks the
 * label when blinking is on and routes the Android back key to a dismissing button.
 */
using UnityEngine;

public class SysPop : MenuBase {
	public enum RESULT {
		NONE ,							//何もなし
		BTN_CLOSE ,		 				//閉じるボタン
		BTN_RETRY ,		 				//再取得
		BTN_YES ,						//はい
		BTN_NO ,						//いいえ
	};

	public UILabel			m_mes;		 		//文
	public GameObject		m_close;			//閉じる
	public GameObject		m_retry;		 	//再取得
	public GameObject		m_yes;				//はい
	public GameObject		m_no;				//いいえ
	public GameObject		m_retryclose_close;	//閉じる
	public GameObject		m_retryclose_retry;	//再取得

	/// <summary>
	/// Set to NONE only in Start, and overwritten by each tap handler, so it keeps the last pressed
	/// button across later openings.
	/// </summary>
	private RESULT m_result;
	private bool   m_blink;
	private int    m_blinkcnt;
	//============================================================
	//Unity
	//============================================================
	// Use this for initialization
	protected override void Start () {
		base.Start();
		// The plain close button gets no callback here. Each of the other five sets m_result and
		// closes the window.
		SetBtnLink( "close" , null , null , true );
		SetBtnLink( "retry" , OnTapRetry , null , true );
		SetBtnLink( "yes" , OnTapYes , null , true );
		SetBtnLink( "no" , OnTapNo , null , true );
		SetBtnLink( "retryclose_close" , OnTapRetryClose_Close , null , true );
		SetBtnLink( "retryclose_retry" , OnTapRetryClose_Retry , null , true );

		OnOpen();
		BtnInitEnd();

		m_mes  = (FindAny<UILabel>("base/mes", null)	as UILabel);	

		m_close 				= FindObj( "base/close" );
		m_retry 				= FindObj( "base/retry" );
		m_yes 					= FindObj( "base/yes" );
		m_no 					= FindObj( "base/no" );
		m_retryclose_close 		= FindObj( "base/retryclose_close" );
		m_retryclose_retry 		= FindObj( "base/retryclose_retry" );

		m_result = RESULT.NONE;

		// Closing at the end of Start leaves the popup hidden until a caller opens it.
		m_MenuWindow.CloseMenu();
	}

	// Textを点滅
	void Update()
	{
		switch( m_MenuWindow.State ){
		case MenuListView.WindowState.Open:
			break;
		case MenuListView.WindowState.Stay:		//表示中
			if( m_blink ){
				if( m_mes != null ){
					// Counted in Update calls: the label shows for counts 0 to 34 and hides for 35
					// to 44. The count wraps at 45, giving 35 frames on and 10 off.
					if( m_blinkcnt < 35 ){
						m_mes.gameObject.SetActive( true );
					}else{
						m_mes.gameObject.SetActive( false );
					}
				}
				m_blinkcnt++;
				if( m_blinkcnt >= 45 ){
					m_blinkcnt = 0;
				}
			}
			break;
		case MenuListView.WindowState.Close:
			break;
		case MenuListView.WindowState.End:
			break;
		}

		// Runs every frame whatever the window state; the method itself ignores the key outside
		// Stay.
		AndroidEscape();
	}

	//アンドロイド エスケープ キー
	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			//安定状態でなければ何もしない
			return;
		}
		if( IsComm() )
		{
			return ;
		}
		// The SetBtn methods turn on at most one of these three buttons. When layouts are set
		// through them, only one handler runs per key press.
		if( m_close.activeSelf ){
			OnTapClose();
		}
		if( m_retryclose_close.activeSelf ){
			OnTapRetryClose_Close();
		}
		if( m_no.activeSelf ){
			OnTapNo();
		}
	}

	protected override void OnOpen()
	{
		// Registers only when MenuManager holds no SysPop yet, so reopening does not add it twice.
		if( !SingletonMonoBehaviour< MenuManager >.Instance.IsMenuClass< SysPop >() ){
			//追加
			SingletonMonoBehaviour< MenuManager >.Instance.Add( this );
		}

		if( m_mes != null ){
			m_mes.gameObject.SetActive( true );
		}
		// Restarts the blink cycle from its visible phase.
		m_blinkcnt = 0;
	}

	//============================================================
	//ユーザー処理
	//============================================================
	// 表示されているか
	public bool IsShow(){
		return SingletonMonoBehaviour< MenuManager >.Instance.IsMenuClassActive< SysPop >();
	}

	// 閉じる
	public void Close()
	{
		m_MenuWindow.CloseMenu();
	}

	/// @brief 結果を取得
	public RESULT GetResult()
	{
		return m_result;
	}

	// ボタン制御
	public void SetBtnNone()
	{
		// Each SetBtn method sets all six buttons, so a call replaces the previous layout instead
		// of adding to it.
		m_close.SetActive(false);
		m_retry.SetActive(false);
		m_yes.SetActive(false);
		m_no.SetActive(false);
		m_retryclose_close.SetActive(false);
		m_retryclose_retry.SetActive(false);
	}

	public void SetBtnClose()
	{
		m_close.SetActive(true);
		m_retry.SetActive(false);
		m_yes.SetActive(false);
		m_no.SetActive(false);
		m_retryclose_close.SetActive(false);
		m_retryclose_retry.SetActive(false);
	}

	public void SetBtnRetry()
	{
		m_close.SetActive(false);
		m_retry.SetActive(true);
		m_yes.SetActive(false);
		m_no.SetActive(false);
		m_retryclose_close.SetActive(false);
		m_retryclose_retry.SetActive(false);
	}

	public void SetBtnRetryClose()
	{
		m_close.SetActive(false);
		m_retry.SetActive(false);
		m_yes.SetActive(false);
		m_no.SetActive(false);
		m_retryclose_close.SetActive(true);
		m_retryclose_retry.SetActive(true);
	}

	public void SetBtnYN()
	{
		m_close.SetActive(false);
		m_retry.SetActive(false);
		m_yes.SetActive(true);
		m_no.SetActive(true);
		m_retryclose_close.SetActive(false);
		m_retryclose_retry.SetActive(false);
	}

	// Textを設定
	public void SetText( string text , bool blink = false )
	{
		// A null text becomes empty. The blink flag is read by Update each frame while the window
		// stays open.
		if( text == null ){
			text            = "";
		}

		if( m_mes != null ){
			m_mes.text = text;
		}
		m_blink		= blink;
	}

	// ボタン押下通知
	public  void  OnTapRetry()
	{
		if(SingletonMonoBehaviour<AudioManager>.Instance != null) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision");
		}
		m_result = RESULT.BTN_RETRY;
		m_MenuWindow.CloseMenu();
	}

	public  void  OnTapYes()
	{
		if(SingletonMonoBehaviour<AudioManager>.Instance != null) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision");
		}
		m_result = RESULT.BTN_YES;
		m_MenuWindow.CloseMenu();
	}

	public  void  OnTapNo()
	{
		if(SingletonMonoBehaviour<AudioManager>.Instance != null) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Cancel");
		}
		m_result = RESULT.BTN_NO;
		m_MenuWindow.CloseMenu();
	}

	public  void  OnTapRetryClose_Close()
	{
		if(SingletonMonoBehaviour<AudioManager>.Instance != null) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision");
		}
		m_result = RESULT.BTN_CLOSE;
		m_MenuWindow.CloseMenu();
	}

	public  void  OnTapRetryClose_Retry()
	{
		if(SingletonMonoBehaviour<AudioManager>.Instance != null) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision");
		}
		// Reports the same BTN_RETRY as the lone retry button, so callers cannot tell the two
		// apart by result.
		m_result = RESULT.BTN_RETRY;
		m_MenuWindow.CloseMenu();
	}
}
