/*
 * Base for NGUI screens. On Awake it collects every UILabel and ButtonBase under its GameObject
 * into two lists, including inactive ones, unless a list is already non-null. Subclasses then
 * reach children by GameObject name through SetLabelText and SetBtnLink. Both scan the list, act
 * on the first exact name match, and log when nothing matches. EventInit attaches four shared
 * validity checks to every collected button. BtnInitEnd drops the button list, and after that
 * button linking and EventInit do nothing until ButtonInit runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIBase : MonoBehaviour {
	
	public enum Align
	{
		Center,
		Top,
		Bottom,
		Left,
		Right,
	};

	public Align			m_Align	    = Align.Center;
    public Vector2          m_PosOffset = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// Unity serializes these public lists, so one that arrives non-null (for example filled in the
    /// Inspector) is kept as is by LabelInit or ButtonInit, and no child search runs.
    /// </summary>
    public List<UILabel>    m_LabelList;
    public List<ButtonBase> m_ButtonList;

    //----------------------------------------------------------------------
    // 初期化
    //----------------------------------------------------------------------
    protected virtual void Awake(){
        // A subclass that calls base.Awake first has both lists ready before its own name lookups
        // run.
        LabelInit();
        ButtonInit();
    }

    //----------------------------------------------------------------------
    // アライン設定
    //----------------------------------------------------------------------
    private void SetPosition(){
		
	}

    //----------------------------------------------------------------------
    // 表示切替
    //----------------------------------------------------------------------
    public void SetActive( bool vis ) {
        gameObject.SetActive( vis );
    }

    //----------------------------------------------------------------------
    // 表示されているか
    //----------------------------------------------------------------------
    public bool IsActive(){
        return gameObject.activeSelf;
    }

    //----------------------------------------------------------------------
    // ラベルリスト初期化
    //----------------------------------------------------------------------
    protected virtual void LabelInit() {
        if( m_LabelList != null ) {
            return;
        }
        m_LabelList	= new List<UILabel>();
        // The true argument includes inactive children, so labels on hidden panels are found too;
        // the search also covers this GameObject itself.
        UILabel[] labels = gameObject.GetComponentsInChildren< UILabel>( true );
        for(int i = 0; i < labels.Length; i++) {
            m_LabelList.Add( labels[ i ] );
        }
    }

    //----------------------------------------------------------------------
    // ラベルテキストを設定
    //----------------------------------------------------------------------
    protected void SetLabelText( string lblname, string _text ){
        if( m_LabelList == null ){
            return;
        }
        // An empty name returns quietly, without the not-found log below.
        if( lblname.Equals( string.Empty ) ){
            return;
        }

        // Names are compared exactly and only the first match is changed; later labels with the
        // same name keep their text.
        foreach( UILabel lb in m_LabelList ){
            if( lb.name.Equals( lblname ) ){
                lb.text	= _text;
                return;
            }
        }
        // Reached only when no label name matches, and then the call changes nothing.
        DebugCommon.Log( "SetLabelText [ " + lblname + " ] was not found." );
    }

    //----------------------------------------------------------------------
    // ボタンリスト初期化
    //----------------------------------------------------------------------
    protected virtual void ButtonInit() {
        if( m_ButtonList != null ) {
            return;
        }
        m_ButtonList = new List< ButtonBase >();
        ButtonBase[] buttons = gameObject.GetComponentsInChildren< ButtonBase >( true );
        for( int i = 0; i < buttons.Length; i++) {
            m_ButtonList.Add( buttons[ i ] );
        }
    }

    //----------------------------------------------------------------------
    // ボタン操作リンク
    //----------------------------------------------------------------------
    protected void SetBtnLink( string btnname, EventDelegate.Callback tapcall = null, ButtonBase.valid valcall = null ){
        if( m_ButtonList == null ){
            return;
        }
        if( btnname.Equals( string.Empty ) ){
            return;
        }

        foreach( ButtonBase buttonObj in m_ButtonList ){
            if( buttonObj.name.Equals( btnname ) ){
                // Either callback may be null, so a caller can attach only a tap handler or only a
                // validity check; with both null a matched button is left unchanged.
                if( tapcall != null ){
                    buttonObj.AddOnTapEvent( tapcall );
                }
                if( valcall != null ){
                    buttonObj.SetValidEvent( valcall );
                }
                return;
            }
        }
        DebugCommon.Log( "SetBtnLink [ " + btnname + " ] was not found." );
    }

    //----------------------------------------------------------------------
    // 全ボタンに基本の有効判定イベントをセット
    //----------------------------------------------------------------------
    public void EventInit() {
        if( m_ButtonList == null ){
            return;
        }

        foreach( ButtonBase buttonObj in m_ButtonList ){
            // Each button passes its own instance methods, so the checks read that button's state;
            // SetValidEvent receives them in this fixed order.
            buttonObj.SetValidEvent( new ButtonBase.valid( buttonObj.IsComm ) );				// 通信中かをチェック
            buttonObj.SetValidEvent( new ButtonBase.valid( buttonObj.IsSceneChange ) );			// シーン切替ボタン制御
            buttonObj.SetValidEvent( new ButtonBase.valid( buttonObj.IsShare ) );				// 共有確認ダイアログ表示中か判定
            buttonObj.SetValidEvent( new ButtonBase.valid( buttonObj.IsSysPopShow ) );			// システムポップアップ表示中か判定
        }
    }

    //----------------------------------------------------------------------
    // ボタンリストの解放
    //----------------------------------------------------------------------
    protected void BtnInitEnd(){
        // After this, SetBtnLink and EventInit return at once, while ButtonInit would rebuild the
        // list from the children because its null check no longer stops it.
        m_ButtonList = null;
    }

}
