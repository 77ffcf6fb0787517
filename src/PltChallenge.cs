/*
 * Displays one challenge entry as a plate and passes its mission ID to the owner when a completed,
 * unclaimed challenge is tapped. OnInit casts the challenge state to BtnType, which picks the
 * plate sprite, the clear mark, the grey overlay and, through ValPlate, whether the plate accepts
 * taps. OnTapPlate then hands m_Id to the callback set by SetOnTapPltChallenge. Plates are reused,
 * so OnInit rewrites the state-dependent parts on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PltChallenge : PlateBase
{
	/// <summary>
	/// Values come from challenge.State by a plain cast and index m_PlateName, so a state outside
	/// 0..3 would throw there.
	/// </summary>
	public enum BtnType
	{
		NoBtn = 0,  // ボタンなし
		CompNot,    // ミッション未達成
		Comp,       // ミッション達成済み
		CompReward, // ミッション報酬受取済み
	}
	
	[SerializeField] BtnType m_BtnType;
	public delegate void OnTapPltChallenge( int mid );
	OnTapPltChallenge cb_OnTapPltChallenge;
	public List<UIAtlas> m_AtlasList;

	// ボタンベースコンポーネント
	ButtonBase m_BtnPlate;
	GameObject m_GmGray;	// スプライトグレーコンポーネント
	
	// ダミー用ボタン
	GameObject m_BtnDummy;

	// ミッションID
	int m_Id;

	/// <summary>
	/// Indexed by BtnType: the first two states use the blue plate and the last two use the red
	/// one.
	/// </summary>
	readonly string[] m_PlateName =new string[]{ "Button4_Blue" , "Button4_Blue" , "Button4_Red" , "Button4_Red" };

	// プレートスプライトコンポーネント
	UISprite m_SprPlate;

	// アイコンスプライトコンポーネント
	UISprite m_SprIcon;

	// チケットはお金アイコンの影が必要
	GameObject m_SprShadow;

	// 達成状態スプライト
	GameObject m_GmSprClear;
	UISprite m_SprClear;
	readonly string m_CompName = "MissionComp1";
	readonly string m_CompRewardName = "ClearMark";
	
	public void SetOnTapPltChallenge( OnTapPltChallenge cb )
	{
		cb_OnTapPltChallenge = cb;
	}

	protected override void Awake()
	{
		base.Awake();

		// The children below are looked up by fixed paths; a missing child throws at .gameObject,
		// so the prefab must contain them all.
		m_Id = 0;
		cb_OnTapPltChallenge = null;
		
		// ボタンプレートスプライト取得
		m_BtnPlate = gameObject.GetComponent<ButtonBase>();
		
		// ボタンプレートスプライト取得
		var GmPlate = transform.FindChild("BtnChallenge").gameObject;
		m_SprPlate = GmPlate.GetComponent<UISprite>();
		
		// アイコンスプライト取得
		GmPlate = transform.FindChild("BtnChallenge/SprIcon").gameObject;
		m_SprIcon = GmPlate.GetComponent<UISprite>();

		// アイコン影スプライト取得
		m_SprShadow = m_SprIcon.transform.FindChild("SprShadow").gameObject;

		// 達成状態スプライト取得
		m_GmSprClear = transform.FindChild("BtnChallenge/SprClear").gameObject;
		m_SprClear = m_GmSprClear.GetComponent<UISprite>();

		m_BtnDummy = transform.FindChild("BtnDummy").gameObject;


		// 表示切替用スプライトコンポーネント取得
		m_GmGray = transform.FindChild("BtnChallenge/SprGray").gameObject;
	}
	
	void Update()
	{

	}
	
	public void OnInit( MenuDataChallenge.Challenge challenge )
	{
		m_Id = challenge.ID;			// ミッションIDを取得
		m_BtnType = ( BtnType )challenge.State;
		
		// ボタンプレートスプライトの更新
		m_BtnPlate.SetBtnSprite( m_PlateName[(int) m_BtnType] );
		
		// 押せない時の表示を通常時と同じに設定
		m_BtnPlate.SetBtnSprite_Disable( m_PlateName[(int) m_BtnType] );

		// タイトルセット
		SetLabelText( "LblChallenge" , challenge.Title );
		// Ratio is appended as it stands, so 40 shows as 達成率40%.
		SetLabelText( "LblAchive" , "達成率" + challenge.Ratio + "%" );
		
		// Only the six listed reward types update the icon; for any other type the icon keeps
		// whatever an earlier OnInit set on this reused plate.
		switch( challenge.Reward.Type )
		{
		case GHData.PresentType.GOLD:      // ゴールド
		case GHData.PresentType.BALL:      // ボール
		case GHData.PresentType.TICKET:    // チケット
		case GHData.PresentType.ITEM:      // アイテム
		case GHData.PresentType.COIN:      // コイン
		case GHData.PresentType.AVATAR:    // アバター
		{
			byte type = 0;
			switch( challenge.Reward.Type )
			{
			// Maps the reward type to the value cast to GHData.IconType for GetIconData.
			case GHData.PresentType.GOLD:   type = 0; break;
			case GHData.PresentType.BALL:   type = 1; break;
			case GHData.PresentType.TICKET: type = 3; break;
			case GHData.PresentType.ITEM:   type = 2; break;
			case GHData.PresentType.COIN:   type = 4; break;
			case GHData.PresentType.AVATAR: type = 6; break;
			}

			// アイコン生成
			GHData.IconData iconData = GHData.Doc.GetIconData( (GHData.IconType)type , String.Empty , challenge.Reward.ID );
			
			m_SprIcon.spriteName = iconData.SpriteName;
			m_SprIcon.atlas      = m_AtlasList[ iconData.AtlasNo ];
			// Size[1] supplies the icon's width and height.
			m_SprIcon.width      = (int)iconData.Size[1].x;
			m_SprIcon.height     = (int)iconData.Size[1].y;
			// The shadow is shown only for type 4, which is COIN.
			m_SprShadow.SetActive( type.Equals(4) );			// お金
			break;
		}
		}

		// 報酬数表示
		SetLabelText( "LblNum" , "×" + challenge.Reward.Num );

		// Comp shows the completion mark at 48x96 without the grey overlay; CompReward greys the
		// plate and shows the claimed mark at 90x90; the other states show neither.
		switch( m_BtnType )
		{
		case BtnType.Comp:
			m_GmGray.SetActive( false );
			m_GmSprClear.SetActive(true);
			m_SprClear.spriteName = m_CompName;
			m_SprClear.width = 48;
			m_SprClear.height = 96;
			break;

		case BtnType.CompReward:
			m_GmGray.SetActive( true );
			m_GmSprClear.SetActive(true);
			m_SprClear.spriteName = m_CompRewardName;
			m_SprClear.width = 90;
			m_SprClear.height = 90;
			break;

		default:
			m_GmGray.SetActive( false );
			m_GmSprClear.SetActive(false);
			break;
		}

		// ボタンダミー
		if( m_BtnDummy != null )
		{
			// ダミーが押せるかで出し分け
			m_BtnDummy.SetActive( !ValPlate() );
		}
		
		// ボタンリンク
		if( m_ButtonList != null )
		{
			// Links the plate's own button to OnTapPlate with ValPlate as its validity check, but
			// only when the base class has a button list.
			SetBtnLink( name , new EventDelegate.Callback( OnTapPlate ) , new ButtonBase.valid( ValPlate ) );
			BtnInitEnd();
		}
	}

	// ボタンリンク
	public void SetEvent( EventDelegate.Callback tapcall , ButtonBase.valid valcall )
	{
		SetBtnLink( name , tapcall , valcall );
	}
	
	// ボタンが押された時
	public void OnTapPlate()
	{
		// A claimed plate ignores taps even if a tap gets past validation.
		if( m_BtnType == BtnType.CompReward )
		{
			return;
		}

		if( cb_OnTapPltChallenge != null )
		{
			cb_OnTapPltChallenge( m_Id );
		}
	}
	
	// ボタンが押せる時の確認コールバック
	public bool ValPlate()
	{
		// Only Comp accepts taps.
		switch( m_BtnType )
		{
		case BtnType.Comp:
			return true;		// 押せる
		default:
			return false;		// 押せない
		}
	}
}
