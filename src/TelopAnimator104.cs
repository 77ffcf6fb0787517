using UnityEngine;

public class TelopAnimator104 : TelopAnimator
{
    /// <summary>
    /// Seconds spent in STAY, accumulated per frame.
    /// </summary>
    private float m_TimeProgress;

    protected override void Awake()
    {
        base.Awake();
        m_AnimeGroup = ANIMEGROUP.TYPE104;
        m_TimeProgress = 0;
    }

    protected override void Update()
    {
        // The base step machine is not run: it would leave STAY at once, as it does not track
        // group 104, and its OUT would hide the telop before exit group 3 plays.

        switch (m_Step)
        {
            case STEP.NONE:
                break;
            case STEP.IN:
                SetPlayAnimator((int)m_AnimeGroup);
                m_TimeProgress = 0;
                m_Step = STEP.STAY;
                break;
            case STEP.STAY:
                m_TimeProgress += Time.deltaTime;
                // After one second, switches the animator to group 3 for the exit.
                if (m_TimeProgress > 1.0f)
                {
                    SetPlayAnimator(3);
                    m_Step = STEP.OUT;
                }
                break;
            case STEP.OUT:
                m_Step = STEP.END;
                break;
            case STEP.END:
                break;
        }
    }
}
