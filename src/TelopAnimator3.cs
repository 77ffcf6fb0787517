/*
 * Uses the TelopAnimator step machine with group TYPE3 chosen after base Awake.
 */
using UnityEngine;

//残りのcombo数等
public class TelopAnimator3 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE3;
	}

}
