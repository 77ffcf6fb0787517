/*
 * Drives the avatar dress-up menu: four tabs (Set, Head, Top, Bottom) list the owned sets or parts
 * on a pool of PltAvatarDressUp plates, and tapping a plate changes the held headID, topID and
 * bottomID, the effect labels and the MenuAvatar preview. Nothing is sent on a tap. When a tab is
 * switched or the menu is closed, AvatarCheck compares the held ids with MenuDataUser, and if they
 * differ CommChangeAvatar sends them and stores them before the switch or close finishes. Plate
 * rebuilding and the preview build are deferred to Update through the m_PltCheck and m_AvatarInit
 * flags. Update only acts on them once the window has reached its Stay state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListAvatarDressUp : MenuBase
{

	/// <summary>
	/// Invoked from AndroidEscape once the back key is accepted.
	/// </summary>
	public EventDelegate.Callback BackListMenu;	//戻るボタン
	public EventDelegate.Callback OpenAvatarBuy;	//アバター購入画面を開くイベント
	//Page
	public enum PageType : int
	{
		/// <summary>
		/// The int values double as indexes into the four-entry sprite array built in ButtonReset,
		/// so they must stay 0 to 3 with Set at 0.
		/// </summary>
		Set = 0,
		Head,
		Top,
		Bottom,
	}
	//総画面の設置
	private UIPanel Panel;
	//[-------------------------------------------------]
	//[ タブ部品 ]
	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject PlatePrefab;
	/// <summary>
	/// Plate pool reused by every tab: PlateInit only grows it, and surplus plates are hidden
	/// rather than destroyed.
	/// </summary>
	private List<PltAvatarDressUp> m_PltList;
	//[-------------------------------------------------]
	//[ 共通パーツ ]
	public GameObject MichiruParent;
	public MenuAvatar m_MenuAvatar;
	//[-------------------------------------------------]
	//[ その他 ]
	private bool m_AvatarInit;
	/// <summary>
	/// Set by OnOpen and consumed by Update, which rebuilds the plates for m_Type once the window
	/// is in Stay.
	/// </summary>
	private bool m_PltCheck;
	/// <summary>
	/// Scroll view position captured in Awake and restored on every rebuild so the list starts at
	/// its first plate.
	/// </summary>
	private Vector3 pos;
	/// <summary>
	/// headID, topID and bottomID hold the outfit being edited; they start from MenuDataUser in
	/// Start and differ from it only until CommChangeAvatar succeeds.
	/// </summary>
	private int headID;
	private int topID;
	private int bottomID;
	private PageType m_Type;
	/// <summary>
	/// Index 0 is the sprite of an unselected tab, index 1 that of the selected tab.
	/// </summary>
	private readonly string[] btnname = 
	{
		"Button5_Blue",
		"Button5_Red",
	};

	protected override void Awake()
	{
		//専用のウィンドウ
		m_MenuWindow = this.gameObject.AddComponent<MenuListView>();

		//メニューに自身を登録
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		//復帰用のTransform取得
		pos = Scroll.transform.localPosition;

		//スクロールにパネルが設定されていないと動いていないと判定される
		//パネルをマニュアル取得
		Panel = Scroll.gameObject.GetComponent<UIPanel>();

		//ラベルの初期化
		LabelInit();

	}

	protected override void Start()
	{
		//タブ切り替えの処理
		//Page初期化
		m_Type = PageType.Set;

		//データ参照
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		// Example: an Avatar_Head of 7 is formatted as "AVT_007"; the three ids are looked up
		// together and tdt is read as head, top and bottom at indexes 0, 1 and 2.
		headID = dt.Avatar_Head;
		topID = dt.Avatar_Top;
		bottomID = dt.Avatar_Bottom;
		string[] id = {string.Format("AVT_{0:000}", headID),
						string.Format("AVT_{0:000}", topID),
						string.Format("AVT_{0:000}", bottomID), };
		List<TsvRecAvatarParts> tdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().FindAvatarSet(id[0], id[1], id[2]);
		SetLabelText("LblEffHead", tdt[0].Explain);
		SetLabelText("LblEffTop", tdt[1].Explain);
		SetLabelText("LblEffBottom", tdt[2].Explain);

		base.Start();

		//エラー発生時のウィンドウの動作を書き換え
		SetSyspopCheck();

		//ウィンドウ開閉
		SetAllBtnLink(ValWinActiveCheck);

		//ボタン初期化
		SetBtnLink("BtnHead", OnTapHead);
		SetBtnLink("BtnTop", OnTapTop);
		SetBtnLink("BtnBottom", OnTapBottom);
		SetBtnLink("BtnSet", OnTapSet);
		SetBtnLink("BtnBuy", OpenAvatarBuy);

		// The pool is first filled here; OnOpen then hides the plates and Update rebuilds them for
		// the Set tab.
		PlateInit_Parts();

		//アバター初期化
		m_AvatarInit = true;

		OnOpen();
	}

	protected override void OnOpen()
	{
		//ボタン画像の切り替え
		ButtonReset();

		//ウィンドウアクティブ時の動作
		m_PltCheck = true;
		if(m_PltList != null)
		{
			// Plates stay hidden until Update repopulates them for the current tab, so entries of
			// the previous tab are not shown while the window moves.
			ActivePlate(m_PltList.Count, false);
		}
	}

	private void Update()
	{
		// Nothing below runs while the window is opening or closing, so plate rebuilds and the
		// preview wait until it is stationary.
		if(m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		if(m_PltCheck)
		{
			m_PltCheck = false;
			if(m_Type != PageType.Set)
			{
				PlateInit_Parts();
			}
			else
			{
				PlateInit_Set();
			}
			// Return the list to its start: the drag amount, the position saved in Awake and the
			// panel clip offset are reset together, then the grid is laid out again.
			Scroll.SetDragAmount(0, 0, true);
			Scroll.transform.localPosition = pos;
			Panel.clipOffset = Vector2.zero;
			Grid.Reposition();
		}

		//アバター初期化
		if(m_AvatarInit)
		{
			// Started by name, so the coroutine must keep the exact name AvatarInit; clearing the
			// flag makes the preview build once per request.
			StartCoroutine("AvatarInit");
			m_AvatarInit = false;
		}

		// Scrolling is disabled whenever a popup window is active.
		Scroll.enabled = ValWinActiveCheck();

		//Android　戻る防止
		AndroidEscape();
	}
	protected override void AndroidEscape()
	{
		if(!SystemInput.IsAndroidEscape())
		{
			return;
		}
		else
		{
			//ウィンドウが動いているとき
			if(m_MenuWindow.State != MenuListView.WindowState.Stay)
			{
				return;
			}

			//SysPopが出ている場合
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
			{
				return;
			}

			//通信中はEscapeキーを使わせない
			if(IsComm())
			{
				return;
			}

			// Reached only when the back key was pressed, the window is stationary, no popup is
			// shown and no communication is running.
			BackListMenu();
		}
	}



	//[-------------------------------------------------]
	//[ PlateInit ]
	//セットを開いた場合の処置(通常タブを利用)
	private void PlateInit_Set()
	{
		// Purchased set numbers; PlateInit formats them as "AVT_S_###" because m_Type is Set here.
		List<int> dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().PurchasedSetList();
		PlateInit(dt);
	}

	//ParrtsタブのPlateInit
	private void PlateInit_Parts()
	{
		AvatarDef.AvatarPart part = AvatarDef.AvatarPart.AVT_P_000;
		// Maps the tab to its part category; any other tab keeps AVT_P_000.
		switch(m_Type)
		{
		case PageType.Head:
			part = AvatarDef.AvatarPart.AVT_P_001;
			break;
		case PageType.Top:
			part = AvatarDef.AvatarPart.AVT_P_002;
			break;
		case PageType.Bottom:
			part = AvatarDef.AvatarPart.AVT_P_003;
			break;
		default:
			break;
		}
		List<int> dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().PurchasedPartsList(part);
		PlateInit(dt);
	}

	//アバターの情報を確認して変更があるかどうか
	private bool AvatarCheck()
	{
		// True if any of the three held ids differs from the saved user data.
		bool check = false;
		MenuDataUser.User dt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		if(headID != dt.Avatar_Head)
		{
			check = true;
		}
		if(topID != dt.Avatar_Top)
		{
			check = true;
		}
		if(bottomID != dt.Avatar_Bottom)
		{
			check = true;
		}
		// Both selection ids in GHData.Doc are cleared on every call, whatever the result, so
		// callers must not rely on AvatarIDSelect or AvatarSetIDSelect afterwards.
		GHData.Doc.AvatarIDReset();
		GHData.Doc.AvatarSetIDReset();
		return check;
	}


	//[-------------------------------------------------]
	//[ 共通 ]
	//ボタンの状態を更新
	private void ButtonReset()
	{
		// One entry per PageType; the entry whose index equals m_Type gets the selected sprite.
		// Example: with m_Type Top (2), img[2] is "Button5_Red" and the others "Button5_Blue".
		string[] img = new string[4];
		for(int i = 0; i < img.Length; i++)
		{
			img[i] = btnname[0];
			if((int)m_Type == i)
			{
				img[i] = btnname[1];
			}
		}

		SetBtnSprite("BtnHead", img[(int)PageType.Head]);
		SetBtnSprite("BtnTop", img[(int)PageType.Top]);
		SetBtnSprite("BtnBottom", img[(int)PageType.Bottom]);
		SetBtnSprite("BtnSet", img[(int)PageType.Set]);
	}


	//閉じるボタン
	public override void OnTapClose()
	{
		// Unsent changes are sent first; CommChangeAvatar with 2 closes the menu itself after the
		// save, so no close happens here.
		if(AvatarCheck())
		{
			//変更を保存して閉じる処理
			StartCoroutine("CommChangeAvatar",2);
			return;
		}
		//メニューを閉じる
		base.OnTapClose();

		//タブを初期化
		m_Type = PageType.Set;
		// Asks Update to rebuild the preview from saved user data the next time the window reaches
		// Stay.
		m_AvatarInit = true;
	}

	//外部からはボタンを無効に
	public bool ValWinActiveCheck()
	{
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive())
		{
			return false;
		}
		return true;
	}

	//頭ボタン
	public void OnTapHead()
	{
		m_Type = PageType.Head;
		OnTapTab();
	}

	//胴体ボタン
	public void OnTapTop()
	{
		m_Type = PageType.Top;
		OnTapTab();
	}

	//足ボタン
	public void OnTapBottom()
	{
		m_Type = PageType.Bottom;
		OnTapTab();
	}

	//ミチルボタン
	public void OnTapSet()
	{
		m_Type = PageType.Set;
		OnTapTab();
	}
	private void OnTapTab()
	{
		// m_Type already holds the new tab; with unsent changes, CommChangeAvatar(1) calls OnOpen
		// only after the save succeeds, and on a failed send OnOpen is not called.
		if(AvatarCheck())
		{
			StartCoroutine("CommChangeAvatar",1);
			return;
		}
		//切り替え時にアバター情報を参照しようとすると、情報がなくなっていて参照できない
		//OnOpen()で先にアバター情報をリセットしていたので、裏(AvatarInit)で済ませる。
		OnOpen();
	}



	//[-------------------------------------------------]
	//[ Initialization ]
	//PlateInit -> 共通プレートの生成 -> 
	private void PlateInit(List<int> dt)
	{
		// First use creates one plate per entry, later calls only the shortfall. Example: a pool
		// of 5 with 3 entries shows plates 0 to 2 and hides 3 and 4; 7 entries add plates 5 and 6.
		if(m_PltList == null)
		{
			m_PltList = new List<PltAvatarDressUp>();
			for(int i = 0; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		if(m_PltList.Count < dt.Count)
		{
			for(int i = m_PltList.Count; i < dt.Count; i++)
			{
				CreatePlate(i);
			}
		}
		for(int i = 0; i < dt.Count; i++)
		{
			if(m_Type == PageType.Set)
			{
				// Example: 12 becomes "AVT_S_012" on the Set tab and "AVT_012" on a part tab.
				m_PltList[i].OnInit(string.Format("AVT_S_{0:000}", dt[i]), m_Type);
			}
			else
			{
				m_PltList[i].OnInit(string.Format("AVT_{0:000}", dt[i]), m_Type);
			}
			m_PltList[i].SetActive(true);
		}
		for(int i = dt.Count; i < m_PltList.Count; i++)
		{
			m_PltList[i].SetActive(false);
		}
		Grid.Reposition();
	}

	//プレートの生成
	private void CreatePlate(int i)
	{

		// The plate is parented under the grid; its name ends in its pool index and also serves as
		// the button key used by SetEvent and OnInit.
		GameObject obj = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
		PltAvatarDressUp plt = obj.AddComponent<PltAvatarDressUp>();
		//Plateの名前
		obj.name = PlatePrefab.name + i.ToString();
		//SetBtnPrefab呼び出し
		plt.EventInit();
		//イベント登録
		//ウィンドウアクティブ時のボタン動作
		plt.SetEvent(null, ValWinActiveCheck);
		// Callbacks are attached before OnInit, which calls IsEquipAvatar to set the plate's
		// equipped state.
		plt.ChangeAvatar += ChangeAvatar;
		plt.IsEquipAvatar += IsEquipAvatar;
		plt.SetAllBtnValidEvent(IsEnable);
		m_PltList.Add(plt);
	}
	private void ActivePlate(int max, bool vis)
	{
		if(m_PltList == null)
		{
			return;
		}

		// Touches only the first max plates; OnOpen passes the pool count.
		for(int i = 0; i < max; i++)
		{
			m_PltList[i].SetActive(vis);
		}
	}

	private IEnumerator AvatarInit()
	{
		// The preview is built from saved user data rather than from headID, topID and bottomID.
		m_MenuAvatar.OnInit(MenuAvatar.MenuType.AvatarDressUp);
		MenuDataUser.User user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		m_MenuAvatar.Init(MichiruParent, new int[]{user.Avatar_Head, user.Avatar_Top, user.Avatar_Bottom});
		yield break;
	}

	//装備中のアバターにしない
	public bool IsEquipAvatar(int[] id)
	{
		// Empty input is never treated as equipped.
		if(id.Length <= 0)
		{
			return false;
		}
		int jdg = 0;
		// Counts entries that match any of the three held ids; true only when every entry matches.
		// Example: held 3/5/7 and set {3,5,8} give 2 of 3, so false; a single part id 5 gives
		// true.
		for(int i = 0; i < id.Length; i++)
		{
			bool check = false;
			if(headID == id[i])
			{
				check = true;
			}
			if(topID == id[i])
			{
				check = true;
			}
			if(bottomID== id[i])
			{
				check = true;
			}
			//存在が確認されたら、差が０なら同一なので無視
			if(check)
			{
				jdg++;
			}
		}
		//差が０なら同一
		return (jdg == id.Length);
	}

	public void ChangeAvatar()
	{
		// Called by a plate after it stores its id in GHData.Doc; only the held ids, labels,
		// highlight and preview change here, and the server update waits for CommChangeAvatar.
		if(m_Type == PageType.Set)
		{
			TsvRecAvatarSet tdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().Find(GHData.Doc.AvatarSetIDSelect());
			List<TsvRecAvatarParts> etdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().FindAvatarSet(tdt.AvatarIdHead, tdt.AvatarIdBody, tdt.AvatarIdLeg);
			// The set's three part ids are converted with the "AVT_" prefix, the form Start
			// formats.
			headID = StringConvert.GetSym2Int(tdt.AvatarIdHead, "AVT_", 0);
			SetLabelText("LblEffHead", etdt[0].Explain);
			topID = StringConvert.GetSym2Int(tdt.AvatarIdBody, "AVT_", 0);
			SetLabelText("LblEffTop", etdt[1].Explain);
			bottomID = StringConvert.GetSym2Int(tdt.AvatarIdLeg, "AVT_", 0);
			SetLabelText("LblEffBottom", etdt[2].Explain);

			// Lighting the chosen plate also marks it equipped, so tapping it again does nothing.
			ChangePlateState(GHData.Doc.AvatarSetIDSelect());

			if(IsEnable())
			{
				// The preview is redrawn only when IsEnable() returns true; the held ids change
				// either way.
				m_MenuAvatar.ChangeAvatarSet(headID, topID, bottomID);
			}
		}
		else
		{
			TsvRecAvatarParts tdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().Find(GHData.Doc.AvatarIDSelect());
			int id = StringConvert.GetSym2Int(GHData.Doc.AvatarIDSelect(), "AVT_", 0);
			// Only the slot of the current tab is replaced; the other two held ids stay as they
			// were.
			switch(m_Type)
			{
			case PageType.Head:
				headID = id;
				SetLabelText("LblEffHead", tdt.Explain);
				break;
			case PageType.Top:
				topID = id;
				SetLabelText("LblEffTop", tdt.Explain);
				break;
			case PageType.Bottom:
				bottomID = id;
				SetLabelText("LblEffBottom", tdt.Explain);
				break;
			default:
				break;
			}
			if(IsEnable())
			{
				m_MenuAvatar.ChangeAvatarParts(m_Type, id,0);
			}
			ChangePlateState(GHData.Doc.AvatarIDSelect());
		}
	}

	//使われていないプレートを消灯
	private void ChangePlateState(string id)
	{
		// Plates whose ID equals id are lit; all others, hidden ones included, are set to
		// unequipped.
		for(int i = 0; i < m_PltList.Count; i++)
		{
			if(!m_PltList[i].ID.Equals(id))
			{
				m_PltList[i].SetPlateState(false);
			}
			else
			{
				m_PltList[i].SetPlateState(true);
			}
		}
	}

	//[NW]アバターの変更を通知
	//int type 
	//->	1 --> タブ切り替え
	//->	2 --> 戻る
	private IEnumerator CommChangeAvatar(int type)
	{
		// Payload order is head, top, bottom.
		int[] senddt = new int[3];
		senddt[0] = headID;
		senddt[1] = topID;
		senddt[2] = bottomID;

		NWAvatarChange nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWAvatarChange>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect(senddt);

		// Polls once per frame until the request finishes.
		while(!nw.isDone())
		{
			yield return 0;
		}
		// On error, waits for the popup to close, releases the request and exits without touching
		// saved data, so AvatarCheck still reports the change and the switch or close is not done.
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while(nwpop.IsSysPopShow())
			{
				yield return 0;
			}

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarChange>();
			yield break;
		}

		//通信によるデータ変更をデータ上に反映
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarChange>();	//通信済みの通信クラスを削除
		// Storing the held ids in MenuDataUser makes later AvatarCheck calls return false.
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AvatarHeadSet(headID);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AvatarTopSet(topID);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().AvatarBottomSet(bottomID);

		// Flags an avatar change in the daily challenge save and waits until that save reports
		// done before going on.
		SingletonMonoBehaviour<DailyChallengeSave>.Instance.GetData.Avatar_Change = 1;
		SingletonMonoBehaviour<DailyChallengeSave>.Instance.RequestSave();
		yield return 0;

		//セーブ完了を待つ
		while(!SingletonMonoBehaviour<DailyChallengeSave>.Instance.IsDoneSave)
		{
			yield return 0;
		}
		// 1 finishes a tab switch by reopening on the new tab; 2 finishes a close.
		switch(type)
		{
		case 1:
			OnOpen();
			break;
		case 2:
			base.OnTapClose();

			//アバターの書き換え許可
			m_AvatarInit = true;

			//タブを初期化
			m_Type = PageType.Head;
			break;
		}
		yield break;
	}

}
