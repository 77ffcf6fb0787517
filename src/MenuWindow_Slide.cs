/*
 * Window transition that slides the window vertically from y=-640 to 0 on open and back down on
 * close, using a TweenPosition on the same object. OnFinished completes each transition, setting
 * Stay after opening, or setting End and deactivating after closing. Without the tween, or on an
 * inactive object, it falls back to an immediate Stay or End.
 */
using UnityEngine;

public class MenuWindow_Slide : MenuWindow {
	// TweenPositionを使用する.
	private TweenPosition	mTweenPosition;
	private readonly float	mWindowsBaseY = -640f;	// window基本位置下.

	public override void SetActive( bool visible ){
		if( mTweenPosition == null )	{
			mTweenPosition = gameObject.GetComponent<TweenPosition>();
			if( mTweenPosition != null ) {
				mTweenPosition.SetOnFinished(this.OnFinished);
			}
		}

		if (visible) {
			gameObject.SetActive(true);
			OpenMenu();
		} else {
			CloseMenu();
		}
	}
	public override void OpenMenu() {
		bool	check = false;
		if( mTweenPosition != null && gameObject.activeSelf ) {
			// The start position is set directly as well as in from, so the window does not appear
			// at its old position for a frame.
			gameObject.transform.localPosition = new Vector3( 0, mWindowsBaseY );
			mTweenPosition.from	= new Vector3( 0, mWindowsBaseY );
			mTweenPosition.to	= new Vector3( 0, 0 );
			mTweenPosition.enabled = true;
			mTweenPosition.ResetToBeginning();
			mTweenPosition.PlayForward();
			mState = WindowState.Open;
			check = true;
			isOpenAnim = true;
		}
		if( check == false ) {
			mState = WindowState.Stay;
		}
	}
	public override void CloseMenu() {
		bool	check = false;
		if( mTweenPosition != null && gameObject.activeSelf ) {
			// The close always starts from the centre, even when an open slide is interrupted
			// partway.
			gameObject.transform.localPosition = new Vector3( 0, 0 );
			mTweenPosition.from	= new Vector3( 0, 0 );
			mTweenPosition.to	= new Vector3( 0, mWindowsBaseY );
			mTweenPosition.enabled = true;
			mTweenPosition.ResetToBeginning();
			mTweenPosition.PlayForward();
			mState = WindowState.Close;
			check = true;
			isOpenAnim = false;
		}
		if( check == false ) {
			mState = WindowState.End;
			gameObject.SetActive(false);
		}
	}
}
