/*
 * Fades this object's alpha in over 0.3 seconds when a menu window becomes active, and fades it
 * out again once no window is active; frames are skipped while a system popup is shown. Update
 * starts the fade-in only while IsActive is false. WallEnable sets the flag and starts a coroutine
 * that polls each frame until the window closes, then calls WallDisable, which clears the flag so
 * the next window opening fades in again.
 */
using UnityEngine;
using System.Collections;

public class MenuWall : MonoBehaviour
{
	/// <summary>Tweenクラス</summary>
	private TweenAlpha m_TweenAlpha;
	/// <summary>アクティブ状態</summary>
	private bool IsActive;



	/// <summary>開始時呼び出し</summary>
	private void Awake()
	{
		m_TweenAlpha = this.gameObject.GetComponent<TweenAlpha>();
		IsActive = false;
	}


	/// <summary>毎フレーム呼ばれる処理</summary>
	private void Update()
	{
		//SysPop表示中
		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow()) { return; }


		//Window未アクティブ->アクティブ
		if (!IsActive && SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()) {
			WallEnable();
		}

	}


	/// <summary>Wall有効にする</summary>
	private void WallEnable()
	{
		// If the tween component is missing, IsActive stays false and no coroutine starts.
		if (m_TweenAlpha != null && this.gameObject.activeSelf) {
			m_TweenAlpha.from = 0.0f;
			m_TweenAlpha.to = 1.0f;
			m_TweenAlpha.duration = 0.3f;            //Tween時間設定
			m_TweenAlpha.enabled = true;
			// Resetting before PlayForward restarts from the from value even if an earlier tween
			// was midway.
			m_TweenAlpha.ResetToBeginning();
			m_TweenAlpha.PlayForward();

			IsActive = true;
			StartCoroutine("_WallEnable");
		}
	}

	/// <summary>Wall有効にする(サブ)</summary>
	private IEnumerator _WallEnable()
	{
		//Windowがアクティブ解除されるまで待つ
		while (true) {
			yield return 0;
			if (!SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()) {
				break;
			}
		}

		//完全にアクティブ解除された
		if (IsActive && !SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()) {
			WallDisable();
		}
	}

	/// <summary>Wall無効にする</summary>
	private void WallDisable()
	{
		if (m_TweenAlpha != null && this.gameObject.activeSelf) {
			m_TweenAlpha.from = 1.0f;
			m_TweenAlpha.to = 0.0f;
			m_TweenAlpha.duration = 0.3f;            //Tween時間設定
			m_TweenAlpha.enabled = true;
			m_TweenAlpha.ResetToBeginning();
			m_TweenAlpha.PlayForward();

			IsActive = false;
		}
	}
}
