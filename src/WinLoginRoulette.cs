/*
 * Plays the daily login bonus roulette. Awards from MenuDataLoginBonus are laid out as plates on
 * the wheel, which spins until the player taps. It then slows down and stops on the slice of the
 * already decided award, and a result page shows that prize. Enabling the window before the prize
 * is set runs CommRoulette, which records the daily play, fills m_Stop and sets m_IsPrize. On page
 * 0 the Roulette coroutine turns the wheel while MichiruRun animates the character, and they hand
 * off through m_IsRun and m_IsActEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinLoginRoulette : MenuBase
{
	public List<UIAtlas> m_AtlasList;

	public GameObject m_Roulette;

	public UISprite m_Michiru;

	public GameObject PrizeBase;

	private List<PltLoginRoulette> m_SprList;

	private UISprite m_SprResultIcon;

	private int m_PgNo;

	private readonly float m_Speed = 15f;

	/// <summary>
	/// Stop window for each slice, in the degrees returned by Rotz; each window is 15 degrees wide.
	/// </summary>
	private float[] m_MaxRotZ;

	private float[] m_MinRotZ;

	private int[] m_Stop;

	private bool m_IsPlay;

	private bool m_IsStop;

	private bool m_IsRun;

	private bool m_IsPrize;

	private bool m_IsActEnd;

	private readonly string[] m_RunAnim = new string[16]
	{
		"michru_strat01",
		"michru_strat02",
		"michru_strat03",
		"michru_strat04",
		"michru_run01",
		"michru_run02",
		"michru_run03",
		"michru_run04",
		"michru_run05",
		"michru_run06",
		"michru_stop01",
		"michru_stop02",
		"michru_stop03",
		"michru_stop04",
		"michru_stop05",
		"michru_stop06"
	};

	protected override void Awake()
	{
		base.Awake();
		m_PgNo = 0;
		m_IsPlay = false;
		m_IsStop = false;
		m_IsRun = false;
		m_IsPrize = false;
		m_IsActEnd = false;
		m_SprResultIcon = FindAny<UISprite>("SprIcon", m_ActiveList[1]);
	}

	protected override void Start()
	{
		List<MenuDataLoginBonus.RouletteAward> awardData = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().GetAwardData();
		int count = awardData.Count;
		SetRouletteSprite(awardData);
		// Example with 8 awards: 360/8 is 45, so slice 0 gets -165 to -150 and slice 7 gets 150 to
		// 165. The division is integer, so counts that do not divide 360 leave part of the circle
		// unassigned.
		int num = -180;
		m_MaxRotZ = new float[count];
		m_MinRotZ = new float[count];
		for (int i = 0; i < count; i++)
		{
			m_MaxRotZ[i] = (float)(num + 360 / count * (i + 1)) - 15f;
			m_MinRotZ[i] = m_MaxRotZ[i] - 15f;
		}
		base.Start();
		SetSyspopCheck();
		SetBtnLink("BtnStop", OnTapStop, IsStop);
		SetAllBtnLink(IsEnable);
		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		SetActive(m_PgNo, true);
		switch (m_PgNo)
		{
		case 0:
			m_Michiru.spriteName = m_RunAnim[0];
			break;
		case 1:
		{
			MenuDataLoginBonus.RouletteAward rouletteAward = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().AwardResult();
			int num = (int)rouletteAward.Kind;
			// Award kinds are mapped to icon type numbers; any other kind passes through with its
			// raw value.
			switch ((NWLoginBonus.AwardType)num)
			{
			case NWLoginBonus.AwardType.GOLD:
				num = 0;
				break;
			case NWLoginBonus.AwardType.COIN:
				num = 4;
				break;
			case NWLoginBonus.AwardType.TICKET:
				num = 3;
				break;
			case NWLoginBonus.AwardType.ITEM:
				num = 2;
				break;
			}
			GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType)num, string.Empty, rouletteAward.ItemID);
			m_SprResultIcon.spriteName = iconData.SpriteName;
			m_SprResultIcon.atlas = m_AtlasList[iconData.AtlasNo];
			m_SprResultIcon.width = (int)iconData.Size[5].x;
			m_SprResultIcon.height = (int)iconData.Size[5].y;
			GameObject gameObject = FindObj("SprShadow", m_SprResultIcon.gameObject);
			gameObject.SetActive(num.Equals(4));
			SetLabelText("LblName", iconData.ViewName);
			SetLabelText("LblNum", rouletteAward.Num.ToString() + "個");
			if (iconData.ViewName.Equals("ゴールド"))
			{
				SetLabelText("LblNum", rouletteAward.Num.ToString() + "G");
			}
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("JG_Fanfare");
			break;
		}
		}
	}

	public override void Open()
	{
		// Before the prize is decided, opening only activates the object, which fires OnEnable and
		// so CommRoulette.
		if (!m_IsPrize)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.Open();
		}
	}

	private void OnEnable()
	{
		if (!m_IsPrize)
		{
			OnTapStart();
		}
	}

	private void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		switch (m_PgNo)
		{
		case 0:
			if (!m_IsPlay)
			{
				m_IsPlay = true;
				StartCoroutine("Roulette");
				StartCoroutine("MichiruRun");
			}
			if (!m_IsStop && Input.GetMouseButtonUp(0))
			{
				OnTapStop();
			}
			break;
		case 1:
			if (Input.GetMouseButtonDown(0))
			{
				GHData.Doc.DailyEnd();
				GHData.Doc.LoginStampPlay();
				OnTapClose();
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_Inc();
			}
			break;
		}
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape() || m_MenuWindow.State != MenuListView.WindowState.Stay || IsComm())
		{
			return;
		}
		switch (m_PgNo)
		{
		case 0:
			if (!m_IsStop)
			{
				OnTapStop();
			}
			break;
		case 1:
			GHData.Doc.DailyEnd();
			GHData.Doc.LoginStampPlay();
			OnTapClose();
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Message_Inc();
			break;
		}
	}

	public bool IsStop()
	{
		// Returns true until a stop has been requested, the inverse of the field it reads; it is
		// passed with the stop button's link.
		return !m_IsStop;
	}

	private float Rotz()
	{
		return Mathf.DeltaAngle(360f, m_Roulette.transform.eulerAngles.z);
	}

	private void RouletteSEPlay()
	{
		if (!SingletonMonoBehaviour<AudioManager>.Instance.isPlaySE("SE_Roulette"))
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Roulette");
		}
	}

	private void RouletteInit()
	{
		if (m_Stop == null)
		{
			m_Stop = new int[3];
		}
		// m_Stop[0] is the award's slice, its ID minus 1 clamped at 0. Each later entry adds its
		// own index to the previous one and maps 8 to 0 and 9 to 1. Example: ID 7 gives 6, then 7,
		// then 9, which becomes 1.
		m_Stop[0] = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataLoginBonus>().AwardResult().ID - 1;
		if (m_Stop[0] < 0)
		{
			m_Stop[0] = 0;
		}
		for (int i = 1; i < m_Stop.Length; i++)
		{
			m_Stop[i] = m_Stop[i - 1] + i;
			if (m_Stop[i] == 8)
			{
				m_Stop[i] = 0;
			}
			if (m_Stop[i] == 9)
			{
				m_Stop[i] = 1;
			}
		}
	}

	private IEnumerator Roulette()
	{
		m_IsActEnd = false;
		do
		{
			m_Roulette.transform.rotation = Quaternion.Euler(0f, 0f, Rotz() - m_Speed);
			yield return 0;
		}
		while (!m_IsStop);
		bool mstop = false;
		float speed = m_Speed;
		int i = 0;
		while (speed > 0f)
		{
			m_Roulette.transform.rotation = Quaternion.Euler(0f, 0f, Rotz() - speed);
			// More than 36 frames after the tap, passing the m_Stop[2] window starts braking. From
			// then on, speed loses a tenth each frame until the angle lands in the m_Stop[0]
			// window, which stops the wheel and ends MichiruRun's running loop.
			if (i > 36 && m_MinRotZ[m_Stop[2]] <= Rotz() && Rotz() <= m_MaxRotZ[m_Stop[2]])
			{
				mstop = true;
			}
			if (mstop)
			{
				speed -= speed / 10f;
				if (m_MinRotZ[m_Stop[0]] <= Rotz() && Rotz() <= m_MaxRotZ[m_Stop[0]])
				{
					speed = 0f;
					m_IsRun = false;
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_RouletteStop");
				}
			}
			i++;
			yield return 0;
		}
		// After a 30 frame pause, waits for MichiruRun to finish before switching to the result
		// page.
		int time = 0;
		while (30 > time)
		{
			yield return 0;
			time++;
		}
		while (!m_IsActEnd)
		{
			yield return 0;
		}
		m_PgNo = 1;
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinLoginRoulette>();
	}

	private IEnumerator MichiruRun()
	{
		m_IsRun = true;
		int i = 0;
		while (i < m_RunAnim.Length)
		{
			m_Michiru.spriteName = m_RunAnim[i];
			yield return 0;
			yield return 0;
			// While the wheel runs, frames 4 to 9 repeat: at 9 the index resets to 3, the roulette
			// sound plays if not already playing, and the index moves on to 4. Each frame is held
			// for two updates.
			if (i == 9 && m_IsRun)
			{
				i = 3;
			}
			if (i == 3)
			{
				RouletteSEPlay();
			}
			i++;
		}
		int time = 0;
		while (15 > time)
		{
			yield return 0;
			time++;
		}
		m_IsActEnd = true;
	}

	public void OnTapStart()
	{
		StartCoroutine("CommRoulette");
	}

	public void OnTapStop()
	{
		m_IsStop = true;
	}

	private void SetRouletteSprite(List<MenuDataLoginBonus.RouletteAward> _dt)
	{
		int value = 0;
		int value2 = 0;
		List<MenuDataLoginBonus.RouletteAward> list = _dt.FindAll((MenuDataLoginBonus.RouletteAward x) => x.Kind == NWLoginBonus.AwardType.GOLD);
		for (int i = 0; i < list.Count; i++)
		{
			// Keeps the highest gold amount in value and a later smaller one in value2; a new
			// maximum does not push the old one into value2. Example: amounts 100, 500, 300 give
			// 500 and 300.
			if (value == 0 || value < list[i].Num)
			{
				value = list[i].Num;
			}
			else if (value2 == 0 || value2 < list[i].Num)
			{
				value2 = list[i].Num;
			}
		}
		if (m_SprList == null)
		{
			m_SprList = new List<PltLoginRoulette>();
		}
		for (int j = 0; j < _dt.Count; j++)
		{
			if (m_SprList.Count <= j)
			{
				CreatePltPrize(j);
			}
			int kindType = 0;
			// Marks compare Num only, so any award with a matching amount gets one; value2 is
			// checked last and wins when both match.
			if (value == _dt[j].Num)
			{
				kindType = 2;
			}
			if (value2 == _dt[j].Num)
			{
				kindType = 1;
			}
			m_SprList[j].OnInit(j, _dt[j], kindType);
		}
	}

	private void CreatePltPrize(int index)
	{
		// Plates are children of the wheel object, so they turn with it.
		GameObject gameObject = NGUITools.AddChild(m_Roulette, PrizeBase);
		gameObject.name = PrizeBase.name + index.ToString();
		PltLoginRoulette component = gameObject.GetComponent<PltLoginRoulette>();
		m_SprList.Add(component);
	}

	private IEnumerator CommRoulette()
	{
		GHData.Doc.DailyPlay();
		RouletteInit();
		m_IsPrize = true;
		yield break;
	}
}
