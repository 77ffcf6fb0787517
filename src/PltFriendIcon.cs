/*
 * Shows friend avatars in a fixed set of child UI2DSprite slots, plus a count label when there are
 * more friends than slots. OnInit stores the list, then hides every slot and clears its loaded
 * flag. Each Update, while the Facebook session is logged in and the account is linked, it asks
 * FacebookIconManager for each friend's texture until the texture arrives. IsIconList runs in step
 * with m_SprIconList and FriendList, so friend i goes into slot i, and a slot is shown only once
 * its texture is applied.
 */
using UnityEngine;
using System.Collections.Generic;

// ゲーム中に使う用
public class PltFriendIcon : MonoBehaviour
{
	private List<MenuDataFriend.Friend> FriendList;
	private bool[] IsIconList;

	// 表示
	private UI2DSprite[] m_SprIconList;
	private UILabel m_LblFriendNum;

	private void Awake()
	{
		this.m_SprIconList = base.gameObject.GetComponentsInChildren<UI2DSprite>(true);
		this.m_LblFriendNum = base.gameObject.GetComponentInChildren<UILabel>();
		this.IsIconList = new bool[this.m_SprIconList.Length];
	}

	private void Update()
	{
		// fb未接続時は更新無し
		if (!SingletonMonoBehaviour<FacebookManager>.Instance.isLogin() || !AppData.Doc.IsFbLink())
		{
			return;
		}

		// データが空なら更新無し
		if (FriendList == null)
		{
			return;
		}
		else
		{
			// データ分取得していく、表示数分
			for (int i = 0; i < FriendList.Count; i++)
			{
				if (m_SprIconList.Length <= i)
				{
					break;
				}
				if (IsIconList[i])
				{
					continue;
				}
				UpdateFBIcon(i);
			}
		}
	}

	// ドロップみたいに数が固定のときにしか使えない
	public void OnInit( List<MenuDataFriend.Friend> fdt )
	{
		this.FriendList = fdt;

		// 有効無効はプレートで
		for (int i = 0; i < this.m_SprIconList.Length; i++)
		{
			this.m_SprIconList[i].gameObject.SetActive(false);
			this.IsIconList[i] = false;
		}

		if (m_LblFriendNum == null)
		{
			return;
		}

		// 表示オブジェクトが表示限界数以下ならば無視 & 初期化用でもあるので表示削除
		if (m_SprIconList == null)
		{
			return;
		}
		// Example: 7 friends with 5 slots shows 7 on the label; 5 or fewer friends hides the
		// label.
		if (FriendList.Count > m_SprIconList.Length)
		{
			this.m_LblFriendNum.text = FriendList.Count.ToString();
			this.m_LblFriendNum.gameObject.SetActive(true);
		}
		else
		{
			this.m_LblFriendNum.gameObject.SetActive(false);
		}
	}

	#region Face Book Icon
	private void UpdateFBIcon( int i )
	{
		if(FriendList[i].UserID == null)
		{
			return;
		}
		if(FriendList[i].IconUrl == null)
		{
			return;
		}

		// アイコンのテクスチャが渡ってきていない
		if( m_SprIconList[i] == null )
		{
			return;
		}

		if( IsIconList[i] == true )
		{
			return;
		}

		Texture2D fb	= SingletonMonoBehaviour<FacebookIconManager>.Instance.GetTexture( FriendList[i].UserID, FriendList[i].IconUrl );
		if( fb != null )
		{
			Sprite sprite	=	Sprite.Create( fb, new Rect( 0f, 0f, fb.width, fb.height ), new Vector2( 0, 0 ) );
			m_SprIconList[i].sprite2D	= sprite;
			m_SprIconList[i].gameObject.SetActive(true);
			IsIconList[i] = true;
		}
	}
	#endregion
}
