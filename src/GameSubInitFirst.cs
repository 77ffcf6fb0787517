/*
 * Does all setup in one call. It shows the loading screen and tips, calls Init on each game work
 * held by gmData, prepares the recording state, and registers OnGameMainExit as the scene-exit
 * delegate before returning LOAD_SAVE.
 */
using UnityEngine;

public class GameSubInitFirst : GameSubBase
{
    public enum STEP
    {
        INIT = 0,
	}
	public override GameMain.STEP SubStep(ref GameMainData gmData)
	{
        switch (GetSubStep())
		{
        // INIT returns LOAD_SAVE directly, so this setup runs once per entry and never reaches
        // LOOP.
        case (int)STEP.INIT:

			DebugCommon.Log("InitFirst");

            SingletonMonoBehaviour<Nowloading>.Instance.ShowNowLoading(true);

            SingletonMonoBehaviour<TipsManager>.Instance.SetTipsMes();
            SingletonMonoBehaviour<TipsManager>.Instance.SetActive(true);
			//ワークの初期化
            //ステージ固有データ初期化
            gmData.m_GameWorkStageHash.Init();
            //周囲データ初期化
            gmData.m_GameMapAtr.Init();
            //ステージリザルトデータ
            gmData.m_GameWorkStageResult.Init();
            //エリアリザルトデータ
            gmData.m_GameWorkAreaResult.Init();
            //ゲームの状態データ
            gmData.m_GameWorkGameStatus.Init();
			//キャラデータ
			gmData.m_GameWorkChara.Init();
			//アイテムデータ
			gmData.m_GameWorkMapItem.Init();
			//ギミックデータ
			gmData.m_GameWorkGimmick.Init();
			//カメラデータ
			gmData.m_GameWorkTap.Init();
			//ゲーム中アイテムデータ
			gmData.m_GameWorkItem.Init();
			//ゲームUIデータ
			gmData.m_GameWorkUI.Init();
			gmData.m_GameWorkTutorial.Init();
			//リトライ情報
			gmData.m_GameWorkRetry.Init();
			//ITT
			gmData.m_GameWorkDog.Init();
			//アバター
			gmData.m_GameWorkAvatar.Init();
			//動画
			SetupLobiRec(ref gmData);
			
			//ゲームメイン終了時に呼び出してもらう
			SingletonMonoBehaviour<SceneManager>.Instance.SetBeforeSceneDelegate(gmData.OnGameMainExit);

			return GameMain.STEP.LOAD_SAVE;
		}
        return GameMain.STEP.LOOP;
    }

	/// <summary>
	/// Clears the four recording flags and links the LobiRecWrapper component to NetWorkBase.
	/// Rokuga becomes IsSupported only when the saved setting is on; otherwise it stays false.
	/// </summary>
	public void SetupLobiRec(ref GameMainData gmData)
	{
		//動画２０１５年８月度要望
		gmData.Rokuga = false;
		gmData.RokugaStart = false;
		gmData.RokugaStop = false;
		gmData.RokugaPause = false;

		// Needs a GameObject named LobiRecWrap in the scene. GameObject.Find returns null when
		// none is found, and the GetComponent call would then throw.
		gmData.m_LobiRecWrap = GameObject.Find("LobiRecWrap").GetComponent<LobiRecWrapper>();

		NetWorkBase.SetLobiRecWrapper(gmData.m_LobiRecWrap);

		//ロビの投稿モード
		AppData.Doc.SetLobiPost(false);
		//設定で動画を有効化していたら
		if(AppSave.Doc.GetSettingRokuga() == true)
		{
			//動画を有効
			gmData.Rokuga = LobiRecWrapper.IsSupported();
			DebugCommon.Log("LobiRecWrap.IsSupported() = " + gmData.Rokuga);
		}
	}
}
