/*
 * Runs the ticket-recovery window, where tickets are refilled by spending a recovery item,
 * SeishunCoin, watching a video, or gold to cut recovery time. m_PgNo picks the panel that OnOpen
 * draws. Each tap handler runs the Val* checks, sets m_PgNo and m_IsRecUse, and then calls ReOpen,
 * so OnOpen redraws the chosen confirmation panel. The Yes handlers start coroutines that wait for
 * a network request, write the result into MenuDataUser, send a TapjoyManager event, and then
 * either refresh labels or close. While the window is in Stay, Update recomputes the remaining
 * video count and the gold-time countdown every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static TextUtility;

public class WinTicket : MenuBase
{
	// 切符の使用方法
	private enum RecType
	{
		Ticket	= 0,
		Jewel	= 1,
		Movie	= 2,
		GoldTime = 3,
	}

	/// <summary>
	/// usenum is the cost compared against coins or gold; recnum is added to the current ticket
	/// count in PgSet, and for GoldTime it is read as seconds.
	/// </summary>
	private class TicData
	{
		public RecType type;
		public int usenum;
		public int recnum;

		public TicData( RecType _type, int _use, int _rec )
		{
			type = _type;
			usenum = _use;
			recnum = _rec;
		}
	}
	public EventDelegate.Callback WinScoinOpen;
	public EventDelegate.Callback CheckTicket;
	/// <summary>
	/// Indexed by (int)RecType, e.g. m_TicDt[3] is the GoldTime entry.
	/// </summary>
	private List<TicData> m_TicDt = new List<TicData>();
	/// <summary>
	/// Set by the tap handlers before ReOpen and read by OnOpen to choose the panel; OnTapNo and
	/// OnTapClose reset it to 0.
	/// </summary>
	private int m_PgNo;					// どのパネル
	/// <summary>
	/// Selects which TicData PgSet previews. As an enum field it starts as Ticket (0) until a tap
	/// handler sets it.
	/// </summary>
	private RecType m_IsRecUse;			// 切符の使用方法
	/// <summary>
	/// Computed as AdTicketRecovery_Max minus used count; ValMovie blocks video recovery when it is
	/// 0 or less.
	/// </summary>
	private int movienum;				// 動画回数
	/// <summary>
	/// Set by TicketRecoverMovie. While true, OnTapNo closes the window instead of returning to
	/// panel 0, and OnTapYesMovie does not close on a full ticket count.
	/// </summary>
	private bool m_RecMovie_Home;		// ホーム表示時
	
	private TapjoyComponent m_Tapjoy;					// 動画広告
	private GameObject m_SprCaution;					// 時間短縮お得用
	private GameObject m_BtnGoldTime;					// 時間短縮トグルボタン
	private GameObject m_Text6;							// 説明文

	protected override void Awake()
	{
		base.Awake ();
		// The component is created here so it exists before TicketRecMovie calls StartPlay on it.
		m_Tapjoy = gameObject.AddComponent<TapjoyComponent>();
		m_Tapjoy.SetupForHomeTicket();
		
		m_PgNo = 0;
		movienum = 0;
		m_RecMovie_Home = false;
		// Each Add must follow RecType order, because the list is always read by enum index.
		m_TicDt.Add( new TicData( RecType.Ticket,	1,	1 ) );
		m_TicDt.Add( new TicData( RecType.Jewel,	5,	5 ) );
		m_TicDt.Add( new TicData( RecType.Movie,	1,	1 ) );
		MenuDataUser dt_user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>();
		// Price and time are read from user data once, here. recnum is split by /60 and %60
		// elsewhere, so it is in seconds.
		m_TicDt.Add( new TicData( RecType.GoldTime,	dt_user.GetData().GoldRecoveryPrice,	dt_user.GetData().GoldRecoveryTime ) );
	}

	// 初期化
	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();

		// ボタンリンク
		SetAllBtnLink( ValSelect );			// 何かに繋がっている時
		SetAllBtnLink( IsEnable );			// ボタン使用時

		SetAllBtnEvent( "BtnMovie",		OnTapMovie );
		SetAllBtnEvent( "BtnTicket",	OnTapTicket );
		SetAllBtnEvent( "BtnJewel",		OnTapSCoin );
		SetAllBtnEvent( "BtnGoldTime",	OnTapGoldTime );
		SetBtnLink( "BtnYesMovie",		OnTapYesMovie );
		SetBtnLink( "BtnYesTicket",		OnTapYesTicket );
		SetBtnLink( "BtnYesJewel",		OnTapYesJewel ) ;
		SetAllBtnEvent( "BtnNo",		OnTapNo );
		SetBtnLink( "BtnJewelAdd",		OnTapBuyJewel );
		SetBtnLink( "BtnYesGoldTime",	OnTapYesGoldTime );

		// Must run before OnOpen, because panel 0 uses m_SprCaution and m_Text6.
		GetGameObject();

		OnOpen();

		BtnInitEnd();
	}
	
	// オープン
	protected override void OnOpen()
	{
		// Only the default panel 0 is remapped, so a panel already chosen by a tap keeps its
		// number in GameMain.
		if ( m_PgNo == 0
		&&   SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			m_PgNo = 4;		// ゲーム内課金用
		}
		SetActive( m_PgNo, true );

		// データ取得
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		int usead = dt.Ad_Recovery + GHData.Doc.IsAdTicket();	// 使用済み広告 + 回復アイテム空き回数
		// Example: max 5, Ad_Recovery 3, IsAdTicket 1 gives usead 4 and movienum 1. If usead
		// exceeds max, the clamp below sets it to 0.
		movienum = GHData.Doc.AdTicketRecovery_Max() - usead;
		if ( movienum < 0 )
		{
			movienum = 0;		// マイナス回避
		}

		// Cases 0 and 4 return early and skip the preview and ticket label below; cases 1, 2, 3
		// and 5 fall through to them.
		switch ( m_PgNo )
		{
			// トグルボタン用
			case 0:
				SetAllLabelText( "LblMovieNum",		movienum.ToString() );
				SetAllLabelText( "LblTicketNum", "(所持数:" + dt.ChargeTicket.ToString() + "枚)" );		// 切符回復アイテム所持数
				if ( m_SprCaution != null )
				{
					m_SprCaution.SetActive(false);
				}
				SetAllLabelText( "TextgoldNum",		m_TicDt[3].usenum.ToString() );
				// Example: recnum 600 shows "10分". recnum 90 is not a whole number of minutes, so
				// the label reads "短縮" and m_Text6 is hidden.
				if ( m_TicDt[3].recnum % 60 == 0 )
				{
					SetAllLabelText( "LblRecTime",	(m_TicDt[3].recnum / 60) + "分" );
				}
				else
				{
					SetAllLabelText( "LblRecTime",	"短縮" );
					m_Text6.SetActive(false);
				}
				return;
			
			// 動画回復
			case 1:
				SetAllLabelText( "LblMovieNum",		"[333333]本日あと[ff0000]" + movienum + "回[-][-]" );
				break;

			// 切符回復
			case 2:
				SetAllLabelText( "LblTicketNum", dt.ChargeTicket.ToString() + "枚" );
				break;

			// シーショウコイン回復
			case 3:
				SetAllLabelText( "LblJewelNum", dt.SeishunCoin.ToString() + "個" );
				break;

			// ゲーム内課金
			case 4:
				SetAllLabelText( "LblNowNum",		dt.Ticket_Now.ToString() + "/" + dt.Ticket_Max.ToString() );
				SetAllLabelText( "LblJewelNum",		dt.SeishunCoin.ToString() );
				SetAllLabelText( "LblMovieNum",		movienum.ToString() );
				SetAllLabelText( "LblTicketNum", "(所持数:" + dt.ChargeTicket.ToString() + "枚)" );		// 切符回復アイテム所持数
				return;
			
			// 時間短縮お得用
			case 5:
			{
				SetAllLabelText( "LblGoldNum", dt.Gold.ToString() + "G" );
				// Example: recnum 90 gives minute 1 and second 30, so the text ends "1分30秒". D2
				// pads 5 seconds to "05".
				int minute = m_TicDt[3].recnum / 60;
				int second = m_TicDt[3].recnum % 60;
				// The gold amount in this text is m_TicDt[3].usenum.
				string time = "[333333][ff0000]" + m_TicDt[3].usenum + "G[-]で[ff0000]切符回復時間[-]を\n[ff0000]" + minute + "分";
				if ( second != 0 )
				{
					time += string.Format( "{0:D2}", second ) + "秒";
				}
				time += "短縮[-]しますか？[-]";
				SetAllLabelText( "LblCheckTime", time );

				GoldTimeUpdate( dt );
				break;
			}
		}
		
		// 切符欄回復時
		PgSet( m_TicDt[(int)m_IsRecUse], dt.Ticket_Now, dt.Ticket_Max );

		// 切符
		SetAllLabelText( "LblNowNum",		"切符　" + dt.Ticket_Now.ToString() + "/" + dt.Ticket_Max.ToString() );
	}

	// 回復中表示
	private void PgSet( TicData dt, int nowtic, int maxtic )
	{
		// Previews the count after recovery without clamping. Example: now 3, recnum 5, max 5
		// gives 8, which is above max, so the number is drawn in red by the branch below.
		string text = "[333333]切符　" + (nowtic + dt.recnum).ToString() + "/" + maxtic.ToString() + "[-]";

		if ( (nowtic + dt.recnum) > maxtic )
		{
			text = "[333333]切符　[ff0000]" + (nowtic + dt.recnum).ToString() + "[-]/" + maxtic.ToString() + "[-]";
		}
		
		SetAllLabelText( "LblAfterNum", text );
	}
	
	void Update()
	{
		// Per-frame work runs only while the window is in Stay; during open or close transitions
		// it is skipped.
		if ( m_MenuWindow.State != MenuListView.WindowState.Stay )
		{
			return;
		}

		// 毎フレームチェック
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		int usead = dt.Ad_Recovery + GHData.Doc.IsAdTicket();
		// Labels are rewritten only when the value changes, and only on panel 0. Unlike OnOpen,
		// this path does not clamp negatives.
		if ( movienum != ( GHData.Doc.AdTicketRecovery_Max() - usead ) )
		{
			movienum = GHData.Doc.AdTicketRecovery_Max() - usead;
			if ( m_PgNo == 0 )
			{
				SetAllLabelText( "LblMovieNum",		movienum.ToString() );
			}
		}

		if ( m_PgNo == 5 )
		{
			GoldTimeUpdate( dt );
		}

		// 端末の戻るボタン
		AndroidEscape();
	}

	// NGUI以外のフォーカス時の処理
	protected override void AndroidEscape()
	{
		// 端末の戻るボタン
		if ( !SystemInput.IsAndroidEscape() )
		{
			return;
		}
		// The back button is ignored while a system popup, a window transition, communication or
		// an ad movie is in progress.
		if ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
		{
			return;
		}
		if ( m_MenuWindow.State != MenuListView.WindowState.Stay )
		{
			return;
		}
		if ( IsComm() )
		{
			return;
		}
		if ( GHData.Doc.IsAdMovie() )
		{
			return;
		}

		// On a confirmation panel, back acts like No. On the top panel, it closes the window.
		if ( m_PgNo != 0 )
		{
			OnTapNo();
		}
		else
		{
			OnTapClose();
		}
	}

	/* 時間短縮お得用 */
	private void GoldTimeUpdate( MenuDataUser.User dt )
	{
		if ( m_PgNo != 5 )
		{
			return;
		}
		string time = "00:00";
		// The value is formatted as minutes:seconds. Example: 125 becomes "02:05".
		int timer = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Get_RecTime();
		time = string.Format("{0:D2}", (timer / 60)) + ":" + string.Format("{0:D2}", (timer % 60));
		SetAllLabelText( "LblNowTimeNum", "切符  " + dt.Ticket_Now.ToString() + "/" + dt.Ticket_Max.ToString() + "  " + time );

		// Example: timer 90 and recnum 300 give after_timer -210. The shortening passes the next
		// tick, so one ticket is gained and the remainder rolls into the next cycle.
		int after_timer = timer - m_TicDt[3].recnum;
		int after_tic = dt.Ticket_Now;
		if ( after_timer < 0 )
		{
			// If one more ticket reaches max, the preview is pinned to max with 00:00. Otherwise
			// OneRecoveryTime is added: -210 + 600 = 390, shown as "06:30".
			if ( (dt.Ticket_Now + 1) >= dt.Ticket_Max )
			{
				after_tic = dt.Ticket_Max;
				time = "00:00";
			}
			else
			{
				after_tic++;
				after_timer += dt.OneRecoveryTime;
				time = string.Format("{0:D2}", (after_timer / 60)) + ":" + string.Format("{0:D2}", (after_timer % 60));
			}
		}
		else
		{
			time = string.Format("{0:D2}", (after_timer / 60)) + ":" + string.Format("{0:D2}", (after_timer % 60));
		}
		
		SetAllLabelText( "LblAfterTimeNum", "切符  " + after_tic.ToString() + "/" + dt.Ticket_Max.ToString() + "  " + time );
	}
	private void GetGameObject()
	{
		// Lookups run only while a field is null, so later calls reuse the cached objects.
		if ( m_SprCaution == null )
		{
			m_SprCaution = transform.FindChild( "base/PgHomeTop/BgCaution" ).gameObject;
		}
		if ( m_BtnGoldTime == null )
		{
			m_BtnGoldTime = transform.FindChild( "base/PgHomeTop/BtnGoldTime" ).gameObject;
		}
		if ( m_Text6 == null )
		{
			m_Text6 = transform.FindChild( "base/PgHomeTop/BtnGoldTime/BtnSprGold/text1/text6" ).gameObject;
		}
	}

	// 閉じるを押した
	public override void OnTapClose()
	{
		// In GameMain, closing always hands off to WinContinue, opened with a delay, instead of
		// the home-side area detail.
		if ( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			GHData.Doc.OverTypeMissionRetry();		// 上司コース黄緑対策
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinContinue>();
			m_PgNo = 0;
			GHData.Doc.MenuReset();
			base.OnTapClose();
			return;
		}

		m_PgNo = 0;			// このメニュー用:パネルNo
		base.OnTapClose();
		
		// After closing on the home side, WinAreaDetail is reopened when an area is still
		// selected.
		if ( GHData.Doc.AreaSelect() != string.Empty )
		{
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinAreaDetail>();
		}
		GHData.Doc.MenuReset();
	}

	// 切符回復（切符）を押した
	public void OnTapTicket()
	{
		// 切符回復を使う必要があるか
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_RECOVER_MAX, string.Empty );
			return;
		}
		// 所持数チェック
		if ( !ValTicket() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_RECOVER_TICKET_NONE, string.Empty );
			return;
		}

		m_IsRecUse = RecType.Ticket;
		m_PgNo = 2;
		// リキャスト
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTicket>();
	}

	// 切符回復（ショウコ）押した
	public void OnTapSCoin()
	{
		// 切符回復を使う必要があるか
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_RECOVER_MAX, string.Empty );
			return;
		}
		// 所持数チェック
		if ( !ValJewel() )
		{
			// The coroutine is started by name, so the string must match the NotJewel method name.
			StartCoroutine( "NotJewel" );
			return;
		}

		// Jewel is 1, so this selects m_TicDt[1] for the PgSet preview.
		m_IsRecUse = RecType.Jewel;
		m_PgNo = 3;
		// リキャスト
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTicket>();
	}
	
	// 切符回復（動画）押した
	public void OnTapMovie()
	{
		// 切符回復を使う必要があるか
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_RECOVER_MAX, string.Empty );
			return;
		}
		// 動画回復所持数チェック
		if ( !ValMovie() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_TODAY_MOVIE_NONE, string.Empty );
			return;
		}

		m_IsRecUse = RecType.Movie;
		m_PgNo = 1;
		// リキャスト
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTicket>();
	}
	// 切符回復（ゴールドタイム）押した
	public void OnTapGoldTime()
	{
		// 切符回復を使う必要があるか
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( ID.TICKET_RECOVER_MAX, string.Empty );
			return;
		}
		// 所持金チェック
		if ( !ValGold() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.TICKET_GOLD_NONE, string.Empty );
			return;
		}

		// Panel 5 makes Update call GoldTimeUpdate every frame.
		m_IsRecUse = RecType.GoldTime;
		m_PgNo = 5;
		// リキャスト
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTicket>();
	}
	
	// はいを押した(動画)
	public void OnTapYesMovie()
	{
		// チェック
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.TICKET_RECOVER_MAX, string.Empty );
			// ホーム表示時対策
			if ( m_RecMovie_Home )
			{
				m_RecMovie_Home = false;
			}
			else
			{
				OnTapClose();
			}
			return;
		}
		// コルーチン実行
		StartCoroutine( "TicketRecMovie" );
	}
	// はいを押した(切符)
	public void OnTapYesTicket()
	{
		// チェック
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.TICKET_RECOVER_MAX, string.Empty );
			OnTapClose();
			return;
		}
		// コルーチン実行
		StartCoroutine( "TicketRec" );
	}
	// はいを押した(シーショウコイン)
	public void OnTapYesJewel()
	{
		// チェック
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.TICKET_RECOVER_MAX, string.Empty );
			OnTapClose();
			return;
		}
		// If coins fall short, control passes to the WinScoinOpen delegate after MenuSet. Invoking
		// the delegate unassigned throws NullReferenceException.
		if ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin() < m_TicDt[(int)RecType.Jewel].usenum )
		{
			GHData.Doc.MenuSet();
			WinScoinOpen();
			return;
		}
		// コルーチン実行
		StartCoroutine( "TicketRecScoin" );
	}
	// はいを押した(ゴールドタイム)
	public void OnTapYesGoldTime()
	{
		// チェック
		if ( !ValHave() )
		{
			SingletonMonoBehaviour<SysPopManager>.Instance.Show( TextUtility.ID.TICKET_RECOVER_MAX, string.Empty );
			OnTapClose();
			return;
		}
		// コルーチン実行
		StartCoroutine( "TicketGoldTimeRec" );
	}

	// いいえを押した
	public void OnTapNo()
	{
		// Resetting both fields lets the next OnOpen draw the top panel with the Ticket preview.
		m_PgNo = 0;
		m_IsRecUse = RecType.Ticket;
		if ( m_RecMovie_Home )
		{
			m_RecMovie_Home = false;
			// Home-movie mode closes through the base method directly, skipping this class's
			// OnTapClose hand-offs.
			GHData.Doc.TicketMovie_HomeOff();
			base.OnTapClose();
		}
		else
		{
			SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTicket>();
		}
	}

	/* ゲーム中課金 押したとき */
	public void OnTapBuyJewel()
	{
		// Sends the purchase event with the GAME parameter whichever scene is active, unlike
		// NotJewel, which picks by scene.
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase( TapjoyManager.EventKind.PURCHASE_PUSH_TOP, TapjoyManager.EventParam.GAME );
		GHData.Doc.MenuSet();
		base.OnTapClose();
		WinScoinOpen();
	}

	/* 切符回復が必要か */
	public bool ValHave()
	{
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		// Returns false on equality too, so recovery is refused once the count reaches Ticket_Max.
		if ( dt.Ticket_Now >= dt.Ticket_Max )
		{
			return false;
		}
		return true;
	}
	/* 所持数チェック */
	public bool ValTicket()
	{
		if ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().ChargeTicket() <= 0 )
		{
			return false;
		}
		return true;
	}
	public bool ValJewel()
	{
		// Compares against the Jewel usenum set in Awake, which is 5.
		if ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin() < m_TicDt[(int)RecType.Jewel].usenum )
		{
			return false;
		}
		return true;
	}
	public bool ValMovie()
	{
		if ( movienum <= 0 )
		{
			return false;
		}
		return true;
	}
	public bool ValSelect()
	{
		if ( GHData.Doc.IsAdMovie() )
		{
			return false;
		}

		return true;
	}

	// 所持金チェック
	public bool ValGold()
	{
		// Uses the gold price captured in Awake.
		if ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold() < m_TicDt[(int)RecType.GoldTime].usenum )
		{
			return false;
		}
		return true;
	}


	// 動画切符回復表示準備 (home時)
	public void TicketRecoverMovie()
	{
		// フラグON
		m_RecMovie_Home = true;
		// Only sets state. The movie panel appears when the window next runs OnOpen, which keeps
		// panel 1 because it is not 0.
		m_PgNo = 1;
		m_IsRecUse = RecType.Movie;
	}

	// シーショウ回復 課金ページへ
	private IEnumerator NotJewel()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN( ID.TICKET_JEWEL_NONE, string.Empty );
		// yield return 0 waits one frame, so the answer is read only after the popup closes.
		while ( SingletonMonoBehaviour<SysPopManager>.Instance.IsShow() )
		{
			yield return 0;
		}

		// Any result other than Yes ends with no purchase event.
		if ( SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES )
		{
			yield break;
		}

		if ( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase( TapjoyManager.EventKind.PURCHASE_PUSH_TOP, TapjoyManager.EventParam.GAME );
		}
		else
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase( TapjoyManager.EventKind.PURCHASE_PUSH_TOP, TapjoyManager.EventParam.HOME );
		}
		GHData.Doc.MenuSet();
		WinScoinOpen();
	}

	// 切符回復（切符）
	private IEnumerator TicketRec()
	{
		int UseTicket = 1;
		// UseTicket is the amount sent to the server and also the amount removed locally below, so
		// the two stay in step.
		NWTicketRecoveryLifeCoin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicketRecoveryLifeCoin>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect( UseTicket );

		while ( !nw.isDone() )
		{
			yield return 0;
		}

		// On error, the popup is shown and the request object is released, but local data is left
		// unchanged.
		if ( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			while ( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryLifeCoin>();
			yield break;
		}
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryLifeCoin>();

		// データをメモリへ
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().ChargeTicket_Remove( UseTicket );
		// Check_RecTime runs after the ticket count changes.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Inc();
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Check_RecTime();
		if ( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.GAME_TICKET_RECOVER,
				TapjoyManager.EventParam.TICKET,
				TapjoyManager.EventParam.NONE
			);
		}
		else
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.TICKET_RECOVER,
				TapjoyManager.EventParam.TICKET,
				TapjoyManager.EventParam.NONE
			);
		}

		// The panel stays open for repeat use only while tickets are below max and recovery items
		// remain; otherwise it closes.
		if ( ValHave() && ValTicket() )
		{
			// 残り回復アイテム数更新
			MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
			SetAllLabelText( "LblTicketNum", dt.ChargeTicket.ToString() + "枚" );

			SetAllLabelText( "LblNowNum", "切符　" + dt.Ticket_Now.ToString() + "/" + dt.Ticket_Max.ToString() );
			PgSet( m_TicDt[(int)m_IsRecUse], dt.Ticket_Now, dt.Ticket_Max );
		}
		else
		{
			m_PgNo = 0;
			OnTapClose();
		}
	}

	// 切符回復（シーショウコイン）
	private IEnumerator TicketRecScoin()
	{
		NWTicketRecoverySeishunCoin nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicketRecoverySeishunCoin>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect();

		while ( !nw.isDone() )
		{
			yield return 0;
		}

		// Same wait, error and release sequence as TicketRec, with no argument to Connect.
		if ( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			while ( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoverySeishunCoin>();
			yield break;
		}
		
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoverySeishunCoin>();

		// データをメモリへ
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin_Remove(5);
		// A successful coin recovery always ends by closing the window instead of staying on panel
		// 3.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Add(5);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Check_RecTime();
		if ( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.GAME_TICKET_RECOVER,
				TapjoyManager.EventParam.JEWEL,
				TapjoyManager.EventParam.NONE
			);
		}
		else
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.TICKET_RECOVER,
				TapjoyManager.EventParam.JEWEL,
				TapjoyManager.EventParam.NONE
			);
		}

		m_PgNo = 0;
		OnTapClose();
	}

	// 切符回復を送信
	private IEnumerator CommTicketRecMovie( int AdType = 0 )
	{
		NWTicketRecoveryAd nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicketRecoveryAd>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		// AdType is passed through from TicketRecMovie, which sends 1 or 2 depending on the video
		// kind.
		nw.Connect( AdType );

		while ( !nw.isDone() )
		{
			yield return 0;
		}

		if ( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			while ( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}
			// On a timeout, the CheckTicket delegate is invoked before the request object is
			// released.
			if ( nw.GetErrorStatus() == NetWorkError.ErrorStatus.TIMEOUT )
			{
				CheckTicket();
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryAd>();
			yield break;
		}
		
		// The server result is stored before the request object is deleted, and the single ticket
		// is added after that.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_AdTicket(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryAd>();

		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Ticket_Add(1);		// 切符回復
	}

	// 切符回復（動画）
	private IEnumerator TicketRecMovie()
	{
		// While this flag is on, ValSelect returns false and AndroidEscape ignores the back
		// button. Both exit paths below call AdMovieEnd.
		GHData.Doc.AdMovieStart();
		if ( SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals( "GameMain" ) )
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.GAME_TICKET_RECOVER,
				TapjoyManager.EventParam.AD_MOVIE,
				TapjoyManager.EventParam.NONE
			);
		}
		else
		{
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
				TapjoyManager.EventKind.TICKET_RECOVER,
				TapjoyManager.EventParam.AD_MOVIE,
				TapjoyManager.EventParam.NONE
			);
		}
		m_Tapjoy.StartPlay();

		// Waits frame by frame until playback stops.
		while ( m_Tapjoy.IsPlay() )
		{
			yield return 0;
		}
		
		// 動画未完了の場合終了
		if ( !m_Tapjoy.IsComp() )
		{
			// An unfinished video grants nothing and skips the server call.
			GHData.Doc.AdMovieEnd();
			yield break;
		}
		
		////////////////////////////////////////////
		// AD広告
		// 一日5回以下なら通常広告でチェック
		if ( m_Tapjoy.GetVideoKind() == TapjoyComponent.VideoKind.TAPJOY )
		{
			// yield return on StartCoroutine waits for the nested request to finish. The string
			// overload passes one argument, AdType. Video kinds other than these two skip the
			// server call.
			yield return StartCoroutine( "CommTicketRecMovie", 1 );
		}
		// 一日5回(上限)になったら特別広告1回目のみチェック
		if ( m_Tapjoy.GetVideoKind() == TapjoyComponent.VideoKind.FIVE )
		{
			yield return StartCoroutine( "CommTicketRecMovie", 2 );
		}
		////////////////////////////////////////////
		
		GHData.Doc.AdMovieEnd();

		// 動画回復の終了判定
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		int usead = dt.Ad_Recovery + GHData.Doc.IsAdTicket();

		// 回復終了していた時は終了
		movienum = GHData.Doc.AdTicketRecovery_Max() - usead;
		// Recomputed after the server update. The panel stays open only while tickets are below
		// max and videos remain.
		if ( ValHave() && ValMovie() )
		{
			SetAllLabelText( "LblMovieNum",		"[333333]本日あと[ff0000]" + movienum + "回[-][-]" );
			SetAllLabelText( "LblNowNum", "切符　" + dt.Ticket_Now.ToString() + "/" + dt.Ticket_Max.ToString() );
			PgSet( m_TicDt[(int)m_IsRecUse], dt.Ticket_Now, dt.Ticket_Max );
		}
		else
		{
			m_PgNo = 0;
			OnTapClose();
		}
	}

	// 切符回復（時間短縮）
	private IEnumerator TicketGoldTimeRec()
	{
		NWTicketRecoveryGold nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWTicketRecoveryGold>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		// Connect takes no arguments; the gold change arrives through SetData_TicketRecoveryGold
		// below.
		nw.Connect();

		while ( !nw.isDone() )
		{
			yield return 0;
		}

		if ( nwpop.ShowNetWorkError( nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE ) )
		{
			while ( nwpop.IsSysPopShow() )
			{
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryGold>();
			yield break;
		}
		
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_TicketRecoveryGold(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWTicketRecoveryGold>();

		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(
			TapjoyManager.EventKind.HOME_TICKETTIMEBUY_GOLD,
			TapjoyManager.EventParam.GOLD,
			TapjoyManager.EventParam.NONE
		);

		// If gold still covers the price and tickets are below max, only the gold label refreshes.
		// The countdown labels are updated by Update through GoldTimeUpdate.
		if ( ValHave() && ValGold() )
		{
			SetAllLabelText( "LblGoldNum",	SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold() + "G" );
		}
		else
		{
			m_PgNo = 0;
			OnTapClose();
		}
	}
}
