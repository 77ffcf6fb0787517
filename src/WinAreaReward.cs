/*
 * Shows the area-clear rewards in up to three icon slots with a summary label, then closes itself.
 * Start builds the slots and calls OnOpen. OnOpen walks the reward list, letting SetRewardIcon
 * fill each slot and merge the display names, then sends a Tapjoy area-bonus event with the jewel
 * total. Update closes the window after 60 frames, or on a click or the back key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//エリアクリア報酬
public class WinAreaReward : MenuBase
{
	private class RewardIcon
	{
		public UISprite Icon = null;
		public UISprite Shadow = null;

		public void SetActive(bool vis, bool shadowvis = false)
		{
			this.Icon.gameObject.SetActive(vis);
			this.Shadow.gameObject.SetActive(shadowvis);
		}
	}

	/// <summary>
	/// There are three slots, filled in list order; list entries past the third get no icon.
	/// </summary>
	private RewardIcon[] m_IconList = new RewardIcon[3];
	public List<UIAtlas> m_AtlasList;

	public UIGrid Grid;

	/// <summary>
	/// 自動クローズタイミング.
	/// </summary>
	private int time = 0;

	/// <summary>
	/// Looks up SprIcon0, SprIcon1 or SprIcon2 under the grid, and the SprShadow child under that
	/// icon.
	/// </summary>
	private RewardIcon InitRewardIcon(int index, GameObject parent)
	{
		var ri = new RewardIcon();
		ri.Icon = FindAny<UISprite>("SprIcon" + index, parent);
		ri.Shadow = FindAny<UISprite>("SprShadow", ri.Icon.gameObject);
		return ri;
	}

	protected override void Start()
	{
		for (int i = 0; i < m_IconList.Length; i++)
		{
			m_IconList[i] = InitRewardIcon(i, Grid.gameObject);
			m_IconList[i].SetActive(false);
		}

		OnOpen();
	}

	protected override void OnOpen()
	{
		time = 0;		//表示してから自動でクローズするために必要

		// Sums jewel rewards only, because SetRewardIcon returns true only for JEWEL; the total
		// goes into the Tapjoy event.
		var all_num = 0;

		var list = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().GetDataAll_Reward();

		//リストが空なら警告
		if (list.Count <= 0)
		{
			// With an empty list, the label gets a fixed three-jewel message and slots 1 and 2 are
			// hidden.
			DebugCommon.LogWarning("AreaReward Data is None.");
			this.SetLabelText("LblInfo", "宝石\n 3個ゲット♪");
			m_IconList[1].SetActive(false);
			m_IconList[2].SetActive(false);
			Grid.Reposition();
			return;
		}

		var text = string.Empty;
		var item_name = string.Empty;		//アイテムはまとめて表示する　判定用

		var itemGotNum = 0;		//報酬数を足して表示(itemのみ)

		//データに応じてアイコンを設定
		for (var i = 0; i < list.Count; i++)
		{
			if (SetRewardIcon(i, list[i],ref item_name))
			{
				all_num += list[i].ItemNum;
			}

			if (!item_name.Equals("none"))
			{
				itemGotNum += list[i].ItemNum;
			}

			// Two GOLD entries of 100 and 200 that share a view name give that name and 300. Once
			// two different names meet, item_name becomes "none" and this text is replaced below.
			text = item_name + "\n" + itemGotNum + "個ゲット♪";
		}

		if (item_name.Equals("none"))
		{
			text = "ボーナスアイテム\nゲット♪";
		}

		this.SetLabelText("LblInfo", text);
		Grid.Reposition();

		{
			var stageno = GameStageData.Instance.AreaID;
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventGame(TapjoyManager.EventKind.GAME_AREA_BONUS, stageno, all_num, 0);
		}

	}

	private void OnEnable()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_Fanfare", 0.5f);
	}

	private void Update()
	{
		if (!IsEnable())
		{
			return;
		}

		// タイムカウント
		time++;
		// This counts frames, not seconds, so the delay depends on the frame rate.
		if(time > 60)
		{
			OnTapClose();
		}

		// どこでもいいから押したら閉じる
		if(Input.GetMouseButtonDown(0))
		{
			OnTapClose();
		}

		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		// The back key closes the window only when no system popup, jewel purchase or
		// communication is active and the window has finished sliding.
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return;
		}

		if (GHData.Doc.IsJewelBuy())
		{
			return;
		}

		if (IsComm())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		OnTapClose();
	}

	// 報酬のアイコン設定処理
	private bool SetRewardIcon(int index, MenuDataArea.AreaReward AR,ref string itemname)
	{
		// 可視化上限に達したら即終了
		if (index >= m_IconList.Length)
		{
			return false;
		}

		// Reward kinds map to icon types; COIN is shown with the JEWEL icon. Unknown kinds hide
		// the slot and leave itemname unchanged.
		var type = (int)GHData.IconType.GOLD;

		//ルーレットと条件を同じにする
		var res = (NWEventList.RewardType)AR.Kind;
		switch (res)
		{
			case NWEventList.RewardType.GOLD:
				type = (int)GHData.IconType.GOLD;
				break;
			case NWEventList.RewardType.COIN:
				type = (int)GHData.IconType.JEWEL;
				break;
			case NWEventList.RewardType.BALL:
				type = (int)GHData.IconType.BALL;
				break;
			case NWEventList.RewardType.TICKET:
				type = (int)GHData.IconType.TICKET;
				break;
			case NWEventList.RewardType.ITEM:
				type = (int)GHData.IconType.ITEM;
				break;
			case NWEventList.RewardType.AVATAR:
				type = (int)GHData.IconType.AVATAR;
				break;
			default:
				m_IconList[index].SetActive(false);
				return false;
		}

		// 通常の報酬アイコン描画 ここから
		var gi = GHData.Doc.GetIconData((GHData.IconType)type, string.Empty, AR.ItemID);
		m_IconList[index].Icon.spriteName = gi.SpriteName;
		m_IconList[index].Icon.atlas = m_AtlasList[gi.AtlasNo];
		m_IconList[index].Icon.width = (int)gi.Size[(int)GHData.IconSize.Size_64].x;
		m_IconList[index].Icon.height = (int)gi.Size[(int)GHData.IconSize.Size_64].y;
		// The shadow is shown only for jewels.
		m_IconList[index].SetActive(true, type == (int)GHData.IconType.JEWEL);

		// itemname takes the first view name seen, and any different name sets it to "none".
		if (itemname.Equals(string.Empty))
		{
				itemname = gi.ViewName;
		}
		else if (!itemname.Equals(gi.ViewName))
		{
			//違う報酬が混ざったらnoneをとる
			itemname = "none";
		}
		return (type == (int)GHData.IconType.JEWEL);
	}

}
