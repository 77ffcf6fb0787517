/*
 * Places a tutorial attention arrow on a button. Awake registers the arrow with MenuManager and
 * caches its sprite. ArrowInit then takes the pending arrow type from GHData and clears it,
 * parents the arrow under the button and positions it. During the tutorial, Update keeps the
 * sprite in step with the button's enabled state each frame; outside the tutorial it hides the
 * arrow.
 */
using UnityEngine;

public class GameArrow : MenuBase
{
	public enum ArrowType
	{
		NONE,
		GAME_Bar,
		GAME_Turn,
		GAME_ItemButton,
		GAME_ItemSelect,
		GAME_ItemBuy,
		HOME_MenuItem,
		HOME_ListItemPowerUp,
		HOME_ItemSelect,
		HOME_ItemPowerUp,
		GAME_SeishunGauge,
	}

	private class ArrowData
	{
		public int index = 0;
		public Vector3 pos = Vector3.zero;
		public bool valcheck = false;

		public ArrowData(int _i, Vector3 _pos, bool _val = true)
		{
			index = _i;
			pos = _pos;
			valcheck = _val;
		}
	}

	/// <summary>
	/// One entry per ArrowType, read by (int)m_Type, so the order must follow the enum. index picks
	/// the imgname sprite, a zero pos means "place above the button", and valcheck hides the sprite
	/// while the button is disabled. For example, GAME_Turn uses imgname[1] at (-500,-180,0)
	/// whatever the button state.
	/// </summary>
	private readonly ArrowData[] dt = new ArrowData[] {
		new ArrowData(0,	Vector3.zero),					//NONE
		new ArrowData(1,	new Vector3(-250f, -70f, 0f),false),		//ButtonBar
		new ArrowData(1, new Vector3(-500f, -180, 0f),false),		//ButtonTurn
		new ArrowData(0,	Vector3.zero),					//ButtonItemUse
		new ArrowData(1,	new Vector3(0f,-120f,0f)),						//SelectItem
		new ArrowData(1,	new Vector3(0f,-85f,0f)),						//ButtonItemBuy
		new ArrowData(0,	Vector3.zero),					//HOME_MenuItem
		new ArrowData(1,	new Vector3(0f,-90f,0f)),						//HOME_ListItemPowerUp
		new ArrowData(1,	new Vector3(0f,-120f,0f)),						//HOME_ItemSelect
		new ArrowData(0,	Vector3.zero),					//HOME_ItemPowerUp

		new ArrowData(0,	new Vector3(-521, -340f,0f)),			//ButtonSeishunGauge
	};

	private ArrowType m_Type;

	private readonly string[] imgname = new string[]{
		"Attention1",
		"Attention2",
	};

	private ButtonBase m_btn;
	private UISprite m_Arrow;

	protected override void Awake()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		var arrow = this.transform.FindChild("arrow").gameObject;
		m_Arrow = arrow.GetComponent<UISprite>();
		m_Arrow.spriteName = imgname[0];
		m_btn = null;
		m_Type = ArrowType.NONE;

		this.transform.localPosition=Vector3.zero;

	}

	protected override void Start()
	{
	}

	public override void Open()
	{
		this.gameObject.SetActive(true);
	}

	private void Update()
	{
		if (m_btn == null)
		{
			return;
		}

		// Outside the tutorial, ArrowActive() with its default false deactivates the arrow.
		if (!AppData.Doc.IsTutorial()){
			ArrowActive();
			return;
	  }

		//ボタンが不可能カラーの時→非表示
		m_Arrow.spriteName = imgname[dt[(int)m_Type].index];
		if (dt[(int)m_Type].valcheck)
		{
			if (!m_btn.IsBtnEnable())
			{
				m_Arrow.spriteName = string.Empty;
			}
		}
	}

	public override void OnTapClose()
	{
		this.gameObject.SetActive(false);
	}

	public void ArrowInit(ButtonBase bb)
	{
		m_btn = bb;
		// The type is consumed here, so a later ArrowInit gets the reset value unless the type is
		// set again.
		m_Type = GHData.Doc.ArrowTypeSelect();
		GHData.Doc.ArrowTypeReset();

		this.transform.parent = m_btn.gameObject.transform;

		this.transform.localScale = Vector3.one;


		// The default spot is 10 units above the button's height; a height of 80 gives (0,90,0). A
		// non-zero table pos replaces it.
		this.transform.localPosition = new Vector3(0, m_btn.Heigth() + 10);
		if (dt[(int)m_Type].pos != Vector3.zero)
		{
			this.transform.localPosition = dt[(int)m_Type].pos;
		}

		m_Arrow.spriteName = imgname[dt[(int)m_Type].index];
		if (dt[(int)m_Type].valcheck)
		{
			if (!m_btn.IsBtnEnable())
			{
				m_Arrow.spriteName = string.Empty;
			}
		}

		this.gameObject.SetActive(true);
	}

	public void ArrowActive(bool vis=false)
	{
		this.gameObject.SetActive(vis);
	}
}
