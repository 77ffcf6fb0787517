/*
 * Uses group TYPE9, which TelopAnimator's OUT step leaves active instead of hiding.
 */
using UnityEngine;

public class TelopAnimator9 : TelopAnimator
{
	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE9;
	}
}
