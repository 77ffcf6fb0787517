/*
 * Builds one CharaAnim per character type from inspector prefab lists, one type per frame, via
 * coroutines. Prepare clones the CharaAnim prefab for each type and fills base and DANCE_T clips
 * by the type's animation group, and nakama clips by the type itself. Entries are appended in type
 * order after a null placeholder in slot 0, and GetCharaAnim indexes the list by the type's
 * integer value. PrepareDance later adds DANCE_H clips to existing entries, so it needs Prepare to
 * have finished. Callers poll SyncPrepare and SyncPrepareDance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//CharaAnimのリストを持っている
public class CharaAnimManager : MonoBehaviour
{
	public List<GameObject> m_PrefabBase;
	public List<GameObject> m_PrefabDanceH;
	public List<GameObject> m_PrefabDanceT;
	public List<GameObject> m_PrefabNakama;
	public GameObject m_PrefabCharaAnim;

	[SerializeField] public List<CharaAnim> m_CharaAnim;

	/// <summary>
	/// Becomes true only when the coroutine has added every entry.
	/// </summary>
	[SerializeField] bool m_SyncPrepare;
	[SerializeField] bool m_SyncPrepareDance;

	void Awake()
	{
		m_CharaAnim = new List<CharaAnim>();
		m_SyncPrepare = false;
		m_SyncPrepareDance = false;
	}

	void Start () {}
	
	void Update () {}

	//解放
	public void Release()
	{
		if( m_CharaAnim == null ) { return; }
		foreach( CharaAnim _charaAnim in m_CharaAnim )
		{
			if( _charaAnim != null )
			{
				_charaAnim.Release();
			}
		}
		// The flags are reset as well, so a later Prepare rebuilds everything.
		m_CharaAnim.Clear();
		m_SyncPrepare = false;
		m_SyncPrepareDance = false;
	}

	//キャラ毎のアニメーションを準備機(ゲームで使用するモーションのみ)
	public void Prepare()
	{
		if( m_SyncPrepare == false )
		{
			StartCoroutine( ProcPrepare() );
		}
	}

	//完了フラグ
	public bool SyncPrepare()
	{
		return m_SyncPrepare;
	}

	private IEnumerator ProcPrepare()
	{
		m_CharaAnim.Clear();
		// Slot 0 holds null, so lookups must pass real types.
		m_CharaAnim.Add( null );	//ゼロは空にする

		// Runs from C_001 up to integer value 22 and appends one entry per value.
		for( int i = (int)GameDef.MapObjChara.C_001; i < 23; i++ )
		{
			AddCharaAnim( (GameDef.MapObjChara)i );
			// Yielding waits one frame, which spreads the cloning cost over frames.
			yield return( 0 ); //1フレ遅延
		}
		m_SyncPrepare = true;
	}

	//ゲーム内にキャラを出す時に呼ばれる
	void AddCharaAnim( GameDef.MapObjChara charaType )
	{
		// The clone goes under this object's parent, not under this object.
		GameObject gmObj = PrefabController.CloneAsChildren( m_PrefabCharaAnim, transform.parent.transform, PrefabController.CloneMode.FollowParent );

		CharaAnim _CharaAnim = gmObj.GetComponent<CharaAnim>();
		m_CharaAnim.Add( _CharaAnim );




		//初期化
		_CharaAnim.Init();


		// The group selects the base and DANCE_T prefabs. Nakama clips are chosen by the raw type,
		// so m_PrefabNakama needs an entry at each type's integer.
		AnimGroup _animGroup = GetAnimGroup( charaType );

		//既に当てられているキャラアニメーションリストコンポーネント
		CharaAnimList _CharaAnimListBase = m_PrefabBase[(int)_animGroup].GetComponent<CharaAnimList>();
		CharaAnimList _CharaAnimListDanceT = m_PrefabDanceT[(int)_animGroup].GetComponent<CharaAnimList>();
		CharaAnimList _CharaAnimListNakama = m_PrefabNakama[(int)charaType].GetComponent<CharaAnimList>();

		//各キャラアニメーションに設定する
		_CharaAnim.SetupBase( _CharaAnimListBase );
		_CharaAnim.SetupDanceT( _CharaAnimListDanceT );
		_CharaAnim.SetupNakama( _CharaAnimListNakama );
	}

	//ダンス用のアニメを用意する
	public void PrepareDance()
	{
		if( m_SyncPrepareDance == false )
		{
			StartCoroutine( ProcPrepareDance() );
		}
	}

	//準備できたか
	public bool SyncPrepareDance()
	{
		return m_SyncPrepareDance;
	}

	//ダンス用
	private IEnumerator ProcPrepareDance()
	{
		//マーティじゃないアバターに入れる処理
		for( int i = (int)GameDef.MapObjChara.C_001; i <= 20; i++ )
		{
			AddCharaAnimDance( (GameDef.MapObjChara)i );
			yield return( 0 ); //1フレ遅延
		}
		m_SyncPrepareDance = true;
	}

	//ダンス用ここで追加
	void AddCharaAnimDance( GameDef.MapObjChara charaType )
	{
		//キャラ設定するアニメグループ
		AnimGroup _animGroup = GetAnimGroup( charaType );

		//既に当てられているキャラアニメーションリストコンポーネント
		CharaAnimList _CharaAnimListDanceH = m_PrefabDanceH[ (int) _animGroup ].GetComponent<CharaAnimList>();

		//各キャラアニメーションに設定する
		m_CharaAnim[(int)charaType].SetupDanceH( _CharaAnimListDanceH );
	}

	//キャラアニメを取得
	public CharaAnim GetCharaAnim( GameDef.MapObjChara charaType )
	{
		// The type's integer is the list index; values past the prepared range are out of range.
		return m_CharaAnim[(int)charaType];
	}

	//キャラアニメグループ
	enum AnimGroup
	{
		Normal = 0,		//みんな
		Small = 1,		//みどり
		Oldman = 2,		//じろう
		Kuma = 3,		//くまきち
		Penguin = 4,	//ペンペン
		Dog = 5,		//航太
	}

	//キャラアニメグループ
	AnimGroup GetAnimGroup( GameDef.MapObjChara charaType )
	{
		//モーションはこのグループで指定する
		switch( charaType )
		{
		case GameDef.MapObjChara.C_001: return AnimGroup.Normal;		//マーティ
		case GameDef.MapObjChara.C_002: return AnimGroup.Normal;		//あい
		case GameDef.MapObjChara.C_003: return AnimGroup.Normal;		//とんくー
		case GameDef.MapObjChara.C_004: return AnimGroup.Normal;		//しお
		case GameDef.MapObjChara.C_005: return AnimGroup.Normal;		//ミコピン
		case GameDef.MapObjChara.C_006: return AnimGroup.Small;			//みどり
		case GameDef.MapObjChara.C_007: return AnimGroup.Normal;		//エドウィン
		case GameDef.MapObjChara.C_008: return AnimGroup.Oldman;		//じろう
		case GameDef.MapObjChara.C_009: return AnimGroup.Normal;		//ピアニー
		case GameDef.MapObjChara.C_010: return AnimGroup.Normal;		//あかり
		case GameDef.MapObjChara.C_011: return AnimGroup.Kuma;			//くまきち
		case GameDef.MapObjChara.C_012: return AnimGroup.Normal;		//キーコ
		case GameDef.MapObjChara.C_013: return AnimGroup.Normal;		//ディラン
		case GameDef.MapObjChara.C_014: return AnimGroup.Normal;		//からっぽ
		case GameDef.MapObjChara.C_015: return AnimGroup.Penguin;		//ペンペン
		case GameDef.MapObjChara.C_201: return AnimGroup.Dog;			//航太
			
		// Any type not listed shares the Normal clips.
		default: return AnimGroup.Normal;
		}
	}
}
