/*
 * Uses the TelopAnimator step machine with group TYPE5 chosen after base Awake.
 */
using UnityEngine;

//クリア
public class TelopAnimator5 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE5;
	}

}
