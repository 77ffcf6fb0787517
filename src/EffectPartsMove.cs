/*
 * Clones a prefab at startPos and keeps it under this object, then moves the clone each frame
 * toward m_EndPos at m_Speed units per second. The part has no lifetime, so after a successful
 * Create the handle stays valid and m_Delete stays false. m_Delete is raised only when Create
 * failed or was never called.
 */
using UnityEngine;

public class EffectPartsMove : EffectPartsBase
{
    public GameObject m_TestPrefab;

    public EffectPartsMove()
    {

    }
	
	protected override void Awake()
    {
        base.Awake();

		m_StartPos = Vector3.zero;
		m_EndPos = Vector3.zero;
		m_Speed = 0f;
    }

    [SerializeField]
    private Vector3 m_StartPos;
    [SerializeField]
    private Vector3 m_EndPos;
    [SerializeField]
    private float m_Speed;

    private void Update()
    {
        // Skipped while the handle is invalid, because m_GmObj is still null before Create
        // succeeds.
        if(m_Handle != INVALID_HANDLE)
        {
            UpdateLocal();
        }

        if (m_Handle == INVALID_HANDLE)
        {
            m_Delete = true;
        }
    }

    private void UpdateLocal()
    {
        // MoveTowards stops exactly at the target without overshoot. Example: speed 2 at deltaTime
        // 0.5 moves at most 1 unit per frame. The clone's local position is compared with m_EndPos
        // as passed in.
        m_GmObj.transform.localPosition = Vector3.MoveTowards(m_GmObj.transform.localPosition, m_EndPos, m_Speed * Time.deltaTime);
    }

    private void OnDestroy()
    {
        Release();
    }


    // エフェクトを作成
    public int Create(GameObject effectPrefab, GameDef.EffectType effectType, Vector3 startPos, Vector3 endPos, float speed)
    {
        if (effectPrefab == null)
        {
            return INVALID_HANDLE;
        }
        if (effectType >= GameDef.EffectType.E_NUM)
        {
            return INVALID_HANDLE;
        }

        Vector3 effectPosition = startPos;
        // 向き
        Vector3 effectRotate = Vector3.zero;
        float effectScale = 1.0f;

        DebugCommon.Log("Vector3(Parts):" + startPos);

        // effectRotate is zero here, so the clone spawns with identity rotation rather than the
        // prefab's rotation.
        m_GmObj = (GameObject)Object.Instantiate(effectPrefab, effectPosition, Quaternion.Euler(effectRotate.x, effectRotate.y, effectRotate.z));
        if ( m_GmObj == null )
        {
            return INVALID_HANDLE;
        }

        m_GmObj.transform.localScale *= effectScale;

        // 親の位置を計算する時の座標を固定したい時に使用
        m_GmObj.transform.SetParent(transform, true);

        m_Parent = null;
        m_EffectType = effectType;
        m_Handle = CreateHundle();

        m_StartPos = startPos;
        m_EndPos = endPos;
        m_Speed = speed;

        return m_Handle;
    }
}
