/*
 * Uses the TelopAnimator step machine with group TYPE8 chosen after base Awake.
 */
using UnityEngine;

public class TelopAnimator8 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE8;
	}

}
