/*
 * Shows one owned avatar set or part in the dress-up list. OnInit stores the id and tab type,
 * fills the name and effect labels from the TSV tables and asks the IsEquipAvatar callback whether
 * the entry is already worn. SetPlateState turns that answer into an orange or blue plate and the
 * IsEquip flag. A tap on an unworn plate stores its id in GHData.Doc as a part or set selection
 * and calls ChangeAvatar, so both callbacks must be attached before OnInit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PltAvatarDressUp : PlateBase
{
	public EventDelegate.Callback ChangeAvatar;
	public delegate bool IsVisible(int[] val);
	public IsVisible IsEquipAvatar;
	private string m_Id;
	private ListAvatarDressUp.PageType m_Type;
	private GameObject m_SprEx; 
	private ButtonBase m_Plate;
	private bool IsEquip;
	/// <summary>
	/// Index 0 is the unequipped sprite, index 1 the equipped one.
	/// </summary>
	private readonly string[] btnname = 
	{
		"Button2_Blue",
		"Button2_Orange",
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
		m_SprEx = base.transform.FindChild("BtnSprAvatar/SprEx").gameObject;
		m_Plate = this.gameObject.GetComponent<ButtonBase>();
	}

	private void OnEnable()
	{
		//前もって新着を無効に
		m_SprEx.SetActive(false);
	}

	public void OnInit(string id, ListAvatarDressUp.PageType type)
	{
		IsEquip = false;
		m_Id = id;
		m_Type = type;
		if(m_Type != ListAvatarDressUp.PageType.Set)
		{
			Init_Parts();
		}
		else
		{
			Init_Set();
		}
		SetPlateState(IsEquip);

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
	private void Init_Set()
	{
		//データを取得(TSV)
		TsvRecAvatarSet dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().Find(m_Id);
		List<TsvRecAvatarParts> tdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().FindAvatarSet(dt.AvatarIdHead, dt.AvatarIdBody, dt.AvatarIdLeg);
		//装備可能か確認するために、装備しているパーツを確認
		int[] id = {StringConvert.GetSym2Int(dt.AvatarIdHead, "AVT_", 0),
			StringConvert.GetSym2Int(dt.AvatarIdBody, "AVT_", 0),
			StringConvert.GetSym2Int(dt.AvatarIdLeg, "AVT_", 0),};
		IsEquip = IsEquipAvatar(id);
		string exp = string.Empty;
		bool check = false;
		// Takes the explanation of the last part whose EffectID is not "AVT_E_001" and colours it
		// red; if every part has that id, the first part's text is shown in gray. Example: effects
		// [AVT_E_001, AVT_E_004, AVT_E_001] show part 1 in red.
		for(int i = 0; i < tdt.Count; i++)
		{
			if(tdt[i].EffectID.Equals("AVT_E_001"))
			{
				continue;
			}
			exp = tdt[i].Explain;
			check = true;
		}
		if(!check)
		{
			if(tdt.Count > 0)
			{
				exp = tdt[0].Explain;
			}
			SetLabelColor("LblEff", Color.gray);
		}
		else
		{
			SetLabelColor("LblEff", Color.red);
		}
		//ラベル登録
		SetLabelText("LblName", dt.Name);
		SetLabelText("LblEff", exp);
	}
	private void Init_Parts()
	{
		//データを取得(TSV)
		TsvRecAvatarParts dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>().Find(m_Id);
		//装備可能か確認するために、装備しているパーツを確認
		int[] id = {StringConvert.GetSym2Int(dt.Id, "AVT_", 0)};
		IsEquip = IsEquipAvatar(id);
		// Same colour rule as Init_Set, for a single part.
		if(dt.EffectID.Equals("AVT_E_001"))
		{
			SetLabelColor("LblEff", Color.gray);
		}
		else
		{
			SetLabelColor("LblEff", Color.red);
		}
		//ラベル登録
		SetLabelText("LblName", dt.Name);
		SetLabelText("LblEff", dt.Explain);
	}

	//プレート確認
	public void OnTapPlate()
	{
		// Taps on the plate already worn are ignored.
		if(IsEquip)
		{
			return;
		}
		if(m_Type != ListAvatarDressUp.PageType.Set)
		{
			GHData.Doc.AvatarIDSet(m_Id);
		}
		else
		{
			GHData.Doc.AvatarSetIDSet(m_Id);
		}
		ChangeAvatar();
	}

	public void SetPlateState(bool vis)
	{
		int num = 0;
		if(vis)
		{
			num = 1;
		}
		m_Plate.SetBtnSprite(btnname[num]);
		// Keeps IsEquip in step with the sprite, so a plate lit by ChangePlateState also ignores
		// taps.
		IsEquip = vis;
	}

	private void SetLabelColor(string lblname, Color _col)
	{
		if(m_LabelList == null)
		{
			return;
		}
		//空文字列は処理しない
		if(lblname.Equals(string.Empty))
		{
			return;
		}

		// Colours only the first label with that name and logs when none matches.
		foreach(UILabel lbl in m_LabelList)
		{
			if(!lbl.name.Equals(lblname))
			{
				continue;
			}
			else
			{
				lbl.color = _col;
				return;
			}
		}
		DebugCommon.Log("SetLabelColor [ " + lblname + " ] was not found.");
	}

	public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall)
	{
		// Binds to the button keyed by this plate's object name.
		SetBtnLink(this.gameObject.name, tapcall, valcall);
	}
}
