/*
 * Uses the TelopAnimator step machine with group TYPE1 chosen after base Awake.
 */
using UnityEngine;

//ターンで通常やターンの一文字
public class TelopAnimator1 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE1;
	}
}
