/*
 * Wraps one spawned effect with a lifetime. Create clones the prefab as a child of this object,
 * takes a new handle from the shared counter and stores the lifetime. Each Update counts the
 * lifetime down and clears the handle once it runs out, which raises m_Delete for whoever polls
 * IsDelete. OnDestroy releases the clone, and a negative lifetime keeps the effect alive until
 * then.
 */
using UnityEngine;

[System.Serializable]
public class EffectParts : EffectPartsBase
{
    // 消滅タイプ
    public enum ENDTYPE
    {
        ENDLESS,    // 無限
        LIFE_TIME,  // 消滅時間
    }


	[SerializeField]
	private float m_LifeSec;		//  生存期間
	[SerializeField]
	private bool m_LifeEndless;		//  無限

	private static readonly float ENDLESS_LIFE_TIME = -1.0f;		// 永遠


	// Use this for initialization
	protected override void Awake()
    {
        base.Awake();

		// Defaults until Create sets the real lifetime; until then the handle is invalid, so the
		// first Update only flags deletion.
		m_LifeSec = 0;
		m_LifeEndless = false;
	}
	
	// Update is called once per frame
	private void Update()
    {
        // ハンドルが有効の場合は更新
        if (m_Handle != INVALID_HANDLE)
        {
			if (!m_LifeEndless)
			{
				// 生存時間の更新
				m_LifeSec -= Time.deltaTime;
			}

			// Example: lifeSec 0.5 at deltaTime 0.2 gives 0.3, then 0.1, then -0.1, so the handle
			// is cleared on the third frame.
			if (m_LifeEndless || m_LifeSec > 0)
			{
				// 更新する
				UpdateLocal();
			}
			else
			{
				m_Handle = INVALID_HANDLE;
			}
        }

        // 無効の場合は削除フラグを立てる
        if (m_Handle == INVALID_HANDLE)
        {
            // Update only raises the flag; nothing in this method destroys the object.
            m_Delete = true;
            return;
        }
    }

    private void UpdateLocal()
    {
    }

    private void OnDestroy()
    {
        // Destroying this object also destroys the cloned effect held in m_GmObj.
        Release();
    }

    // エフェクトを作成
    public int Create(GameObject effectPrefab, GameDef.EffectType effectType, float lifeSec, Vector3 globalPos)
    {
        return CreateSub(effectPrefab, effectType, lifeSec, globalPos);
    }

    // エフェクトを作成
    public int Create(GameObject effectPrefab, GameDef.EffectType effectType, float lifeSec, Transform parent)
    {
        // parent must not be null, because its position is read here before CreateSub checks it.
        return CreateSub(effectPrefab, effectType, lifeSec, parent.position, parent);
    }

    // エフェクトを作成
    private int CreateSub(GameObject effectPrefab, GameDef.EffectType effectType, float lifeSec, Vector3 globalPos, Transform parent = null)
    {
        if (effectPrefab == null)
        {
            return INVALID_HANDLE;
        }
        if (effectType >= GameDef.EffectType.E_NUM)
        {
            return INVALID_HANDLE;
        }

		Vector3 effectPosition = globalPos;
        // 向き
        Vector3 effectRotate = Vector3.zero;
        float effectScale = 1.0f;
        // Type-based offsets are applied by reference; with these defaults the clone spawns at
        // globalPos at scale 1.
        CreateOffset(effectType, ref effectPosition, ref effectRotate, ref effectScale);

        DebugCommon.Log("Vector3(Parts):" + globalPos);

        // 第2引数のparentで親を次で指定するとEffectParts配下となる
        m_GmObj = (GameObject)Object.Instantiate(effectPrefab, effectPosition, effectPrefab.transform.rotation);
        if (m_GmObj == null)
        {
            return INVALID_HANDLE;
        }

        // Multiplies the prefab's own scale, so (2,2,2) with effectScale 1.5 becomes (3,3,3).
        m_GmObj.transform.localScale *= effectScale;

        // 親設定
        m_GmObj.transform.parent = transform;

		// 外部から親が指定された場合の処理
		if (parent != null)
		{
			// 指定された親を入れておき、自分自身がそれがとなる
			m_Parent = parent;
			// Moving this object under parent makes the clone follow it; the spawn point was
			// parent.position at creation.
			transform.parent = parent;
		}

        m_Animator = m_GmObj.GetComponentInChildren<Animator>();

        m_Parent = null;
        m_EffectType = effectType;
        m_Handle = CreateHundle();

		// 生存時間のセット
		m_LifeSec = lifeSec;
		// Any negative value, such as -1 or -0.01, means endless; 0 is not, and it expires on the
		// first Update.
		if (m_LifeSec < 0)		// 生存時間がマイナスの場合は、(-1含む)
		{
			m_LifeEndless = true;
		}

        return m_Handle;
    }

    private void CreateOffset(GameDef.EffectType effectType, ref Vector3 ofsPos, ref Vector3 ofsRotate, ref float ofsScale)
    {
    }

}
