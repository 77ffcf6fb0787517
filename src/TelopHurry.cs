/*
 * Uses the TelopAnimator flow with group TYPE6 and, outside time-limit rules, shows only the child
 * numbered for the remaining turns.
 */
using UnityEngine;

//アラーム付き（x）
public class TelopHurry : TelopAnimator
{
	[SerializeField] protected	GameObject[]		m_GmObjNumber;

	protected override void Awake()
	{
		int maxCnt = 3;
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE6;
		if (GameStageData.Instance.GameRule == GameDef.GameRuleType.TimeLimit) {
			return;
		}
		m_GmObjNumber = new GameObject[maxCnt];
		m_GmObjNumber [0] = this.transform.FindChild ("1").gameObject;
		m_GmObjNumber [1] = this.transform.FindChild ("2").gameObject;
		m_GmObjNumber [2] = this.transform.FindChild ("3").gameObject;

		int turnRemain = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetTurnRemain ();

		for (int i = 0; i < maxCnt; i++) {
			m_GmObjNumber [i].SetActive (false);
		}

		// Only 1 to 3 remaining turns show a number, e.g. 2 turns activates index 1, the child
		// "2"; 0 or more than 3 leave all three hidden.
		if (turnRemain > 0 && turnRemain <= maxCnt) {
			m_GmObjNumber [turnRemain - 1].SetActive (true);
		}
	}
}
