/*
 * Uses the TelopAnimator step machine with group TYPE6 chosen after base Awake.
 */
using UnityEngine;

//残りターンすくない
public class TelopAnimator6 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE6;
	}

}
