/*
 * Jump gimmick in which only type G_002 has behavior. onCreate finds its "root/Body/Top" node,
 * onProgress advances the shared direction by a quarter turn, and onUpdate swings that node from
 * the old to the new direction over one second. AnimPlay writes the animator state directly.
 */
using UnityEngine;


public class MapGimmick01Jump : MapGimmickBase
{
    public enum AnimType
    {
        NORMAL,     // 基本状態        
        NONE,       // アニメ無し
        JUMP,       // ジャンプ
    };

    public enum EventType
    {
        NORMAL = 0, // 通常ジャンプ
        NONE        = 1,    // なし

        JUMP        = 2,    // ジャンプ
        JUMPALL     = 3,    // ジャンプ（ボーナス）
    };

    /// <summary>
    /// Length in seconds of each quarter-turn swing; m_AutoRotTime counts up to it.
    /// </summary>
    private readonly float AUTOROT_SEC  = 1.0f;     // 回転時間（自動回転）

    [SerializeField]private float m_AutoRotTime;    // 自動回転時間


    [SerializeField]private Transform m_NodeTop;

    //------------------------------------------------
    // ギミックの初期化
    //------------------------------------------------
    protected override void onInit()
    {

    }

    //------------------------------------------------
    // ギミック生成後の追加処理
    //------------------------------------------------
    protected override void onCreate()
    {
        switch (m_GimmickType)
        {
            case GameDef.MapObjGimmick.G_002:       // ジャンプコース
                {
                    m_NodeTop = m_GmObj.transform.Find("root/Body/Top");
                }
                break;
        }
    }
    //------------------------------------------------
    // ギミックの更新
    //  向き補正
    //  ギミック形状調整
    //------------------------------------------------
    protected override void onUpdate()
    {
        switch (m_GimmickType)
        {
            case GameDef.MapObjGimmick.G_001:       // 通常ジャンプ
                break;
            case GameDef.MapObjGimmick.G_002:       // ジャンプコース
                {
                    if (m_Dir4 != m_GWGimmick.m_Dir)
                    {
                        // Both angles use the same step and offset. If the target angle is smaller
                        // it gets 360 added, so the swing always turns forward.
                        float fromRot = m_RotDir4 * (int)m_Dir4 + m_RotAdjest;                      // AutoRot開始（元の向き）
                        float toRot   = m_RotDir4 * (int)m_GWGimmick.m_Dir + m_RotAdjest;           // AutoRot終了（予定の向き）
                        if (toRot < fromRot)
                        {
                            toRot += 360; // Ex.0(-90)->270(270)
                        }
                        m_AutoRotTime += Time.deltaTime;
                        // Once a second has passed, m_Dir4 catches up and the next frame does no
                        // more work. Mathf.Lerp clamps t, so this frame lands exactly on toRot.
                        if (m_AutoRotTime >= AUTOROT_SEC)
                        {
                            m_Dir4 = m_GWGimmick.m_Dir;
                        }
                        float rot = Mathf.Lerp(fromRot, toRot, m_AutoRotTime / AUTOROT_SEC);        // 自動回転

                        if(m_NodeTop != null)
                            m_NodeTop.rotation = Quaternion.Euler(0, rot, 0); // 向き補正
                    }
                }
                break;
        }
    }

    //------------------------------------------------
    // ギミック：イベント発生
    //------------------------------------------------
    protected override void onEvent(int eventNo = 0)
    {
    }

    //------------------------------------------------
    // ギミック：処理実装
    //------------------------------------------------
    protected override void onProgress()
    {
        switch (m_GimmickType)
        {
            case GameDef.MapObjGimmick.G_002:       // ジャンプコース
                {
                    // Adds one and masks with 3, so the direction wraps: 3+1 is 4, and 4&3 is 0.
                    m_GWGimmick.m_Dir = (GameDef.MapObjDir)((int)m_GWGimmick.m_Dir + 1 & 3);
                    // The timer is reset so that onUpdate starts a fresh swing from the old
                    // m_Dir4.
                    m_AutoRotTime = 0;
                }
                break;
        }
    }

    //------------------------------------------------
    // アニメ再生
    //------------------------------------------------
    public override void AnimPlay(int AnimNo = 0)
    {
        // AnimNo goes in unchanged, so AnimType's values (NORMAL 0, NONE 1, JUMP 2) must match the
        // animator's states.
        m_Animator.SetInteger("AnimState", AnimNo);
    }
}
