/*
 * Builds the player's tap route as a list of map cell ids taken from GameWorkTap.AtrIDList. Init
 * must run first because the list is null until then. OnTapRoute is the entry point: it ignores a
 * repeat tap on the last cell, trims the route when an earlier cell is tapped, or extends it in a
 * straight line through addTap and AddRoute. Each change to the list passes through AddRoute or
 * BackRoute, which rebuild the caution flags, character locks and plus gauge. They then recompute
 * m_StepDelta and write StepRemain back to GameWorkTap. IsNextValid is the movement rule used both
 * for extending the route and for GetDirMask.
 */
using System.Collections.Generic;
using UnityEngine;

public class TapRoute
{
	private List<int> m_RouteList;

	/// <summary>
	/// Extra step cost from the current route, always zero or negative, rebuilt by
	/// CalcRouteStepDelta after every route change.
	/// </summary>
	private int m_StepDelta;

	public TapRoute()
	{
	}

	public void Init()
	{
		GameWorkTap gameWorkTap = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap;
		m_RouteList = gameWorkTap.AtrIDList;
	}

	public void Clear()
	{
		m_RouteList.Clear();
		m_StepDelta = 0;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDamage = false;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionCross = false;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDog = false;
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.StepRemain = GetStepRemain();
	}

	public int GetRouteNum()
	{
		return m_RouteList.Count;
	}

	public int GetRoute(int index)
	{
		if (index < 0)
		{
			return -1;
		}
		if (index >= m_RouteList.Count)
		{
			return -1;
		}
		return m_RouteList[index];
	}

	public int GetRouteLast()
	{
		if (m_RouteList.Count == 0)
		{
			return -1;
		}
		return m_RouteList[m_RouteList.Count - 1];
	}

	/// <summary>
	/// Returns a bit per direction 0 to 3 that can be taken from the last cell; e.g. only
	/// directions 0 and 1 open gives 0b0011 = 3. It returns 0 with an empty route or no steps left.
	/// </summary>
	public int GetDirMask()
	{
		if (m_RouteList.Count == 0)
		{
			return 0;
		}
		if (GetStepRemain() < 1)
		{
			return 0;
		}
		int num = 0;
		for (int i = 0; i < 4; i++)
		{
			if (IsNextValid(m_RouteList[m_RouteList.Count - 1], i))
			{
				num |= 1 << (i & 0x1F);
			}
		}
		return num;
	}

	public int GetPlayerAtrID()
	{
		CharaManager characaManager = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();
		if (characaManager == null)
		{
			return 0;
		}
		CharaParts charaParts = characaManager.FindPlayer();
		if (charaParts == null)
		{
			return 0;
		}
		return charaParts.GetAtrID();
	}

	/// <summary>
	/// The first route cell costs no step: with GetStepNum 5, delta 0 and route [a,b,c], the result
	/// is 5 + 0 - 2 = 3.
	/// </summary>
	public int GetStepRemain()
	{
		int num = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetStepNum();
		num += m_StepDelta;
		if (m_RouteList.Count == 0)
		{
			return num;
		}
		return num - (m_RouteList.Count - 1);
	}

	public void OnTapRoute(int atrid, Vector3 worldPos)
	{
		// A tap on the second-to-last cell drops the last cell, and one on the third-to-last drops
		// the last two: [a,b,c,d] tapped at b calls BackRoute(2) and leaves [a,b].
		if (m_RouteList.Count > 0 && m_RouteList[m_RouteList.Count - 1] == atrid)
		{
			return;
		}
		if (m_RouteList.Count > 1 && m_RouteList[m_RouteList.Count - 2] == atrid)
		{
			BackRoute(m_RouteList.Count - 1);
		}
		else if (m_RouteList.Count > 2 && m_RouteList[m_RouteList.Count - 3] == atrid)
		{
			BackRoute(m_RouteList.Count - 2);
		}
		else if (GetStepRemain() >= 1)
		{
			addTap(atrid, worldPos);
		}
	}

	/// <summary>
	/// Extends the route only along a straight row or column from its last cell toward the tapped
	/// cell.
	/// </summary>
	private void addTap(int atrid, Vector3 posWorld)
	{
		// The first tap just seeds the route with the tapped cell.
		if (m_RouteList.Count == 0)
		{
			AddRoute(atrid);
			return;
		}
		int atrId = m_RouteList[m_RouteList.Count - 1];
		int cellX = 0;
		int cellY = 0;
		GameMapAtr.AtrIDToCellXY(atrId, out cellX, out cellY);
		int atrID = atrid;
		int cellX2 = 0;
		int cellY2 = 0;
		GameMapAtr.AtrIDToCellXY(atrID, out cellX2, out cellY2);
		int dir = -1;
		// dir is 0 for +y, 2 for -y, 1 for +x and 3 for -x; a diagonal or identical cell leaves -1
		// and the tap is ignored.
		if (cellX == cellX2)
		{
			if (cellY < cellY2)
			{
				dir = 0;
			}
			if (cellY > cellY2)
			{
				dir = 2;
			}
		}
		if (cellY == cellY2)
		{
			if (cellX < cellX2)
			{
				dir = 1;
			}
			if (cellX > cellX2)
			{
				dir = 3;
			}
		}
		if (dir < 0)
		{
			return;
		}
		int nextAtrID = GameMapAtr.GetNextAtrID(atrId, (GameDef.MapObjDir)dir, 1);
		int count = m_RouteList.Count;
		// Walks one cell at a time in dir, adding each cell while the step is adjacent and
		// IsNextValid allows leaving the current cell. It stops on reaching the target or on the
		// first block.
		while (true)
		{
			if (IsConnectValid(atrId, nextAtrID))
			{
				if (!IsNextValid(atrId, dir))
				{
					break;
				}
				AddRoute(nextAtrID);
				if (nextAtrID == atrID)
				{
					break;
				}
				atrId = nextAtrID;
				nextAtrID = GameMapAtr.GetNextAtrID(atrId, (GameDef.MapObjDir)dir, 1);
				continue;
			}
			break;
		}
		// If the target was not reached, every cell added by this call is removed. This also
		// covers AddRoute refusing cells once StepRemain hits zero mid-walk.
		if (GetRouteLast() != atrID)
		{
			BackRoute(count);
		}
	}

	/// <summary>
	/// Maps the tap offset to a direction quadrant from Atan2(x, z) in degrees, trying shifts of
	/// 45, then 67, then 23. For example, 30 degrees plus 45 gives 75, and 75 / 90 gives direction
	/// 0; -60 plus 45 gives -15, which wraps to 345 and direction 3. It returns -1 if none is
	/// valid.
	/// </summary>
	private int CalcNextAtrID(int AtrID, Vector3 posWorld)
	{
		Vector3 vector = GameMapAtr.AtrIDToPos(AtrID);
		Vector3 vector2 = posWorld - vector;
		float num = (int)(Mathf.Atan2(vector2.x, vector2.z) * 180f / 3.14159274f);
		int num2 = (int)num;
		num2 += 45;
		if (num2 < 0)
		{
			num2 += 360;
		}
		int num3 = (num2 / 90) & 3;
		if (IsNextValid(AtrID, num3))
		{
			return GameMapAtr.GetNextAtrID(AtrID, (GameDef.MapObjDir)num3, 1);
		}
		int num4 = (int)num;
		num4 += 67;
		if (num4 < 0)
		{
			num4 += 360;
		}
		int num5 = (num4 / 90) & 3;
		if (IsNextValid(AtrID, num5))
		{
			return GameMapAtr.GetNextAtrID(AtrID, (GameDef.MapObjDir)num5, 1);
		}
		int num6 = (int)num;
		num6 += 23;
		if (num6 < 0)
		{
			num6 += 360;
		}
		int num7 = (num6 / 90) & 3;
		if (IsNextValid(AtrID, num7))
		{
			return GameMapAtr.GetNextAtrID(AtrID, (GameDef.MapObjDir)num7, 1);
		}
		return -1;
	}

	private void CheckLineCross()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionCross = false;
		// The caution is set when the route's first step goes to the cell the player came from and
		// GetNakamaNum is above zero. Otherwise it is set by a line on any route cell after the
		// start.
		if (m_RouteList.Count > 1 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() > 0 && SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().GetPlayerPrevAtrID() == m_RouteList[1])
		{
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionCross = true;
			return;
		}
		for (int i = 1; i < m_RouteList.Count; i++)
		{
			if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.IsLineExist(m_RouteList[i]))
			{
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionCross = true;
				break;
			}
		}
	}

	private void CheckLineDog()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDog = false;
		for (int i = 1; i < m_RouteList.Count; i++)
		{
			int atrID = m_RouteList[i];
			int charaNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(atrID);
			for (int j = 0; j < charaNum; j++)
			{
				CharaControl chara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetChara(atrID, j);
				if (chara.IsDog)
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDog = true;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Unlocks everything first so cells trimmed off the route release their characters, then locks
	/// characters on every cell after the start.
	/// </summary>
	private void CheckLockChara()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().UnlockAll();
		for (int i = 1; i < m_RouteList.Count; i++)
		{
			int atrID = m_RouteList[i];
			int charaNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(atrID);
			for (int j = 0; j < charaNum; j++)
			{
				CharaControl chara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetChara(atrID, j);
				chara.NotifyTapLock(true);
			}
		}
	}

	private void CheckLockItem()
	{
		if (!SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetEXPSwitch())
		{
			return;
		}
		// SynchroPlusGauge runs before the loop, and the loop then adds GageUp for each SEISHUN
		// item on the route; e.g. m_Param 7 looks up key "SB_07".
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.SynchroPlusGauge();
		for (int i = 1; i < m_RouteList.Count; i++)
		{
			int num = m_RouteList[i];
			int num2 = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetMapItem(num);
			if (num2 < 0)
			{
				continue;
			}
			GameWorkMapItem.GWMapItem gWMapItem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(num2);
			if (gWMapItem.m_MapItemType == GameDef.MapItemType.SEISHUN)
			{
				string key = $"SB_{gWMapItem.m_Param:00}";
				TsvRecSeishunBall tsvRecSeishunBall = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSeishunBall, TsvRecSeishunBall>(false).Find(key);
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.AddPlusGauge(tsvRecSeishunBall.GageUp);
			}
		}
	}

	/// <summary>
	/// Stops at the first cell after the start that has gimmick G_010 or a character whose Heart is
	/// above zero.
	/// </summary>
	private void CheckLineDamage()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDamage = false;
		for (int i = 1; i < m_RouteList.Count; i++)
		{
			int num = m_RouteList[i];
			int rot = 0;
			GameDef.MapObjDir dir = GameDef.MapObjDir.Up;
			GameDef.MapObjGimmick gimmick = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick(num, out rot, out dir);
			if (gimmick == GameDef.MapObjGimmick.G_010)
			{
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDamage = true;
				return;
			}
			int charaNum = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(num);
			for (int j = 0; j < charaNum; j++)
			{
				CharaControl chara = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetChara(num, j);
				if (chara.Heart > 0)
				{
					SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.CautionDamage = true;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Removes entries from index to the end; an index at or past Count removes nothing but still
	/// refreshes all derived state.
	/// </summary>
	private void BackRoute(int index)
	{
		for (int num = m_RouteList.Count - 1; num >= index; num--)
		{
			m_RouteList.RemoveAt(num);
		}
		CheckLineCross();
		CheckLockChara();
		CheckLockItem();
		CheckLineDog();
		CheckLineDamage();
		m_StepDelta = CalcRouteStepDelta();
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.StepRemain = GetStepRemain();
	}

	/// <summary>
	/// Does nothing while GameWorkTap.StepRemain is below 1.
	/// </summary>
	private void AddRoute(int _AtrID)
	{
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.StepRemain < 1)
		{
			return;
		}
		int num = -1;
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			if (m_RouteList[i] == _AtrID)
			{
				num = i;
				break;
			}
		}
		// A cell already on the route closes the loop: everything after its first occurrence is
		// removed instead of adding a duplicate.
		if (num >= 0)
		{
			for (int num2 = m_RouteList.Count - 1; num2 > num; num2--)
			{
				m_RouteList.RemoveAt(num2);
			}
		}
		if (num < 0)
		{
			m_RouteList.Add(_AtrID);
		}
		CheckLineCross();
		CheckLockChara();
		CheckLockItem();
		CheckLineDog();
		CheckLineDamage();
		// m_StepDelta must be updated before GetStepRemain, which reads it.
		m_StepDelta = CalcRouteStepDelta();
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTap.StepRemain = GetStepRemain();
	}

	/// <summary>
	/// Each route cell, the start included, with gimmick G_014 costs one extra step unless item
	/// I_005 is in effect; two such cells give -2.
	/// </summary>
	private int CalcRouteStepDelta()
	{
		GameMapAtr gameMapAtr = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr;
		int num = 0;
		foreach (int route in m_RouteList)
		{
			int rot = 0;
			GameDef.MapObjDir dir = GameDef.MapObjDir.Up;
			GameDef.MapObjGimmick gimmick = gameMapAtr.GetGimmick(route, out rot, out dir);
			if (gimmick == GameDef.MapObjGimmick.G_014 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_005) == 0)
			{
				num--;
			}
		}
		return num;
	}

	private bool IsConnectValid(int a0, int a1)
	{
		if (a0 < 0)
		{
			return false;
		}
		if (a1 < 0)
		{
			return false;
		}
		if (GameMapAtr.TestNearAtrID(a0, a1) == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Decides whether the route may leave atrid in direction dir, using the gimmick on atrid, item
	/// effects, the fenbe flag, characters and the flags of the neighbouring cell.
	/// </summary>
	private bool IsNextValid(int atrid, int dir)
	{
		GameMapAtr gameMapAtr = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr;
		int rot = 0;
		GameDef.MapObjDir dir2 = GameDef.MapObjDir.Up;
		GameDef.MapObjGimmick gimmick = gameMapAtr.GetGimmick(atrid, out rot, out dir2);
		bool fenbeNoFlag = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetFenbeNoFlag();
		// Item I_009 or the fenbe flag makes G_004 count as G_000, and item I_015 or the flag does
		// the same for G_021.
		if (gimmick == GameDef.MapObjGimmick.G_004 && (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_009) > 0 || fenbeNoFlag))
		{
			gimmick = GameDef.MapObjGimmick.G_000;
		}
		if (gimmick == GameDef.MapObjGimmick.G_021 && (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_015) > 0 || fenbeNoFlag))
		{
			gimmick = GameDef.MapObjGimmick.G_000;
		}
		// These blocks apply only once the route has more than one cell, so the starting cell can
		// be left whatever its gimmick or dogs.
		if (m_RouteList.Count > 1)
		{
			if (gimmick == GameDef.MapObjGimmick.G_001)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_002)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_003)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_005)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_018)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_019)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_009)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_013 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_006) == 0 && !fenbeNoFlag)
			{
				return false;
			}
			if (gimmick == GameDef.MapObjGimmick.G_012)
			{
				GameWorkGimmick.GWGimmick gWGimmick = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick(rot);
				if (gWGimmick != null && gWGimmick.m_State == 0)
				{
					return false;
				}
			}
			int charaNum = gameMapAtr.GetCharaNum(atrid);
			for (int i = 0; i < charaNum; i++)
			{
				CharaControl chara = gameMapAtr.GetChara(atrid, i);
				if (chara.IsDog)
				{
					return false;
				}
			}
		}
		// A G_004 or G_021 cell may be left only in its own direction, unless the fenbe flag is
		// set.
		if (gimmick == GameDef.MapObjGimmick.G_004 && (int)dir2 != dir && !fenbeNoFlag)
		{
			return false;
		}
		if (gimmick == GameDef.MapObjGimmick.G_021 && (int)dir2 != dir && !fenbeNoFlag)
		{
			return false;
		}
		int nextAtrID = GameMapAtr.GetNextAtrID(atrid, (GameDef.MapObjDir)dir, 1);
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsForceRoute() && !gameMapAtr.TestMapAtrFlags(nextAtrID, GameMapAtr.AtrFlags.ForceRoute))
		{
			return false;
		}
		List<GameDef.MapObjCategory> list = new List<GameDef.MapObjCategory>();
		List<int> list2 = new List<int>();
		gameMapAtr.GetMapObj(nextAtrID, out list, out list2);
		foreach (GameDef.MapObjCategory item in list)
		{
			if (item == GameDef.MapObjCategory.Fixed)
			{
				return false;
			}
		}
		if (nextAtrID < 0)
		{
			return false;
		}
		if (gameMapAtr.TestMapAtrFlags(nextAtrID, GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Border | GameMapAtr.AtrFlags.Deny))
		{
			return false;
		}
		// A step straight back onto the previous route cell is refused.
		if (m_RouteList.Count > 1 && nextAtrID == m_RouteList[m_RouteList.Count - 2])
		{
			return false;
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_009) == 0 && !fenbeNoFlag)
		{
			gimmick = gameMapAtr.GetGimmick(nextAtrID, out rot, out dir2);
			// Entering G_004 head-on is refused: with gimmick direction 1, (1 + 2) & 3 = 3, so a
			// move in direction 3 is blocked.
			if (gimmick == GameDef.MapObjGimmick.G_004 && ((int)(dir2 + 2) & 3) == dir)
			{
				return false;
			}
		}
		if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_015) == 0 && !fenbeNoFlag)
		{
			gimmick = gameMapAtr.GetGimmick(nextAtrID, out rot, out dir2);
			if (gimmick == GameDef.MapObjGimmick.G_021 && ((int)(dir2 + 2) & 3) == dir)
			{
				return false;
			}
		}
		return true;
	}
}
