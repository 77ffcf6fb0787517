/*
 * Drives a mid-stage score report menu. On Start, OnOpen builds a GameStageResult, fills the
 * labels with each score part, stores each part's target in m_ActData, creates the item plates and
 * hides almost everything. Taps reach OnTapNext through Update: the first tap starts the ResultAct
 * coroutine, a tap during it sets mIsActSkip, and a tap after mIsActEnd sets mIsEndTap for
 * IsEndTap to report. ResultAct reveals the labels in a fixed order, and NumberAct counts every
 * score part into the single area total label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinStageResult : MenuBase {
    /// <summary>
    /// Indexes m_ActData. NUM is the element count, and Area holds the running total that every
    /// other part is added into.
    /// </summary>
    private enum ActType{
        Stage = 0,
        Chara,
        Turn,
        Grade,
        Perfect,
        Area,
        NUM,
    }
    /// <summary>
    /// Holds one counter's shown value and its target value.
    /// </summary>
    private class ActData{
        public int _now;
        public int _max;
        public ActData( int _n, int _m ){
            _now = _n;
            _max = _m;
        }
    }
	
	public UIGrid					Grid;
	public GameObject				PlatePrefab;

    /// <summary>
    /// Indexed by IsMissionClear, so the mission result must be 0, 1 or 2. Each entry is the name
    /// of a stamp parent object collected by SpriteInit.
    /// </summary>
    private readonly string[] clearname = new string[]{
            "NonClearStamp",
            "ClearStamp",
            "ClearMark",
            };

    private List<Animator>			m_LabelAnimList;
    private List<GameObject>		m_SpriteList;
    private List<PltResultIcon>		m_SprIconList;

	private bool					mIsActStart;		// 演出処理をスタートしたかどうか
	private bool					mIsActSkip;			// 演出処理を飛ばすかどうか
	private bool					mIsActEnd;			// 演出処理が終了したかどうか
	private bool					mIsEndTap;			// メニューを終了する為のタップをしたかどうか

	private GameStageResult			result;
    private int                     IsMissionClear;     /// 0=NonClear 1=Clear

    private int                     m_StageID;          /// 現在ステージ
    private int                     m_StageNum = 0;     /// 最大ステージ数
    
    /// <summary>
    /// Sized to ActType.NUM in OnOpen and kept across later OnOpen calls.
    /// </summary>
    private ActData[]               m_ActData;          /// [5]max=job result

    /// <summary>
    /// 初期化処理。メニューが構築される際に一度だけ実行されます。
    /// </summary>
    protected override void Awake()
    {
        m_MenuWindow = gameObject.AddComponent<MenuWindow>();

        // リストに登録(常に最後にする事)
        SingletonMonoBehaviour<MenuManager>.Instance.Add( this );

		// Labels are gathered in Awake so they exist before Start calls OnOpen, which writes into
		// them.
		LabelInit();
    }

    protected override void Start()
    {
        base.Start();
		
        // Must run before OnOpen, because AllDisable inside OnOpen hides every sprite in
        // m_SpriteList.
        SpriteInit();
        OnOpen();
		BtnInitEnd();	// 戻るボタンのアクションを登録
    }

    /// <summary>
    /// オープン演出が始ります。
    /// </summary>
    protected override void OnOpen()
    {
		// Resets the tap state machine so that a reopened menu starts again from its first tap.
		mIsActStart		= false;
		mIsActSkip		= false;
		mIsActEnd		= false;
		mIsEndTap		= false;

		result = null;
		result = new GameStageResult();
		result.Init();

		string Grade = string.Empty;
		switch( result.Grade ){
		case GameDef.GradeType.NONE:			Grade = "なし";	break;
		case GameDef.GradeType.LOCAL:			Grade = "普通"; break;
		case GameDef.GradeType.RAPID:			Grade = "快速"; break;
		case GameDef.GradeType.EXPRESS:			Grade = "急行"; break;
		case GameDef.GradeType.LIMITED_EXPRESS:	Grade = "特急"; break;
		case GameDef.GradeType.SUPER_EXPRESS:	Grade = "超特急"; break;
		case GameDef.GradeType.SEISHUN_EXPRESS:	Grade = "青春超特急"; break;
		}

        // The array is created only once, and every slot is replaced further down, so no values
        // carry over from an earlier opening.
        if (m_ActData == null)
        {
            m_ActData = new ActData[(int)ActType.NUM];
        }

        int area_id = GameStageData.Instance.AreaID;
        int level = GameStageData.Instance.StageLevel;
        // The stage count shown in the attention text comes from the area master. A count of 0
        // falls back to 5.
        AreaLevelData tbl_area = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster>(false).Find_LevelData(area_id, level);
        m_StageNum = tbl_area.StageNum;
        if (tbl_area.StageNum == 0) {
            m_StageNum = 5;
        }
		
		TsvRecStageList tsv_stg = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>(false).Find( GameStageData.Instance.MapCode );
		TsvRecMission tsv_mst = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission, TsvRecMission>(false).Find( tsv_stg.MissionID );
		// When a temporary mission table exists, its record replaces the one from the regular
		// table, and it can also return null.
		if( SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission() != null ) {
            tsv_mst = SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission().Find(tsv_stg.MissionID);
	    }
		// This message is shown when no mission record is found.
		string msg = "ミッションはありません。";
		if( tsv_mst != null ) msg = tsv_mst.Message;

        // Sums the bonus parts so the plain stage score can be derived from AreaScore later.
        int area_score_sub = 0;

		SetLabelText( "LblTitle",		" 中間報告　" + tsv_stg.StageName );
		SetLabelText( "LblStageName",	tsv_stg.StageName );
		
		SetLabelText( "LblChara_2",	result.BonusNakamaNum + "人 × " + result.BonusNakamaScoreUnit + " =");
		SetLabelText( "LblChara_1",	result.BonusNakamaScoreTotal.ToString() );
        m_ActData[(int)ActType.Chara] = new ActData(0, result.BonusNakamaScoreTotal);
        area_score_sub += result.BonusNakamaScoreTotal;

		if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit ){
			// Splits the value into whole and hundredth parts. For example, 12345 gives _t0 = 12
			// and _t1 = 34, which is shown as "12.34".
			int _t0 = ( result.BonusTimeNum/1000 );
			int _t1 = ( result.BonusTimeNum%1000 ) / 10;
			SetLabelText( "LblTurn_0",	"タイムボーナス" );
			SetLabelText( "LblTurn_2",	_t0 + "." + string.Format( "{0:00}", _t1 ) + " × " + result.BonusTimeScoreUnit + " =");
			SetLabelText( "LblTurn_1",	result.BonusTimeScoreTotal.ToString() );
            m_ActData[(int)ActType.Turn] = new ActData(0, result.BonusTimeScoreTotal);
            area_score_sub += result.BonusTimeScoreTotal;
		} else {
			SetLabelText( "LblTurn_0",	"ターンボーナス" );
			SetLabelText( "LblTurn_2",	result.BonusTurnNum + " × " + result.BonusTurnScoreUnit + " =");
			SetLabelText( "LblTurn_1",	result.BonusTurnScoreTotal.ToString() );
            m_ActData[(int)ActType.Turn] = new ActData(0, result.BonusTurnScoreTotal);
            area_score_sub += result.BonusTurnScoreTotal;
		}
		
		SetLabelText( "LblGrade_2",	Grade + " =");
		SetLabelText( "LblGrade_1",	result.BonusGradeScore.ToString() );
        m_ActData[(int)ActType.Grade] = new ActData(0, result.BonusGradeScore);
        area_score_sub += result.BonusGradeScore;
		
		SetLabelText( "LblPerfect_1",	result.BonusPerfectScore.ToString() );
        m_ActData[(int)ActType.Perfect] = new ActData( 0, result.BonusPerfectScore );
        area_score_sub += result.BonusPerfectScore;

        // The stage score is what remains of AreaScore after the bonuses. For example, an
        // AreaScore of 5000 with bonuses totalling 1200 shows 3800.
        SetLabelText("LblScoreStageTotal", (result.AreaScore - area_score_sub).ToString());
        m_ActData[(int)ActType.Stage] = new ActData( 0, (result.AreaScore - area_score_sub) );

        // The area total starts at 0 and is raised only by NumberAct as each part is counted in.
        SetLabelText("LblScoreAreaTotal", "0");
        m_ActData[(int)ActType.Area] = new ActData(0, 0);
		
		SetLabelText( "LblGoldTotal", result.GainGold + "G" );
		SetLabelText( "LblMission", msg );
        IsMissionClear = result.Mission;

        m_StageID = GameStageData.Instance.StageID;

        // The attention text is cleared on the last stage.
        string _attention = "これらは第" + m_StageNum.ToString() + "幕までクリアしないと入手できません。";
        if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsLastStage()) {
            _attention = string.Empty;
        }
		SetLabelText( "LblAttention", _attention );

		PlateInit( result.ResultItemList );
		// Runs after all labels are filled, so everything except the title, the stage name and
		// possibly the attention label stays hidden until ResultAct reveals it.
		AllDisable();
    }

    void Update()
    {
        // Input is ignored until the window has settled.
        if( m_MenuWindow.State != MenuListView.WindowState.Stay )
            return;
        // Responds to a left click or tap, or to the Android back key.
        if( !Input.GetMouseButtonDown( 0 ) && !SystemInput.IsAndroidEscape() )
            return;
		
		OnTapNext();
    }

    public void ActStart(){
		// Guards against starting a second ResultAct coroutine.
		if( mIsActStart ) return;
	    mIsActStart = true;
        StartCoroutine("ResultAct");
    }
	
	public bool IsEndTap(){ return mIsEndTap; }

    /// <summary>
    /// The first call starts the animation, the second sets the skip flag, and once the animation
    /// has ended a call sets mIsEndTap. Calls between a skip and the end do nothing.
    /// </summary>
    public void OnTapNext(){
		if( !mIsActStart ){ ActStart(); return; }
		if( !mIsActEnd && !mIsActSkip ){ mIsActSkip = true; return; }
		if( !mIsActEnd ) return;
		mIsEndTap = true;
    }
    
    private void AllDisable(){
        foreach( UILabel _item in m_LabelList ){
            if( _item.name.Equals("LblTitle") ) continue;
            if( _item.name.Equals("LblStageName") ) continue;
            // The attention label is left visible unless the current stage ID equals the stage
            // count.
            if( _item.name.Equals("LblAttention") && m_StageID != m_StageNum ) continue;
            _item.gameObject.SetActive(false);
        }
        foreach( GameObject _item in m_SpriteList ){
            _item.SetActive(false);
        }
	}
    
    /// <summary>
    /// Each step makes labels visible, then waits a number of frames with Stopper. Once mIsActSkip
    /// is set, the waits and most sounds are skipped and the remaining steps run through almost at
    /// once.
    /// </summary>
    private IEnumerator ResultAct(){
        SetLabelAnim("LblArea"      , 3);
        SetLabelAnim("LblScoreAreaTotal", 1);
        if( !mIsActSkip ){
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }
        SetLabelAnim("LblStage"     , 3);
        SetLabelAnim("LblScoreStageTotal"  , 1);
        if( !mIsActSkip ){
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }

        // Each NumberAct call adds one part to the area total, so the running total grows in the
        // order Stage, Chara, Turn, Grade, Perfect.
        yield return StartCoroutine(NumberAct("LblScoreStageTotal",ActType.Stage,30));
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(15));
        }

        SetLabelAnim("LblChara_0"   , 3);
        SetLabelAnim("LblChara_2"   , 1);
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(5));
        }

        SetLabelAnim("LblChara_1", 1);
        if( !mIsActSkip ){
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }
        yield return StartCoroutine(NumberAct("LblChara_1",ActType.Chara,30));
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(15));
        }
		
        SetLabelAnim("LblTurn_0"    , 3);
        SetLabelAnim("LblTurn_2"    , 1);
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(5));
        }

        SetLabelAnim("LblTurn_1", 1);
        if( !mIsActSkip ){
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }
        yield return StartCoroutine(NumberAct("LblTurn_1",ActType.Turn,30));
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(15));
        }

        SetLabelAnim("LblGrade_0"   , 3);
        SetLabelAnim("LblGrade_2"   , 3);
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(5));
        }

        SetLabelAnim("LblGrade_1" , 1);
        if( !mIsActSkip ) {
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }
        yield return StartCoroutine(NumberAct("LblGrade_1",ActType.Grade,30));
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(15));
        }

        SetLabelAnim("LblPerfect_0"   , 3);
        SetLabelAnim("LblPerfect_2"   , 1);
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(5));
        }
        SetLabelAnim("LblPerfect_1" , 1);
        if( !mIsActSkip ){
   	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_ScoreDisplay" );
            yield return StartCoroutine(Stopper(10));
        }
        yield return StartCoroutine(NumberAct("LblPerfect_1",ActType.Perfect,30));
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(15));
        }

		// Reveals the plates one at a time, with a 10-frame gap between plates. The break stops
		// the loop before that gap after the last plate.
		for( int i=0 ; i<m_SprIconList.Count ; i++ ){
			m_SprIconList[i].SetActive(true,true);
	        if( !mIsActSkip ){
		        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_CapsuleAdvent" );
	        }
	        if( i+1 >= m_SprIconList.Count ) break;
	        if( !mIsActSkip ){
	            yield return StartCoroutine(Stopper(10));
	        }
		}
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(20));
        }

        SetLabelAnim("LblGold" , 3);
        SetLabelAnim("LblGoldTotal" , 1);
        if( !mIsActSkip ) {
	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_MissionAchievement" );
            yield return StartCoroutine(Stopper(15));
        }

        SetLabelActive("LblMission",true);
        if( !mIsActSkip ){
            yield return StartCoroutine(Stopper(10));
        }
        
        // The stamp sound plays even when skipping.
        SetSpriteActive( clearname[ IsMissionClear ],true);
        if( IsMissionClear != 0 ){
	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_GateOpen" );
	    } else {
	        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_Gimmick_Cannon" );
	    }
        // Passes skip = false, so this 15-frame wait always runs in full and the stamp is on
        // screen before mIsActEnd allows the closing tap.
        yield return StartCoroutine(Stopper(15,false));

		mIsActEnd = true;
    }
    
    /// <summary>
    /// Waits _time frames, yielding once per frame. When skip is true it returns early as soon as
    /// mIsActSkip is set.
    /// </summary>
    private IEnumerator Stopper(int _time,bool skip = true){
        for( int i=0 ; i<_time ; i++ ){
            if( skip && mIsActSkip ){ 
            	yield break;
            }else{ 
            	yield return 0; 
           	}
        }
    }
    
    /// <summary>
    /// Always animates the area total label, whichever part _type names. It raises Area._max by the
    /// part's target, then steps Area._now towards it.
    /// </summary>
    private IEnumerator NumberAct(string lbname,ActType _type,int _time){
        UILabel _lb = GetLabel("LblScoreAreaTotal");
        Animator _anim = _lb.gameObject.GetComponent<Animator>();
        
        m_ActData[(int)ActType.Area]._max += m_ActData[(int)_type]._max;
        // The per-frame step comes from the part's own target, because its _now is 0. For example,
        // a target of 1000 over 30 frames gives a step of 33 per frame.
        int _addsc = ( m_ActData[(int)_type]._max - m_ActData[(int)_type]._now ) / _time;
        
        _lb.gameObject.SetActive(true);
        _anim.enabled = true;
        _anim.SetInteger("AnimState", 2);
        // From here on _type refers to the area counter.
        _type = ActType.Area;
        
        for( int i=0 ; i<_time ; i++ ){
            // A skip shows the final total at once.
            if( mIsActSkip ){
                _lb.text = m_ActData[(int)_type]._max.ToString();
                _anim.SetInteger("AnimState", 1);
                yield break;
            }
            yield return 0;
            m_ActData[(int)_type]._now += _addsc;
            _lb.text = m_ActData[(int)_type]._now.ToString();
            _anim.SetInteger("AnimState", 2);
            // Stops early once the running total reaches the target.
            if( m_ActData[(int)_type]._now >= m_ActData[(int)_type]._max ){
                break;
            }
   	        if( !SingletonMonoBehaviour<AudioManager>.Instance.isPlaySE( "SE_Roulette" ) ){
   	            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Roulette");
   	        }
        }
        // Snaps to the exact target, because integer division leaves a remainder. With a target of
        // 1000, thirty steps of 33 reach only 990. A target below 30 gives a step of 0, so the
        // total jumps here. The next part then starts from this exact total.
        m_ActData[(int)_type]._now = m_ActData[(int)_type]._max;
        _lb.text = m_ActData[(int)_type]._max.ToString();
        _anim.SetInteger("AnimState", 1);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( "SE_TotalScoreDisplay" );
    }
    
    /// <summary>
    /// Plates are created when first needed and added when there are more items than plates. They
    /// are never removed, so the list can hold more plates than items.
    /// </summary>
    private void PlateInit( List<GameStageResult.ResultItem> dt ){
        if( m_SprIconList == null ){
            m_SprIconList = new List<PltResultIcon>(); 
			for( int i=0 ; i<dt.Count ; i++ ){ CreatePlate(i); }
		}
		if( m_SprIconList.Count < dt.Count ){ 
			for( int i=m_SprIconList.Count ; i<dt.Count ; i++ ){ CreatePlate(i); }
			
		}
        // The plates are filled and activated so that Grid.Reposition lays them out.
        for( int i=0 ; i<dt.Count ; i++ ){
            m_SprIconList[i].OnInit( dt[i] );
            m_SprIconList[i].SetActive(true,true);
        }
        Grid.Reposition();
        // All plates are then hidden until ResultAct reveals them.
        for( int i=0 ; i<m_SprIconList.Count ; i++ ){
            m_SprIconList[i].SetActive(false,true);
        }
    }
    
    private void CreatePlate( int i ){
        GameObject _obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
        PltResultIcon _plate = _obj.GetComponent<PltResultIcon>();
        // Names each plate after the prefab plus its creation index.
        _obj.name = PlatePrefab.name + i.ToString();
        m_SprIconList.Add(_plate);
    }

	protected override void LabelInit()
	{
		// Depends on m_LabelList already existing. When it is null, nothing is collected, and
		// m_LabelAnimList also stays null, which turns SetLabelAnim into a no-op.
		if( m_LabelList == null )
		{
			return;
		}
		
		m_LabelAnimList = new List<Animator>();

		// Passing true includes inactive children, so labels that start hidden are still found.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);

		for( int i=0; labels.Length > i; ++i )
		{
			if( !labels[ i ].name.StartsWith( "Lbl" ) )
			{
				continue;
			}
			m_LabelList.Add(labels[i]);

			// Only labels with an Animator can be driven by SetLabelAnim. The Animator's name is
			// its object's name, which is the name SetLabelAnim matches on.
			Animator anim=null;
			anim = labels[ i ].gameObject.GetComponent<Animator>();
			if( anim != null )
			{
				m_LabelAnimList.Add( anim );
			}
		}
	}
	
	/// <summary>
	/// Acts on the first label with a matching name and logs when none matches.
	/// </summary>
	private void SetLabelActive( string lblname , bool vis )
	{

		if( m_LabelList == null )
		{
			return;
		}
		if( lblname.Equals(string.Empty) )
		{
			return;
		}

        foreach (UILabel _item in m_LabelList)
        {
			if( !_item.name.Equals(lblname) )
			{
				continue;
			}
			_item.gameObject.SetActive( vis );
			return;
		}
		DebugCommon.Log( "SetLabelActive [ " + lblname + " ] was not found." );

	}

	/// <summary>
	/// Activates the first label with a matching name, enables its Animator and sets its AnimState
	/// integer. ResultAct passes values such as 3 for captions and 1 for values.
	/// </summary>
	private void SetLabelAnim( string lblname , int state )
	{

		if( m_LabelAnimList == null )
		{
			return;
		}
		if( lblname.Equals(string.Empty) )
		{
			return;
		}

        foreach (Animator _item in m_LabelAnimList)
        {
			if( !_item.name.Equals(lblname) )
			{
				continue;
			}
			_item.gameObject.SetActive( true );
			_item.enabled = true;
			_item.SetInteger( "AnimState", state );
			return;
		}
		DebugCommon.Log( "SetLabelAnim [ " + lblname + " ] was not found." );
	}
	
	/// <summary>
	/// Collects the parent of every sprite named "Stamp". The collection runs only once, because
	/// the list is kept after the first call.
	/// </summary>
	private void SpriteInit()
	{
		if( m_SpriteList != null ){
			return;
		}
		m_SpriteList = new List<GameObject>();
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
		for( int i=0; sprites.Length > i; ++i )
		{
			if( !sprites[ i ].name.Equals("Stamp") )
			{
				continue;
			}
			m_SpriteList.Add(sprites[i].transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Acts on the first stamp parent whose name matches. When it is shown, its Animator, if
	/// present, is enabled and given AnimState 1.
	/// </summary>
	private void SetSpriteActive( string objname , bool vis )
	{
		if( m_SpriteList == null ){
			return;
		}
		if( objname.Equals(string.Empty) ){
			return;
		}
        foreach (GameObject _item in m_SpriteList)
        {
			if( !_item.name.Equals(objname) )
			{
				continue;
			}
			_item.SetActive( vis );
			if( !vis ) return;
			
			Animator _anim = _item.GetComponent<Animator>();
			if( _anim != null ){
				_anim.enabled = true;
				_anim.SetInteger( "AnimState", 1 );
			}
			return;
		}
		DebugCommon.Log( "SetSpriteActive [ " + objname + " ] was not found." );
	}
}
