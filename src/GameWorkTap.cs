/*
 * Holds tap-input state for a play turn: a list of attribute IDs, remaining steps, caution flags
 * (cross, damage, dog), route yes/no and press button flags, and a player-focus flag, all set and
 * read through properties. Init creates the list and clears two of the caution flags, and Release
 * drops the list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameWorkTap
{
	/// <summary>
	/// Null until Init and after Release, and the list methods below throw in that state.
	/// </summary>
	[SerializeField] private List<int>	m_GWAtrIDList;
	[SerializeField] private int		m_StepRemain;
	
	[SerializeField] private bool		m_CautionCross;
	[SerializeField] private bool		m_CautionDamage;
	[SerializeField] private bool		m_CautionDog;
	
	[SerializeField] private bool		m_BtnRouteYes;
	[SerializeField] private bool		m_BtnRouteNo;
	[SerializeField] private bool		m_BtnPress;
	
	[SerializeField] private bool		m_FocusPlayer;
	
	public List<int> AtrIDList {
		get { return m_GWAtrIDList; }
	}
	public int       StepRemain {
		get { return m_StepRemain; }
		set { m_StepRemain = value; }
	}
	
	public bool CautionCross {
		// A dog caution hides the cross caution. The stored flag is kept, so clearing CautionDog
		// brings the cross caution back.
		get { return m_CautionCross && !m_CautionDog; }
		set { m_CautionCross = value; }
	}
	public bool CautionDamage {
		get { return m_CautionDamage; }
		set { m_CautionDamage = value; }
	}
	public bool CautionDog {
		get { return m_CautionDog; }
		set { m_CautionDog = value; }
	}
	
	public bool BtnRouteYes {
		get { return m_BtnRouteYes; }
		set { m_BtnRouteYes = value; }
	}
	public bool BtnRouteNo {
		get { return m_BtnRouteNo; }
		set { m_BtnRouteNo = value; }
	}
	public bool BtnPress {
		get { return m_BtnPress; }
		set { m_BtnPress = value; }
	}
	
	public bool FocusPlayer {
		get { return m_FocusPlayer; }
		set { m_FocusPlayer = value; }
	}
	
	//! 初期化.
	public void Init() {
		// Only the cross and damage cautions are reset here. The dog caution, the buttons, the
		// focus flag and StepRemain keep their values.
		m_GWAtrIDList	= new List<int>();
		
		m_CautionCross	 = false;
		m_CautionDamage  = false;
	}
	
	//! 解放.
	public void Release() {
		// After this, AtrIDList and GetAtrIDList return null until Init runs again.
		m_GWAtrIDList = null;
	}
	
	// AI行動.
	public List<int> GetAtrIDList(){
		return m_GWAtrIDList;
	}
	
	public void ClearAtrIDList(){
		m_GWAtrIDList.Clear();
	}
	
	public void AddAtrIDList( int _AtrID ){
		m_GWAtrIDList.Add( _AtrID );
	}

	public int GetAtrIDLast(){
		// Returns -1 when the list is empty, so valid IDs are expected to be non-negative.
		if( m_GWAtrIDList.Count<1 ){
			return -1;	// 無い.
		}
		return m_GWAtrIDList[m_GWAtrIDList.Count-1];
	}
}
