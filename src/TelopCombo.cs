/*
 * Combo telop on the TelopAnimator flow with group TYPE7; Awake finds the children labels named
 * Lbl_ComboNum and Lbl_Score for SetComboNumber to fill.
 */
using UnityEngine;

public class TelopCombo : TelopAnimator
{
	[SerializeField] protected	UILabel				m_UILabel_ComboNum;
	[SerializeField] protected	UILabel				m_UILabel_Score;

	protected override void Awake()
	{
		base.Awake ();
		m_AnimeGroup = ANIMEGROUP.TYPE7;
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel> ();
		if (labels != null) {
			for (int i = 0; i < labels.Length; i++) {
				if (labels [i].gameObject.name.Equals ("Lbl_ComboNum")) {
					m_UILabel_ComboNum = labels [i];
				} else if (labels [i].gameObject.name.Equals ("Lbl_Score")) {
					m_UILabel_Score = labels [i];
				}
			}
		}
	}

	public void SetComboNumber(int combo = 1, int score = 0)
	{
		// Toggling the object off and on, then setting IN, makes the next Update play the combo
		// state again even if an earlier combo is still showing.
		this.gameObject.SetActive (false);
		this.gameObject.SetActive (true);
		m_Step = STEP.IN;
		if(m_UILabel_ComboNum != null) {
			m_UILabel_ComboNum.text = combo.ToString ();
		}
		if(m_UILabel_Score != null) {
			m_UILabel_Score.text = score.ToString ();
		}
	}
}
