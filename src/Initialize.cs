/*
 * Runs once at startup: shows the loading indicator, sets up and loads app and save data, spawns
 * the fade manager and fixes frame pacing. It then starts tracking and moves to the title scene or
 * the market authentication scene.
 */
using UnityEngine;
using System.Collections;

public class Initialize : MonoBehaviour
{
	
	void Start ()
	{
		StartCoroutine(ILoading());

		AppData.Setup(); 
		AppData.SetupConst();

		AppSave.Setup();
		AppSave.Doc.Load();

		GameObject gm = (GameObject)Resources.Load("System/Manager/FadeManager");
		Instantiate(gm, Vector3.zero, Quaternion.identity);
		
		// Unity honours targetFrameRate only while vSyncCount is 0.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		
		Time.timeScale = 1;
		
		Shader.WarmupAllShaders();
		
		//パートナートラッキング開始
		if (DebugCommon.IsDebugMode() == true) {
			Partytrack.openDebugInfo();
			DebugCommon.Log("Partytrack.openDebugInfo Call");
		}
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");

        // 起動速度改善
        if ( !AppData.Doc.IsAuMarket() ) {
            // AUマーケット以外
            SceneManager.Instance.NextScene("GameTitle");
        } else {
            // AUマーケット
            SceneManager.Instance.NextScene("AuMarketAuth");
        }
	}
	
	IEnumerator ILoading()
	{
		Nowloading.Instance.ShowNowLoading(true);
		yield return null;
	}
}
