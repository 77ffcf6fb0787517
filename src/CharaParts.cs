/*
 * Builds and drives one map character from several separately cloned parts. Create picks a body
 * prefab by character kind, adds optional icon, shadow, rope and telop clones under this object's
 * parent, and hands the body, face and shadow to the CharaControl that Awake adds. Setting binds
 * the game-work record, and UpdateFrame does nothing until it is set. Each UpdateFrame reads
 * position, direction, altitude and flags from CharaControl and pushes them into the body,
 * collider, shadow, icon and telops. Release destroys every cloned part and unbinds the control.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaParts : MonoBehaviour
{
  /// <summary>
  /// Prefabs assigned in the inspector; each Create method returns without cloning when its prefab
  /// is null, which leaves that slot of m_gmObj null.
  /// </summary>
  public GameObject m_PrefabIcon;
  public GameObject m_PrefabShadow;
  public GameObject m_PrefabCharaRope;
  public GameObject m_PrefabTokkyuTelop;
  public GameObject m_PrefabThunderTelop;
  /// <summary>
  /// Indexed by the integer value of GameDef.MapObjChara, so the list order must follow those enum
  /// values; CreateBody remaps one value.
  /// </summary>
  public List<GameObject> m_PrefabBodyList = new List<GameObject>();


  [SerializeField]
  GameWorkChara.GWChara		m_GWChara;
  [SerializeField]
  GameObject[]				m_gmObj;						// 分解部品.

  [SerializeField]
  CharaBodyBase				m_CharaBody;					// 体.
  [SerializeField]
  CharaBodyBase				m_CharaBody2;					// 透明.

  [SerializeField]
  CharaFace					m_CharaFace;					// 顔.
  [SerializeField]
  CharaIcon					m_CharaIcon;                    // アイコン.
  [SerializeField]
  TokkyuTelop				m_TokkyuTelop;					// 特急テロップ.
  [SerializeField]
  ThunderTelop				m_ThunderTelop;					// 雷テロップ.

  [SerializeField]
  CharaControl				m_CharaControl;					// 制御.

  [SerializeField]
  BoxCollider				m_BoxCollider;					// 当たり判定.

  [SerializeField]
  bool						m_Show;							// 表示フラグ.
  /// <summary>
  /// Starts false, so the first visible frame after Awake also resumes motion.
  /// </summary>
  [SerializeField]
  bool						m_LastVisible;					// 前フレーム時の描画情報.
	public GameWorkChara.GWChara GWChara {
		get {return(m_GWChara);}
	}


  public void SetShow( bool flag ) {
		m_Show = flag;
	}

	public int SortOrder
	{
		get{
			return( m_CharaControl.SortOrder );
		}
	}

  // 親と、シャドーの高さ.
  static readonly float	m_BaseShadowY   = 0.05f;
  static readonly float	m_BaseIconY     = 3.5f;

  // 部品.
  enum GMOBJ
  {
    BODY = 0,
    ICON,
    SHADOW,
		ROPE,
		TOKKYUTELOP,
		THUNDERTELOP,
    NUM
  }

  void Awake()
  {
    m_GWChara = null;
    m_gmObj = new GameObject[(int)GMOBJ.NUM];

    m_BoxCollider = gameObject.GetComponent<BoxCollider>();
    m_CharaFace = gameObject.GetComponent<CharaFace>();
		// Added rather than fetched, so each Awake creates a fresh CharaControl; BoxCollider and
		// CharaFace must already be on the object.
		m_CharaControl = gameObject.AddComponent<CharaControl>();

    m_Show = true;
    m_LastVisible = false;
  }

  void Update()
  {
  }
  public void UpdateFrame()
  {
    if (m_GWChara == null)
    {
      return;
    }

		// Computed before UpdateState, so it reflects the control's visibility from before this
		// frame's state update.
		bool visible = (m_CharaControl.Visible && m_Show);
		m_CharaControl.UpdateState ();

    // 当たり判定設定.
		m_BoxCollider.enabled = visible;

    // アクティブ設定.
    for( int i = 0; i < (int)GMOBJ.NUM; i++ )
		{
			// The rope is skipped, so its visibility follows only SetShowRope.
			if( i == (int)GMOBJ.ROPE )
			{
				continue;
			}
      if( m_gmObj[i] != null )
			{
        m_gmObj[i].SetActive( visible );
      }
    }

    // 位置補正.
    transform.position = m_CharaControl.Pos;
    // Y値再設定.
    Vector3	Position = m_CharaControl.Pos;
    // The transform takes Pos unchanged, while the body gets Pos with y replaced by Altitude, so
    // the body can rise or fall without moving this object or its collider.
    Position.y = m_CharaControl.Altitude;
		// 体の更新.
		m_CharaBody.SetVisiblePosDir( visible, Position, m_CharaControl.DirDegree	);
    if( m_CharaBody2 != m_CharaBody )
    {
      m_CharaBody2.SetVisiblePosDir( visible, Position, m_CharaControl.DirDegree );
    }

    // 影座標.
		Position = m_CharaBody.GetNode( CharaBodyBase.NodeAssign.Hip ).position;
    Position.y = m_BaseShadowY;
    m_gmObj[(int)GMOBJ.SHADOW].transform.position = Position;
		if( m_CharaControl.ShadowOff )
			m_gmObj[(int)GMOBJ.SHADOW].SetActive( false );

    // アイコンアップデート.
    if( !IsDog() )
		{
			UpdateIconNpc( visible );
		}
    else
		{
			UpdateIconDog( visible );
		}

    // テロップちゃんアップデート.
    if( m_TokkyuTelop != null )
    {
			// Both telops sit 0.1 toward -x and 0.1 toward +z of the character at a fixed height
			// of 3.5 + 1.0 = 4.5, and face the camera's billboard rotation when a camera manager
			// exists.
			Position = m_CharaControl.Pos;
      Position.x = Position.x - 0.1f;
      Position.z = Position.z + 0.1f;
      Position.y = m_BaseIconY + 1.0f;
      m_gmObj[(int)GMOBJ.TOKKYUTELOP].transform.position = Position;
      // カメラセット.
      if( SingletonMonoBehaviour<GameCameraManager>.Instance != null )
      {
        m_gmObj[(int)GMOBJ.TOKKYUTELOP].transform.rotation = SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard();
      }
    }

    // ナイスアクション.
    if( m_ThunderTelop != null )
    {
			Position = m_CharaControl.Pos;
      Position.x = Position.x - 0.1f;
      Position.z = Position.z + 0.1f;
      Position.y = m_BaseIconY + 1.0f;
      m_gmObj[(int)GMOBJ.THUNDERTELOP].transform.position = Position;
      // カメラセット.
      if( SingletonMonoBehaviour<GameCameraManager>.Instance != null )
      {
        m_gmObj[(int)GMOBJ.THUNDERTELOP].transform.rotation = SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard();
      }
    }


    //	アニメの停止解除.
    if( !m_LastVisible && visible )
		{
			m_CharaBody.ResumeMotion();
		}
    m_LastVisible = visible;
  }

  /// <summary>
  /// アイコン制御.
  /// </summary>
  void UpdateIconNpc( bool visible )
  {
    if( m_CharaIcon == null )
      return;

    // -1 means no icon. Each later check overwrites the earlier ones, so TapLock beats
    // TapLockIgnore, which beats Heart: Heart 2 with TapLock true gives 8. Heart values other than
    // 1 or 2 stay at -1 unless a lock flag is set, and hidden characters always get -1.
    int idx = -1;
    if( visible )
    {
			if( m_CharaControl.Heart > 0 )
			{
				switch( m_CharaControl.Heart )
				{
    	  case 1:
    	    idx = 0;
    	    break;
    	  case 2:
    	    idx = 1;
    	    break;
				}
			}
			if( m_CharaControl.TapLockIgnore )
			{
				idx = 9;
			}
			if( m_CharaControl.TapLock )
			{
				idx = 8;
			}
    }


    // Slot 1 is GMOBJ.ICON.
    GameObject	icon_object = m_gmObj[1];
    if( idx < 0 )
    {
      icon_object.SetActive( false );
      return;
    }

    icon_object.SetActive( true );
    m_CharaIcon.SetPattern(idx);
    m_CharaIcon.SetPos( m_CharaControl.Pos );
    // カメラセット.
    m_CharaIcon.SetRotBillboard();
  }

  /// <summary>
  /// 犬アイコン制御.
  /// </summary>
  void UpdateIconDog( bool visible )
  {
    if( m_CharaIcon == null )
      return;

    // Only the dog-house state shows an icon, as pattern 14 of SetPattern4x4; any other state
    // hides it.
    int idx = -1;
    if( visible )
    {
      // 犬小屋.
	
	  if( m_CharaControl.IsDogHouse )
      {
        idx = 14;
      }
    }

    GameObject	icon_object = m_gmObj[1];
    if( idx < 0 )
    {
      icon_object.SetActive( false );
      return;
    }

    icon_object.SetActive( true );
    m_CharaIcon.SetPattern4x4(idx);
    m_CharaIcon.SetPos( m_CharaControl.Pos );
    // カメラセット.
    m_CharaIcon.SetRotBillboard();
  }

  public bool IsAct()	{
		return(m_CharaControl.IsAct ());
	}
	public bool IsPlayer(){
		return( m_CharaControl.IsPlayer );
	}
	public bool IsDog(){
		return( m_CharaControl.IsDog );
	}
  public int GetAtrID(){
		return( m_CharaControl.AtrID );
	}
	public Vector3 GetPos()	{
		return( m_CharaControl.Pos );
	}
	public float GetDirDegree()	{
		return( m_CharaControl.DirDegree );
	}
	public int GetMapItemHandleLastGained()	{
		return( m_CharaControl.MapItemHandleLastGained );
	}
  public Transform GetTransform() {
    // Returns the body's Mine node rather than this object's transform.
    return m_CharaBody.GetNode(CharaBodyBase.NodeAssign.Mine);
  }
  public void SetShowRope(bool flag)
  {
    if (m_gmObj[(int)GMOBJ.ROPE] == null)
      return;

    m_gmObj[(int)GMOBJ.ROPE].SetActive(flag);
  }

  public void Release()
  {
    m_GWChara = null;
		// Unbinds the control and clears its rope link before the parts are destroyed below.
		m_CharaControl.Setting (null);
		m_CharaControl._CharaRope = null;

    m_CharaBody.Release();
    if( m_CharaBody2 != m_CharaBody )
    {
      m_CharaBody2.Release();
    }

    for (int i = 0; i < (int)GMOBJ.NUM; i++)
    {
      if (m_gmObj[i] != null)
      {
        // Destroys the body, icon, shadow, rope and telops alike; each of them is a separate clone
        // under the parent rather than a child of this object.
        GameObject.Destroy(m_gmObj[i]);
      }
      m_gmObj[i] = null;
    }
  }

  /// <summary>
  /// Requires Awake to have run, since it fills m_gmObj and uses m_CharaFace and m_CharaControl.
  /// The body must exist before SetAvatar runs, and the icon before the C_201 height change.
  /// </summary>
  public void	Create( GameDef.MapObjChara _MapObjChara )
  {
    // 体の生成.
    CreateBody( _MapObjChara );

    // アイコン生成.
    CreateIcon();

    // 影生成.
    CreateShadow();

    //　主人公か？
    if( _MapObjChara == GameDef.MapObjChara.C_001 )
    {
			CreateRope();
			CreateTokkyuTelop();

      // アバター設定.
      SetAvatar();
    }

    // 謎
    if( _MapObjChara == GameDef.MapObjChara.C_019 )
    {
			CreateThunderTelop();
    }
    if( _MapObjChara == GameDef.MapObjChara.C_201 )
    {
      // アイコンの高さ補正.
      m_CharaIcon.SetOfsY( 2.5f );
      m_CharaIcon.SetWaveY( 0.2f );
    }

    // 各キャラへの反映.
    m_CharaControl._CharaBody = m_CharaBody;
    m_CharaControl._CharaBody2 = m_CharaBody2;
    m_CharaControl._CharaFace = m_CharaFace;
    m_CharaControl._CharaShadow = m_gmObj[(int)GMOBJ.SHADOW];
	}
  public void Setting( GameWorkChara.GWChara _GWChara )
  {
    m_GWChara = _GWChara;
		m_CharaControl.Setting (m_GWChara);
  }
	public void SettingDance(){
		// ダンスにする.
		m_CharaBody.SettingDance();
		if( m_CharaBody2 != m_CharaBody )
		{
			m_CharaBody2.SettingDance();
		}
	}
  public void SettingLineAdd( CharaParts _AddCharaParts )
  {
		// Links this control to the other character's CharaControl; this object keeps no record of
		// the link itself.
		m_CharaControl.SettingLineAdd (_AddCharaParts.m_CharaControl);
  }


  /// <summary>
  /// 体生成.
  /// </summary>
  void CreateBody( GameDef.MapObjChara _MapObjChara)
  {
    GameObject body = null;

		// The enum value is used directly as the list index.
		int index = (int)_MapObjChara;
		{
	 		if( index == 202 ) { index = 21; }// ねこＢ大
		}
		// Cloned under this object's parent, so the body is a sibling of this object.
		body = PrefabController.CloneAsChildren( m_PrefabBodyList[index], transform.parent.transform );

    if (_MapObjChara == GameDef.MapObjChara.C_001)
    {
      // C_001 uses two components of one clone: the player body that is driven, and an NPC body
      // that gets its own animation setup and starts hidden.
      m_CharaBody = body.GetComponent<CharaBodyPlayer>();
      m_CharaBody2 = body.GetComponent<CharaBodyNpc>();
      m_CharaBody2.SetupCharaAnim(SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().m_CharaAnimManager);
      m_CharaBody2.Setting();
      m_CharaBody2.SetShow(false);
    }
    else if (_MapObjChara == GameDef.MapObjChara.C_201)
    {
      m_CharaBody = body.GetComponent<CharaBodyDog>();
      m_CharaBody2 = m_CharaBody;
    }
    else
    {
      m_CharaBody = body.GetComponent<CharaBodyNpc>();
      m_CharaBody2 = m_CharaBody;
    }

    m_CharaBody.SetupCharaAnim(SingletonMonoBehaviour<GameMainData>.Instance.GetCharaManager().m_CharaAnimManager);
    m_CharaBody.Setting();
    // 頭のノード.
    m_CharaFace.Setting(m_CharaBody.GetNode(CharaBodyBase.NodeAssign.Head));

    // 格納.
    m_gmObj[(int)GMOBJ.BODY] = body;
  }

  /// <summary>
  /// アバター設定.
  /// </summary>
  void SetAvatar()
  {
    // The head, body and leg avatar IDs come from the shared avatar work data.
    GameWorkAvatar GWAvatar = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar;

    // 頭.
    m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_001, GWAvatar.AvatarHead);
    // 体.
    m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_002, GWAvatar.AvatarBody);
    // 足.
    m_CharaBody.SetAvatarId(AvatarDef.AvatarPart.AVT_P_003, GWAvatar.AvatarLeg);
  }

  /// <summary>
  /// アイコン生成.
  /// </summary>
  void CreateIcon()
  {
    if( m_PrefabIcon == null )
    {
      return;
    }

    GameObject	icon = PrefabController.CloneAsChildren( m_PrefabIcon, transform.parent.transform );
    m_gmObj[(int)GMOBJ.ICON] = icon;
    // Starts hidden; UpdateIconNpc or UpdateIconDog turns it on each frame when an icon pattern
    // applies.
    icon.SetActive( false );

    // スケールは固定.
    icon.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

    m_CharaIcon = icon.GetComponent<CharaIcon>();
    m_CharaIcon.SetOfsY( m_BaseIconY );
    m_CharaIcon.SetWaveY( 0.0f );
  }

  /// <summary>
  /// 特急テロップ生成.
  /// </summary>
  void CreateTokkyuTelop()
  {
    if( m_PrefabTokkyuTelop == null )
    {
      return;
    }

    GameObject	telop = PrefabController.CloneAsChildren( m_PrefabTokkyuTelop, transform.parent.transform );
    m_gmObj[(int)GMOBJ.TOKKYUTELOP] = telop;

    // スケールは固定.
    telop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

    m_TokkyuTelop = telop.GetComponent<TokkyuTelop>();
    m_TokkyuTelop.Create();

  }

  /// <summary>
  /// ナイスアクションテロップ生成.
  /// </summary>
  void CreateThunderTelop()
  {
    if( m_PrefabThunderTelop == null )
    {
      return;
    }

    GameObject	telop = PrefabController.CloneAsChildren( m_PrefabThunderTelop, transform.parent.transform );
    m_gmObj[(int)GMOBJ.THUNDERTELOP] = telop;

    // スケールは固定.
    telop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

    m_ThunderTelop = telop.GetComponent<ThunderTelop>();
    m_ThunderTelop.Create();

  }

  /// <summary>
  /// 影生成.
  /// </summary>
  void CreateShadow()
  {
    if( m_PrefabShadow == null )
    {
      return;
    }
    GameObject	shadow = PrefabController.CloneAsChildren( m_PrefabShadow, transform.parent.transform );
    m_gmObj[(int)GMOBJ.SHADOW] = shadow;

    // Resets the shadow's rotation to identity and its local position and scale to defaults;
    // UpdateFrame moves it every frame after this.
    shadow.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
    shadow.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    shadow.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
  }

  void CreateRope() {
    if (m_PrefabCharaRope == null)
    {
      return;
    }
    // Cloned and then reparented to this object's parent, so the rope is a sibling like the other
    // parts; its CharaRope component is handed to the control.
    GameObject gameObject = PrefabController.Clone(m_PrefabCharaRope);
    gameObject.transform.parent = transform.parent;

		m_CharaControl._CharaRope = gameObject.GetComponent<CharaRope>();
    
    m_gmObj[(int)GMOBJ.ROPE] = gameObject;
  }



	public void ChangeMotion( CharaAnim.Motion _Motion, bool _ForceChange = false	)
  {
    // Applied to both bodies so the hidden NPC body of C_001 stays in step with the driven one.
    m_CharaBody.ChangeMotion( _Motion, _ForceChange );
    if( m_CharaBody2 != m_CharaBody )
    {
      m_CharaBody2.ChangeMotion( _Motion, _ForceChange );
    }
  }

	public void ChangeFaceType( CharaFace.FaceType _FaceType )
  {
    m_CharaFace.ChangeFaceType( _FaceType );
  }

  public void SetActSpeed( float _ActSpeed )
  {
    m_CharaBody.ChangeSpeed( _ActSpeed );
    if( m_CharaBody2 != m_CharaBody )
    {
      m_CharaBody2.ChangeSpeed( _ActSpeed );
    }
    // The speed also goes to the control, not only to the animation.
    m_CharaControl.SetActSpeed( _ActSpeed );
  }

  /// <summary>
  /// 特急テロップ変更.
  /// </summary>
  public void ChangeTokkyuTelop( GameDef.GradeType Grade )
  {
    // Does nothing when no express telop was created; only C_001 creates one, and only when the
    // prefab is set.
    if( m_TokkyuTelop != null )
      m_TokkyuTelop.SetGrade( Grade );
  }

  /// <summary>
  /// 特急テロップ変更フラグ.
  /// </summary>
  public void ChangeTokkyuFlag( bool flag )
  {
    if( m_TokkyuTelop != null )
      m_TokkyuTelop.SetChangeFlag( flag );
  }

  /// <summary>
  /// 雷テロップ変更.
  /// </summary>
  public void ChangeThunderTelop( int num )
  {
    if( m_ThunderTelop != null )
      m_ThunderTelop.SetCount( num );
  }

  public void SetEnableEquip(bool flag)
    {
        // Only the main body receives this; m_CharaBody2 is not updated.
        if (m_CharaBody != null)
        {
            m_CharaBody.SetEnableEquip(flag);
        }
    }
}
