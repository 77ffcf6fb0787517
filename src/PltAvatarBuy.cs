/*
 * Shows one avatar set as a shop plate: OnInit turns a set number into an "AVT_S_###" id, reads
 * the set from the TSV table, checks whether all its parts are owned and styles the plate for
 * limited-time sale and price. Tapping stores the set id in GHData.Doc and calls ChangeAvatar, and
 * also OpenAvatarBuy when the set is not owned. SetPurchased switches the plate to sold out after
 * a purchase.
 */
using System;
using UnityEngine;

public class PltAvatarBuy : PlateBase
{
	public EventDelegate.Callback OpenAvatarBuy;
	public EventDelegate.Callback ChangeAvatar;
	private string m_Id;
	private GameObject m_SprEx; 
	private GameObject m_SprJewel;
	private GameObject m_LblSoldOut;
	private ButtonBase m_Plt;
	private UILabel m_LblDate;
	private bool IsPurchased;
	/// <summary>
	/// Index 0 is the normal plate sprite, index 1 the limited-time one.
	/// </summary>
	private readonly string[] pltname = 
	{
		"Button2_Blue",
		"Button2_Green",
	};

	public string ID
	{
		get
		{
			return m_Id;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		//スプライト取得
		UISprite[] spr = this.gameObject.GetComponentsInChildren<UISprite>(true);
		// Child sprites are matched by exact name; SprEx and sprJewel must both exist for OnEnable
		// and OnInit to work.
		for(int i = 0; i < spr.Length; i++)
		{
			if(spr[i].name.Equals("SprEx"))
			{
				m_SprEx = spr[i].gameObject;
			}
			if(spr[i].name.Equals("sprJewel"))
			{
				m_SprJewel = spr[i].gameObject;
			}
		}
		//ラベル取得
		foreach(UILabel lbl in m_LabelList)
		{
			if(lbl.name.Equals("LblSoldOut"))
			{
				m_LblSoldOut = lbl.gameObject;
			}
			if(lbl.name.Equals("LblDate"))
			{
				m_LblDate = lbl;
			}
		}
		//ボタン取得
		m_Plt = this.gameObject.GetComponent<ButtonBase>();
	}

	private void OnEnable()
	{
		//前もって新着を無効に
		m_SprEx.SetActive(false);
		// Reapplies the owned state kept in IsPurchased each time the plate is shown again.
		m_LblSoldOut.SetActive(IsPurchased);
		m_SprJewel.SetActive(!IsPurchased);
	}

	public void OnInit(int id)
	{
		//PlateとしてのIDを作成
		m_Id = string.Format("AVT_S_{0:000}", id);
		//データを取得(TSV)
		TsvRecAvatarSet dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().Find(m_Id);
		//購入可能かどうか確認するために、所持パーツを確認
		int head = StringConvert.GetSym2Int(dt.AvatarIdHead, "AVT_", 0);
		int top = StringConvert.GetSym2Int(dt.AvatarIdBody, "AVT_", 0);
		int bottom = StringConvert.GetSym2Int(dt.AvatarIdLeg, "AVT_", 0);
		IsPurchased = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().IsSetPurchased(head, top, bottom);
		m_Plt.SetBtnSprite(pltname[0]);
		m_LblDate.gameObject.SetActive(false);

		//期間限定確認
		MenuDataAvatar.AvatarProduct tdt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().FindProduct(id);
		// Limited sets use the second sprite and show SaleEnd in the date label; other sets keep
		// the default sprite with the label hidden.
		if(tdt.LimitedProducts )
		{
			m_Plt.SetBtnSprite(pltname[1]);
			m_LblDate.text = tdt.SaleEnd;
			m_LblDate.gameObject.SetActive(true);
		}

		//ラベル登録
		SetLabelText("LblName", dt.Name);
		string price = dt.Price.ToString();
		// A zero or negative price shows "無料" instead of a number.
		if(dt.Price <= 0)
		{
			price = "無料";
		}
		SetLabelText("LblPrice", price);
		m_SprEx.SetActive(false);
		m_LblSoldOut.SetActive(IsPurchased);
		m_SprJewel.SetActive(!IsPurchased);

		//プレートが無効な場合はボタン登録出来ないようにする
		if(m_ButtonList == null)
		{
			return;
		}
		//ボタン登録
		SetBtnLink(this.gameObject.name, new EventDelegate.Callback(OnTapPlate));

		//すべてのボタンの登録後に(basic系のみ)
		BtnInitEnd();
	}


	//プレート確認
	public void OnTapPlate()
	{
		GHData.Doc.AvatarSetIDSet(m_Id);
		ChangeAvatar();

		// Owned sets only change the preview; unowned ones also open the purchase window.
		if(!IsPurchased)
		{
			OpenAvatarBuy();
		}
	}

	public void SetPurchased()
	{
		IsPurchased = true;

		m_LblSoldOut.SetActive(IsPurchased);
		m_SprJewel.SetActive(!IsPurchased);
	}

}
