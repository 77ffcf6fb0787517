/*
 * Shows the local user's Facebook avatar on this object's UI2DSprite and plays a highlight
 * animation on demand. While logged in and linked, Update polls FacebookIconManager every frame
 * until the texture has been set once. PlayAnim(0) sets the Animator state directly and shows the
 * "now" child. Any other value starts a coroutine that hides the child, waits for AnimEnd or the
 * frame cap, plays a sound effect and then waits 20 more frames, with IsAnim true the whole time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PltMyIcon : MonoBehaviour
{
	// メインにつき、すぐに読み込む
	private UI2DSprite m_PltMyIcon;
	public	bool	IsAnim { get { return m_IsAnim; } }

	private bool m_IsIcon;
	private Animator m_Anim;
	private GameObject m_SprNow;

	private bool m_IsAnim;
	private bool m_IsPlay;

	private void Awake()
	{
		// Cacheしておく
		this.m_IsAnim = false;
		this.m_IsIcon = false;
		this.m_PltMyIcon = base.gameObject.GetComponent<UI2DSprite>();
		this.m_Anim = base.gameObject.GetComponent<Animator>();
		this.m_SprNow = base.transform.FindChild ("bg_frame/win").gameObject;
	}

	private void Update()
	{
		// fb未接続時は更新無し
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
		{
			return;
		}
		if (m_IsIcon)
		{
			return;
		}

		string id = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID();
		string url = SingletonMonoBehaviour<FacebookManager>.Instance.GetFriendIconUrl(id);
		UpdateFBIcon( id, url );
	}

	private void UpdateFBIcon( string id, string url )
	{
		if( id == null )
		{
			return;
		}
		if( url == null )
		{
			return;
		}

		// アイコンのテクスチャが渡ってきていない
		if( m_PltMyIcon == null )
		{
			return;
		}

		// まだ未取得処理
		if( m_IsIcon == true )
		{
			return;
		}

		Texture2D fb	= SingletonMonoBehaviour<FacebookIconManager>.Instance.GetTexture( id, url );
		if( fb != null )
		{
			Sprite sprite	=	Sprite.Create( fb, new Rect( 0f, 0f, fb.width, fb.height ), new Vector2( 0, 0 ) );
			m_PltMyIcon.sprite2D	= sprite;
			m_IsIcon = true;
		}
	}

	public void PlayAnim(int AnimNo = 0)
	{
		if (AnimNo != 0)
		{
			StartCoroutine ("_PlayAnim", AnimNo);
			return;
		}
		m_Anim.SetInteger ("AnimState", AnimNo);
		SetActive_Now (true);
	}

	private IEnumerator _PlayAnim(int AnimNo)
	{
		m_IsAnim = true;
		SetActive_Now (false);

		m_IsPlay = true;
		m_Anim.SetInteger ("AnimState", AnimNo);

		// The first loop ends when AnimEnd clears m_IsPlay, or when time reaches 61, so the
		// coroutine cannot wait forever for AnimEnd.
		int time = 0;
		do
		{
			yield return 0;
			time++;
			if (time > 60)
			{
				m_IsPlay = false;
			}
		} while(m_IsPlay);
		//SE
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("JG_NewStage");
		// 20 further frames pass after the sound before IsAnim turns false.
		time = 20;
		do
		{
			time--;
			yield return 0;
		}  while (time > 0);

		m_IsAnim = false;
		yield break;
	}

	public void SetActive_Now(bool vis)
	{
		m_SprNow.SetActive (vis);
	}

	public void AnimEnd()
	{
		m_IsPlay = false;
	}
}
