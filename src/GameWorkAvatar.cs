/*
 * Tracks the effects granted by the player's three equipped avatar parts during a game and answers
 * gameplay and screen queries about them. ImportMenuData copies the part ids and, only on the
 * first turn, resolves each part through the parts table and then the effect table, recording one
 * entry per effect kind through AddList. The entries live in m_AvatarAffectData, and UpdateForUI
 * mirrors the turn-limited ones, sorted by turns left, into m_AvatarAffectDataUI after each batch
 * of changes. ImportNewGame or ImportSaveGame must create both lists before any other use, because
 * Init and Release leave them null. A suspended game stores each entry packed into one 31-bit
 * integer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameWorkAvatar
{
	/// <summary>
	/// Part ids: Init sets them to 1, 2 and 3, and ImportMenuData overwrites them from the user's
	/// menu data.
	/// </summary>
	[SerializeField]
	int											m_AvatarHead;
	[SerializeField]
	int											m_AvatarBody;
	[SerializeField]
	int											m_AvatarLeg;
	/// <summary>
	/// Holds at most one entry per Affect kind, because AddList overwrites a matching entry instead
	/// of appending.
	/// </summary>
	[SerializeField]
	List<AvatarAffectData>						m_AvatarAffectData;
	/// <summary>
	/// Contains the same object references as m_AvatarAffectData, so turn decrements show up at
	/// once, but additions and removals only appear after UpdateForUI.
	/// </summary>
	[SerializeField]
	List<AvatarAffectData>						m_AvatarAffectDataUI;

	/// <summary>
	/// Loaded only by ImportMenuData on turn zero; AddAvatarAffect depends on both tables being
	/// set.
	/// </summary>
	[SerializeField]
	TsvTblAvatarParts							m_TsvTblAvatarParts;
	[SerializeField]
	TsvTblAvatarEffect							m_TsvTblAvatarEffect;


	public int AvatarHead { get { return m_AvatarHead; } }
	public int AvatarBody { get { return m_AvatarBody; } }
	public int AvatarLeg { get { return m_AvatarLeg; } }

	// 初期化.
	public void Init()
	{
		m_AvatarHead = 1;
		m_AvatarBody = 2;
		m_AvatarLeg = 3;
		// With the lists null, any later foreach over them would throw until ImportNewGame or
		// ImportSaveGame runs.
		m_AvatarAffectData = null;
		m_AvatarAffectDataUI = null;
	}
	// 開放.
	public void Release()
	{
		m_AvatarAffectData = null;
		m_AvatarAffectDataUI = null;
	}

	// ゲーム開始(ニューゲーム).
	public void ImportNewGame()
	{
		m_AvatarAffectData = new List<AvatarAffectData>();
		m_AvatarAffectDataUI = new List<AvatarAffectData>();
	}
	// ゲーム開始(中断ゲーム).
	public void ImportSaveGame()
	{
		m_AvatarAffectData = new List<AvatarAffectData>();
		m_AvatarAffectDataUI = new List<AvatarAffectData>();

		GameSaveData ld_GameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		for (int i = 0; i < ld_GameSaveData.AvatarAffectNum(); i++)
		{
			// ビット解除.
			int id  = ld_GameSaveData.AvatarAffectGet(i);
			// bit is a running offset advanced by each call, so fields must be read in exactly the
			// order and widths ExportSaveGame writes them: affect 8, turn flag 1, turns 8, step
			// base 7, value 7.
			int bit = 0;
			int ld_AvatarAffect = SaveDataBase.Bit2Int(id,  8, ref bit);
			bool ld_IsReduceTurn = SaveDataBase.Bit2Int(id,  1, ref bit) != 0 ? true : false;
			int ld_TurnRemain = SaveDataBase.Bit2Int(id,  8, ref bit);
			int ld_StepBase = SaveDataBase.Bit2Int(id,  7, ref bit);
			int ld_Value = SaveDataBase.Bit2Int(id,  7, ref bit);
			AddList((AvatarDef.Affect)ld_AvatarAffect, ld_IsReduceTurn, ld_TurnRemain, ld_StepBase, ld_Value);
		}
		// Rebuilds the screen list from the restored entries, which were added without touching
		// it.
		UpdateForUI();
	}
	// ゲーム終了(中断ゲーム).
	public void ExportSaveGame()
	{
		GameSaveData ld_GameSaveData = SingletonMonoBehaviour<GameSave>.Instance.GetData;
		// Cleared first so the save holds exactly the current entries and none from an earlier
		// export.
		ld_GameSaveData.AvatarAffectClear();
		foreach (AvatarAffectData data in m_AvatarAffectData)
		{
			// ビット圧縮.
			int id  = 0;
			// Packed in the same order and widths that ImportSaveGame unpacks, so affect and turns
			// must fit in 0 to 255 and step base and value in 0 to 127.
			int bit = 0;
			id |= SaveDataBase.Int2Bit((int)data.m_AvatarAffect , 8, ref bit);
			id |= SaveDataBase.Int2Bit(data.m_IsReduceTurn ? 1 : 0 , 1, ref bit);
			id |= SaveDataBase.Int2Bit((int)data.m_TurnRemain , 8, ref bit);
			id |= SaveDataBase.Int2Bit((int)data.m_StepBase , 7, ref bit);
			id |= SaveDataBase.Int2Bit((int)data.m_Value , 7, ref bit);
			ld_GameSaveData.AvatarAffectAdd(id);
		}
	}
	
	// メニュー入力取り込み.
	public void ImportMenuData()
	{
		MenuDataUser.User ld_User = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		m_AvatarHead = ld_User.Avatar_Head;
		// The menu's top and bottom slots map to body and leg.
		m_AvatarBody = ld_User.Avatar_Top;
		m_AvatarLeg = ld_User.Avatar_Bottom;
		DebugCommon.Log("GameWorkAvatar.ImportMenuData Head=" + m_AvatarHead + ", Body=" + m_AvatarBody + ", Leg=" + m_AvatarLeg);

		// ゲーム開始直後のターンならば、TableData取り込み.
		GameWorkGameStatus ld_GameWorkGameStatus = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus;
		// Only a game that has used no turns loads effects from the tables; a resumed game keeps
		// the entries restored by ImportSaveGame.
		if (ld_GameWorkGameStatus.GetTurnUsed() == 0)
		{
			m_TsvTblAvatarParts  = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>(false);
			m_TsvTblAvatarEffect = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarEffect, TsvRecAvatarEffect>(false);
			// If two parts give the same Affect kind, AddList keeps the later call's parameters,
			// so leg overrides body, which overrides head.
			AddAvatarAffect(m_AvatarHead);
			AddAvatarAffect(m_AvatarBody);
			AddAvatarAffect(m_AvatarLeg);
			UpdateForUI();
		}
	}

	// アバター効果.
	public int GetAvatarAffect_002()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_002);
		if (ld_AvatarAffectData == null) { return 0; }
		return ld_AvatarAffectData.m_Value;
	}
	public int GetAvatarAffect_003()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_003);
	}
	public int GetAvatarAffect_004()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_004);
	}
	public int GetAvatarAffect_005()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_005);
		// Returns 1 when absent, where the other value getters return 0.
		if (ld_AvatarAffectData == null) { return 1; }
		return ld_AvatarAffectData.m_Value;
	}
	public bool GetAvatarAffect_006()
	{
		// Only presence matters; the stored value is ignored.
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_006);
		if (ld_AvatarAffectData == null) { return false; }
		return true;
	}
	public int GetAvatarAffect_007()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_007);
	}
	public int GetAvatarAffect_008()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_008);
	}
	public int GetAvatarAffect_009()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_009);
	}
	public int GetAvatarAffect_010()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_010);
	}
	public int GetAvatarAffect_011()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_011);
	}
	public int GetAvatarAffect_012()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_012);
	}
	public int GetAvatarAffect_013()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_013);
	}
	public int GetAvatarAffect_014()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_014);
		if (ld_AvatarAffectData == null) { return 0; }
		return ld_AvatarAffectData.m_Value;
	}
	public int GetAvatarAffect_015()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_015);
		if (ld_AvatarAffectData == null) { return 0; }
		return ld_AvatarAffectData.m_Value;
	}
	public int GetAvatarAffect_016()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_016);
		if (ld_AvatarAffectData == null) { return 0; }
		return ld_AvatarAffectData.m_Value;
	}
	public int GetAvatarAffect_017()
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(AvatarDef.Affect.AvatarAffect_017);
		if (ld_AvatarAffectData == null) { return 0; }
		return ld_AvatarAffectData.m_Value;
	}
	public int GetAvatarAffect_018()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_018);
	}
	public int GetAvatarAffect_019()
	{
		return CalcAvatarAffectStepValue(AvatarDef.Affect.AvatarAffect_019);
	}
	
	// 指定したAvatarAffectを検索.
	AvatarAffectData FindAvatarAffect(AvatarDef.Affect _AvatarAffect)
	{
		// Linear search that returns the first match; AddList keeps one entry per kind, so it is
		// the only match.
		foreach (AvatarAffectData data in m_AvatarAffectData)
		{
			if (data.m_AvatarAffect == _AvatarAffect)
			{
				return data;
			}
		}
		return null;
	}

	// 指定したAvatarAffectを算出.
	int CalcAvatarAffectStepValue(AvatarDef.Affect _AvatarAffect)
	{
		AvatarAffectData ld_AvatarAffectData = FindAvatarAffect(_AvatarAffect);
		if (ld_AvatarAffectData == null)               { return 0; }
		if (ld_AvatarAffectData.m_AvatarAffect != _AvatarAffect) { return 0; }
		// Rejects a step base below 1, which would otherwise divide by zero, and a value below 1.
		if (ld_AvatarAffectData.m_StepBase < 1)        { return 0; }
		if (ld_AvatarAffectData.m_Value < 1)           { return 0; }

		int stepStage = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetStepStage();
		// Integer division counts completed steps, for example stage 25, step base 10, value 3
		// gives (25 / 10) * 3 = 6.
		return (stepStage / ld_AvatarAffectData.m_StepBase) * ld_AvatarAffectData.m_Value;
	}

	// ターン経過による、効果の除去.
	public void ReduceAvatarAffectByTurn()
	{
		foreach (AvatarAffectData data in m_AvatarAffectData)
		{
			// Entries not linked to turns never count down and never expire.
			if (data.m_IsReduceTurn == false) { continue; } // ターン連動なし.
			// Counts down to zero and no further.
			if (data.m_TurnRemain > 0)
			{
				data.m_TurnRemain--;
			}
		}
		// Removes linked entries at zero, including ones that just reached it, so an entry with 1
		// turn left disappears in this same call.
		m_AvatarAffectData.RemoveAll(delegate(AvatarAffectData arg)
		{
			if (arg.m_IsReduceTurn == false) { return false; } // ターン連動なし.
			return (arg.m_TurnRemain == 0);
		});
		// Without the rebuild the screen list would still show the removed entries.
		UpdateForUI();
	}

	// ゲーム画面用、その他取得.
	public int GetValidAvatarAffectNum()
	{
		int num = 0;
		foreach (AvatarAffectData data in m_AvatarAffectDataUI)
		{
			// AvatarAffect_000 entries are not counted as valid.
			if (data.m_AvatarAffect != AvatarDef.Affect.AvatarAffect_000) { num++; }
		}
		return num;
	}
	public AvatarDef.Affect GetValidAvatarAffect(int _Index)
	{
		// An index at or beyond the end logs a warning and returns AvatarAffect_000.
		if (_Index >= m_AvatarAffectDataUI.Count)
		{
			DebugCommon.LogWarning("_Indexの値が範囲を超えている.");
			return AvatarDef.Affect.AvatarAffect_000;
		}
		return m_AvatarAffectDataUI[_Index].m_AvatarAffect;
	}
	public int GetValidTurnRemain(int _Index)
	{
		// Same bound check as GetValidAvatarAffect, returning 0 turns when out of range.
		if (_Index >= m_AvatarAffectDataUI.Count)
		{
			DebugCommon.LogWarning("_Indexの値が範囲を超えている.");
			return 0;
		}
		return m_AvatarAffectDataUI[_Index].m_TurnRemain;
	}
	public bool IsAvatar_UpTama()
	{
		// True if any listed kind is present, whatever its value or the current stage.
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_007) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_008) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_009) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_010) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_011) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_012) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_013) != null) { return true; }
		return false;
	}
	public bool IsAvatar_UpTamaPuty()
	{
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_003) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_018) != null) { return true; }
		return false;
	}
	public bool IsAvatar_UpGold()
	{
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_004) != null) { return true; }
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_019) != null) { return true; }
		return false;
	}
	public bool IsAvatar_UpScore()
	{
		if (FindAvatarAffect(AvatarDef.Affect.AvatarAffect_005) != null) { return true; }
		return false;
	}

	// Avatar効果を取り込む.
	void AddAvatarAffect(int AvatarPartsID)
	{
		// Ids below 1 mean the slot has no part, so nothing is added.
		if (AvatarPartsID < 1) { return; }
		// Pads to at least three digits, for example 7 gives "AVT_007" and 1234 gives "AVT_1234".
		string ld_TblAvatarPartsID = "AVT_" + string.Format("{0:000}", AvatarPartsID);
		TsvRecAvatarParts tsvRecAvatarParts = m_TsvTblAvatarParts.Find(ld_TblAvatarPartsID);
		if (tsvRecAvatarParts == null)
		{
			DebugCommon.LogWarning("cannot find TsvTblAvatarParts " + ld_TblAvatarPartsID);
			return;
		}
		TsvRecAvatarEffect tsvRecAvatarEffect = m_TsvTblAvatarEffect.Find(tsvRecAvatarParts.EffectID);
		if (tsvRecAvatarEffect == null)
		{
			DebugCommon.LogWarning("cannot find TsvTblAvatarEffect " + tsvRecAvatarParts.EffectID);
			return;
		}

		// Turn-limited kinds take Param_1 as remaining turns and Param_2 as value with no step
		// base, so they appear on screen and expire; the other listed kinds take Param_1 as the
		// step base, never expire and stay off the screen list; unlisted kinds are ignored.
		switch (tsvRecAvatarEffect.Affect)
		{
		case AvatarDef.Affect.AvatarAffect_002:
		case AvatarDef.Affect.AvatarAffect_006:
		case AvatarDef.Affect.AvatarAffect_017:
			AddList(tsvRecAvatarEffect.Affect, true, tsvRecAvatarEffect.Param_1, 0, tsvRecAvatarEffect.Param_2);
			break;
		case AvatarDef.Affect.AvatarAffect_003:
		case AvatarDef.Affect.AvatarAffect_004:
		case AvatarDef.Affect.AvatarAffect_005:
		case AvatarDef.Affect.AvatarAffect_007:
		case AvatarDef.Affect.AvatarAffect_008:
		case AvatarDef.Affect.AvatarAffect_009:
		case AvatarDef.Affect.AvatarAffect_010:
		case AvatarDef.Affect.AvatarAffect_011:
		case AvatarDef.Affect.AvatarAffect_012:
		case AvatarDef.Affect.AvatarAffect_013:
		case AvatarDef.Affect.AvatarAffect_014:
		case AvatarDef.Affect.AvatarAffect_015:
		case AvatarDef.Affect.AvatarAffect_016:
		case AvatarDef.Affect.AvatarAffect_018:
		case AvatarDef.Affect.AvatarAffect_019:
			AddList(tsvRecAvatarEffect.Affect, false, 0, tsvRecAvatarEffect.Param_1, tsvRecAvatarEffect.Param_2);
			break;
		default:
			break;
		}
	}
	// ゲーム進行管理に値を反映.
	void AddList(AvatarDef.Affect _AvatarAffect, bool IsReduceTurn, int TurnRemain, int StepBase, int Value)
	{
		// Updating in place keeps the entry's position and the object shared with the screen list.
		foreach (AvatarAffectData data in m_AvatarAffectData)
		{
			if (data.m_AvatarAffect == _AvatarAffect)
			{
				// 進行管理テーブルにすでに存在している.
				data.m_IsReduceTurn = IsReduceTurn;
				data.m_TurnRemain   = TurnRemain;
				data.m_StepBase     = StepBase;
				data.m_Value        = Value;
				return;
			}
		}
		// 進行管理テーブルになし.
		AvatarAffectData ld_AvatarAffectData = new AvatarAffectData();
		ld_AvatarAffectData.m_IsReduceTurn  = IsReduceTurn;
		ld_AvatarAffectData.m_AvatarAffect  = _AvatarAffect;
		ld_AvatarAffectData.m_TurnRemain    = TurnRemain;
		ld_AvatarAffectData.m_StepBase      = StepBase;
		ld_AvatarAffectData.m_Value         = Value;
		m_AvatarAffectData.Add(ld_AvatarAffectData);
	}
	// ゲーム進行管理の値をゲーム画面用に反映.
	void UpdateForUI()
	{
		// Cleared and rebuilt from scratch each time, so the screen list never holds stale or
		// duplicate references.
		m_AvatarAffectDataUI.Clear();
		foreach (AvatarAffectData data in m_AvatarAffectData)
		{
			// 連動あり.
			if (data.m_IsReduceTurn == false) { continue; }

			m_AvatarAffectDataUI.Add(data);
		}

		// 残りターンで降順ソート.
		m_AvatarAffectDataUI.Sort(delegate(AvatarAffectData arg0, AvatarAffectData arg1)
		{
			if (arg1.m_TurnRemain == arg0.m_TurnRemain)
			{
				return (int)arg0.m_AvatarAffect - (int)arg1.m_AvatarAffect;
			}
			return arg1.m_TurnRemain - arg0.m_TurnRemain;
		} );
	}
	
	/// <summary>
	/// A mutable class rather than a struct, so both lists share and modify the same entries.
	/// </summary>
	[Serializable]
	class AvatarAffectData
	{
		public AvatarDef.Affect						m_AvatarAffect;
		public bool									m_IsReduceTurn;
		public int									m_TurnRemain;
		public int									m_StepBase;
		public int									m_Value;
	}
}
