/*
 * Window transition that scales the window from zero to one on open and back on close, using a
 * TweenScale on the same object. It keeps the base state flow: Open or Close while tweening, then
 * OnFinished sets Stay, or sets End and deactivates. MenuManager tests windows with "is
 * MenuWindow", so menus using this class or its subclasses count as windows.
 */
using UnityEngine;

public class MenuWindow : MenuListView {
	// TweenScaleを使用する.
	private TweenScale	mTweenScale;

	public override void SetActive( bool visible ){
		// Only the TweenScale is looked up and given OnFinished; a TweenPosition on the object
		// gets no callback from this class.
		if( mTweenScale == null )	{
			mTweenScale = gameObject.GetComponent<TweenScale>();
			if( mTweenScale != null ) {
				mTweenScale.SetOnFinished(this.OnFinished);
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
		if( mTweenScale != null && gameObject.activeSelf ) {
			gameObject.transform.localScale = Vector3.zero;
			mTweenScale.from	= Vector3.zero;
			mTweenScale.to		= Vector3.one;
			mTweenScale.enabled = true;
			mTweenScale.ResetToBeginning();
			mTweenScale.PlayForward();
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
		if( mTweenScale != null && gameObject.activeSelf ) {
			// The scale is forced to one first, so the close always shrinks from full size.
			gameObject.transform.localScale = Vector3.one;
			mTweenScale.from	= Vector3.one;
			mTweenScale.to		= Vector3.zero;
			mTweenScale.enabled = true;
			mTweenScale.ResetToBeginning();
			mTweenScale.PlayForward();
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
