/*
 * Tracks the item chosen for use in the current stage and the timed effects that items leave
 * behind, and moves both to and from the GameSave data. Setup reads a base value per item ID from
 * the item level table, and ExecItem uses those values to start an effect. A use runs UseItem,
 * then TransUseItem, which stamps a hash and spends the item, then either CommitUseItem or
 * RollBackUseItem; ImportStageHash drops an uncommitted use whose hash no longer matches the
 * stage. ReduceItemAffectByTurn counts effects down each turn and switches the linked gimmicks
 * back on when an effect runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameWorkItem
{
	/// <summary>
	/// One entry per item ID pairing it with a number: turns left in m_ItemAffectData, or the base
	/// value from the level table in m_ItemAffectOrigin.
	/// </summary>
	[Serializable]
	private class ItemAffectData
	{
		public GameDef.ItemType m_ItemID;

		public int m_Affect;
	}

	[SerializeField]
	private GameDef.ItemType m_UseItemID;

	[SerializeField]
	private bool m_UseItemCommit;

	/// <summary>
	/// Packed value built by TransUseItem and compared by ImportStageHash; zero means there is
	/// nothing to check.
	/// </summary>
	[SerializeField]
	private uint m_UseItemHash;

	[SerializeField]
	private bool m_UseItemBuy;

	/// <summary>
	/// Running effects, kept in SortAffect order; null after Init and Release until ImportNewGame
	/// or ImportSaveGame creates it, and every method that loops over it throws
	/// NullReferenceException until then.
	/// </summary>
	[SerializeField]
	private List<ItemAffectData> m_ItemAffectData;

	[SerializeField]
	private GameDef.ItemType m_GainKakinItemID;

	[SerializeField]
	private bool m_GainKakinItemAdded;

	/// <summary>
	/// Base value per item, filled by Setup; GetItemAffectLevel throws NullReferenceException if
	/// Setup has not run since Init or Release.
	/// </summary>
	[SerializeField]
	private List<ItemAffectData> m_ItemAffectOrigin;

	/// <summary>
	/// Both arrays have 21 slots indexed by the item ID's int value, so an ID outside 0..20 throws
	/// IndexOutOfRangeException in the Get/Add accessors.
	/// </summary>
	[SerializeField]
	private int[] m_UseItemCnt;

	[SerializeField]
	private int[] m_UseItemStage;

	[SerializeField]
	private int m_UseItem_017;

	public void Init()
	{
		m_UseItemID = GameDef.ItemType.I_000;
		m_UseItemCommit = false;
		m_UseItemHash = 0u;
		m_UseItemBuy = false;
		m_ItemAffectData = null;
		m_GainKakinItemID = GameDef.ItemType.I_000;
		m_GainKakinItemAdded = false;
		m_ItemAffectOrigin = null;
		// The import loops stop copying at 21 entries, so a save holding more entries logs an
		// error and the rest are dropped.
		m_UseItemCnt = new int[21];
		m_UseItemStage = new int[21];
	}

	public void Release()
	{
		m_ItemAffectData = null;
		m_ItemAffectOrigin = null;
	}

	public void Setup()
	{
		m_ItemAffectOrigin = new List<ItemAffectData>();
		for (int i = 0; i < 21; i++)
		{
			SetupItemAffectOrigin((GameDef.ItemType)i);
		}
	}

	/// <summary>
	/// Builds the table key from the item ID padded to two digits, e.g. item 7 gives "I_07". If the
	/// table or the row for that item and level is missing, no entry is added and
	/// GetItemAffectLevel falls back to 1.
	/// </summary>
	private void SetupItemAffectOrigin(GameDef.ItemType _ItemID)
	{
		string key = "I_" + string.Format("{0:00}", (int)_ItemID);
		int itemLevel = GetItemLevel(_ItemID);
		TsvTblItemLevelParam tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>(false);
		if (tsv == null)
		{
			return;
		}
		TsvRecItemLevelParam tsvRecItemLevelParam = tsv.FindItemIDAndLevel(key, itemLevel);
		if (tsvRecItemLevelParam != null)
		{
			ItemAffectData itemAffectData = new ItemAffectData();
			itemAffectData.m_ItemID = _ItemID;
			itemAffectData.m_Affect = tsvRecItemLevelParam.Value;
			m_ItemAffectOrigin.Add(itemAffectData);
		}
	}

	public void ImportNewGame()
	{
		m_ItemAffectData = new List<ItemAffectData>();
		GameSaveData getData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// Use counts are copied only when the saved StageID is above 1; otherwise they stay at the
		// zeros set by Init, and stage counts are never copied here.
		if (getData.StageID > 1)
		{
			for (int i = 0; i < getData.ItemUseCntNum(); i++)
			{
				if (i >= m_UseItemCnt.Length)
				{
					DebugCommon.LogError("セーブデータのアイテム情報がアプリ側の定義と食い違っている.");
					break;
				}
				m_UseItemCnt[i] = getData.ItemUseCntGet(i);
			}
		}
		m_UseItem_017 = getData.UseItem_017;
	}

	public void ImportSaveGame()
	{
		m_ItemAffectData = new List<ItemAffectData>();
		GameSaveData getData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// Each saved int holds two 8-bit fields read with one shared bit cursor, item ID first and
		// then the affect value, matching the order ExportSaveGame writes them.
		for (int i = 0; i < getData.UseItemNum(); i++)
		{
			int val = getData.UseItemGet(i);
			int bit = 0;
			int num = SaveDataBase.Bit2Int(val, 8, ref bit);
			int affectValue = SaveDataBase.Bit2Int(val, 8, ref bit);
			AddAffect((GameDef.ItemType)num, affectValue);
		}
		SortAffect();
		m_GainKakinItemID = (GameDef.ItemType)getData.GainKakinItemID;
		// UseItemID packs the item ID in the low 8 bits and the commit flag in bit 8; for example
		// 269 gives item 13 (269 & 0xFF) with commit true (269 & 0x100 is 256).
		m_UseItemID = (GameDef.ItemType)(getData.UseItemID & 0xFF);
		m_UseItemCommit = ((getData.UseItemID & 0x100) != 0);
		m_UseItemHash = (uint)getData.UseItemHash;
		m_UseItemBuy = (getData.UseItemBuy != 0);
		for (int j = 0; j < getData.ItemUseCntNum(); j++)
		{
			if (j >= m_UseItemCnt.Length)
			{
				DebugCommon.LogError("セーブデータのアイテム情報がアプリ側の定義と食い違っている.");
				break;
			}
			m_UseItemCnt[j] = getData.ItemUseCntGet(j);
		}
		for (int k = 0; k < getData.ItemUseStageNum(); k++)
		{
			if (k >= m_UseItemStage.Length)
			{
				DebugCommon.LogError("セーブデータのアイテム情報がアプリ側の定義と食い違っている.");
				break;
			}
			m_UseItemStage[k] = getData.ItemUseStageGet(k);
		}
		m_UseItem_017 = getData.UseItem_017;
	}

	/// <summary>
	/// Writes every field back in the encodings that ImportSaveGame reads, clearing each save list
	/// before refilling it so that entries are not duplicated.
	/// </summary>
	public void ExportSaveGame()
	{
		GameSaveData getData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		getData.UseItemClear();
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			int val = 0;
			int bit = 0;
			val |= SaveDataBase.Int2Bit((int)itemAffectDatum.m_ItemID, 8, ref bit);
			val |= SaveDataBase.Int2Bit(itemAffectDatum.m_Affect, 8, ref bit);
			getData.UseItemAdd(val);
		}
		getData.GainKakinItemID = (int)m_GainKakinItemID;
		// Reverse of the import split: item 13 committed gives 13 | 256 = 269.
		getData.UseItemID = ((int)m_UseItemID | ((!m_UseItemCommit) ? 
			0 : 256));
		getData.UseItemHash = (int)m_UseItemHash;
		getData.UseItemBuy = (m_UseItemBuy ? 1 : 0);
		getData.ItemUseCntClear();
		for (int i = 0; i < m_UseItemCnt.Length; i++)
		{
			getData.ItemUseCntAdd(m_UseItemCnt[i]);
		}
		getData.ItemUseStageClear();
		for (int j = 0; j < m_UseItemStage.Length; j++)
		{
			getData.ItemUseStageAdd(m_UseItemStage[j]);
		}
	}

	/// <summary>
	/// Same export as ExportSaveGame, then copies stage-use slot 17 into UseItem_017 only while the
	/// saved value is still 0, so a value that is already set is never overwritten.
	/// </summary>
	public void ExportSaveGameClear()
	{
		GameSaveData getData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		getData.UseItemClear();
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			int val = 0;
			int bit = 0;
			val |= SaveDataBase.Int2Bit((int)itemAffectDatum.m_ItemID, 8, ref bit);
			val |= SaveDataBase.Int2Bit(itemAffectDatum.m_Affect, 8, ref bit);
			getData.UseItemAdd(val);
		}
		getData.GainKakinItemID = (int)m_GainKakinItemID;
		getData.UseItemID = ((int)m_UseItemID | ((!m_UseItemCommit) ? 
			0 : 256));
		getData.UseItemHash = (int)m_UseItemHash;
		getData.UseItemBuy = (m_UseItemBuy ? 1 : 0);
		getData.ItemUseCntClear();
		for (int i = 0; i < m_UseItemCnt.Length; i++)
		{
			getData.ItemUseCntAdd(m_UseItemCnt[i]);
		}
		getData.ItemUseStageClear();
		for (int j = 0; j < m_UseItemStage.Length; j++)
		{
			getData.ItemUseStageAdd(m_UseItemStage[j]);
		}
		if (getData.UseItem_017 == 0)
		{
			getData.UseItem_017 = m_UseItemStage[17];
		}
	}

	/// <summary>
	/// Switches off the gimmicks of every listed item that still has a positive affect, for example
	/// after ImportSaveGame has rebuilt m_ItemAffectData.
	/// </summary>
	public void ApplyGimmickActive()
	{
		GameDef.ItemType itemType = GameDef.ItemType.I_008;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
		itemType = GameDef.ItemType.I_009;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
		itemType = GameDef.ItemType.I_010;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
		itemType = GameDef.ItemType.I_015;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
		itemType = GameDef.ItemType.I_019;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
		itemType = GameDef.ItemType.I_020;
		if (GetAffect(itemType) > 0)
		{
			SetGimmickActiveSwitch(itemType, false);
		}
	}

	/// <summary>
	/// Random.Range with int arguments excludes its upper bound, so the hash packs a random 1..127
	/// in bits 0-6, the item ID from bit 7 and a random 1..524287 from bit 12. For example randoms
	/// 5 and 3 with item 9 give 5 | 1152 | 12288 = 13445; the low random part is never 0, so the
	/// hash is never 0.
	/// </summary>
	public void TransUseItem(bool isBuy = false)
	{
		if (isBuy)
		{
			m_UseItemHash = (uint)UnityEngine.Random.Range(1, 128);
			m_UseItemHash |= (uint)((int)m_UseItemID << 7);
			m_UseItemHash |= (uint)(UnityEngine.Random.Range(1, 524288) << 12);
			m_UseItemBuy = isBuy;
		}
		else if (m_UseItemID == m_GainKakinItemID)
		{
			m_GainKakinItemID = GameDef.ItemType.I_000;
			m_UseItemHash = 0u;
			m_UseItemBuy = false;
		}
		else
		{
			m_UseItemHash = (uint)UnityEngine.Random.Range(1, 128);
			m_UseItemHash |= (uint)((int)m_UseItemID << 7);
			m_UseItemHash |= (uint)(UnityEngine.Random.Range(1, 524288) << 12);
			m_UseItemBuy = isBuy;
		}
		// A bought item is not taken from the menu inventory; otherwise one is removed, except
		// while a tutorial is running and its step is not Step_5.
		if (!isBuy && m_UseItemID > GameDef.ItemType.I_000)
		{
			if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsTutorial() || SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.IsTutorialStep(GameDef.TutorialStep.Step_5))
			{
				SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().ItemRemove((int)m_UseItemID, 1);
			}
		}
		AddUseItemGimmikCnt();
	}

	/// <summary>
	/// Committing clears the hash and buy flag, so ImportStageHash no longer rolls this use back.
	/// </summary>
	public void CommitUseItem()
	{
		m_UseItemCommit = true;
		m_UseItemHash = 0u;
		m_UseItemBuy = false;
	}

	public bool IsCommitUseItem()
	{
		return m_UseItemCommit;
	}

	public void RollBackUseItem()
	{
		m_UseItemID = GameDef.ItemType.I_000;
		m_UseItemCommit = false;
		m_UseItemHash = 0u;
		m_UseItemBuy = false;
	}

	/// <summary>
	/// Runs only for an uncommitted item with a nonzero hash, and compares it with the stage hash
	/// that matches how the item was obtained; on a mismatch the item is treated as unused, while
	/// the commit flag stays false.
	/// </summary>
	public void ImportStageHash()
	{
		if (m_UseItemID != 0 && !m_UseItemCommit && m_UseItemHash != 0)
		{
			uint itemUseHash = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageHash.ItemUseHash;
			if (m_UseItemBuy)
			{
				itemUseHash = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkStageHash.ItemBuyHash;
			}
			if (m_UseItemHash != itemUseHash)
			{
				DebugCommon.LogWarning("未コミット使用アイテムハッシュ値不一致." + m_UseItemHash + "," + itemUseHash + "\nこのアイテムは使用されていないと判断します。");
				m_UseItemID = GameDef.ItemType.I_000;
				m_UseItemHash = 0u;
				m_UseItemBuy = false;
			}
		}
	}

	public void UseItem(GameDef.ItemType _UseItemID)
	{
		m_UseItemID = _UseItemID;
		m_UseItemCommit = false;
	}

	/// <summary>
	/// A second gain logs an error but still replaces the first ID.
	/// </summary>
	public void GainKakinItem(GameDef.ItemType _GainKakinItemID)
	{
		if (m_GainKakinItemID != 0)
		{
			DebugCommon.LogError("duplicate GainKakinItemID.");
		}
		m_GainKakinItemID = _GainKakinItemID;
	}

	public GameDef.ItemType GetKakinItemID()
	{
		return m_GainKakinItemID;
	}

	/// <summary>
	/// m_GainKakinItemAdded makes this add the item at most once between calls to Init, however
	/// many times it is called.
	/// </summary>
	public void AddMenuData_GainKakinItem()
	{
		if (m_GainKakinItemID == GameDef.ItemType.I_000)
		{
			return;
		}
		if (m_GainKakinItemAdded)
		{
			return;
		}
		DebugCommon.Log("拾った課金アイテムをメニューデータに計上.");
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().ItemAdd((int)m_GainKakinItemID, 1);
		m_GainKakinItemAdded = true;
	}

	/// <summary>
	/// The value passed to each effect comes from the level table through GetItemAffectLevel. Items
	/// that call AddAffect start a timed entry, which ReduceItemAffectByTurn later counts down;
	/// I_004 and I_012 do nothing here.
	/// </summary>
	public void ExecItem()
	{
		int itemAffectLevel = GetItemAffectLevel(m_UseItemID);
		switch (m_UseItemID)
		{
		case GameDef.ItemType.I_017:
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartInsertItemChara(itemAffectLevel);
			break;
		case GameDef.ItemType.I_004:
			break;
		case GameDef.ItemType.I_012:
			break;
		case GameDef.ItemType.I_014:
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemFukiya();
			break;
		case GameDef.ItemType.I_002:
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemJishaku();
			// AddAffect overwrites an existing entry for the same ID, logging a warning if its
			// value was still nonzero.
			AddAffect(m_UseItemID, itemAffectLevel);
			break;
		case GameDef.ItemType.I_003:
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemMegaphone(itemAffectLevel);
			break;
		case GameDef.ItemType.I_005:
		case GameDef.ItemType.I_006:
		case GameDef.ItemType.I_008:
		case GameDef.ItemType.I_009:
		case GameDef.ItemType.I_010:
		case GameDef.ItemType.I_015:
		case GameDef.ItemType.I_016:
		case GameDef.ItemType.I_019:
		case GameDef.ItemType.I_020:
			AddAffect(m_UseItemID, itemAffectLevel);
			break;
		case GameDef.ItemType.I_007:
			AddAffect(m_UseItemID, itemAffectLevel);
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemGoggle();
			break;
		case GameDef.ItemType.I_013:
			AddAffect(m_UseItemID, itemAffectLevel);
			SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartItemDogFood();
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnSet(itemAffectLevel);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkDog.DogWaitTurnMaxSet(itemAffectLevel);
			break;
		case GameDef.ItemType.I_018:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddTurnRemain(itemAffectLevel);
			break;
		case GameDef.ItemType.I_011:
			// IsAffectKaifuku decides whether the value can be applied; if not, only an error is
			// logged and nothing changes.
			if (!IsAffectKaifuku(itemAffectLevel))
			{
				DebugCommon.LogError(string.Empty + m_UseItemID + "は効果が無いですよ！");
			}
			else
			{
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.ApplyKaifuku(itemAffectLevel);
				SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().StartKaifuku();
			}
			break;
		case GameDef.ItemType.I_001:
			DebugCommon.LogError(string.Empty + m_UseItemID + "は欠番です");
			break;
		}
		// Restores the sort order after AddAffect may have appended or changed an entry.
		SortAffect();
	}

	public GameDef.ItemType GetUseItemID()
	{
		return m_UseItemID;
	}

	public uint GetUseItemHash()
	{
		return m_UseItemHash;
	}

	public bool IsUseItemBuy()
	{
		return m_UseItemBuy;
	}

	public int GetItemAffect(GameDef.ItemType _UseItemID)
	{
		return GetAffect(_UseItemID);
	}

	public int GetValidItemAffectNum()
	{
		int num = 0;
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			if (itemAffectDatum.m_Affect != 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Indexes the sorted list directly; because SortAffect puts the largest affects first, indices
	/// below GetValidItemAffectNum return the nonzero entries when no affect is negative.
	/// </summary>
	public GameDef.ItemType GetValidItemAffectItemID(int _Index)
	{
		if (_Index >= m_ItemAffectData.Count)
		{
			DebugCommon.LogWarning("_Indexの値が範囲を超えている.");
			return GameDef.ItemType.I_000;
		}
		return m_ItemAffectData[_Index].m_ItemID;
	}

	/// <summary>
	/// I_016 ends after one turn whatever its value, while other items lose 1 per turn; for example
	/// an affect of 2 becomes 1 and then 0, and at 0 its gimmick is switched back on. RemoveAll
	/// then drops every entry below 1, including any entry that was already zero or negative.
	/// </summary>
	public void ReduceItemAffectByTurn()
	{
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			if (itemAffectDatum.m_Affect > 0)
			{
				if (itemAffectDatum.m_ItemID == GameDef.ItemType.I_016)
				{
					itemAffectDatum.m_Affect = 0;
					SetGimmickActiveSwitch(itemAffectDatum.m_ItemID, true);
				}
				else
				{
					itemAffectDatum.m_Affect--;
					if (itemAffectDatum.m_Affect == 0)
					{
						SetGimmickActiveSwitch(itemAffectDatum.m_ItemID, true);
					}
				}
			}
		}
		m_ItemAffectData.RemoveAll((ItemAffectData arg) => arg.m_Affect < 1);
		SortAffect();
	}

	/// <summary>
	/// Returns true when the item cannot be used now. SetupEmpty and TakeEmptyRandom run for every
	/// item, but their result is checked only for I_003, I_012 and I_017, where a negative value
	/// makes the item invalid. Most gimmick items are invalid when GetFenbeNoFlag is set or their
	/// gimmick is absent.
	/// </summary>
	public bool IsItemInvalid(GameDef.ItemType _ItemID)
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();
		int num = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
		switch (_ItemID)
		{
		case GameDef.ItemType.I_002:
			return SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().IsGather();
		case GameDef.ItemType.I_003:
			if (num < 0)
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.IsMapOutExist();
		case GameDef.ItemType.I_004:
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_011);
		case GameDef.ItemType.I_005:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_014);
		case GameDef.ItemType.I_006:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_013);
		case GameDef.ItemType.I_007:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_015);
		case GameDef.ItemType.I_008:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_006);
		case GameDef.ItemType.I_009:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_004);
		case GameDef.ItemType.I_010:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_007);
		case GameDef.ItemType.I_011:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !IsAffectKaifuku(GetItemAffectLevel(_ItemID));
		case GameDef.ItemType.I_012:
			if (num < 0)
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.IsExistFallCollection();
		case GameDef.ItemType.I_013:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			if (SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().FindDog() == null)
			{
				return true;
			}
			if (SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().IsDogHouse())
			{
				return true;
			}
			return false;
		case GameDef.ItemType.I_014:
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkChara.IsCharaExist(GameDef.MapObjChara.C_202);
		case GameDef.ItemType.I_015:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_021);
		case GameDef.ItemType.I_016:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			// An I_016 effect that is still running blocks a second use.
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetAffect(GameDef.ItemType.I_016) > 0)
			{
				return true;
			}
			return false;
		case GameDef.ItemType.I_017:
			if (num < 0)
			{
				return true;
			}
			// I_017 is blocked once the saved UseItem_017 or this stage's count is above zero.
			if (GetUseItem_017() > 0)
			{
				return true;
			}
			if (GetUseItemStage(GameDef.ItemType.I_017) > 0)
			{
				return true;
			}
			return false;
		case GameDef.ItemType.I_018:
			if (GetUseItemStage(GameDef.ItemType.I_018) > 0)
			{
				return true;
			}
			return false;
		case GameDef.ItemType.I_019:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_024);
		case GameDef.ItemType.I_020:
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag())
			{
				return true;
			}
			return !SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.IsGimmickExist(GameDef.MapObjGimmick.G_025);
		case GameDef.ItemType.I_001:
			return true;
		// Any ID not listed above, like I_001, is treated as invalid.
		default:
			return true;
		}
	}

	public int GetUseItemCnt(GameDef.ItemType _Item)
	{
		return m_UseItemCnt[(int)_Item];
	}

	public void AddUseItemCnt(GameDef.ItemType _Item, int add = 1)
	{
		m_UseItemCnt[(int)_Item] += add;
	}

	public int GetUseItemStage(GameDef.ItemType _Item)
	{
		return m_UseItemStage[(int)_Item];
	}

	public void AddUseItemStage(GameDef.ItemType _Item, int add = 1)
	{
		m_UseItemStage[(int)_Item] += add;
	}

	public int GetUseItem_017()
	{
		return m_UseItem_017;
	}

	/// <summary>
	/// Updates the entry for this ID in place if there is one, so the list holds at most one entry
	/// per ID when the IDs read from the save are unique.
	/// </summary>
	private void AddAffect(GameDef.ItemType _ItemID, int _Affect)
	{
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			if (itemAffectDatum.m_ItemID == _ItemID)
			{
				if (itemAffectDatum.m_Affect != 0)
				{
					DebugCommon.LogWarning("0ではないアイテム効果値を書き換えようとしている.");
				}
				itemAffectDatum.m_Affect = _Affect;
				return;
			}
		}
		ItemAffectData itemAffectData = new ItemAffectData();
		itemAffectData.m_ItemID = _ItemID;
		itemAffectData.m_Affect = _Affect;
		m_ItemAffectData.Add(itemAffectData);
	}

	private int GetAffect(GameDef.ItemType _ItemID)
	{
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectData)
		{
			if (itemAffectDatum.m_ItemID == _ItemID)
			{
				return itemAffectDatum.m_Affect;
			}
		}
		return 0;
	}

	/// <summary>
	/// Orders entries by affect descending, with ties broken by ascending item ID: {I_008:2,
	/// I_005:3, I_010:2} becomes I_005, I_008, I_010.
	/// </summary>
	private void SortAffect()
	{
		m_ItemAffectData.Sort(delegate(ItemAffectData arg0, ItemAffectData arg1)
		{
			if (arg1.m_Affect == arg0.m_Affect)
			{
				return (int)(arg0.m_ItemID - arg1.m_ItemID);
			}
			return arg1.m_Affect - arg0.m_Affect;
		});
	}

	/// <summary>
	/// Returns 1 for an item with no base value in m_ItemAffectOrigin.
	/// </summary>
	public int GetItemAffectLevel(GameDef.ItemType _ItemID)
	{
		foreach (ItemAffectData itemAffectDatum in m_ItemAffectOrigin)
		{
			if (itemAffectDatum.m_ItemID == _ItemID)
			{
				return itemAffectDatum.m_Affect;
			}
		}
		return 1;
	}

	/// <summary>
	/// Always false under the MinimumHeart rule; otherwise true when the value exceeds the maximum
	/// or the remaining hearts. For example, with a maximum of 5, 3 hearts remaining and a value of
	/// 4, it returns true because 3 is less than 4.
	/// </summary>
	private bool IsAffectKaifuku(int _AffectValue)
	{
		if (GameStageData.Instance.GameRule == GameDef.GameRuleType.MinimumHeart)
		{
			return false;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetHeartMax() < _AffectValue)
		{
			return true;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetHeartRemain() < _AffectValue)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for an item not held in the menu data. A positive avatar bonus is added to the
	/// level and capped at the number of table rows for the item: level 2 plus 1 with 5 rows gives
	/// 3, and level 4 plus 2 gives 5.
	/// </summary>
	private int GetItemLevel(GameDef.ItemType _ItemID)
	{
		MenuDataItem.Item item = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData((int)_ItemID);
		if (item == null)
		{
			return 0;
		}
		string iD = "I_" + string.Format("{0:00}", (int)_ItemID);
		List<TsvRecItemLevelParam> list = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>(false).FindItemID(iD);
		GameWorkAvatar gameWorkAvatar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar;
		if (gameWorkAvatar.GetAvatarAffect_014() >= 1)
		{
			int num = item.Lv + gameWorkAvatar.GetAvatarAffect_014();
			if (list.Count > num)
			{
				return num;
			}
			return list.Count;
		}
		return item.Lv;
	}

	public void SetGimmickActive(bool _Flag)
	{
		SetGimmickActiveSwitch(m_UseItemID, _Flag);
	}

	/// <summary>
	/// Maps an item to the gimmick types that its use turns off; I_019 switches two gimmick types,
	/// and items not listed are ignored.
	/// </summary>
	private void SetGimmickActiveSwitch(GameDef.ItemType _ItemID, bool _Flag)
	{
		switch (_ItemID)
		{
		case GameDef.ItemType.I_008:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_006, _Flag);
			break;
		case GameDef.ItemType.I_009:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_004, _Flag);
			break;
		case GameDef.ItemType.I_010:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_007, _Flag);
			break;
		case GameDef.ItemType.I_015:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_021, _Flag);
			break;
		case GameDef.ItemType.I_019:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_023, _Flag);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_024, _Flag);
			break;
		case GameDef.ItemType.I_020:
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.SetGimmickActiveSwitch(GameDef.MapObjGimmick.G_025, _Flag);
			break;
		}
	}

	/// <summary>
	/// Only I_004 adds to the mission count, crediting one use of gimmick G_011.
	/// </summary>
	private void AddUseItemGimmikCnt()
	{
		GameDef.ItemType itemType = m_UseItemID;
		if (itemType != GameDef.ItemType.I_004)
		{
		}
		else
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMission.AddUseGimmikCnt(GameDef.MapObjGimmick.G_011, 1);
		}
	}
}
