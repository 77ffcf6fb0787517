/*
 * Base class for character bodies. It owns a cloned body object, its Animation, a list of bone
 * transforms, texture targets and a CharaAnim looked up from the manager. SetupCharaAnim should
 * come first, then a body object (for example from CreateBody). Setting then makes the next Update
 * call onSetup once, which registers every clip and forces WAIT. SettingDance schedules
 * onSetupDance the same way. Each public method forwards to a virtual on* hook that subclasses
 * override.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaBodyBase : MonoBehaviour
{
	/// <summary>
	/// Static, so every body shares it; it becomes each new body's local scale.
	/// </summary>
	[SerializeField] protected static Vector3 ScaleAdj = new Vector3( 1.5f, 1.5f, 1.5f );

	//キャラのタイプ
	public GameDef.MapObjChara m_CharaType;

	public AnimationClip m_DefaultAnimClip;


	//この中にノードを入れる
	public enum NodeAssign
	{
		Mine = 0,
		Face,
		Head,
		Hip,
		HandLeft,
		HandRight,
	}
	
	//===============================================
	//フィールド

	protected enum STATE
	{
		IDLE = 0,
		SETUP,
		SETUP_DANCE,
		OK,
	}
	
	[SerializeField] protected STATE m_State;
	[SerializeField] protected GameObject m_gmObj;
	[SerializeField] protected Animation m_Animation;
	[SerializeField] protected List<Transform> m_NodeList;
	[SerializeField] protected CharaAnim.Motion m_CurrentMotion;

	[SerializeField] protected CharaAnim m_CharaAnim;
	[SerializeField] protected List<GameObject> m_TexObjList;

	//-----------------------------------------------
	void Awake()
	{
		m_gmObj = null;
		m_NodeList = new List<Transform>();
		m_State = STATE.IDLE;
		m_TexObjList = new List<GameObject>();

		onAwake();
	}

	void Update ()
	{
		//バディ基本UPDATE
		switch( m_State )
		{
		case STATE.IDLE: break;
		// Setup runs on the first Update after Setting, then the state stays OK.
		case STATE.SETUP:
			onSetup();
			m_State = STATE.OK;
			break;
		case STATE.SETUP_DANCE:
			onSetupDance();
			m_State = STATE.OK;
			break;
		case STATE.OK: break;
		}

		// Runs every frame whatever the state.
		onUpdate();
	}

	void LateUpdate()
	{
		onLateUpdate();
	}

	//アニメの参照をセットする
	public void SetupCharaAnim( CharaAnimManager _CharaAnimManager )
	{
		//アニメを指定
		m_CharaAnim = _CharaAnimManager.GetCharaAnim( m_CharaType );
	}

	//セットアップ開始
	public void Setting()
	{
		m_CurrentMotion = CharaAnim.Motion.NONE;
		m_State = STATE.SETUP;

		onSetting();
	}

	//ダンス用セットアップ
	public void SettingDance()
	{
		m_State = STATE.SETUP_DANCE;
	}

	//解放
	public void Release()
	{
		//ノードリスト開放
		m_NodeList.Clear();
		m_NodeList = null;

		//キャラクターオブジェクトの破棄
		if( m_gmObj != null )
		{
			Destroy( m_gmObj );
		}
		m_gmObj = null;

		//テクスチャターゲットの削除
		m_TexObjList.Clear();

		m_Animation = null;
		m_CharaAnim = null;

		onRelease();
	}

	//表示顔小頭体手
	public void SetVisiblePosDir( bool _Visible, Vector3 _Pos, float _DirDegree )
	{
		onSetVisiblePosDir( _Visible, _Pos, _DirDegree );
	}

	//スケールを全てリセットする
	public void ResetScale()
	{
		onResetScale();
	}

	//モーション取得
	public CharaAnim.Motion GetMotion()
	{
		return m_CurrentMotion;
	}

	//モーション変更
	public void ChangeMotion( CharaAnim.Motion _Motion, bool _ForceChange = false, CharaAnim.Motion _NextMotion = CharaAnim.Motion.NONE )
	{
		onChangeMotion( _Motion, _ForceChange, _NextMotion );
	}

	//モーション再開
	public void ResumeMotion()
	{
		onResumeMotion();
	}

	//モーション速度変更
	public void ChangeSpeed( float _Speed )
	{
	}

	//ノード取得
	public Transform GetNode( NodeAssign _NodeAssign )
	{
		// Indexes the list filled by CreateBody; it fails before a body exists.
		return m_NodeList[(int)_NodeAssign];
	}

	//テクスチャ対象オブジェクト取得
	public GameObject GetTexObj( int _Num )
	{
		// The list is filled only when CreateBody gets flag 1 or 2.
		return m_TexObjList[_Num];
	}

	public void ChangeAnimState( int no ) { onChangeAnimState( no ); }


	//----------------------------------------
	public void SetShow( bool flag ) { onSetShow( flag ); }
	//----------------------------------------

	public void SetEnableEquip( bool flag ) { onSetEnableEquip( flag ); }

	//派生用メソッド
	//-----------------------------------------------
	public virtual void onAwake() {}
	public virtual void onRelease() {}
	public virtual void onUpdate() {}
	public virtual void onLateUpdate() {}
	public virtual void onSetting() {}
	public virtual void onSetup() {
		// A body object must exist here. SetupCharaAnim must have run whenever that body has an
		// Animation.
		m_Animation = m_gmObj.GetComponent<Animation>();
		if( m_Animation != null )
		{
			m_CharaAnim.SetupAnim( m_Animation );
		}
		// Forced, so WAIT plays even if it was already the current motion.
		onChangeMotion( CharaAnim.Motion.WAIT, true, CharaAnim.Motion.NONE );
	}

	//ダンス用
	public virtual void onSetupDance()
	{
		//マーティは専用の作成関数を用意する
		if( m_CharaAnim == null ) { return; }
		// If dance setup runs before normal setup, m_Animation is null and SetupAnimOne skips
		// every motion.
		m_CharaAnim.SetupDanceAnim( m_Animation );
	}

	public virtual void onSetVisiblePosDir( bool _Visible, Vector3 _Pos, float _DirDegree ) { ApplyGameObject( m_gmObj, _Visible, _Pos, _DirDegree ); }

	public virtual void onResetScale() { ApplyScaleReset( m_gmObj ); }

	public virtual void onChangeMotion( CharaAnim.Motion _Motion, bool _ForceChange, CharaAnim.Motion _NextMotion )
	{
		// The same motion is ignored unless forced, so repeated calls don't restart the clip.
		if( _ForceChange == false && m_CurrentMotion == _Motion ) { return; }
		m_CurrentMotion = _Motion;
		this.AnimPlay( _Motion, _NextMotion );
	}

	//モーションを再開する
	public virtual void onResumeMotion()
	{
		this.AnimPlay( m_CurrentMotion, CharaAnim.Motion.NONE );
	}


	public virtual void onChangeAnimState( int no ) {}

	public virtual void onSetShow( bool flag ) {}

	//装備品を空にできる
	public virtual void onSetEnableEquip( bool flag ) {}


	public virtual void SetAvatarId( AvatarDef.AvatarPart AvatarPart, int AvatarId ) {}

	//自動回転
	public virtual void SetAutoRotate( float speed ) {}
	//自動回転リセット
	public virtual void ResetAutoRotate() {}

	//-----------------------------------------------

	//アニメーション再生
	public virtual void AnimPlay( CharaAnim.Motion _Motion, CharaAnim.Motion _NextMotion )
	{
		if( m_Animation == null ) { return; }
		if( m_CharaAnim == null ) { return; }
		

		//今のモーション
		if( m_CharaAnim.m_DicMotion.ContainsKey(_Motion) == false ) { return; }
		// The clip is found by the name CharaAnim gave it, the motion's integer as text. If the
		// current motion is missing, nothing plays and nothing is queued.
		m_Animation.Play( m_CharaAnim.m_DicMotion[_Motion].m_ClipName );
		
		if( _NextMotion != CharaAnim.Motion.NONE )
		{
			//次のモーション
			if( m_CharaAnim.m_DicMotion.ContainsKey(_NextMotion) == false ) { return; }
			// The queued clip starts after the current one ends.
			m_Animation.PlayQueued( m_CharaAnim.m_DicMotion[_NextMotion].m_ClipName );
		}
	}




//****************************************************
	//ゲームオブジェクトを生成
	protected void CreateBody( GameObject Prefab, int _Flag = 0 )
	{
		// Cloned as a child of this object, then scaled by the shared ScaleAdj.
		m_gmObj = PrefabController.CloneAsChildren( Prefab, transform, PrefabController.CloneMode.FollowParent );
		m_gmObj.transform.localScale = ScaleAdj;

		//ノードを取得しておく
		m_NodeList.Clear();
 		// Slot 0 is the body root; the five paths below fill Face, Head, Hip and both hands.
 		m_NodeList.Add( m_gmObj.transform );	//自分が0
		AddNodeList( "Hips/Spine/Head/C103_Face" );
		AddNodeList( "Hips/Spine/Head" );
		AddNodeList( "Hips" );
		AddNodeList( "Hips/Spine/LeftShoulder/LeftArm/LeftForeArm/LeftHand" );
		AddNodeList( "Hips/Spine/RightShoulder/RightArm/RightForeArm/RightHand" );


		//テクスチャを導き出すターゲット一覧(ここは特殊なテクスチャについてのみやる)
		if( _Flag > 0 )
		{
			if( _Flag == 1 )
			{
				m_TexObjList.Clear();
				AddTexObjList( "A_00_Bone(Clone)/Hips" );
			}
			else if( _Flag == 2 )
			{
				m_TexObjList.Clear();
				AddTexObjList( "C_001_2(Clone)/Hips" );
				AddTexObjList( "C_001_2(Clone)/Tops" );
				AddTexObjList( "C_001_2(Clone)/Bottoms" );
			}
		}
	}

	//引数は相対パスでk細工
	protected void AddNodeList( string _NodeName )
	{
		Transform _t = m_gmObj.transform.Find( _NodeName );
		// A missing bone falls back to the root, so the list always has six entries and the
		// NodeAssign indices stay valid.
		if( _t == null ) { _t = m_gmObj.transform; }	//何か取ってこれなかったら自分自身を返しておく
		m_NodeList.Add( _t );
	}

	//テクスチャ対象オブジェクトを追加
	protected void AddTexObjList( string _ObjName )
	{
		GameObject _TexObj;
		// Searches from this object rather than the clone, so the paths start with the clone's
		// name. A missing path falls back to this object.
		Transform _Trans = this.gameObject.transform.Find( _ObjName );
		if( _Trans != null )
		{
			_TexObj = this.gameObject.transform.Find( _ObjName ).gameObject;
		}
		else
		{
			_TexObj = this.gameObject;
		}

		m_TexObjList.Add( _TexObj );
	}



	//構築完了後・表示指示
	protected void ApplyGameObject( GameObject gmobj, bool _Visible, Vector3 _Pos, float _DirDegree )
	{
		gmobj.SetActive( _Visible );
		gmobj.transform.position = _Pos;
		// Only yaw is applied; X and Z rotation are reset to zero.
		gmobj.transform.rotation = Quaternion.Euler(0f,_DirDegree,0f); //外から指定
	}

	//構築完了後・スケールを全てリセットする
	protected void ApplyScaleReset( GameObject gmobj )
	{
		Transform objTransform = gmobj.transform;
		// The root keeps ScaleAdj; only descendants are reset to 1.
		foreach (Transform child in objTransform) {
			ResetScaleTraverse( child );
		}
	}

	//構築完了後・スケールを全てリセットする(再帰用メソッド)
	private void ResetScaleTraverse( Transform t )
	{
		foreach (Transform child in t) {
			ResetScaleTraverse( child );
		}
		t.localScale = new Vector3(1f, 1f, 1f);
	}
	//-----------------------------------------------

}
