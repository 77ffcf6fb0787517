/*
 * One-way signal gimmick, active for type G_021. onEvent marks it as used, and onProgress turns
 * the direction a quarter when it is marked and no character stands on its tile. onUpdate looks up
 * the animation script on first use and, while the displayed direction lags, starts a spin on the
 * first frame. After one second it commits the direction and snaps the object's rotation.
 * SetActive disables at once through the animator, or re-enables after 0.3 seconds with an effect.
 */
using System.Collections;

using UnityEngine;

public class MapGimmick04Oneway : MapGimmickBase
{
    public enum AnimType
    {
        ENABLE,         // 機能中
        /// <summary>
        /// DISABLE is 3, which leaves ENABLE at 0; both go straight into the animator's AnimState.
        /// </summary>
        DISABLE = 3,    // 機能停止
    }
    private readonly float AUTOROT_SEC = 1.0f;       // 回転時間（自動回転）

    [SerializeField]private float m_AutoRotTime;    // 自動回転時間

    /// <summary>
    /// 1 means the signal was triggered and a turn is pending; 0 means nothing is pending.
    /// </summary>
    [SerializeField]private int m_UseFlag;

    [SerializeField]private G_021_AnimScript m_Anim021;

    //------------------------------------------------
    // ギミックの初期化
    //------------------------------------------------
    protected override void onInit()
    {
        m_UseFlag = 0;
        m_Anim021 = null;
    }

    //------------------------------------------------
    // ギミック生成後の追加処理
    //------------------------------------------------
	protected override void onCreate()
	{
	}
    //------------------------------------------------
    // ギミックの更新
    //  向き補正
    //  ギミック形状調整
    //------------------------------------------------
    protected override void onUpdate()
    {
		// onInit clears this field, so it is fetched on the first update. m_GmObj must carry
		// G_021_AnimScript or the spin lines fail.
		if (m_Anim021 == null) {
			m_Anim021 = m_GmObj.GetComponent<G_021_AnimScript>(); 
		}
		

        switch (m_GimmickType)
        {
            case GameDef.MapObjGimmick.G_021:       // ワンウェイ信号
                {

                    if (m_Dir4 != m_GWGimmick.m_Dir)
                    {
                        float fromRot = m_RotDir4 * (int)m_Dir4 + m_RotAdjest;                      // AutoRot開始（元の向き）
                        float toRot = m_RotDir4 * (int)m_GWGimmick.m_Dir + m_RotAdjest;             // AutoRot終了（予定の向き）
                        if (toRot < fromRot)
                        {
                            toRot += 360; // Ex.0(-90)->270(270)
                        }
						// A zero timer marks the first frame of a turn, so the spin settings are
						// applied once per turn.
						if (m_AutoRotTime==0) {
							m_Anim021.G_021_RotateValue=90;
							m_Anim021.G_021_NaturalSpin = true;
							m_Anim021.G_021_RotateTime = 0.9f;
						}
                        m_AutoRotTime += Time.deltaTime;
                        // The angle is worked out every frame, but the transform is written only
                        // once the second is up, so the object's rotation jumps to its final value
                        // then.
                        float rot = Mathf.Lerp(fromRot, toRot, m_AutoRotTime / AUTOROT_SEC);        // 自動回転
                        if (m_AutoRotTime >= AUTOROT_SEC)
                        {
                            m_Dir4 = m_GWGimmick.m_Dir;
                            m_Anim021.G_021_RotateValue=90;
                            m_Anim021.G_021_UnNaturalSpin = true;
                            m_Anim021.G_021_RotateTime = 0;
                            m_GmObj.transform.rotation = Quaternion.Euler(0, rot, 0); // 向き補正
                        }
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
		switch (m_GimmickType)
		{
		case GameDef.MapObjGimmick.G_021:       
			m_UseFlag = 1;
			break;
		}

    }

    //------------------------------------------------
    // ギミック：処理実装
    //------------------------------------------------
    protected override void onProgress()
    {
        switch (m_GimmickType)
        {
            case GameDef.MapObjGimmick.G_021:       // ワンウェイ信号
                {
                    if (m_UseFlag == 0)
                    {
                        return;
                    }
                    // 進行方向の判定に引っかからないものは無視
                    if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetCharaNum(m_AtrID) > 0)
                    {
                        return;
                    }
                    // 向き変更
                    m_GWGimmick.m_Dir = (GameDef.MapObjDir)((int)m_GWGimmick.m_Dir + 1 & 3);
                    m_AutoRotTime = 0;
                    m_UseFlag = 0;
                }
                break;
        }
    }

    //------------------------------------------------
    // 機能の有効／無効切り替え
    //------------------------------------------------
    public override void SetActive(bool sw)
    {
        // Only a switch from disabled to enabled sets this, so the effect plays only when the
        // signal is turned back on.
        bool eff = false;
        if (sw == true)
        {
            if( m_Function == FUNCTION.DISABLE)
            {
                // m_Function stays DISABLE until the coroutine finishes. A second SetActive(true)
                // within 0.3 seconds therefore starts another coroutine and plays the effect
                // again.
                StartCoroutine(ISetActive(sw));
                eff = true;
            }
        }
        else
        {
            if( m_Function == FUNCTION.ENABLE)
            {
                // Disabling takes effect at once; asking for the current state again does nothing.
                m_Animator.SetInteger("AnimState", (int)AnimType.DISABLE); // 無効化の開始
                m_Function = FUNCTION.DISABLE;
            }
        }
        // The position is computed on every call but used only when the effect plays.
        Vector3 effPos = GameMapAtr.AtrIDToPos(m_AtrID);
        if (eff == true)
        {
            SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_025,1.0f, effPos);
        }
    }
    private IEnumerator ISetActive( bool sw)
    {
        // The state changes only after this 0.3 second wait.
        yield return new WaitForSeconds(0.3f);
        if (sw)
        {
            m_Animator.SetInteger("AnimState", (int)AnimType.ENABLE);  // ワンウェイ信号を戻す
            m_Function = FUNCTION.ENABLE;
        }
    }
}
