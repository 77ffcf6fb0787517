using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// 結果情報アイコン管理.
/// </summary>
public class PltResultIcon : MonoBehaviour 
{
	/// <summary>
	/// The m_ atlas list.
	/// </summary>
	public List<UIAtlas> m_AtlasList;

	/// <summary>
	/// The s pr_ result icon.
	/// </summary>
	private UISprite m_SprResultIcon;

	/// <summary>
	/// The m_ lb l_ number.
	/// </summary>
	private UILabel m_LblNum;

	/// <summary>
	/// The m_ anim.
	/// </summary>
	private Animator m_anim;

	/// <summary>
	/// The number.
	/// </summary>
	private int m_num;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		m_SprResultIcon = gameObject.GetComponent<UISprite>();
		m_LblNum = gameObject.GetComponentInChildren<UILabel>();
		m_anim = gameObject.GetComponent<Animator>();
	}

	/// <summary>
	/// 初期化する.
	/// </summary>
	/// <param name="dt">Dt.</param>
	public void OnInit( GameStageResult.ResultItem dt )
	{
		// 個数
		m_num = dt.m_Num;

		// アトラス
		int atlasid = 0;
		// Any other item type keeps atlas 0 and an empty sprite name.
		string _name = string.Empty;
		switch( dt.m_MapItemType )
		{
		case GameDef.MapItemType.COLLECTION:
			atlasid = 1;
			_name = GHData.Doc.CollectionSpriteName( dt.m_Enum );
			break;
		case GameDef.MapItemType.SEISHUN:
			atlasid = 0;
			_name = GHData.Doc.BallSpriteName( string.Empty, dt.m_Enum );
			break;
		case GameDef.MapItemType.CAPSULE:
			atlasid = 0;
			_name = GHData.Doc.CollectionSpriteName( dt.m_Enum );
			break;
		}

		// The atlas index must exist in the list set in the inspector; collections use slot 1,
		// balls and capsules slot 0.
		m_SprResultIcon.atlas = m_AtlasList[atlasid];
		m_SprResultIcon.spriteName = _name;
		m_LblNum.text = m_num.ToString();
	}

	/// <summary>
	/// 表示/非表示.
	/// </summary>
	/// <param name="vis">If set to <c>true</c> vis.</param>
	public void SetActive( bool vis, bool animuse = true )
	{
		m_SprResultIcon.gameObject.SetActive(vis);

		// The appear animation is played only on show, and only when requested.
		if( vis == true && animuse == true )
		{
			m_anim.enabled=true;
			m_anim.SetInteger("AnimState",1);
		}

		// A count of zero or less hides the number while the icon stays visible.
		if (vis == true && m_num <= 0) 
		{
			m_LblNum.gameObject.SetActive(false);
		}
		else
		{
			m_LblNum.gameObject.SetActive(vis);
		}
	}
}
