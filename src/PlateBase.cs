/*
 * Gives a panel name-based access to the UILabels and ButtonBases below it. Awake collects both
 * into lists built once, including inactive objects. SetLabelText, SetLabelActive and SetBtnLink
 * then act on the first entry whose GameObject name matches, and log when none does. EventInit
 * adds the shared blocking predicates to every collected button. BtnInitEnd drops the button list,
 * after which the button helpers return without effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlateBase : MonoBehaviour
{
	// リスト確保
	protected List<UILabel>				m_LabelList;
	protected List<ButtonBase>			m_ButtonList;
	
	protected virtual void Awake()
	{
		LabelInit();
		ButtonInit();
	}

	public void SetActive(bool vis)
	{
		gameObject.SetActive(vis);
	}
    public bool IsActive()
    {
		return (gameObject.activeSelf);
    }

	//ラベル処理
	protected virtual void LabelInit()
	{
		if (m_LabelList != null)return;
		m_LabelList = new List<UILabel>();
		// Passing true also gathers labels on inactive objects, so they can be filled before being
		// shown.
		UILabel []lbls = gameObject.GetComponentsInChildren<UILabel>( true );
		for(int i=0;i<lbls.Length;i++)
		{
			m_LabelList.Add(lbls[i]);
		}
	}
	protected void SetLabelText(string lblname, string _text)
	{
		if (m_LabelList == null)return;
		// An empty name returns silently; the name must not be null, since Equals is called on it.
		if (lblname.Equals(string.Empty))return;
		foreach( UILabel label in m_LabelList )
		{
			// Only the first label with the name is changed; later duplicates are left alone.
			if ( ! label.name.Equals( lblname ) )continue;
			label.text = _text;
			return;
		}
		DebugCommon.Log( "SetLabelText [ " + lblname + " ] was not found." );
	}
	protected void SetLabelActive(string lblname, bool vis )
	{
		if (m_LabelList == null)return;
		if (lblname.Equals(string.Empty))return;
		foreach( UILabel label in m_LabelList )
		{
			if ( ! label.name.Equals( lblname ) )continue;
			label.gameObject.SetActive( vis );
			return;
		}
		DebugCommon.Log( "SetLabelActive [ " + lblname + " ] was not found." );
	}
	
	//ボタン処理
	protected virtual void ButtonInit()
	{
		if (m_ButtonList != null)return;
 		m_ButtonList = new List<ButtonBase>();
		ButtonBase [] btns = gameObject.GetComponentsInChildren<ButtonBase>( true );
		for(int i=0;i<btns.Length;i++)
		{
			m_ButtonList.Add( btns[i] );
		}
	}

	// イベントを渡す
	public void SetBtnLink(string btnname, EventDelegate.Callback tapcall = null, ButtonBase.valid valcall = null, bool IsTuto = false )
	{
		if (m_ButtonList == null)return;
		if (btnname.Equals(string.Empty))return;
		foreach( ButtonBase btn in m_ButtonList )
		{
			if ( ! btn.name.Equals( btnname ) )continue;
			// Each argument is optional: a null callback or predicate is skipped, and IsTuto can
			// only turn tutorial passing on.
			if (tapcall != null)	btn.AddOnTapEvent(tapcall);
			if (valcall != null)	btn.SetValidEvent(valcall);
			if(IsTuto)				btn.TutoBtnOn();
			return;
		}
		DebugCommon.Log( "SetBtnLink [ " + btnname + " ] was not found." );
	}

	public void SetAllBtnValidEvent(ButtonBase.valid valcall)
	{
		if (m_ButtonList == null)return;
		if (valcall == null)return;
		foreach( ButtonBase btn in m_ButtonList )
		{
			btn.SetValidEvent(valcall);
		}
	}

	// Awakeで呼ぶと全ボタンに禁止条件を付けられる
	public void EventInit()
	{
		if (m_ButtonList == null)return;
		foreach( ButtonBase btn in m_ButtonList )
		{
			// Each button gets the same eight checks; their order only decides which ones run
			// before the first failing one in ButtonBase.Update.
			btn.SetValidEvent( btn.IsComm );
			btn.SetValidEvent( btn.IsSceneChange );
			btn.SetValidEvent( btn.IsAdMovie );
			btn.SetValidEvent( btn.IsJewelBuy );
			btn.SetValidEvent( btn.IsShare );
			btn.SetValidEvent( btn.IsSysPopShow );
            btn.SetValidEvent(btn.IsTutorial);
            btn.SetValidEvent(btn.IsRestart);
        }
	}
    /// <summary>
    /// ボタンの時間がかかる初期化が終了したら呼ぶ
    /// </summary>
    public void BtnInitEnd()
    {
        // After this, SetBtnLink, SetAllBtnValidEvent and EventInit find no list and return;
        // predicates already given to buttons stay in effect.
        m_ButtonList = null;
    }

}
