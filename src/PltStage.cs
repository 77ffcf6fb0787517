/*
 * Drives one stage button plate. Awake finds the BtnStage button and the named child sprites.
 * OnInit then shows the stage number, the mission star, the rule marker, a continue mark for the
 * stage saved as in progress and, outside GameMain, an area reward marker on stage 1. SetStageIcon
 * and SetGame switch the button sprite, and SetStageIcon tints stages past the saved one grey. A
 * tap passes ValIcon only in home mode for a selected plate; OnTapIcon sets a one-shot flag that
 * the IsSelect getter reads and clears, then invokes OnTapPlate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PltStage : PlateBase
{
	public EventDelegate.Callback OnTapPlate;

	// Menu
	// Obj
	private ButtonBase m_BtnStage;
	private GameObject m_SprStar;
	private List<GameObject> m_SprRule;
	private GameObject m_SprContinue;
	private GameObject m_SprAreaReward;

	private UISprite m_SprIcon;
	private GameObject m_SprShadow;

	private bool m_IsTap;
	private bool m_IsSelect;
	private bool m_IsHome;

	private int m_Id;

	/// /////////////////////////////////////////////////////////////////
	private static Dictionary<string, int> te;
	/// <summary>
	/// Index 0 is the selected and in-game look; index 1 is the unselected look and the optional
	/// in-game disabled sprite.
	/// </summary>
	private readonly string[] btnname = {
		"AreaStageButton2",
		"AreaStageButton1"
	};
	/// <summary>
	/// Paired by index with iconsize: 0 is chosen when the area's first bonus award type is PC_005
	/// and also shows the shadow, and 1 is chosen otherwise.
	/// </summary>
	private readonly string[] sprname = {
		"Jewel",
		"Star1"
	};
	private readonly Vector2[] iconsize = {
		new Vector2 (32, 27),
		new Vector2 (32, 32)
	};

	/// /////////////////////////////////////////////////////////////////

	public int ID { get { return m_Id; } }
	/// <summary>
	/// Reading consumes the tap: the first read after OnTapIcon returns true and clears m_IsTap,
	/// and later reads return false; m_IsSelect is not involved.
	/// </summary>
	public bool IsSelect {
		get {
			if (m_BtnStage == null)
			{
				return false;
			}
			if( m_IsTap )
			{
				m_IsTap = false;
				return true;
			}
			return false;
		}
	}
	public Vector3 Pos {
		get {
			return base.transform.localPosition;
		}
	}

	protected override void Awake ()
	{
		base.Awake();
		// Menu
		EventInit();
		// Plates start in home mode, so ValIcon can pass until SetGame is called.
		this.m_IsHome = true;
		int btnCount = 0;
		foreach (ButtonBase btn in this.m_ButtonList)
		{
			if (btn.name.Equals("BtnStage"))
			{
				// With a single BtnStage, btnCount is 1 at the check below, so the grey tint
				// applies only when the saved StageID is below 1.
				btnCount++;
				m_BtnStage = btn;
				m_BtnStage.SetBtnSprite(btnname[0]);
				m_BtnStage.SetBtnSprite_Disable(btnname[0]);

				// The area compared against the save is the newest area of the selected world from
				// MenuDataWorld.NewArea, not the selected area that OnInit uses.
				int world = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
				int area = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(world);
				// セーブデータがあることを確認する		IsCreateGame
				if (SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0)
				{
					// 実行中であることを確認する
					if (SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart || SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry)
					{
						if (SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == area && SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID < btnCount)
						{
							m_BtnStage.gameObject.GetComponent<UIButton>().defaultColor = new Color (0.5f, 0.5f, 0.5f);
						}
					}
				}
			}
		}

		if (m_SprRule == null)
		{
			m_SprRule = new List<GameObject> ();
		}

		// Passing true includes inactive children, so markers hidden by an earlier OnInit are
		// still found; if a name repeats, the last match wins.
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].name.Equals("SprStar"))
			{
				m_SprStar = sprites[i].gameObject;
			}
			// 制限内容
			if (sprites[i].name.Equals("SprTime"))
			{
				m_SprRule.Add(sprites[i].gameObject);
			}
			if (sprites[i].name.Equals("SprDog"))
			{
				m_SprRule.Add(sprites[i].gameObject);
			}
			// エリアコンテニューに使うやつ
			if( sprites[i].name.Equals ( "SprAreaReward" ) )
			{
				m_SprAreaReward = sprites[i].gameObject;
			}
			// エリアコンテニューで使うアイテム絵
			if( sprites[i].name.Equals ( "SprIcon" ) )
			{
				m_SprIcon = sprites[i];
			}
			// エリアコンテニューにつかうアイテム絵の影
			if( sprites[i].name.Equals ( "SprShadow" ) )
			{
				m_SprShadow = sprites[i].gameObject;
			}

			// ゲームをプレイ中
			if( sprites[i].name.Equals ( "SprContinue" ) )
			{
				m_SprContinue = sprites[i].gameObject;
			}
		}
	}

	public void OnInit (int stageno, bool mission, TsvRecStageList data)
	{
		if (m_BtnStage == null)
		{
			// When m_BtnStage is still null, Awake is run here so the lookups exist before
			// anything below uses them.
			Awake();
		}

		m_Id = stageno;
		// Every label on the plate gets the stage number.
		for (int i = 0; i < m_LabelList.Count; i++)
		{
			m_LabelList[i].text = stageno.ToString();
		}
		//Star
		bool vis = false;
		if (mission)
		{
			vis = true;
		}
		m_SprStar.SetActive(vis);

		//BTN
		if( m_ButtonList != null )
		{
			SetBtnLink("BtnStage", new EventDelegate.Callback(OnTapIcon), new ButtonBase.valid(ValIcon), false);
			BtnInitEnd();
		}

		// RL_0001 to RL_0003 and unlisted rule IDs leave ruleName empty, which hides both rule
		// sprites and later lets the reward marker show.
		string ruleName = string.Empty;
		switch (data.RuleID)
		{
		case "RL_0001":
			ruleName = string.Empty;
			break;
		case "RL_0002":
			ruleName = string.Empty;
			break;
		case "RL_0003":
			ruleName = string.Empty;
			break;
		case "RL_0004":
			ruleName = "SprTime";
			break;
		case "RL_0005":
			ruleName = "SprDog";
			break;
		}
		foreach (GameObject s in m_SprRule)
		{
			if (!s.name.Equals(ruleName))
			{
				s.SetActive(false);
			}
			else
			{
				s.SetActive(true);
			}
		}

		// 実行中のステージにコンテニューマークをだす
		int area = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);

		// The continue mark is cleared first, so a reused plate shows it only when the running
		// save matches the selected area and this stage.
		this.m_SprContinue.SetActive (false);

		// セーブデータがあることを確認する		IsCreateGame
		if (SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0)
		{
			// 実行中であることを確認する
			if (SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart || SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry)
			{
				if (SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == area && SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID == stageno)
				{
					this.m_SprContinue.SetActive (true);
				}
			}
		}

		// シーン切り替えの瞬間に表示されるから消しておく
		this.m_SprAreaReward.SetActive (false);

		// シーンによる格差
		if (SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals ("GameMain"))
		{
			return;
		}

		// 初期化以降は最初のプレートしか表示しない
		if (this.m_Id != 1)
		{
			return;	
		}

		// プレートオブジェクトが無ければ表示も無理
		if (this.m_SprAreaReward == null)
		{
			return;
		}

		// ルールが無い時のみ表示
		if( !ruleName.Equals ( string.Empty ) ) 
		{
			return;
		}

		// イベント中は表示しない
		if (GHData.Doc.IsEvent()) {
			return;
		}

		// 宇宙空間はエリアコンテニューができるというバグ技が発生していた。
		if (area == 1)
		{
			return;
		}

		MenuDataArea.Area area_data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().Find(area);
		if (area_data == null)
		{
			// データが無いのは初回のはずだから取得可能
			this.m_SprAreaReward.SetActive (true);
			return;
		}
		else
		{
			// 未受け取りなら表示する
			this.m_SprAreaReward.SetActive (!area_data.RewardAccept);
		}

		// まだ取得していない時用の格好よさそうなアイテム表示
		TsvRecAreaMaster area_tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster, TsvRecAreaMaster> (false).Find (GHData.Doc.AreaSelect ());

		int spt = 0;
		// Only the first bonus of the first level decides which icon is shown.
		if (!area_tsv.LevelData [0].bonus [0].AwardType.Equals ("PC_005")) {
			spt = 1;
		}

		// スプライトを差し替える
		this.m_SprIcon.spriteName = this.sprname [spt];
		this.m_SprIcon.width = (int)this.iconsize [spt].x;
		this.m_SprIcon.height = (int)this.iconsize [spt].y;
		this.m_SprShadow.SetActive (spt.Equals (0));
	}

	/// <summary>
	/// vis picks the plate's sprite and its selectable state. When a running save exists and the
	/// selected area is the world's newest area, stages numbered above the saved StageID are tinted
	/// grey in all four button states and the method returns; otherwise all four colours are reset
	/// to white. Example: saved StageID 3 greys s_id 4 and up.
	/// </summary>
	public void SetStageIcon (bool vis, int s_id)
	{
		m_IsSelect = vis;
		if (!m_IsSelect)
		{
			m_BtnStage.SetBtnSprite(btnname[1]);
			m_BtnStage.SetBtnSprite_Disable(btnname[1]);
		}
		else
		{
			m_BtnStage.SetBtnSprite(btnname[0]);
			m_BtnStage.SetBtnSprite_Disable(btnname[0]);
		}

		// 遊べない箇所はボタンを灰色にする
		int world = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(), "W_", 0);
		int area = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(world);
		// セーブデータがあることを確認する		IsCreateGame
		if (SingletonMonoBehaviour<GameSave>.Instance.GetData.SecurityCode != 0)
		{
			// 実行中であることを確認する
			if (SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameStart || SingletonMonoBehaviour<GameSave>.Instance.GetData.GameState == GameSaveData.GameStateE.GameRetry)
			{
				if (StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0) == area)
				{
					if (SingletonMonoBehaviour<GameSave>.Instance.GetData.AreaID == area && SingletonMonoBehaviour<GameSave>.Instance.GetData.StageID < s_id)
					{
						m_BtnStage.gameObject.GetComponent<UIButtonColor>().defaultColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						m_BtnStage.gameObject.GetComponent<UIButtonColor>().hover = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						m_BtnStage.gameObject.GetComponent<UIButtonColor>().pressed = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						m_BtnStage.gameObject.GetComponent<UIButtonColor>().disabledColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);

						return;
					}
				}
			}
		}

		m_BtnStage.gameObject.GetComponent<UIButtonColor>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_BtnStage.gameObject.GetComponent<UIButtonColor>().hover = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_BtnStage.gameObject.GetComponent<UIButtonColor>().pressed = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_BtnStage.gameObject.GetComponent<UIButtonColor>().disabledColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Leaves home mode so ValIcon rejects taps; with vis true the disabled sprite becomes
	/// btnname[1].
	/// </summary>
	public void SetGame( bool vis = false )
	{
		m_IsHome = false;
		m_BtnStage.SetBtnSprite(btnname[0]);
		m_BtnStage.SetBtnSprite_Disable(btnname[0]);

		if (vis)
		{
			m_BtnStage.SetBtnSprite_Disable(btnname[1]);
		}
	}

	public void SetHome()
	{
		m_IsHome = true;
	}

	public void OnTapIcon ()
	{
		// m_IsTap is set before the callback so OnTapPlate can already read IsSelect as true;
		// clearing m_IsSelect makes ValIcon reject further taps until SetStageIcon(true).
		m_IsTap = true;
		m_IsSelect = false;
		OnTapPlate.Invoke ();
	}
	public bool ValIcon ()
	{
		if( !m_IsHome )
		{
			return false;
		}

		// 未実行段階では、実行不能段階では何も受け取らないようにする
		// 選択されていないものも実行できないようにしている
		return m_IsSelect;
	}
}
