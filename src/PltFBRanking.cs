/*
 * Fills one ranking row plate for a user ID. OnInit looks the user up in MenuDataRanking for the
 * selected area, writes the rank, name and score labels, shows or hides the present button, and
 * tints the row that belongs to the local user. For other users' rows, Update re-reads the present
 * state every frame when PackageInfo.IsModern is false. A present tap stores the row's user ID
 * with GHData.Doc.FriendSet, then invokes CommPresent, which the owner must assign.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PltFBRanking : PlateBase
{
	public EventDelegate.Callback CommPresent;

	private string m_Id;

	private MenuDataRanking.RankData m_Data;
	private UI2DSprite m_SprIcon;
	private UISprite m_SprPlt;
	private GameObject m_BtnPresent;
	private bool m_IsIcon;

	private void Start()
	{
		m_IsIcon = false;
		this.m_SprIcon = null;
	}

	private void Update()
	{
		if (m_Data == null)
		{
			return;
		}
		// The local user's own row never shows a present button, so the per-frame refresh is
		// skipped for it.
		if (m_Data.UserID.Equals(AppData.Doc.GetInfoUserID()))
		{
			return;
		}
		if (!PackageInfo.IsModern("1.1.4"))
		{
			int area = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);
			this.m_BtnPresent.SetActive(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().IsPresent(area, m_Data.UserID));
		}
	}

	public void OnInit( string userid )
	{
		this.m_IsIcon = false;

		// The button link and the plate sprite and present button lookups happen only when
		// PlateBase has a button list; without it m_SprPlt and m_BtnPresent stay unset.
		if (m_ButtonList != null)
		{
 			SetBtnLink("BtnPresent", new EventDelegate.Callback(OnTapPresent), null, false );

			this.m_SprPlt = gameObject.GetComponent<UISprite>();
			this.m_BtnPresent = gameObject.transform.FindChild("BtnPresent").gameObject;

			BtnInitEnd();
		}

		m_Id = userid;

		int area = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(), "area_", 0);
		this.m_Data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().FindUserData(area, m_Id);

		// 該当データ無し＆叩いたユーザ以外
		if (this.m_Data == null)
		{
			// With no matching record, a placeholder row is shown in the plain colour and the
			// present button is left untouched.
			SetLabelText("LblRank", "1");
			SetLabelText("LblName", "No User");
			SetLabelText("LblScore", "0");

			SetSpriteColor (false);

			return;
		}

		// 自分の名前はデータではなくファイルの名前を上に載せておく
		if (m_Data.UserID.Equals(AppData.Doc.GetInfoUserID()))
		{
			this.m_Data.Name = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().NickName;
		}

		// レイアウト的には、12文字で切り詰め
		if (this.m_Data.Name.Length > 12 )
		{
			// A 15-character name keeps its first 12 characters and gets an ellipsis appended,
			// giving 13; names of 12 or fewer are left unchanged.
			this.m_Data.Name = this.m_Data.Name.Remove (12);
			this.m_Data.Name = this.m_Data.Name + "…";
		}

		// 名前表示
		SetLabelText( "LblName", this.m_Data.Name );

		// ランキングを表示
		if (m_Data.Rank < 10000)
		{
			// Ranks of 10000 or more show a fixed text label instead of the number.
			SetLabelText( "LblRank", this.m_Data.Rank.ToString() );
		}
		else
		{
			SetLabelText( "LblRank", "圏外" );
		}

		// ポイント表示
		SetLabelText( "LblScore", this.m_Data.Score.ToString() );

		// 選択型のプレートなので贈り物がある時は表示する
		if (PackageInfo.IsModern("1.1.4"))
		{
			this.m_BtnPresent.SetActive(false);
		}
		else
		{
			this.m_BtnPresent.SetActive(this.m_Data.IsPresent);
		}

		// The colour is reset first so that a reused plate loses an earlier highlight before the
		// local-user check below.
		SetSpriteColor (false);

		// 叩いてるIDプレートは成否に依らず、必ず色を変えて選ばれたのがわかるようにする
		if (m_Data.UserID.Equals(AppData.Doc.GetInfoUserID()))
		{
			SetSpriteColor (true);
			this.m_BtnPresent.SetActive(false);

			// 贈り物を受け取った事にしておかないと、いつまでも贈り物マークがプレートにでる
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataRanking>().EndPresent(m_Data.UserID);
		}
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
		if( m_SprIcon == null )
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
			m_SprIcon.sprite2D	= sprite;

			m_IsIcon = true;
		}
	}

	public void OnTapPresent()
	{
		GHData.Doc.FriendSet( this.m_Data.UserID );
		this.CommPresent();
	}

	private void SetSpriteColor( bool _type )
	{
		if (this.m_SprPlt == null)
		{
			return;
		}
		if (_type)
		{
			this.m_SprPlt.color = new Color(1.0f, 0.5882353f, 1.0f);
		}
		else
		{
			this.m_SprPlt.color = Color.white;
		}
	}
}
