/*
 * Shows the reward window for a cleared event. OnOpen picks one of three sources: capsule rewards,
 * then common rewards, then the selected event record. It fills up to three icon slots through the
 * overloads of SetRewardIcon, one per reward data type. Each overload maps its reward kind to an
 * icon type, looks up the icon data, moves the icon group by slot index, and merges item names
 * into one label. Capsule and common rewards are cleared from GHData once shown, and closing the
 * window resets the area and level selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static NWEventList;

//*****************************************************************************
//  アイテム取得ウィンドウ
//*****************************************************************************
public class WinEventAward : MenuBase
{
	// アイコンアトラスリスト
	public List<UIAtlas> m_AtlasList;

	private RewardIcon[] m_SpriteList;
	private GameObject RewardParent;

	//*************************************************************************
	//  変数
	//*************************************************************************
	public enum TYPE
	{
		EVENT_DEF = 0,
		EVENT_COUPON,
		NORMAL_DEF,
	}
	/// <summary>
	/// Chosen anew on each OnOpen; a capsule reward wins over a common reward, and the event record
	/// is the fallback.
	/// </summary>
	private TYPE m_Type;

	//Avatar SetList
	private readonly SPAvatar[] SPAData = new SPAvatar[]{
		new SPAvatar(18,"EventGift01",new Vector2(242,308)),
		new SPAvatar(20,"EventGift02",new Vector2(242,308)),
		new SPAvatar(21,"EventGift03",new Vector2(242,308)),
	};

	class SPAvatar
	{
		public int AvatarSetID;
		public string spriteName;
		public Vector2 spriteSize;

		public SPAvatar(int _id,string _name,Vector2 _size)
		{
			this.AvatarSetID = _id;
			this.spriteName = _name;
			this.spriteSize = _size;
		}
	}

	/// <summary>
	/// Linear search returning the first entry with a matching set id, or null when none matches.
	/// </summary>
	private SPAvatar CheckSpAvatar(int _id)
	{
		foreach(var array in SPAData)
		{
			if(array.AvatarSetID == _id)
			{
				return array;
			}
		}
		return null;
	}

	class RewardIcon
	{
		public UISprite Icon;
		public UISprite Shadow;
		
		/// <summary>
		/// The shadow is hidden unless asked for; callers show it only for jewel icons.
		/// </summary>
		public void SetActive(bool vis, bool shadowvis=false)
		{
			Icon.gameObject.SetActive(vis);
			Shadow.gameObject.SetActive(shadowvis);
		}
	}

	/// <summary>
	/// Position of the icon group, chosen by the index of the last icon drawn. Example: one reward
	/// leaves it at (0,118), and three rewards end at (0,90).
	/// </summary>
	private readonly Vector3[] ParentPos = new Vector3[]{
		new Vector3(0f, 118f, 0f),
		new Vector3(30f, 90f, 0f),
		new Vector3(0f, 90f, 0f)
	};
	
	//*************************************************************************
	//  開始
	//*************************************************************************
	protected override void Start()
	{
		base.Start();	
		// The icon slots must exist before OnOpen, which indexes m_SpriteList.
		SpriteInit();

		SetSyspopCheck();
		OnOpen();
		
		BtnInitEnd();
	}

	//*************************************************************************
	//  開幕
	//*************************************************************************
	protected override void OnOpen()
	{
		if (RewardParent == null)
		{
			RewardParent = FindObj("base/IconTop", this.gameObject);
		}

		m_Type = TYPE.EVENT_DEF;
		if (GHData.Doc.IsCapsuleReward())
		{
			m_Type = TYPE.EVENT_COUPON;
		}
		else if (GHData.Doc.IsCommonReward)
		{
			m_Type = TYPE.NORMAL_DEF;
		}
		
		string itemname = string.Empty;

		switch(m_Type)
		{
		default:
		case TYPE.EVENT_DEF:
		{
			int id = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);
			int lv = GHData.Doc.AreaLevelSelect();
			bool type = GHData.Doc.IsEventType().Equals(0);
			MenuDataEvent.Event data = MenuDataManager.Instance.GetMenuDataClass<MenuDataEvent>().FindData_Lv(id, lv, type);
		
			// All slots are hidden first, so slots left over from an earlier reward set do not
			// stay visible.
			for (int i = 0; i < m_SpriteList.Length; i++)
			{
				m_SpriteList[i].SetActive(false);
			}

			for (int i = 0; i < data.Reward.Count; i++)
			{
				// Stops at the first special avatar, so icons after it are not drawn.
				if (SetRewardIcon(i, data.Reward[i], ref itemname) )
				{
					break;
				}
			}
		}
			break;

		case TYPE.EVENT_COUPON:
		{
			List<NWGameRewardChoice.Result_info_record> result = GHData.Doc.CapsuleRewardGet();

			for (int i = 0; i < m_SpriteList.Length; i++)
			{
				m_SpriteList[i].SetActive(false);
			}
			
			for (int i = 0; i < result.Count; i++)
			{
				if (SetRewardIcon(i, result[i], ref itemname) )
				{
					break;
				}
			}

			if (result.Count > 0)
			{
				// Only the first capsule reward is reported, and only when there is at least one.
				SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventCoupon( TapjoyManager.EventKind.HOME_COUPON_CLEAR, StringConvert.GetInt(result[0].item_type, 0), StringConvert.GetInt(result[0].item_id, 0));
			}

			// Clearing the capsule rewards means the next OnOpen no longer takes the coupon
			// branch.
			GHData.Doc.CapsuleRewardClear();
		}
			break;

		case TYPE.NORMAL_DEF:
		{
			for (int i = 0; i < m_SpriteList.Length; i++)
			{
				m_SpriteList[i].SetActive(false);
			}

			// The return value is ignored here, so every common reward is drawn even after a
			// special avatar.
			for (int i = 0; i < GHData.Doc.LengthCommonReward; i++)
			{
				GHData.Reward result = GHData.Doc.GetCommonReward(i);
				SetRewardIcon(i, result, ref itemname);
			}
			GHData.Doc.IsCommonReward = false;

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("JG_Fanfare");
		}
			break;
		}

		// NGUI color tags: the item name is shown in red inside dark grey text.
		string text = "[333333][ff0000]" + itemname + "[-]をゲット！\nメッセージから\n受け取ろう！[-]";		
		SetLabelText("LblInfo",  text);
		
	}
	
	//*************************************************************************
	//  更新
	//*************************************************************************
	void Update()
	{		
		AndroidEscape();
	}
	
	//*************************************************************************
	//  リワードアイコン設定
	//*************************************************************************
	private bool SetRewardIcon(int index, MenuDataEvent.EventReward ev, ref string itemname)
	{
		bool avatar = false;

		// An index with no slot returns false and draws nothing, so rewards past the third are
		// skipped.
		RewardIcon spIcon = GetSprite(index);
		if (spIcon == null)
		{
			return avatar;
		}
		
		int type = 0;
		switch (ev.Type)
		{
		case RewardType.GOLD:
			type = (int) GHData.IconType.GOLD;
			break;
		case RewardType.COIN:
			type = (int) GHData.IconType.JEWEL;
			break;
		case RewardType.BALL:
			type = (int) GHData.IconType.BALL;
			break;
		case RewardType.TICKET:
			type = (int) GHData.IconType.TICKET;
			break;
		case RewardType.ITEM:
			type = (int) GHData.IconType.ITEM;
			break;
		case RewardType.AVATAR:
			type = (int) GHData.IconType.AVATAR;
			break;
		// Unknown reward kinds hide the slot and return without touching the name or position.
		default:
			spIcon.SetActive(false);
			return avatar;
		}

		GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType) type, string.Empty, ev.ID);

		if(type == (int) GHData.IconType.AVATAR)
		{
			// This overload takes the special avatar table from GHData, while the other two use
			// the local SPAData.
			GHData.SPAvatar sp = GHData.Doc.CheckSpAvatar(ev.ID);
			if(sp != null)
			{
				iconData.SpriteName = sp.spriteName;
				// Element 4 of Size is the one all overloads use for width and height, so the
				// override replaces it.
				iconData.Size[4] = sp.spriteSize;
				avatar = true;
			}
		}

		spIcon.Icon.spriteName = iconData.SpriteName;
		spIcon.Icon.atlas = m_AtlasList[iconData.AtlasNo];
		spIcon.Icon.width = (int) iconData.Size[4].x;
		spIcon.Icon.height = (int) iconData.Size[4].y ;			
		spIcon.SetActive(true, type.Equals((int) GHData.IconType.JEWEL));

		RewardParent.transform.localPosition = ParentPos[index];

		if (type == (int)GHData.IconType.AVATAR)
		{
			if (iconData.SpriteName == "icon_buy")
			{
				// The generic buy icon ignores the slot position and uses the avatar position and
				// size stored in GHData.
				RewardParent.transform.localPosition = new Vector3(GHData.Doc.m_IconAvatarPos.x, GHData.Doc.m_IconAvatarPos.y, 0);
				spIcon.Icon.width = (int)GHData.Doc.m_IconAvatarSize.x;
				spIcon.Icon.height = (int)GHData.Doc.m_IconAvatarSize.y;

			}

		}

		// The first reward sets the name; a later reward with a different name switches to a
		// generic label. Example: gold then gold keeps the gold name, while gold then ticket gives
		// the generic label.
		if (itemname.Equals(string.Empty))
		{
			itemname = iconData.ViewName;
		}
		else if (!itemname.Equals(iconData.ViewName))
		{
			itemname = "イベントクリア報酬";
		}

		return avatar;
	}

	private bool SetRewardIcon(int index, NWGameRewardChoice.Result_info_record rec, ref string itemname)
	{
		bool avatar = false;

		RewardIcon spIcon = GetSprite(index);
		if (spIcon == null)
		{
			return avatar;
		}

		// The capsule record keeps type and id as strings; a value that does not parse becomes 0.
		RewardType rew = (RewardType) StringConvert.GetInt(rec.item_type, 0);
		int id = StringConvert.GetInt(rec.item_id, 0);

		int type = 0;
		switch (rew)
		{
		case RewardType.GOLD:
			type = (int) GHData.IconType.GOLD;
			break;
		case RewardType.COIN:
			type = (int) GHData.IconType.JEWEL;
			break;
		case RewardType.BALL:
			type = (int) GHData.IconType.BALL;
			break;
		case RewardType.TICKET:
			type = (int) GHData.IconType.TICKET;
			break;
		case RewardType.ITEM:
			type = (int) GHData.IconType.ITEM;
			break;
		case RewardType.AVATAR:
			type = (int) GHData.IconType.AVATAR;
			break;
		default:
			spIcon.SetActive(false);
			return avatar;
		}

		GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType) type, string.Empty, id);

		if(type == (int) GHData.IconType.AVATAR)
		{
			SPAvatar sp = CheckSpAvatar(id);
			if(sp != null)
			{
				iconData.SpriteName = sp.spriteName;
				iconData.Size[4] = sp.spriteSize;
				avatar = true;
			}
		}

		spIcon.Icon.spriteName = iconData.SpriteName;
		spIcon.Icon.atlas = m_AtlasList[iconData.AtlasNo];
		spIcon.Icon.width = (int) iconData.Size[4].x;
		spIcon.Icon.height = (int) iconData.Size[4].y ;			
		spIcon.SetActive(true, type.Equals((int) GHData.IconType.JEWEL));
		
		RewardParent.transform.localPosition = ParentPos[index];

		if (itemname.Equals(string.Empty))
		{
			itemname = iconData.ViewName;
		}
		else if (!itemname.Equals(iconData.ViewName))
		{
			itemname = "イベントクリア報酬";
		}

		return avatar;
	}

	private bool SetRewardIcon(int index, GHData.Reward reward, ref string itemname)
	{
		bool avatar = false;

		RewardIcon spIcon = GetSprite(index);
		if (spIcon == null)
		{
			return avatar;
		}
		
		// The common reward's stored item type is cast to PresentType, so the mapping follows that
		// enum, not RewardType.
		GHData.PresentType rew = (GHData.PresentType) reward.m_ItemType;
		int id = reward.m_ItemID;
		
		int type = 0;
		switch (rew)
		{
		case GHData.PresentType.GOLD:
			type = (int) GHData.IconType.GOLD;
			break;
		case GHData.PresentType.COIN:
			type = (int) GHData.IconType.JEWEL;
			break;
		case GHData.PresentType.BALL:
			type = (int) GHData.IconType.BALL;
			break;
		case GHData.PresentType.TICKET:
			type = (int) GHData.IconType.TICKET;
			break;
		case GHData.PresentType.ITEM:
			type = (int) GHData.IconType.ITEM;
			break;
		case GHData.PresentType.AVATAR:
			type = (int) GHData.IconType.AVATAR;
			break;
		default:
			spIcon.SetActive(false);
			return avatar;
		}

		GHData.IconData iconData = GHData.Doc.GetIconData((GHData.IconType) type, string.Empty, id);

		if(type == (int) GHData.IconType.AVATAR)
		{
			SPAvatar sp = CheckSpAvatar(id);
			if(sp != null)
			{
				iconData.SpriteName = sp.spriteName;
				iconData.Size[4] = sp.spriteSize;
				avatar = true;
			}
		}
		
		spIcon.Icon.spriteName = iconData.SpriteName;
		spIcon.Icon.atlas = m_AtlasList[iconData.AtlasNo];
		spIcon.Icon.width = (int) iconData.Size[4].x;
		spIcon.Icon.height = (int) iconData.Size[4].y ;			
		spIcon.SetActive(true, type.Equals((int) GHData.IconType.JEWEL));
		
		RewardParent.transform.localPosition = ParentPos[index];

		if (itemname.Equals(string.Empty))
		{
			itemname = iconData.ViewName;
		}
		else if (!itemname.Equals(iconData.ViewName))
		{
			// This overload uses a shorter generic label than the two event overloads.
			itemname = "クリア報酬";
		}

		return avatar;
	}

	public override void OnTapClose()
	{
		GHData.Doc.AreaReset();		
		GHData.Doc.AreaLevelReset();
		base.OnTapClose();
	}
	
	private void SpriteInit()
	{		
		if (m_SpriteList == null)
		{
			m_SpriteList = new RewardIcon[3];
		}
		
		// The inactive children are searched as well. Each sprite whose name starts with "SprIcon"
		// fills the slot given by its numeric suffix, which must be 0 to 2, and needs a child
		// named SprShadow.
		UISprite[] ss = gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < ss.Length; i++)
		{
			if (!ss[i].name.StartsWith("SprIcon")) continue;
			RewardIcon spIcon = new RewardIcon();
			
			int nm = StringConvert.GetSym2Int(ss[i].name, "SprIcon", 0);
			
			spIcon.Icon = ss[i];
			spIcon.Shadow = ss[i].transform.FindChild("SprShadow").gameObject.GetComponent<UISprite>();
			m_SpriteList[nm] = spIcon;
		}
	}
	
	private void SetSpriteActive(int index, bool vis)
	{
		if (m_SpriteList == null) return;
		if (index >= m_SpriteList.Length) return;
		
		m_SpriteList[index].Icon.gameObject.SetActive(vis);
	}
	
	private RewardIcon GetSprite(int index)
	{
		if (m_SpriteList == null) return null;
		// Bounds guard for the three-slot array; a null result tells the SetRewardIcon overloads
		// to skip that index.
		if (index >= m_SpriteList.Length) return null;
		
		return m_SpriteList[index];
	}
}
