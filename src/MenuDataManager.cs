/*
 * Keeps one registry of MenuDataBase components on the singleton's game object and hands them out
 * by type. GetMenuDataClass returns the first registered component of the requested type. If none
 * is registered, it adds one to the game object and registers it, so later calls get the same
 * instance. DelMenuDataClass destroys and unregisters the first match.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メニューデータマネージャー
/// </summary>
public class MenuDataManager : SingletonMonoBehaviour<MenuDataManager> {

	// MDリスト
	public List<MenuDataBase> m_MDBaseList;

	void Awake() {
		// Extra copies of the singleton destroy themselves, so only one registry exists.
		if (this != SingletonMonoBehaviour<MenuDataManager>.Instance) {
			Destroy(this);
			return;
		}



	}
	
	// 比較照合
	public int SearchMenuDataClass<MDClass>() {
		for (int i = 0; i < m_MDBaseList.Count; i ++) {
			// "is" also matches subclasses, so the first entry in list order wins.
			if (m_MDBaseList[i] is MDClass) {
				return i;
			}
		}
		return -1;
	}

	// 削除
	public bool DelMenuDataClass<MDClass>() {
		for (int i = 0; i < m_MDBaseList.Count; i++) {
			if (m_MDBaseList[i] is MDClass) {
				Destroy(m_MDBaseList[i]);
				m_MDBaseList.RemoveAt(i);
				DebugCommon.Log("MD Remove:");
				return true;
			}
		}
		return false;
	}
	  
	// 取得
	public MDClass GetMenuDataClass<MDClass>() where MDClass : MenuDataBase {
		int num;
		MDClass result = null;

		num = SearchMenuDataClass<MDClass>();
		if (num >= 0) {
			result = m_MDBaseList[num] as MDClass;
		}
		
		if (result == null) {
			result = gameObject.AddComponent<MDClass>() as MDClass ;
			m_MDBaseList.Add(result);
		}
		

		return result;
	}
}
