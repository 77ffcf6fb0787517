/*
 * Uses the TelopAnimator step machine with group TYPE2 chosen after base Awake.
 */
using UnityEngine;

//点数＆ターンのとき
public class TelopAnimator2 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE2;
	}
}
