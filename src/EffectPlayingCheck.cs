/*
 * Collects the child animations, particle systems and vertex color animations in Awake, and gives
 * subclasses shared operations over all three sets: a loop scan, starting, stopping with rewind,
 * and a check whether any member is still running. The playing flag and the loop flag are
 * protected state shared with subclasses, which decide when to set and clear them. Awake has to
 * run before any of these methods, since each loop reads the arrays it fills.
 */
using UnityEngine;

public class EffectPlayingCheck : MonoBehaviour
{
    public delegate void FinishEvent();
    /// <summary>
    /// Callback for the end of playback; it may stay null, so callers test it before invoking.
    /// </summary>
    public FinishEvent onFinished;


    protected   bool isPlaying;           // 再生中のフラグ

    /// <summary>
    /// Set once any particle system or vertex color animation loops; Initialize only ever sets it,
    /// and only Awake resets it to false.
    /// </summary>
    protected bool enableLoop;
    protected Animation[] animations;
    protected ParticleSystem[] particles;
    protected VertexColorChangeAnimation[] vertexColorAnimations;

    protected void Initialize()
    {
            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                }
            }
            // The scan is skipped while the flag is already set, so once a loop is found, later
            // calls change nothing here.
            if (particles != null && !enableLoop)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    if (particles[i].loop == true)
                    {
                        enableLoop = true;
                        break;
                    }
                }
            }
            if (vertexColorAnimations != null && !enableLoop)
            {
                for (int i = 0; i < vertexColorAnimations.Length; ++i)
                {
                    if (vertexColorAnimations[i].Loop == true)
                    {
                        enableLoop = true;
                        break;
                    }
                }
            }
        }
        protected void PlayEffect()
        {
            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                    animations[i].Play();
                }
            }
            if (particles != null)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    particles[i].Play();
                }
            }
            if (vertexColorAnimations != null)
            {
                for (int i = 0; i < vertexColorAnimations.Length; ++i)
                {
                    vertexColorAnimations[i].Play();
                }
            }
        }
    protected   void StopEffect()
        {
            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                    animations[i].Stop();
                    // Rewind puts each clip back at its start, so a later Play begins from the
                    // first frame instead of where it stopped.
                    animations[i].Rewind();
                }
            }
            if (particles != null)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    particles[i].Stop();
                }
            }
            if (vertexColorAnimations != null)
            {
                for (int i = 0; i < vertexColorAnimations.Length; ++i)
                {
                    vertexColorAnimations[i].Stop();
                }
            }
        }
    /// <summary>
    /// エフェクトのアニメーションが再生中かどうかのチェック。
    /// アニメーションが全て止まっていればfalseを返す。
    /// </summary>
    /// <returns>エフェクトのアニメーションが再生中の場合は、true。それ以外は、false。</returns>
    protected bool PlayingCheck()
        {
            // With all three arrays empty this stays false, so an effect with no parts counts as
            // finished on its first check.
            bool playingEffect = false;

            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                    if (animations[i].isPlaying)
                    {
                        playingEffect = true;
                        break;
                    }
                }
            }

            // Each scan stops at the first running member; IsAlive also counts a system that has
            // stopped emitting but still has live particles, so the result stays true until the
            // last particle dies.
            if (particles != null && !playingEffect)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    if (particles[i].IsAlive())
                    {
                        playingEffect = true;
                        break;
                    }
                }
            }
            if (vertexColorAnimations != null && !playingEffect)
            {
                for (int i = 0; i < vertexColorAnimations.Length; ++i)
                {
                    if (vertexColorAnimations[i].isPlaying)
                    {
                        playingEffect = true;
                        break;
                    }
                }
            }

            return playingEffect;
        }
    /// <summary>
    /// エフェクトを破棄する。
    /// </summary>
    protected void DestroyEffect()
    {
            Destroy(gameObject);
    }

    private void Awake()
    {
        isPlaying   = false;
        enableLoop  = false;

        // GetComponentsInChildren covers this object and its active children by default, so the
        // sets are fixed here and parts added later are not tracked.
        animations = GetComponentsInChildren<Animation>();
        particles = GetComponentsInChildren<ParticleSystem>();
        vertexColorAnimations = GetComponentsInChildren<VertexColorChangeAnimation>();
    }
}
