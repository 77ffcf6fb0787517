/*
 * Warp gimmick whose only difference from its base is starting at the high base height; create and
 * update do nothing.
 */
using UnityEngine;

public class MapGimmick05Warp : MapGimmickBase
{
    //------------------------------------------------
    // ギミックの初期化
    //------------------------------------------------
    protected override void onInit()
    {
        // Runs at initialization, so every warp starts at the high height.
        m_Height = m_BaseHeightHigh;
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
    }
}
