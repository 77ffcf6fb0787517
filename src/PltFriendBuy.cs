/*
 * Sets up a plate that offers one FriendType option for a stage. OnInit reads the stage record,
 * takes the price and friend count for the type, and checks whether the user's gold covers the
 * price. That result both shows a shadow over unaffordable plates and, through ValPlate, gates the
 * plate button. A tap stores the type's integer value with GHData.Doc.FriendTypeSet and then
 * invokes SelectPlate. Awake must run before OnInit, because OnInit uses the shadow and ButtonBase
 * that Awake caches.
 */
using UnityEngine;

public class PltFriendBuy : PlateBase
{
	public enum FriendType
	{
		AreaPlay,		// そのエリアでのプレイ上限
		None,			// フレンドタイムなし
		Small,			// 少：
		Medium,			// 中：
		Large,			// 多：
		Num,
	}

	public EventDelegate.Callback SelectPlate;

	private string m_ID;
	private FriendType m_Type;
	/// <summary>
	/// True when gold is at least the price; ValPlate returns it.
	/// </summary>
	private bool IsBuy;

	// Menu
	private GameObject m_Shadow;
	private ButtonBase m_Btn;

	protected override void Awake ()
	{
		base.Awake ();

		this.m_ID = string.Empty;
		this.m_Type = FriendType.AreaPlay;
		this.IsBuy = false;

		this.m_Shadow = base.transform.FindChild ("BackGround/SprShadow").gameObject;
		this.m_Btn = base.gameObject.GetComponent<ButtonBase> ();
	}

	public void OnInit (string stageID,FriendType type)
	{
		m_ID = stageID;
		m_Type = type;

		TsvRecStageList data = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>(false).Find(m_ID);

		// AreaPlay matches no case and None sets nothing beyond price 0, so both keep the
		// zero-count text.
		int pay = 0;
		string v = "0人";
		string t = "青春仲間と\n　一緒に運行開始";

		switch (m_Type)
		{
		case FriendType.None:
			pay = 0;
			break;
		case FriendType.Small:
			pay = data.FriendPrice_S;
			if (data.StageFriend_S > 0)
			{
				v = data.StageFriend_S + "人の";
			}
			break;
		case FriendType.Medium:
			pay = data.FriendPrice_M;
			if (data.StageFriend_M > 0)
			{
				v = data.StageFriend_M + "人の";
			}
			break;
		case FriendType.Large:
			pay = data.FriendPrice_L;
			if (data.StageFriend_L > 0)
			{
				v = data.StageFriend_L + "人の";
			}
			break;
		}

		// 人数が０なら、文章は変える
		if (v.Equals("0人"))
		{
			t = "青春仲間\n　ナシで運行開始";
		}

		IsBuy = ( SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().Gold() >= pay );

		// The format adds digit grouping, so 12000 shows as 12,000 in a culture that uses commas.
		SetLabelText ("LblPrice", string.Format ("{0:#,0}", pay));
		SetLabelText ("LblFriendNum", v);
		SetLabelText ("LblInfo", t);

		if (this.m_Shadow != null)
		{
			this.m_Shadow.SetActive (!IsBuy);
		}

		m_Btn.SetValidEvent (m_Btn.IsComm);
		m_Btn.SetValidEvent (m_Btn.IsSceneChange);
		m_Btn.SetValidEvent (m_Btn.IsSysPopShow);
		m_Btn.SetValidEvent (m_Btn.IsShare);
		m_Btn.SetValidEvent (m_Btn.IsTutorial);
		m_Btn.SetValidEvent (m_Btn.IsRestart);

		if (this.m_ButtonList == null)
		{
			return;
		}

		this.SetBtnLink(this.name, new EventDelegate.Callback(this.OnTapPlate), new ButtonBase.valid(ValPlate), false);
		this.BtnInitEnd();
	}
	
	public void OnTapPlate ()
	{
		GHData.Doc.FriendTypeSet ((int)this.m_Type);
		SelectPlate.Invoke ();
	}

	public bool ValPlate ()
	{
		return IsBuy;
	}

	public bool ValFriendBuy ()
	{
		// ポイントチェンジをしているなら制限、
		if (GHData.Doc.IsPointChange ())
		{
			return false;
		}

		// いずれかのウィンドウが開いているなら制限
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive ())
		{
			return false;
		}

		// テロップクラスが有効でない限りは制限
		if (!SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>())
		{
			return false;
		}
	
		return true;
	}
}
