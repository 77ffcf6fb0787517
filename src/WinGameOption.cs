/*
 * In-game options window. It offers buttons for the tutorial list, giving up, a short break and
 * the move-confirmation toggle, and shows the stage mission and a grid of active item and avatar
 * effects. Start wires the buttons, reads whether the stage's mission star is already earned,
 * loads the mission text and calls OnOpen. OnOpen refreshes the effect grid, the toggle and, until
 * the mission is cleared, its live state. Closing saves AppSave first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class WinGameOption : MenuBase
{
	public EventDelegate.Callback OpenTutoList;

	public UIGrid Grid;
	public GameObject ItemBase;

	private GameObject m_ClearMark;
	private GameObject m_ClearDe;

	/// <summary>
	/// Becomes true once the stage star is recorded or the running mission clears; OnOpen then
	/// stops re-checking.
	/// </summary>
	private bool IsMissionClear;

	private ButtonBase m_BtnMove;

	private class PltUseItem_Option
	{

		public UISprite Spr;
		public UILabel Lbl;
		public UISprite Bg;

		public PltUseItem_Option(UISprite sp, UILabel lb)
		{
			Spr = sp;
			Lbl = lb;
			var bg = Spr.transform.FindChild("bg").gameObject;
			Bg = bg.GetComponent<UISprite>();
		}

		public void SetActive(bool vis)
		{
			Spr.gameObject.SetActive(vis);
		}
	}

	private readonly string[] btnname = new string[]{
		"Button1_Blue",
		"Button1_Red",
	};
	private readonly string[] imgname = new string[]{
		"Result_BG5",		//item
		"PopWIndow4",		//avatar
	};

	private List<PltUseItem_Option> m_ItemList;

	protected override void Start()
	{
		base.Start();

		SetSyspopCheck();

		SetBtnLink("BtnTutorial", OnTapTutorial, null);
		SetBtnLink("BtnGiveUp", OnTapGiveUp, null);
		SetBtnLink("BtnResume",  OnTapResume, null);

		SetBtnLink("BtnMove", OnTapMove, null, false);

		SetBtnLink("close", null, null);

		var stageno = GameStageData.Instance.StageID;
		var areaid = GameStageData.Instance.AreaID;

		m_BtnMove = GetButton("BtnMove");
		IsMissionClear = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().StageStar(areaid, stageno);

		m_ClearMark = FindObj("PltMission/ClearMark");

		m_ClearDe = FindObj("PltMission/ClearDe");

		m_ClearMark.SetActive(IsMissionClear);
		m_ClearDe.SetActive(false);

		var mapque = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>();

		var dt = mapque.Find(GameStageData.Instance.MapCode);

		var mission = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission, TsvRecMission>();

		//チュートリアル中の特殊処理
		if (SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission() != null)
		{
			mission = SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission();
		}

		// The mission ID comes from the map row for the current MapCode; if no mission matches,
		// the label keeps the "no mission" text.
		var dtm = mission.Find(dt.MissionID);

		var text = "ミッションはありません。";
		if (dtm != null)
		{
			text = dtm.Message;
		}
		SetLabelText("LblMission", text);

		OnOpen();
		BtnInitEnd();
	}


	protected override void OnOpen()
	{
		ItemSetting();

		SetBtnMove(AppSave.Doc.GetSettingMove());

		if (IsMissionClear)
		{
			return;
		}

		m_ClearMark.SetActive(false);
		// The mission was not cleared at stage start. ClearMark is shown once the running mission
		// clears; otherwise ClearDe follows IsMissionState and the text is reloaded.
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.IsMissionClear())
		{
			m_ClearMark.SetActive(true);
			m_ClearDe.SetActive(false);
			IsMissionClear = true;
		}
		else 
		{
			m_ClearDe.SetActive(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.IsMissionState());
			//ゲーム中にできるかもしれないからいる
			var mapque = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMapque, TsvRecMapque>();
			var dt = mapque.Find(GameStageData.Instance.MapCode);
			var mission = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblMission, TsvRecMission>();
			if (SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission() != null)
			{
				mission = SingletonMonoBehaviour<TsvManager>.Instance.Get_TempTsvMission();
			}

			var dtm = mission.Find(dt.MissionID);

			var text = "ミッションはありません。";
			if (dtm != null)
			{
				text = dtm.Message;
			}
			SetLabelText("LblMission", text);
		}
	}

	//何も変数の初期化はない
	private void OnEnable()
	{
		Grid.Reposition();
	}

	private void Update()
	{
		AndroidEscape();
	}

	//画面がグレーアウトしてても戻るキーだけは反応させる
	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}
				
		if (m_CloseButton == null)
		{
			return; //ボタンがnullならどうでもいいので処理終了.
		}

		if (!m_CloseButton.IsBtnEnable())
		{
			return; //このメニューが操作可能かどうか.
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return; //システムポップアップが出てるなら処理終了.
		}

		if (GHData.Doc.IsJewelBuy())
		{
			return; //宝石購入ポップアップなら処理終了
		}

		if (GHData.Doc.IsAdMovie())
		{
			return; //広告表示中なら処理終了.
		}

		if (IsComm())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return; //表示位置がスライド位置中央以外なら処理終了.
		}

		// SelectClose is called before the save-and-close in OnTapClose.
		SelectClose();
		
		OnTapClose();

	}

	public override void OnTapClose()
	{
		AppSave.Doc.Save();
		base.OnTapClose();
	}

	//移動の確認有無設定
	public void OnTapMove()
	{
		// Flips the stored setting and redraws the button; it is written out when OnTapClose calls
		// Save.
		var toggle = !AppSave.Doc.GetSettingMove();
		AppSave.Doc.SetSettingMove(toggle);
		SetBtnMove(toggle);
	}
	//チュートリアル
	public void OnTapTutorial()
	{
		OpenTutoList();
	}

	//ゲームオーバー
	public void OnTapGiveUp()
	{
		// In the tutorial, give-up goes through the tutorial UI flow and only closes this window;
		// otherwise the game-over path opens through WinContinue.
		if (AppData.Doc.IsTutorial())
		{
			//ギブアップ入力
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayGiveUp();
			OnTapClose();
			return;
		}

		GHData.Doc.OverTypeReset();
		AppSave.Doc.Save();
		//WinContinueを開いてからゲームオーバーを開く
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyCreateOpen_T<WinContinue>(OpenGameOver);
	}

	/// <summary>
	/// Callback passed to DeleyCreateOpen_T; it creates the CONTINUE game UI element.
	/// </summary>
	public void OpenGameOver()
	{
		SingletonMonoBehaviour<GameUIManager>.Instance.Create(GameUIManager.ELEMENT.CONTINUE);
	}

	//一瞬だけ休憩
	public void OnTapResume()
	{
		StartCoroutine("_OnTapResume");
	}

	/// <summary>
	/// Shows a yes/no popup and polls it once per frame until it closes. Only a YES triggers the
	/// break and closes this window; any other answer leaves it open.
	/// </summary>
	private IEnumerator _OnTapResume()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.BACK_TITLE_GAMEBREAK, string.Empty);
		while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
		{
			yield break;
		}
		//一瞬だけ休憩
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayLittleBreak();
		OnTapClose();
	}

	/// <summary>
	/// true shows the red sprite with the ON label; false shows the blue sprite with the OFF label.
	/// </summary>
	private void SetBtnMove(bool vis)
	{
		if (vis)
		{
			m_BtnMove.SetBtnSprite(btnname[1]);
			m_BtnMove.SetLblText("移動確認ON");
		}
		else
		{
			m_BtnMove.SetBtnSprite(btnname[0]);
			m_BtnMove.SetLblText("移動確認OFF");
		}

	}


	#region アイテム表示
	
	/// <summary>
	/// Plates are created on demand and never removed, so the list only grows. Slots are filled
	/// avatars first, then items, and leftover plates are hidden. With 1 avatar, 2 items and 5
	/// plates, slot 0 gets the avatar, slots 1 and 2 the items, and slots 3 and 4 are hidden.
	/// </summary>
	private void ItemSetting()
	{
		if (m_ItemList == null)
		{
			m_ItemList = new List<PltUseItem_Option>();
		}

		//アイテム
		var IWk = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem;

		var ItemNum = IWk.GetValidItemAffectNum();

		//アバター
		var AWk = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar;

		var AvaNum = AWk.GetValidAvatarAffectNum();

		//デフォ

		SetLabelText("LblItemUse", "現在アイテムを\n使用していません");
		// Any active effect clears the "no item in use" label.
		if (ItemNum + AvaNum > 0)
		{
			SetLabelText("LblItemUse", string.Empty);
		}

		for (var i = m_ItemList.Count; i < ItemNum + AvaNum; i++)
		{
			CreateItem(i);
		}

		var ii = 0;
		//アバター
		for (; ii < AvaNum; ii++)
		{
			m_ItemList[ii].SetActive(true);
			var ava = AWk.GetValidAvatarAffect(ii);

			m_ItemList[ii].Spr.spriteName = GHData.Doc.AvatarSpriteName(ava);

			// Avatar plates show their remaining turns; item plates below show the value from
			// GetItemAffect.
			var useable = AWk.GetValidTurnRemain(ii);

			m_ItemList[ii].Lbl.text = useable.ToString();

			m_ItemList[ii].Bg.spriteName = imgname[1];

		}

		//アイテム
		for (; ii < ItemNum + AvaNum; ii++)
		{
			m_ItemList[ii].SetActive(true);
			// Item indexes restart at 0 after the avatar slots, hence ii - AvaNum.
			var item = IWk.GetValidItemAffectItemID(ii - AvaNum);

			m_ItemList[ii].Spr.spriteName = GHData.Doc.ItemSpriteName(string.Empty, (int)item);

			var useable = IWk.GetItemAffect(item);

			m_ItemList[ii].Lbl.text = useable.ToString();

			if (item == GameDef.ItemType.I_016)
			{
				//救済者の場合
				var result = 1;		//救済者の残りは１固定
				m_ItemList[ii].Lbl.text = result.ToString();
			}

			m_ItemList[ii].Bg.spriteName = imgname[0];

		}
		
		//残りは非表示
		for (; ii < m_ItemList.Count; ii++)
		{
			m_ItemList[ii].SetActive(false);
		}

		Grid.Reposition();
	}

	private void CreateItem(int i)
	{
		// 所持しているアイテムのプレート
		var obj = NGUITools.AddChild(Grid.gameObject, ItemBase);
		var sp = obj.GetComponent<UISprite>();
		var lbl = FindAny<UILabel>("bg/Lbl/LblAtTurn", obj);
		var ctrl = new PltUseItem_Option(sp, lbl);

		// The index suffix gives each plate a distinct name in the grid.
		obj.name = obj.name + i;

		m_ItemList.Add(ctrl);
	}
	#endregion アイテム表示

}
