/*
 * Persistent singleton registry of every MenuBase, to which menus add themselves in Awake. Type
 * queries return the first match in registration order. A window is a menu whose m_MenuWindow is a
 * MenuWindow or a subclass of it. Delayed opens set m_WinOpen, stop this manager's running
 * coroutines so only one request is pending, and poll each frame until no window is active before
 * opening. m_AllClose is raised during closing sweeps so that open requests arriving then are
 * dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : SingletonMonoBehaviour<MenuManager> {
	// MenuBaseList.
	public List<MenuBase>	m_MenuBaseList;

	[SerializeField]
	private bool	m_AllClose = false;

	[SerializeField]
	private bool	m_WinOpen = false;

	public void Awake() {
		// A second instance destroys only this component, not its GameObject.
		if( this != SingletonMonoBehaviour<MenuManager>.Instance ) {
			Destroy( this );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}

	// 追加 更新.
	public void Add( MenuBase menuBase ) {
		if( m_MenuBaseList == null ) {
			m_MenuBaseList = new List<MenuBase>();
		}
		m_MenuBaseList.Add( menuBase );
		DebugCommon.Log("MenuBase Add");
	}
	public void Remove( MenuBase menuBase ) {
		if( m_MenuBaseList != null ) {
			m_MenuBaseList.Remove( menuBase );
			DebugCommon.Log("MenuBase Remove");
		}
	}
	// 削除.
	public void Clear() {
		if( m_MenuBaseList != null ) {
			m_MenuBaseList.Clear();
		}
	}
	// 標準外の禁止判定に利用.
	public int GetActiveCnt(){
		int	_cnt = 0;
		// Destroyed menus compare equal to null and are removed, and i steps back so the entry
		// that shifted into slot i is still checked. Example: in [A, destroyed, B], slot 1 is
		// removed, i returns to 1 and B is counted.
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if(  m_MenuBaseList[i] == null ){
				Remove( m_MenuBaseList[i] );
				i--;
			}
			else if(m_MenuBaseList[i].IsActive()){
				_cnt++;
			}
		}
		return	_cnt;
	}

	///Close判定 Open予約時に利用.
	public bool	IsMenuClass< ClassType >(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				return true;
			}
		}
		return false;
	}
	// Get判定↑に紐付け path:UIRoot_5/MenuClass
	public ClassType GetMenuClassActive< ClassType >(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				return	m_MenuBaseList[i].GetComponent<ClassType>();
			}
		}
		return	default(ClassType);
	}

	// アクティブ判定.
	public bool IsMenuClassActive< ClassType >(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				// Only the first menu of the type is consulted, even if a later one is active.
				return m_MenuBaseList[i].IsActive();
			}
		}
		return false;
	}

	// Windshアクティブ判定.
	public bool IsWindowActive(){
		// While a delayed open is pending, a window counts as active before it is shown.
		if( m_WinOpen ) {
			return	true;
		}
		return	IsWindowActive_Check();
	}
	public bool IsWindowActive_Check(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if(  m_MenuBaseList[i] == null ){
				Remove( m_MenuBaseList[i] );
				i--;
			}
			else if( m_MenuBaseList[i].m_MenuWindow is MenuWindow ) {
				if(m_MenuBaseList[i].IsActive()) {
					return true;
				}
			}
		}
		return false;
	}

	// Window予約関数.
	public void DeleyOpen_OtherStart(){
		// Lets outside code mark an open as pending; it also cancels any delayed open this manager
		// is running.
		m_WinOpen = true;
		this.StopAllCoroutines();
	}
	public void DeleyOpen_OtherEnd(){
		m_WinOpen = false;
	}
	// Windows Open.
	public bool MenuOpen< ClassType >(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				m_MenuBaseList[i].Open();
				return true;
			}
		}
		return false;
	}

	// ReOpen.
	public void ReOpen< ClassType >(){
		// Closes the first menu of the type and opens it again once it has gone inactive; the
		// request is dropped during a closing sweep.
		if( m_AllClose ) {
			return;
		}
		m_WinOpen = true;
		this.StopAllCoroutines();
		StartCoroutine( _ReOpen<ClassType>() );
	}
	// ReOpen.
	IEnumerator _ReOpen< ClassType >(){
		bool	check = false;
		int 	i=0;
		for( ; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				// Calls only the window's CloseMenu, so subclass OnTapClose and SelectClose logic
				// is skipped.
				m_MenuBaseList[i].m_MenuWindow.CloseMenu();
				check = true;
				break;
			}
		}
		if( m_AllClose ) {
			yield break;
		}

		if( check == false ) {
			DebugCommon.Log("MenuManager ReOpen : Close Error! Window is none.");
			m_WinOpen = false;
			yield break;
		}
		// ReOpen予約動作.
		while( true ) {
			yield return	0;
			if( !this.IsMenuClassActive<ClassType>() ) {
				break;
			}
		}
		// i still points at the menu found before the wait.
		m_MenuBaseList[i].Open();
		m_WinOpen = false;
	}

	// 予約Open.
	public void DeleyOpen< ClassType >(){
		if( m_AllClose ) {
			return;
		}
		m_WinOpen = true;
		this.StopAllCoroutines();
		StartCoroutine( _DeleyOpen<ClassType>() );
	}
	IEnumerator _DeleyOpen< ClassType >(){
		while( true ) {
			// The first yield gives closing windows a frame to change state before the check.
			yield return 0;
			if(!IsWindowActive_Check()) {
				break;
			}
		}
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				m_MenuBaseList[i].Open();
				m_WinOpen = false;
				yield break;
			}
		}
		DebugCommon.Log("MenuManager DeleyOpen : Window is none.");
		m_WinOpen = false;
	}
	// 予約Open.
	public int IsMenuIndex(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i].m_MenuWindow is MenuWindow ) {
				if(m_MenuBaseList[i].IsActive()) {
					return i;
				}
			}
		}
		DebugCommon.Log("MenuManager IsMenuIndex : Search Error. ClassType is none?");
		return -1;
	}
	public int IsMenuIndex_Select< ClassType >(){
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if( m_MenuBaseList[i] is ClassType ) {
				return i;
			}
		}
		DebugCommon.Log("MenuManager IsMenuIndex_Select : Search Error. ClassType is none?");
		return -1;
	}
	public void DeleyOpenIndex( int index ){
		if( m_AllClose ) {
			return;
		}
		if( m_MenuBaseList == null ) {
			DebugCommon.Log("MenuManager DeleyOpenIndex : MenuBaseList is none.");
			return;
		}
		if( index >= m_MenuBaseList.Count || index < 0 ) {
			DebugCommon.Log("MenuManager DeleyOpenIndex : Index Error. index:" + index);
			return;
		}
		if(  m_MenuBaseList[index] == null ){
			DebugCommon.Log("MenuManager DeleyOpenIndex : MenuBaseList Error. Remove?");
			return;
		}

		m_WinOpen = true;
		this.StopAllCoroutines();
		// The string form of StartCoroutine is used so the index can be passed as the single
		// argument.
		StartCoroutine( "_DeleyOpenIndex", index );
	}
	IEnumerator _DeleyOpenIndex( int index ){
		MenuBase	menu = m_MenuBaseList[index];
		while( true ) {
			yield return 0;
			if(!IsWindowActive_Check()) {
				break;
			}
		}
		// The menu is taken before waiting, so a list that shrinks meanwhile cannot change which
		// menu opens.
		if( menu != null ) {
			menu.Open();
		}
		m_WinOpen = false;
	}

	// 全Close.
	public void AllClose(){
		// Opens triggered during the OnTapClose calls are ignored until the flag is reset at the
		// end.
		m_AllClose = true;
		m_WinOpen = false;
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if(m_MenuBaseList[i].IsActive()) {
				m_MenuBaseList[i].OnTapClose();
			}
		}
		m_AllClose = false;
	}
	// Windowのみ Close.
	public void WinClose() {
		// Closes only the first active window. m_WinOpen is cleared only when no active window was
		// found.
		m_AllClose = true;

		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if(  m_MenuBaseList[i] == null ){
				Remove( m_MenuBaseList[i] );
				i--;
			}
			else if( m_MenuBaseList[i].m_MenuWindow is MenuWindow ) {
				if(m_MenuBaseList[i].IsActive()) {
					m_MenuBaseList[i].OnTapClose();
					m_AllClose = false;
					return;
				}
			}
		}
		DebugCommon.Log("MenuManager WinClose : Active Window is none.");
		m_AllClose = false;
		m_WinOpen = false;
	}
	/// <summary>
	/// Starts a window's close transition without OnTapClose, so subclass close logic does not run.
	/// </summary>
	public void WinTempClose() {
		for( int i=0; i<m_MenuBaseList.Count; i++ ) {
			if(  m_MenuBaseList[i] == null ){
				Remove( m_MenuBaseList[i] );
				i--;
			}
			else if( m_MenuBaseList[i].m_MenuWindow is MenuWindow ) {
				if(m_MenuBaseList[i].IsActive()) {
					m_MenuBaseList[i].m_MenuWindow.CloseMenu();
					return;
				}
			}
		}
		DebugCommon.Log("MenuManager WinTempClose : Active Window is none.");
	}
	// 他ウィンドウをClose()して Openする.
	public void DeleyCreateOpen< ClassType >( EventDelegate.Callback WindowCreate ) {
		if( m_AllClose ) {
			return;
		}
		m_WinOpen = true;
		this.StopAllCoroutines();
		StartCoroutine( _DeleyCreateOpen< ClassType >( WindowCreate ) );
	}
	// 他ウィンドウをClose()して Openする.
	IEnumerator _DeleyCreateOpen< ClassType >( EventDelegate.Callback WindowCreate ) {
		// Closes the current window, waits until no window is active, then opens an existing menu
		// of the type or calls WindowCreate to build one.
		WinClose();
		while( true ) {
			yield return 0;
			if(!SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) {
				break;
			}
		}

		if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ClassType>()) {
			WindowCreate.Invoke();
		}
		m_WinOpen = false;
	}
	// 他Openをに一時待たせて Openする.
	public void DeleyCreateOpen_T< ClassType >( EventDelegate.Callback WindowCreate ) {
		if( m_AllClose ) {
			return;
		}
		m_WinOpen = true;
		this.StopAllCoroutines();
		StartCoroutine( _DeleyCreateOpen_T< ClassType >( WindowCreate ) );
	}
	IEnumerator _DeleyCreateOpen_T< ClassType >( EventDelegate.Callback WindowCreate ) {
		// Same sequence as _DeleyCreateOpen, but it closes with WinTempClose and so skips
		// OnTapClose.
		WinTempClose();
		while( true ) {
			yield return 0;
			if(!SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) {
				break;
			}
		}

		if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ClassType>()) {
			WindowCreate.Invoke();
		}
		m_WinOpen = false;
	}
	// Close() → Open.
	public void CreateOpen< ClassType >( EventDelegate.Callback WindowCreate ) {
		if( m_AllClose ) {
			return;
		}
		m_WinOpen = true;
		this.StopAllCoroutines();
		StartCoroutine( _CreateOpen< ClassType >( WindowCreate ) );
	}
	IEnumerator _CreateOpen< ClassType >( EventDelegate.Callback WindowCreate ) {
		// Same steps as _DeleyCreateOpen_T.
		WinTempClose();
		while( true ) {
			yield return 0;
			if(!SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) {
				break;
			}
		}

		if(!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<ClassType>()) {
			WindowCreate.Invoke();
		}
		m_WinOpen = false;
	}

}
