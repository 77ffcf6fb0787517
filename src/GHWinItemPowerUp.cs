/*
 * Two NGUI menu windows. WinItemPowerUp shows the selected item's title, its current-level and
 * next-level plates and one plate per ball colour the next level needs. It decides from the
 * level-up table and the owned ball counts whether the power-up button is enabled. On tap it runs
 * a coroutine that sends the level-up request, updates the local item and ball data, refreshes
 * home user data and fades to the "ItemPowerUp" scene. WinSeishunBall builds a plate for each ball
 * table row showing the owned count, lays them out once on a grid and then moves a few by hand.
 * Both windows create their plates on first open and reuse them on later opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/*==========================================================================*/
/*==========================================================================*/
/*==========================================================================*/
public class WinItemPowerUp : MenuBase {

	public UIGrid Grid;
	public GameObject PlatePrefab_Item;		//アイテムPrefab
	public GameObject PlatePrefab_Ball;		//必要青春玉Prefab

	/// <summary>
	/// Pool filled on demand by ItemPlateInit. A plate is reused when it is inactive and is never
	/// destroyed here.
	/// </summary>
	private List<PltItem_W> m_PltItemList = null;		//アイテムPrefab
	/// <summary>
	/// Pool grown by BallPlateInit to the number of colours needed. Plates beyond that number are
	/// hidden, not removed.
	/// </summary>
	private List<PltNeedBall> m_PltBallList = null;		//必要青春玉Prefab

	/// <summary>
	/// Reset to 0 in Awake, OnOpen, OnTapClose and OnTapMore. OnOpen passes it to SetActive and
	/// uses it to pick its layout branch.
	/// </summary>
	private int m_PgNo = 0;					//ページ数
	/// <summary>
	/// Result of the checks in OnOpen. ValPowerUp returns it outside the tutorial.
	/// </summary>
	private bool IsPowerUp = false;			//強化可能フラグ
	/// <summary>
	/// Read by ValMore to disable the More button.
	/// </summary>
	private bool IsLevelMax = false;		//アイテムが最大レベルかのフラグ

	//==========================================================================
	protected override void Awake() {
		base.Awake();
		m_PgNo		= 0;
		IsPowerUp	= false;
	}
	//==========================================================================
	protected override void Start() {
		base.Start();

		SetSyspopCheck();

		//ボタンアクションを作成 --->
		SetBtnLink("BtnPowerUp",	OnTapPowerUp,	ValPowerUp);
		SetBtnLink("BtnMore",		OnTapMore,		ValMore,	false);
		//<--- ボタンアクションを作成

		OnOpen();

		//開始アニメ終了で有効
		BtnInitEnd();
	}
	//==========================================================================
	protected override void OnOpen() {
		m_PgNo		= 0;
		GHData.Doc.ItemPowerUpEnd();

		// Hides every item plate before the page is rebuilt, so ItemPlateInit finds them free for
		// reuse.
		ItemPlareReset();
		SetActive(m_PgNo, true);

		// Numeric item id: GetSym2Int is given the selected symbol and the "I_" prefix. The
		// unparsed symbol is still used as the key for the table lookups below.
		int itemno	= StringConvert.GetSym2Int( GHData.Doc.ItemSelect(), "I_");

		MenuDataItem.Item item	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData( itemno );

		TsvTblItem		tsvItem		= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>();
		TsvRecItem		nRecItem	= tsvItem.Find( GHData.Doc.ItemSelect() );

		TsvTblItemLevelParam		tsvParam	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>();
		// All level rows for this item. Their count is treated as the maximum level.
		List<TsvRecItemLevelParam>	list		= tsvParam.FindItemID( GHData.Doc.ItemSelect() );

		IsLevelMax	= false;
		IsPowerUp	= true;

		//アイテム名、アイテムレベル
		string lvstr = nRecItem.LvInterval + item.Lv;
		if( 1 == item.Lv )		{	lvstr = nRecItem.LvFirst;}
		if( list.Count == item.Lv )	{	lvstr = nRecItem.LvLast;}
		SetLabelText( "LblTitle", nRecItem.Name +"　"+ lvstr );

		//画面進行 -->
		if( 1 == m_PgNo ){
			//アイテム情報画面
			for(int i=0; i<list.Count; i++){
				if( list[i].Level != item.Lv )	{ continue;}
				ItemPlateInit( list[i].ItemLevelParamID, new Vector3(0f,200f) );
				break;
			}
			if( list.Count == item.Lv ){	IsLevelMax = true;}
			return;
		}
		else {
			//２ページ目
			for(int i=0; i<list.Count; i++){
				if( list[i].Level == item.Lv )	{
					ItemPlateInit( list[i].ItemLevelParamID, new Vector3(0f,200f) );
				}
				if( list[i].Level == item.Lv+1 )	{
					ItemPlateInit( list[i].ItemLevelParamID, new Vector3(0f,30f) );
				}
			}
			
		}
		//<-- 画面進行

		//--- 強化で必要な数をデータに入れる
		AppData.Doc.SetPowerUpItem( 0 );		//アイテム数 0=アイテム強化
		AppData.Doc.SetItemPowerUpParam( 0, itemno );	//アイテム強化指定番号

		IsPowerUp = true;

		TsvTblItemLevelUp		tsv	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelUp, TsvRecItemLevelUp>();
		// Row for the next level. If it is null there is nothing to level into, so power-up is
		// disabled and a new empty record is used, leaving later code with a non-null record.
		TsvRecItemLevelUp		iLevelUp = tsv.FindItemLevel( GHData.Doc.ItemSelect(), item.Lv+1 );
		if( null == iLevelUp ){
			IsPowerUp = false;
			iLevelUp = new TsvRecItemLevelUp();
		}

		//所持数の有無、データの入力 -->
		List<MenuDataSeishunBall.Ball> ballList	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().GetDataAll();
		List<TsvRecItemLevelUp.COLOR> colorList	= new List<TsvRecItemLevelUp.COLOR>();

		// Index i is cast to COLOR and also indexes ballList, so the owned ball list must follow
		// COLOR order. Every colour's need is stored, zero included. Only positive needs get a
		// plate and a count check. For example, needing 3 of a colour while owning 2 disables
		// power-up.
		for(int i=0; i<iLevelUp.Ball.Length; i++){
			SetActionData( (TsvRecItemLevelUp.COLOR)i, iLevelUp.Ball[i]);

			if( 0 >= iLevelUp.Ball[i] )	{	continue;}
			colorList.Add((TsvRecItemLevelUp.COLOR)i);
			if( ballList[i].Num < iLevelUp.Ball[i] ){
				IsPowerUp = false;
			}
		}
		//<-- 所持数の有無、データの入力

		BallPlateInit( iLevelUp.ItemLevelUpID, colorList );

	}
	//==========================================================================
	private void OnEnable(){
		// Re-lays out the ball grid when the window is enabled again, only while on page 0.
		if( 0 != m_PgNo )	{	return;}
		Grid.Reposition();
	}
	//==========================================================================
	private void Update() {
		AndroidEscape();
	}
	//==========================================================================
	//ユーザーの青春玉データを格納
	private void SetActionData( TsvRecItemLevelUp.COLOR _color, int neednum ){

		// Maps the table colour to a map item type whose int value is the AppData slot for that
		// need. PUTY is the initial value, so a colour with no case also lands there.
		GameDef.MapItemSeishunType balltype = GameDef.MapItemSeishunType.MIS_PUTY;

		switch( _color ){
		case TsvRecItemLevelUp.COLOR.RAINBOW:	balltype = GameDef.MapItemSeishunType.MIS_RAINBOW;	break;
		case TsvRecItemLevelUp.COLOR.RED:		balltype = GameDef.MapItemSeishunType.MIS_RED;		break;
		case TsvRecItemLevelUp.COLOR.BLUE:		balltype = GameDef.MapItemSeishunType.MIS_BLUE;		break;
		case TsvRecItemLevelUp.COLOR.GREEN:		balltype = GameDef.MapItemSeishunType.MIS_GREEN;	break;
		case TsvRecItemLevelUp.COLOR.YELLOW:	balltype = GameDef.MapItemSeishunType.MIS_YELLOW;	break;
		case TsvRecItemLevelUp.COLOR.PURPLE:	balltype = GameDef.MapItemSeishunType.MIS_PURPLE;	break;
		case TsvRecItemLevelUp.COLOR.ORANGE:	balltype = GameDef.MapItemSeishunType.MIS_ORANGE;	break;
		case TsvRecItemLevelUp.COLOR.CYAN:		balltype = GameDef.MapItemSeishunType.MIS_CYAN;		break;
		case TsvRecItemLevelUp.COLOR.PUCHI:		balltype = GameDef.MapItemSeishunType.MIS_PUTY;		break;
		}

		AppData.Doc.SetItemPowerUpParam( (int)balltype, neednum);

	}
	//==========================================================================
	public override void OnTapClose() {
		m_PgNo	= 0;
		base.OnTapClose();
	}
	//==========================================================================
	public void OnTapPowerUp() {
		// Started by name, so it runs as a coroutine owned by this MonoBehaviour.
		StartCoroutine("CommPowerUp");
	}
	//==========================================================================
	public void OnTapMore() {
		m_PgNo	= 0;
		// Resets the page and then reopens this window through MenuManager.
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinItemPowerUp>();
	}
	//==========================================================================
	public bool ValPowerUp() {
		// During the tutorial the button ignores IsPowerUp. It is enabled only while
		// WinTutorialMessage is not active.
		if( true == AppData.Doc.IsTutorial() ){
			//チュートリアル中は、チュートリアルメッセージ画面を表示している時(確認)以外は押せないようにする
			return ( false == SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() );
		}

		return IsPowerUp;
	}
	//==========================================================================
	public bool ValMore() {
		return !IsLevelMax;
	}
	//==========================================================================
	//矢印を生成
	public void SetTutorial() {

		// Finds the power-up button in the first active list and points the active GameArrow at it
		// after setting the arrow type. It does nothing if no arrow is active.
		GameObject		button = FindObj( "BtnPowerUp", m_ActiveList[0] );
		ButtonBase		bBase = button.GetComponent<ButtonBase>() as ButtonBase;

		GameArrow		arrow			= SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<GameArrow>();

		//ゲームステートによっては、表示しない場合もある
		if( null == arrow ){
			DebugCommon.Log( "WinItemPowerUp : GameArrow is None.");
			return;
		}

		GHData.Doc.ArrowTypeSet( GameArrow.ArrowType.HOME_ItemPowerUp );

		arrow.ArrowInit( bBase );
	}
	//==========================================================================
	//プレート生成
	private void BallPlateInit( string id, List<TsvRecItemLevelUp.COLOR> dt ){

		// The first call creates exactly dt.Count plates, and later calls add only the shortfall.
		// Plates up to dt.Count get the level-up id and a colour, and the rest are hidden. With 3
		// plates and 2 colours, plate 2 is hidden. Reposition then packs the visible plates.
		if( null == m_PltBallList ){
			m_PltBallList = new List<PltNeedBall>();

			for(int i=0; i<dt.Count; i++){	CreateBallPlate(i);}
		}

		//Defの数に足りないプレートを生成
		if( m_PltBallList.Count < dt.Count ){
			for( int i=m_PltBallList.Count; i<dt.Count; i++){
				CreateBallPlate( i );
			}
		}

		for(int i=0; i<dt.Count; i++){
			m_PltBallList[i].OnInit( id, dt[i] );
			m_PltBallList[i].SetActive(true);
		}

		//不要な分を非表示にする
		for( int i=dt.Count; i<m_PltBallList.Count; i++ ){
			m_PltBallList[i].SetActive( false );
		}

		Grid.Reposition();
	}
	/// <summary>
	/// Ball plates are children of the Grid so it can lay them out. Each gets a PltNeedBall and is
	/// named with the prefab name plus its index.
	/// </summary>
	private void CreateBallPlate( int i ){

		//プレートを生成
		GameObject		platebase	= NGUITools.AddChild( Grid.gameObject, PlatePrefab_Ball );
		PltNeedBall		plate		= platebase.AddComponent<PltNeedBall>() as PltNeedBall;

		//プレートの名前
		platebase.name = PlatePrefab_Ball.name + i.ToString();

		//プレートリストに追加
		m_PltBallList.Add(plate);

	}
	//==========================================================================
	//プレート生成
	private void ItemPlateInit( string paramID, Vector3 pos ){

		// Takes the first inactive plate, or else creates one at the end of the list. This relies
		// on ItemPlareReset having hidden all plates first. A freshly created plate 0 starts
		// inactive, so the loop picks it.
		if( null == m_PltItemList ){
			m_PltItemList = new List<PltItem_W>();
			CreateItemPlate( 0 );
		}

		//数に空きがあるなら、そこのプレートを使用
		for( int i=0; i<m_PltItemList.Count; i++){
			if( m_PltItemList[i].IsActive() )	{	continue;}

			m_PltItemList[i].OnInit( paramID, true );
			m_PltItemList[i].transform.localPosition = pos;
			m_PltItemList[i].SetActive(true);
			return;
		}

		//数に空きがないので、追加でプレートを作成
		DebugCommon.Log( "WinItemPowerUp - ItemPlate Create.");
		int num = m_PltItemList.Count;
		CreateItemPlate( num );

		m_PltItemList[num].OnInit( paramID, true );
		m_PltItemList[num].transform.localPosition = pos;
		m_PltItemList[num].SetActive(true);
	}
	//==========================================================================
	//アイテム情報プレートのリセット
	private void ItemPlareReset() {

		// Before the first ItemPlateInit there is no list, so there is nothing to hide.
		if( null == m_PltItemList )	{	return;}

		for( int i=0; i<m_PltItemList.Count; i++){
			m_PltItemList[i].SetActive(false);
		}
	}
	/// <summary>
	/// Item plates are children of the window, not the Grid, so their place comes only from the pos
	/// given to ItemPlateInit.
	/// </summary>
	private void CreateItemPlate( int i ){

		//プレートを生成
		GameObject		platebase	= NGUITools.AddChild( base.gameObject, PlatePrefab_Item );
		PltItem_W		plate		= platebase.AddComponent<PltItem_W>() as PltItem_W;

		//プレートの名前
		platebase.name = PlatePrefab_Item.name + i.ToString();

		//非表示→表示に切り替える時に、一瞬中央に出てしまうので
		platebase.SetActive(false);

		//プレートリストに追加
		m_PltItemList.Add(plate);

	}
	//==========================================================================
	private IEnumerator CommPowerUp() {

		// The same "I_" parse as OnOpen; the id is sent to the server and used to read back the
		// new level.
		int				i_id		= StringConvert.GetSym2Int( GHData.Doc.ItemSelect(), "I_");

		NWItemLevelUp	pnw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWItemLevelUp>();
		NetWorkSysPopStep	nwpop	= new NetWorkSysPopStep();

		pnw.Connect( i_id );

		// Polls once per frame until the request finishes.
		while( !pnw.isDone() ){
			yield return 0;
		}

		// On error it waits for the popup to close, deletes the request object and stops without
		// touching local data or changing scene.
		if( nwpop.ShowNetWorkError( pnw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) ){
			while( nwpop.IsSysPopShow() ){	yield return 0;}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemLevelUp>();
			yield break;
		}

		// On success the item and ball data are updated from the response before the request
		// object is deleted.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().SetData_LevelUp( pnw );
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().SetData_LevelUp( pnw );


		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWItemLevelUp>();

		//アイテムのレベルを取得
		string itemlv	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData( i_id ).Lv.ToString();
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventItem( TapjoyManager.EventKind.ITEM_POWERUP, GHData.Doc.ItemSelect(), itemlv );

		NWUserDataHome nw			= SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWUserDataHome>();

		//FB連携している場合は、データをセット
		if( true == AppData.Doc.IsFbLink() ){
			string	fb_ac	= SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
			string	token	= SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken();
			if( null == fb_ac )		{	fb_ac	= string.Empty;}
			if( null == token )		{	token	= string.Empty;}
			nw.Connect( fb_ac, token );
		}
		//FB連携していない場合は、ダミーで送信
		else {
			nw.Connect( string.Empty, string.Empty );
		}

		while( !nw.isDone() ){
			yield return 0;
		}

		//通信が失敗した場合は、初期化
		if( NetWorkError.ErrorStatus.SUCCESS != nw.GetErrorStatus() ){
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWUserDataHome>();
		}

		//SE再生と、画面遷移
		GHData.Doc.ItemPowerUpPlay();
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut( "ItemPowerUp", 0.3f );
		yield break;
	}
}
/*==========================================================================*/
/*==========================================================================*/
/*==========================================================================*/
public class WinSeishunBall : MenuBase {

	/// <summary>
	/// The Grid positions the ball plates. PlateBase is the prefab copied once per ball table row.
	/// </summary>
	public UIGrid Grid;
	public GameObject PlateBase;

	//プレートクラス-->
	private class PltBallIcon {

		//青春玉アイテム
		public UISprite	m_Ball;		//ボールイメージ
		public UILabel	m_Name;		//ボール名前
		public UILabel	m_Num;		//保有数

		//==========================================
		public PltBallIcon( GameObject obj ){

			// The sprite is taken from the plate root, and the labels are found by name among all
			// children, inactive ones included. A missing label leaves its field null.
			m_Ball = obj.GetComponent<UISprite>() as UISprite;

			UILabel[]	ary	= obj.GetComponentsInChildren<UILabel>( true );
			for(int i=0; i<ary.Length; i++){
				if( ary[i].name.Equals( "LblName" ) )	m_Name	= ary[i];
				if( ary[i].name.Equals( "LblNum" ) )		m_Num	= ary[i];
			}
		}
		//==========================================
		public void OnInit( TsvRecSeishunBall ball_t ){

			// Strips the "SB_" prefix to find the owned ball, then shows the sprite, table name
			// and owned count.
			int		b_id			= StringConvert.GetSym2Int( ball_t.ID, "SB_");

			MenuDataSeishunBall.Ball	b	= SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().FindData( b_id );

			m_Ball.spriteName	= GHData.Doc.BallSpriteName( ball_t.ID );
			m_Name.text			= ball_t.Name;
			m_Num.text			= b.Num.ToString();
		}
		//==========================================
		//X座標を移動
		public void SetPosX( int posx ){
			// m_Ball sits on the plate root, so this moves the whole plate. Vector3 is a struct,
			// so it is changed and assigned back.
			Vector3		pos = m_Ball.transform.localPosition;
			pos.x = posx;
			m_Ball.transform.localPosition = pos;
		}
		//Y座標を移動
		public void  SetPosY( int posy ){
			Vector3		pos = m_Ball.transform.localPosition;
			pos.y = posy;
			m_Ball.transform.localPosition = pos;
		}
	}
	//<--- プレートクラス

	private List<PltBallIcon>		m_PlateList	= null;

	//==========================================================================
	protected override void Start() {
		base.Start();
		SetSyspopCheck();
		OnOpen();

		//開始アニメ終了で有効
		BtnInitEnd();
	}
	//==========================================================================
	protected override void OnOpen() {
		PlateInit();
	}
	//==========================================================================
	private void Update() {
		AndroidEscape();
	}
	//==========================================================================
	private void PlateInit(){

		TsvTblSeishunBall		tsv	= SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSeishunBall, TsvRecSeishunBall>();

		List<TsvRecSeishunBall>	lData	= tsv.m_data;

		// On the first call one plate is made per row. "SB_01" is parented to the Grid's parent so
		// the Grid does not place it. Later calls reuse the plates, and plate i is filled from row
		// i.
		if( null == m_PlateList ){
			m_PlateList = new List<PltBallIcon>();

			for(int i=0; i<lData.Count; i++){
				//ノーマル玉だけ、一層手前に出す
				if( lData[i].ID.Equals("SB_01") )	{	PlateCreate( Grid.transform.parent.gameObject, i);}
				else								{	PlateCreate( Grid.gameObject, i);}
			}
		}
		for(int i=0; i<m_PlateList.Count; i++){
			m_PlateList[i].OnInit( lData[i] );
		}

		// The Grid lays out once and is then disabled so it will not undo the manual moves. The
		// first plate goes to y=232 and the last two to x=-100 and x=100.
		Grid.Reposition();
		Grid.enabled	= false;	//動かなくする
		m_PlateList[0].SetPosY( 232 );	//ノーマル玉だけ位置調整
		m_PlateList[m_PlateList.Count-2].SetPosX( -100 );	//位置調整(左右に分かれた玉)
		m_PlateList[m_PlateList.Count-1].SetPosX( 100 );	//位置調整(左右に分かれた玉)

	}
	//==========================================================================
	private void PlateCreate( GameObject parent, int i ){

		// Clones the prefab under the given parent, names it with the index and wraps it in a
		// PltBallIcon.
		GameObject		platebase	= NGUITools.AddChild( parent, PlateBase );

		//プレートの名前
		platebase.name = PlateBase.name + i.ToString();

		//プレートリストに追加
		m_PlateList.Add( new PltBallIcon( platebase ));
	}
	//==========================================================================
}
//==========================================================================
//==========================================================================
//==========================================================================
