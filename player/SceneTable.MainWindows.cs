// The start's scene table: the stage's windows that the home opens too (the area window, the tutorial list and page,
// the age check with the jewel shop behind it, the ticket window), built by the home's builders.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// シーン配置テーブル: GameMain のウインドウ (ホームと共通)
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Gives GameUIManager's elements that are the home's windows their prefabs in place of the blank ones.
		/// </summary>
		private static void MainWindows( GameUIManager manager )
		{
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.AREA_DETAIL] = AreaDetail();
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.TUTORIAL_LIST] = TutoList();
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.TUTORIAL_PAGE] = Tuto();
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.AGE_CHECK] = AgeCheck();
			manager.m_PrefabList[(int)GameUIManager.ELEMENT.TICKET_RECOVER] = Ticket();
		}
	}
}
