//=========================================================
// ゲーム開始::カメラ構成
//=========================================================
using UnityEngine;

//=========================================================
// GameSubBuildCamera
//=========================================================
public class GameSubBuildCamera : GameSubBase
{
	/// <summary>
	/// Each call looks only at the current sub step. With the sub step at SETUP it builds every
	/// camera in one pass and returns BUILD_GAMEUI. With any other value it returns LOOP, and the
	/// sub step is never moved forward here.
	/// </summary>
	public override GameMain.STEP SubStep(ref GameMainData gmData) { 
		GameMain.STEP		eStep	= GameMain.STEP.LOOP;

		// Only SETUP has a case. Any other sub step value skips the switch, so eStep keeps LOOP.
		switch(GetSubStep())
		{
		//---------------------------------------------------------
		// カメラ構築
		//---------------------------------------------------------
		case (int)STEP.SETUP:
			DebugCommon.Log("GameSubBuildCamera");
			
			// When no GameCameraManager instance is found, a new GameObject carrying one is
			// created, so that a manager exists before the Init and setup calls below.
			if(SingletonMonoBehaviour<GameCameraManager>.Instance == null){
				new GameObject("GameCameraManager").AddComponent<GameCameraManager>();
			}

			// Init runs before any AddGameCamera call. Each block of setter calls below follows
			// its own AddGameCamera, in the order the existing comments number 0 to 5.
			SingletonMonoBehaviour<GameCameraManager>.Instance.Init();
			//0カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			// Camera 0 has the widest ortho size, 30. It shares that size, rotation and height
			// with camera 4, but keeps ortho lerp on and focus-range bounding off.
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(30);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(150);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(9);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(false);
			
			//for gamestart
			//for mapfix
			//1カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			// Camera 1 uses the same values as camera 2 except for one setting: it is the only
			// camera that turns SetBoundFocusRange on.
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(13);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(150);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(9);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(true);

			//for creature
			//2カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(13);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(150);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(9);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(false);
			
			//for title
			//3カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			// Camera 3 is the only camera set to rotation 180 and height 2. With ortho size 8 it
			// is the tightest view apart from camera 5, and it turns position lerp on.
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(8);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(180);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(2);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(false);
			
			//for result
			//4カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(30);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(150);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(9);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			// Camera 4 is the only camera with ortho lerp off, so a size change takes effect at
			// once instead of easing.
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(false);
			
			//for debugflycam
			//5カメラ-------------------------------------------------
			SingletonMonoBehaviour<GameCameraManager>.Instance.AddGameCamera();
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetOrthoSize(5);
			// Camera 5 is the only camera given SetDistance and SetPosSpeed (10.0f). It is also
			// the only camera with tracking off.
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetDistance(4);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetRotationYAxis(150);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetHeight(10);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpPos(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetPosSpeed(10.0f);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpRot(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetLerpOrtho(true);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetTraking(false);
			SingletonMonoBehaviour<GameCameraManager>.Instance.SetBoundFocusRange(false);
			
			// Switching to the FreeCamera type comes after every camera has been added, so the
			// switch can find a camera of that type.
			SingletonMonoBehaviour<GameCameraManager>.Instance.ChangeCamera(GameCameraManager.Type.FreeCamera, false);
			
			// Returning BUILD_GAMEUI hands control to the next main step after this single setup
			// pass.
			eStep=GameMain.STEP.BUILD_GAMEUI;
			break;
		}
		
		return eStep;
	}
	
	/// <summary>
	/// SETUP is 0, the value Init gives m_SubStep, so the first SubStep call after Init runs the
	/// camera setup.
	/// </summary>
	public enum STEP : int
	{
		SETUP = 0,
	}
}
