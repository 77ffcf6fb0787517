/*
 * Base component for one menu screen. Awake makes sure a window transition component exists,
 * registers the menu with MenuManager and caches every child UILabel. Start caches every child
 * ButtonBase and attaches shared validators, so buttons react only while the window has settled.
 * Subclasses then use name-based helpers to attach tap handlers, validators, sprites and texts.
 * Open calls the OnOpen hook and then shows the window. Closing runs through OnTapClose to the
 * window's CloseMenu, triggered by a close-named button or by AndroidEscape.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBase : MonoBehaviour {

	/// <summary>
	/// Transition component whose State gates every cached button through IsEnable; when it is
	/// null, IsEnable reports true.
	/// </summary>
	public MenuListView		m_MenuWindow;
	/// <summary>
	/// Button that AndroidEscape requires to be present and enabled; if left unassigned, the first
	/// child button named "close" or "Button_Close" fills it.
	/// </summary>
	public ButtonBase		m_CloseButton;
	/// <summary>
	/// Objects switched as a group by SetActive(int, bool), where one index gets the opposite of
	/// all the others.
	/// </summary>
	public List<GameObject>	m_ActiveList = new List<GameObject>();

	/// <summary>
	/// Filled in BtnListInit. Set to null by BtnInitEnd, after which every name-based button helper
	/// returns early and GetButton returns null.
	/// </summary>
	protected List<ButtonBase>	m_ButtonList = new  List<ButtonBase>();
	protected List<UILabel>		m_LabelList = new List<UILabel>();

	// 初期化.
	protected virtual void Awake() {
		// A menu without a window assigned in the inspector gets the animator-driven window, so
		// transitions follow the "AnimState" parameter.
		if( m_MenuWindow == null ) {
			m_MenuWindow = gameObject.AddComponent<MenuWindow_Anim>();
		}
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);
		// Labels are cached in Awake, before Start, so the label helpers work earlier than the
		// button helpers.
		LabelInit();
	}

	protected virtual void Start() {
		// Buttons are cached only here, so the button helpers find nothing when called from Awake.
		BtnListInit();
	}

	// アクティブ判定.
	public virtual bool IsActive() {
		return gameObject.activeSelf;
	}

	// 遷移中判定.
	public virtual bool IsEnable() {
		if( m_MenuWindow == null ) {
			return true;
		}
		// Any state other than Stay (Open, Close, End) counts as a transition, and all buttons
		// validated by this method are refused.
		if( m_MenuWindow.State != MenuListView.WindowState.Stay ) {
			return false;
		}
		return	true;
	}

	// MenuBase 個別設定.
	public virtual void SetActive( int no, bool activeSw = true ) {
		// Example: three entries, no=1, activeSw=true turns entry 1 on and entries 0 and 2 off;
		// activeSw=false inverts that; a no outside the range sets every entry to !activeSw.
		for( int i=0; i<m_ActiveList.Count; i++ ) {
			if( i == no ) {
				m_ActiveList[i].SetActive( activeSw );
			}
			else {
				m_ActiveList[i].SetActive( !activeSw );
			}
		}
	}

	/// Front系共通関数.
	// Open開始.
	public virtual void Open() {
		// OnOpen runs before the window starts its transition, so subclass content is set before
		// the menu appears.
		OnOpen();
        m_MenuWindow.SetActive(true);
	}
	protected virtual void OnOpen() {

	}
	protected virtual void AndroidEscape(){
		// Each guard returns silently. The menu closes only on the Android back key with an
		// enabled close button, no system popup, no jewel purchase, a tutorial that allows it, no
		// ad movie, no open network connection, and a window in Stay. SelectClose then runs before
		// OnTapClose.
		if( !SystemInput.IsAndroidEscape() ) {
			return;
		}
		if( m_CloseButton == null ) {
			return;
		}
		if( !m_CloseButton.IsBtnEnable() ) {
			return;
		}
		if( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() ) {
			return;
		}
		if( GHData.Doc.IsJewelBuy() ) {
			return;
		}
		//チュートリアル用
		if(AppData.Doc.IsTutorial() && !AppData.Doc.IsTutorialAndroidEscape()) {
			return;
		}
		if(GHData.Doc.IsAdMovie()) {
			return;
		}
		//通信中判定
		if( IsComm() ) {
			return;
		}
		if( m_MenuWindow.State != MenuListView.WindowState.Stay ) {
			return;
		}

		SelectClose();
		OnTapClose();
	}
	// 終了.
	public virtual void OnTapClose() {
		// Starts the window's close transition; the window deactivates the menu object once it
		// reaches End.
		m_MenuWindow.CloseMenu();
	}
	/// <summary>
	/// Empty hook for subclasses; runs alongside OnTapClose from close buttons and the back key.
	/// </summary>
	public virtual void SelectClose() {
	}

	protected virtual void BtnListInit() {
		// Passing true includes inactive children, so buttons on hidden sub-panels are cached too.
		ButtonBase[] parts = gameObject.GetComponentsInChildren<ButtonBase>(true);

		// Mesgバリデート.
		for( int i=0; i<parts.Length; i++ ) {
			// Every button gets this menu's IsEnable plus five of its own checks, which ties
			// button input to the window transition state.
			parts[i].SetValidEvent( new ButtonBase.valid( IsEnable ) );
			parts[i].SetValidEvent( new ButtonBase.valid( parts[i].IsComm ) );
			parts[i].SetValidEvent( new ButtonBase.valid( parts[i].IsSceneChange ) );
			parts[i].SetValidEvent( new ButtonBase.valid( parts[i].IsShare ) );
			parts[i].SetValidEvent( new ButtonBase.valid( parts[i].IsTutorial ) );
			parts[i].SetValidEvent( new ButtonBase.valid( parts[i].IsRestart ) );
			// close追従.
			if( parts[i].name.Equals("close") || parts[i].name.Equals("Button_Close") ) {
				parts[i].AddOnTapEvent( new EventDelegate.Callback( this.OnTapClose ) );
				parts[i].AddOnTapEvent( new EventDelegate.Callback( this.SelectClose ) );
				parts[i].SeCansel();
				if( m_CloseButton == null ) {
					m_CloseButton = parts[i];
				}
			}
			m_ButtonList.Add(parts[i]);
		}
	}

	/// <summary>
	/// Affects only the first button with an exact name match and logs when none matches; an empty
	/// name is ignored without a log.
	/// </summary>
	protected void SetBtnLink( string btnname, EventDelegate.Callback tapcall = null, ButtonBase.valid valcall = null, bool IsTuto = false){
		if( m_ButtonList == null ) {
			return;
		}
		if( btnname.Equals(string.Empty) ){
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(!btn.name.Equals(btnname)) continue;
			if(tapcall != null) btn.AddOnTapEvent(tapcall);
			if(valcall != null) btn.SetValidEvent(valcall);
			if(IsTuto) btn.TutoBtnOn();
			return;
		}
		DebugCommon.Log("SetBtnLink [ " + btnname + " ] was not found.");
	}
	protected void SetAllBtnLink( ButtonBase.valid valcall){
		if( m_ButtonList == null ) {
			return;
		}
		if( valcall == null ) {
			DebugCommon.Log("SetAllBtnLink  valcall is null.");
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			btn.SetValidEvent(valcall);
		}
	}
	/// <summary>
	/// Unlike SetBtnLink, this affects every button with the name, never logs and does not reject
	/// an empty name.
	/// </summary>
	protected void SetAllBtnEvent( string btnname, EventDelegate.Callback tapcall = null, bool IsTuto = false){
		if( m_ButtonList == null ) {
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(!btn.name.Equals(btnname)) continue;
			if(tapcall != null) btn.AddOnTapEvent(tapcall);
			if(IsTuto) btn.TutoBtnOn();
		}
	}
	protected void SetAllBtnValid( string btnname, ButtonBase.valid valcall = null, bool IsTuto = false){
		if( m_ButtonList == null ) {
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(!btn.name.Equals(btnname)) continue;
			if(valcall != null) btn.SetValidEvent(valcall);
			if(IsTuto) btn.TutoBtnOn();
		}
	}
	/// <summary>
	/// Adds three more validators to every cached button. It must run before BtnInitEnd, otherwise
	/// the list is null and nothing happens.
	/// </summary>
	protected virtual void SetSyspopCheck() {
		if( m_ButtonList == null ) {
			return;
		}
		foreach(ButtonBase btn in m_ButtonList) {
			btn.SetValidEvent( new ButtonBase.valid( btn.IsSysPopShow ) );
			btn.SetValidEvent( new ButtonBase.valid( btn.IsAdMovie ) );
			btn.SetValidEvent( new ButtonBase.valid( btn.IsJewelBuy ) );
		}
	}
	/// <summary>
	/// enabtn chooses between the normal and the disabled sprite setter; only the first match is
	/// changed.
	/// </summary>
	protected void SetBtnSprite( string btnname, string imgname, bool enabtn = true ){
		if( m_ButtonList == null ) {
			return;
		}
		if( btnname.Equals(string.Empty) ){
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(btn.name.Equals(btnname)){
				if(enabtn) {
					btn.SetBtnSprite(imgname);
				}
				else {
					btn.SetBtnSprite_Disable(imgname);
				}
				return;
			}
		}
		DebugCommon.Log("SetBtnSprite  Button is none?  btnname:" + btnname);
	}
	protected void SetAllBtnSprite( string btnname, string imgname, bool enabtn = true ){
		if( m_ButtonList == null ) {
			return;
		}
		if( btnname.Equals(string.Empty) ){
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(btn.name.Equals(btnname)){
				if(enabtn) {
					btn.SetBtnSprite(imgname);
				}
				else {
					btn.SetBtnSprite_Disable(imgname);
				}
			}
		}
	}
	protected void SetBtnText( string btnname, string _text ){
		if( m_ButtonList == null ) {
			return;
		}
		if( btnname.Equals(string.Empty) ){
			return;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(btn.name.Equals(btnname)){
				btn.SetLblText(_text);
				return;
			}
		}
		DebugCommon.Log("SetBtnText  Button is none?  btnname:" + btnname);
	}
	/// <summary>
	/// Returns null when the list was released, the name is empty or no button matches.
	/// </summary>
	protected ButtonBase GetButton( string btnname ){
		if( m_ButtonList == null ) {
			return	null;
		}
		if( btnname.Equals(string.Empty) ){
			return null;
		}
		foreach(ButtonBase btn in m_ButtonList){
			if(btn.name.Equals(btnname)){
				return	btn;
			}
		}
		DebugCommon.Log("GetButton  Button is none?  btnname:" + btnname);
		return null;
	}
	protected void BtnInitEnd() {
		m_ButtonList = null;
	}

	// ラベル関係.
	protected virtual void LabelInit() {
		// Returns when the list is null. Otherwise it clears before rescanning, so a repeated call
		// does not duplicate labels.
		if( m_LabelList == null ) {
			return;
		}
		LabelListClear();
		UILabel[] label = gameObject.GetComponentsInChildren<UILabel>(true);
		for( int i=0; i<label.Length; i++ ) {
			m_LabelList.Add(label[i]);
		}
	}
	/// <summary>
	/// First match only, with a log on a miss; SetAllLabelText changes every match silently.
	/// </summary>
	protected void SetLabelText( string lblname, string _text ){
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals(string.Empty) ){
			return;
		}
		foreach(UILabel lbl in m_LabelList){
			if(!lbl.name.Equals(lblname)) continue;
			lbl.text = _text;
			return;
		}
		DebugCommon.Log("SetLabelText [ " + lblname + " ] was not found.");
	}
	protected void SetAllLabelText( string lblname, string _text ){
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals(string.Empty) ){
			return;
		}
		foreach(UILabel lbl in m_LabelList){
			if(!lbl.name.Equals(lblname)) continue;
			lbl.text = _text;
		}
	}
	protected void SetLabelColor( string lblname, Color _col ){
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals(string.Empty) ){
			return;
		}
		foreach(UILabel lbl in m_LabelList){
			if(!lbl.name.Equals(lblname)) continue;
			lbl.color = _col;
			return;
		}
		DebugCommon.Log("SetLabelColor [ " + lblname + " ] was not found.");
	}
	protected void SetAllLabelColor( string lblname, Color _col ){
		if( m_LabelList == null ) {
			return;
		}
		if( lblname.Equals(string.Empty) ){
			return;
		}
		foreach(UILabel lbl in m_LabelList){
			if(!lbl.name.Equals(lblname)) continue;
			lbl.color = _col;
		}
	}
	protected UILabel GetLabel( string lblname ){
		if( m_LabelList == null ) {
			return null;
		}
		if( lblname.Equals(string.Empty) ){
			return null;
		}
		foreach(UILabel lbl in m_LabelList){
			if(!lbl.name.Equals(lblname)) continue;
			return lbl;
		}
		DebugCommon.Log("GetLabel [ " + lblname + " ] was not found.");
		return null;
	}
	protected void LabelListClear() {
		m_LabelList.Clear();
	}

	// その他.
	protected GameObject FindObj( string name, GameObject _parent = null){
		// A null parent means a search under this menu's own object; name is passed to
		// Transform.FindChild as is.
		if( _parent == null ) {
			_parent = this.gameObject;
		}
		GameObject   obj = _parent.transform.FindChild(name).gameObject;
		return	obj;
	}
	protected T FindAny<T>( string name, GameObject _parent = null ) where T:Component{
		if( _parent == null ) {
			_parent = this.gameObject;
		}
		GameObject   obj = _parent.transform.FindChild(name).gameObject;
		return	obj.GetComponent<T>();
	}
	protected bool IsComm(){
		// Reports communication in progress when NetWorkHelper counts at least one connection.
		int iCnt = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetConnectCnt();
		if( iCnt > 0 ) {
			return	true;
		}
		return	false;
	}
}
