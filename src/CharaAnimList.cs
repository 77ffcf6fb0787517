/*
 * Inspector clip list that CharaAnim setup methods read by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaAnimList : MonoBehaviour
{
	[SerializeField] public List<AnimationClip> m_AnimList;
}
