/*
 * Holds the state of the in-game menu: which options are enabled, which item IDs are offered, and
 * what the player picked. `Init` must run first, because it creates the lists and loads the item
 * table that `Clear` and `EntryItem` use. Each `Setup*` method calls `Clear`, then sets the flags
 * for one situation. `SetupDefault` and the heart case then pass candidate items through
 * `EntryItem` and finish with `EntryItemClose`, which sorts them and publishes the IDs. The
 * `SelectWay*` and `Commit*` methods only record the player's choice, which callers read back
 * through the accessors.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameWorkUI
{
	/// <summary>
	/// The player's menu choice; `Clear` resets it to `None`.
	/// </summary>
	public enum SelectWayType
	{
		None,

		GiveUp,
		RetryGame,
		UseItem,
		LittleBreak,
	}

	[SerializeField]
	private bool m_EnableGameWindow;
	[SerializeField]
	private bool m_EnableFocusPlayer;
	[SerializeField]
	private bool m_EnableGiveUp;
	[SerializeField]
	private bool m_EnableRetryGame;
	[SerializeField]
	private bool m_EnableUseItem;

	[SerializeField]
	private List<int> m_ListItemID;

	/// <summary>
	/// Working list that `EntryItem` fills and `EntryItemClose` sorts; unlike the ID list it has no
	/// `SerializeField`.
	/// </summary>
	private List<ItemSort> m_ListItemSort;

	[SerializeField]
	private SelectWayType m_SelectWay;

	[SerializeField]
	private int m_UseItemID;

	/// <summary>
	/// Set only by `SelectPlayDouga`; `Clear` does not reset it.
	/// </summary>
	[SerializeField]
	private bool m_PlayDouga;

	private TsvTblItem m_TsvTblItem;

	/// <summary>
	/// 0 after `Clear`; `CommitAdMovieTapjoy` sets 1 and `CommitAdMovieFIVE` sets 2.
	/// </summary>
	[SerializeField]
	private int m_AdMovie;

	/////////////////////////////////////////////
	// 外部アクセッサ
	/////////////////////////////////////////////

	public SelectWayType SelectWay{ get { return m_SelectWay; } }
	public int UseItemID { get { return m_UseItemID; } }
	public bool PlayDouga { get { return m_PlayDouga; } }
	public int AdMovie { get { return m_AdMovie; } }

	/////////////////////////////////////////////
	// 外部インターフェース
	/////////////////////////////////////////////

	public void Init()
	{
		m_ListItemID = new List<int>();
		m_ListItemSort = new List<ItemSort>();
		m_TsvTblItem = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>();

		Clear();
	}

	public void Release()
	{
		m_ListItemID = null;
	}

	/// <summary>
	/// Resets the enable flags, selection, item ID and ad value, but leaves `m_EnableFocusPlayer`
	/// and `m_PlayDouga` unchanged.
	/// </summary>
	public void Clear()
	{
		m_ListItemID.Clear();
		m_ListItemSort.Clear();

		m_EnableGameWindow	= false;
		m_EnableGiveUp		= false;
		m_EnableRetryGame	= false;
		m_EnableUseItem		= false;

		m_SelectWay			= SelectWayType.None;
		m_UseItemID			= 0;

		m_AdMovie			= 0;

	}

	public bool IsEnableGameWindow()
	{
		return m_EnableGameWindow;
	}

	public bool IsEnableFocusPlayer()
	{
		return m_EnableFocusPlayer;
	}

	public bool IsEnableGiveUp()
	{
		return m_EnableGiveUp;
	}

	public bool IsEnableRetryGame()
	{
		return m_EnableRetryGame;
	}

	public bool IsEnableUseItem()
	{
		return m_EnableUseItem;
	}

	/// <summary>
	/// Returns the internal list itself. `EntryItemClose` clears and refills this same object, so a
	/// reference held by a caller shows later rebuilds.
	/// </summary>
	public List<int> GetListItemID()
	{
		return m_ListItemID;
	}

	public bool IsItemInvalid(int _ItemID)
	{
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.IsItemInvalid((GameDef.ItemType)_ItemID) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// An item counts as used when its affect value from the item work is above 0.
	/// </summary>
	public bool IsItemUsed(int _ItemID)
	{
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect((GameDef.ItemType)_ItemID) > 0 )
		{
			return true;
		}
		return false;
	}

	public void SelectWayGiveUp()
	{
		m_SelectWay	= SelectWayType.GiveUp;
	}

	public void SelectWayRetryGame()
	{
		m_SelectWay	= SelectWayType.RetryGame;
	}

	/// <summary>
	/// Stores the chosen item ID together with the choice; `UseItemID` reads it back.
	/// </summary>
	public void SelectWayUseItem( int _UseItemID )
	{
		m_SelectWay	= SelectWayType.UseItem;
		m_UseItemID	= _UseItemID;
	}

	public void SelectWayLittleBreak()
	{
		m_SelectWay	= SelectWayType.LittleBreak;
	}

	public void SelectPlayDouga()
	{
		m_PlayDouga = true;
	}

	public void CommitAdMovieTapjoy()
	{
		m_AdMovie	= 1;
	}
	public void CommitAdMovieFIVE()
	{
		m_AdMovie	= 2;
	}

	public void Disable()
	{
		m_EnableGameWindow	= false;
	}

	public void SetEnableFocusPlayer( bool flag )
	{
		m_EnableFocusPlayer = flag;
	}

	/// <summary>
	/// Retry is offered only from stage 2 up, so StageID 1 gives false. Every item from I_002 to
	/// I_020 is offered to `EntryItem`, which may skip it, before the list is sorted.
	/// </summary>
	public void SetupDefault()
	{
		Clear();

		m_EnableGameWindow	= true;
		m_EnableGiveUp		= true;
		m_EnableRetryGame	= GameStageData.Instance.StageID > 1;
		m_EnableUseItem		= true;

		EntryItem( GameDef.ItemType.I_002 );
		EntryItem( GameDef.ItemType.I_003 );
		EntryItem( GameDef.ItemType.I_004 );
		EntryItem( GameDef.ItemType.I_005 );
		EntryItem( GameDef.ItemType.I_006 );
		EntryItem( GameDef.ItemType.I_007 );
		EntryItem( GameDef.ItemType.I_008 );
		EntryItem( GameDef.ItemType.I_009 );
		EntryItem( GameDef.ItemType.I_010 );
		EntryItem( GameDef.ItemType.I_011 );
		EntryItem( GameDef.ItemType.I_012 );
		EntryItem( GameDef.ItemType.I_013 );
		EntryItem( GameDef.ItemType.I_014 );
		EntryItem( GameDef.ItemType.I_015 );
		EntryItem( GameDef.ItemType.I_016 );
		EntryItem( GameDef.ItemType.I_017 );
		EntryItem( GameDef.ItemType.I_018 );
		EntryItem( GameDef.ItemType.I_019 );
		EntryItem( GameDef.ItemType.I_020 );

		EntryItemClose();

	}

	/// <summary>
	/// Turn and time game-overs hide the game window and offer no items, only give-up and, past
	/// stage 1, retry.
	/// </summary>
	public void SetupGameOverByTurn()
	{
		Clear();
		m_EnableGameWindow		= false;
		m_EnableGiveUp			= true;
		m_EnableRetryGame		= GameStageData.Instance.StageID > 1;
		m_EnableUseItem			= false;
	}

	public void SetupGameOverByTime()
	{
		Clear();
		m_EnableGameWindow		= false;
		m_EnableGiveUp			= true;
		m_EnableRetryGame		= GameStageData.Instance.StageID > 1;
		m_EnableUseItem			= false;
	}

	/// <summary>
	/// Items are offered only when the rule is not `MinimumHeart`, and then only I_011, still
	/// subject to `EntryItem`'s filters.
	/// </summary>
	public void SetupGameOverByHeart()
	{
		Clear();
		m_EnableGameWindow		= false;
		m_EnableGiveUp			= true;
		m_EnableRetryGame		= GameStageData.Instance.StageID > 1;
		if(GameStageData.Instance.GameRule!=GameDef.GameRuleType.MinimumHeart){
			m_EnableUseItem			= true;
			EntryItem( GameDef.ItemType.I_011 );
			EntryItemClose();
		}
	}

	/////////////////////////////////////////////
	// 内部メソッド
	/////////////////////////////////////////////

	private class ItemSort
	{
		public int	m_ItemID;
		public int	m_Order;
	}

	/// <summary>
	/// In the tutorial, without item permission, only I_002 passes. Items rejected by
	/// `IsItemInvalidExplicit` are dropped. The table key pads the enum value to at least two
	/// digits, so a value of 5 gives "I_05". The found record supplies the display order.
	/// </summary>
	private void EntryItem( GameDef.ItemType _ItemID )
	{

		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() &&
			!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() &&
			_ItemID != GameDef.ItemType.I_002
		){
			return;
		}

		if( IsItemInvalidExplicit( _ItemID ) )
		{
			return;
		}

		TsvRecItem rec = m_TsvTblItem.Find( "I_" + string.Format("{0:00}", (int)_ItemID) );

		ItemSort sort = new ItemSort();
		sort.m_ItemID	= (int)_ItemID;
		sort.m_Order	= rec.DisplayOrder;
		m_ListItemSort.Add(sort);

	}

	/// <summary>
	/// Sorts ascending by display order, but treats the item matching `GetKakinItemID` as order -1.
	/// That puts it ahead of items with order 0 or more: orders 3 and 1, with the first item
	/// matching, compare as -1 against 1. `List.Sort` is not stable, so items with equal order may
	/// come out in any order. The sorted IDs are then copied into `m_ListItemID`.
	/// </summary>
	private void EntryItemClose()
	{

		// 状態でソート
		m_ListItemSort.Sort((a, b) =>
		{
			int aa = a.m_Order;
			int bb = b.m_Order;

			if( a.m_ItemID == (int) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetKakinItemID() )
			{
				aa = -1;
			}
			if( b.m_ItemID == (int) SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetKakinItemID() )
			{
				bb = -1;
			}

			return aa-bb;
		});

		m_ListItemID.Clear();
		foreach (ItemSort rec in m_ListItemSort)
		{
			m_ListItemID.Add( rec.m_ItemID );
		}

	}

	/// <summary>
	/// Returns true to exclude an item. Most items are excluded when their map gimmick is not
	/// found, and I_014 when its character is absent. I_011, I_012 and I_017 are excluded while the
	/// tutorial is active, and I_018 under the `TimeLimit` rule. I_002, I_003, I_016 and any
	/// unlisted type are never excluded here.
	/// </summary>
	private bool IsItemInvalidExplicit( GameDef.ItemType _ItemID )
	{

		switch( _ItemID )
		{
			case GameDef.ItemType.I_002:
				break;
			case GameDef.ItemType.I_003:
				break;

			// ギミック絡み

			case GameDef.ItemType.I_004:		// 霧ケ峰の羽衣
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_011 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_005:		// 猫の足跡
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_014 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_006:		// ワープ刺
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_013 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_007:		// プルート砲
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_015 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_008:		// 時計囃子
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_006 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_009:		// メフィスト組曲
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_004 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_010:		// コケコッコー羅針盤
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_007 ) )
				{
					return true;
				}
				break;

			// チュートリアル以外は無効

			case GameDef.ItemType.I_011:		// サカ★カス
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
				{
					return true;
				}
				break;
			case GameDef.ItemType.I_012:		// SVウソップエッグ
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
				{
					return true;
				}
				break;

			// ギミック絡み

			case GameDef.ItemType.I_013:		// チミッコールバズーカ
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_020 ) )
				{
					return true;
				}
				break;

			// キャラ絡み

			case GameDef.ItemType.I_014:		// シャーベットピース
				if( !IsCharaExist( GameDef.MapObjChara.C_202 ) )
				{
					return true;
				}
				break;

			// ギミック絡み

			case GameDef.ItemType.I_015:		// 栗型サブマリンアーク
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_021 ) )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_016:
				break;

			case GameDef.ItemType.I_017:		// サイクロンボール
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_018:		// 超あんみつ盆栽
				if( GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit )
				{
					return true;
				}
				break;

			case GameDef.ItemType.I_019:
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_024 ) ){
					return true;
				}
				break;

			case GameDef.ItemType.I_020:
				if( !IsGimmickExist( GameDef.MapObjGimmick.G_025 ) ){
					return true;
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// `FindGimmickAtrID` gives a negative value when the gimmick is not on the map.
	/// </summary>
	private bool IsGimmickExist( GameDef.MapObjGimmick _Gimmick )
	{
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.FindGimmickAtrID( _Gimmick ) < 0 )
		{
			return false;
		}
		return true;
	}

	private bool IsCharaExist( GameDef.MapObjChara _Chara )
	{
		return SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.IsCharaExist( _Chara );
	}

}
