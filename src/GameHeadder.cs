/*
 * Runs the in-game header HUD. Each frame it reads state from the GameMainData singletons and
 * moves the shown values toward it: turns or time left, people left before the gate opens, hearts
 * and two gauge sliders. It also sets the telop animator states and refreshes the row of active
 * avatar and item icons. Awake finds the child widgets and adds the gauge prefab. Start resets the
 * counters, builds the heart slots, picks the turn or timer panel and links the Setting and Focus
 * buttons. Option and tutorial windows open through coroutines that wrap MenuManager's
 * DeleyOpen_OtherStart/End calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameHeadder : MenuBase
{
	/// <summary>
	/// CreateItem adds ItemBase copies under this grid, and ItemSetting calls Reposition after
	/// refreshing them every frame.
	/// </summary>
	public UIGrid GridItem;
	public GameObject ItemBase;

    #region SSEXGauge
    
    /// <summary>
    /// Gauge prefab that Awake instantiates as m_SSEXGauge. Start shows the copy only when
    /// GameStageData.IsSSEXP is set, and Update drives the gauges only while it is active.
    /// </summary>
    public GameObject SSEXGauge;
    GameObject m_SSEXGauge;
    UISlider      m_EXGaugeRed;
    UISlider      m_EXGaugeGreen;
    De_ExGaugeAnim m_EXGaugeRainbow;

    #endregion

    /// <summary>
    /// Found by name in Start. Update writes its world position every frame from m_ButtonFocusPos,
    /// moving it 1000 units left while ValFocus is false.
    /// </summary>
    GameObject        m_ButtonFocus;
    Vector3           m_ButtonFocusPos;//フォーカスボタンの住所を固定しておく
	
    UILabel           m_TextTurn;
    Animator          m_TurnAnim;               //点滅用

    UILabel[]         m_TextTime;
    Animator[]        m_TimeAnim;               //点滅用
    /// <summary>
    /// Makes sure the low-time blink is started only once; only Start sets it back to false.
    /// </summary>
    bool              m_AnimEnd;                //点滅用

    TweenPosition m_MissionAnim;
    /// <summary>
    /// Stays false while the mission telop slides in. It is set true once the return slide starts,
    /// so the second finish callback does not start another slide.
    /// </summary>
    bool IsMissionAnimEnd;

    Animator m_ClothAnim;
    Animator m_DogAnim;
    Animator m_EXSignAnim;

    UIPanel m_EXHeartMask;
    /// <summary>
    /// Update indexes this with GetHeartMax() minus 3, clamped at 0 from below only.
    /// </summary>
    public List<Texture2D> m_HeartMaskTex;//0=3Heart,1=4Heart...
    Animator m_EXHeartAnim;

    bool      IsInitEnd;                        //バーは表示後から動く
    ButtonBase m_BtnSetting;

    /// <summary>
    /// One flag per tutorial cue (stage 1, stage 2, stage 4 arrow), so each cue fires only once.
    /// </summary>
    bool[]    IsTuto;

	/// <summary>
	/// Latches after the mission clear telop starts, so the telop plays only once per run.
	/// </summary>
	bool      IsMissionClear;
    bool IsSSEXMode;
    bool IsRedGaugeMax;

    private List<PltUseItem> m_ItemList;

    private List< Heart > m_HeartList;
    Animator HeartTop;
    /// <summary>
    /// Displayed heart count. After the first frame, ValueUpdate moves it one step per frame toward
    /// the real remaining count.
    /// </summary>
    int m_HeartNow;

    int m_CharaNow;
    int m_Turn;
    int m_Time;

    /// <summary>
    /// Target fill ratios in the 0–1 range, written by MeterInit and eased toward by MeterUpdate.
    /// </summary>
    float GaugeSize_R;
    float GaugeSize_G;

    float SSEXGaugeMax;
    /// <summary>
    /// Once this holds "発動中", the countdown is no longer recomputed until SSEX mode ends and the
    /// text is cleared.
    /// </summary>
    string SSEXTimeText;

    string tx_clear = string.Empty;

    [SerializeField]
    private UIPanel pnl;

	/////////////////////////////
	// Awake / Start
	/////////////////////////////
	protected override void Awake()
	{
		SingletonMonoBehaviour< MenuManager >.Instance.Add( this );

		LabelInit();
        
        // NGUITools.AddChild places the copy at the parent's origin, so the prefab's own local
        // position is copied over.
        m_SSEXGauge = NGUITools.AddChild( gameObject , SSEXGauge );
        m_SSEXGauge.transform.localPosition = SSEXGauge.transform.localPosition;

        m_EXGaugeRed    = FindAny<UISlider>("Bar_Mask/Gauge_Red"  , m_SSEXGauge);
        m_EXGaugeGreen  = FindAny<UISlider>("Bar_Mask/Gauge_Green", m_SSEXGauge);
        m_EXGaugeRainbow = m_SSEXGauge.GetComponent<De_ExGaugeAnim>();

		// m_ActiveList[0] is the turn panel and m_ActiveList[1] the time panel, as Start's
		// SetActive calls show.
		m_TurnAnim = FindAny<Animator>( "Text_TurnNumber" , m_ActiveList[ 0 ] );
		m_TextTurn = FindAny<UILabel>( "Text_TurnNumber" , m_ActiveList[ 0 ] );

		m_TimeAnim    = new Animator[ 2 ];
		m_TextTime    = new UILabel[ 2 ];
		// Time is split over two labels, whole seconds and ".hundredths". Each has its own blink
		// animator.
		GameObject so = FindObj( "Text_TimeNumber"  , m_ActiveList[ 1 ] );
		m_TimeAnim[ 0 ]    = so.GetComponent< Animator >( );
		m_TextTime[ 0 ] = so.GetComponent< UILabel >( );
		GameObject so2 = FindObj( "Text_TimeNumber2"  , m_ActiveList[ 1 ] );
		m_TimeAnim[ 1 ]    = so2.GetComponent< Animator >( );
		m_TextTime[ 1 ] = so2.GetComponent< UILabel >( );        
 
		// The tween stays disabled until the clear telop is triggered. finish runs each time a
		// play reaches its end.
		m_MissionAnim       = FindAny<TweenPosition>("Telop_Mission", null);
		m_MissionAnim.SetOnFinished(new EventDelegate.Callback(this.finish));
		m_MissionAnim.enabled = false;
		IsMissionAnimEnd    = false;

		m_ClothAnim = FindAny<Animator>("Telop_Cloth"     , null);
		m_DogAnim   = FindAny<Animator>("Telop_Dog"       , null);
        m_EXSignAnim = FindAny<Animator>("Telop_ExHatsudou", null);

        // Adds a UIPanel at depth -3 to this object.
        pnl = gameObject.AddComponent<UIPanel>();
        pnl.depth = -3;
	}
	protected override void Start(){

        // Start resets all per-run state before base.Start. Update relies on IsInitEnd being false
        // on the first frame so that every counter snaps instead of counting.
        IsSSEXMode = false;
		IsInitEnd      = false;
        IsTuto         = new bool[ 3 ];
        m_AnimEnd      = false;
        m_HeartNow     = 0;
        m_CharaNow     = 0;
        m_Turn         = 0;
        m_Time         = 0;
        GaugeSize_R    = 0.0f;
        GaugeSize_G    = 0.0f;
		tx_clear       = string.Empty;

		base.Start();

        GameWorkGameStatus gws = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkGameStatus;

        // Builds all ten heart slots and shows as many as the current heart maximum.
        HeartInit(gws.GetHeartMax());

        // Shared denominator for both the green and the red gauge.
        SSEXGaugeMax = gws.Get_FENBENO_NEED();

		//タイマーモードか
		bool ModeTimer = (GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit);

		//ターン表記
		m_ActiveList[ 0 ].SetActive(!ModeTimer);

		//時間表記
		m_ActiveList[ 1 ].SetActive(ModeTimer);

		SetSyspopCheck();

		// Each button gets a tap handler and a validity check (ValOption, ValFocus).
		SetBtnLink("Button_Setting", new EventDelegate.Callback(OnTapOption ), new ButtonBase.valid(ValOption ), true );        
        SetBtnLink("Button_Focus"  , new EventDelegate.Callback(OnTapFocus )  , new ButtonBase.valid(ValFocus  ) , true );

		//フォーカスボタンだけ、ポジションを戻す
		foreach( ButtonBase btn in m_ButtonList ){
			if( btn.name.Equals("Button_Focus")   ){ m_ButtonFocus = btn.gameObject;}
			if( btn.name.Equals("Button_Setting") ){ m_BtnSetting  = btn;}
		}
		// The focus button's world position is captured once here and reused every frame by
		// Update.
		if (m_ButtonFocus != null){
			m_ButtonFocusPos = m_ButtonFocus.transform.position;
		}

        m_SSEXGauge.SetActive(GameStageData.Instance.IsSSEXP);

        // tx_clear is still empty here, so this clears Text_Bunshi until the gate opens.
        SetLabelText("Text_Bunshi", tx_clear);

		BtnInitEnd();
    }

    /// <summary>
    /// Anchors the gauge sprite to this header: the left and right edges sit on the left side
    /// (relative 0), and the bottom and top sit on the vertical centre (relative 0.5). Unity runs
    /// OnEnable after Awake, so m_SSEXGauge already exists here.
    /// </summary>
    private void OnEnable()
    {
        UISprite sp = m_SSEXGauge.GetComponent<UISprite>();
        // With offsets 0, -176, 126, 176 the sprite is 126 wide and reaches 176 above and below
        // the centre.
        sp.SetAnchor(gameObject , 0, -176, 126, 176);
        sp.leftAnchor.relative   = 0.0f;
        sp.rightAnchor.relative  = 0.0f;
        sp.bottomAnchor.relative = 0.5f;
        sp.topAnchor.relative    = 0.5f;
    }

    void Update()
	{

		GameWorkGameStatus gws = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkGameStatus;

		///////////////////////////////////////////////////
		//ターン数 /時間表記
		///////////////////////////////////////////////////
		//タイマーモードか
		bool ModeTimer = (GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit);

		if (ModeTimer){

			// step is false, so the shown time jumps straight to the remaining milliseconds.
			// Example: 15320 ms gives Sec 15 and Msec 32, shown as "15" and ".32".
			if ( ValueUpdate( ref m_Time , gws.GetTimeRemainMSec( ) , false) ) {
				int Sec = m_Time / 1000;
				int Msec = (m_Time % 1000) / 10;
				string MsecStr = string.Format("{0:00}", Msec);
				SetLabelText("Text_TimeNumber"          , Sec.ToString());
				SetLabelText("Text_TimeNumber_Shadow"   , Sec.ToString());
				SetLabelText("Text_TimeNumber2"         , "." + MsecStr);
				SetLabelText("Text_TimeNumber_Shadow2"  , "." + MsecStr);

				m_TextTurn.color           = Color.white;
				m_TextTurn.effectColor     = new Color(0.0f, 0.0f, 185.0f / 255.0f);


				// At 15 seconds or less both time labels turn red with a white outline, and the
				// blink state 1 is set once.
				if (Sec <= 15){
					for (int i = 0; i< m_TextTime.Length; i++){
						m_TextTime[i].color = Color.red;
						m_TextTime[i].effectColor = Color.white;
					}
					if (!m_AnimEnd){
						m_AnimEnd = true;
						m_TimeAnim[0].SetInteger("AnimState", 1);
						m_TimeAnim[1].SetInteger("AnimState", 1);
					}
				}
			}
		}else{
			// step is true, so after the first frame the shown turn count moves one per frame
			// toward the real value.
			if ( ValueUpdate( ref m_Turn , gws.GetTurnRemain( ),true  ) ) {

						// Counts above 99 are shown as the infinity sign instead of a number.
						if( m_Turn > 99 ){
							SetLabelText( "Text_TurnNumber"        , "∞" );
							SetLabelText( "Text_TurnNumber_Shadow" , "∞" );
						}else{
							int MAnimType = 1;

							// Stops any running pulse so each new count restarts TurnAnim from its
							// first frame.
							StopCoroutine("TurnAnim");

							SetLabelText("Text_TurnNumber",        m_Turn.ToString());
							SetLabelText("Text_TurnNumber_Shadow", m_Turn.ToString());

							m_TextTurn.color           = Color.white;
							m_TextTurn.effectColor     = new Color(0.0f, 0.0f, 185.0f / 255.0f);

							// Three turns or fewer turn red and use type 2, so TurnAnim leaves the
							// animator in state 2 after the pulse.
							if (m_Turn <= 3){
								m_TextTurn.color = Color.red;
								m_TextTurn.effectColor = Color.white;
								MAnimType = 2;
							}
							
							StartCoroutine("TurnAnim", MAnimType);
						}
			}
		}

		//////////////////////////////////////////////
		//ToClear / Bunbo
		//////////////////////////////////////////////

		// ゲート開放ではないとき
		if (!gws.IsGateOpened()){
			if( ValueUpdate( ref m_CharaNow , gws.GetNakamaNumTotal( ) ) ) {
			
                // People still needed is the gate queue size minus the companions gathered,
                // clamped at 0. Example: queue 10 and 7 gathered shows "3".
                int n      = gws.GetGateQueNum( ) - m_CharaNow;
                if (n<0){n=0;}

			    string Bunbo = n.ToString( );
			    // The full-width spaces leave room for the separate Text_Bunbo number label.
			    string Bunshi = "ゲートが開くまで\u3000\u3000   人";
			    SetLabelText( "Label_ToClear" , Bunshi );
                SetLabelText( "Text_Bunbo" , Bunbo );
			}
		}

		// ゲート開放している場合
		if (gws.IsGateOpened()) {
			// While the gate is open, both counter labels are blanked and the message goes into
			// Text_Bunshi, every frame.
			tx_clear = "ゲート開放中";
			SetLabelText("Label_ToClear", string.Empty);
			SetLabelText("Text_Bunbo", string.Empty);

			//ラベルの中心がズレて中央表示されないため
			SetLabelText("Text_Bunshi", tx_clear);
		}

        if (m_SSEXGauge.activeSelf)
        {
            // MeterInit returns true when the slider already matches its target at 0.001
            // resolution. Otherwise the slider is moved: green snaps (anim false) and red eases.
            if (! MeterInit(gws.GetPlusGauge() , SSEXGaugeMax , m_EXGaugeGreen ,ref GaugeSize_G)){
			    MeterUpdate(m_EXGaugeGreen , GaugeSize_G , false);
		    }
            if (! MeterInit(gws.GetSeishunGauge( ) , SSEXGaugeMax , m_EXGaugeRed , ref GaugeSize_R)){
			    MeterUpdate(m_EXGaugeRed , GaugeSize_R , true);
                IsRedGaugeMax = false;
		    }else {
                // When the red gauge sits at exactly 1, the rainbow's white flag is set once.
                // IsRedGaugeMax clears again whenever red is away from its target.
                if ((m_EXGaugeRed.value).Equals(1.0f) && !IsRedGaugeMax)
		        {
			        IsRedGaugeMax = true;
                    m_EXGaugeRainbow.ExMode_HatsudouWhite = IsRedGaugeMax;
                }
            }

            IsSSEXMode = gws.GetFenbeNoFlag();
            m_EXGaugeRainbow.ExMode_Hatsudou = IsSSEXMode;

            // The rainbow heart mask is visible only during SSEX mode.
            m_EXHeartMask.gameObject.SetActive(IsSSEXMode);
        }

        ////////////////////////////////
        if (!IsSSEXMode){
            // m_HeartList always holds ten slots, so unless the heart maximum is ten, this
            // refreshes the hearts every frame.
            if (gws.GetHeartMax() != m_HeartList.Count) {
                SetHeart(m_HeartNow );
            }
            
		    if( ValueUpdate( ref m_HeartNow , gws.GetHeartRemain( ) ) ){
			    SetHeart(m_HeartNow );
            }

			// With no hearts left, the heart group animator's flag is set.
			if( m_HeartNow == 0) {
				HeartTop.SetBool("AnimState", true);
			}

            SSEXTimeText = string.Empty;
        }else{

            // Picks the mask texture for the heart maximum. Example: a maximum of 5 uses index 2,
            // and a maximum below 3 uses index 0.
            int HeartNow = gws.GetHeartMax() - 3;
            if (HeartNow < 0) {  HeartNow = 0;}
         
            m_EXHeartMask.clipTexture = m_HeartMaskTex[HeartNow];
            m_EXHeartAnim.SetInteger("AnimState", 3 );
			HeartTop.SetBool("AnimState", false);

            // Countdown text, for example 2345 ms gives "あと 2.34 秒". At zero or below it switches
            // to "発動中", and the guard then stops recomputing it.
            if (!SSEXTimeText.Equals("発動中" ) ){
                int gwsSec = gws.GetFenbeNoTimeMSec();
                int Sec = gwsSec / 1000;
                int Msec = (gwsSec % 1000) / 10;
                SSEXTimeText = "あと "+ Sec + "." + string.Format("{0:00}", Msec)+ " 秒";
                if (gwsSec <= 0){SSEXTimeText = "発動中";}
            }
            SetLabelText("Lbl_Hatsudoutyuu" , SSEXTimeText);

        }



        GameWorkTap gwt = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkTap;
        int ClothState = 0;
        int DogState = 0;
        int EXSignState = 0;

        if (gwt.CautionCross){ ClothState = 1;}
        if (gwt.CautionDog){ DogState = 1;}
        if (IsSSEXMode){ EXSignState = 2;}
        
        bool isPlaySE = false;
        // The sound plays only when the cloth or dog warning goes from off to on, and only if
        // SE_Incorrect is not already playing.
        if (ClothState == 1 && ClothState != m_ClothAnim.GetInteger("AnimState")) {
            isPlaySE = true;
        }
        if (DogState == 1 && DogState != m_DogAnim.GetInteger("AnimState")) {
            isPlaySE = true;
        }
        if (isPlaySE && !SingletonMonoBehaviour<AudioManager>.Instance.isPlaySE("SE_Incorrect")) {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Incorrect");
        }

        m_ClothAnim.SetInteger("AnimState", ClothState );
        m_DogAnim.SetInteger("AnimState"  , DogState );
        // The EX sign animator gets state 2 in SSEX mode and 0 otherwise.
        m_EXSignAnim.SetInteger("AnimState" , EXSignState );
        
        ItemSetting( );

        // The mission clear telop slides in once. Its end callback, finish, schedules the slide
        // back out.
        if (!IsMissionClear && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.IsMissionClearTelop())
        {
            m_MissionAnim.enabled = true;
            m_MissionAnim.ResetToBeginning();
            m_MissionAnim.PlayForward();
            IsMissionClear = true;
        }

        //チュートリアルマスク生成用
        if (GameStageData.Instance.AreaID == 1)
		{
			//１ステージ
            if (GameStageData.Instance.StageID == 1 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_4) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 0) {
                if (!IsTuto[0])
                {
                    //設定リスト開く
                    GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.GAME_Bar);
                    // Stage 1 tutorial: when the step and message match, the settings arrow is set
                    // and the tutorial cursor is put on the Setting button.
                    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI(m_BtnSetting);
                    IsTuto[0] = true;
                }
            }

			//２ステージ
            if (GameStageData.Instance.StageID == 2 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_3) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 1) {
                if (!IsTuto[1])
                {
                    // Stage 2 tutorial uses the turn arrow type, but the cursor is still set on
                    // the Setting button.
                    GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.GAME_Turn);
                    SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI(m_BtnSetting);
                    IsTuto[1] = true;
                }
            }

			//青春EX_END
            if (GameStageData.Instance.StageID == 4)
			{
                if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_1) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 0)
				{
                    if (!IsTuto[2])
                    {
                        // Stage 4 shows the gauge's GameArrow child once at Step_1. Step_2 hides
                        // it again on every frame that matches.
                        m_SSEXGauge.gameObject.transform.FindChild("GameArrow").gameObject.SetActive(true);
                        IsTuto[2] = true;
                    }
				}

                if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_2) && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.MessageNum == 0)
				{
                    m_SSEXGauge.gameObject.transform.FindChild("GameArrow").gameObject.SetActive(false);
				}
			}


		}

		//強制何かずれたときの対処
		if (m_ButtonFocus != null)
		{
			Vector3 v = m_ButtonFocusPos;
			// While focusing is not allowed, the button is pushed off screen instead of being
			// disabled.
			if (!ValFocus())
			{
				v.x -= 1000f;
			}
			m_ButtonFocus.transform.position = v;
		}

        // From here on, ValueUpdate steps values instead of snapping them.
        IsInitEnd = true;

		AndroidEscape();
	}

	/// <summary>
	/// The Android back key opens the options, but only when options are valid, no system popup is
	/// shown and IsComm is false.
	/// </summary>
	protected override void AndroidEscape(){

		if( !SystemInput.IsAndroidEscape( ) ){ return; }
		if( !ValOption( ) ){ return; }

		if( SingletonMonoBehaviour< SysPopManager >.Instance.IsShow() ){ return; }
		if( IsComm() ){ return; }
		OnTapOption( );

	}

	/////////////////////////////
	// 開閉
	/////////////////////////////
	public override void Open( ){ gameObject.SetActive( true ); }
	/// <summary>
	/// Closing only deactivates the header, so its state is kept for the next Open.
	/// </summary>
	public override void OnTapClose( ){ gameObject.SetActive( false ); }

	/////////////////////////////
	// ユーティリティ
	/////////////////////////////
	bool ValueUpdate( ref int val , int toval , bool step = true ){
        
		// Before the first Update finishes, any value snaps to its target and reports a change, so
		// the labels fill on the first frame.
		if( !IsInitEnd ) {
			val = toval;
			return true;
		}
		if( val == toval ){ return false; }

		// Moves one unit toward the target, or all the way when step is false. Example: val 5 and
		// toval 8 gives 6 with step, 8 without; both return true.
		if( val < toval ) {
			val ++;
			if( !step || (val > toval) ){ val = toval; }
		}else{
			val --;
			if( !step || (val < toval) ){ val = toval; }
		}
		return true;
    }

    bool MeterInit( float now , float max , UISlider slider , ref float size ) {

        // The fill ratio is clamped to 0–1 and forced to 1 when max is zero or now equals max.
        // Example: now 30 and max 120 gives 0.25, which matches a slider whose value times 1000
        // truncates to 250.
        float SizeRtio = now / max;
        if (SizeRtio < 0) { SizeRtio = 0; }
        if (SizeRtio > 1) { SizeRtio = 1; }
        if (max == 0) { SizeRtio = 1; }

        if (now == max)
        {
            SizeRtio = 1;
        }
        
        size = SizeRtio;
        return ((int)(slider.value * 1000f) == (int)(size * 1000f));

    }
    void MeterUpdate(UISlider slider , float size , bool anim = true ) {

        // Moves the slider a tenth of the remaining gap per call, never less than 0.0001. Example:
        // value 0.2 and target 0.6 gives 0.24. When anim is false it jumps straight to the target.
        float Sa = 0.0f;
        float val = slider.value;
        if( val < size ){
            Sa = (size - val) / 10;
			if (Sa < 0.0001f) { Sa = 0.0001f; }

            slider.value += Sa;
        }else{
			Sa = (val - size) / 10;
			if( Sa < 0.0001f ) { Sa = 0.0001f; }

            slider.value -= Sa;
        }
        if (!anim) {
            slider.value = size;
        }
        // Once the slider matches its target at 0.001 resolution, targets of exactly 0 or 1 are
        // made exact.
        if ( (int)(slider.value * 1000f) == (int)(size * 1000f)) {
            if (size ==0) { slider.value = 0;}
            if (size == 1) { slider.value = 1; }

        }
    }

    //ターンテクストと時間表記はターンラベル使用。。
    IEnumerator TurnAnim(int mtype) {

        // Holds pulse state 1 for 15 frames. Type 1 then drops to state 0, and type 2 (three turns
        // or fewer) stays in state 2.
        m_TurnAnim.SetInteger("AnimState" , 1);
        int time = 15;
        while ((time--) > 0) { yield return 0; }

        if (mtype == 1) { mtype--; }
		m_TurnAnim.SetInteger("AnimState" , mtype );
		
        yield break;
    }

	//////////////////////////////////////////////////
	// sub disp
	//////////////////////////////////////////////////
	public void OnTapOption(){ StartCoroutine( "_OnTapOption" ); }
	/// <summary>
	/// Opens the option window by creating it through GameUIManager when
	/// MenuOpen&lt;WinGameOption&gt; returns false. The window is handed OpenTutorialList as its
	/// tutorial callback.
	/// </summary>
	IEnumerator _OnTapOption(){
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();
		if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinGameOption>()){
			GameObject obj = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.OPTION);
			WinGameOption WM = obj.GetComponent<WinGameOption>();
			WM.OpenTutoList = OpenTutorialList;
		}
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
		yield break;
	}
	
	public void OpenTutorialList(){ StartCoroutine( "_OpenTutorialList" ); }

    /// <summary>
    /// Closes any active window, waits a frame at a time until none is active, then opens the
    /// tutorial list wired to OpenTutorialPage.
    /// </summary>
    IEnumerator _OpenTutorialList() {
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();

        //消去して待つ
        if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) {
            SingletonMonoBehaviour<MenuManager>.Instance.WinClose();
        }

        do {
            yield return 0;
        } while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check());

        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinTutoList>()) {
            GameObject obj = SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.TUTORIAL_LIST);
            WinTutoList WM   = obj.GetComponent<WinTutoList>();
            WM.WinTutoOpen = OpenTutorialPage;
            WM.UseGame();
        }
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
    }

	public void OpenTutorialPage(){ StartCoroutine( "_OpenTutorialPage" ); }
	/// <summary>
	/// Same wait pattern as the list, but it uses WinTempClose before opening the tutorial page.
	/// </summary>
	IEnumerator _OpenTutorialPage(){
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();

        //消去して待つ
        if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check()) {
            SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose(); 
        }

        do {
            yield return 0;
        } while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check());

        if (!SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen< WinTuto >()){  
            SingletonMonoBehaviour<GameMainData>.Instance.GetGameUIManager().Create(GameUIManager.ELEMENT.TUTORIAL_PAGE);
        }
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
		yield break;
	}

	/// <summary>
	/// Options are allowed only when the game window is enabled and no menu window is active.
	/// During the area 1 tutorial they are also blocked while an item is in use.
	/// </summary>
	public	bool	ValOption( ) {
		if( !SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkUI.IsEnableGameWindow( ) ) { return false; }
		if( SingletonMonoBehaviour< MenuManager >.Instance.IsWindowActive( ) ) { return false; }
		if( AppData.Doc.IsTutorial( ) && !SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkTutorial.ClearArea_1 ) {
			return ! SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkTutorial.IsUseItem( );
		} else {
			return true;
		}
    }

    /// <summary>
    /// Wraps one heart sprite. spname keeps the sprite's starting name so a grayed heart can be
    /// restored; spname_g is the gray version.
    /// </summary>
    private class Heart{

        public UISprite Spr;
        public string spname;
        public Animator anim;

        public string spname_g = "HeaderPlay_HeartGray";

        public Heart(UISprite now)
        {
            // A null sprite leaves every field unset.
            if (now == null) { return; }

            Spr = now;
            spname = Spr.spriteName;
            anim = Spr.gameObject.GetComponent<Animator>();
        }

        public void Init()
        {
            Spr.gameObject.SetActive(false);
        }

        public void Add()
        {
            Spr.gameObject.SetActive(true);

            Spr.spriteName = spname;
            anim.SetInteger("AnimState", 1);
        }
        /// <summary>
        /// A hidden heart is only made visible and keeps its current sprite. A visible one gets its
        /// normal sprite back and animator state 0.
        /// </summary>
        public void Recover()
        {
            if (!Spr.gameObject.activeSelf) {
                Spr.gameObject.SetActive(true);
                return;
            }
            Spr.spriteName = spname;
            anim.SetInteger("AnimState", 0);
        }
        /// <summary>
        /// Grays and animates only hearts that are visible, so hidden slots stay hidden.
        /// </summary>
        public void Use()
        {
            if (Spr.gameObject.activeSelf) {
                Spr.spriteName = spname_g;            
                anim.SetInteger("AnimState", 1);
            }
        }

    }

    void HeartInit(int heart_now)
    {
        if (m_HeartList == null) { 
            m_HeartList = new List<Heart>(); 
        }

        // Fixed at ten slots, filled from the children named Heart.
        UISprite[] spr   = new UISprite[10];

        GameObject obj   = transform.FindChild("BG_Hedder/HeartGroup").gameObject;
        HeartTop = obj.GetComponent< Animator >();
        m_EXHeartMask = FindAny<UIPanel>("Rainbow_Mask" , obj);
		m_EXHeartAnim = FindAny<Animator>("RainbowAnimObj" , m_EXHeartMask.gameObject );

        m_EXHeartMask.gameObject.SetActive(false);
        UISprite[] uis = obj.GetComponentsInChildren<UISprite>();

        for ( int i = 0 ; i < uis.Length ; i ++ ) {
            if (uis[i].name.StartsWith("Heart")){
                // The number read from the sprite name starts at 1, so it is lowered by one to
                // index spr.
                int j = StringConvert.GetSym2Int(uis[i].name, "Heart", 0);
                j--;//数量は必ず1始まり, 配列は０始まり
                spr[j] = uis[i];
            }else {
                //ハートマスクなどは無視
            }
        }
        
        // Every slot is wrapped and hidden first, then the first heart_now slots are shown.
        for (int i = 0; i < spr.Length; i++)
        {
            m_HeartList.Add(new Heart(spr[i]));
            m_HeartList[i].Init();
        }
        for (int i = 0; i < heart_now; i++)
        {
            m_HeartList[i].Add();
        }
        
        // With no hearts, the first slot is still shown, in gray.
        if (heart_now <= 0){
                m_HeartList[0].Spr.spriteName = m_HeartList[0].spname_g;
                m_HeartList[0].Spr.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Restores the first num slots and grays the rest. Example: num 3 with ten slots restores
    /// slots 0–2 and calls Use on 3–9. The group flag follows m_HeartNow, not num.
    /// </summary>
    void SetHeart(int num)
    {
        int i = 0;
        for ( ;  i < num; i++)
        {
            if (m_HeartList.Count <= i){ break; }
            m_HeartList[i].Recover();
        }
        for (; i < m_HeartList.Count; i++)
        {
            m_HeartList[i].Use();
        }
        if (m_HeartNow != 0){
			HeartTop.SetBool("AnimState", false);
		}else {
			HeartTop.SetBool("AnimState" , true );
		}
    }


    /// <summary>
    /// Pairs an icon sprite with its optional TweenColor. A null tween makes start and stop do
    /// nothing.
    /// </summary>
    private class PltUseItem{
        public UISprite Spr;
        public TweenColor      Twe;

        public PltUseItem(UISprite spr , TweenColor twe) {
            Spr = spr;
            Twe = twe;
        }

        public void TweenStart (){
            if (Twe == null) { return; }
            Twe.enabled = true;
        }

        public void TweenStop (){
            if (Twe == null) { return; }
            Twe.enabled = false;
            Twe.ResetToBeginning();
        }
    }

    /// <summary>
    /// Runs every frame. The icon list only grows, to avatar count plus item count. Avatar effects
    /// fill the first slots and item effects the rest, and leftover slots are hidden.
    /// </summary>
    void ItemSetting( ){

        if (m_ItemList == null) { m_ItemList = new List<PltUseItem>(); }

        GameWorkItem IW = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem;
        int UseItemNum = IW.GetValidItemAffectNum();

		GameWorkAvatar AW = SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkAvatar;
		int AvatarNum = AW.GetValidAvatarAffectNum();

        //生成数    使用アイテム数     アバター使用数
        for (int i = m_ItemList.Count ; i < UseItemNum + AvatarNum ; i++){
            CreateItem(i);
        }


		//アイテムをセット
		int Cnt = 0;
		for( Cnt = 0 ; Cnt < AvatarNum ; Cnt ++ )
		{
			m_ItemList[Cnt].Spr.gameObject.SetActive(true);
			
			AvatarDef.Affect aff = ( AvatarDef.Affect )AW.GetValidAvatarAffect(Cnt);
			m_ItemList[Cnt].Spr.spriteName = GHData.Doc.AvatarSpriteName(aff);

			// An effect with more than one turn left stays still. One turn or less starts the
			// color tween as a warning.
			if (AW.GetValidTurnRemain(Cnt) > 1)
			{
				m_ItemList[Cnt].TweenStop();
			}
			else
			{
				m_ItemList[Cnt].TweenStart();
			}
		}

        //アイテムをセット
        for ( ; Cnt < AvatarNum + UseItemNum ; Cnt++) {

            m_ItemList[Cnt].Spr.gameObject.SetActive(true);

            // Item effects are indexed from 0 after the avatar slots. Example: with 2 avatars,
            // slot 3 shows item effect 1.
            GameDef.ItemType id = IW.GetValidItemAffectItemID(Cnt - AvatarNum);
            m_ItemList[Cnt].Spr.spriteName = GHData.Doc.ItemSpriteName(string.Empty , ( int )id);

            if (IW.GetItemAffect(id) > 1) {
				m_ItemList[Cnt].TweenStop();
            }else{
				m_ItemList[Cnt].TweenStart();
			}
        }

        //余分なアイテムは非表示
        for ( ; Cnt < m_ItemList.Count ; Cnt ++){
            m_ItemList[Cnt].Spr.gameObject.SetActive(false);
        }
        GridItem.Reposition();

    }

    /// <summary>
    /// Adds a copy of ItemBase to the grid, names it with its index suffix and starts it with the
    /// tween stopped.
    /// </summary>
    void CreateItem(int i) {
        GameObject ro = NGUITools.AddChild(GridItem.gameObject, ItemBase);
        UISprite sp = ro.GetComponent<UISprite>();
		TweenColor tw = ro.GetComponent<TweenColor>();
		PltUseItem iw = new PltUseItem(sp , tw);
        ro.name = ro.name + i;
		iw.TweenStop();
		m_ItemList.Add(iw); 
    }

    /// <summary>
    /// Tween end callback. The first end schedules the slide back; the second end only disables the
    /// tween.
    /// </summary>
    public void finish(){
		m_MissionAnim.enabled = false;

		if(IsMissionAnimEnd){
			return;
		}

        StartCoroutine( "MissionEndAnim" );
    }
    /// <summary>
    /// Waits 30 frames, then swaps from and to so the same tween slides the telop back out.
    /// </summary>
    IEnumerator MissionEndAnim () {
        
        int time = 30;
        while ((time--) > 0) { yield return 0; }

		Vector3 m_from         = m_MissionAnim.from;
		Vector3 m_to           = m_MissionAnim.to;

		m_MissionAnim.from     = m_to;
		m_MissionAnim.to       = m_from;

		m_MissionAnim.enabled  = true;
		m_MissionAnim.ResetToBeginning();
		m_MissionAnim.PlayForward();

		IsMissionAnimEnd = true;
		yield break;
	}

	public void OnTapFocus( ) {	SingletonMonoBehaviour< GameMainData >.Instance.GetTapManager().FocusPlayer();	}

	/// <summary>
	/// Focus is allowed only when the UI enables it and the camera is not already focused. During
	/// any tutorial it is also blocked while an item is in use.
	/// </summary>
	public	bool	ValFocus( ) {
		if( !SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkUI.IsEnableFocusPlayer( ) ) { return false; }
		if(  SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkTap.FocusPlayer ){ return false; }

		if( AppData.Doc.IsTutorial( ) ) {
			return ! SingletonMonoBehaviour< GameMainData >.Instance.m_GameWorkTutorial.IsUseItem( );
		} else {
			return true;
		}
	}


}
