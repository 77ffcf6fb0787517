/*
 * Represents one row of the exchange list: it shows the gold amount, the coin cost and an optional
 * bonus label for a TsvRecExchange record, and checks every frame whether the user's coins cover
 * the cost. ListGoldConvert creates the plate, calls OnInit with a record and receives taps
 * through OpenGoldConvConf. A tap first passes the cost to GHData.Doc, and WinGoldConvert reads it
 * back when it opens.
 */
using System;
using UnityEngine;


public class PltGoldConvert : PlateBase
{
	public EventDelegate.Callback OpenGoldConvConf;

	GameObject m_SprShadow;
	GameObject m_LblGold;
	GameObject m_LblOtoku;

	private int m_UseJewel;
	private bool m_IsEnable = false;

	private BoxCollider2D m_Collider;


	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Searches all children, inactive ones included, by name; if several share a name, the
		// last one found wins.
		UISprite[] uiSpr = gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < uiSpr.Length; i++)
		{
			if (uiSpr[i].name.Equals("BaseShadow"))
			{
				m_SprShadow = uiSpr[i].gameObject;
			}
		}

		UILabel[] uiLbl = gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < uiLbl.Length; i++)
		{
			if (uiLbl[i].name.Equals("LblOtoku"))
			{
				m_LblOtoku = uiLbl[i].gameObject;
			}
			else if (uiLbl[i].name.Equals("LblGold"))
			{
				m_LblGold = uiLbl[i].gameObject;
			}
		}
	}

	void OnEnable()
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// ボタンの有効・無効判定
		SetEnable();
	}

	private void SetEnable()
	{
		// The plate is affordable when its cost is at most the user's coins; for example, a cost
		// of 50 with 49 coins is not affordable.
		if (m_UseJewel <= MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin())
		{
			// 購入可能の場合
			if (!m_IsEnable)
			{
				m_SprShadow.SetActive(false);
			}

			m_IsEnable = true;
		}
		else
		{
			// 購入不可能の場合
			if (m_IsEnable)
			{
				m_SprShadow.SetActive(true);
			}

			m_IsEnable = false;
		}

		if (m_Collider != null)
		{
			// The dummy collider is enabled only while the plate cannot be afforded.
			m_Collider.enabled = !m_IsEnable;
		}
	}

	/// <summary>
	/// プレートが押せるか判定する
	/// 
	/// bool型を返す処理はボタンに設定可能な関数群
	/// カスタマイズすることで、決まった形にも使用出来る
	/// </summary>
	/// <returns></returns>
	public bool IsEnable()
	{
		return m_IsEnable;
	}

	/// <summary>
	/// プレート初期化に使用する関数群
	/// </summary>
	/// <param name="tsvRecExc"></param>
	public void OnInit(TsvRecExchange tsvRecExc)
	{
		m_UseJewel = tsvRecExc.Jewel;

		SetLabelText("LblGold", tsvRecExc.Gold.ToString("#,0"));
		SetLabelText("LblJewel", m_UseJewel + "個");

		// 正規表現をつかってお得かどうか判定
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
		// Keeps only the digits, so "10%" parses to 10 and the label reads "+10%お得!"; if no
		// positive number is left, the bonus label is hidden and the gold label moves to y 0.
		string str = regex.Replace(tsvRecExc.Discount, String.Empty);

		int discount;
		if (int.TryParse(str, out discount) && discount > 0)
		{
			m_LblOtoku.SetActive(true);
			SetLabelText("LblOtoku", "+" + tsvRecExc.Discount + "お得!");
		}
		else
		{
			m_LblOtoku.SetActive(false);
			m_LblGold.transform.localPosition = new Vector3(m_LblGold.transform.localPosition.x, 0);
		}

		// The collider is looked up on the first OnInit; before that, SetEnable skips it.
		if (m_Collider == null)
		{
			GameObject dummy = transform.FindChild("BtnDummy").gameObject;
			m_Collider = dummy.gameObject.GetComponent<BoxCollider2D>();
		}

		SetEnable();

		// m_ButtonListをつかってる場合はボタンの初期化が必要
		if (ReferenceEquals(m_ButtonList, null))
		{
			return;
		}

		// タップ時の処理
		SetBtnLink(name, OnTapPlate, null);

		// プレートボタンが発動可能か判定
		SetAllBtnValidEvent(IsEnable);

		// プレートのボタンセットは終了したのでコール
		BtnInitEnd();
	}

	/// <summary>
	/// クリック時の登録
	/// </summary>
	/// <param name="tapcall"></param>
	/// <param name="valcall"></param>
	public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall)
	{
		SetBtnLink(name, tapcall, valcall);
	}

	/// <summary>
	/// プレートのオンタップ時の処理
	/// </summary>
	public void OnTapPlate()
	{
		// The cost is stored before the callback so the window that opens can read it.
		GHData.Doc.GoldConvertUseJewelSet(m_UseJewel);

		if (OpenGoldConvConf != null)
		{
			OpenGoldConvConf();
		}
	}
}
