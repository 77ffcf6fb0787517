using UnityEngine;
using System.Collections;

/// <summary>
/// Animator-driven window that sets the integer parameter "AnimState" to 0 to open and 1 to close.
/// The Animator gives no completion callback, so coroutines counting frames advance the state. Open
/// reaches Stay after 10 frames. Close reaches End and deactivates the object after 15 frames.
/// </summary>
public class MenuWindow_Anim : MenuWindow {
	// Animationを使用する.
	private Animator	mAnim;

	public override void SetActive( bool visible ){
		if( mAnim == null ) {
			mAnim = gameObject.GetComponent<Animator>();
		}

		if( visible ) {
			gameObject.SetActive(true);
			OpenMenu();
		} else {
			CloseMenu();
		}
	}

	public override void OpenMenu() {
		bool	check = false;
		if( mAnim != null && gameObject.activeSelf ) {
			mAnim.SetInteger("AnimState", 0 );
			// Stopping the close coroutine keeps a pending close from deactivating a window that
			// is being reopened.
			StopCoroutine( "_OpenAnim" );
			StopCoroutine( "_CloseMenu" );
			StartCoroutine( "_OpenAnim" );
			mState = WindowState.Open;
			check = true;
			isOpenAnim = true;
		}
		if( check == false ) {
			mState = WindowState.Stay;
		}
	}
	IEnumerator _OpenAnim() {
		// Each pass yields a frame and then decrements, so the counter reaches 0 after the tenth
		// frame.
		int	time = 10;
		while( true ) {
			yield return 0;
			if( --time <= 0 ) {
				break;
			}
		}
		mState = WindowState.Stay;
	}

	public override void CloseMenu() {
		bool	check = false;
		if( mAnim != null && gameObject.activeSelf ) {
			mAnim.SetInteger("AnimState", 1 );
			StopCoroutine( "_CloseMenu" );
			StartCoroutine( "_CloseMenu" );
			mState = WindowState.Close;
			check = true;
			isOpenAnim = false;
		}
		if( check == false ) {
			mState = WindowState.End;
			gameObject.SetActive(false);
		}
	}
	IEnumerator _CloseMenu() {
		// Counts 15 frames the same way before hiding the object.
		int	time = 15;
		while( true ) {
			yield return 0;
			if( --time <= 0 ) {
				break;
			}
		}
		mState = WindowState.End;
		gameObject.SetActive( false );
	}
}
