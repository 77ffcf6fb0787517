using UnityEngine;


/// <summary>
/// ゲーム内壁.
/// </summary>
public class GameWall : MonoBehaviour
{
	/// <summary>
	/// The m_ tween alpha.
	/// </summary>
	private TweenAlpha m_TweenAlpha;

	/// <summary>
	/// The is anim end.
	/// </summary>
	private bool m_IsAnimEnd;

	/// <summary>
	/// The is active.
	/// </summary>
	private bool m_IsActive;

	/// <summary>
	/// Gets a value indicating whether this instance is anim end.
	/// </summary>
	/// <value><c>true</c> if this instance is anim end; otherwise, <c>false</c>.</value>
	public bool IsAnimEnd
	{
		get
		{
			return m_IsAnimEnd;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is active.
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// 透明度テイア
		m_TweenAlpha = gameObject.GetComponent<TweenAlpha>();
		// The finished callback re-enables fades once the current tween ends.
		m_TweenAlpha.SetOnFinished(finished);

		// アニメ終了
		m_IsAnimEnd = true;
	}

	/// <summary>
	/// アニメ開始.
	/// </summary>
	public void AnimStart()
	{
		// アニメ中
		m_IsAnimEnd = false;
	}

	/// <summary>
	/// 壁有効.
	/// </summary>
	private void WallEnable()
	{
		// アニメ中
		if( m_IsAnimEnd == false )
		{
			// なにもしない
			return;
		}

		// tweenalpha　取得できて表示後
		if (m_TweenAlpha!=null && gameObject.activeSelf == true )
		{
			m_TweenAlpha.from=0f;//透明な状態から不透明に
			m_TweenAlpha.to=1f;
			m_TweenAlpha.duration=0.3f;
			m_TweenAlpha.enabled = true;

			// 再生
			m_TweenAlpha.ResetToBeginning();
		    m_TweenAlpha.PlayForward();

			// 有効
			m_IsActive = true;
		}
	}

	/// <summary>
	/// 壁無効.
	/// </summary>
	private void WallDisable()
	{
		// アニメ中
		if( m_IsAnimEnd == false )
		{
			// なにもしない
			return;
		}

		// tweenalpha　取得できて表示後
		if (m_TweenAlpha!=null && gameObject.activeSelf == true )
		{
			m_TweenAlpha.from=1f;//不透明な状態から透明に
			m_TweenAlpha.to=0f;
			m_TweenAlpha.duration=0.3f;
			m_TweenAlpha.enabled = true;

			// 再生
			m_TweenAlpha.ResetToBeginning();
		    m_TweenAlpha.PlayForward();

			// 無効
			m_IsActive = false;
		}
	}

	/// <summary>
	/// finished
	/// </summary>
	public void finished()
	{
		m_IsAnimEnd = true;
	}
}
