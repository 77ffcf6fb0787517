using UnityEngine;

/// <summary>
/// NGUI用Tween再生コンポーネント
/// 一括で指定グループを再生します
/// 再生できるアニメーションはUITweener経由しないと取得できない
/// </summary>
public class TweenPlay : TweenPlayBase
{
    /// <summary>
    /// 再生
    /// </summary>
    /// <param name="groupNo">Group no.</param>
    public virtual void Play(int groupNo)
    {
        // Play initializes on first use. Stop does not, and acts on whatever m_Tweeners currently
        // holds.
        if (!m_IsInit) Initialize();
        PlayActions(groupNo);
    }

    /// <summary>
    /// 指定グループの再生を停止します
    /// </summary>
    public virtual void Stop(int groupNo)
    {
        StopActions(groupNo);
    }

}
