/*
 * Loads and shows one avatar part model on demand. Callers set the part and model type with Init,
 * a parent with SetParent and a scale with SetLocalScale, then pick an avatar with SetAvatarId.
 * Update sees the new id and asks the AvatarManager singleton for a prefab request. It then polls
 * that request's m_Sync flag each frame. Once it is true, Update replaces the current instance
 * with a clone under the parent, takes its Animation and fires the setup-done callback. The
 * animation, visibility and transform helpers act on the current instance and do nothing while
 * none exists.
 */
using UnityEngine;

[System.Serializable]
public class AvatarModel : MonoBehaviour {
	public delegate void OnSetupDone(AvatarModel me);

	/// <summary>
	/// IDLE waits for the target id to change; REQ_SYNC means a manager request is outstanding and
	/// being polled.
	/// </summary>
	enum AvatarModelState
	{
		IDLE = 0,
		REQ_SYNC,
	}

	[SerializeField] AvatarDef.AvatarPart m_AvatarPart;
	[SerializeField] AvatarDef.AvatarModelType m_AvatarModelType;

	[SerializeField] AvatarModelState m_State;
	[SerializeField] AvatarManager.ReqPrefab m_ReqPrefab;
	/// <summary>
	/// The id last requested. It is compared against m_AvatarIdNext, the target set from outside.
	/// Both start at 0 after Awake, so setting id 0 before anything else starts no request.
	/// </summary>
	[SerializeField] int m_AvatarId;
	[SerializeField] int m_AvatarIdNext;
	OnSetupDone m_OnSetupDone;
	[SerializeField] GameObject m_gmObj;
	[SerializeField] Transform m_Parent;
	[SerializeField] Vector3 m_LocalScale;
	[SerializeField] Animation m_Animation;
	/// <summary>
	/// Gates SetVisible: while false, the instance stays inactive whatever flag is passed.
	/// </summary>
	[SerializeField] bool m_Enable;

	//-------------------------
	//゛ｹｯﾀｰﾒｿｯﾄﾞ
	public AvatarDef.AvatarPart AvatarPart	{ get { return m_AvatarPart; } }
	public AvatarDef.AvatarModelType AvatarModelType { get { return m_AvatarModelType; } }
	public GameObject gmObj	{ get { return m_gmObj; } }


	// Use this for initialization
	void Awake () {
		m_ReqPrefab = null;
		m_OnSetupDone = null;
		m_gmObj = null;
		m_Parent = null;
		m_Animation = null;
		m_AvatarId = 0;
		m_AvatarIdNext = 0;
	
		m_Enable = true;
	}
	
	// Update is called once per frame
	void Update () {
		switch( m_State )
		{
		case AvatarModelState.IDLE:
			// For example, SetAvatarId(5) while the id is 0 makes this frame record 5 and start a
			// request for it.
			if( m_AvatarId != m_AvatarIdNext )
			{
				m_AvatarId = m_AvatarIdNext;
				// When the manager returns no request, the old model is removed but the id stays
				// recorded. The same id is not retried until a different one is set.
				if( StartRequest() == false )
				{
					//アバターがなかった
					DeleteAvatar();
				}
				else {
					m_State = AvatarModelState.REQ_SYNC;
				}
			}
			else {
				//とくになし

			}
			break;
		case AvatarModelState.REQ_SYNC:
			// While not yet loaded, a changed target drops the request. The next IDLE frame sees
			// the ids differ and requests the new one.
			if( IsSyncRequest() == false )
			{
				if( m_AvatarId != m_AvatarIdNext )
				{
					//途中で要求変更が出たならやり直し
					StopRequest();
					m_State = AvatarModelState.IDLE;
				}
				else {
					//そのままでOK
				}
			}
			else {
				// The old instance must go first because CreateAvatar refuses to run while m_gmObj
				// is set. The request is stopped only after creation because CreateAvatar reads
				// its prefab.
				DeleteAvatar();
				CreateAvatar();
				StopRequest();
				m_State = AvatarModelState.IDLE;
			}
			break;
		}

	}

	//解放
	public void Release()
	{
		if( m_Animation != null )
		{
			m_Animation = null;
		}
		DeleteAvatar();
		StopRequest();
		m_State = AvatarModelState.IDLE;
	}

	//部位とモデルタイプを指定
	public void Init( AvatarDef.AvatarPart Part, AvatarDef.AvatarModelType ModelType )
	{
		m_AvatarPart = Part;
		m_AvatarModelType = ModelType;
	}

	public AvatarDef.AvatarPart GetAvatarPart()
	{
		return m_AvatarPart;
	}

	public AvatarDef.AvatarModelType GetAvatarModelType()
	{
		return m_AvatarModelType;
	}

	//親のTransform
	public void SetParent( Transform parent )
	{
		m_Parent = parent;
	}

	//スケール
	public void SetLocalScale( Vector3 scale )
	{
		m_LocalScale = scale;
	}

	//アバターのIdを指定
	public void SetAvatarId( int AvatarId )
	{
		// Only records the target; the load starts on a later Update while in IDLE.
		m_AvatarIdNext = AvatarId;
	}

	//アバター読み込み完了通知
	public void SetOnSetupDone( OnSetupDone _OnSetupDone )
	{
		// The callback runs after each instance is created, once its Animation has been looked up.
		m_OnSetupDone = _OnSetupDone;
	}

	//アニメ再生
	public void AnimPlay( string ClipName )
	{
		if( ClipName == null ) { return; }
		if( m_Animation == null ) { return; }
		m_Animation.Play( ClipName );
	}
	//アニメ予約再生
	public void AnimPlayQueued( string ClipName )
	{
		if( ClipName == null ) { return; }
		if( m_Animation == null ) { return; }
		m_Animation.PlayQueued( ClipName );
	}
	//アニメの時間を変更
	public void SetAnimTime( float time )
	{
		if( m_Animation == null ) { return; }
		// Sets the time of every clip state on the Animation, playing or not.
		foreach( AnimationState _anim in m_Animation )
		{
			_anim.time = time;
		}
	}

	//他のAnimationからアニメの状態をコピー(Bip情報のみ)
	public void CopyAnimState( Animation AnimSrc )
	{
		if( m_Animation == null ) { return; }

		System.Collections.Generic.List<float> times = new System.Collections.Generic.List<float>();
		foreach( AnimationState _anim in AnimSrc )
		{
			times.Add( _anim.time );
		}
		int numTimes = times.Count;
		int count = 0;
		// Copies by position: the n-th state of the source goes to the n-th state here. With 3
		// source states and 5 here, only the first 3 are set; surplus states on either side are
		// ignored.
		foreach( AnimationState _anim in m_Animation )
		{
			if( count >= numTimes ) { break; }
			_anim.time = times[count++];
		}
	}

	public Animation GetAnimation()
	{
		return m_Animation;
	}

	public void SetEnable( bool flag )
	{
		m_Enable = flag;
	}

	//表示するか
	public void SetVisible( bool flag )
	{
		if( m_gmObj != null )
		{
			// For example, SetVisible(true) while m_Enable is false deactivates the instance.
			// SetEnable alone does not change the active state until SetVisible is called again.
			m_gmObj.SetActive( flag && m_Enable );
		}
	}

	//位置設定
	public void SetPosition( Vector3 pos )
	{
		if( m_gmObj != null )
		{
			m_gmObj.transform.position = pos;
		}
	}

	//回転を設定する
	public void SetRotation( Quaternion q )
	{
		if( m_gmObj != null )
		{
			m_gmObj.transform.rotation = q;
		}
	}

	//Y軸の回転だけを設定する
	public void SetRotationY( float roty )
	{
		if( m_gmObj != null )
		{
			// Replaces the whole rotation, so any X or Z tilt is lost.
			m_gmObj.transform.rotation = Quaternion.Euler(0f,roty,0f);
		}
	}

	//スケールを全てリセットする
	public void ScaleReset()
	{
		if( m_gmObj != null )
		{
			Transform objTransform = m_gmObj.transform;
			// Only descendants are reset to 1; the root keeps the scale applied at creation.
			foreach (Transform child in objTransform) {
				ResetScaleTraverse( child );
			}
		}
	}

	//スケール再帰用メソッド
	void ResetScaleTraverse( Transform t )
	{
		foreach (Transform child in t) {
			ResetScaleTraverse( child );
		}
		t.localScale = new Vector3(1f, 1f, 1f);
	}


	//アバター取得を予約
	bool StartRequest()
	{
		if( m_ReqPrefab != null ) { DebugCommon.LogError( "前の要求が残っている！" ); }
		m_ReqPrefab = SingletonMonoBehaviour<AvatarManager>.Instance.RequestPrefab( m_AvatarId, m_AvatarModelType );
		// A null result means the manager had nothing for this id and model type.
		if( m_ReqPrefab == null ) { return false; }
		return true;
	}

	//アバター取得が完了した
	bool IsSyncRequest()
	{
		// Having no request counts as not loaded.
		if( m_ReqPrefab == null ) { return false; }

		return m_ReqPrefab.m_Sync;
	}

	//アバター取得予約を解除
	void StopRequest()
	{
		if( m_ReqPrefab == null ) { return; }
		// Hands the request back to the manager. Clearing the field makes repeated calls no-ops.
		SingletonMonoBehaviour<AvatarManager>.Instance.RemoveRequest( m_ReqPrefab );
		m_ReqPrefab = null;

	}

	//アバター生成
	void CreateAvatar()
	{
		if( m_gmObj != null )
		{
			DebugCommon.LogError( "前のアバターが残っている！" );
			return;
		}
		if( m_ReqPrefab == null ) { return; }
		if( m_ReqPrefab.m_Sync == false ) { return; }

		m_gmObj = PrefabController.CloneAsChildren( m_ReqPrefab.m_Prefab, m_Parent, PrefabController.CloneMode.FollowParent );
		// Uses m_LocalScale as it is at creation; a later SetLocalScale does not touch an existing
		// instance.
		m_gmObj.transform.localScale = m_LocalScale;


		//Anim設定
		m_Animation = m_gmObj.GetComponent<Animation>();

		//コールバック
		if( m_OnSetupDone != null ) { m_OnSetupDone( this ); }
	}

	//アバター削除
	void DeleteAvatar()
	{
		if( m_gmObj == null ) { return; }
		// Unity destroys the object at the end of the frame. The reference is cleared now so
		// CreateAvatar can run right after.
		Destroy( m_gmObj );
		m_gmObj = null;
	}
}
