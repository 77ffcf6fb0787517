/*
 * Holds the state shared by effect parts: the cloned object, its Animator, the handle and the
 * delete flag. Subclasses fill these in Create, and their Update sets m_Delete once the handle is
 * invalid. AnimPlay stores the state number so that AnimRestart can send it again.
 */
using UnityEngine;

public class EffectPartsBase : MonoBehaviour
{
    /// <summary>
    /// Marks "no effect"; Create methods return it when they fail.
    /// </summary>
    public static readonly int INVALID_HANDLE = -1;

    /// <summary>
    /// 移動タイプ
    /// </summary>
    public enum TYPE
    {
        NORMAL = 0, // 通常
        MOVE,       // 移動
    }

    /// <summary>
    /// Static, so all subclasses draw from one sequence of handles.
    /// </summary>
    protected static int       s_HandleNext;

    [SerializeField]
    protected GameObject    m_GmObj;
    [SerializeField]
    protected Transform     m_Parent;
    [SerializeField]
    protected Animator      m_Animator;
    [SerializeField]
    protected int           m_AnimatorNo;
    [SerializeField]
    protected int           m_Handle;
    [SerializeField]
    protected GameDef.EffectType    m_EffectType;
    [SerializeField]
    protected bool          m_Delete;
    [SerializeField]
    protected TYPE          m_Type;

    public bool IsDelete()
    {
        return m_Delete;
    }

    protected virtual void Awake()
    {
        m_GmObj         = null;
        m_Parent        = null;
        m_Handle        = INVALID_HANDLE;
        m_EffectType    = GameDef.EffectType.E_NUM;
        m_Delete        = false;
    }

    public virtual void Release()
    {
        if ( m_GmObj != null )
        {
            Destroy( m_GmObj );

            m_GmObj = null;
        }
    }

    protected int CreateHundle()
    {
        // Pre-increment from the default 0, so the first handle is 1 and handles never start at
        // INVALID_HANDLE.
        return ++s_HandleNext;
    }

    public int GetHandle()
    {
        return m_Handle;
    }

    // アニメさせる
    public virtual bool AnimPlay(int AnimNo = 0)
    {
        if (m_Animator != null)
        {
            m_AnimatorNo = AnimNo;

            // Drives the Animator through its integer "AnimState" parameter.
            m_Animator.SetInteger("AnimState", AnimNo);

            return true;
        }

        // False when the prefab had no Animator in its children.
        return false;
    }

    // アニメさせる
    public virtual bool AnimRestart()
    {
        if (m_Animator != null)
        {
            m_Animator.SetInteger("AnimState", m_AnimatorNo);

            return true;
        }

        return false;
    }

}
