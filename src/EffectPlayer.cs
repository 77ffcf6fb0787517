/*
 * Starts a group of child effects once, then watches them each frame after Update until none is
 * still running, raises the finish callback and can then destroy its own object. Play must come
 * before any finish can happen, because only Play sets the playing flag.
 */
using UnityEngine;

public class EffectPlayer : EffectPlayingCheck
{
    [SerializeField]
    private bool destroyFinished;

    /// <summary>
    /// 再生
    /// </summary>
    public virtual void Play()
    {
        if (isPlaying)
        {
            return;
        }

        Initialize();

        PlayEffect();

        // Looping effects never set the flag, so LateUpdate never reports them finished and Play
        // can start them again.
        if (!enableLoop)
        {
            isPlaying = true;
        }
    }

    public virtual void Stop()
    {
        StopEffect();
        isPlaying = true;
    }

    /// <summary>
    /// エフェクトアニメーション終了時処理。
    /// </summary>
    private void FinishEffect()
    {
        OnFinished();

        if (destroyFinished)
        {
            DestroyObject(gameObject);
        }
    }
    private void OnFinished()
    {
        if (onFinished != null)
        {
            onFinished();
        }
    }
    /// <summary>
    /// 毎フレーム呼ばれるメソッド。アニメーション終了のチェックに使用する。
    /// </summary>
    void LateUpdate()
    {
        // The flag is cleared before finishing, so the callback and destroy run once and not on
        // every later frame.
        if (isPlaying && !PlayingCheck())
        {
            isPlaying = false;
            FinishEffect();
        }
    }

}
