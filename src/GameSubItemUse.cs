/*
 * Runs one item use as a sub step of the game loop. SubStep starts the ProcItem coroutine, which
 * plays the shared sound, dispatches on the item ID to one of the ProcItem_ handlers, adds to the
 * item's use counts and finally raises m_ProcItemSync. SubStep polls that flag, then commits the
 * use, runs an optional tutorial, saves, waits for the save and picks the next main step. Most
 * handlers wait, call ExecItem to spend the item, play an action list and reset the tap camera.
 * Several then wait until no character is acting.
 */
using System.Collections;

/// <summary>
/// アイテム使用.
/// </summary>
public class GameSubItemUse : GameSubBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	public enum STEP
	{
		/// <summary>
		/// The literal sub step numbers used in SubStep are these values: 1 waits for the
		/// coroutine, 3 for the tutorial, 2 for the save, and 4 picks the next step.
		/// </summary>
		INIT = 0,
		WAIT,
		SYNC_SAVE,
		SYNC_TUTO,
		NEXT,
	}

	/// <summary>
	/// Cleared at the start of ProcItem and set only after the handler and the count updates
	/// finish; step 1 waits on it.
	/// </summary>
	private bool m_ProcItemSync;

	public GameSubItemUse()
	{
	}

	public override GameMain.STEP SubStep( ref GameMainData gmData )
	{
		switch( GetSubStep() )
		{
		case 0:
			DebugCommon.Log("GameSubItemUse");
			gmData.GetCharaManager().NotifyUseItem();
			// Unity runs a started coroutine up to its first yield inside StartCoroutine, so
			// ProcItem has already cleared m_ProcItemSync before step 1 reads it. For an item ID
			// with no handler nothing yields, so the flag is already true when this call returns.
			StartCoroutine( ProcItem(gmData) );
			SetSubStep( 1 );
			break;
		case 1:
			if( m_ProcItemSync == false ) break;
			// Reached only after the coroutine completes, so the commit always follows the item's
			// effects and count updates.
			gmData.m_GameWorkItem.CommitUseItem();
			// When the AfterItemUse tutorial starts, the save is postponed until the tutorial is
			// done (step 3). Otherwise the save is requested now and step 2 waits for it.
			if( ExecTutorial(GameDef.TutorialTrigger.AfterItemUse) == true ) {
				SetSubStep( 3 );
			} else {
				Save();
				SetSubStep( 2 );
			}
			break;
		case 3:
			if( IsTutorialDone() == false ) break;
			// Set only on the tutorial path, and before Save() is requested.
			AppData.Doc.SetTutorialAndroidEscape( true );
			Save();
			SetSubStep( 2 );
			break;
		case 2:
			if( IsSaveDone() == false ) break;
			SetSubStep( 4 );
			break;
		case 4:
			// Chooses the next main step from the item just used. If I_011 is used while the
			// status is GameOverByHeart, the status and IsGameEnd are cleared and the step is
			// TURN_END_ITEM_AFFECT. I_011 in any other status falls to TAP_ROUTE, like every item
			// without a case. I_012 always goes to COLLECTION_FALL.
			switch( gmData.m_GameWorkItem.GetUseItemID() )
			{
			case GameDef.ItemType.I_011:
				if( gmData.m_GameWorkGameStatus.GetGameStatus() == GameWorkGameStatus.GameStatus.GameOverByHeart ) {
					gmData.m_GameWorkGameStatus.SetGameStatus( GameWorkGameStatus.GameStatus.None );
					gmData.m_GameWorkGameStatus.IsGameEnd = false;
					return GameMain.STEP.TURN_END_ITEM_AFFECT;
				}
				break;
			case GameDef.ItemType.I_012:
				return GameMain.STEP.COLLECTION_FALL;
			}
			return GameMain.STEP.TAP_ROUTE;
		}

		return GameMain.STEP.LOOP;
	}

	IEnumerator ProcItem( GameMainData gmData )
	{
		m_ProcItemSync = false;

		// 全て共通で鳴らす
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item");
		// IDs without a case here run no handler, so nothing waits and ExecItem is not called, yet
		// the counts below are still added.
		switch( gmData.m_GameWorkItem.GetUseItemID() )
		{
        case GameDef.ItemType.I_002:	yield return StartCoroutine( ProcItem_Magnet(gmData) );		break;
        case GameDef.ItemType.I_003:	yield return StartCoroutine( ProcItem_Megaphone(gmData) );	break;
        case GameDef.ItemType.I_004:	yield return StartCoroutine( ProcItem_Bomb(gmData) );		break;
        case GameDef.ItemType.I_005:	yield return StartCoroutine( ProcItem_A(gmData) );			break;
        case GameDef.ItemType.I_006:	yield return StartCoroutine( ProcItem_A(gmData) );			break;
        case GameDef.ItemType.I_007:	yield return StartCoroutine( ProcItem_A(gmData) );			break;
        case GameDef.ItemType.I_008:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
        case GameDef.ItemType.I_009:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
        case GameDef.ItemType.I_010:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
        case GameDef.ItemType.I_011:	yield return StartCoroutine( ProcItem_Healing(gmData) );	break;
        case GameDef.ItemType.I_012:	yield return StartCoroutine( ProcItem_Chizu(gmData) );		break;
        case GameDef.ItemType.I_013:	yield return StartCoroutine( ProcItem_DogFood(gmData) );	break;
        case GameDef.ItemType.I_014:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
        case GameDef.ItemType.I_015:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
        case GameDef.ItemType.I_016:	yield return StartCoroutine( ProcItem_A(gmData) );			break;
        case GameDef.ItemType.I_017:	yield return StartCoroutine( ProcItem_AddChara(gmData) );	break;
        case GameDef.ItemType.I_018:	yield return StartCoroutine( ProcItem_TurnRecover(gmData) );break;
		case GameDef.ItemType.I_019:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
		case GameDef.ItemType.I_020:	yield return StartCoroutine( ProcItem_B(gmData) );			break;
		}
		// Both counters grow by one per use, even when the handler spent nothing (I_012 with no
		// fall collection, for example).
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.AddUseItemCnt( gmData.m_GameWorkItem.GetUseItemID(), 1 );
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.AddUseItemStage( gmData.m_GameWorkItem.GetUseItemID(), 1 );

		m_ProcItemSync = true;
	}

	/// <summary>
	/// アイテム:Aタイプ 技選択
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_A( GameMainData gmData )
	{
		// アクション終わるまで待つ　アイテムは多めに
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item_LightAround");

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_A>() );
		GameMainFunction.SetTapCamera();
	}

	/// <summary>
	/// アイテム:Bタイプ ギミックタップ守る間
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_B( GameMainData gmData )
	{
		// アクション終わるまで待つ　アイテムは多めに
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();
		// Unlike type A, type B switches gimmicks off before its effect is shown.
		gmData.m_GameWorkItem.SetGimmickActive( false );

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item_Sealed");

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_B>() );
		GameMainFunction.SetTapCamera();
	}

	/// <summary>
	/// アイテム：マグネットストーン
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_Magnet( GameMainData gmData )
	{
		// アクション終わるまで待つ　アイテムは多めに
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// 回数は先に使っておく
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item_Ripple");

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_Magnet>() );
		GameMainFunction.SetTapCamera();

		// After the action list, waits frame by frame until the character manager reports no
		// character acting, so ProcItem does not raise its flag while characters are still acting.
		while( gmData.GetCharaManager().IsAct() == true )
		{
			yield return 0;
		}
	}

	/// <summary>
	/// アイテム：拡声器
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_Megaphone( GameMainData gmData )
	{
		// アクション終わるまで待つ　アイテムは多めに
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item_Ripple");

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_Megaphone>() );
		GameMainFunction.SetTapCamera();

		while( gmData.GetCharaManager().IsAct() == true )
		{
			yield return 0;
		}
	}

	/// <summary>
	/// アイテム：爆弾(ばーん)
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_Bomb( GameMainData gmData )
	{
		// まず発動。演出は後で付いてくる感じで
		// アニメはさせない
		yield return new UnityEngine.WaitForSeconds(0.5f);		// 適当に、演出タイミングが指定してなかったので
		// The item is spent after the fixed 0.5 second wait, before any effect plays.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Item_Explosion");

		// Started directly rather than through ProcActionList, so the G_011 handling below runs
		// while the bomb action list is still playing; that list is awaited only at the end.
		var al = new ActionListItemUseAfter_Bomb();
		al.StartAction();

		// 追加のディレイ
		yield return new UnityEngine.WaitForSeconds(1.0f);

		// 土管
		gmData.m_GameWorkGimmick.ForEach( (GameWorkGimmick.GWGimmick gw)=>{
			// Entries without a placed map gimmick are skipped. Every G_011 gimmick receives event
			// 0, one second after the bomb action starts.
			if( gw.m_MapGimmick == null) return true;
			if( gw.m_Enum == GameDef.MapObjGimmick.G_011 ) {
				gw.m_MapGimmick.NotifyEvent( 0 );
			}
			return true;
		});

		// One frame passes before polling, so the notified gimmicks get a frame before
		// IsAnimPlaying(0) is checked.
		yield return 0;

		bool _isEnd; // 発生した土管のアニメ終了確認
		// Repeats once per frame until no G_011 gimmick reports animation 0 playing. The lambda
		// returns false as soon as it finds one still playing, and _isEnd decides whether the loop
		// ends.
		while(true) {
			_isEnd = true;
			gmData.m_GameWorkGimmick.ForEach( (GameWorkGimmick.GWGimmick gw)=>{
				if( gw.m_MapGimmick == null) return true;
				if( gw.m_Enum == GameDef.MapObjGimmick.G_011 && gw.m_MapGimmick.IsAnimPlaying(0) ) {
					_isEnd = false;
					return false;
				}
				return true;
			});
			if (_isEnd) break;
			yield return 0;
		}

		// Only after the gimmick animations end does it wait for the bomb action list itself.
		while( al.IsAction() == true )
		{
			yield return 0;
		}
		al = null;

		GameMainFunction.SetTapCamera();
	}

	/// <summary>
	/// アイテム：回復系
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_Healing( GameMainData gmData )
	{
		// ---------------------------------------------------------------
		// スキル演出
		// ---------------------------------------------------------------
		yield return StartCoroutine( ProcActionList<ActionListItemUse>() );

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		// 回復演出
		CharaManager _CharaManager = SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager();
		// Unlike the other handlers, the item is spent only after the ActionListItemUse action
		// list has played. The E_024 effect is then created at the player's position.
		SingletonMonoBehaviour<EffectManager>.Instance.Create( GameDef.EffectType.E_024, 2.5f, _CharaManager.FindPlayer().GetPos() );

		// 演出
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_PowerUp");

		// ハートを増やす演出
		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_Healing>() );
		GameMainFunction.SetTapCamera();
		yield return new UnityEngine.WaitForSeconds(1.0f);
	}

	/// <summary>
	/// アイテム：地図
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_Chizu( GameMainData gmData )
	{
		// When no fall collection exists, nothing runs: no wait, no ExecItem and no
		// FallCollection. ProcItem still counts the use, and SubStep still returns COLLECTION_FALL
		// for I_012.
		if( gmData.m_GameWorkMapItem.IsExistFallCollection() )
		{
			// アクション終わるまで待つ　アイテムは多めに
			yield return new UnityEngine.WaitForSeconds(0.5f);

			// コストだけは必要なので補正
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

			gmData.m_GameWorkMapItem.FallCollection( true );

		}
	}

	/// <summary>
	/// アイテム：犬のエサ
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_DogFood( GameMainData gmData )
	{
		// 演出前ウェイト
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// A second 0.5 second wait, so one second passes in total before the item is spent.
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_DogFood>() );
		GameMainFunction.SetTapCamera();

		while( gmData.GetCharaManager().IsAct() == true )
		{
			yield return 0;
		}

	}

	/// <summary>
	/// アイテム：キャラ追加系
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_AddChara( GameMainData gmData )
	{
		// アクション終わるまで待つ　アイテムは多めに
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// コストだけは必要なので補正
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();

		yield return StartCoroutine( ProcActionList<ActionListItemUseAfter_AddChara>() );
		GameMainFunction.SetTapCamera();

		while( gmData.GetCharaManager().IsAct() == true )
		{
			yield return 0;
		}

	}

	/// <summary>
	/// アイテム：ターン数回復系
	/// </summary>
	/// <param name="gmData">ゲームデータ</param>
	/// <returns>UnityEngine.coroutines.</returns>
	IEnumerator ProcItem_TurnRecover( GameMainData gmData )
	{
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// Shows the TURN_RECOVER telop at the origin. Unlike the other handlers, this one plays no
		// action list and does not reset the tap camera.
		UnityEngine.GameObject _gmObj = SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().Create(TelopManager.TYPE.TURN_RECOVER);
		SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().SetPos(TelopManager.TYPE.TURN_RECOVER, new UnityEngine.Vector3(0f, 0f, 0f));
		SingletonMonoBehaviour<GameMainData>.Instance.GetTelopManager().GetClass<TelopAnimator104>(_gmObj);

		yield return new UnityEngine.WaitForSeconds(1.5f);
		// The item is spent only after the telop has shown for 1.5 seconds, two seconds after the
		// handler starts.
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.ExecItem();
	}
}
