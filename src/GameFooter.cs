/*
 * Runs the in-game footer. Start reads the stage, mission, area-rule and map-item records to fill
 * the labels and decide which panels are shown, and it registers five slide tweens in m_AnimList.
 * Update runs every frame: it eases the score, coin and ball counters toward the game-status
 * values, moves the dog gauge, and watches the cancel button, the timer and the Android back key.
 * BtnRouteShowOn slides the panels out and turns IsTapCheck on; Yes, No and BtnRouteShowOff slide
 * them back and turn it off. The item button opens the item list, which chains to the buy, use,
 * sale and age-check windows through delayed menu creation and the OpenJewelBuy coroutine.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;






/// <summary>
/// フッター情報.
/// </summary>
public class GameFooter : MenuBase
{
	/// <summary>
	/// The avatar arrow.
	/// </summary>
	public GameObject AvatarArrow;

	/// <summary>
	/// The is init end.
	/// </summary>
	private bool IsInitEnd;

	/// <summary>
	/// The is tuto.
	/// </summary>
	private bool IsTuto;

	/// <summary>
	/// The m_ spr item ex.
	/// </summary>
	private GameObject m_SprItemEx;

	/// <summary>
	/// The is tap check.
	/// </summary>
	private bool IsTapCheck;

	/// <summary>
	/// The m_ dog gauge.
	/// </summary>
	private GameObject m_DogGauge;

	/// <summary>
	/// The m_ Gauge.
	/// </summary>
	private GameObject m_Gauge;

	/// <summary>
	/// The max gauge position.
	/// </summary>
	private readonly int maxGaugePos = 0;

	/// <summary>
	/// The min gauge position.
	/// </summary>
	private readonly int minGaugePos = -108;

	/// <summary>
	/// The gauge position.
	/// </summary>
	private float GaugePos;

	/// <summary>
	/// The is gauge set.
	/// </summary>
	private bool IsGaugeSet;

	/// <summary>
	/// The m_ time anim.
	/// </summary>
	private GameObject m_TimeAnim;

	/// <summary>
	/// The m_ time run anim.
	/// </summary>
	private Animator m_TimeRunAnim;

	/// <summary>
	/// The m_ area rule.
	/// </summary>
	private GameObject m_AreaRule;

	/// <summary>
	/// The is rule.
	/// </summary>
	private bool IsRule;

	/// <summary>
	/// The m_ use item.
	/// </summary>
	private ButtonBase m_UseItem;

	/// <summary>
	/// The m_ cancel.
	/// </summary>
	private ButtonBase m_Cancel;

	/// <summary>
	/// The arrow position.
	/// </summary>
	private readonly Vector3[] ArrowPos = new Vector3[] 
	{
		new Vector3(-60f, -525f, 0f),
		new Vector3(105f, -525f, 0f),
		new Vector3(210f, -525f, 0f),
		new Vector3(278f, -525f, 0f),
	};

	/// <summary>
	/// The m_ anim list.
	/// </summary>
	private TweenAnim[] m_AnimList;

	/// <summary>
	/// Displayed score. ValueUpdate moves it part of the way toward the status value each frame, so
	/// the label counts up or down instead of jumping.
	/// </summary>
	private int m_Score;

	/// <summary>
	/// Displayed coin count, eased the same way. Its label is rewritten every frame, even when the
	/// value has not changed.
	/// </summary>
	private int m_Gold;

	/// <summary>
	/// Displayed ball count, eased toward GetUITamaNum.
	/// </summary>
	private int m_Ball;

	/// <summary>
	/// Displayed count for GetUITamaNumPuty, eased the same way.
	/// </summary>
	private int m_BallPuty;

	/// <summary>
	/// Wait turn last taken from GameWorkDog. Each change that ValueUpdate reports makes Update
	/// call GaugeInit.
	/// </summary>
	private int m_DogTurn;

	/// <summary>
	/// Divisor for the gauge scale. It starts at DOG_WAITTURN_HOME, and under the CautionDog rule
	/// it is reloaded every frame.
	/// </summary>
	private int m_DogTurnMax;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		// メニュー保存
		MenuManager.Instance.Add(this);

		// ラベル初期化
		LabelInit();

		// パネル追加
		UIPanel panel = gameObject.AddComponent<UIPanel>();
		// Gives the footer its own NGUI panel at depth -4, so panels with a higher depth draw over
		// it.
		panel.depth = -4;

		// One slot for each sliding element: 0 is the check background, 1 the dog gauge, 2 the
		// timer, 3 the area rule and 4 the use-item button. Animinit fills the slots in Start, and
		// CanselOpen, CanselClose and the finish callbacks index them directly, so those calls
		// need Start to have run first.
		m_AnimList = new TweenAnim[5];
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		// 初期化初回
		IsInitEnd = false;

		// チュートリアル矢印非表示
		IsTuto = false;

		//　タップチェックオフ
		IsTapCheck = false;

		// Target y for the gauge bar, set by GaugeInit and approached by GaugeUpdate.
		GaugePos = 0f;

		// Stays false until GaugeInit runs, so GaugeUpdate leaves the bar alone until then.
		IsGaugeSet = false;

		// エリア演出カウント数初期化
		m_Score = 0;

		// エリア演出コイン数初期化
		m_Gold = 0;

		// エリア演出ボール数初期化
		m_Ball = 0;

		// エリア演出ボール飛ばし初期化
		m_BallPuty = 0;

		// Starting at zero means the first dog value from Update reads as a change and sets the
		// gauge.
		m_DogTurn = 0;

		// Default divisor, used until Update reloads it from the dog work data.
		m_DogTurnMax = GameWorkDog.DOG_WAITTURN_HOME;

		// 継承スタート
		base.Start();

		//-----------------------
		// ステージ名
		//-----------------------
		// エリア名を取得
		TsvRecStageList stagerecord = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>().Find(GameStageData.Instance.MapCode);
		// Area number parsed from AreaID using the "area_" prefix.
		int areanum = StringConvert.GetSym2Int(stagerecord.AreaID, "area_");
		// Stage number is the text after the last underscore of StageID, so an ID ending in "_12"
		// gives 12. With no underscore, LastIndexOf returns -1, Remove(0,0) removes nothing, and
		// the whole ID is parsed.
		int stagenum = StringConvert.GetInt(stagerecord.StageID.Remove(0,stagerecord.StageID.LastIndexOf("_") + 1));

		if( GameStageData.Instance.IsEvent == true) 
		{
			// Event stages show "Ex-" and the stage number. Other stages show area and stage, so
			// area 2, stage 5 gives "2-5".
			SetLabelText( "Text_StageTitle", "Ex-" + stagenum.ToString());
		}
		else
		{
			// Normal stages: area number, a hyphen, then the stage number.
			SetLabelText( "Text_StageTitle", areanum.ToString() + "-" + stagenum.ToString());
		}

		//-----------------------
		// ボタン
		//-----------------------
		// アイテム起動
		SetBtnLink("Button_Item", OnTapItem, ValItem);

		// はい
		SetBtnLink("Button_OK",OnTapRoot_Yes);

		// いいえ
		SetBtnLink("Button_No",OnTapRoot_No);

		// ！アイテム使用
		SetBtnLink("UseItem",OnTapItem,ValItem);

		//-----------------------
		// ミッションの表示
		//-----------------------
		TsvRecMapque maprecord = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>().Find(GameStageData.Instance.MapCode);
		// The mission is found through the MissionID of the map record, not directly from the map
		// code.
		TsvRecMission missionrecord = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission,TsvRecMission>().Find((maprecord.MissionID));

		// Line breaks are removed so the mission text scrolls as a single line.
		string _Text = missionrecord.Message.Replace("\r", "" ).Replace("\n", "" );
		SetLabelText( "Text_Mission", stagerecord.AreaName + "　" + stagerecord.StageName + "  ★" + _Text);
		// Starts the scrolling loop. It has no exit once the label is found, so it runs as long as
		// this component lives.
		StartCoroutine("MissionTelopUpdate");

		//-----------------------
		// Item表示
		//-----------------------
		m_SprItemEx = FindObj("Button_ItemBG/SprEx",GetButton("Button_Item").gameObject);
		// The Ex marker starts hidden. Update shows it whenever a paid item is equipped.
		m_SprItemEx.SetActive(false);

		//-----------------------
		// 判定演出
		//-----------------------
		Animinit(FindObj("BG_Footer/BG_Check",null),finish,0);

		// ゲームルール
		GameDef.GameRuleType stage_rule = GameStageData.Instance.GameRule;

		//-----------------------
		// 犬演出
		//-----------------------
		m_DogGauge = FindObj("BG_Footer/DogGauge",null);
		// The gauge bar is the Gauge object under the DogMask child of the dog gauge.
		m_Gauge =  FindObj("DogMask/Gauge",m_DogGauge);
		Animinit(m_DogGauge,finishDog,1);

		//-----------------------
		// ゲージの初期設定
		//-----------------------
		m_Gauge.transform.localPosition = new Vector3(0,minGaugePos);

		//------------------------
		// 犬ゲージルールだけ表示
		//------------------------
		m_DogGauge.SetActive( stage_rule == GameDef.GameRuleType.CautionDog );// アニメ使うならルールで判定

		//-----------------------
		// 時間演出
		//-----------------------
		m_TimeAnim = FindObj("BG_Footer/TimerRun",null);
		// The timer shows only under the TimeLimit rule.
		m_TimeAnim.SetActive( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit );

		//---------------
		// 時間アニメーション
		m_TimeRunAnim = m_TimeAnim.GetComponent<Animator>();
		// The Animator is taken before Animinit and is paused or resumed in Update.
		Animinit(m_TimeAnim,finishTime,2);

		//-----------------------
		// エリア内解説演出
		//-----------------------
		m_AreaRule = FindObj("BG_Footer/AreaRole",null);

		// The area-rule entry is looked up by the stage's RuleID, and its sprite goes on the
		// SprAreaRole sprite.
		GHData.AreaRole _role = GHData.Doc.FindAreaRole( stagerecord.RuleID );
		UISprite role = this.FindAny<UISprite>("SprAreaRole",m_AreaRule);
		role.spriteName = _role.SpriteName;

		// The rule panel is wanted only when the entry has a non-empty RoleID.
		IsRule = (_role.RoleID.Equals( string.Empty ) == false);

		// 現在のエリアからステージ数を求める
		int _area_id = GameStageData.Instance.AreaID;
		int _level = GameStageData.Instance.StageLevel;
		AreaLevelData _data = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster>().Find_LevelData(_area_id, _level);

		if (_data.StageNum <= 1 && stagerecord.RuleID.Equals("RL_0002"))
		{
			// 全凶状態のままのエリアが切り替わる場合はエリア内解説不要
			IsRule = false;
		}

		// Shows or hides the rule panel based on IsRule. Update later hides it again while
		// WinAreaDetail is open.
		m_AreaRule.SetActive( IsRule );// アニメ使うならルールで判定

		// The slot is registered even when the panel is hidden. The route methods only play slot 3
		// when the panel is active.
		Animinit(m_AreaRule,finishAreaRole,3);

		//-----------------------
		// ！アイテム
		//-----------------------
		m_UseItem = GetButton("UseItem");

		// ！アイテムの状態取得
		bool _playing = false;
		// Scans every map item and takes only those of type ITEM. Each match overwrites the button
		// sprites, so the last match decides the icon, and any match shows the button.
		for( int itemnum = 0; itemnum < SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItemNum(); itemnum++) 
		{
			GameWorkMapItem.GWMapItem _item = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(itemnum);
			if( _item.m_MapItemType != GameDef.MapItemType.ITEM )
			{
				continue;
			}
			string SpriteName = GHData.Doc.ItemSpriteName(string.Empty,_item.m_Param);

			m_UseItem.SetBtnSprite(SpriteName);
			m_UseItem.SetBtnSprite_Disable(SpriteName);

			_playing = true;
		}
		// Stays hidden when no ITEM-type map item exists.
		m_UseItem.SetActive( _playing );
		Animinit(m_UseItem.gameObject,finishUseItem,4);

		//--------
		if (!m_DogGauge.activeSelf && !m_TimeAnim.activeSelf && !m_AreaRule.activeSelf) {
			// 他の演出が無い時は犬ゲージの位置を使う
			m_UseItem.transform.localPosition = m_DogGauge.transform.localPosition;
			// When the dog gauge, timer and rule panel are all hidden, the use-item button moves
			// into the dog gauge's place and copies slot 1's endpoints, so it slides exactly as
			// the gauge would.
			m_AnimList[4].forPos = m_AnimList[1].forPos;
			m_AnimList[4].revPos = m_AnimList[1].revPos;
		}

		//-----------------------
		// アバター表示
		//-----------------------
		// スコアアップ
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.IsAvatar_UpScore() ==  true )
		{
			// One arrow for each active avatar bonus, each at a fixed ArrowPos entry.
			AvatarArrowCreate( ArrowPos[0], "Score" );
		}

		// コインアップ
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.IsAvatar_UpGold() ==  true )
		{
			AvatarArrowCreate( ArrowPos[1], "Gold" );
		}

		// ぷちアップ
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.IsAvatar_UpTamaPuty() ==  true )
		{
			AvatarArrowCreate( ArrowPos[2], "Puchi" );
		}

		// 青春アップ
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.IsAvatar_UpTama() ==  true )
		{
			AvatarArrowCreate( ArrowPos[3], "Tama" );
		}


		// 登録
		m_Cancel = GetButton("Button_No");

		// 突然の青春イベントチェック
		SetSyspopCheck();

		// Btn初期化終了
		BtnInitEnd();
	}

	//----------------------------------------
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update() {

		//--------------
		// 角演出
		//--------------
		// 下内容更新
		GameWorkGameStatus _work = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus;

		// スコア
		if( ValueUpdate(ref m_Score,_work.GetUIScore()) ) 
		{
			// The label is rewritten only when ValueUpdate reports a change.
			SetLabelText("Text_Score", m_Score.ToString() );
		}

		// コイン
		ValueUpdate(ref m_Gold, _work.GetUIGold());
		// Shown as dashes while coins are not visible, but the value keeps easing underneath.
		string _goldtext = m_Gold.ToString();
		if ( !GHData.Doc.IsGoldVisible() )
		{
			_goldtext = "------";	// 未入手
		}
		SetLabelText( "Text_GoldNumber", _goldtext );

		// ぷち飛ばし
		if( ValueUpdate(ref m_BallPuty, _work.GetUITamaNumPuty()) ) 
		{
			SetLabelText("Text_PuchiNumber", m_BallPuty.ToString() );
		}

		// ボール
		if( ValueUpdate(ref m_Ball, _work.GetUITamaNum()) ) 
		{
			SetLabelText("Text_SeisyunNumber", m_Ball.ToString() );
		}

		//--------------
		// チュートリアル矢印
		//--------------
		if ( AppData.Doc.IsTutorial() ) 
		{
			// The item-button cursor is set once. IsTuto is raised after the first pass, so the
			// child search does not repeat.
			if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem() == true ) 
			{
				// チュートリアルステージから補充ブロック表示
				if( IsTuto == false )
				{
					// Passing true includes inactive children, so the button is found even while
					// it is hidden.
					ButtonBase[] _btnlst = gameObject.GetComponentsInChildren<ButtonBase>(true);
					for( int i = 0; i < _btnlst.Length; i++ )
					{
						if( _btnlst[i].name.Equals("Button_Item") == true )
						{
							GHData.Doc.ArrowTypeSet( GameArrow.ArrowType.GAME_ItemButton );
							SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI( _btnlst[i] );
						}
					}
				}
				IsTuto = true;
			}
		}

		// 課金アイテム装着時
		m_SprItemEx.SetActive( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetKakinItemID() != GameDef.ItemType.I_000 );

		//--------------------
		// ゲージ
		if (GameStageData.Instance.GameRule == GameDef.GameRuleType.CautionDog) {
			// The maximum is refreshed before the turn comparison, so GaugeInit always divides by
			// the current value.
			m_DogTurnMax = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnMaxGet();
			if (ValueUpdate(ref m_DogTurn, SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnGet())) {
				// ValueUpdate steps toward the real turn, so GaugeInit can run on several frames
				// in a row while m_DogTurn catches up.
				GaugeInit();
			}

			//--------------------
			// 値をゲージに適応
			if (IsGaugeSet) {
				// Moves the bar one step toward GaugePos until it arrives.
				GaugeUpdate();
			}
		}

		//--------------------
		if (IsRule) {
			// The rule panel hides while WinAreaDetail is open and returns once it closes.
			m_AreaRule.SetActive(!SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinAreaDetail>());
		}

		//--------------
		// 制限時間アニメーション
		m_TimeRunAnim.speed = 1;
		// Speed is reset to 1 every frame, so the timer animation stays frozen only while the
		// FenbeNo flag is set.
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag() == true ) 
		{
			m_TimeRunAnim.speed = 0;
		}

		//--------------
		// ボタンフラグリセット
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnPress=false;

		// BtnPress was cleared just above, so it is true only on frames when the cancel button is
		// tapped.
		if (m_Cancel != null ) {

			if( m_Cancel.IsTap() ) {
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnPress=true;
			}
		}

		// Set after the first full frame. Until then ValueUpdate snaps values instead of stepping
		// them.
		IsInitEnd = true;

		//--------------
		// 突然の青春発動は強制
		AndroidEscape();

		// The rest of Update answers "No" automatically, and only while the panels are slid out.
		if (IsTapCheck == false) {
			return;
		}

		if (_work.GetFenbeNoFlag() == false)
		{
			return;
		}

		// The automatic "No" waits until the FenbeNo time has run down to zero.
		if (_work.GetFenbeNoTime() > 0)
		{
			return;
		}

		OnTapRoot_No();
	}

	/// <summary>
	/// Android's the escape.
	/// </summary>
	protected override void AndroidEscape()
	{
		// The Android back key counts as "No" only while the panels are out, no system popup is
		// showing and no communication is running.
		if (SystemInput.IsAndroidEscape() == false )
		{
			return;
		}

		if (IsTapCheck == false)
		{
			return;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() == true )
		{
			return;
		}

		if(IsComm() == true )
		{
			return;
		}

		OnTapRoot_No();
	}
	/// <summary>
	/// ゲージ位置の初期化.
	/// </summary>
	private void GaugeInit()
	{
		// Turns the wait turn into a y between -108 and 0. With a maximum of 12, ba is -108/12 =
		// -9, so turn 4 gives -36 and turn 12 gives -108. Integer division truncates toward zero.
		// A maximum of 0 skips the division and pins the target at 0.
		int ba = (m_DogTurnMax != 0) ? minGaugePos/m_DogTurnMax : 0;

		GaugePos = ba * m_DogTurn;
		if (maxGaugePos < GaugePos) {
			GaugePos = maxGaugePos;
		}
		if (minGaugePos > GaugePos) {
			GaugePos = minGaugePos;
		}
		if (m_DogTurnMax == 0) {
			GaugePos = 0;
		}
		// Lets Update start easing the bar toward the new target.
		IsGaugeSet = true;
	}

	/// <summary>
	/// Gauges the update.
	/// </summary>
	private void GaugeUpdate()
	{
		// Each call moves the bar a tenth of the remaining gap. For example, from -108 toward -36
		// the gap is 72, so it moves 7.2 to -100.8. An overshoot is clamped to the target.
		float dir = 0f;
		Vector3 pos = m_Gauge.transform.localPosition;
		if (pos.y < GaugePos) {
			dir = (GaugePos -pos.y)/10;
			pos.y += dir;
			if (pos.y > GaugePos) {
				pos.y = GaugePos;
			}
		} else {
			dir = (pos.y -GaugePos)/10;
			pos.y -= dir;
			if (pos.y < GaugePos) {
				pos.y = GaugePos;
			}
		}

		// IsGaugeSet clears only when y equals the target exactly, and the final position is held
		// within -108 to 0.
		if (GaugePos == pos.y) {
			IsGaugeSet = false;
			if (pos.y < minGaugePos) {
				pos.y = minGaugePos;
			}
			if (pos.y > maxGaugePos) {
				pos.y = maxGaugePos;
			}
		}
		m_Gauge.transform.localPosition = pos;

		return;
	}

	/// <summary>
	/// Open this instance.
	/// </summary>
	public override void Open()
	{
		// Opening only reactivates the object. No state is reset.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 閉じる＞タップ.
	/// </summary>
	public override void OnTapClose()
	{
		// Closing only deactivates the object, which also stops Update and the scrolling loop.
		gameObject.SetActive(false);

		return;
	}

	/// <summary>
	/// Values the update.
	/// </summary>
	/// <returns><c>true</c>, if update was valued, <c>false</c> otherwise.</returns>
	/// <param name="val">Value.</param>
	/// <param name="toval">Toval.</param>
	/// <param name="step">If set to <c>true</c> step.</param>
	private bool ValueUpdate( ref int val, int toval, bool step = true )
	{
		// Before the first Update finishes, the value snaps to its target and reports a change, so
		// labels fill right away.
		if (IsInitEnd == false) {
			val = toval;
			return true;
		}

		if ( val == toval )
		{
			return false;
		}

		// Otherwise it moves a fifth of the gap, at least 1. For 0 toward 23 that is 4, then 3
		// (gap 19), and later 1 once the gap drops below 5. Passing step as false jumps straight
		// to the target.
		int step_val = 0;

		if ( val < toval )
		{
			step_val = (toval - val) / 5;
			if( step_val <= 0 )
			{
				step_val = 1;
			}
			val += step_val;
			if( step == false || val > toval )
			{
				val = toval;
			}
		}
		else
		{
			step_val = (val - toval) / 5;
			if( step_val <= 0 )
			{
				step_val = 1;
			}
			val -= step_val;
			if( step == false || val < toval )
			{
				val = toval;
			}
		}

		// True whenever the value moved this call, including the final step that lands on the
		// target.
		return true;
	}

	/// <summary>
	/// Avatars the arrow create.
	/// </summary>
	/// <param name="pos">Position.</param>
	public void AvatarArrowCreate( Vector3 pos, string _name ) 
	{
		// Creates a copy of the AvatarArrow prefab under the footer. The name suffix keeps the
		// four arrows apart.
		GameObject obj = NGUITools.AddChild( gameObject, AvatarArrow );
		obj.name = AvatarArrow.name + "_" +_name;
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// オプションを開く.
	/// </summary>
	public void OnTapItem()
	{
		// オーバータイプの初期化
		GHData.Doc.OverTypeReset();

		// メニューが開いていない時生成
		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinItemList>())
		{
			// Only created when the item list is not already open. The buy, use and jewel
			// callbacks are wired back to this footer.
			GameObject obj = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.ITEM_LIST);
			WinItemList menu = obj.GetComponent<WinItemList>();
			menu.OnTapBuy = OpenItemBuy;
			menu.OnTapUse = OpenItemUse;
			menu.OpenJewelBuy = OpenAgeCheck;
		}

		return;
	}

	/// <summary>
	/// アイテム購入を開く.
	/// </summary>
	public void OpenItemBuy()
	{
		// 課金メニュー用フラグを変更
		GHData.Doc.MenuSet();

		//　遅延処理内容
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinItemBuy>( _OpenItemBuy );

		return;
	}

	/// <summary>
	/// _s the open item buy.
	/// </summary>
	public void _OpenItemBuy()
	{
		// 購入開く
		GameObject obj = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.ITEM_BUY);
		WinItemBuy menu = obj.GetComponent<WinItemBuy>();
		// The jewel-shop callback of the buy window also goes through the age-check path.
		menu.OpenJewelShop = OpenAgeCheck;
	}

	/// <summary>
	/// アイテム使用を開く.
	/// </summary>
	public void OpenItemUse()
	{
		//　遅延処理内容
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinItemUse>( _OpenItemUse );

		return;
	}

	/// <summary>
	/// _s the open item use.
	/// </summary>
	public void _OpenItemUse()
	{
		// 使用画面開く
		SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.ITEM_USE);

	}

	/// <summary>
	/// Opens the age check.
	/// </summary>
	public void OpenAgeCheck()
	{
		// tapjoy送信
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase(TapjoyManager.EventKind.PURCHASE_PUSH_TOP, TapjoyManager.EventParam.GAME, 0 );

		// 課金メニュー用フラグを変更
		GHData.Doc.MenuSet();

		// コメント管理を先に
		StartCoroutine("OpenJewelBuy");

		// Window handling happens later in the OpenJewelBuy coroutine, after the event is sent and
		// the menu flag is set.
		return;
	}

	/// <summary>
	/// _s the open age check.
	/// </summary>
	public void _OpenAgeCheck()
	{
		// Creates the age-check window through the game UI manager.
		SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.AGE_CHECK);

		return;
	}

	public void _OpenSaleInfo()
	{
		GameObject obj = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.SALE_INFO);
		// The WinSale component is added to the created object here, not read from it.
		WinSale menu = obj.AddComponent<WinSale>();
	}

	/// <summary>
	/// Opens the jewel buy.
	/// </summary>
	/// <returns>The jewel buy.</returns>
	private IEnumerator OpenJewelBuy()
	{
		// Paired with DeleyOpen_OtherEnd, which is called on both exit paths below.
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();

		// 背景用メニューが開かれている時
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) 
		{
			// 課金からなら戻る　それ以外は閉じる
			if (GHData.Doc.MenuSelect() >= 0)
			{
				// A non-negative MenuSelect means a purchase menu is open, so it is closed
				// temporarily so it can be reopened. Otherwise it is closed for good.
				SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();
			} 
			else
			{
				SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
			}	
		}

		// 全メニュー閉じるまでループ
		do 
		{
			// do-while waits at least one frame even when no window is active.
			yield return 0 ;
		}while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() );

		// 課金停止中表示で戻る処理
		if (AppData.Doc.IsPurchaseStop() == true)
		{
			// 課金停止中
			SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.IAB_STOP,string.Empty);
			// While purchases are stopped, the previous menu is reopened and the selection is
			// cleared, and the age check is skipped.
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(GHData.Doc.MenuSelect());
			GHData.Doc.MenuReset();

			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();

			yield break;
		}

		// Outside the tutorial, the sale notice shows before the age check if it has not been
		// shown yet and a sale is running. The coroutine waits until it closes.
		if (AppData.Doc.IsTutorial()==false && AppSave.Doc.GetSaleInfo()==false &&
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().IsSale()==true){
			//告知がまだで条件を満たししていたら

			if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinSale>()){
				//まだ存在していなければ
				_OpenSaleInfo();
			}
			// 全メニュー閉じるまでループ
			do 
			{
				yield return 0 ;
			}while(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check() );
			//次ぎ登場まで待つ
		}

		// 年齢確認開く
		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinAgeCheck>()) 
		{
			// Opened only when no age-check window exists already.
			_OpenAgeCheck();
		}

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();

		yield break;
	}

	/// <summary>
	/// Vals the item.
	/// </summary>
	/// <returns><c>true</c>, if item was valed, <c>false</c> otherwise.</returns>
	public bool ValItem()
	{
		// 盤面の状態の確認
		if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.IsEnableGameWindow())
		{
			// The item button is disabled while the board is not usable or any window is open.
			return false;
		}

		// 現在メニューオープン中
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return false;
		}
			
		if (AppData.Doc.IsTutorial())
		{
			if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() )
			{
				return true;
			}
			else
			{
				// In the tutorial, items are allowed when permitted, or otherwise when the
				// tutorial has reached its item step.
				return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem();
			}
		}
		else
		{
			return true;
		}
	}


	/// <summary>
	/// ルート
	/// </summary>
	public void BtnRouteShowOn()
	{
		// Slot 0 always slides out. The others slide only when their object is active, matching
		// what Start showed.
		CanselOpen(0);
		if (m_DogGauge.activeSelf) {
			CanselOpen(1);
		}
		if (m_TimeAnim.activeSelf) {
			CanselOpen(2);
		}
		if (m_AreaRule.activeSelf) {
			CanselOpen(3);
		}
		if (m_UseItem.ActiveSelf()) {
			CanselOpen(4);
		}

		//　遅延処理開始
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnRouteYes = false;
		// Clears both route answers so that only a later Yes or No sets one.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnRouteNo = false;
		return;
	}

	/// <summary>
	/// ルート
	/// </summary>
	public void BtnRouteShowOff()
	{
		// Slides the active panels back without recording an answer.
		CanselClose(0);
		if (m_DogGauge.activeSelf) {
			CanselClose(1);
		}
		if (m_TimeAnim.activeSelf) {
			CanselClose(2);
		}
		if (m_AreaRule.activeSelf) {
			CanselClose(3);
		}
		if (m_UseItem.ActiveSelf()) {
			CanselClose(4);
		}
	}

	/// <summary>
	/// はい
	/// </summary>
	public void OnTapRoot_Yes()
	{
		// Records "Yes" before sliding the panels back. CanselClose also turns IsTapCheck off.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnRouteYes=true;
		CanselClose(0);
		if (m_DogGauge.activeSelf) {
			CanselClose(1);
		}
		if (m_TimeAnim.activeSelf) {
			CanselClose(2);
		}
		if (m_AreaRule.activeSelf) {
			CanselClose(3);
		}
		if (m_UseItem.ActiveSelf()) {
			CanselClose(4);
		}
	}

	/// <summary>
	/// いいえ
	/// </summary>
	public void OnTapRoot_No()
	{
		// Records "No". Update and AndroidEscape reach this path too.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.BtnRouteNo=true;
		CanselClose(0);
		if (m_DogGauge.activeSelf) {
			CanselClose(1);
		}
		if (m_TimeAnim.activeSelf) {
			CanselClose(2);
		}
		if (m_AreaRule.activeSelf) {
			CanselClose(3);
		}
		if (m_UseItem.ActiveSelf()) {
			CanselClose(4);
		}
	}

	/// <summary>
	/// forPos is the resting position, taken from the tween's from when it is set up, and revPos is
	/// the slid-out position, taken from its to.
	/// </summary>
	private class TweenAnim
	{
		public TweenPosition tween;
		public Vector3 forPos;
		public Vector3 revPos;
	}

	/// <summary>
	/// Animinit the specified obj, call and num.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="call">Call.</param>
	/// <param name="num">Number.</param>
	private void Animinit(GameObject obj ,EventDelegate.Callback call, int num)
	{
		// The object must carry a TweenPosition. It is disabled, its endpoints are stored, and the
		// object is placed at its resting position.
		TweenAnim obj_anim = new TweenAnim();
		obj_anim.tween = obj.GetComponent<TweenPosition>();
		obj_anim.tween.enabled = false;
		obj_anim.forPos = obj_anim.tween.from;
		obj_anim.revPos = obj_anim.tween.to;
		obj_anim.tween.transform.localPosition = obj_anim.forPos;
		m_AnimList[num] = obj_anim;
	}

	/// <summary>
	/// Canselopen the specified num.
	/// </summary>
	/// <param name="num">Number.</param>
	private void CanselOpen(int num)
	{
		// Plays from resting to slid-out. ResetToBeginning lets the tween restart from the start
		// even after earlier plays.
		m_AnimList[num].tween.from = m_AnimList[num].forPos;
		m_AnimList[num].tween.to = m_AnimList[num].revPos;
		m_AnimList[num].tween.enabled = true;
		m_AnimList[num].tween.ResetToBeginning();
		m_AnimList[num].tween.PlayForward();
		IsTapCheck = true;
	}

	/// <summary>
	/// Canselcloses the specified num.
	/// </summary>
	/// <param name="num">Number.</param>
	private void CanselClose(int num)
	{
		// Reverses the direction by swapping from and to and playing forward again.
		m_AnimList[num].tween.from = m_AnimList[num].revPos;
		m_AnimList[num].tween.to = m_AnimList[num].forPos;
		m_AnimList[num].tween.enabled = true;
		m_AnimList[num].tween.ResetToBeginning();
		m_AnimList[num].tween.PlayForward();
		IsTapCheck = false;
	}

	/// <summary>
	/// Disables the slot 0 tween. Each of the finish methods below does the same for its own slot.
	/// </summary>
	public void finish()
	{
		m_AnimList[0].tween.enabled = false;
	}

	public void finishDog()
	{
		m_AnimList[1].tween.enabled = false;
	}

	public void finishTime()
	{
		m_AnimList[2].tween.enabled = false;
	}

	public void finishAreaRole()
	{
		m_AnimList[3].tween.enabled = false;
	}

	public void finishUseItem()
	{
		m_AnimList[4].tween.enabled = false;
	}

	//---------------------------
	// ミッションテロップ
	//---------------------------
	private IEnumerator MissionTelopUpdate()
	{
		// Starts at 295 plus half the label width and moves 4.5 left each frame until x is at or
		// below 65 minus the width. A width of 400 goes from 495 to past -335 in about 185 frames,
		// then restarts.
		int _LeftPosX = -65;	// 右に来たら何ピクセル外から動き出すか
		int _RightPosX = 295;	// 左に行ったら何ピクセル外から動き出すか
		int _BasePosY = 1;		// スタート位置
		int _MaxPos = 0;
		float _Speed=-4.5f;		//テロップの速度(-使用で逆向き) 

		UILabel _lbMission = GetLabel("Text_Mission");

		// Without the mission label, there is nothing to scroll.
		if (_lbMission == null) {
			yield break;
		}

		int _Width = _lbMission.width;
		int _BasePosX = _RightPosX + ( _Width >> 1 );	// テロップの開始位置を求める

		while (true) {
			// At the start of each cycle the label is reset to the start position, and the loop
			// waits one frame before moving it.
			_lbMission.transform.localPosition = new Vector3( _BasePosX, _BasePosY );
			_MaxPos = (_LeftPosX + _Width) * -1;
			yield return 0;

			int i = 0;

			while (_MaxPos < (int)_lbMission.transform.localPosition.x) {
				//テロップの位置情報を更新 
				float _nextpos = _BasePosX + i * _Speed;
				// Position is computed from the frame count i, not added to the current x, so
				// rounding does not build up.
				_lbMission.transform.localPosition = new Vector3( _nextpos , _BasePosY );
				yield return 0;
				i++;
			}
		}
	}

}
