/*
 * Builds the stage's managers in one pass. Step 0 clones prefabs from gmData.m_PrefabList, hands
 * each clone's component to gmData, and returns BUILD_STAGE in the same call. Each manager has a
 * fixed prefab index: 0 map fixed control, 1 gimmick, 3 item, 2 character, 4 tap, 6 telop, 7 game
 * UI, 8 game action. Index 5 is not cloned, and the effect manager is taken from its singleton.
 */
using UnityEngine;
/// <summary>
/// 本編：データロード.
/// </summary>
public class GameSubLoad : GameSubBase
{
		public enum STEP
		{
				INIT = 0,
				/// <summary>
				/// Both names have the value 0, the only sub step handled.
				/// </summary>
				LOAD_00 = 0,
		}

		public GameSubLoad ()
		{
		}

		public override GameMain.STEP SubStep (ref GameMainData gmData)
		{
				switch (GetSubStep ()) {
				case 0:
						GameObject _object;
            // マップ情報生成 
            _object = PrefabController.Clone(gmData.m_PrefabList[0]);
            gmData.SetMapFixedControl(_object.GetComponent<MapFixedControl>());
            _object = PrefabController.Clone(gmData.m_PrefabList[1]);
            gmData.SetMapGimmickManager(_object.GetComponent<MapGimmickManager>());

            _object = PrefabController.Clone(gmData.m_PrefabList[3]);
            gmData.SetMapItemManager(_object.GetComponent<MapItemManager>());

						
            _object = PrefabController.Clone(gmData.m_PrefabList[2]);
            gmData.SetCharaManager(_object.GetComponent<CharaManager>());

            // UI情報生成 
            _object = PrefabController.Clone(gmData.m_PrefabList[4]);
            gmData.SetTapManager(_object.GetComponent<TapManager>());
            // エフェクト情報生成 
            gmData.SetEffectManager(SingletonMonoBehaviour<EffectManager>.Instance);
            _object = PrefabController.Clone(gmData.m_PrefabList[6]);
            gmData.SetTelopManager(_object.GetComponent<TelopManager>());

            _object = PrefabController.Clone(gmData.m_PrefabList[7]);
            gmData.SetGameUIManager(_object.GetComponent<GameUIManager>());

            _object = PrefabController.Clone(gmData.m_PrefabList[8]);
            gmData.SetGameActionManager(_object.GetComponent<GameActionManager>());

						return GameMain.STEP.BUILD_STAGE;
				}

				return GameMain.STEP.LOOP;
		}
}
