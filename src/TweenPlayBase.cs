/*
 * Plays groups of NGUI tweeners found under this object. PlayActions stops any running group,
 * restarts every tweener whose tweenGroup matches, and hooks OnFinished onto the one with the
 * longest duration plus delay. m_IsPlaying is set on play and cleared by StopActions, by that
 * finish callback, or by Update once no tweener in the array is enabled. Initialize refills
 * m_Tweeners from the hierarchy, replacing any array set in the inspector, and typed getters
 * return the first tweener of a given class within a group.
 */
using UnityEngine;

/// <summary>
/// TweenPlayBaseクラス
/// NGUI用Tween再生コンポーネント
/// 一括で指定グループを再生します
/// 再生できるアニメーションはUITweener経由しないと取得できない
/// </summary>
public class TweenPlayBase : MonoBehaviour
{
    // 再生可能なTween
    [SerializeField]
    protected UITweener[] m_Tweeners;

    // 初期化フラグ
    protected bool m_IsInit;
    // 再生中フラグ
    [SerializeField]
    protected bool m_IsPlaying;
    /// <summary>
    /// Marks that no group is playing; PlayActions and StopActions compare m_PlayGroup against it,
    /// so a group numbered -1 would look idle to PlayActions.
    /// </summary>
    protected readonly static int PLAY_GROUP_NONE = -1;
    [SerializeField]
    protected int m_PlayGroup = PLAY_GROUP_NONE;


    /// <summary>
    /// 再生中かどうか
    /// </summary>
    public bool IsPlaying { get { return m_IsPlaying; } }

    /// <summary>
    /// 再生が終わったかどうか
    /// IsPlayingの飜し
    /// </summary>
    public bool GetPlayEnd { get { return !m_IsPlaying; } }
        
    /// <summary>
    /// 再生中のグループ番号を取得
    /// </summary>
    public int GetPlayGroup { get { return m_PlayGroup; } }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Initialize()
    {
        // Without an argument, GetComponentsInChildren returns only active components, and it
        // includes any tweener on this object itself.
        m_Tweeners = GetComponentsInChildren<UITweener>();

        m_IsInit = true;
        m_PlayGroup = PLAY_GROUP_NONE;
    }

    /// <summary>
    /// ゲームイベント
    /// </summary>
    protected virtual void Update()
    {
        if (m_IsPlaying)
        {
            bool b = false;

            // The check covers all tweeners, not just the playing group, so any other enabled
            // tweener keeps m_IsPlaying true; a one-shot NGUI tweener turns itself off when it
            // finishes.
            for (int i = 0; i < m_Tweeners.Length; i++)
            {
                if (m_Tweeners[i].enabled == true)
                {
                    b = true;
                }
            }
            if (b == false)
            {
                m_IsPlaying = false;
            }
        }
    }

    #region 再生


    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    protected virtual void PlayActions(int groupNo)
    {
        // 最大持続時間

        float mbd = 0f;
        int mpb = 0;

        if (m_PlayGroup != PLAY_GROUP_NONE)
        {
            // Stopping the previous group first disables its tweeners and clears the group marker,
            // so this component runs only one group at a time.
            StopActions(m_PlayGroup);
        }

        for (int i = 0; i < m_Tweeners.Length; i++)
        {
            if (m_Tweeners[i].tweenGroup == groupNo)
            {
                // ResetToBeginning rewinds each tweener to its start value, so a replay begins
                // from the start rather than from where the last run stopped.
                m_Tweeners[i].ResetToBeginning();
                m_Tweeners[i].PlayForward();

                // 最大持続時間より長い
                float d = m_Tweeners[i].duration + m_Tweeners[i].delay;
                // Keeps the tweener that ends last. For one tweener of 0.5 s duration with a 0.2 s
                // delay and another of 1.0 s with no delay, 0.7 < 1.0, so the second one's index
                // is kept.
                if (mbd < d)
                {
                    mbd = d;
                    mpb = i;
                }
            }
        }

        m_PlayGroup = groupNo;
        m_IsPlaying = true;
        // Only this longest tweener gets the finish callback, so OnFinished fires once the whole
        // group's time has elapsed; SetOnFinished replaces any callbacks that tweener had before.
        m_Tweeners[mpb].SetOnFinished(OnFinished);
    }

    /// <summary>
    /// 指定グループの再生を停止します
    /// </summary>
    protected virtual void StopActions(int groupNo)
    {
        for (int i = 0; i < m_Tweeners.Length; i++)
        {
            if (m_Tweeners[i].tweenGroup == groupNo)
            {
                // Disabling a tweener halts it where it is without rewinding, and Update then
                // counts it as inactive.
                m_Tweeners[i].enabled = false;
            }
        }

        m_PlayGroup = PLAY_GROUP_NONE;
        m_IsPlaying = false;
    }

    /// <summary>
    /// NGUI特有　Tween終了時呼び出し
    /// </summary>
    protected virtual void OnFinished()
    {
        m_IsPlaying = false;
        DebugCommon.Log("NGUI Anime Finished");
    }

    /// <summary>
    /// 指定グループの最大持続時間（秒）を取得
    /// </summary>
    /// <returns>The max duration.</returns>
    /// <param name="groupNo">Group no.</param>
    public virtual float GetMaxDuration(int groupNo)
    {
        float md = 0f;
        foreach (var t in m_Tweeners)
        {
            if (t.tweenGroup == groupNo)
            {
                // Uses the same duration-plus-delay measure as PlayActions, so the result matches
                // the time from PlayForward to the group's last finish; it is 0 when no tweener is
                // in the group.
                float d = t.duration + t.delay;
                if (md < d) md = d;
            }
        }
        return md;
    }

    #endregion

    #region アニメーション再生

    /// <summary>
    /// 汎用アニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public TweenClass GetTweenClass<TweenClass>(int groupNo) where TweenClass : UITweener
    {
        TweenClass tc = default(TweenClass);

        for (int i = 0; i < m_Tweeners.Length; i++)
        {
            if (m_Tweeners[i].tweenGroup == groupNo)
            {
                // The as-cast yields null for tweeners of another type, so the loop moves on to
                // the next member of the group.
                tc = m_Tweeners[i] as TweenClass;
                if (tc != null)
                {
                    return tc;
                }
            }
        }
        // Returns null when the group holds no tweener of the requested type.
        return (TweenClass)(System.Object)null;
    }

    /// <summary>
    /// 透明度アニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenAlpha GetTweenAlpha(int groupNo)
    {
        return GetTweenClass<TweenAlpha>(groupNo);
    }

    /// <summary>
    /// カラーアニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenColor GetTweenColor(int groupNo)
    {
        return GetTweenClass<TweenColor>(groupNo);
    }

    /// <summary>
    /// 位置アニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenPosition GetTweenPosition(int groupNo)
    {
        return GetTweenClass<TweenPosition>(groupNo);
    }

    /// <summary>
    /// 回転アニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenRotation GetTweenRotation(int groupNo)
    {
        return GetTweenClass<TweenRotation>(groupNo);
    }

    /// <summary>
    /// スケールアニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenScale GetTweenScale(int groupNo)
    {
        return GetTweenClass<TweenScale>(groupNo);
    }

    /// <summary>
    /// 変形アニメーション
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual TweenTransform GetTweenTransform(int groupNo)
    {
        return GetTweenClass<TweenTransform>(groupNo);
    }

    #endregion
}
