/*
 * Uses the TelopAnimator step machine with group TYPE4 chosen after base Awake.
 */
using UnityEngine;

//オーバー
public class TelopAnimator4 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE4;
	}

}
