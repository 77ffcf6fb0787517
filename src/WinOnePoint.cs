/*
 * Window that shows one tip page chosen by GHData.Doc.OnePointSelect. It reports a view event when
 * opened and a tap event before each button action. Each button hands control to a delegate that
 * is not assigned in this class, after setting in GHData.Doc any mode the next window needs.
 */
using UnityEngine;

public class WinOnePoint : MenuBase
{

	//=========================================================================
	// public enum
	//=========================================================================
	public enum PageType
	{
		/// <summary>
		/// The ordinals index both pageInfo and the child shown by SetActive in OnOpen, so every
		/// new value needs a matching text at the same position.
		/// </summary>
		TUTORIAL_01,
		TUTORIAL_02,
		ITEM_BUY,
		ITEM_POWERUP,
		AVATAR_BUY,
		LOBI_REC,
		SSEX_LEVELUP,
	}
	//=========================================================================
	// public delegate
	//=========================================================================
	public EventDelegate.Callback OpenOption;
	/// <summary>
	/// None of these delegates is assigned here; the tap handlers invoke them directly.
	/// </summary>
	public EventDelegate.Callback OpenItemBuy;
	public EventDelegate.Callback OpenItemPowerUp;
	public EventDelegate.Callback OpenAvatarBuy;
	public EventDelegate.Callback OpenSSEXLvup;
	
	//=========================================================================
	// private　変数
	//=========================================================================
	private PageType m_Type;
	//=========================================================================
	// private　readonly内部定数
	//=========================================================================
	private readonly string[] pageInfo =
	{
		"◆遊び方を確認してみよう！\n\nチュートリアルクリアおめでとう。\nゲームの遊び方はわかったかな？\n\nゲームの遊び方や青春仲間の説明などは、\n設定の「遊び方」で何度でも読むことが\nできるから確認してみてね！",
		"◆遊び方は見ているかな？\n\nあのトラップってどんな効果だっけ？\nあの青春仲間はどんなキャラだっけ？\n\n長く遊んでいると忘れちゃうことも\nあるよね。\nそんなときは、遊び方を見るといいよ。\n\n忘れていたあんな効果やこんな個性が\nあるかも。確認してみよう！",
		"◆アイテム購入！\n\n難しいステージは大変だよね。\nそんなときにアイテムを使うと\nクリアが簡単になったりするよ！\n\nアイテムはゴールドで買うこともできる\nから確認してみるといいかも！",
		"◆アイテム強化\n\n強化することでアイテムは強力な効果に\nなっていくからアイテム強化は\nどんどんやるといいよ。\n\n青春玉があるならレッツ強化！",
		"◆アバター\n\nアバターを着替えるとゲーム内の見た目\nも大きく変更。見た目が変わると気分も\n変わるよね！\n\nアバターにはゲーム内で役に立つ効果が\nついていたりするよ。\n\nどんなものがあるのか確認してみよう！",
		"◆動画の撮影と投稿！\n\n今のプレイはスゴかった！\nそんなとき、自慢したくなるよね。\n\nこのゲームではプレイ動画を\nみんなに見てもらうことができるよ。\n\n早速、投稿してみよう！",
		"◆青春エキスプレスモードの強化！\n\n青春エキスプレスモードで\nラインをうまく引こうとしたら\n残り時間がなくなっちゃって\n焦ることってあるよね。\n\nそんなときは青春エキスプレスモードを\n強化して時間を延ばしてみよう！\nゆっくり考えられる時間が増えるよ！\n"
	};
	
	#region public

	protected override void Start()
	{
		base.Start();

		//==================================
		// ボタンイベントLink
		//==================================
		SetSyspopCheck();
		// BtnTutorial is wired with SetAllBtnEvent, and BtnLobiRec also goes to OnTapOption.
		SetAllBtnEvent("BtnTutorial",new EventDelegate.Callback(OnTapOption));
		SetBtnLink("BtnAvatarBuy",new EventDelegate.Callback(OnTapAvatarBuy));
		SetBtnLink("BtnItemBuy",new EventDelegate.Callback(OnTapItemBuy));
		SetBtnLink("BtnItemPowerUp",new EventDelegate.Callback(OnTapItemPowerUp));
		SetBtnLink("BtnLobiRec",new EventDelegate.Callback(OnTapOption));
		SetBtnLink("BtnSSEXLvup",new EventDelegate.Callback(OnTapSSEXLvup));
		BtnInitEnd();
		//===================================
		// 初期化
		//===================================
		OnOpen();
	}

	protected override void OnOpen()
	{
		// Read again on each opening, so the page follows the latest selection.
		m_Type = GHData.Doc.OnePointSelect();

		//KPIワンポイントキー送信
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventOnePoint(TapjoyManager.EventKind.ONEPOINT_VIEW, m_Type);

		// The enum ordinal picks both the shown child and the text; for example, ITEM_BUY is 2 and
		// selects pageInfo[2].
		SetActive((int)m_Type,true);
		SetLabelText("LblInfo",pageInfo[(int)m_Type]);
	}

	//---------------------------------------------------------------------
	// OnUpdate function
	// @param  none
	// @return none
	//---------------------------------------------------------------------
	private void Update()
	{
		//==================================
		// Androidバック処理
		//==================================
		AndroidEscape();
		//==================================
	}

	//ボタン押したKPI
	private void SetTapKPI()
	{
		//KPIワンポイントキー送信
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventOnePoint(TapjoyManager.EventKind.ONEPOINT_TAP, m_Type);
	}

	public void OnTapOption()
	{
		SetTapKPI();

		// The flag is set before the delegate runs, so it is already in place when the delegate is
		// called.
		GHData.Doc.OptionOpenSet(true);
		OpenOption();
	}
	
	public void OnTapItemBuy()
	{
		SetTapKPI();

		// The item mode is stored first, so it is set before OpenItemBuy runs; OnTapItemPowerUp
		// does the same with PowerUp.
		GHData.Doc.ItemTypeSet(PltItem.BtnType.Buy);
		OpenItemBuy(); 
	}
	
	public void OnTapItemPowerUp()
	{
		SetTapKPI();

		GHData.Doc.ItemTypeSet(PltItem.BtnType.PowerUp);
		OpenItemPowerUp();
	}
	
	public void OnTapAvatarBuy()
	{
		SetTapKPI();

		OpenAvatarBuy ();
	}
	
	public void OnTapSSEXLvup()
	{
		SetTapKPI();

		OpenSSEXLvup();
	}

	#endregion public
	
} // WinOnePoint
