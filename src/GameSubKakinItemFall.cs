/// <summary>
/// 課金アイテム差し込み 落下処理
/// </summary>
public class GameSubKakinItemFall : GameSubBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	public enum STEP
	{
		/// <summary>
		/// The sub step numbers in SubStep are these values. Step 0 jumps straight to 5 when
		/// FallKakinItem returns false.
		/// </summary>
		INIT = 0,
		WAIT,
		TUTORIAL_SYNC,
		SAVE,
		SAVE_SYNC,
		NEXT,
	}
	
	private ActionListKakinItemApr m_ALKakinItemApr;
	
	public GameSubKakinItemFall()
	{
	}
	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case 0:
			if( gmData.m_GameWorkMapItem.FallKakinItem() == false ) {
				SetSubStep( 5 );
				break;
			}
			
			m_ALKakinItemApr = new ActionListKakinItemApr();
			m_ALKakinItemApr.StartAction();
			
			SetSubStep( 1 );
			break;
		case 1:
			if( gmData.GetMapItemManager().IsAct() == true ) break;
			// Continues only when the map item manager is idle and the appearance action list has
			// also finished.
			if( m_ALKakinItemApr.IsAction() == true ) break;
			
			m_ALKakinItemApr = null;
			
			DebugCommon.Log( "KakinItem fall end." );

			// If the AfterKakinItem tutorial starts, the save waits until the tutorial is done.
			if (ExecTutorial(GameDef.TutorialTrigger.AfterKakinItem) == true)
			{
				SetSubStep(2);
			}
			else
			{
				Save();
				SetSubStep(4);
			}

			break;
		case 2:	// TutorialSync
			if (IsTutorialDone() == false) break;
			Save();
			SetSubStep(4);
			break;
		case 4:	// セーブ完了待ち
			if( IsSaveDone() == false ) break;
			SetSubStep(5);
			break;
		
		case 5:
			// Reached on both the skip path and the saved path, so the tap camera is always reset
			// before TAP_ROUTE.
			GameMainFunction.SetTapCamera();
			return GameMain.STEP.TAP_ROUTE;

		}
		
		return GameMain.STEP.LOOP;
	}
}
