/*
 * Age bracket selection window shown before buying coins. Each of the three buttons sends a Tapjoy
 * purchase event with index 0, 1 or 2 and a screen value, stores the age bracket and then closes.
 * The screen value is GAME in the GameMain scene and HOME otherwise. Closing through OnTapClose
 * also schedules WinSeishunCoin to be created under this window's parent. The Android back key
 * instead reopens the menu saved in GHData.Doc.MenuSelect, resets it and closes without the coin
 * window.
 */
using UnityEngine;


public class WinAgeCheck : MenuBase
{
	TapjoyManager.EventParam param;
	public GameObject m_WinSeishunCoin = null;

	protected override void Start()
	{
		base.Start();
		param = TapjoyManager.EventParam.HOME;

		SetSyspopCheck();

		SetBtnLink("Btn_16", OnTap_16);
		SetBtnLink("Btn_1619", OnTap_1619);
		SetBtnLink("Btn_20", OnTap_20);


		// Called here so param is set for the first display as well as for later openings.
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		param = TapjoyManager.EventParam.HOME;
		if (SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain"))
		{
			param = TapjoyManager.EventParam.GAME;
		}
	}

	void Update()
	{
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			// ウインドウ展開中は処理しない
			return;
		}
		if (IsComm())
		{
			return;
		}

		// ウインドウ展開する前に呼ばれていたウインドウを再度呼び直す。
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpenIndex(GHData.Doc.MenuSelect());
		GHData.Doc.MenuReset();

		// Calls the base close directly, which skips this class's OnTapClose and so does not open
		// the coin window.
		base.OnTapClose();
	}

	public override void OnTapClose()
	{
		OpenJewelBuy();
		base.OnTapClose();
	}

	public void OnTap_16()
	{
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase(TapjoyManager.EventKind.PURCAHSE_PUSH_AGE, param, 0);
		GHData.Doc.AgeSet(GHData.Age._16);
		OnTapClose();
	}
	public void OnTap_1619()
	{
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase(TapjoyManager.EventKind.PURCAHSE_PUSH_AGE, param, 1);
		GHData.Doc.AgeSet(GHData.Age._16_19);
		OnTapClose();
	}
	public void OnTap_20()
	{
		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventPurchase(TapjoyManager.EventKind.PURCAHSE_PUSH_AGE, param, 2);
		GHData.Doc.AgeSet(GHData.Age._20);
		OnTapClose();
	}

	public void OpenJewelBuy()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinSeishunCoin>(_OpenJewelBuy);
	}

	public void _OpenJewelBuy()
	{
		NGUITools.AddChild(transform.parent.gameObject, m_WinSeishunCoin);
	}
}
