/*
 * Uses the TelopAnimator step machine with group TYPE7 chosen after base Awake.
 */
using UnityEngine;

public class TelopAnimator7 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE7;
	}

}
