/*
 * Sets up the tap manager over two sub-steps: the first call initialises it and moves to sub-step
 * 1, and each later call polls Prepare, returning LOOP until it reports true and then FADEIN.
 */
using UnityEngine;

//=============================================================================
//		ゲームメインのサブステップ制御
//=============================================================================
public class GameSubBuildTap : GameSubBase 
{
	//---------------------------------------------------
	//	メインステップ
	//---------------------------------------------------
	public enum STEP
	{
		INIT,
		SETUP,
	}

	//---------------------------------------------------
	//	コンストラクタ
	//---------------------------------------------------
	public GameSubBuildTap()
	{
	}

	
	//---------------------------------------------------
	//	サブステップ
	//---------------------------------------------------
	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case 0:
			DebugCommon.Log("GameSubBuildTap");
			gmData.GetTapManager().Init();
			SetSubStep( 1 );
			break;
			
		case 1:
			// Polled once per call, so preparation may span several calls.
			if( gmData.GetTapManager().Prepare() )
			{
				return GameMain.STEP.FADEIN;
			}
			break;
		}
		return GameMain.STEP.LOOP;
	}

}
