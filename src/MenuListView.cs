/*
 * Base window transition that slides the window horizontally from x=-960 to 0 on open and back on
 * close, using a TweenPosition on the same object. State is Open or Close while tweening, Stay
 * once open, and End once hidden and deactivated. OnFinished is the tween's completion callback,
 * and isOpenAnim tells it which direction just finished. Without a tween, or on an inactive
 * object, open jumps straight to Stay and close jumps straight to End.
 */
using UnityEngine;

public class MenuListView : MonoBehaviour {
	public enum WindowState {
		Open = 0,
		Stay,
		Close,
		End,
	}
	[SerializeField]
	protected WindowState mState;
	public WindowState State{
		get{ return mState; }
	}

	// TweenPositionを使用する.
	private TweenPosition	mTweenPos;
	protected bool			isOpenAnim;
	private readonly int 	mWindowsBaseX = -960;	// window基本位置（左）.

	private void Start() {
		isOpenAnim = false;
		// Each enable of a fresh window begins with an open transition.
		mState = WindowState.Open;
		SetActive( true );
	}

	public virtual void SetActive( bool visible ){
		// The tween is looked up lazily, and the completion callback is registered only on the
		// first successful lookup.
		if( mTweenPos == null )	{
			mTweenPos = gameObject.GetComponent<TweenPosition>();
			if( mTweenPos != null ) {
				mTweenPos.SetOnFinished(this.OnFinished);
			}
		}

		if (visible) {
			gameObject.SetActive(true);
			OpenMenu();
		} else {
			CloseMenu();
		}
	}

	public virtual void OpenMenu() {
		bool	check = false;
		if( mTweenPos != null && gameObject.activeSelf ) {
			gameObject.transform.localPosition = new Vector3( mWindowsBaseX, 0 );
			mTweenPos.from	= new Vector3( mWindowsBaseX, 0 );
			mTweenPos.to	= new Vector3( 0, 0 );
			mTweenPos.enabled = true;
			mTweenPos.ResetToBeginning();
			mTweenPos.PlayForward();
			mState = WindowState.Open;
			check = true;
			isOpenAnim = true;
		}
		if( check == false ) {
			mState = WindowState.Stay;
		}
	}

	public virtual void CloseMenu() {
		bool	check = false;
		if( mTweenPos != null && gameObject.activeSelf ) {
			gameObject.transform.localPosition = new Vector3( 0, 0 );
			mTweenPos.from	= new Vector3( 0, 0 );
			mTweenPos.to	= new Vector3( mWindowsBaseX, 0 );
			mTweenPos.enabled = true;
			mTweenPos.ResetToBeginning();
			mTweenPos.PlayForward();
			mState = WindowState.Close;
			check = true;
			isOpenAnim = false;
		}
		// With no tween or an inactive object, the window is hidden at once and no OnFinished call
		// follows.
		if( check == false ) {
			mState = WindowState.End;
			gameObject.SetActive(false);
		}
	}
	public virtual void OnFinished() {
		if(isOpenAnim) {
			mState = WindowState.Stay;
		}
		else {
			mState = WindowState.End;
			gameObject.SetActive( false );
		}
	}
}
