using UnityEngine;
using System.Collections;
using System.Collections.Generic;



//! キャラクターの制御
/*!
	実際のオブジェクトの制御だけでなく、汎用データも管理下に置く。
	よってCharaControlのインスタンスは強制的にGameWorkCharaのインスタンスとペアを作る。
*/
public class CharaControl : MonoBehaviour {

	//! キャラクター制御の状態
	enum State {
		/// <summary>
		/// The numeric values of these members are also stored in GameWorkDog through DogStateSet
		/// and cast back to State in Setting, so reordering or inserting members changes what a
		/// stored dog state resumes as.
		/// </summary>
		Idle,
		Wait,
		MoveTo,
		MoveRoute,
		HitSlave,
		Gather,
		MapOut,
		LineCut,
		HpZero,
		TurnTimeZero,
		Kaifuku,
		NockBack,
		HitDog,
		Fall,
		AprLight,
		GimmickJump,
		GimmickWarp,
		GimmickGoal,
		GimmickOnsen,
		GimmickCannon,
		Dance,
		DogHouse,
		DogWait,
		DogMove,
		DogJumpOn,
		DogReturn,
		DogFood,
		DogDamage,
		DogStamp,
		HitBalloon,
		BalloonBreak,
		FenbeNo,
		ThunderFall,
	}



	////////////////////////////////////////////////////////////////
	static readonly float		ALTITUDE_FALL						= 30.0f;
	/// <summary>
	/// Peak height handed to CalcJumpAltitude for the dog's jump-on arc and the GimmickJump arc;
	/// with JumpCounterStep 0.1 at m_ActSpeed 1 the whole arc takes ten UpdateState calls.
	/// </summary>
	static readonly float		ALTITUDE_JUMP						= 4.0f;
	/// <summary>
	/// Extra height added over the GimmickJump arc: in full when the landing cell is another jump
	/// pad, otherwise tapering by (1 - progress), and scaled by route offset when a pad lies ahead
	/// in StateMoveRoute.
	/// </summary>
	static readonly float		ALTITUDE_GIMMICK_JUMP_BASE			= 0.9f;
	/// <summary>
	/// Base height the cannon launch starts from and is added to the rising half of the cannon arc;
	/// StateMoveRoute also scales it by route offset while walking onto a cannon cell.
	/// </summary>
	static readonly float		ALTITUDE_GIMMICK_CANNON				= 2.0f;
	/// <summary>
	/// Peak of the cannon and balloon launch arcs; only half of the arc is run on each side, so the
	/// character rises to this height (plus base) and later drops from it at the landing cell.
	/// </summary>
	static readonly float		ALTITUDE_GIMMICK_CANNON_FALL		= 60.0f;
	/// <summary>
	/// Counts UpdateState calls in StateThunderFall substate 1; the telop is destroyed and the
	/// effect spawned once it reaches 24.
	/// </summary>
	int TelopCounter;
	/// <summary>
	/// Counts UpdateState calls in StateThunderFall substate 2; at 15 the state moves on to cutting
	/// the line.
	/// </summary>
	int EffCounter;

	/// <summary>
	/// Idle threshold compared with the status user frame count in SyncWaitDance; it is only
	/// consulted when CharaManager.ForceMotion is 21 or already equals the current dance motion.
	/// </summary>
	readonly int DANCE_WAIT = 450;// 倍速 * 30 = 450 (15秒)



	////////////////////////////////////////////////////////////////
	[SerializeField]
	static readonly float		RouteCounterStep					= 0.2f;
	/// <summary>
	/// JumpCounterStep advances a jump counter that runs from 0 to 1. At m_ActSpeed 1 an arc lasts
	/// ten calls. Fall, cannon and balloon launches set m_ActSpeed to 0.1, so the step becomes 0.01
	/// and a half arc from 0.5 to 1 takes fifty calls.
	/// </summary>
	[SerializeField]
	static readonly float		JumpCounterStep						= 0.1f;
	/// <summary>
	/// World units per call passed to MoveSimple; several states double it, so the dog's return and
	/// the MoveTo walk cover one unit per call.
	/// </summary>
	[SerializeField]
	static readonly float		MOVESPEED_DEFAULT					= 0.5f;
	/// <summary>
	/// StateMapOut multiplies this by a random factor between 1 and 2 on entry, giving each
	/// expelled member its own speed of 0.35 to 0.7 units per call.
	/// </summary>
	[SerializeField]
	static readonly float		MOVESPEED_MAPOUT					= 0.35f;
	/// <summary>
	/// Lowest altitude reached while sinking into a warp; StateGimmickWarp descends at
	/// WARP_ALTITUDE / WARP_SEC per second, so with the values here it sinks four units in about
	/// one second.
	/// </summary>
	[SerializeField]
	static readonly float		WARP_ALTITUDE						= -4.0f;
	/// <summary>
	/// Duration divisor shared by the sinking rate and the 720 / WARP_SEC degrees-per-second spin
	/// used in both warp descent and ascent.
	/// </summary>
	[SerializeField]
	static readonly float		WARP_SEC							= 1.0f;
	/// <summary>
	/// Negative altitude the player sits at while in the onsen state; StateGimmickJump and
	/// StateMoveRoute also scale it by progress to sink characters heading into an onsen cell.
	/// </summary>
	[SerializeField]
	static readonly float		ALTITUDE_GIMMICK_ONSEN_BASE			= -1.5f;
	/// <summary>
	/// Divides the onsen base in exit substate 4, where the base term is recomputed each call as a
	/// small negative per-frame value rather than accumulated.
	/// </summary>
	[SerializeField]
	static readonly float		ONSEN_EXIT_SEC						= 1.5f;


	/// <summary>
	/// Seconds between dog footstep sounds in SE_MoveRoute; lone NPCs and line members do not use
	/// it.
	/// </summary>
	static readonly float	TIME_STEP_SE		= 0.25f;//!< SEを鳴らす間隔
	/// <summary>
	/// m_TimeSE collects Time.deltaTime for the dog and is reset to zero after each footstep and by
	/// SE_InitTurn when the player starts a new walk.
	/// </summary>
	[SerializeField]
	float	m_TimeSE;//!< SEを鳴らすのに間に合わない場合に溜まる
	/// <summary>
	/// Effect handle from CreateEffect in StateAprLight; it is only used to start animation 4 on
	/// that effect.
	/// </summary>
	int		m_AprLightEffect;
	/// <summary>
	/// Seconds accumulated in cannon substates 2 and 3; each waits until it reaches one second,
	/// then resets it before moving on.
	/// </summary>
	float	m_TimeStateGimmickCannon;
	/// <summary>
	/// Entry-side warp effect, created only for the player in the first StateGimmickWarp call and
	/// released together with the exit effect in substate 7.
	/// </summary>
	int		m_WarpEffectHandle_1;
	/// <summary>
	/// Exit-side warp effect, created in warp substate 4 after the character has been moved to the
	/// destination cell.
	/// </summary>
	int		m_WarpEffectHandle_2;
	/// <summary>
	/// Seconds spent in the current warp substate; each timed substate resets it before advancing.
	/// </summary>
	float	m_WarpTime;
	/// <summary>
	/// Seconds accumulated in StateHitBalloon substates 1 to 3 before the launch begins.
	/// </summary>
	float	m_TimeStateGimmickBalloon;
	/// <summary>
	/// StateHitSlave waits until this reaches 0.9 seconds before the new member starts walking to
	/// its slot.
	/// </summary>
	float	m_NakamaAddMotionTime;	//!< 加入演出の時間
	/// <summary>
	/// m_MapOutSpeed is drawn once in StateMapOut substate 0 and reused for every MoveSimple call
	/// of that exit walk.
	/// </summary>
	[SerializeField]
	float	m_MapOutSpeed;	//!< MapOut時の速度(ちょっとランダム)

	/// <summary>
	/// Static, so it is shared by every instance. StateWait sets it on the player's first Wait
	/// call, and UpdateState clears it on any forced state change of the player. While it is set,
	/// loose NPCs in MoveRoute advance their route counter twice as fast.
	/// </summary>
	[SerializeField]
	static bool					s_IsPlayerWait					= false;			// プレイヤーが固定状態にいるか
	/// <summary>
	/// Static count of loose NPCs currently tap-locked and showing the BANZAI motion. Each lock
	/// increments it and each unlock decrements it, and the player entering Wait resets it to zero.
	/// </summary>
	[SerializeField]
	static int					s_CharaCombo;										// キャラコンボ
	//! GameWorkCharaが管理する各種情報
	[SerializeField]
	private Vector3				m_Pos;												//!< 位置(3D)
	/// <summary>
	/// Height offset kept apart from m_Pos. States animate it for hops, falls and sinking while
	/// m_Pos stays on the grid plane that PosToAtrID reads.
	/// </summary>
	[SerializeField]
	private float				m_Altitude;											//!< 高度(3D)
	/// <summary>
	/// Facing in degrees as produced by Atan2(x, z), so 0 points along +z and 90 along +x. m_Dir is
	/// derived from it by CalcDir and the snap in PostMove.
	/// </summary>
	[SerializeField]
	private float				m_DirDegree;										//!< 向き(3D)


	/// <summary>
	/// The player takes the route object owned by GameWorkChara, and every other character gets its
	/// own in Setting. Line members read their leader's route instead of this one.
	/// </summary>
	[SerializeField]
	private CharaRoute			m_Route = null;										//!< ルート
	/// <summary>
	/// Null until Setting pairs the instance. Update returns early while it is null, and the
	/// private forwarding properties dereference it.
	/// </summary>
	[SerializeField]
	private GameWorkChara.GWChara	m_GWChara = null;								//!< パーツとペアを組んでいるGameWorkCharaのデータ

	/// <summary>
	/// Main body animator. Most motion helpers drive this and m_CharaBody2 together, and ActEXP
	/// swaps which one shows its texture objects for the player.
	/// </summary>
	[SerializeField]
	private CharaBodyBase		m_CharaBody = null;									//!< 連携している体モデルアニメ
	[SerializeField]
	private CharaBodyBase		m_CharaBody2 = null;								//!< 連携している体モデルアニメ
	[SerializeField]
	private CharaFace			m_CharaFace = null;									//!< 連携している顔モデルアニメ
	/// <summary>
	/// When set, Update rebuilds the rope's character list on every frame from the visible roped
	/// members of this instance's line.
	/// </summary>
	[SerializeField]
	private CharaRope			m_CharaRope = null;									//!< 連携しているロープ制御
	[SerializeField]
	private GameObject			m_CharaShadow = null;								//!< キャラ影

	[SerializeField]
	private bool				m_IsPlayer = false;									//!< プレイヤーかどうか
	[SerializeField]
	private bool				m_IsDog = false;									//!< 犬かどうか
	[SerializeField]
	private bool				m_IsBalloon = false;									//!< ふうせんかどうか


	/// <summary>
	/// Current state, normally changed only by UpdateState promoting m_StateNext. Setting and
	/// SettingLineAdd write it directly together with a forced change so the first-call logic still
	/// runs.
	/// </summary>
	[SerializeField]
	private State				m_State = State.Idle;								//!< 本スクリプト処理の状態
	/// <summary>
	/// Set to the outgoing state when UpdateState switches; StateDogWait reads it to add a short
	/// bark delay after leaving the dog house.
	/// </summary>
	[SerializeField]
	private State				m_StatePrev = State.Idle;							//!< 本スクリプト処理の状態(1ターン前)
	[SerializeField]
	private State				m_StateNext = State.Idle;							//!< 本スクリプト処理の状態(次の状態)
	/// <summary>
	/// Step within the current state. UpdateState resets it to zero on every state change or forced
	/// restart, and each handler advances it. Followers also poll their leader's value to stay in
	/// step with multi-character gimmick sequences.
	/// </summary>
	[SerializeField]
	private int					m_SubState;											//!< 本スクリプト処理の内部状態
	/// <summary>
	/// True for exactly one UpdateState call after a state change or forced restart; handlers put
	/// one-time setup behind it.
	/// </summary>
	[SerializeField]
	private bool				m_StateFirst;										//!< 本スクリプト処理の内部状態が変わった最初のターン
	/// <summary>
	/// Makes the next UpdateState restart the current state (substate 0, first-call flag) even when
	/// m_StateNext equals m_State, as NotifyUseItem does for Wait.
	/// </summary>
	[SerializeField]
	private bool				m_StateForceChange;									//!< 本スクリプト処理の内部状態を強制変更した場合はtrue

	/// <summary>
	/// Cleared on every state entry. Wait, MoveRoute and FenbeNo set it again on every call,
	/// NockBack sets it at entry and GimmickJumpGround sets it for the leader on landing. Contact
	/// tests on both sides check it.
	/// </summary>
	[SerializeField]
	private bool				m_HitEnable;										//!< 当たり判定有効かどうか

	/// <summary>
	/// Target of MoveSimple. It is set by whichever state starts a straight-line move, and
	/// StateHitSlave recomputes it every call from the route.
	/// </summary>
	[SerializeField]
	private Vector3				m_PosMoveTo;										//!< 移動目標位置
	/// <summary>
	/// Start of the current straight move. Jump and fall states use it only to keep facing along
	/// from→to while MoveSimple steers.
	/// </summary>
	[SerializeField]
	private Vector3				m_PosMoveFrom;										//!< 移動開始位置

	/// <summary>
	/// Line leader for members. AddLine writes it only on the characters it adds, not on the player
	/// it is called on, so the player heading a line keeps it null and reads as alone. Checks for a
	/// loose NPC therefore pair IsAlone with !m_IsPlayer.
	/// </summary>
	[SerializeField]
	private CharaControl		m_LineTop = null;									//!< ライン先頭のCharaControl
	/// <summary>
	/// Previous link in the line; the player at the head has none, which is how the member counts
	/// in ActItemJishaku and ActEXPGather exclude it.
	/// </summary>
	[SerializeField]
	private CharaControl		m_LinePrev = null;									//!< ライン前
	/// <summary>
	/// Next link in the line; LineFunction follows these from any starting instance to the tail.
	/// </summary>
	[SerializeField]
	private CharaControl		m_LineNext = null;									//!< ライン後
	/// <summary>
	/// Marks a member as holding the rope. Roped members feed rope anchor points, use the
	/// TWAIT/TWALK motions and are hidden when standing on the same cell as their predecessor.
	/// </summary>
	[SerializeField]
	private bool				m_IsRoped;											//!< 綱渡り中か

	/// <summary>
	/// Rebuilt from scratch by SetHitCharaList for each contact test, so it only holds the
	/// characters sharing the most recently tested cell.
	/// </summary>
	[SerializeField]
	private List<CharaControl>	m_HitCharaList;										//!< 接触したキャラリスト
	/// <summary>
	/// Updated only when GainMapItem accepts an item in TestHitMapItem, so it keeps the last gained
	/// handle until the next successful pickup.
	/// </summary>
	[SerializeField]
	private int					m_HitMapItemHandle;									//!< 接触したマップアイテム(-1でなし)
	/// <summary>
	/// Cache written by GetHitGimmick. Every TestHitGimmick* call overwrites it for the cell it
	/// tested, and GimmickJumpFirst later reads it to choose the jump direction.
	/// </summary>
	[SerializeField]
	private GameDef.MapObjGimmick	m_HitGimmick;										//!< 接触したギミック
	[SerializeField]
	private GameDef.MapObjDir 	m_HitGimmickDir;									//!< 接触したギミックの向き
	[SerializeField]
	private int					m_HitGimmickHandle;									//!< 接触したギミックハンドル(-1でなし)

	/// <summary>
	/// Fractional progress along the route in cells. The integer part indexes route history and the
	/// fraction interpolates toward the next entry, so 2.4 means 40% of the way from entry 2 to
	/// entry 3.
	/// </summary>
	[SerializeField]
	private float				m_RouteCounter;										//!< ルートを移動するためのカウンタ
	/// <summary>
	/// Written by CalcPosRoute from the counter and clamped to the route's remaining count; the
	/// player also uses it to hide route markers already passed.
	/// </summary>
	[SerializeField]
	private int					m_RouteIndex;
	[SerializeField]
	private float				m_RouteOffset;
	/// <summary>
	/// Set by CalcPosRoute once the index reaches the route's remaining count and cleared on entry
	/// to MoveRoute and DogMove; StateMoveRoute ends the walk on it.
	/// </summary>
	[SerializeField]
	private bool				m_RouteEnd;											//!< ルートの最後まで到達したかどうか

	/// <summary>
	/// Progress of the current hop or arc, normally 0 to 1, fed to CalcJumpAltitude;
	/// StateGimmickCannon and StateHitBalloon also reuse it as a seconds timer in their pause
	/// substates.
	/// </summary>
	[SerializeField]
	private float				m_JumpCounter;										//!< ジャンプ制御カウンタ

	/// <summary>
	/// Cell being entered. CalcPosRoute sets it to the route entry after the current one, and
	/// GimmickJumpFirst overrides it with the landing cell two cells ahead.
	/// </summary>
	[SerializeField]
	private int					m_NextAtrID;										//!< 移動先のAtrID (ギミックで補正しないもの)

	/// <summary>
	/// Destination of a warp or launch. Cannon and balloon followers read their leader's value
	/// instead of their own, and TestHitGimmickWarp leaves it unchanged when no partner gimmick is
	/// found.
	/// </summary>
	[SerializeField]
	private int					m_WarpAtrID;										//!< ワープ先AtrID

	/// <summary>
	/// Recomputed by TestGimmickChangeAtr on each cell change: true while the cell just entered is
	/// slippery.
	/// </summary>
	[SerializeField]
	private bool				m_IsSlip;											//!< 滑っているかどうか
	/// <summary>
	/// True only for the cell change that starts a slide; StateMoveRoute plays the slip motion and
	/// sound on it.
	/// </summary>
	[SerializeField]
	private bool				m_IsSlipStart;										//!< 滑りのタイミングかどうか
	/// <summary>
	/// True only for the cell change that ends a slide; StateMoveRoute returns to the walk motion
	/// on it.
	/// </summary>
	[SerializeField]
	private bool				m_IsSlipEnd;										//!< 滑りの終了タイミングかどうか
	/// <summary>
	/// Cleared at the start of every UpdateState and set by OnHitChara when a walking character
	/// bumps into someone it cannot join. ChangePos then discards the move, and MoveRoute switches
	/// to NockBack.
	/// </summary>
	[SerializeField]
	private bool				m_NockBack;											//!< 進行反対に移動したか

	/// <summary>
	/// Whether the last ChangePos actually changed m_Pos; StateMoveRoute makes the character
	/// visible again as soon as it moves.
	/// </summary>
	[SerializeField]
	private bool				m_IsPosChange;										//!< 位置が変わったかどうか

	/// <summary>
	/// General countdown reused by many states with different meanings, and also written by the
	/// player's LineFunction calls to stagger followers. Each user sets it before relying on it.
	/// </summary>
	[SerializeField]
	private int					m_DelayCounter;										//!< 遅延カウンタ

	/// <summary>
	/// Combo telop placed over this character by Update; AddLine creates or reuses it from the
	/// second addition of a walk.
	/// </summary>
	[SerializeField]
	private TelopCombo			m_TelopCombo = null;								//!< Combo依存Telop

	/// <summary>
	/// Additions made during the current walk. ActWalkRoute and ActLeaveStage reset it, and its
	/// value selects the combo score row, the telop number and the combo sound.
	/// </summary>
	[SerializeField]
	private int					m_ComboNum;											//!< コンボ数
	/// <summary>
	/// Set on the line leader by LineCut; the next PostMove sends the leader into the LineCut pause
	/// instead of Wait.
	/// </summary>
	[SerializeField]
	private bool				m_LineCut;											//!< ラインカットが実行される

	/// <summary>
	/// Cells per random or approach walk; a value below 1 disables those walks. Setting uses the
	/// table Step, 1 when the row is missing, 1 for the dog and 3 for the balloon.
	/// </summary>
	[SerializeField]
	private int					m_NpcRouteStep;										//!< 移動するマス数
	/// <summary>
	/// Score granted by AddScoreNakama when this character joins the line, before the combo bonus
	/// is added.
	/// </summary>
	[SerializeField]
	private int					m_NpcAddScore;										//!< 加入したときのスコア
	[SerializeField]
	private bool				m_NpcLockIgnore;									//!< npcがblackロック状態を入ると普通にプレイヤー色を塗るかどうか

	private int					m_NpcEXPPoint;										//!< キャラ毎のEXPポイント


	/// <summary>
	/// Multiplier on route and jump counter increments. Setting leaves it at 1, the dog walks at
	/// 0.5, fall and launch arcs use 0.1, and those states restore 1 when they land.
	/// </summary>
	[SerializeField]
	private float				m_ActSpeed;											//!< 行動スピード (デフォルト1.0, 犬等0.5とか)

	[SerializeField]
	static bool				s_PostGame;										//!< ゲーム終了後ならtrue


	/// <summary>
	/// Static trigger for the stage-clear dance; every instance in State.Dance starts dancing when
	/// it becomes true and moves to its final substate once it is false again.
	/// </summary>
	[SerializeField]
	static bool				s_DanceStart;											//!< ステージクリアによるダンス開始

	[SerializeField]
	private bool				m_ShadowOff;										//!< 影を消すかどうか

	/// <summary>
	/// Recomputed by TestHideSmog; while it is set the public Visible property reports false
	/// regardless of m_Visible.
	/// </summary>
	[SerializeField]
	private bool				m_IsHideSmog;											//!< ステージクリアのダンス中、スモッグに見えないようするかどうか

	/// <summary>
	/// Cell left by the last ChangePos. States that teleport or jump reset it to 0 so that the
	/// player special case in SetHitCharaList cannot match a stale cell.
	/// </summary>
	[SerializeField]
	private int					m_PrevAtrID;										//!< 1ターン前の位置

	/// <summary>
	/// NotifyTapLock sets at most one of m_TapLock and m_TapLockIgnore, depending on the
	/// character's lock-ignore setting; both are cleared at the start of every call.
	/// </summary>
	[SerializeField]
	private bool				m_TapLock;										//!< タップでロックされたか
	[SerializeField]
	private bool				m_TapLockIgnore;									//!< タップでのロックを無視するかどうか

	/// <summary>
	/// Snapshot of s_CharaCombo taken when this NPC became locked; it is passed back to
	/// RemoveEXPPointPlus on unlock and then cleared.
	/// </summary>
	[SerializeField]
	private int					m_CharaCombo;										//!< キャラ毎のコンボ

	/// <summary>
	/// Idle dance step: 0 idle, 1 leader chooses, 2 waiting out a stagger delay, 3 dancing, 4
	/// finished until SyncWaitDance starts a new round.
	/// </summary>
	[SerializeField]
	private int					m_DanceT_State;										//!< 待機ダンスの状態
	[SerializeField]
	private int					m_DanceT_Delay;										//!< 待機ダンスの遅延
	/// <summary>
	/// Countdown of calls left in the dance; it is copied from the leader's choice to every member.
	/// </summary>
	[SerializeField]
	private int					m_DanceT_Frame;										//!< 待機ダンスの持続フレーム
	[SerializeField]
	private CharaAnim.Motion	m_DanceT_Motion;									//!< 待機ダンスのモーション

	/// <summary>
	/// Remembers whether the lock reaction has already been applied, so the BANZAI/add and
	/// wait/remove pair in StateWait each run once per lock transition.
	/// </summary>
	private bool				_Lock_Flag;											//!< ロック演出中かどうか



	//-------------------------------------------------------------
	// プロパティ

	//! GameWorkCharaが管理するデータ: 位置
	public Vector3 Pos {
		// Pos, Altitude and DirDegree are read-only views used by the rendering side; this class
		// changes them itself through ChangePos and the state handlers.
		get {
			return m_Pos;
		}
	}

	//! GameWorkCharaが管理するデータ: 高度
	public float Altitude {
		get {
			return m_Altitude;
		}
	}

	//! GameWorkCharaが管理するデータ: 向き
	public float DirDegree {
		get {
			return m_DirDegree;
		}
	}

	//!< ルートへのアクセス
	public CharaRoute Route {
		get {
			return m_Route;
		}
	}

	//! GameWorkCharaが管理するデータ: 位置(マップ単位)
	private int m_AtrID {
		// m_AtrID and the other private properties down to m_Insert look like fields but forward
		// to the paired GWChara record. They therefore fail until Setting pairs a record, and
		// anything else holding that record sees the change at once.
		get {
			return m_GWChara.m_AtrID;
		}
		set {
			m_GWChara.m_AtrID = value;
		}
	}

	//! GameWorkCharaが管理するデータ: ラインオーダー
	private int m_LineOrder {
		// 0 for the player and for characters outside a line; AddLine gives members 1, 2, 3 and so
		// on in join order, and LeaveLine writes 0 back.
		get {
			return m_GWChara.m_LineOrder;
		}
		set {
			m_GWChara.m_LineOrder = value;
		}
	}

	//! GameWorkCharaが管理するデータ: 向き(4方向)
	private GameDef.MapObjDir m_Dir {
		// Quarter direction; Setting and several states derive degrees as 90 times its integer
		// value, so Down pairs with 180 as StateDogHouse sets it.
		get {
			return m_GWChara.m_Dir;
		}
		set {
			m_GWChara.m_Dir = value;
		}
	}

	//! GameWorkCharaが管理するデータ: 可視不可視(表示オブジェクトを持たないものに対しては意味を持たない)
	private bool m_Visible {
		get {
			return m_GWChara.m_Visible;
		}
		set {
			m_GWChara.m_Visible = value;
		}
	}

	//! GameWorkCharaが管理するデータ: 体力(プレイヤー以外が持った場合は意味を持たないデータ)
	private int m_Hp {
		get {
			return m_GWChara.m_Hp;
		}
		set {
			m_GWChara.m_Hp = value;
		}
	}

	//! GameWorkCharaが管理するデータ: MAPアウト中かどうか(座標とアクティブだけ位置関係基準が違うので多重定義を避けて独立した)
	private bool m_MapOut {
		// While set, most Act methods and contact handlers ignore the character; only
		// ActReturnFromMapOut clears it.
		get {
			return m_GWChara.m_MapOut;
		}
		set {
			m_GWChara.m_MapOut = value;
		}
	}

	//! GameWorkCharaが管理するデータ: ステージ上にいないかどうか(座標基準のデータはないがキャラを出したくない時)
	private bool m_Insert {
		// Characters flagged here are kept off the stage until ActInsert places them, and like
		// map-out characters they cannot join or leave a line.
		get {
			return m_GWChara.m_Insert;
		}
		set {
			m_GWChara.m_Insert = value;
		}
	}

	//! キャラ種別
	public GameDef.MapObjChara CharaType {
		 get {
			return m_GWChara.m_Enum;
		}
	}


	//! キャラの体モデルアニメ連携設定
	public CharaBodyBase _CharaBody {
		set {
			m_CharaBody = value;
		}
	}

	//! キャラの体モデルアニメ連携設定2
	public CharaBodyBase _CharaBody2 {
		set {
			m_CharaBody2 = value;
		}
	}

	//! キャラの顔モデルアニメ連携設定
	public CharaFace _CharaFace {
		set {
			m_CharaFace = value;
		}
	}

	//! キャラのロープ制御連携設定
	public CharaRope _CharaRope {
		set {
			m_CharaRope = value;
		}
	}

	//! キャラの影
	public GameObject _CharaShadow {
		set {
			m_CharaShadow = value;
		}
	}

	//! プレイヤーかどうか
	public bool IsPlayer {
		get {
			return m_IsPlayer;
		}
	}

	//! 犬かどうか
	public bool IsDog {
		get {
			return m_IsDog;
		}
	}

	//! ふうせんかどうか
	public bool IsBalloon {
		get {
			return m_IsBalloon;
		}
	}

	public void SetActSpeed(float _ActSpeed) {
		m_ActSpeed = _ActSpeed;
	}

	//-------------------------------------------------------------
	// Static



	//! Dance開始
	public static void DanceStart() {
		s_DanceStart = true;
	}

	//! Dance終了
	public static void DanceStop() {
		s_DanceStart = false;
	}


	//-------------------------------------------------------------
	//! 前の位置の取得
	public int PrevAtrID {
		get {
			return m_PrevAtrID;
		}
	}

	//-------------------------------------------------------------
	//! 描画順
	public int SortOrder {
		get {
			// Sorting key: the player draws as 0 and line members by line order. Everything else
			// sorts as 1000 plus the record handle, which places loose characters after any line
			// shorter than 1000.
			if (m_IsPlayer) {
				return 0;
			}
			if (m_LineTop != null) {
				return m_LineOrder;
			}
			return 1000 + m_GWChara.m_Handle;
		}
	}

	//-------------------------------------------------------------
	//! コマンド参加しているかどうか
	public bool IsAlone {
		// Because the leading player has no m_LineTop, this is true for the player too; it is
		// false only for characters that AddLine has linked to a leader.
		get {
			return m_LineTop == null;
		}
	}

	//-------------------------------------------------------------
	//! 位置の取得
	public int AtrID {
		get {
			return m_AtrID;
		}
	}

	//-------------------------------------------------------------
	//! 可視不可視
	public bool Visible {
		get {
			// Smog hiding wins over the record's own visibility flag.
			if (m_IsHideSmog) {
				return false;
			}
			return m_Visible;
		}
	}

	//-------------------------------------------------------------
	//! 犬小屋状態かどうか
	public bool IsDogHouse {
		get {
			return m_State == State.DogHouse;
		}
	}

	//-------------------------------------------------------------
	//! 接触したマップアイテム
	public int MapItemHandleLastGained {
		get {
			return m_HitMapItemHandle;
		}
	}

	//-------------------------------------------------------------
	//! MAPアウト中かどうか
	public bool MapOut {
		get {
			return m_MapOut;
		}
	}

	//-------------------------------------------------------------
	//! ステージ上からいないかどうか
	public bool Insert {
		get {
			return m_Insert;
		}
	}

	//-------------------------------------------------------------
	//! 影の非表示制御
	public bool ShadowOff {
		get {
			return m_ShadowOff;
		}
	}

	//-------------------------------------------------------------
	//! ハート
	public int Heart {
		get {
			return m_Hp;
		}
	}

	//-------------------------------------------------------------
	//! ロック状態
	public bool TapLock {
		get {
			return m_TapLock;
		}
	}

	//-------------------------------------------------------------
	//! ロック無視
	public bool TapLockIgnore {
		get {
			return m_TapLockIgnore;
		}
	}

	//-------------------------------------------------------------
	//! ラインオーダー
	public int LineOrder {
		get {
			return m_LineOrder;
		}
	}

	//-------------------------------------------------------------
	//!< SEギミックタイプの取得
	public bool IsStepMud {
		// Compares the gimmick cached by the last GetHitGimmick or TestHitGimmick* call, not
		// necessarily the cell the character stands on.
		get {
			return m_HitGimmick == GameDef.MapObjGimmick.G_014;
		}
	}

	//-------------------------------------------------------------
	//! 初期化(プレイヤー以外が使うものはSettingが来るまでは何もしない)
	void Awake() {
		// 各種必要な情報の初期化
		m_GWChara = null;

		// Awake only resets the state bookkeeping; the real initialisation waits for Setting,
		// which resets these again after pairing.
		m_State			= State.Idle;
		m_StatePrev		= m_State;
		m_StateNext		= m_State;

		m_Route			= null;

		// s_DanceStart is static, so the Awake of any newly created character cancels a dance
		// trigger for all instances.
		s_DanceStart	= false;
	}

	void Update() {
		// Nothing is drawn or driven until Setting has paired a record.
		if (m_GWChara == null) {
			return;
		}

		// The rope list is cleared first and then refilled. LineDelegateUpdateRope runs for this
		// instance and every character after it in the line and adds anchor points only for
		// visible members that are the player or roped.
		if (m_CharaRope != null) {
			// ロープ対象キャラを決めるのは先に行う
			m_CharaRope.ClearRopeChara();
			// ロープは個々のキャラが決める
			LineFunction(LineDelegateUpdateRope);
		}
		// Telopカーソル追従
		if (m_TelopCombo != null) {
			// Projects the character position to screen space, then subtracts half the UI view
			// width and height less 128 so the telop's local position follows the character.
			Vector3 ConboTelopPos = SingletonMonoBehaviour<GameCameraManager>.Instance.CalcWorldPointToScreenPoint(m_Pos);
			ConboTelopPos.x -= (SingletonMonoBehaviour<GameUIManager>.Instance.VIEWWIDTH / 2.0f - 128.0f);
			ConboTelopPos.y -= (SingletonMonoBehaviour<GameUIManager>.Instance.VIEWHEIGHT / 2.0f - 128.0f);
			m_TelopCombo.gameObject.transform.localPosition = ConboTelopPos;
		}

		// For the player, the EXP body's three texture objects are forced off on every Update
		// while the FenbeNo flag is clear.
		if (IsPlayer) {
			if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
				m_CharaBody2.GetTexObj(TEXOBJNO.MAIN).SetActive(false);
				m_CharaBody2.GetTexObj(TEXOBJNO.ON).SetActive(false);
				m_CharaBody2.GetTexObj(TEXOBJNO.OFF).SetActive(false);
			}
		}

		// パワーゲージが振り切っているとき
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
			// While the flag is set, every line member re-applies ActEXP(true) on every Update;
			// ActEXP walks from that member to the tail of its line.
			if (m_LineOrder > 0) {
				ActEXP(true);
			}
		}

		// Smog hiding is refreshed every frame because item effects and the FenbeNo flag can
		// change without the character moving.
		TestHideSmog();
	}

	private bool LineDelegateUpdateRope( CharaControl _CharaControl ) {
		// Returns true on every path so LineFunction always visits the whole line; skipped members
		// simply add no anchor.
		if (!_CharaControl.m_Visible) {
			return true;
		}

		if (!_CharaControl.m_IsPlayer && !_CharaControl.m_IsRoped) {
			return true;
		}

		// Hand positions are pushed 0.1 outward and 0.1 forward in each hand's local frame. The
		// grip midpoint moves 0.2 further forward and 0.2 down, and the rope midpoint sits 0.7
		// behind the hands in the left hand's frame.
		CharaBodyBase CBB = _CharaControl.m_CharaBody;
		Transform THandLeft = CBB.GetNode(CharaBodyBase.NodeAssign.HandLeft);
		Transform THandRight = CBB.GetNode(CharaBodyBase.NodeAssign.HandRight);
		Vector3 HandLeft = THandLeft.position;
		HandLeft += THandLeft.rotation * new Vector3(-0.1f, 0f, +0.1f);
		Vector3 HandRight = THandRight.position;
		HandRight += THandRight.rotation * new Vector3(+0.1f, 0f, +0.1f);
		Vector3 HandMid = (HandLeft + HandRight) * 0.5f;
		HandMid += THandLeft.rotation * new Vector3(0f, 0f, +0.2f);
		HandMid.y -= 0.2f;
		Vector3 RopeMid = (HandLeft + HandRight) * 0.5f;
		RopeMid += THandLeft.rotation * new Vector3(0f, 0f, -0.7f);

		// 登録候補にいれるよう依頼
		m_CharaRope.AddRopeChara(
					HandLeft, HandRight,
					HandMid,
					RopeMid
				);
		return true;
	}



	//-------------------------------------------------------------
	//! GameWorkをペアリングしてセットする
	public void Setting( GameWorkChara.GWChara _GWChara ) {

		// 管理するGameWorkCharaを制御インスタンスに登録
		m_GWChara = _GWChara;
		// A null record leaves the instance unpaired: Update and every forwarding property stay
		// unusable until Setting is called again with a record.
		if (m_GWChara == null) {
			return;
		}

		// WorkからCharaControlの各種状態の初期化
		m_Pos			= GameMapAtr.AtrIDToPos(m_AtrID);
		m_Pos.y			= 0f;
		m_Altitude		= 0f;
		m_DirDegree		= 90f * (int)m_Dir;

		// Per-run state is reset here; the line links, the dance fields and m_LineTop are not
		// touched, and the static s_PostGame is cleared for every instance.
		m_IsPlayer		= false;
		m_State			= State.Idle;
		m_StatePrev		= m_State;
		m_StateNext		= m_State;
		m_StateFirst	= false;
		m_StateForceChange = false;

		m_HitEnable		= true;
		m_PosMoveTo		= m_Pos;
		m_LinePrev		= null;
		m_LineNext		= null;
		m_IsRoped		= false;
		m_HitCharaList	= new List<CharaControl>();
		m_HitMapItemHandle	= 0;
		m_HitGimmick	= GameDef.MapObjGimmick.G_000;
		m_HitGimmickDir	= GameDef.MapObjDir.Up;
		m_HitGimmickHandle	= 0;

		m_IsSlip		= false;
		m_IsSlipStart	= false;
		m_IsSlipEnd		= false;
		m_NockBack		= false;

		m_TelopCombo	= null;

		m_NpcRouteStep	= 0;
		m_NpcAddScore	= 0;
		m_NpcEXPPoint	= 0;

		m_ActSpeed		= 1.0f;
		s_PostGame		= false;

		m_ShadowOff		= false;
		m_IsHideSmog	= false;

		m_TapLock		= false;
		m_TapLockIgnore	= false;

		m_IsDog			= false;

		// The player shares the route kept by GameWorkChara, restores m_PrevAtrID from its history
		// only when that entry is positive, and starts in Wait with a forced change so the
		// first-call setup runs.
		if (CharaType == GameDef.MapObjChara.C_001) {
			// Player
			m_IsPlayer	= true;
			m_Route		= SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.GetCharaRoute();
			int PrevAtrID = m_Route.GetHist(-1);
			if (PrevAtrID >  0) {
				m_PrevAtrID = PrevAtrID;
			}
			m_StateNext	= State.Wait;
			m_State		= State.Wait;
			m_StateForceChange = true;
		}
		else {
			// Player以外
			m_IsPlayer	= false;
			// Other characters get a fresh route and their tuning from the character table keyed
			// by "C_" plus the three-digit type number, so type 7 is looked up as "C_007".
			m_Route		= new CharaRoute();
			m_Route.Init();

			// キャラの情報を取ってくる
			string TsvID = "C_"+string.Format("{0:000}", (int)CharaType );

			TsvTblCharacter TsvTblChr = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCharacter, TsvRecCharacter>();

			// デバッグキャラもいる
			TsvRecCharacter tsvChara = TsvTblChr.Find(TsvID);
			// With no table row the character still moves one cell per walk, scores nothing and
			// ignores tap locks.
			if (tsvChara == null) {
				m_NpcRouteStep		= 1;
				m_NpcAddScore		= 0;
				m_NpcLockIgnore		= true;
				m_NpcEXPPoint		= 0;
			} else {
				m_NpcRouteStep		= tsvChara.Step;
				m_NpcAddScore		= tsvChara.Score;
				// Any non-zero LockIgnore in the table makes a tap lock set m_TapLockIgnore
				// instead of m_TapLock.
				m_NpcLockIgnore		= tsvChara.LockIgnore == 0 ? false : true;
				m_NpcEXPPoint		= 0;
			}

			// Invisible NPCs stay in Idle and only get a state once something like ActInsert or
			// ActVisible acts on them.
			if (m_Visible) {
				m_StateNext	= State.Wait;
				m_State		= State.Wait;
				m_StateForceChange = true;
			}
		}

		// 犬
		if (CharaType == GameDef.MapObjChara.C_201) {
			// The dog also passes through the non-player branch above, then overrides its step and
			// requested state from GameWorkDog. A stored 0 means the dog house; any other value is
			// cast back to State, which is why the enum order matters.
			m_NpcRouteStep = 1;
			m_IsDog = true;

			GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
			if (GWD.DogStateGet() == 0) {
				m_StateNext = State.DogHouse;
			}
			else {
				m_StateNext = (State)GWD.DogStateGet();
			}
		}

		// ふうせん
		if (CharaType == GameDef.MapObjChara.C_202) {
			m_NpcRouteStep = 3;//いっぱい動く
			// Only the balloon sets this flag; the balloon also moves three cells per random walk.
			m_IsBalloon = true;
		}

		// マップに自分の存在を登録する
		SetAtrOnMap();
		// 自分がいるマスのギミック場合はそのギミックを試させる
		GetHitGimmick( m_AtrID );

		// スモッグへの加入演出の非表示制御
		TestHideSmog();
	}



	//-------------------------------------------------------------
	//! 設定を決める
	public void SettingLineAdd( CharaControl _AddCharaControl ) {
		// パーティーに参加させる
		AddLine( _AddCharaControl, true );

		// スタートマスに設定しない
		_AddCharaControl.m_Pos = _AddCharaControl.CalcPosRoute();
		// マップ情報から現はしていた位置を削除
		_AddCharaControl.ClearAtrOnMap();
		// AtrLight演出するので位置を0にはしない
		_AddCharaControl.m_AtrID = GameMapAtr.PosToAtrID(_AddCharaControl.m_Pos);
		// マップ情報にスタート位置を更新する
		_AddCharaControl.SetAtrOnMap();

		// Called on the player to attach a member while setting up. AddLine with _BySetting marks
		// it roped and records the member count without combo, score or damage. The member is then
		// placed at its route-derived position, moved in the map registry from its old cell to the
		// new one, and forced into Wait. It is hidden when it shares its predecessor's position.
		_AddCharaControl.m_StateNext = State.Wait;
		_AddCharaControl.m_State = State.Wait;
		_AddCharaControl.m_StateForceChange = true;

		// Playerと同じ位置にいる場合は見えないが加入OKにする
		if (_AddCharaControl.m_LinePrev.m_Pos == _AddCharaControl.m_Pos) {
			// 見えない
			_AddCharaControl.m_Visible = false;
		}
	}


	//-------------------------------------------------------------
	//! 状態の制御
	/*
		・他からの制御を受ける場合はステート制御そのものと各種状態の更新を行う。
	*/
	public void UpdateState() {
		// 状態更新
		m_StateFirst = false;
		// A pending request becomes the current state here, so a change requested during one call
		// runs its handler from substate 0 only on the next call.
		if (m_State != m_StateNext) {
			m_StatePrev			= m_State;
			m_State				= m_StateNext;
			m_StateForceChange	= true;	//一度でもStateが変わった場合は強制とつなげる。
		}
		// ステートが強制変更された場合の処理
		if (m_StateForceChange) {
			// 内部サブも最初から始める。
			m_SubState = 0;
			// Every entry, including forced restarts of the same state, starts the handler from
			// substate 0 with the first-call flag raised.
			m_StateFirst		= true;
			// Collisions are off for the first update of every state. States that want them (Wait,
			// MoveRoute, FenbeNo, NockBack) switch them back on themselves.
			m_HitEnable			= false;

			// The player leaving or restarting any state drops the shared wait flag; StateWait
			// raises it again on its first call.
			if (m_IsPlayer) {
				s_IsPlayerWait	= false;
			}
		}
		// 強制変更フラグクリア
		m_StateForceChange = false;

		// NockBackをリセット
		m_NockBack = false;

		// ステート制御
		switch (m_State) {
		// Idle and any unhandled value do nothing, so a character can sit here indefinitely until
		// something writes m_StateNext.
		default:
		case State.Idle:
			break;

		case State.Wait:
			StateWait();
			break;

		case State.MoveTo:
			StateMoveTo();
			break;

		case State.MoveRoute:
			StateMoveRoute();
			break;

		case State.HitSlave:
			StateHitSlave();
			break;

		case State.Gather:
			StateGather();
			break;

		case State.LineCut:
			StateLineCut();
			break;

		case State.HpZero:
			StateHpZero();
			break;

		case State.TurnTimeZero:
			StateTurnTimeZero();
			break;

		case State.MapOut:
			StateMapOut();
			break;

		case State.Kaifuku:
			StateKaifuku();
			break;

		case State.NockBack:
			StateNockBack();
			break;

		case State.HitDog:
			StateHitDog();
			break;

		case State.Fall:
			StateFall();
			break;

		case State.AprLight:
			StateAprLight();
			break;

		case State.GimmickJump:
			StateGimmickJump();
			break;

		case State.GimmickWarp:
			StateGimmickWarp();
			break;

		case State.GimmickGoal:
			StateGimmickGoal();
			break;

		case State.GimmickOnsen:
			StateGimmickOnsen();
			break;

		case State.GimmickCannon:
			StateGimmickCannon();
			break;

		case State.Dance:
			StateDance();
			break;

		case State.DogHouse:
			StateDogHouse();
			break;

		case State.DogWait:
			StateDogWait();
			break;

		case State.DogMove:
			StateDogMove();
			break;

		case State.DogJumpOn:
			StateDogJumpOn();
			break;

		case State.DogReturn:
			StateDogReturn();
			break;

		case State.DogFood:
			StateDogFood();
			break;

		case State.DogDamage:
			StateDogDamage();
			break;

		case State.DogStamp:
			StateDogStamp();
			break;

		case State.HitBalloon:
			StateHitBalloon();
			break;

		case State.BalloonBreak:
			StateBalloonBreak();
			break;

		case State.FenbeNo:
			StateFenbeNo();
			break;

		case State.ThunderFall:
			StateThunderFall();
			break;
		}
	}

	//-------------------------------------------------------------
	//! 動作中かどうか
	public bool IsAct() {
		// Checks m_State, not m_StateNext, so a request made since the last UpdateState still
		// reads as not acting. Every state other than these six counts as acting.
		if (m_State == State.Idle) {
			return false;
		}
		if (m_State == State.Wait) {
			return false;
		}
		if (m_State == State.TurnTimeZero) {
			return false;
		}
		if (m_State == State.DogHouse) {
			return false;
		}
		if (m_State == State.DogWait) {
			return false;
		}
		if (m_State == State.FenbeNo) {
			return false;
		}
		return true;
	}

	//-------------------------------------------------------------
	//! 行動制御 タップによる歩行
	public void ActWalkRoute() {
		// Only the player walks from taps; followers are switched to MoveRoute below and then
		// trail the player's route.
		if (!m_IsPlayer) {
			return;
		}
		s_PostGame		= false;

		// Entry 0 of the tap list is not stored, so a list of fewer than two cells means there is
		// nothing to walk.
		List<int>	AtrIDList = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.AtrIDList;
		if (AtrIDList.Count < 2) {
			return;
		}
		// The previous pending route is cancelled before the tapped cells are appended in order.
		m_Route.LoadCancel();
		for (int Index = 1; Index < AtrIDList.Count; Index++) {
			m_Route.Store(AtrIDList[Index]);
		}

		// Every member from the player to the tail is set to MoveRoute, and each then derives its
		// position from the player's route counter.
		LineFunction(delegate(CharaControl cc) {
			cc.m_StateNext = State.MoveRoute;
			return true;
		});

		// Per-walk counters are reset so combo numbering and slide edges start fresh for this
		// walk.
		m_LineCut		= false;
		m_ComboNum		= 0;
		m_IsSlip		= false;
		m_IsSlipStart	= false;
		m_IsSlipEnd		= false;

		SE_InitTurn();
	}

	//-------------------------------------------------------------
	//! 行動制御 デバッグ
	public void ActDebugMove( Vector3 _PosMoveTo ) {
		// Debug move: a target in the current cell is ignored; otherwise its cell is appended to
		// the route and the walk begins.
		int AtrID = GameMapAtr.PosToAtrID( _PosMoveTo );
		if (AtrID == m_AtrID) {
			return;
		}

		m_Route.Store( AtrID );
		m_StateNext		= State.MoveRoute;
	}

	//-------------------------------------------------------------
	//! 行動制御 ランダム
	public void ActWalkRandom() {

		// Only loose, on-stage, movable, unlocked non-dog characters wander; the player also reads
		// as alone, so callers are expected to use this on NPCs.
		if (!IsAlone) {
			return;
		}
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}
		if (m_NpcRouteStep < 1) {
			return;
		}
		if (m_TapLock) {
			return;
		}
		if (m_IsDog) {
			return;
		}

		// Characters standing on a cell flagged Outer do not wander.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.HasMapAtrFlags(
				m_AtrID,
				GameMapAtr.AtrFlags.Outer
			)
		) {
			return;
		}

		s_PostGame		= false;
		// Stores the current cell and cancels the previous pending route, then builds a random
		// walk of m_NpcRouteStep cells from the current cell. Starting a walk also clears any tap
		// lock.
		m_Route.Store(m_AtrID);
		m_Route.LoadCancel();
		m_Route.MakeRandomWalk( m_AtrID, m_NpcRouteStep );
		m_StateNext		= State.MoveRoute;
		m_Visible		= true;
		m_TapLock		= false;
		m_TapLockIgnore	= false;
	}


	//-------------------------------------------------------------
	//! 行動制御 ワープ
	public void ActWarpRandom() {

		if (!IsAlone) {
			return;
		}
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}
		if (m_NpcRouteStep < 1) {
			return;
		}
		if (m_TapLock) {
			return;
		}
		if (m_IsDog) {
			return;
		}

		s_PostGame		= false;
		// CreateEffect places effects at the cell in m_AtrID, so the first call marks the
		// departure cell and the second, after ChangePos, marks the arrival cell.
		CreateEffect( GameDef.EffectType.E_035, 1.0f, 1.0f );
		// MakeRandomWarp chooses the destination cell, and ChangePos moves the character there in
		// one step, updating the map registry and running the usual cell-change checks.
		Vector3 WarpPos = GameMapAtr.AtrIDToPos(m_Route.MakeRandomWarp());
		m_Route.Store(m_AtrID);
		m_Route.LoadCancel();
		ChangePos(WarpPos);
		m_StateNext		= State.Wait;
		m_Visible		= true;
		m_TapLock		= false;
		m_TapLockIgnore	= false;
		CreateEffect( GameDef.EffectType.E_035, 1.0f, 1.0f );
	}

	//-------------------------------------------------------------
	//! 犬 歩行
	public void ActDogWalk() {

		// Only the dog walks this way; it plans toward the player's current cell using the step
		// count kept in GameWorkDog.
		if (!m_IsDog) {
			return;
		}

		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;

		m_Route.Store( m_AtrID );
		m_Route.LoadCancel();
		int PlayerAtrID = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetAtrID();
		int BestDist = m_Route.MakeDogWalk(m_AtrID, PlayerAtrID, GWD.DogStepGet());

		// A positive best distance means a walk was planned; otherwise the dog does its
		// on-the-spot DogStamp action.
		if (BestDist > 0) {
			m_StateNext		= State.DogMove;
		} else {
			m_StateNext		= State.DogStamp;
		}

		m_Visible		= true;
	}

	//-------------------------------------------------------------
	//! 行動制御 接近
	public void ActApproachWalk() {

		// Same eligibility checks as ActWalkRandom.
		if (!IsAlone) {
			return;
		}
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}
		if (m_NpcRouteStep < 1) {
			return;
		}
		if (m_TapLock) {
			return;
		}
		if (m_IsDog) {
			return;
		}

		m_Route.Store(m_AtrID);
		m_Route.LoadCancel();
		CharaControl CCPlayer = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetComponent<CharaControl>();
		// The approach target is the last cell of the player's planned route (GetAtrIDRouteEnd),
		// not the cell the player stands on now.
		int PlayerArtID = CCPlayer.GetAtrIDRouteEnd();
		m_Route.MakeApproachWalk( m_AtrID, PlayerArtID, m_NpcRouteStep );
		m_StateNext		= State.MoveRoute;
		m_Visible		= true;
		m_TapLock		= false;
		m_TapLockIgnore	= false;
	}

	//-------------------------------------------------------------
	//! 行動制御 アイテム 磁石
	public void ActItemJishaku() {
		// Player only. It first counts line members that are visible; the player itself is skipped
		// because it has no m_LinePrev.
		if (!m_IsPlayer) {
			return;
		}

		int NpcNum = 0;
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_LinePrev == null) {
				return true;
			}
			if (!cc.m_Visible) {
				return true;
			}
			++NpcNum;
			return true;
		});

		if (NpcNum == 0) {
			// 居なければ無効
			return;
		}

		// The face change and state changes happen only when at least one visible member exists.
		m_CharaFace.ChangeFaceType( CharaFace.FaceType.Yatta );

		// The player gathers while members walk on along the player's route until everyone shares
		// the player's position.
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				cc.m_StateNext = State.Gather;
			} else {
				cc.m_StateNext = State.MoveRoute;
			}
			return true;
		});

		// StateGather waits this many calls before it starts advancing the route counter, which
		// gives the members a head start.
		m_DelayCounter = 60;
		m_PrevAtrID = 0;
	}

	//-------------------------------------------------------------
	//! 行動制御 アイテム メガホン
	public void ActItemMegaphone() {
		if (!m_IsPlayer) {
			return;
		}

		m_CharaFace.ChangeFaceType( CharaFace.FaceType.Yatta );
	}

	//-------------------------------------------------------------
	//! 行動制御 MAPアウトからの復帰
	public void ActReturnFromMapOut( int _AtrID ) {
		// Only characters already expelled from the map can return; they walk in a straight line
		// from their cell centre to the given cell through MoveTo, which runs PostMove on arrival.
		if (!m_MapOut) {
			return;
		}

		m_MapOut			= false;
		m_Visible			= true;
		m_HitGimmick		= GameDef.MapObjGimmick.G_000;
		m_PosMoveFrom		= GameMapAtr.AtrIDToPos(m_AtrID);
		m_PosMoveTo			= GameMapAtr.AtrIDToPos(_AtrID);
		m_StateNext			= State.MoveTo;
	}


	//-------------------------------------------------------------
	//! 行動制御 ステージ図柄に参加
	public void ActInsert( int _AtrID ) {

		// Only characters kept off-stage can be inserted. They are placed on the given cell,
		// registered on the map there, get the gimmick under them cached, and then rise up through
		// AprLight.
		if (!m_Insert) {
			return;
		}

		m_Insert			= false;
		m_Visible			= true;

		m_Pos = GameMapAtr.AtrIDToPos(_AtrID);
		ClearAtrOnMap();
		m_AtrID = GameMapAtr.PosToAtrID(m_Pos);
		SetAtrOnMap();

		// A zero previous cell keeps the player-specific contact shortcut in SetHitCharaList from
		// matching.
		m_PrevAtrID = 0;

		GetHitGimmick(m_AtrID);

		// 柔らかい待機状態で強制的に
		m_CharaBody.ChangeMotion(CharaAnim.Motion.WAIT, true);
		m_StateNext			= State.AprLight;
	}

	//-------------------------------------------------------------
	//! 行動制御 可視状態に復帰
	public void ActVisible() {
		// Brings a loose, hidden character back into view with a wait motion; characters in a
		// line, off-map or not yet inserted are left alone.
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}
		if (!IsAlone) {
			return;
		}
		if (m_Visible) {
			return;
		}

		m_Visible			= true;
		m_CharaBody.ChangeMotion(CharaAnim.Motion.WAIT, true);
	}

	//-------------------------------------------------------------
	//! 行動制御 ゲーム開始
	public void ActGameStart() {
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}
		// Loose NPCs stay put. The player, who reads as alone, and all line members fall in from
		// above.
		if (IsAlone && !m_IsPlayer) {
			return;
		}

		// Setting s_PostGame keeps the fall's ChangePos from firing gimmicks, contacts or score;
		// StateFall clears it once the character lands.
		s_PostGame			= true;
		m_StateNext			= State.Fall;
	}

	//-------------------------------------------------------------
	//! 行動制御 ゲームクリア
	public void ActGameClear() {
		// Changes faces from this instance to the tail of its line.
		LineFunction(delegate(CharaControl cc) {
			cc.m_CharaFace.ChangeFaceType(CharaFace.FaceType.Laugh);
			return true;
		});
	}

	//-------------------------------------------------------------
	//! 行動制御 ダンスを踊る
	public void ActDance(Vector3 Pos) {
		// The player smiles only when it has at least one member, and every other character
		// laughs.
		if (IsPlayer) {
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() > 0) {
				m_CharaFace.ChangeFaceType(CharaFace.FaceType.Fufufu);
			} else {
				m_CharaFace.ChangeFaceType(CharaFace.FaceType.Cry);
			}
		} else {
			m_CharaFace.ChangeFaceType(CharaFace.FaceType.Laugh);
		}

		// The dancer is placed directly at the given position and removed from the map registry,
		// so contact and item checks no longer find it.
		m_Pos				= Pos;
		m_StateNext			= State.Dance;
		ClearAtrOnMap();
	}

	//-------------------------------------------------------------
	//! 行動制御 ゲームオーバー
	public void ActGameOver() {
		// Face changes only; states are not touched here.
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				cc.m_CharaFace.ChangeFaceType(CharaFace.FaceType.UruUru);
			} else {
				cc.m_CharaFace.ChangeFaceType(CharaFace.FaceType.Cry);
			}
			return true;
		});
	}

	//-------------------------------------------------------------
	//! 行動制御 タイムアップによるゲームオーバー
	public void ActTurnTimeGameOver() {
		// Only the player in the line is moved into TurnTimeZero; members keep their current
		// state.
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				cc.m_StateNext = State.TurnTimeZero;
			}
			return true;
		});
	}

	//-------------------------------------------------------------
	//! 行動制御 近くの敵の復活
	public void ActKaifuku() {
		// Player only; the player and every member behind it are sent into the staggered Kaifuku
		// recovery.
		if (!m_IsPlayer) {
			return;
		}
		m_StateNext = State.Kaifuku;
		for (CharaControl cc = m_LineNext; cc != null; cc = cc.m_LineNext) {
			cc.m_StateNext = State.Kaifuku;
		}
	}

	//-------------------------------------------------------------
	//! 行動制御 ステージ離脱
	public void ActLeaveStage() {
		// Player only. It marks the game as over, then builds a straight route to the cell holding
		// gimmick G_017.
		if (!m_IsPlayer) {
			return;
		}

		s_PostGame		= true;

		// ゴール地点を取りに行く
		int GoalAtrID = m_AtrID;
		// When the player already stands on that cell, no route is built and nobody is sent
		// walking.
		int TargetAtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID( GameDef.MapObjGimmick.G_017);
		if (GoalAtrID != TargetAtrID) {
			// ルートに加える
			int CellX;
			int CellY;
			GameMapAtr.AtrIDToCellXY( GoalAtrID, out CellX, out CellY );
			int TargetX;
			int TargetY;
			GameMapAtr.AtrIDToCellXY( TargetAtrID, out TargetX, out TargetY );

			m_Route.LoadCancel();
			for (;;) {
				// Each step moves one cell along the axis with the larger remaining distance, with
				// ties going horizontal. From (2,5) to (5,3) the route stores (3,5), (4,5), (4,4),
				// (5,4) and (5,3). SignX and SignY hold absolute distances, while DetaX and DetaY
				// are clamped to -1, 0 or 1.
				int DetaX = TargetX - CellX;
				int DetaY = TargetY - CellY;

				// -1 or 0 or 1に制限
				int SignX = DetaX;
				int SignY = DetaY;
				if (SignX < 0) {
					SignX = -SignX;
				}
				if (SignY < 0) {
					SignY = -SignY;
				}

				if (DetaX > 0) {
					DetaX = 1;
				}
				if (DetaX < 0) {
					DetaX = -1;
				}
				if (DetaY > 0) {
					DetaY = 1;
				}
				if (DetaY < 0) {
					DetaY = -1;
				}

				// 縦横で長い方を優先する。直進させるため
				if (SignX >= SignY) {
					// 横優先
					CellX += DetaX;
				} else {
					// 縦優先
					CellY += DetaY;
				}

				// 次の行先
				int NextID = GameMapAtr.CellXYToAtrID(CellX, CellY);

				// ストアしていく
				m_Route.Store(NextID);
				// The loop ends only when the stepped cell equals the target.
				if (NextID == TargetAtrID) {
					break;
				}
			}

			// The whole line walks the new route. Because s_PostGame is set, ChangePos skips
			// gimmicks, contacts and score on the way.
			LineFunction(delegate(CharaControl cc) {
				cc.m_StateNext = State.MoveRoute;
				return true;
			});
		}

		// Combo and line-cut state are reset even when no route was built.
		m_LineCut		= false;
		m_ComboNum		= 0;
	}

	//-------------------------------------------------------------
	//! 行動制御 NpcのBタップロック
	public void NotifyTapLock( bool flag ) {
		// Both lock flags are cleared first, so a false call simply unlocks the character.
		m_TapLock			= false;
		m_TapLockIgnore		= false;

		if (!flag) {
			return;
		}
		if (!IsAlone) {
			return;
		}
		if (m_IsPlayer) {
			return;
		}
		// Only a loose NPC that is idle or waiting can be locked; walking or line characters just
		// end up unlocked.
		if (m_State != State.Wait && m_State != State.Idle) {
			return;
		}

		// Characters whose table row sets LockIgnore are marked to ignore the lock instead of
		// being locked.
		if (m_NpcLockIgnore) {
			m_TapLockIgnore = true;
		} else {
			m_TapLock			= true;
		}
	}

	//-------------------------------------------------------------
	//! コマンド通知 アイテム使用通知
	public void NotifyUseItem() {
		// Forces a restart of Wait without changing state, which re-runs the first-call logic such
		// as the wait motion and the player's wait flag.
		if (m_State == State.Wait) {
			// 躍動Idleが発動条件の花火で使用通知
			m_StateForceChange = true;
		}
	}

	//-------------------------------------------------------------
	//! コマンド通知 犬接触
	public void NotifyHitDog( int LineOrder, int _Dir ) {
		// Walks from this instance down its line and redirects only the first member whose line
		// order matches.
		for (CharaControl cc = this; cc != null; cc = cc.m_LineNext) {
			if (cc.m_LineOrder == LineOrder) {
				cc.m_StateNext = State.HitDog;
				// The member faces opposite the given quarter direction: (d + 2) & 3 turns 1 into
				// 3 and 3 into 1.
				int Dir = (_Dir + 2) & 3;
				cc.m_Dir = (GameDef.MapObjDir)Dir;
				cc.m_DirDegree = 90f * Dir;
				break;
			}
		}
	}

	//-------------------------------------------------------------
	//! 行動制御 犬おこすぞ
	public void ActDogAwake () {
		// Only the dog reacts; any other character ignores these dog requests.
		if (!m_IsDog) {
			return;
		}
		m_StateNext = State.DogWait;
	}

	//-------------------------------------------------------------
	//! 行動制御 犬おやつ
	public void ActDogFood () {
		if (!m_IsDog) {
			return;
		}
		m_StateNext = State.DogFood;
	}

	//-------------------------------------------------------------
	//! 風船が鎌鼬に接触した場合
	public void NotifyHitBalloon (CharaControl _chara) {
		// Acts on the argument, not on this instance, and ignores any argument that is not the
		// balloon.
		if (!_chara.m_IsBalloon) return;
		_chara.m_StateNext = State.HitBalloon;
	}

	//-------------------------------------------------------------
	//! プレイヤー鎌鼬
	public void ActFukiya () {
		// Only the balloon reacts; it breaks and flies off the map.
		if (!m_IsBalloon) {
			return;
		}
		m_StateNext = State.BalloonBreak;
	}

	public void ActEXP (bool _flag) {
		// Toggles the EXP look for this instance and everything after it. The player swaps between
		// two sets of texture objects, and NPCs switch body material and, except for type C_011,
		// face material.
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				CharaBodyBase MainParts = cc.m_CharaBody;
				CharaBodyBase EXPParts = cc.m_CharaBody2;

				if (_flag) {
					MainParts.GetTexObj (TEXOBJNO.MAIN).SetActive (false);
					MainParts.GetTexObj (TEXOBJNO.ON).SetActive (false);
					MainParts.GetTexObj (TEXOBJNO.OFF).SetActive (false);
					EXPParts.GetTexObj (TEXOBJNO.MAIN).SetActive (true);
					EXPParts.GetTexObj (TEXOBJNO.ON).SetActive (true);
					EXPParts.GetTexObj (TEXOBJNO.OFF).SetActive (true);
				} else {
					MainParts.GetTexObj (TEXOBJNO.MAIN).SetActive (true);
					MainParts.GetTexObj (TEXOBJNO.ON).SetActive (true);
					MainParts.GetTexObj (TEXOBJNO.OFF).SetActive (true);
					EXPParts.GetTexObj (TEXOBJNO.MAIN).SetActive (false);
					EXPParts.GetTexObj (TEXOBJNO.ON).SetActive (false);
					EXPParts.GetTexObj (TEXOBJNO.OFF).SetActive (false);
				}
				// The EXP body's colour animation component is switched together with the
				// textures, on both the enable and the disable path.
				EXPParts.transform.gameObject.GetComponentInChildren<De_ExMode_CharaColorAnim>().SetColorChangeMode (_flag);

			} else {
				cc.m_CharaBody.GetComponent<CharaBodyNpc>().ChangeModelMaterial(_flag);
				if (cc.m_GWChara.m_Enum != GameDef.MapObjChara.C_011) {
					cc.m_CharaFace.ChangeFaceMaterial (_flag);
				}
			}
			return true;
		});
	}

	public void ActEXPPrev () {
		// Only the player in the line is moved into FenbeNo.
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				cc.m_StateNext = State.FenbeNo;
			}
			return true;
		});
	}

	public void ActEXPGather () {
		// Same gather flow as ActItemJishaku with a shorter head start of 30 calls and no face
		// change.
		if (!m_IsPlayer) {
			return;
		}
		int NpcNum = 0;
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_LinePrev == null) {
				return true;
			}
			if (!cc.m_Visible) {
				return true;
			}
			++NpcNum;
			return true;
		});
		if (NpcNum == 0) {
			// 居なければ無効
			return;
		}
		LineFunction(delegate(CharaControl cc) {
			if (cc.m_IsPlayer) {
				cc.m_StateNext = State.Gather;
			} else {
				cc.m_StateNext = State.MoveRoute;
			}
			return true;
		});
		m_DelayCounter = 30;
		m_PrevAtrID = 0;
	}

	//-------------------------------------------------------------
	//! プレイヤー雷親父
	public void ActThunderFall () {
		// The leading player reads as alone, so only line members can be struck, and the dog and
		// the balloon are excluded as well.
		if (IsAlone) {
			return;
		}
		if (m_MapOut) {
			return;
		}
		if (m_IsDog) {
			return;
		}
		if (m_IsBalloon) {
			return;//ふうせんは落ちないようにする
		}
		m_StateNext = State.ThunderFall;
	}
	//-------------------------------------------------------------
	//! ルート移動
	void MoveRoute() {
		// One movement step along the route; UpdateState calls it through StateMoveRoute and
		// StateDogMove.
		float CounterSpeed = 1f;
		// Loose NPCs walking while the player stands in Wait advance twice as fast.
		if (!m_IsPlayer && !m_IsDog && IsAlone && s_IsPlayerWait)
			 {
			CounterSpeed = 2.0f;//ロックした時、早くする
		}
		// RouteCounterStep is 0.2 cells per call, so at m_ActSpeed 1 a cell takes five calls; the
		// doubled speed gives 0.4 and a cell in under three calls.
		m_RouteCounter			+= RouteCounterStep * m_ActSpeed * CounterSpeed;

		Vector3 PosNext			= CalcPosRoute();
		// The leader faces along its route, and members face toward the member directly ahead of
		// them.
		if (m_LineOrder == 0) {
			Vector3 MoveHere	= PosNext - m_Pos;
			// Very short moves keep the last heading rather than feeding a near-zero vector to
			// Atan2.
			if (MoveHere.sqrMagnitude > 0.0001f) {
				CalcDir(MoveHere);
			}
		}
		else {
			Vector3 MoveHere	= m_LinePrev.m_Pos - m_Pos;
			if (MoveHere.sqrMagnitude > 0.0001f) {
				CalcDir(MoveHere);
			}
		}

		// ルートマーカー表示制御
		if (m_IsPlayer) {
			// The player hides the marker of the route entry it has just passed, and the marker of
			// its current entry once the route has ended.
			if(m_RouteIndex > 0)
			{
				SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetMakerShow(m_RouteIndex - 1, false);
			}
			if(m_RouteEnd) {
				SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetMakerShow(m_RouteIndex, false);
			}
		}

		// ChangePos can set m_NockBack through contact checks, in which case the move is dropped
		// and the character stays where it was.
		ChangePos( PosNext );

		// The result is ignored; the call still caches the gimmick and notifies a one-way gimmick
		// on the current cell.
		TestHitGimmickOneWay(m_AtrID);

		// The knockback flag is only valid within this UpdateState call, because UpdateState
		// clears it before the next handler runs.
		if (m_NockBack) {
			m_StateNext = State.NockBack;
		}
	}

	//-------------------------------------------------------------
	//! ジャンプ高度算出
	float CalcJumpAltitude( float _NormProgress, float _AltitudeTop ) {
		// Parabola over progress p in 0..1: Norm = 2p - 1 and altitude = (1 - Norm²) × top. With
		// top 4, p = 0.25 gives 3, p = 0.5 gives 4, and p = 1 gives 0.
		float Norm = (_NormProgress * 2.0f) - 1.0f;

		float	Altitude = (1.0f - (Norm * Norm)) * _AltitudeTop;
		// Progress at or past 1 is pinned to the ground; callers keep progress at or above zero.
		if (Norm >= 1.0f) {
			Altitude = 0.0f;
		}

		return Altitude;
	}

	//-------------------------------------------------------------
	//! 移動後の処理
	void PostMove()
	{
		// Runs once a move finishes. It settles the facing, checks the landing cell for movement
		// gimmicks, then chooses HpZero, LineCut or Wait through m_StateNext.
		Vector3 Dir = Vector3.zero;

		// LineOrderを見る
		if (!m_IsPlayer && !IsAlone) {
			// A member first aims at its predecessor; the scan below then overrides this aim when
			// it finds a member ahead of it.
			Dir			= m_LinePrev.m_Pos - m_Pos;
		}

		// LineOrderを見る
		List<GameWorkChara.GWChara> TmpCharaList = new List<GameWorkChara.GWChara>();

		// Gathers every record with a line order, sorts them by order, and aims at each member in
		// turn until it reaches one on this character's own position. The result points at the
		// last member before that one, or the last in the line if none shares the position.
		TmpCharaList.Clear();
		for (int i = 0; i < SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.GetGWCharaNum(); ++i) {
			GameWorkChara.GWChara TmpChara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.GetGWChara(i);
			if (TmpChara.m_LineOrder > 0) {
				TmpCharaList.Add(TmpChara);
			}
		}
		if (TmpCharaList.Count > 0) {
			TmpCharaList.Sort((GameWorkChara.GWChara a, GameWorkChara.GWChara b) => {
				return (a.m_LineOrder - b.m_LineOrder);
			});

			foreach (GameWorkChara.GWChara TmpChara in TmpCharaList) {
				if (TmpChara.m_CharaParts.GetPos() != m_Pos) {
					Dir = TmpChara.m_CharaParts.GetPos() - m_Pos;
				} else {
					break;
				}
			}
		}
		TmpCharaList.Clear();
		TmpCharaList = null;


		if (!m_IsPlayer && !IsAlone) {
			CalcDir(Dir);
		} else {
			// The leader and loose characters keep their degree heading and only snap m_Dir to the
			// nearest quarter.
			m_Dir = (GameDef.MapObjDir)(((int)((m_DirDegree + 405f) / 90)+4) & 3);
		}

		// Movement gimmicks are checked only at the end of the line's route or while already
		// mid-jump. Jump wins over warp, then onsen, then cannon, and a match returns before the
		// heart and line-cut checks.
		if (m_AtrID == GetAtrIDRouteEnd() || m_State == State.GimmickJump) {
			if (TestHitGimmickJump(m_AtrID)) {
				m_StateNext = State.GimmickJump;
				m_StateForceChange = true;
				return;
			}
			// A non-player entering a warp vanishes at once; the player stays visible for its own
			// warp animation.
			if (TestHitGimmickWarp(m_AtrID)) {
				if (!IsPlayer) {
					m_Visible = false;
				}
				m_StateNext = State.GimmickWarp;
				return;
			}
			if (TestHitGimmickOnsen(m_AtrID)) {
				if (!IsPlayer) {
					m_Visible = false;
				}
				m_StateNext = State.GimmickOnsen;
				return;
			}
			if (TestHitGimmickCannon(m_AtrID)) {
				m_StateNext = State.GimmickCannon;
				return;
			}
		}

		// 位置情報が変わったので最新のギミックを更新し、マップギミック発動させにいく
		GetHitGimmick( m_AtrID );

		TestHideSmog();

		// Running out of hearts ends a move in HpZero, except while a jump is still in the air.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart() && m_State != State.GimmickJump) {
			m_StateNext	= State.HpZero;
			return;
		}
		// A line cut requested during the move overrides the normal return to Wait.
		if (m_LineCut) {
			m_StateNext	= State.LineCut;
			return;
		}
		// A member standing on the leader's cell, or on the cell of a roped member behind it, is
		// hidden so stacked bodies do not overlap.
		if (!m_IsPlayer && !IsAlone) {
			if (m_LineTop.m_Pos == m_Pos) {
				// 見えない
				m_Visible = false;
			}

			if (m_LineNext != null) {
				if (m_LineNext.m_Pos == m_Pos && m_LineNext.m_IsRoped) {
					m_Visible = false;
				}
			}
		}
		// Default outcome of a finished move.
		m_StateNext	= State.Wait;
	}

	//-------------------------------------------------------------
	//! 向き算出
	void CalcDir(Vector3 _Vec3) {
		// Atan2(x, z) gives degrees in -180..180 with 0 along +z.
		m_DirDegree = Mathf.Atan2(_Vec3.x, _Vec3.z) * 180.0f / Mathf.PI;
		// Adding 405 (360 + 45) and dividing by 90 rounds to the nearest quarter, with boundaries
		// at ±45°. For 0° this gives 4.5, truncated to 4, then (4 + 4) & 3 = 0; 46° gives 1 and
		// -90° gives 3.
		m_Dir = (GameDef.MapObjDir)(((int)((m_DirDegree + 405f) / 90)+4) & 3);
	}

	//-------------------------------------------------------------
	//! MoveTo制御
	bool MoveSimple(
		float		_Speed
	) {
		// Steps toward m_PosMoveTo by _Speed units and reports arrival. Callers set the target
		// first and keep calling until it returns true.
		bool MoveFinish = false;

		//-------------------------------------------------------------
		Vector3	Move = m_PosMoveTo - m_Pos;	// Normalし直し
		// When already on the target the normalised vector is zero, so the overshoot test below
		// sees equal distances and reports arrival at once.
		Move.Normalize();
		Move *= _Speed;
		CalcDir(Move);


		//-------------------------------------------------------------
		Vector3	PosNext = m_Pos + Move;

		Vector3	MoveAll = m_PosMoveTo - m_Pos;
		Vector3	MoveRest = m_PosMoveTo - PosNext;
		// If the step does not shorten the distance, the character snaps to the target. For
		// example, 0.2 from the target with speed 0.5 lands 0.3 past it; 0.09 is not below 0.04,
		// so it snaps and finishes.
		if (MoveAll.sqrMagnitude <= MoveRest.sqrMagnitude) {
			PosNext = m_PosMoveTo;
			MoveFinish = true;
		}

		//-------------------------------------------------------------
		ChangePos(PosNext);
		// Straight moves clear the previous cell so the walking-specific contact shortcut cannot
		// match afterwards.
		m_PrevAtrID = 0;

		return MoveFinish;
	}


	//-------------------------------------------------------------
	//! 場所を変える
	void ChangePos( Vector3 _Pos ) {
		// Single path for moving a character. Registry and gameplay checks run only when the cell
		// changes, while the world position is updated on every call.
		int AtrID = GameMapAtr.PosToAtrID( _Pos );
		if (AtrID != m_AtrID) {
			GameMapAtr MapAtr = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr;

			// The character is taken out of its old cell before the checks so contact tests on the
			// new cell do not find itself twice.
			MapAtr.ClearChara( m_AtrID, this );
			// Once the game has ended, moves still update the registry but trigger no gimmicks,
			// contacts, items or score.
			if (!s_PostGame) {
				// ゲーム終了後のときは、ギミックどうのこうのの判定はしない・・・・
				TestGimmickChangeAtr(AtrID);
				// Only line order 0 characters (the player and loose NPCs) start contacts; members
				// follow the leader's already-checked path.
				if (m_LineOrder == 0) {
					TestHitChara( AtrID );
				}
				// Items are picked up only by the player, and only in states that re-enabled hits.
				if (m_IsPlayer) {
					if (m_HitEnable) {
						TestHitMapItem( AtrID );
					}
				}

				// A knockback from the contact test cancels the whole move: the character is
				// re-registered in its old cell and m_Pos and m_AtrID stay unchanged.
				if (m_NockBack) {
					// 仲間から逆進行した場合は、そのまま退避せずに止まることにする
					// 変更した位置はなかったことに
					m_IsPosChange = false;
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetChara( m_AtrID, this );
					return;
				}

				// Each new cell the player enters adds step score.
				if (m_IsPlayer) {
					AddScoreStep();
				}
			}
			// The previous cell is recorded before the new registration, and SetHitCharaList
			// relies on it.
			m_PrevAtrID = m_AtrID;
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetChara( AtrID, this );
		}

		// Kept even for moves inside one cell, so StateMoveRoute can tell whether the character
		// moved at all.
		m_IsPosChange	= m_Pos != _Pos;

		m_Pos			= _Pos;
		m_AtrID			= AtrID;
	}

	//-------------------------------------------------------------
	//! 自分をMapクラスに登録する
	void SetAtrOnMap() {
		// Registry entries are keyed by m_AtrID, so callers clear the old entry before changing
		// m_AtrID and register again afterwards, as SettingLineAdd and ActInsert do.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetChara( m_AtrID, this );
	}

	//-------------------------------------------------------------
	//! 自分をMapクラスから外す
	void ClearAtrOnMap() {
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.ClearChara( m_AtrID, this );
	}

	//-------------------------------------------------------------
	//! マスをうつる毎のギミックに関する処理
	void TestGimmickChangeAtr( int _NextAtrID ) {
		// Player only, called from ChangePos with the cell being entered before m_AtrID changes.
		// It applies per-cell gimmick effects and recomputes the slide flags.
		if (!m_IsPlayer) {
			return;
		}

		int								GimmickHandle;
		GameDef.MapObjDir				GimmickDir;
		// Reads the gimmick into locals, so the m_HitGimmick cache is left untouched here.
		GameDef.MapObjGimmick			GimmickID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick(
															_NextAtrID, out GimmickHandle, out GimmickDir
												);


		// Stays false unless an ice cell is entered without the protecting item, so any other cell
		// ends a slide.
		bool							IsHitInSlip= false;

		switch (GimmickID) {
		default:
			// Unlisted gimmicks only feed the mission counter, which itself ignores the none value
			// and a few types.
			NotifyMissionGimmick(GimmickID);
			break;

		case GameDef.MapObjGimmick.G_009:			// 大砲ジャンプ台
			// During a GimmickJump, cells flown over are ignored; only the landing cell in
			// m_NextAtrID counts.
			if (m_State == State.GimmickJump && m_NextAtrID != _NextAtrID) {
				break;
			}
			NotifyMissionGimmick(GimmickID);
			break;

		case GameDef.MapObjGimmick.G_010:			// 茨
			if (m_State == State.GimmickJump && m_NextAtrID != _NextAtrID) {
				break;
			}
			// While the FenbeNo flag is set, thorns do nothing; otherwise they show an effect,
			// flash red, play a sound, notify the gimmick and cost one heart.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
				break;
			}
			CreateEffect(GameDef.EffectType.E_029, 3.0f, 1.5f);
			SingletonMonoBehaviour<FadeManager>.Instance.Flash( Color.red,0.1f,0.6f );
			SE_Ibara();

			NotifyGimmickEvent(GimmickHandle);
			NotifyMissionGimmick(GimmickID);

			DamageHeart(1);
			break;
		case GameDef.MapObjGimmick.G_013:			// 氷
			// The ice effect applies only while item I_006 has no effect. When the route's
			// remaining count equals m_RouteIndex + 1, one more cell in the facing direction is
			// appended, so a slide keeps extending cell by cell until a blocked cell or non-ice is
			// reached.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_006) == 0) {
				// ゴール地点なら伸ばす
				if(m_Route.GetRemain() == m_RouteIndex+1)
				{
					// 目の前のマスを見る
					int NextAtrID = GetNextAtrID(_NextAtrID, m_Dir);
					if(NextAtrID >= 0)
					{
						// ルートに加える
						m_Route.Store( NextAtrID );
					}
				}
				IsHitInSlip = true;
				NotifyMissionGimmick(GimmickID);
			}
			break;

		case GameDef.MapObjGimmick.G_007:			// 通行証
			if (m_State == State.GimmickJump && m_NextAtrID != _NextAtrID) {
				break;
			}

			NotifyGimmickEvent(GimmickHandle);
			NotifyMissionGimmick(GimmickID);
			break;

		case GameDef.MapObjGimmick.G_023:			// スイッチ
			if (m_State == State.GimmickJump && m_NextAtrID != _NextAtrID) {
				break;
			}
			NotifyGimmickEvent(GimmickHandle);
			NotifyMissionGimmick(GimmickID);
			// A switch flips every G_024 gimmick between work states 0 and 2; states with any
			// other value are left as they are.
			foreach (MapGimmickBase MGBase in SingletonMonoBehaviour<GameMainData>.Instance.GetMapGimmickManager().MapGimmickBaseList) {
				int								GimmickHandle2;
				GameDef.MapObjDir				GimmickDir2;
				GameDef.MapObjGimmick			GimmickID2 = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick(
					MGBase.m_AtrID, out GimmickHandle2, out GimmickDir2
				);
				if (GimmickID2 == GameDef.MapObjGimmick.G_024) {
					// 信号
					GameWorkGimmick.GWGimmick GW = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick(GimmickHandle2);
					if (GW.m_State == 2) {
						GW.m_State = 0;
					}
					else if (GW.m_State == 0) {
						GW.m_State = 2;
					}
				}

			}
			break;
		}

		// The start and end flags are edges: each is true only for the cell change where the slide
		// begins or stops.
		m_IsSlipStart = !m_IsSlip && IsHitInSlip;
		m_IsSlipEnd = m_IsSlip && !IsHitInSlip;
		m_IsSlip = IsHitInSlip;
	}

	//-------------------------------------------------------------
	//! NextAtrIDを取得
	int GetNextAtrID( int AtrID, GameDef.MapObjDir Dir) {
		// Returns the neighbouring cell in the given direction, or -1 when it is off the map or
		// carries an Outer, Border or Deny flag.
		int NextAtrID = GameMapAtr.GetNextAtrID(AtrID, Dir, 1);
		if (NextAtrID < 0) {
			// 場外
			return -1;
		}

		// Outrデータは迷子になるのでチェック
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags(
				NextAtrID,
				(GameMapAtr.AtrFlags.Outer|GameMapAtr.AtrFlags.Border|GameMapAtr.AtrFlags.Deny)
			)
		) {
			// これ以上進めない
			return -1;
		}

		return NextAtrID;
	}


	//-------------------------------------------------------------
	//! ハート制御
	void DamageHeart(int _Damage) {
		// Takes up to _Damage hearts, one at a time. With 2 hearts left and damage 3, two are
		// removed and the loop stops on empty.
		for (int i = 0; i < _Damage; ++i) {
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart()) {
				break;
			}
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.DecHeartRemain();
			// Running out of hearts while walking truncates the route after the next entry, so the
			// walk ends at the next cell.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart() && m_State == State.MoveRoute) {
				// これ以上動かせない
				m_Route.StoreCancel(m_RouteIndex + 1);
				break;
			}
		}
	}


	//-------------------------------------------------------------
	//! ギミックへのイベント通知
	void NotifyGimmickEvent(int _GimmickHandle, int _arg = 0) {
		// Forwards an event code to the gimmick's scene object when one exists. The default code 0
		// is used by most callers, and the cannon sequence sends 1, 2 and 3 in turn.
		GameWorkGimmick.GWGimmick GW = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick(_GimmickHandle);
		if (GW.m_MapGimmick != null) {
			GW.m_MapGimmick.NotifyEvent(_arg);
		}
	}

	void NotifyMissionGimmick ( GameDef.MapObjGimmick _MapObjGimmick ) {
		// G_000 is the no-gimmick value.
		if ( _MapObjGimmick == GameDef.MapObjGimmick.G_000)
			return;

		switch ( _MapObjGimmick ) {
		// These types are not counted here; G_012 and G_005 are counted when their onsen and warp
		// states begin.
		case GameDef.MapObjGimmick.G_011:
		case GameDef.MapObjGimmick.G_012:
		case GameDef.MapObjGimmick.G_018:
		case GameDef.MapObjGimmick.G_019:
		case GameDef.MapObjGimmick.G_005:
			break;
		default:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.AddUseGimmikCnt(_MapObjGimmick, 1);
			break;
		}
	}

	//-------------------------------------------------------------
	//! 接触判定
	bool TestHitChara( int _AtrID ) {
		// Returns true whenever someone else shares the cell, even if no reaction was triggered.
		if (s_PostGame) {
			return false;
		}
		if (!SetHitCharaList( _AtrID ) ) {
			return false;
		}

		foreach (CharaControl HitChara in m_HitCharaList) {  
			// Dog contacts need this character's hits enabled. Landing from a jump pad damages the
			// dog, and walking in makes it jump on.
			if(HitChara.m_IsDog)
			{
				// 犬
				if (m_HitEnable) {
					if (m_State == State.GimmickJump) {
						HitChara.m_StateNext	= State.DogDamage;
					} else {
						HitChara.m_StateNext = State.DogJumpOn;
					}
				}
			}
			else if (HitChara.m_IsBalloon) {
				// The player knocks a balloon down from a jump pad; walking into it sends both
				// into HitBalloon. Other characters treat a balloon like any character through
				// OnHitChara.
				if (m_HitEnable) {
					if (m_IsPlayer) {
						if (m_State == State.GimmickJump) {
							// ジャンプで叩き落とした
							HitChara.m_StateNext = State.BalloonBreak;
						}else {
							// タップで衝突に行く
							HitChara.m_StateNext = State.HitBalloon;
							m_StateNext = State.HitBalloon;
						}
					}else{
						if(HitChara.m_HitEnable)
						{
							// プレイヤー側が主導権をとる
							OnHitChara(HitChara);
						}
					}
				}
			}
			else {
				// Ordinary contacts react only when the other character also has hits enabled.
				if(HitChara.m_HitEnable)
				{
					OnHitChara(HitChara);
				}
			}

		}

		return true;
	}


	//! 接触リスト取得
	bool SetHitCharaList( int _AtrID ) {
		// Rebuilds m_HitCharaList for a cell and reports whether anyone else is there.
		if (s_PostGame) {
			return false;
		}
		// コンテンツ削除
		m_HitCharaList.Clear();

		// プレイヤーが歩行中で、次の行先に仲間がいて、自分がReserveした場合
		// ここでは取得できない位置にいる
		if (m_IsPlayer && m_State == State.MoveRoute && m_LineNext != null) {
			// Special case for a walking player with members: at route index 0, when history entry
			// 1 equals the previous cell, the first member counts as a contact even though it is
			// registered elsewhere.
			if (m_RouteIndex == 0 && m_Route.GetHist(1) == m_PrevAtrID) {
				m_HitCharaList.Add(m_LineNext);
			}
		}

		// Mapクラスから取得する
		int HitNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(_AtrID);
		for (int i = 0; i < HitNum; ++i) {

			CharaControl HitChara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetChara(_AtrID, i);
			if (HitChara == this) {
				// 接触しない
				continue;
			}

			m_HitCharaList.Add(HitChara);
		}

		if (m_HitCharaList.Count == 0) {
			return false;
		}

		return true;
	}

	//-------------------------------------------------------------
	//! 接触時挙動
	void OnHitChara( CharaControl _ToHitChara ) {
		// Decides the outcome of a walking contact; every guard here returns without effect.
		if (s_PostGame) {
			return;
		}
		if (!m_HitEnable) {
			return;
		}
		if (_ToHitChara.m_MapOut) {
			return;
		}
		if (_ToHitChara.m_Insert) {
			return;
		}
		// Line members never start contacts; only the leader or a loose character does.
		if (m_LineOrder != 0) {
			// 他キャラから見て移動済みのキャラは無視する
			return;
		}

		// The player recruits characters with line order 0, and any character already holding a
		// line order is cut from its line with all members behind it.
		if (m_IsPlayer) {
			if (_ToHitChara.m_LineOrder == 0) {
				AddLine(_ToHitChara);
			} else {
				// 所属が異なる
				_ToHitChara.LineCut();
			}
		} else if(_ToHitChara.m_IsPlayer) {
			// An NPC walking into a walking player joins the line, unless it is the balloon. In
			// that case both go into HitBalloon and the balloon's own route is truncated after its
			// next cell.
			if (_ToHitChara.m_State == State.MoveRoute) {
				if (!m_IsBalloon) {
					// プレイヤーを追加する
					_ToHitChara.AddLine( this );
				}
				else {
					_ToHitChara.m_StateNext = State.HitBalloon;
					m_StateNext = State.HitBalloon;
					m_Route.StoreCancel(m_RouteIndex + 1);
				}
			} else {
				// Bumping into a player that is not walking, or into another NPC, knocks the mover
				// back, and ChangePos then discards the move.
				m_NockBack = true;
			}
		} else {
			m_NockBack = true;
		}

		return;
	}


	//-------------------------------------------------------------
	//! ラインカット処理
	void LineCut() {

		// LineTop(LineOrder=1)が発生源
		// LineNextが飛ばされるもの

		CharaControl LTop = m_LineTop;
		// When called on a line member, that member and everyone behind it leave. When called on a
		// line-order-0 character, its next member leaves instead, and with no next member nothing
		// happens.
		CharaControl Vic = this;
		if (m_LineOrder == 0) {
			LTop = this;
			Vic = m_LineNext;
			if (Vic == null) {
				// 自分と同じ場所にいて、何らかの状態で残っている時
				return;
			}
		}

		// Logs when the first member is being cut, but still carries out the cut.
		if (Vic.m_LineOrder == 1) {
			DebugCommon.LogWarning("OnHitChara: LineOrder=1. " + CharaType + " and " + Vic.CharaType);
		}
		// 離脱
		Vic.LeaveLine();

		// Effect, red flash, camera shake and telop are shown once per cut at this character's
		// cell.
		CreateEffect(
			GameDef.EffectType.E_015,
			10.0f, 2.0f
		);

		SingletonMonoBehaviour<FadeManager>.Instance.Flash( Color.red,0.15f,0.7f );
		SingletonMonoBehaviour<GameCameraManager>.Instance.SetShakeTime( 1f, 0.2f );
		SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(TelopManager.TYPE.LINE_CUT);
		TelopBase TB = SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopBase>(TelopManager.TYPE.LINE_CUT);
		TB.SetPlayTween(0);

		// キャンセル
		LTop.m_Route.StoreCancel( LTop.m_RouteIndex + 1);
		// Together with the route truncation on the line above, this ends the leader's walk at its
		// next cell, and PostMove then enters LineCut.
		LTop.m_LineCut = true;

		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.AddLineLostCnt(1);

	}

	//-------------------------------------------------------------
	//! ギミックによる自分の周囲のキャラへの接触判定
	public bool GimmickHitChara( int _AtrID ) {
		// Gimmick-driven contact: everything sharing the cell except the dog and the balloon is
		// cut from its line.
		if (s_PostGame) {
			return false;
		}
		if (!SetHitCharaList( _AtrID ) ) {
			return false;
		}

		foreach (CharaControl HitChara in m_HitCharaList) {
			if (HitChara.m_IsDog) {
				continue;//犬は吹っ飛ばない
			}
			if (HitChara.m_IsBalloon) {
				continue;//ふうせんは吹っ飛ばない
			}
			OnGimmickHitChara( HitChara );
		}

		return true;
	}

	//-------------------------------------------------------------
	//! ギミック発動による接触時挙動
	void OnGimmickHitChara( CharaControl _ToHitChara ) {
		// Needs this character's hits enabled and a target that is on the map and inserted; the
		// target and everyone behind it then leave their line.
		if (s_PostGame) {
			return;
		}
		if (!m_HitEnable) {
			return;
		}
		if (_ToHitChara.m_MapOut) {
			return;
		}
		if (_ToHitChara.m_Insert) {
			return;
		}

		_ToHitChara.LineCut();

		return;
	}

	//-------------------------------------------------------------
	//! LineOrder最大値を検索取得
	int GetLineOrderAtrID( int AtrID ) {

		// Returns 0 if the player is in the cell, -1 if no line member is, and otherwise the
		// highest line order present. Members of orders 2 and 4 give 4.
		int	Num = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(AtrID);

		// 画面上で表示する
		int	LineOrder = -1;
		for (int i = 0; i < Num; ++i) {
			CharaControl TmpChara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetChara(AtrID, i);
			// The player short-circuits the scan, so a cell holding the player always yields 0.
			if (TmpChara.IsPlayer) {
				// 仲間ではない。第3者
				return 0;
			}

			if (!TmpChara.IsPlayer && TmpChara.IsAlone) {
				// 加入していない。仲間以前
				continue;
			}

			if (LineOrder < TmpChara.LineOrder) {
				LineOrder = TmpChara.LineOrder;
			}
		}

		return LineOrder;
	}


	//-------------------------------------------------------------
	//! マップチップタッチの判定
	bool TestHitMapItem( int _AtrID ) {
		// GainMapItem decides whether the handle is a collectable item; on success the item sound
		// plays and the handle is remembered.
		if (s_PostGame) {
			return false;
		}
		int MapItemHandle = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetMapItem( _AtrID );
		if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GainMapItem(MapItemHandle)) {
			return false;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_ItemGet");
		GameDef.MapItemType	MapItemType = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(MapItemHandle).m_MapItemType;
		int	MapItemTypeParam = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(MapItemHandle).m_Param;

		// SEISHUN items pass their parameter as a ball type to the gauge helper, which only acts
		// while the EXP switch is on.
		if (MapItemType == GameDef.MapItemType.SEISHUN) {
			AddEXPPointTama((GameDef.MapItemSeishunType)MapItemTypeParam);
		}

		m_HitMapItemHandle = MapItemHandle;
		return true;
	}


	//-------------------------------------------------------------
	//! ギミック判定
	GameDef.MapObjGimmick GetHitGimmick( int _AtrID ) {
		// After the game ends this returns G_000 without refreshing the cache, so m_HitGimmick
		// keeps its last value.
		if (s_PostGame) {
			return GameDef.MapObjGimmick.G_000;
		}

		// Refreshes the cached gimmick, handle and direction for the given cell.
		m_HitGimmick = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick( _AtrID, out m_HitGimmickHandle, out m_HitGimmickDir );
		return m_HitGimmick;
	}

	//-------------------------------------------------------------
	//! ギミックによる限定的移動としての判断
	bool TestHitGimmickJump( int _AtrID ) {
		if (s_PostGame) {
			return false;
		}

		// Any jump pad type notifies its gimmick on every matching call. StateMoveRoute calls this
		// with the next cell on every update, and the call also overwrites the cached gimmick.
		switch (GetHitGimmick(_AtrID)) {
		case GameDef.MapObjGimmick.G_001:
		case GameDef.MapObjGimmick.G_002:
		case GameDef.MapObjGimmick.G_003:
			NotifyGimmickEvent(m_HitGimmickHandle);
			return true;
		}

		return false;
	}



	//-------------------------------------------------------------
	//! ギミックによる一方通行としての処理
	bool TestHitGimmickOneWay( int _AtrID ) {
		if (s_PostGame) {
			return false;
		}

		// One-way gimmicks are notified on every call that finds them; the caller in MoveRoute
		// discards the result.
		switch (GetHitGimmick(_AtrID)) {
		case GameDef.MapObjGimmick.G_004:
		case GameDef.MapObjGimmick.G_021:
			NotifyGimmickEvent(m_HitGimmickHandle);
			return true;
		}

		return false;
	}



	//-------------------------------------------------------------
	//! ギミックによる限定的な移動としての判断
	bool TestHitGimmickWarp( int _AtrID ) {
		if (s_PostGame) {
			return false;
		}

		// Warp-type gimmicks pair by type. The destination is the first gimmick of the same type
		// found at a different cell, and the method returns true whether or not a partner was
		// found.
		GameDef.MapObjGimmick Gimmick = GetHitGimmick(_AtrID);
		switch (Gimmick) {
		case GameDef.MapObjGimmick.G_018:	// 出
		case GameDef.MapObjGimmick.G_019:	// 入
		case GameDef.MapObjGimmick.G_005:	// 扉

			int CellX;
			int CellY;
			int								DmyGimmickHandle;
			GameDef.MapObjDir				DmyGimmickDir;
			GameMapAtr.AtrIDToCellXY( _AtrID, out CellX, out CellY );
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick( _AtrID, out DmyGimmickHandle, out DmyGimmickDir );
			// 移動先
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.ForEach(delegate (GameWorkGimmick.GWGimmick _gwGimmick) {
				// Returning true keeps ForEach scanning; the first match returns false to stop it.
				if (_gwGimmick.m_Enum != Gimmick) {
					return true;
				}
				if (_gwGimmick.m_CellX == CellX && _gwGimmick.m_CellY == CellY) {
					return true;
				}
				m_WarpAtrID = GameMapAtr.CellXYToAtrID( _gwGimmick.m_CellX, _gwGimmick.m_CellY );
				return false;
			});

			return true;
		}

		return false;
	}


	//-------------------------------------------------------------
	//! ギミックによる限定的な移動としての判断
	bool TestHitGimmickOnsen( int _AtrID ) {
		if (s_PostGame) {
			return false;
		}

		GameDef.MapObjGimmick Gimmick = GetHitGimmick(_AtrID);
		switch (Gimmick) {
		case GameDef.MapObjGimmick.G_012:	// 温泉
			GameWorkGimmick.GWGimmick GW = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick(m_HitGimmickHandle);
			// An onsen counts only while its gimmick work state is 0.
			if ( GW != null && GW.m_State == 0 ) {
				return true;
			}
			break;
		}

		return false;
	}

	//-------------------------------------------------------------
	//! ギミックによる限定的な移動としての判断
	bool TestHitGimmickCannon( int _AtrID ) {
		if (s_PostGame) {
			return false;
		}

		GameDef.MapObjGimmick Gimmick = GetHitGimmick(_AtrID);
		// Any cannon cell counts, with no state check.
		switch (Gimmick) {
		case GameDef.MapObjGimmick.G_009:	// 大砲
			return true;
		}

		return false;
	}

	//-------------------------------------------------------------
	//! ルート終端のGimmick取り出し
	GameDef.MapObjGimmick GetGimmickRouteEnd() {
		// Gimmick on the last cell of the route this character follows, which is the leader's
		// route for members.
		int AtrID = GetAtrIDRouteEnd();
		int							DmyGimmickHandle;
		GameDef.MapObjDir				DmyGimmickDir;
		return SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick( AtrID, out DmyGimmickHandle, out DmyGimmickDir );
	}

	//-------------------------------------------------------------
	//! ルート終端のAtrIDの取り出し
	int GetAtrIDRouteEnd ( ) {
		// Members use their leader's route so the whole line shares one end cell.
		CharaRoute CR = m_Route;
		if (!IsAlone) {
			CR = m_LineTop.m_Route;
		}
		return CR.GetHistLast();
	}

	//-------------------------------------------------------------
	//! スモッグに見えないようにするかどうか
	void TestHideSmog() {
		// Only loose NPCs can be hidden. They are hidden on a G_015 cell unless item I_007 is
		// active or the FenbeNo flag is set, and they reappear as soon as any condition fails.
		m_IsHideSmog = false;
		if (m_IsPlayer || m_IsDog || m_LineOrder > 0 || m_MapOut) {
			return;
		}

		// The call refreshes the cached gimmick for the current cell as a side effect.
		GetHitGimmick( m_AtrID );
		if (m_HitGimmick != GameDef.MapObjGimmick.G_015) {
			return;
		}

		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_007) != 0) {
			return;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
			return;
		}
		m_IsHideSmog = true;
	}


	//-------------------------------------------------------------
	//! モーションを変える処理など(待機状態)
	void ChangeMotionWait() {
		// With no hearts left, the player and line members show the down pose; the player uses the
		// game-over loop and members the plain wait.
		bool IsNeedDown = false;
		if (m_IsPlayer || m_LineOrder > 0) {
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart()) {
				IsNeedDown = true;
			}
		}

		if (IsNeedDown) {
			if (m_IsPlayer) {
				m_CharaBody.ChangeMotion(CharaAnim.Motion.GAMEOVER_LOOP);
				m_CharaBody2.ChangeMotion(CharaAnim.Motion.GAMEOVER_LOOP);
			} else {
				m_CharaBody.ChangeMotion(CharaAnim.Motion.WAIT);
				m_CharaBody2.ChangeMotion(CharaAnim.Motion.WAIT);
			}
		}
		else if (m_IsRoped) {
			// Roped members use the rope wait pose.
			m_CharaBody.ChangeMotion(CharaAnim.Motion.TWAIT);
			m_CharaBody2.ChangeMotion(CharaAnim.Motion.TWAIT);
		}
		else {
			m_CharaBody.ChangeMotion(CharaAnim.Motion.WAIT);
			m_CharaBody2.ChangeMotion(CharaAnim.Motion.WAIT);
		}
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(歩行中状態)
	void ChangeMotionWalk() {
		// The player uses the rope walk once it has at least one member; for other characters only
		// the main body changes motion.
		if (m_IsPlayer) {
			if (m_LineNext != null) {
				m_CharaBody.ChangeMotion(CharaAnim.Motion.TWALK);
				m_CharaBody2.ChangeMotion(CharaAnim.Motion.TWALK);
			}else {
				m_CharaBody.ChangeMotion(CharaAnim.Motion.WALK);
				m_CharaBody2.ChangeMotion(CharaAnim.Motion.WALK);
			}
		}
		else if (m_IsRoped) {
			m_CharaBody.ChangeMotion(CharaAnim.Motion.TWALK);
		}
		else {
			m_CharaBody.ChangeMotion(CharaAnim.Motion.WALK);
		}
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(ジャンプ中状態)
	void ChangeMotionJump() {
		m_CharaBody.ChangeMotion(CharaAnim.Motion.FLYLOOP);
		m_CharaBody2.ChangeMotion(CharaAnim.Motion.FLYLOOP);
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(スリップ中)
	void ChangeMotionSlip() {
		m_CharaBody.ChangeMotion(CharaAnim.Motion.FLYSTART);
		m_CharaBody2.ChangeMotion(CharaAnim.Motion.FLYSTART);
	}


	//-------------------------------------------------------------
	//! モーションを変える処理など(ナデナデ導入中)
	void ChangeMotionNeeDownStart() {
		m_CharaBody.ChangeMotion(CharaAnim.Motion.GAMEOVER_ST);
		m_CharaBody2.ChangeMotion(CharaAnim.Motion.GAMEOVER_ST);
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(ナデナデ)
	void ChangeMotionNeeDown() {
		m_CharaBody.ChangeMotion(CharaAnim.Motion.GAMEOVER_LOOP);
		m_CharaBody2.ChangeMotion(CharaAnim.Motion.GAMEOVER_LOOP);
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(仲間加入時のリアクション)
	void ChangeMotionNakamaAdd() {
		// ランダマイズ
		switch (Random.Range(0, 9)) {
		// Random.Range(0, 9) with integers returns 0 to 8, so NAKAMA_0 is picked three times in
		// nine and each other reaction once in nine.
		default:
		case 0: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_0); break;
		case 1: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_0); break;
		case 2: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_0); break;
		case 3: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_1); break;
		case 4: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_4); break;
		case 5: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_5); break;
		case 6: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_6); break;
		case 7: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_7); break;
		case 8: m_CharaBody.ChangeMotion(CharaAnim.Motion.NAKAMA_8); break;
		}
	}

	//-------------------------------------------------------------
	//! モーションを変える処理など(最後尾駆け抜けるキャラのリアクション)
	void ChangeMotionSaiya() {
		m_CharaBody.ChangeMotion(CharaAnim.Motion.SAIYA);
	}

	
	//-------------------------------------------------------------
	//! ライン用
	private delegate bool LineDelegate(CharaControl _CharaControl);

	//-------------------------------------------------------------
	//! ライン全体に処理を適用する
	bool LineFunction(LineDelegate lineDelegate) {
		// Walks from this instance (not necessarily the leader) to the tail and stops at the first
		// delegate that returns false, returning false in that case.
		for (CharaControl CC = this; CC != null; CC = CC.m_LineNext) {
			if (!lineDelegate.Invoke(CC)) {
				return false;
			}
		}
		return true;
	}


	//-------------------------------------------------------------
	//! ライン全員がゴールマスにいるかどうか
	public bool IsGather() {
		// True when every character from here to the tail stands on this instance's position,
		// compared with Unity's approximate Vector3 equality.
		return LineFunction(delegate(CharaControl x) {
			return x.m_Pos == m_Pos;
		});
	}

	//-------------------------------------------------------------
	//! ラインに加える
	void AddLine(CharaControl _AddChara, bool _BySetting = false) {
		// Only the player can append. Members that are off-map or not yet inserted are refused.
		if (!m_IsPlayer) {
			return;
		}
		if (_AddChara.m_MapOut) {
			return;
		}
		if (_AddChara.m_Insert) {
			return;
		}

		// 末端を検索して加える
		CharaControl LTail = this;
		// The new member goes after the current tail.
		for (; LTail.m_LineNext != null; LTail = LTail.m_LineNext);
		LTail.m_LineNext = _AddChara;

		_AddChara.m_LineTop		= this;
		_AddChara.m_LinePrev	= LTail;
		_AddChara.m_LineNext	= null;
		// Order is the tail's plus one, so a player with two members gives the newcomer order 3.
		_AddChara.m_LineOrder	= LTail.m_LineOrder + 1;

		// Joining always clears any tap lock on the newcomer.
		_AddChara.m_TapLock		= false;
		_AddChara.m_TapLockIgnore = false;

		// Setup additions skip walking in, combo, score and damage, and only mark the member roped
		// and record the count.
		if (_BySetting) {
			// 参加状態としておく
			_AddChara.m_IsRoped		= true;
			// During play, the newcomer walks in through HitSlave. If the player is mid-jump, the
			// newcomer instead waits hidden at the player's position, already roped.
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetNakamaNum(_AddChara.m_LineOrder, false);
		} else {
			// ゲーム開始後の追加
			_AddChara.m_Visible		= true;
			_AddChara.m_IsRoped		= false;
			_AddChara.m_StateNext	= State.HitSlave;

			if (m_State == State.GimmickJump) {
				// 途中加入する場合は不可視状態で待機状態に移行
				_AddChara.m_IsRoped		= true;
				_AddChara.m_StateNext	= State.Wait;
				_AddChara.m_Visible		= false;
				_AddChara.m_Pos			= m_Pos;
			}


			// コンボ通知
			m_ComboNum++;
			// Combo score comes from the combo table row for the current count. A missing table or
			// row gives 0, and the telop appears from the second addition of a walk.
			int	ComboScore = 0;
			float ComboRate = 1f;
			TsvTblCombo TsvTblCom = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCombo, TsvRecCombo>();
			if (TsvTblCom != null) {
				TsvRecCombo TsvCom = TsvTblCom.Find(m_ComboNum);
				if (TsvCom != null) {
					ComboScore = TsvCom.AddScore;
				}
			}
			if (m_ComboNum >= 2) {
				m_TelopCombo = SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopCombo>(TelopManager.TYPE.COMBO);
				if (m_TelopCombo == null) {
					GameObject CobTelop = SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(TelopManager.TYPE.COMBO);
					m_TelopCombo = SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopCombo>(CobTelop);
				}
				m_TelopCombo.SetComboNumber(m_ComboNum, ComboScore);
			}

			// Asks for a re-sort because line orders feed SortOrder.
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetNeedSort();
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IncNakamaNumTotal();
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetNakamaNum(_AddChara.m_LineOrder, true);

			AddScoreNakama(_AddChara, ComboScore);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.SetComboMax(m_ComboNum);

			// Unless the player is jumping or the FenbeNo flag is set, the newcomer's hearts value
			// is taken from the player's hearts, with a hit effect when it is above zero.
			bool bHit = false;
			if (m_State != State.GimmickJump) {
				if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
					if (_AddChara.m_GWChara.m_Hp > 0) {
						bHit = true;
					}
					if (bHit) {
						CreateEffect(GameDef.EffectType.E_029, 3.0f, 1.5f);
						SingletonMonoBehaviour<FadeManager>.Instance.Flash(Color.red, 0.1f, 0.6f);
					}

					DamageHeart(_AddChara.m_GWChara.m_Hp);
				}
			}
			// Reset on every join, so the same character never costs hearts twice.
			_AddChara.m_GWChara.m_Hp = 0;

			// A damaging join plays the hit sound; otherwise a join sound is chosen by character
			// type.
			if (!bHit) {
				// 加えるSE発動 とりあえず性別だけ分けてみた
				switch (_AddChara.CharaType) {
				// 女性
				case GameDef.MapObjChara.C_003:
				case GameDef.MapObjChara.C_005:
				case GameDef.MapObjChara.C_006:
				case GameDef.MapObjChara.C_010:
				case GameDef.MapObjChara.C_013:
				case GameDef.MapObjChara.C_014:
				case GameDef.MapObjChara.C_015:
				case GameDef.MapObjChara.C_017:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Add_F");
					break;

				default:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Add_M");
					break;
				}
			} else {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Hit");
			}

			// コンボ増加SE
			switch (m_ComboNum) {
			// Counts above 5 reuse the fifth combo sound; the count is at least 1 here because it
			// was just incremented.
			default:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo5");
				break;

			case 1:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo");
				break;

			case 2:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo2");
				break;

			case 3:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo3");
				break;

			case 4:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo4");
				break;

			case 5:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Combo5");
				break;
			}
		}

		return;
	}


	//-------------------------------------------------------------
	//! ラインから離す
	void LeaveLine() {
		// Detaches this character and everyone after it, sending members off the map. Off-map or
		// not-inserted characters are left alone.
		if (m_MapOut) {
			return;
		}
		if (m_Insert) {
			return;
		}

		// 前の人から離す
		if (m_LinePrev != null) {
			// The predecessor becomes the new tail, and the member count is set to its order.
			m_LinePrev.m_LineNext	= null;
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SetNakamaNum(m_LinePrev.m_LineOrder, true);
		}

		// Each expelled member takes the next cell of a shuffled list of far outer cells, wrapping
		// around when the list runs out.
		int[] OuteFar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetOuterFarShuffle();
		int OuterIndex = 0;

		CharaControl LNext = null;
		for (CharaControl CC = this; CC != null; CC = LNext) {
			// ラインから外す
			LNext = CC.m_LineNext;
			// Only characters with a line order walk out; a line-order-0 character passing through
			// here keeps its state.
			if (CC.m_LineOrder > 0) {
				// 場外に移動する
				CC.m_StateNext = State.MapOut;
				CC.m_MapOut = true;
				CC.m_PosMoveTo = GameMapAtr.AtrIDToPos(OuteFar[OuterIndex]);
				CC.ChangeMotionWalk();
				CC.m_DelayCounter = 0;
				++OuterIndex;
				if (OuterIndex >= OuteFar.Length) {
					OuterIndex = 0;
				}
			}

			// 接続情報はここで切る
			CC.m_LineTop  = null;
			// Links are cleared for every detached character so each becomes loose again.
			CC.m_LinePrev = null;
			CC.m_LineNext = null;
			CC.m_LineOrder = 0;
			CC.m_IsRoped = false;
		}


		// Line orders changed, so the draw order needs re-sorting.
		SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetNeedSort();
	}


	
	//-------------------------------------------------------------
	//! ルートから行動位置を算出
	Vector3 CalcPosRoute () {

		// Members trail the leader's counter by half a cell per order: with the leader at 3.0,
		// order 2 sits at 2.0 and order 3 at 1.5.
		float RouteCounter = m_RouteCounter;
		if (!IsAlone) {
			RouteCounter = m_LineTop.m_RouteCounter - 0.5f * m_LineOrder;
		}

		// Splits the counter into an index and a fraction; 2.4 gives index 2 and offset 0.4.
		m_RouteIndex	= Mathf.FloorToInt(RouteCounter);
		m_RouteOffset	= RouteCounter - m_RouteIndex;

		CharaRoute CR = m_Route;
		// Members read positions from the leader's route history.
		if (m_LineOrder > 0) {
			CR = m_LineTop.m_Route;
		}

		int RouteIndex	= m_RouteIndex;
		int RouteIndex1	= m_RouteIndex+1;
		int Remain		= CR.GetRemain();

		// At the end of the route the next index and the offset are clamped, so the position stays
		// on the last cell and m_RouteEnd latches.
		if (RouteIndex1 > Remain) {
			RouteIndex1	= Remain;
			m_RouteOffset	= 0f;
			m_RouteEnd		= true;
		}
		if (RouteIndex > Remain) {
			RouteIndex	= Remain;
			m_RouteIndex	= Remain;
			m_RouteOffset	= 0f;
			m_RouteEnd		= true;
		}

		// m_NextAtrID is refreshed on every call and feeds the gimmick look-ahead in
		// StateMoveRoute.
		int	AtrID0 = CR.GetHist(RouteIndex);
		int	AtrID1 = CR.GetHist(RouteIndex1);
		m_NextAtrID = AtrID1;

		Vector3	Pos0 = GameMapAtr.AtrIDToPos(AtrID0);
		Vector3	Pos1 = GameMapAtr.AtrIDToPos(AtrID1);


		// Linear blend between the two route cells; offset 0.4 means 60% of the first and 40% of
		// the second.
		return Pos0 * (1f - m_RouteOffset) + (Pos1 * m_RouteOffset);
	}

	//-------------------------------------------------------------
	//! 次のマスを計算し終える
	bool IsEndNextAtrID() {
		CharaRoute CR = m_Route;
		if (m_LineOrder > 0) {
			CR = m_LineTop.m_Route;
		}

		int RouteIndex1	= m_RouteIndex+1;
		int Remain		= CR.GetRemain();
		// True once the cell being entered is the last one of the followed route.
		return (RouteIndex1 >= Remain);
	}


	//-------------------------------------------------------------
	//! エフェクト発動
	int CreateEffect( GameDef.EffectType _EffectType, float _Sec, float _OffsetY = 0 ) {
		// Effects are placed at the centre of m_AtrID, not at m_Pos, with the height replaced by
		// the offset.
		Vector3	Pos = GameMapAtr.AtrIDToPos(m_AtrID);
		Pos.y = _OffsetY;
		return SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().Create( _EffectType, _Sec, Pos );
	}

	//-------------------------------------------------------------
	//! エフェクト解放
	void ReleaseEffect( ref int _EffectHandle ) {
		// Invalid handles are ignored; the stored handle value is left as it is after release.
		if (_EffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().Release( _EffectHandle );
	}

	//-------------------------------------------------------------
	//! エフェクトAnim再生リクエスト
	void AnimPlayEffect( int _EffectHandle, int _AnimNo ) {
		// Invalid handles are ignored, so calls for effects that were never created are harmless.
		if (_EffectHandle == EffectPartsBase.INVALID_HANDLE) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.GetEffectManager().AnimPlay( _EffectHandle, _AnimNo );
	}


	//-------------------------------------------------------------
	//! スコアを加算
	void AddScoreStep () {
		// Adds the fixed step score and step count for each cell the player enters during play.
		if (s_PostGame) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddScore(GameDef.STEP_SCORE_UNIT);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IncStep();
	}

	//-------------------------------------------------------------
	//! Nakama加入時のスコアを加算
	void AddScoreNakama (CharaControl _AddChara, int ComboScore) {
		if (s_PostGame) {
			return;
		}
		// Join score is the character's table score plus the combo bonus chosen in AddLine.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddScore(_AddChara.m_NpcAddScore + ComboScore);
	}

	//-------------------------------------------------------------
	//! NakamaのEXPポイント追加
	void AddEXPPointNakama (CharaControl _AddChara, float ComboRate) {
		if (s_PostGame) {
			return;
		}
		// Skipped while the EXP switch is on, the opposite of AddEXPPointTama, which only acts
		// while it is on.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetEXPSwitch()) {
			return;
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddSeishunGauge(_AddChara.m_NpcEXPPoint * ComboRate);
	}

	//-------------------------------------------------------------
	//! TamasのEXPポイント追加
	void AddEXPPointTama (GameDef.MapItemSeishunType _Type) {
		if (s_PostGame) {
			return;
		}
		if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetEXPSwitch()) {
			return;
		}

		// Looks up the ball row by "SB_" and the two-digit type, so type 3 reads "SB_03", and adds
		// its GageUp to the gauge.
		string TsvId = string.Format("SB_{0:00}",(int)_Type);
		TsvTblSeishunBall TsvTblSZB = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSeishunBall, TsvRecSeishunBall>();
		TsvRecSeishunBall TsvSZB = TsvTblSZB.Find(TsvId);
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddSeishunGauge(TsvSZB.GageUp);
	}


	//-------------------------------------------------------------
	//! ComboPointの一時追加
	void AddEXPPointPlus (CharaControl _AddChara, int ComboNumber) {
		// Called when a loose NPC becomes locked in StateWait with the current lock count;
		// RemoveEXPPointPlus is its counterpart on unlock, so the two stay paired through
		// _Lock_Flag.
		if (s_PostGame) {
			return;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetEXPSwitch()) {
			return;
		}

		float FloatRate = 0f;
		TsvTblCombo TsvTblCom = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCombo, TsvRecCombo>();
		if (TsvTblCom != null) {
			TsvRecCombo TsvCom = TsvTblCom.Find(ComboNumber);
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddPlusGauge(_AddChara.m_NpcEXPPoint * FloatRate);
	}


	//-------------------------------------------------------------
	//! ComboPointの一時削除
	void RemoveEXPPointPlus (CharaControl _AddChara, int ComboNumber) {
		if (s_PostGame) {
			return;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetEXPSwitch()) {
			return;
		}

		float FloatRate = 0f;
		TsvTblCombo TsvTblCom = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCombo, TsvRecCombo>();
		if (TsvTblCom != null) {
			TsvRecCombo TsvCom = TsvTblCom.Find(ComboNumber);
		}
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.RemovePlusGauge(_AddChara.m_NpcEXPPoint * FloatRate);
	}

	//-------------------------------------------------------------
	private void ShowTokkyuTelop (bool flag) {
		// True shows the telop for the current grade; false shows the NONE grade.
		if (flag) {
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeTokkyuTelop(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Grade);
		} else {
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeTokkyuTelop(GameDef.GradeType.NONE);
		}
	}
	//-------------------------------------------------------------
	private void ChangeTokkyuFlag (bool flag) {
		SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeTokkyuFlag(flag);
	}


	//-------------------------------------------------------------
	//! SE 状態遷移の初回のみ
	void SE_InitTurn() {
		m_TimeSE = 0f;
	}

	//-------------------------------------------------------------
	//! SE 移動のテンポに合わせて発動するので状態は関係ない
	void SE_MoveRoute() {
		// Line characters leave footstep timing to CharaManager; only the dog counts time itself,
		// and loose NPCs walk silently.
		if (m_IsPlayer || m_LineOrder > 0) {
			// 時間ではなくモーション再生開始時に合わせる

			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetFootStepEnable();
			return;
		}

		// 犬
		if (m_IsDog) {
			// The dog plays a footstep each time at least 0.25 seconds have built up, then
			// restarts from zero.
			m_TimeSE += Time.deltaTime;
			if (m_TimeSE >= TIME_STEP_SE) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Footstep_A");
				m_TimeSE = 0f;
			}
			return;
		}
	}

	//-------------------------------------------------------------
	//! SE ジャンプ時
	void SE_Jump() {
		if (!m_IsPlayer) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Jump");
	}

	//-------------------------------------------------------------
	//! 着地時
	void SE_Ground() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Footstep_A");
	}

	//-------------------------------------------------------------
	//! ワープ時
	void SE_Warp() {
		if (!m_IsPlayer) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Warp");
	}

	//-------------------------------------------------------------
	//! 大砲発射時
	void SE_Cannon() {
		if (!m_IsPlayer) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Cannon");
	}


	//-------------------------------------------------------------
	//! 踏んだ時
	void SE_Ibara() {
		if (!m_IsPlayer) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_ThornsRoad");
	}

	//-------------------------------------------------------------
	//! 滑るのはじめた時
	void SE_Slip() {
		if (!m_IsPlayer) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Gimmick_Slip");
	}


	//-------------------------------------------------------------
	//! [状態遷移] ゴールの光
	void StateAprLight() {
		// Rise-in sequence: face down, start five units below ground, start the light effect, rise
		// at five units per second (about one second), then Wait.
		switch (m_SubState) {
		case 0:
			m_Dir = GameDef.MapObjDir.Down;
			m_DirDegree = 90 * (int)m_Dir;
			m_Altitude = -5.0f;
			m_Visible = true;
			m_PrevAtrID = 0;
			m_ShadowOff = false;
			m_SubState++;
			break;

		case 1:
			// The effect is placed half a unit below the cell centre, and animation 4 is played on
			// it.
			m_AprLightEffect = CreateEffect( GameDef.EffectType.E_028, 3.0f, -0.5f );
			AnimPlayEffect(m_AprLightEffect, 4);
			m_SubState++;
			break;

		case 2:
			m_Altitude += Time.deltaTime * 5.0f;
			if (m_Altitude >= 0.0f) {
				m_Altitude = 0.0f;
				m_SubState++;
			}
			break;

		case 3:
			m_StateNext = State.Wait;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] ふうせん割れる対象
	void StateBalloonBreak () {
		// The balloon flies to the first cell of the shuffled far outer list, spawning the E_015
		// effect one unit above it on every call.
		if (m_StateFirst) {
			int[] OuteFar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetOuterFarShuffle();
			m_PosMoveTo = GameMapAtr.AtrIDToPos(OuteFar[0]);
		}

		Vector3 FxPos = m_Pos;
		FxPos.y += 1.0f;
		SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_015, 1f, FxPos);

		m_Visible = false;
		m_ShadowOff = true;
		bool MoveFinish = MoveSimple(1f);
		// It stops in Idle once it reaches any Outer cell or its target.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.HasMapAtrFlags(
				m_AtrID,
				GameMapAtr.AtrFlags.Outer
		)) {
			m_StateNext = State.Idle;
		}
		if (MoveFinish) {
			m_StateNext = State.Idle;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] ダンス
	void StateDance() {
		// First call resets the dancer to the ground, facing 180 degrees, with hearts cleared.
		if (m_StateFirst) {
			m_IsRoped		= false;
			m_Visible		= true;
			m_DirDegree		= 180.0f;
			m_Altitude		= 0.0f;
			m_Hp = 0;

			m_CharaBody.ChangeMotion(CharaAnim.Motion.WAIT);
		}

		switch (m_SubState) {
		case 0:
			// Waits for the static trigger, dances while it stays set, and rests in substate 2
			// once it clears.
			if (s_DanceStart) {
				StartDanceH();
				m_SubState++;
			}
			break;

		case 1:
			if (!s_DanceStart) {
				m_SubState++;
			}
			break;

		case 2:
			break;
		}
	}

	//-------------------------------------------------------------
	//! ステージクリアのダンスを開始する
	void StartDanceH() {
		// With at least one member, the dance motion comes from CharaManager; otherwise a
		// game-over start motion plays into its loop.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() > 0) {
			m_CharaBody.ChangeMotion(SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().DanceH_Motion);
		} else {
			m_CharaBody.ChangeMotion(CharaAnim.Motion.GAMEOVER_ST, true, CharaAnim.Motion.GAMEOVER_LOOP);
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬ダメージ
	void StateDogDamage() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		if (m_StateFirst) {
			// Every dog state saves its own value to GameWorkDog on entry so a stored state can be
			// resumed through Setting.
			GWD.DogStateSet((int)m_State);
			m_CharaBody.ChangeAnimState(2);
			m_Altitude		= 0f;

			// Wait turns are set one past the homing threshold so the dog goes home right away.
			GWD.DogWaitTurnSet(GameWorkDog.DOG_WAITTURN_HOME+1);	// 即帰る
			GWD.DogWaitTurnMaxSet(GameWorkDog.DOG_WAITTURN_HOME);
		}

		switch (m_SubState) {
		case 0:
			m_JumpCounter = 0.0f;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog3");
			m_SubState++;
			break;

		case 1:
			m_JumpCounter += JumpCounterStep;
			// A ten-call hop three units high, after which the dog heads home.
			m_Altitude = CalcJumpAltitude(m_JumpCounter, 3.0f);		// きっちり高く
			if (m_JumpCounter >= 1f) {
				m_Altitude = 0f;
				m_StateNext = State.DogReturn;
				m_SubState++;
			}
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬おやつ
	void StateDogFood() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			m_CharaBody.ChangeAnimState(1);
			m_Altitude		= 0f;
		}

		switch (m_SubState) {
		case 0:
			m_JumpCounter = 0.0f;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog3");
			m_SubState++;
			break;

		case 1:
			m_JumpCounter += JumpCounterStep;
			// Same as the damage hop but one unit high and without touching the wait turns.
			m_Altitude = CalcJumpAltitude(m_JumpCounter, 1.0f);
			if (m_JumpCounter >= 1f) {
				m_Altitude = 0f;
				m_StateNext = State.DogReturn;
				m_SubState++;
			}
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬小屋
	void StateDogHouse() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		if (m_StateFirst) {
			// On entry, every G_020 gimmick is sent event 0, and the dog faces down.
			GWD.DogStateSet((int)m_State);
			// 目印削除
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.ForEach(delegate (GameWorkGimmick.GWGimmick gw) {
				if (gw.m_Enum == GameDef.MapObjGimmick.G_020) {
					// 移動先記号を正面に
					gw.m_MapGimmick.NotifyEvent(0);
				}
				return true;
			});

			m_Dir = GameDef.MapObjDir.Down;
			m_DirDegree = 180.0f;
			m_CharaBody.ChangeAnimState(4);
			m_Altitude = 0.0f;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬ジャンプオン
	void StateDogJumpOn() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		// The dog leaps from its cell toward m_NextAtrID and hits the line member there partway
		// through the jump.
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			m_CharaBody.ChangeAnimState(1);
			m_JumpCounter	= 0.0f;
			m_ActSpeed		= 1.0f;
			m_PosMoveFrom	= GameMapAtr.AtrIDToPos(m_AtrID);
			m_PosMoveTo		= GameMapAtr.AtrIDToPos(m_NextAtrID);
			m_Altitude		= 0f;

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
		}

		// ルートを移動する
		switch (m_SubState) {
		case 0:
		case 1:
			// Jump progress and the straight move advance together, while facing stays fixed along
			// the jump's start-to-end line.
			m_JumpCounter			+= JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_JUMP);

			MoveSimple(MOVESPEED_DEFAULT);

			Vector3 DirVec = m_PosMoveTo - m_PosMoveFrom;
			CalcDir(DirVec);

			// At 20% of the jump the highest-ordered line member in the landing cell is hit, and
			// the dog is set to go home; substate 1 keeps the hit from repeating.
			if (m_SubState == 0 && m_JumpCounter >= 0.2f) {
				int OrderMax = GetLineOrderAtrID(m_NextAtrID);
				if (OrderMax >= 0) {
					SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().NotifyHitDog(OrderMax, (int)m_Dir);
					GWD.DogWaitTurnSet(GameWorkDog.DOG_WAITTURN_HOME+1);	// 即帰る
					GWD.DogWaitTurnMaxSet(GameWorkDog.DOG_WAITTURN_HOME);
				}
				m_SubState++;
			}

			// On landing, PostMove settles the cell and writes m_StateNext; rewriting it to
			// DogJumpOn keeps the dog in this state for the pause below.
			if (m_JumpCounter >= 1f) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
				PostMove();
				m_StateNext		= State.DogJumpOn;
				m_Altitude = 0.0f;
				m_DelayCounter	= 0;

				m_SubState++;
			}
			break;

		case 2:
			// A ten-call pause before the dog turns for home.
			if (++m_DelayCounter >= 10) {
				m_SubState++;
			}
			break;

		case 3:
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
			m_StateNext		= State.DogReturn;
			m_Route.LoadCancel();
			m_RouteCounter	= 0f;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬の移動
	void StateDogMove() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		// Entry resets the route walk at half speed and adds a 15-call wind-up before the run
		// animation starts.
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
			m_RouteCounter		= 0f;
			m_RouteOffset		= 0f;
			m_RouteEnd			= false;
			m_JumpCounter		= 0.0f;
			m_ActSpeed			= 0.5f;
			m_Altitude = 0.0f;

			m_DelayCounter = 15;
		}

		// The route does not advance until the wind-up is over.
		if (m_DelayCounter > 0) {
			--m_DelayCounter;
			if (m_DelayCounter == 0) {
				m_CharaBody.ChangeAnimState(1);
			}
			return;
		}


		SE_MoveRoute();

		MoveRoute();

		// If any line member stands in the next cell, the walk turns into a jump onto it.
		int OrderMax = GetLineOrderAtrID(m_NextAtrID);
		if (OrderMax >= 0) {
			DebugCommon.LogWarning("dog jumpon!");
			m_StateNext = State.DogJumpOn;
			return;
		}

		// Reaching the end without finding anyone leaves the dog waiting, with its wait turns set
		// to keep it from approaching again at once.
		if (m_RouteEnd) {
			PostMove();
			m_StateNext		= State.DogWait;
			m_Route.LoadCancel();
			m_RouteCounter	= 0.0f;

			GWD.DogWaitTurnSet(GameWorkDog.DOG_WAITTURN_MOVE);	// 帰ったら近づかない
		}

	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬なでで待機に戻る
	void StateDogReturn() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		// The camera drops any tracked transform and focuses back on the player, and the dog runs
		// at double speed to the G_020 cell.
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus((Transform)null);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetFocus(SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos());
			m_CharaBody.ChangeAnimState(1);
			int AtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID(GameDef.MapObjGimmick.G_020);
			m_PosMoveTo	= GameMapAtr.AtrIDToPos( AtrID );
			m_Altitude = 0.0f;
		}

		// Arrival hands the dog back to its house state.
		if (MoveSimple(MOVESPEED_DEFAULT * 2.0f)) {
			m_StateNext		= State.DogHouse;
		}
	}


	//-------------------------------------------------------------
	//! [状態遷移] 犬の落し物
	void StateDogStamp() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		// The dog faces the player, barks at the halfway mark of a 30-call countdown, and returns
		// to waiting.
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			m_CharaBody.ChangeAnimState(1);
			Vector3 PlayerPos = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos();
			PlayerPos -= m_Pos;
			CalcDir(PlayerPos);

			m_DelayCounter = 30;
		}

		SE_MoveRoute();

		if (m_DelayCounter == 15) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
		}

		if (--m_DelayCounter <= 0) {
			m_StateNext		= State.DogWait;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬待機
	void StateDogWait() {
		GameWorkDog GWD = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog;
		// Leaving the house adds a five-call delay before the bark; other entries skip it.
		if (m_StateFirst) {
			GWD.DogStateSet((int)m_State);
			m_DelayCounter = 0;
			if (m_StatePrev == State.DogHouse) {
				m_DelayCounter = 5;
			}
			m_CharaBody.ChangeAnimState(0);
			m_Altitude = 0.0f;
		}

		if (m_DelayCounter > 0) {
			--m_DelayCounter;
			if (m_DelayCounter == 0) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Dog1");
			}
		}
	}


	//-------------------------------------------------------------
	//! [状態遷移] 落下(開始)
	void StateFall() {
		// Drop-in at game start, staggered by line order.
		switch (m_SubState) {
		case 0:
			// Each member starts two calls after the one ahead, so order 3 waits six calls.
			m_DelayCounter	= m_LineOrder * 2;
			m_IsRoped		= false;
			m_Visible		= false;
			m_PosMoveTo		= GameMapAtr.AtrIDToPos(m_AtrID);
			// The start cell id is offset by GameDef.CELL_W_MAX × 10 from the current one;
			// ChangePos moves there without gameplay checks because s_PostGame is set.
			m_PosMoveFrom	= GameMapAtr.AtrIDToPos(m_AtrID + GameDef.CELL_W_MAX * 10);
			ChangePos(m_PosMoveFrom);

			if (!m_IsPlayer) {	// IsPlayerじゃ無い時は影を消す
				m_ShadowOff		= true;
			}
			m_SubState++;
			break;

		case 1:
			if (m_DelayCounter > 0) {
				--m_DelayCounter;
			} else {
				// Starting the counter at 0.5 runs only the falling half of the arc, from 30 units
				// down to 0, at 0.01 per call, or fifty calls.
				m_JumpCounter	= 0.5f;
				m_ActSpeed		= 0.1f;
				m_SubState++;
			}
			break;

		case 2:
			ChangeMotionJump();
			m_Visible		= true;
			m_JumpCounter	+= JumpCounterStep * m_ActSpeed;
			bool MoveFinish = MoveSimple(MOVESPEED_DEFAULT);
			CalcDir(m_PosMoveTo - m_PosMoveFrom);
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_FALL);
			// Members are hidden once below one unit so stacked bodies are not seen landing
			// together.
			if (m_LineOrder > 0 && m_Altitude < 1.0f) {
				m_Visible = false;
			}

			// Landing requires both the arc and the horizontal move to finish.
			if (m_JumpCounter >= 1f) {
				if (MoveFinish) {
					if (m_LineOrder > 0) {
						m_Visible		= false;
					}
					if (m_LineOrder > 0) {
						m_IsRoped	= true;	// StateHitSlaveの遷移先は消す
					}
					// Only line orders that are multiples of ten spawn a landing effect, so the
					// player and every tenth member show one.
					if (m_LineOrder % 10 == 0) {
						CreateEffect(GameDef.EffectType.E_027, 1f, 0.5f);
					}
					ChangeMotionWait();
					SE_Ground();
					m_ActSpeed		= 1f;
					m_SubState++;
				}
			}
			break;

		case 3:
			m_PrevAtrID = 0;
			m_ShadowOff	= false;
			// Landing clears the static s_PostGame flag, which turns gameplay checks back on for
			// every character.
			s_PostGame		= false;
			m_StateNext	= State.Wait;
			break;
		}
	}


	//-------------------------------------------------------------
	//! [状態遷移] 集合
	void StateGather() {

		// Holds for the head start set by the caller, then runs the route counter at double speed
		// so members catch up along the route.
		if (m_DelayCounter > 0) {
			--m_DelayCounter;
			return;
		}
		m_RouteCounter	+= RouteCounterStep * m_ActSpeed * 2.0f;

		// 誰もがゴールに到着したかどうか
		if (!IsGather()) {
			return;
		}

		// When gathering after the game has ended, the player is hidden on arrival.
		if (s_PostGame) {
			m_Visible = false;
		}

		// The route is reset so its history is filled with the current cell and the counter
		// restarts, ready for the next walk.
		m_Route.Clear();
		m_Route.FillHist(m_AtrID);
		m_RouteCounter	= 0.0f;
		m_PrevAtrID = 0;
		m_StateNext		= State.Wait;
	}



	//-------------------------------------------------------------
	//! [状態遷移] 大砲ギミック
	void StateGimmickCannon() {
		// The player clears the telop, suppresses item and avatar effects and sends event 1; every
		// character in the sequence is hidden.
		if (m_StateFirst) {
			if (m_IsPlayer) {
				ShowTokkyuTelop(false);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(true);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(true);
				NotifyGimmickEvent(m_HitGimmickHandle, 1);
			}
			m_Visible		= false;
		}

		switch (m_SubState) {
		case 0:
			// The counter keeps moving so members still walking reach the cannon cell.
			m_RouteCounter += RouteCounterStep * m_ActSpeed * 2.0f;

			if (m_IsPlayer) {
				// プレイヤーが待機して最後尾が来たら発動
				if (LineFunction(delegate(CharaControl _tmpChara) {
					// The player waits until every member from itself down is also in
					// GimmickCannon.
					return (_tmpChara.m_State == State.GimmickCannon);
				})) {
					// 次のステータスに入る
					m_DelayCounter	= 0;
					m_SubState++;
				}
			}else {
				// リーダーとは遅延させて遷移開始
				if (m_LineTop.m_SubState != 4) {
					break;
				}
				// Members wait for the leader to reach the launch substate, then launch three
				// calls apart per order.
				m_DelayCounter = m_LineOrder * 3;
				m_SubState = 4;
			}
			break;

		case 1:
			// Events 2 and 3 go to the cannon one second apart, and the launch sound plays one
			// second after that.
			NotifyGimmickEvent(m_HitGimmickHandle, 2);
			m_TimeStateGimmickCannon = 0f;
			m_SubState++;
			break;

		case 2:
			m_TimeStateGimmickCannon += Time.deltaTime;
			if (m_TimeStateGimmickCannon < 1f) {
				break;
			}
			NotifyGimmickEvent(m_HitGimmickHandle, 3);
			m_TimeStateGimmickCannon = 0f;
			m_SubState++;
			break;

		case 3:
			m_TimeStateGimmickCannon += Time.deltaTime;
			if (m_TimeStateGimmickCannon < 1f) {
				break;
			}
			SE_Cannon();
			m_SubState++;
			break;

		case 4:
			if (m_DelayCounter > 0) {
				--m_DelayCounter;
			} else {
				// 先頭から遅延して遷移
				ChangeMotionJump();

				m_Visible		= true;
				m_IsRoped		= false;

				// Launch starts from the base height with the arc at progress 0.
				m_Altitude		= ALTITUDE_GIMMICK_CANNON;	// 規定値
				m_JumpCounter	= 0.0f;
				m_ActSpeed		= 0.1f;
				m_SubState++;
			}
			break;

		case 5:
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			// Rising half of a 60-unit arc on top of the base: at 0.5 the character is 62 units
			// up.
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_GIMMICK_CANNON_FALL) + ALTITUDE_GIMMICK_CANNON;
			if (m_JumpCounter >= 0.5f) {
				m_JumpCounter = 0.0f;
				m_SubState++;
			}
			break;

		case 6:
			// A one-second hold aloft, counted in seconds.
			m_JumpCounter += Time.deltaTime;
			if (m_JumpCounter >= 1f) {
				m_SubState++;
			}
			break;

		case 7:
			// ステージ上飛び回りスタート!

			// プレイヤーのみ位置を指定
			Vector3 WarpPos;
			if (m_IsPlayer) {
				// Only the player picks the landing cell. When SetupCanonPos gives none, a random
				// empty cell is used.
				m_WarpAtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupCanonPos();
				if(m_WarpAtrID < 0)
				{
					// 指定してあるところが空いていないことはありえないんだが・・・
					DebugCommon.LogWarning("canon pos is nothing!");
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();
					m_WarpAtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
					
				}
				WarpPos = GameMapAtr.AtrIDToPos(m_WarpAtrID);
			}else {
				// Members land on the leader's chosen cell.
				WarpPos = GameMapAtr.AtrIDToPos(m_LineTop.m_WarpAtrID);
			}

			ChangePos(WarpPos);
			// Resuming at 0.5 runs only the falling half of the arc over the landing cell.
			m_JumpCounter = 0.5f;
			m_ActSpeed = 0.1f;
			m_SubState++;
			break;

		case 8:
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_GIMMICK_CANNON_FALL);
			if (m_JumpCounter >= 1f) {
				// 着地
				if (!m_IsPlayer) {
					m_Visible	= false;
				}
				// Landing effects appear only for line orders that are multiples of ten; the
				// player also notifies the cannon with the default event.
				if (m_LineOrder % 10 == 0) {
					CreateEffect(GameDef.EffectType.E_027, 1f, 0.5f);
				}
				if (m_IsPlayer) {
					NotifyGimmickEvent(m_HitGimmickHandle);
				}
				SE_Ground();

				m_IsRoped		= true;
				m_ActSpeed		= 1f;
				m_SubState++;
			}
			break;

		case 9:
			if (m_IsPlayer) {
				// The player's landing spot is activated, and all members restore effects and
				// reset their routes to the landing cell.
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetActiveCanonPos();
			} 
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(false);
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(false);
			m_PrevAtrID = 0;
			m_StateNext = State.Wait;
			m_Route.Clear();
			m_Route.FillHist(m_AtrID);
			m_RouteCounter	= 0.0f;
			break;
		}

	}

	//-------------------------------------------------------------
	//! [状態遷移] 出入り口
	void StateGimmickGoal() {
	}

	//-------------------------------------------------------------
	//! [状態遷移] ギミックジャンプ
	void StateGimmickJump() {
		// First call sets up the jump from the cached pad; the player also hides the telop.
		if (m_StateFirst) {
			GimmickJumpFirst();
			if (m_IsPlayer) {
				ShowTokkyuTelop(false);
			}
		}

		switch (m_SubState) {
		case 0:
			// The route counter keeps moving so members behind still walk up to the pad.
			m_RouteCounter			+= RouteCounterStep * m_ActSpeed;
			m_JumpCounter			+= JumpCounterStep * m_ActSpeed;
			MoveSimple(MOVESPEED_DEFAULT);
			CalcDir(m_PosMoveTo - m_PosMoveFrom);
			// The base arc is adjusted by what lies at the landing cell: another pad lifts it, an
			// onsen slows the jump and sinks it, and otherwise it tapers off the extra pad height.
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_JUMP);

			// 移動中にギミック判定を実施する
			if (TestHitGimmickJump(m_NextAtrID)) {
				m_Altitude += ALTITUDE_GIMMICK_JUMP_BASE;
			}else if (TestHitGimmickOnsen(m_NextAtrID)) {
				m_ActSpeed = 0.5f;
				m_Altitude += m_JumpCounter * ALTITUDE_GIMMICK_ONSEN_BASE;
			}else if (m_JumpCounter < 1.0f) {
				m_Altitude += (1.0f - m_JumpCounter) * ALTITUDE_GIMMICK_JUMP_BASE;
			}

			// Landing hands off to GimmickJumpGround, which runs PostMove and decides the next
			// step.
			if (m_JumpCounter >= 1f) {
				GimmickJumpGround();
			}
			break;

		case 1:
			// After landing, the leader gathers the members at double speed before choosing its
			// next state.
			m_RouteCounter	+= RouteCounterStep * m_ActSpeed * 2.0f;

			// 誰もがゴールに到着したかどうか
			if (!IsGather()) {
				break;
			}

			// Once everyone is together the route is reset to the landing cell, and the next state
			// is HpZero if hearts ran out, the onsen or warp already requested by PostMove, or
			// Wait.
			m_PrevAtrID = 0;
			m_Route.Clear();
			m_Route.FillHist(m_AtrID);
			m_RouteCounter	= 0.0f;
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsNoHeart()) {
				m_StateNext	= State.HpZero;
			} else if (m_StateNext == State.GimmickOnsen) {
				break;
			} else if (m_StateNext == State.GimmickWarp) {
				break;
			} else {
				m_StateNext	= State.Wait;
			}
			break;
		}
	}


	//-------------------------------------------------------------
	//! ギミックにジャンプする処理の初回のみ
	void GimmickJumpFirst() {	// StateGimmickJumpの一番最初
		// Runs on the first GimmickJump call and relies on the gimmick cached by the PostMove test
		// that started the jump.
		ChangeMotionJump();
		SE_Jump();

		// Direction pads send the character two cells along the pad's direction; G_003 sends it
		// two cells along its own facing; other values keep the previous m_NextAtrID.
		switch (m_HitGimmick) {
		case GameDef.MapObjGimmick.G_001:	// 右
		case GameDef.MapObjGimmick.G_002:	// 左
			m_NextAtrID = GameMapAtr.GetNextAtrID(m_AtrID, m_HitGimmickDir, 2);
			break;

		case GameDef.MapObjGimmick.G_003:	// 見たまま
			m_NextAtrID = GameMapAtr.GetNextAtrID(m_AtrID, m_Dir, 2);
			break;
		}
		// Start and end points are cell centres, not the current interpolated position.
		m_PosMoveFrom	= GameMapAtr.AtrIDToPos(m_AtrID);
		m_PosMoveTo		= GameMapAtr.AtrIDToPos(m_NextAtrID);

		m_JumpCounter	= 0.0f;
	}

	//-------------------------------------------------------------
	//! ギミックにジャンプして着地した時の処理の初回のみ
	void GimmickJumpGround() {	// StateGimmickJumpの着地時一番最初
		// PostMove runs on the landing cell and may chain into another jump, a warp or an onsen.
		PostMove();

		SE_Ground();

		// Items on the landing cell are picked up even though flown-over cells were skipped.
		TestHitMapItem( m_AtrID );

		// リーダーだけが当たり判定する この処理を通らない場合が多数ある
		if (m_LineOrder == 0) {
			// 画面ギミックに移動したのでその上で当たり判定する
			m_HitEnable		= true;
			TestHitChara( m_AtrID );
		}

		// A plain landing puts the ground back at zero height.
		if (m_StateNext == State.Wait) {
			m_Altitude = 0f;
			// The leader stays in GimmickJump at substate 1 to gather members; resetting
			// m_StateNext to GimmickJump keeps UpdateState from restarting the state. Members hide
			// and wait.
			if (m_LineOrder == 0) {
				// ゴール地点で待機したのでRouteをとりにいく
				CreateEffect(GameDef.EffectType.E_027, 1f, 0f);
				ChangeMotionWait();
				++m_SubState;
				m_StateNext	= State.GimmickJump;
			} else {
				m_Visible = false;
				m_StateNext = State.Wait;
			}
		} else if (m_StateNext == State.GimmickOnsen || m_StateNext == State.GimmickWarp) {
			// ギミック振る舞いに移行するならアトラクション
			ChangeMotionWait();
			// Members going into an onsen or warp are hidden; only a warp also drops the altitude
			// to zero.
			if (m_LineOrder != 0) {
				m_Visible = false;
			}
			if (m_StateNext == State.GimmickWarp) {
				m_Altitude = 0;
			}
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 温泉ギミック 使用後何かを判定しない
	void StateGimmickOnsen() {
		// Entry counts the onsen use and ends its tutorial for the player; every character goes to
		// the wait motion at normal speed.
		if (m_StateFirst) {
			ChangeMotionWait();
			m_ActSpeed		= 1f;
			if (m_IsPlayer) {
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.AddUseGimmikCnt(GameDef.MapObjGimmick.G_012, 1);
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.TermOnsenTutorial();
			}
		}

		switch (m_SubState) {
		case 0:
			m_RouteCounter	+= RouteCounterStep * m_ActSpeed * 2.0f;
			if (m_IsPlayer) {
				// プレイヤーが待機して最後尾が来たら発動
				m_Altitude = ALTITUDE_GIMMICK_ONSEN_BASE;
				if (LineFunction(delegate(CharaControl _tmpChara) {
						return (_tmpChara.m_State == State.GimmickOnsen);
				})) {
					m_SubState++;
				}
			}
			else
			{
				// リーダーとは遅延させて遷移開始
				m_Visible = false;
				// Members hide and stay in place until the leader passes substate 0, then return
				// to Wait at ground level.
				if (m_LineTop.m_SubState == 0)
				{
					break;
				}
				m_Altitude = 0f;
				m_StateNext = State.Wait;
			}

			break;

		case 1:
			// The onsen gimmick is notified once before the timed steps.
			NotifyGimmickEvent(m_HitGimmickHandle);
			++m_SubState;
			break;

		case 2:
			// m_DelayCounter counts up here: 15 calls before the onsen effect is applied, and 15
			// more before the power-up sound.
			m_DelayCounter++;
			if (m_DelayCounter >= 15) {
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ApplyOnsen();
				++m_SubState;
				m_DelayCounter	= 0;

			}
			break;

		case 3:
			m_DelayCounter++;
			if (m_DelayCounter >= 15) {
				// 温泉処理
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_PowerUp");

				++m_SubState;
				m_JumpCounter	= 0.0f;
			}
			break;

		case 4:
			// Exit hop: the small negative base term is recomputed every call and then the
			// three-unit arc is added on top.
			m_Altitude = ALTITUDE_GIMMICK_ONSEN_BASE / ONSEN_EXIT_SEC * Time.deltaTime;
			m_JumpCounter	+= JumpCounterStep * m_ActSpeed;
			m_Altitude += CalcJumpAltitude(m_JumpCounter, 3.0f);
			if (m_JumpCounter >= 1f) {
				m_Altitude = 0.0f;
				++m_SubState;
			}
			break;

		case 5:
			// The route is reset to the current cell so the next walk starts from where the
			// character came out.
			m_StateNext		= State.Wait;
			m_PrevAtrID = 0;
			// 脱出した先を登録しておく
			m_Route.Clear();
			m_Route.FillHist(m_AtrID);
			m_RouteCounter	= 0.0f;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] ワープ
	void StateGimmickWarp () {
		// The player hides the telop, counts the warp, suppresses effects and starts the entry
		// effect with -1 as its duration; members are hidden.
		if (m_StateFirst) {
			if (m_IsPlayer) {
				ShowTokkyuTelop(false);
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.AddUseGimmikCnt(GameDef.MapObjGimmick.G_005, 1);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(true);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(true);
				m_WarpEffectHandle_1 = CreateEffect( GameDef.EffectType.E_028, -1.0f, -0.5f );
				AnimPlayEffect(m_WarpEffectHandle_1, 1);
			} else {
				m_Visible = false;
			}

			m_WarpTime = 0f;
			ChangeMotionWait();
		}

		switch (m_SubState) {
		case 0:
			// The player waits for all members to be in GimmickWarp; members wait for the leader
			// to leave substate 0.
			m_RouteCounter += RouteCounterStep * m_ActSpeed * 2.0f;
			if (m_IsPlayer) {
				if (LineFunction(delegate(CharaControl _tmpChara) {
						return (_tmpChara.m_State == State.GimmickWarp);
				})) {
					m_SubState++;
				}
			} else {
				// リーダーとは遅延させて遷移開始
				if (m_LineTop.m_SubState == 0) {
					break;
				}
				m_SubState++;
			}
			break;

		case 1:
			// Half a second passes before the entry effect plays animation 3 and the warp sound
			// plays.
			m_WarpTime += Time.deltaTime;
			if (m_WarpTime < 0.5f) {
				break;
			}
			if (m_IsPlayer) {
				AnimPlayEffect(m_WarpEffectHandle_1, 3);
			}
			m_WarpTime = 0f;
			SE_Warp();
			m_SubState++;
			break;

		case 2:
			m_Altitude += (WARP_ALTITUDE / WARP_SEC) * Time.deltaTime;
			// Spins at 720 degrees per second while sinking, and snaps facing back to its quarter
			// direction once fully sunk.
			m_DirDegree += 720 / WARP_SEC * Time.deltaTime;
			if (m_Altitude < WARP_ALTITUDE) {
				m_Altitude = WARP_ALTITUDE;
				m_DirDegree = 90 * (int)m_Dir;
				m_WarpTime = 0f;

				++m_SubState;
			}
			break;

		case 3:
			// The jump to the paired gimmick cell happens underground through ChangePos, so the
			// cell-change checks run on arrival.
			Vector3	WarpPos = GameMapAtr.AtrIDToPos(m_WarpAtrID);
			ChangePos( WarpPos );

			++m_SubState;
			break;

		case 4:
			// After 0.7 seconds the player gets its exit effect, and after one more second the
			// exit animation and warp sound play.
			m_WarpTime += Time.deltaTime;
			if (m_WarpTime < 0.7f) {
				break;
			}

			if (m_IsPlayer) {
				m_WarpEffectHandle_2 = CreateEffect( GameDef.EffectType.E_028, -1.0f, -0.5f );
				AnimPlayEffect(m_WarpEffectHandle_2, 1);
			}

			m_WarpTime = 0f;
			++m_SubState;
			break;

		case 5:
			m_WarpTime += Time.deltaTime;
			if (m_WarpTime < 1f) {
				break;
			}

			if (m_IsPlayer) {
				AnimPlayEffect(m_WarpEffectHandle_2, 3);
			}
			SE_Warp();

			m_WarpTime = 0f;
			++m_SubState;
			break;

		case 6:
			// Rises at the same rate it sank while spinning, until the altitude reaches zero.
			m_Altitude -= (WARP_ALTITUDE / WARP_SEC) * Time.deltaTime;
			m_DirDegree += 720 / WARP_SEC * Time.deltaTime;
			if (m_Altitude >= 0.0f) {
				m_WarpTime = 0f;
				m_Altitude = 0.0f;
				m_DirDegree = 90 * (int)m_Dir;
				++m_SubState;
			}
			break;

		case 7:
			// The player restores item and avatar effects and releases both warp effects; every
			// character resets its route to the arrival cell and waits.
			if (m_IsPlayer) {
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(false);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(false);
				ReleaseEffect( ref m_WarpEffectHandle_1 );
				ReleaseEffect( ref m_WarpEffectHandle_2 );
			}
			m_StateNext = State.Wait;
			m_PrevAtrID = 0;
			m_Route.Clear();
			m_Route.FillHist(m_AtrID);
			m_RouteCounter	= 0.0f;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 風船割れる
	void StateHitBalloon () {
		// The player clears the telop, suppresses effects, cancels the rest of its route and tap
		// input, and snaps to its cell centre.
		if (m_StateFirst) {
			if (m_IsPlayer) {
				ShowTokkyuTelop(false);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(true);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(true);
				ChangeMotionWait();
				m_Route.StoreCancel(m_RouteIndex + 1);
				SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().Clear();
				m_Pos			= GameMapAtr.AtrIDToPos(m_AtrID);
			}
			if (m_IsBalloon) {
				ChangeMotionWait();
			}
		}

		switch (m_SubState) {
		case 0:
			// The balloon sticks to the player's position until the player reaches the launch
			// substate, then heads for a far outer cell.
			if (m_IsBalloon) {
				m_Pos = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetPos();
				if (SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindPlayer().GetComponent<CharaControl>().m_SubState == 4) {
					// プレイヤーが動き出したので移動する
					int[] OuteFar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetOuterFarShuffle();
					m_PosMoveTo = GameMapAtr.AtrIDToPos(OuteFar[0]);
					m_DelayCounter	= 0;
					m_SubState = 4;
				}
			}else {
				// リーダーを迎えに行く
				m_RouteCounter += RouteCounterStep * m_ActSpeed * 2.0f;
				// The player waits for the whole line to gather, then pulls every member into
				// HitBalloon as well.
				if (m_IsPlayer) {
					// プレイヤーが待機して最後尾が来たら発動
					if (!IsGather()) {
						break;
					}
					LineFunction(delegate(CharaControl cc) {
						if (!cc.m_IsPlayer) {
							cc.m_StateNext = State.HitBalloon;
						}
						return true;
					});
					// あえて吹き飛ばすようにする
					m_DelayCounter	= 0;
					m_SubState++;
				} else {
					// リーダーとは遅延させて遷移開始
					if (m_LineTop.m_SubState != 4) {
						// Members launch together with the leader once it reaches substate 4;
						// their delay is zero, so there is no stagger.
						break;
					}
					m_DelayCounter	= 0;
					m_SubState = 4;
				}
			}
			break;

		case 1:
			// Substate 2 sets the timer back to zero and moves on, so substate 3 waits a full
			// second.
			m_TimeStateGimmickBalloon = 0f;
			++m_SubState;
			break;

		case 2:
			m_TimeStateGimmickBalloon += Time.deltaTime;
			m_TimeStateGimmickBalloon = 0f;
			++m_SubState;
			break;

		case 3:
			m_TimeStateGimmickBalloon += Time.deltaTime;
			if (m_TimeStateGimmickBalloon < 1f) {
				break;
			}
			++m_SubState;
			break;

		case 4:
			// The launch uses the same 0.01-per-call arc as the cannon but starts from the ground.
			if (m_DelayCounter > 0) {
				--m_DelayCounter;
			} else {
				// 先頭から遅延して遷移
				ChangeMotionJump();
				m_IsRoped		= false;

				m_JumpCounter	= 0.0f;
				m_ActSpeed		= 0.1f;
				m_SubState++;
			}
			break;

		case 5:
			// Rising half of the 60-unit arc, followed by a half-second hold counted in seconds.
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_GIMMICK_CANNON_FALL);
			if (m_JumpCounter >= 0.5f) {
				m_JumpCounter = 0.0f;
				m_SubState++;
			}
			break;

		case 6:
			m_JumpCounter += Time.deltaTime;
			if (m_JumpCounter >= 0.5f) {
				m_SubState++;
			}
			break;

		case 7:
			// ステージ上飛び回りスタート!
			if (!m_IsBalloon) {
				// The player lands on a random empty cell and members use the leader's cell.
				Vector3 WarpPos;
				if (m_IsPlayer) {
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();
					m_WarpAtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
					WarpPos = GameMapAtr.AtrIDToPos(m_WarpAtrID);

				} else {
					WarpPos = GameMapAtr.AtrIDToPos(m_LineTop.m_WarpAtrID);
				}

				ChangePos(WarpPos);
				m_JumpCounter = 0.5f;
				m_ActSpeed = 0.1f;
				m_SubState++;
			} else {
				// The balloon flies off invisible and without a shadow, and ends in Idle at an
				// Outer cell or its target.
				m_Visible = false;
				m_ShadowOff = true;
				bool MoveFinish = MoveSimple(1f);
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.HasMapAtrFlags(
						m_AtrID,
						GameMapAtr.AtrFlags.Outer
					)) {
					m_StateNext = State.Idle;
				}
				if (MoveFinish) {
					m_StateNext = State.Idle;
				}
			}
			break;

		case 8:
			// Falling half of the arc over the landing cell, then the same landing and cleanup as
			// the cannon.
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, ALTITUDE_GIMMICK_CANNON_FALL);
			if (m_JumpCounter >= 1f) {
				// 着地
				if (!m_IsPlayer) {
					m_Visible = false;
				}
				if (m_LineOrder % 10 == 0) {
					CreateEffect(GameDef.EffectType.E_027, 1f, 0.5f);
				}
				SE_Ground();

				m_IsRoped = true;
				m_ActSpeed = 1f;
				m_SubState++;
			}
			break;


		case 9:
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetItemEffectForceOff(false);
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().SetAvatarEffectForceOff(false);
			m_PrevAtrID = 0;
			m_StateNext = State.Wait;
			m_Route.Clear();
			m_Route.FillHist(m_AtrID);
			m_RouteCounter = 0.0f;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 犬にジャンプしていく処理
	void StateHitDog() {
		// A small 1.2-unit hop, after which the member and everyone behind it are cut from the
		// line.
		switch (m_SubState) {
		case 0:
			m_CharaBody.ChangeMotion(CharaAnim.Motion.FLYSTART, true, CharaAnim.Motion.FLYSTOP);
			m_JumpCounter	= 0.0f;
			m_SubState++;
			break;

		case 1:
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, 1.2f);
			if (m_JumpCounter >= 1f) {
				LineCut();
				// Only the player returns to Wait. Cut members were already sent to MapOut by
				// LeaveLine, and when the player itself is the target its first member is the one
				// cut.
				if (m_IsPlayer) {
					m_StateNext = State.Wait;
				}
				++m_SubState;
			}
			break;

		case 2:
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] ラインに向けて移動
	void StateHitSlave() {
		// Join reaction for a new member: hits off, a random reaction motion, and facing down
		// within 30 degrees either way.
		switch (m_SubState) {
		case 0:
			m_HitEnable		= false;
			m_JumpCounter	= 0f;
			++m_SubState;

			ChangeMotionNakamaAdd();
			m_Dir = GameDef.MapObjDir.Down;
			m_DirDegree = 180f + Random.Range(-30f, +30f);
			m_NakamaAddMotionTime			= 0f;
			m_ShadowOff = true;
			break;

		case 1:
			// The walk to the slot starts after 0.9 seconds.
			m_NakamaAddMotionTime			+= Time.deltaTime;
			if (m_NakamaAddMotionTime < 0.9f) {
				break;
			}

			// CharaBodyスケール元に戻しておく
			m_CharaBody.ResetScale();
			ChangeMotionWalk();
			m_ShadowOff = false;
			++m_SubState;
			break;

		case 2:
			ChangeMotionWalk();
			// The slot is recomputed from the leader's route on every call, so the newcomer chases
			// a moving point at double speed.
			m_PosMoveTo			= CalcPosRoute();
			if (MoveSimple(MOVESPEED_DEFAULT * 2f)) {

				// 同着も消しとこう
				if (m_LinePrev.m_Pos == m_Pos) {
					// On arrival at the predecessor's position the newcomer hides unless it is the
					// tail away from the leader's position or its next member is not yet roped.
					if (m_LineNext == null && m_LineTop.m_Pos != m_Pos) {
						// 後ろがいないなら不要
					}
					else if (m_LineNext != null && !m_LineNext.m_IsRoped) {
						// 次の番の綱渡りで不可視になるので不要
					}
					else {
						m_Visible = false;
					}
				}

				// Once arrived, the member holds the rope and walks the route with the line.
				m_IsRoped	= true;
				m_StateNext	= State.MoveRoute;
			}
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] HP0でのナデナデに向けて移動
	void StateHpZero() {
		// Only the player plays the down sequence; NPCs bounce straight back to Wait.
		if (m_StateFirst && !m_IsPlayer) {
			// プレイヤー以外は止まらない
			m_StateNext		= State.Wait;
			return;
		}

		switch (m_SubState) {
		case 0:
			ChangeMotionNeeDownStart();
			m_DelayCounter = 15;
			++m_SubState;
			break;

		case 1:
			// After 15 calls the markers are hidden and the route is dropped. The player then
			// waits, and ChangeMotionWait keeps showing the down pose while no hearts remain.
			if (--m_DelayCounter > 0) {
				break;
			}

			SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetMakerShowAll(false);

			m_Route.LoadCancel();
			m_RouteCounter			= 0.0f;

			m_StateNext		= State.Wait;
			++m_SubState;
			break;
		}
	}


	//-------------------------------------------------------------
	//! [状態遷移] 待機状態に戻る処理
	void StateKaifuku() {
		if (m_StateFirst) {
			if (m_IsPlayer) {
				m_CharaFace.ChangeFaceType(CharaFace.FaceType.Laugh);
			} else {
				m_CharaFace.ChangeFaceType(CharaFace.FaceType.Normal);
			}
		}

		switch (m_SubState) {
		case 0:
			// Each member recovers two calls after the one ahead, after a base of five calls.
			m_DelayCounter	= 5 + m_LineOrder * 2;
			++m_SubState;
			break;

		case 1:
			if (--m_DelayCounter > 0) {
				break;
			}

			ChangeMotionWait();
			++m_SubState;
			break;

		case 2:
			++m_SubState;
			m_StateNext	= State.Wait;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] LineCut中
	void StateLineCut() {

		// Pauses for 60 calls in the wait motion, then hides markers, drops the route and returns
		// to Wait.
		if (m_StateFirst) {
			ChangeMotionWait();
			m_DelayCounter = 60;
		}
		if (--m_DelayCounter > 0) {
			return;
		}

		SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetMakerShowAll(false);

		m_Route.LoadCancel();
		m_RouteCounter			= 0.0f;

		m_StateNext = State.Wait;
	}


	//-------------------------------------------------------------
	//! [状態遷移] MapOut
	void StateMapOut() {
		// The exit speed is drawn once, and the character is shown while walking off.
		switch (m_SubState) {
		case 0:
			m_MapOutSpeed = MOVESPEED_MAPOUT * UnityEngine.Random.Range(1f, 2f);
			m_Visible = true;
			m_SubState++;
			break;

		case 1:
			bool MoveFinish = MoveSimple(m_MapOutSpeed);
			// It stops hidden in Idle on reaching any Outer cell or its target. m_MapOut stays set
			// until ActReturnFromMapOut.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.HasMapAtrFlags(
					m_AtrID,
					GameMapAtr.AtrFlags.Outer
				)
			) {
				m_Visible = false;
				m_StateNext = State.Idle;
			}
			else if (MoveFinish) {
				m_Visible = false;
				m_StateNext = State.Idle;
			}
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] ルート移動
	void StateMoveRoute() {
		// Hits are re-enabled on every call, although the jump look-ahead below can turn them off
		// again for NPCs.
		m_HitEnable = true;
		// A new walk starts at the beginning of the route, with no offset and no jump in progress.
		if (m_StateFirst) {
			if (m_IsPlayer) {
				ChangeTokkyuFlag(false);
			}
			ChangeMotionWalk();
			m_CharaFace.ChangeFaceType(CharaFace.FaceType.Normal);
			m_RouteCounter		= 0.0f;
			m_RouteOffset		= 0.0f;
			m_RouteEnd			= false;
			m_JumpCounter		= 0.0f;
		}

		SE_MoveRoute();

		MoveRoute();

		// The slide edge flags come from the ChangePos inside MoveRoute during this same call.
		if (m_IsSlipStart) {
			// 滑走開始
			ChangeMotionSlip();
		}

		if (m_IsSlipStart) {
			// 滑っている状態になったので状態を変更
			SE_Slip();
		}
		if (m_IsSlipEnd) {
			// 滑走状態終了
			ChangeMotionWalk();
		}

		// A character hidden because it overlapped another reappears once it moves.
		if (m_IsPosChange) {
			m_Visible = true;
		}

		// A hidden tail takes the facing of the nearest visible member ahead before showing
		// itself.
		if (m_LineOrder > 0 && m_LineNext == null) {
			// 移動に成功した最後尾はステータスを更新して他の見えている隊列に合わせていく
			if(!m_Visible){
				for (CharaControl cc = m_LinePrev; cc != null; cc = cc.m_LinePrev) {
					if (cc.m_Visible) {
						m_Dir = cc.m_Dir;
						m_DirDegree = cc.m_DirDegree;
						break;
					}
				}
			}
			m_Visible = true;
		}

		// 移動中の見た目を設置
		if (TestHitGimmickJump(m_NextAtrID)) {
			// With a jump pad ahead the character hops, rising further with the route offset; NPC
			// hits are turned off so they do not touch whoever stands on the pad.
			m_JumpCounter			+= JumpCounterStep * m_ActSpeed;
			m_Altitude					= CalcJumpAltitude(m_JumpCounter, 1.0f);
			m_Altitude += m_RouteOffset * ALTITUDE_GIMMICK_JUMP_BASE;
			// ジャンプ先にいる人に接触してしまうタイミングがあったので塞ぐ
			if (!m_IsPlayer) {
				m_HitEnable = false;
			}
		}
		// With a cannon ahead the hop rises toward the cannon base height.
		if (TestHitGimmickCannon( m_NextAtrID )) {
			m_ActSpeed = 1f;
			ChangeMotionJump();
			m_JumpCounter			+= JumpCounterStep * m_ActSpeed;
			m_Altitude					= CalcJumpAltitude(m_JumpCounter, 2.0f);	//ギミック発動先の地面の高さ
			m_Altitude += m_RouteOffset * ALTITUDE_GIMMICK_CANNON;	// 規定値
		}
		// With an onsen as the final cell the character slows to half speed and sinks along the
		// route offset.
		if (IsOnsenJump()) {
			m_ActSpeed = 0.5f;
			ChangeMotionJump();
			m_JumpCounter += JumpCounterStep * m_ActSpeed;
			m_Altitude = CalcJumpAltitude(m_JumpCounter, 2.0f);	//ギミック発動先の地面の高さ
			m_Altitude += m_RouteOffset * ALTITUDE_GIMMICK_ONSEN_BASE;
		}

		// Ends on its own route end, or for members as soon as the leader is already waiting; &&
		// binds tighter than || here.
		if (m_RouteEnd || !IsAlone && m_LineTop.m_State == State.Wait) {
			// ルートの最後までいった・・・
			PostMove();

			// A walk that ends in Wait clears the pending route and counter for the next one.
			if (m_StateNext == State.Wait) {
				// 次のルート情報をリセットしておく
				m_Route.LoadCancel();
				m_RouteCounter = 0.0f;

				// ゲーム終了後はメンバー退場のためにラインアトラクションを強制発動させる
				if (s_PostGame && m_IsPlayer) {
					// After the game ends, the player vanishes and gathers so the members walk in
					// and disappear with it.
					m_Visible = false;
					m_DelayCounter = 0;
					m_StateNext = State.Gather;
				}
			}
		}
	}

	//-------------------------------------------------------------
	//! ルートの最終マスのギミックが温泉で、次のマスにプレイヤーがいくかどうか
	bool IsOnsenJump() {
		// True only when the followed route ends on an onsen, the next cell is an active onsen,
		// and it is the final step.
		if (GetGimmickRouteEnd() != GameDef.MapObjGimmick.G_012) {
			return false;
		}
		if (!TestHitGimmickOnsen(m_NextAtrID)) {
			return false;
		}
		if (!IsEndNextAtrID()) {
			return false;
		}

		return true;
	}

	//-------------------------------------------------------------
	//! [状態遷移] 行動座標状態
	void StateMoveTo() {
		// Walks straight to m_PosMoveTo at double speed, then faces along the trip and runs
		// PostMove.
		if (m_StateFirst) {
			ChangeMotionWalk();
		}

		bool MoveFinish = MoveSimple(MOVESPEED_DEFAULT * 2.0f);
		if (!MoveFinish) {
			return;
		}
		CalcDir(m_PosMoveTo - m_PosMoveFrom);
		PostMove();
	}


	//-------------------------------------------------------------
	//! [状態遷移] ノックバック
	void StateNockBack() {

		// Bounce back into the centre of the cell the rejected move started from.
		switch (m_SubState) {
		case 0:
			ChangeMotionJump();
			m_HitEnable		= true;
			m_JumpCounter	= 0.0f;
			// m_AtrID did not change because ChangePos rejected the move, so the hop ends at the
			// centre of the original cell.
			m_PosMoveFrom	= m_Pos;
			m_PosMoveTo		= GameMapAtr.AtrIDToPos(m_AtrID);
			m_SubState++;
			break;

		case 1:
			float MoveDist = (m_PosMoveTo - m_PosMoveFrom).magnitude;
			float MoveRest = (m_PosMoveTo - m_Pos).magnitude;
			float NormalizedProgress = 0f;
			// Progress runs from 1 down to 0 as the remaining distance shrinks; the arc is
			// symmetric, so the height is the same either way, and a zero-length hop stays on the
			// ground.
			if (MoveDist != 0f) {
				NormalizedProgress = MoveRest / MoveDist;
			}
			m_Altitude = CalcJumpAltitude(NormalizedProgress, 0.6f);
			bool MoveFinish = MoveSimple(MOVESPEED_DEFAULT);
			// Facing points from the target back toward where the hop began.
			CalcDir(m_PosMoveFrom - m_PosMoveTo);
			if (MoveFinish) {
				m_SubState++;
			}
			break;

		case 2:
			// タイル情報のアトラクションに移行
			GetHitGimmick(m_AtrID);
			m_Route.Clear();
			m_StateNext = State.Wait;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] FenbeNo行動
	void StateFenbeNo() {
		// Plays the reaction motion once on entry; the player holds the wait motion for as long as
		// the FenbeNo flag stays set.
		m_HitEnable = true;
		if (m_StateFirst) {
			ChangeMotionSaiya();
		}

		// FenbeNoモード中は待機モーションにする
		if (m_IsPlayer && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag()) {
			ChangeMotionWait();
		}

	}

	/// <summary>
	/// Strikes a line member: telop for 24 calls, a lightning effect, a 15-call pause, then the
	/// cut.
	/// </summary>
	void StateThunderFall () {
		if (m_StateFirst)
		{
			SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(TelopManager.TYPE.KAMINARI_OYAJI);
		}
		switch (m_SubState) {
		case 0:
			TelopCounter = 0;
			++m_SubState;
			break;
		case 1:
			if (++TelopCounter >= 24) {
				SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Destroy(TelopManager.TYPE.KAMINARI_OYAJI);
				CreateEffect(GameDef.EffectType.E_038, 10.0f, -1.0f);
				EffCounter = 0;
				++m_SubState;
			}
			break;
		case 2:
			if (++EffCounter >= 15) {
				++m_SubState;
			}
			break;
		case 3:
			// Substate 3 never advances. LineCut puts this member and those behind into MapOut,
			// which replaces the state on the next UpdateState.
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().ChangeThunderTelop(this.GetComponent<CharaParts>(), -1);
			LineCut();
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 待機状態に戻る処理
	void StateTurnTimeZero() {
		// Time-up down sequence for the player: the start motion plays unless already looping,
		// then after 25 calls markers are hidden, the route is dropped and the loop plays.
		switch (m_SubState) {
		case 0:
			if (m_CharaBody.GetMotion() != CharaAnim.Motion.GAMEOVER_LOOP) {
				ChangeMotionNeeDownStart();
			}
			m_DelayCounter = 25;
			++m_SubState;
			break;

		case 1:
			if (--m_DelayCounter > 0) {
				break;
			}

			SingletonMonoBehaviour<GameMainData>.Instance.GetTapManager().SetMakerShowAll(false);

			m_Route.LoadCancel();
			m_RouteCounter = 0.0f;

			ChangeMotionNeeDown();

			++m_SubState;
			break;
		}
	}

	//-------------------------------------------------------------
	//! [状態遷移] 待機
	void StateWait() {
		// Waiting characters keep hits on so walkers can reach them.
		m_HitEnable = true;
		if (m_StateFirst) {
			ChangeMotionWait();
			// The player's first Wait call sets the shared wait flag, resets the lock count and
			// the dance frame, and shows the telop while a game is running.
			if (m_IsPlayer) {
				s_IsPlayerWait = true;	// プレイヤーが待機になった
				s_CharaCombo = 0;
				_Inaba_Frame = 0;
				_Lock_Flag = false;
				if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsGameStart){
					if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsGameEnd) {
						ShowTokkyuTelop(true);
					}
				}
			}
			m_DanceT_State = 0;
		}

		// Loose NPCs react once when locked (BANZAI, count increment, gauge add) and once when
		// released (wait, gauge removal, count decrement).
		if (IsAlone && !m_IsPlayer) { // Playerと一緒に歩かない
			if (m_TapLock && (!_Lock_Flag))
			{
				m_CharaBody.ChangeMotion(CharaAnim.Motion.BANZAI);
				s_CharaCombo++;
				m_CharaCombo = s_CharaCombo;
				AddEXPPointPlus(this.GetComponent<CharaControl>(), m_CharaCombo);
				_Lock_Flag = true;
			}
			else if ((!m_TapLock) && _Lock_Flag)
			{
				ChangeMotionWait();
				RemoveEXPPointPlus(this.GetComponent<CharaControl>(), m_CharaCombo);
				s_CharaCombo--;
				m_CharaCombo = 0;
				_Lock_Flag = false;
			}
		}

		// 先頭や次のキャラと重なっている場合は表示しない
		if (!m_IsPlayer && !IsAlone) {
			// Members overlapping the leader, or overlapping a roped member behind them, stay
			// hidden while waiting.
			if (m_LineTop.m_Pos == m_Pos) {
				// 見えない
				m_Visible = false;
			}

			if (m_LineNext != null) {
				if (m_LineNext.m_Pos == m_Pos && m_LineNext.m_IsRoped) {
					m_Visible = false;
				}
			}
		}

		// Runs the idle dance for every waiting character; only the player can start a round, and
		// members just count down the values it gives them.
		WaitDance();
	}

	//-------------------------------------------------------------
	//! 待機ダンス
	void WaitDance() {
		if (SyncWaitDance()) {	//上からの同期条件
			// ダンス開始
			m_DanceT_State = 1;
			// A new round starts whenever SyncWaitDance agrees, which also restarts the player's
			// idle frame count.
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ResetUserFrameCount();
		}
		switch (m_DanceT_State) {
		case 0:
			// 移動中などは何もしない
			break;

		//悔しがったり喜んだり
		case 1:
			// 列のリーダーがどのモーションにランダムで行くか決める
			ChangeDanceT();

			// モーションの持続フレームと、モーション列が始めるまでの遅延フレームの取得
			int delay = 0;
			// Each motion sets a stagger per line order and a length of 300 calls.
			int frame = 0;
			switch (m_DanceT_Motion) {
			case CharaAnim.Motion.DANCE_T_0:
				// あと5秒
				delay = 1;
				frame = 300;
				break;
			case CharaAnim.Motion.DANCE_T_1:
				//ジャイロ
				delay = 0;
				frame = 300;
				break;

			case CharaAnim.Motion.DANCE_T_2:
				//盆踊り
				delay = 2;
				frame = 300;
				break;

			case CharaAnim.Motion.DANCE_T_3:
				//兵長
				delay = 1;
				frame = 300;
				break;

			case CharaAnim.Motion.DANCE_T_4:
				//フラフープ
				delay = 0;
				frame = 300;
				break;

			case CharaAnim.Motion.DANCE_T_5:
				//ニューヨーク
				delay = 2;
				frame = 300;
				break;

			case CharaAnim.Motion.DANCE_T_6:
				//チアガール
				delay = 1;
				frame = 300;
				break;
			}

			//リーダーのモーションで指定された値で，仲間キャラクターを動かす
			LineFunction(delegate (CharaControl x) {
				// Every member, the leader included, is given the motion, its length and a delay
				// of stagger × order; members with no stagger start at once.
				if (delay > 0)
				{
					x.m_DanceT_State = 2;
				}
				else
				{
					x.m_DanceT_State = 3;
					x.m_CharaBody.ChangeMotion(m_DanceT_Motion);		//指定のダンスを踊る
				}
				x.m_DanceT_Motion = m_DanceT_Motion;
				x.m_DanceT_Frame = frame;
				// With stagger 2, order 3 counts down from 6. Case 2 starts the dance when the
				// count drops below zero, so it begins on the seventh call.
				x.m_DelayCounter = delay * x.m_LineOrder;
				return true;
			});
			m_DelayCounter = 0;
			// The leader overrides its own values from the loop and dances immediately on both
			// bodies.
			m_DanceT_State = 3;
			m_CharaBody.ChangeMotion(m_DanceT_Motion);
			m_CharaBody2.ChangeMotion(m_DanceT_Motion);

			// The hula motion on the player also starts the camera-shake coroutine.
			if (IsPlayer && m_DanceT_Motion == CharaAnim.Motion.DANCE_T_4)
			{
				StartCoroutine(Inaba_Jump());
			}
			break;

		//遅延後にダンス開始
		case 2:
			if (--m_DelayCounter >= 0) {
				break;
			}
			m_CharaBody.ChangeMotion(m_DanceT_Motion);
			m_DanceT_State++;
			break;

		case 3:
			// When the length runs out, the character returns to the wait motion, the idle count
			// restarts, and the state moves to 4 until the next round.
			if (--m_DanceT_Frame <= 0) {
				if(IsPlayer)	_Inaba_Frame = 0;

				ChangeMotionWait();
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ResetUserFrameCount();
				m_DanceT_State++;
			}
			break;
		}
	}

	//-------------------------------------------------------------
	//! 同期条件
	bool SyncWaitDance() {
		// Only the player starts dances, and never during a tutorial or outside a running game.
		if (!m_IsPlayer) {
			return false;
		}

		GameMainData GMD = SingletonMonoBehaviour<GameMainData>.Instance;
		if (GMD.m_GameWorkTutorial.IsTutorial()) {
			// チュートリアル中である
			return false;
		}
		if (!GMD.m_GameWorkGameStatus.IsGameStart) {
			// ゲームが始まっていない
			return false;
		}
		if (GMD.m_GameWorkGameStatus.IsGameEnd) {
			// ゲーム終了後
			return false;
		}

		//萬歳(納品)モーション時はフレーム数測定しない
		CharaManager CHarM = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();
		// A forced motion other than 21 that differs from the current dance starts a round at
		// once. ChangeDanceT then adopts it, so on later calls the idle checks below apply.
		if (CHarM.ForceMotion != 21 && CHarM.ForceMotion != (int)m_DanceT_Motion) {
			return true;
		}

		// Without members, or before DANCE_WAIT idle frames have passed, no round starts.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() == 0) {
			return false;
		}
		if (GMD.m_GameWorkGameStatus.GetUserFrameCount() < DANCE_WAIT) {
			// プレイヤーの最後の動作から15秒経っていない
			return false;
		}

		return true;
	}

	//-------------------------------------------------------------
	//! リーダーのDanceモーション変更
	void ChangeDanceT() {
		// 納品モーション時は，指定のモーションを返す
		CharaManager CHarM = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();
		// Any forced motion other than 21 is used as is.
		if (CHarM.ForceMotion != 21) {
			m_DanceT_Motion = (CharaAnim.Motion)CHarM.ForceMotion;
			return;
		}

		// 納品モーション時でない場合，特急列車の階級に応じて，ランダムフレームを提供
		List<CharaAnim.Motion> MotionList = new List<CharaAnim.Motion>();
		// Higher grades unlock more motions: grade 1 offers only DANCE_T_6, and grade 3 offers
		// DANCE_T_6, DANCE_T_2 and DANCE_T_3.
		int GradeNum = (int)SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.Grade;
		if (GradeNum >= 1) MotionList.Add(CharaAnim.Motion.DANCE_T_6);
		if (GradeNum >= 2) MotionList.Add(CharaAnim.Motion.DANCE_T_2);
		if (GradeNum >= 3) MotionList.Add(CharaAnim.Motion.DANCE_T_3);
		if (GradeNum >= 4) MotionList.Add(CharaAnim.Motion.DANCE_T_4);
		if (GradeNum >= 5) MotionList.Add(CharaAnim.Motion.DANCE_T_1);
		if (GradeNum >= 6) MotionList.Add(CharaAnim.Motion.DANCE_T_5);
		// At grade 0 the list is empty and the previous motion is kept.
		if (MotionList.Count > 0) {
			int randomMotion = UnityEngine.Random.Range(0, MotionList.Count);
			m_DanceT_Motion = MotionList[randomMotion];
		}
		// From grade 5 there is a 5 in 100 chance of DANCE_T_0 instead.
		if (GradeNum >= 5 && UnityEngine.Random.Range(0, 100) < 5) {
			m_DanceT_Motion = CharaAnim.Motion.DANCE_T_0;
		}
		MotionList = null;
	}

	//-------------------------------------------------------------
	void CheckAtr() {
	}
	
	/// <summary>
	/// Frame counter for the hula shake cycle; it is reset when the player enters Wait and when the
	/// player's dance ends.
	/// </summary>
	int _Inaba_Frame;
	IEnumerator Inaba_Jump () {
		// Runs one step per frame for as long as the character is waiting and dancing, and ends by
		// itself once either stops.
		while(m_State == State.Wait && m_DanceT_State == 3) {

			// Shakes the camera on frames 8, 19 and 30 of each 42-frame cycle.
			if (_Inaba_Frame == 8)
				SingletonMonoBehaviour<GameCameraManager>.Instance.SetShakeTime(0.25f, 0.2f);
			else if (_Inaba_Frame == 19)
				SingletonMonoBehaviour<GameCameraManager>.Instance.SetShakeTime(0.25f, 0.2f);
			else if (_Inaba_Frame == 30)
				SingletonMonoBehaviour<GameCameraManager>.Instance.SetShakeTime(0.25f, 0.2f);

			_Inaba_Frame++;
			if (_Inaba_Frame >= 42) {
				_Inaba_Frame = 0;
			}

			yield return null;
		}
	}
}
