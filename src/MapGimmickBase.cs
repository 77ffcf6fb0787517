/*
 * Common host for a map gimmick. Create binds it to a game-work record by handle, places and
 * registers the model on the record's cell, and calls the subclass hooks onInit and onCreate in
 * that order. Each frame, Update runs onUpdate in the NORMAL state and pins the model's local
 * height to m_Height. Outside calls reach the subclass through Progress and NotifyEvent, which do
 * nothing once UnlinkGameWork has dropped the record. Release destroys both instantiated models
 * when the component is destroyed.
 */
using UnityEngine;

// マップギミックの基底クラス
public class MapGimmickBase : MonoBehaviour
{
	// 能力発動タイプ
	protected enum FUNCTION
	{
		ENABLE,
		DISABLE,
	}

	// 状態
	public enum STATE
	{
		NORMAL,
		ERASE,
		ERASE_END,
		APPEAR,
		APPEAR_END,
	}

	public GameObject m_Prefab;
	public GameObject m_PrefabDisable;
	public readonly float m_BaseHeight = 0f;
	public readonly float m_BaseHeightHigh = 0.025f;
	public readonly float m_RotDir4 = 90f;
	public readonly int m_AnimatorBaseLayer = 0;

	[SerializeField]
	protected GameObject m_GmObj;
	[SerializeField]
	protected GameObject m_GmObjDisable;
	[SerializeField]
	protected int m_Handle;
	[SerializeField]
	public int m_AtrID;
	[SerializeField]
	public GameDef.MapObjGimmick m_GimmickType;
	[SerializeField]
	protected GameDef.MapObjDir m_Dir4;
	[SerializeField]
	protected float m_RotAdjest;
	[SerializeField]
	protected float m_Scale;
	[SerializeField]
	protected float m_Height;
	[SerializeField]
	protected STATE m_State;
	[SerializeField]
	protected FUNCTION m_Function;
	[SerializeField]
	protected GameWorkGimmick.GWGimmick m_GWGimmick;
	[SerializeField]
	protected Vector3 m_BaseLocalScale;
	[SerializeField]
	protected Animation m_Anim;
	[SerializeField]
	protected Animator m_Animator;
	[SerializeField]
	protected Material m_Material;

	private void Awake()
	{
		// These are defaults for subclasses to replace in onInit.
		m_Handle = 0;
		m_Dir4 = GameDef.MapObjDir.Up;
		m_RotAdjest = 0f;
		m_Scale = 1f;
		m_Height = m_BaseHeight;
		m_State = STATE.NORMAL;
		m_Function = FUNCTION.ENABLE;
	}

	private void Update()
	{
		switch(m_State)
		{
			case STATE.NORMAL:
				// Before Create succeeds there is no model, so onUpdate is skipped as well.
				if(m_GmObj == null)
				{
					break;
				}
				onUpdate();
				Vector3 pos = m_GmObj.transform.localPosition;
				// Height is reapplied every frame, so a subclass can change m_Height at run time.
				pos.y = m_Height;
				m_GmObj.transform.localPosition = pos;
				break;
			case STATE.ERASE:
				break;
			case STATE.ERASE_END:
				break;
			case STATE.APPEAR:
				break;
			case STATE.APPEAR_END:
				break;
		}
	}

	private void OnDestroy()
	{
		Release();
	}

	public void Release()
	{
		if(m_GmObj != null)
		{
			Destroy(m_GmObj);
		}
		m_GmObj = null;

		if(m_GmObjDisable != null)
		{
			Destroy(m_GmObjDisable);
		}
		m_GmObjDisable = null;
	}

	public void Create( int _GameWorkGimmickHandle, Transform parent )
	{
		// Without a prefab, nothing is bound or registered and the hooks never run.
		if(m_Prefab == null)
		{
			return;
		}

		m_GWGimmick = GameMainData.Instance.m_GameWorkGimmick.GetGWGimmick(_GameWorkGimmickHandle);
		m_AtrID = GameMapAtr.CellXYToAtrID(m_GWGimmick.m_CellX, m_GWGimmick.m_CellY );
		m_Dir4 = m_GWGimmick.m_Dir;

		// onInit runs after m_AtrID and m_Dir4 are set and before placement. Any values a subclass
		// writes to m_Dir4, m_Height, m_RotAdjest or m_Scale therefore decide how the model is
		// placed.
		onInit();

		Vector3 pos = GameMapAtr.AtrIDToPos(m_AtrID);
		pos.y = m_Height;

		// Yaw is 90 degrees per direction step plus m_RotAdjest. A direction that casts to 2 with
		// no adjustment gives 180.
		Quaternion quat = Quaternion.Euler(0f, m_RotDir4 * (int)m_Dir4 + m_RotAdjest, 0f);
		m_GmObj = (GameObject)Instantiate(m_Prefab, pos, quat);

		m_BaseLocalScale = m_GmObj.transform.localScale;
		m_GmObj.transform.localScale = m_BaseLocalScale * m_Scale;

		// The world position is kept, so the parent does not shift the model.
		m_GmObj.transform.SetParent(parent, true);

		m_Anim = m_GmObj.GetComponentInChildren<Animation>();
		m_Animator = m_GmObj.GetComponentInChildren<Animator>();

		GameMainData.Instance.m_GameMapAtr.SetMapObj( m_AtrID, GameDef.MapObjCategory.Gimmick, _GameWorkGimmickHandle );
		GameMainData.Instance.m_GameMapAtr.SetMapAtrFlagsOn( m_AtrID, GameMapAtr.AtrFlags.NpcDeny );

		// onCreate is called after the Animation and Animator are cached, so subclasses can start
		// animations here.
		onCreate();

		CreateDisable(parent);
	}

	public void CreateDisable( Transform parent )
	{
		if(m_PrefabDisable == null)
		{
			return;
		}

		Vector3 pos = GameMapAtr.AtrIDToPos(m_AtrID);
		pos.y = m_Height;

		Quaternion quat = Quaternion.Euler(0f, 0f, 0f);
		m_GmObjDisable = (GameObject)Instantiate(m_PrefabDisable, pos, quat);

		// This overwrites m_BaseLocalScale with the disabled model's own scale.
		m_BaseLocalScale = m_GmObjDisable.transform.localScale;
		m_GmObjDisable.transform.localScale = m_BaseLocalScale * m_Scale;

		m_GmObjDisable.transform.SetParent(parent, true);

		m_GmObjDisable.SetActive(false);
	}

	protected virtual void onInit(){}
	protected virtual void onCreate(){}
	protected virtual void onUpdate(){}
	protected virtual void onProgress(){}
	protected virtual void onEvent( int eventNo = 0 ){}
	protected virtual void onSetActive(){}

	public virtual bool IsActProgress()
	{
		return false;
	}

	public virtual void SetActive( bool sw )
	{
		// Gimmicks without a disabled model ignore this call. Subclasses that animate instead
		// override it.
		if(m_GmObjDisable == null)
		{
			return;
		}

		bool workbool = false;

		if(sw && m_Function == FUNCTION.DISABLE)
		{
			m_GmObj.SetActive(true);
			m_GmObjDisable.SetActive(false);
			m_Function = FUNCTION.ENABLE;
			workbool = true;
		}
		else
		if(!sw && m_Function == FUNCTION.ENABLE)
		{
			m_GmObj.SetActive(false);
			m_GmObjDisable.SetActive(true);
			m_Function = FUNCTION.DISABLE;
			workbool = true;
		}

		Vector3 pos = GameMapAtr.AtrIDToPos(m_AtrID);
		// The effect plays only when the state actually changed, while onSetActive runs on every
		// call.
		if(workbool)
		{
			EffectManager.Instance.Create(GameDef.EffectType.E_027, 1f, pos);
		}

		onSetActive();
	}

	public virtual void AnimPlay( string name )
	{
		if(m_Anim == null)
		{
			return;
		}
		m_Anim.Play(name);
	}

	public virtual bool IsAnimPlaying( string name )
	{
		if(m_Anim == null)
		{
			return false;
		}
		return m_Anim.IsPlaying(name);
	}

	/// <summary>
	/// Animator-based subclasses override these integer versions. The base does nothing and reports
	/// not playing.
	/// </summary>
	public virtual void AnimPlay( int AnimNo = 0 )
	{
	}

	public virtual bool IsAnimPlaying( int AnimNo = 0 )
	{
		return false;
	}

	protected void UVInit( string nodeName )
	{
		Transform node = m_GmObj.transform.Find(nodeName);
		if(node == null)
		{
			DebugCommon.LogError("cannot find node:"+nodeName);
			return;
		}

		// Reading material gives this renderer its own material instance, so UVSet changes only
		// this gimmick.
		m_Material = node.gameObject.GetComponent<Renderer>().material;
	}

	protected void UVSet( float ou, float ov )
	{
		if(m_Material == null)
		{
			return;
		}

		m_Material.SetTextureOffset("_MainTex", new Vector2(ou, ov));
	}

	public void Progress()
	{
		if(m_GWGimmick == null)
		{
			return;
		}
		onProgress();
	}

	public void NotifyEvent( int _arg = 0 )
	{
		if(m_GWGimmick == null)
		{
			return;
		}
		onEvent(_arg);
	}

	public void UnlinkGameWork()
	{
		if(m_GWGimmick != null)
		{
			// This clears the record's back-reference as well, so the record and this component
			// stop pointing at each other.
			m_GWGimmick.m_MapGimmick = null;
		}
		m_GWGimmick = null;
	}

}
