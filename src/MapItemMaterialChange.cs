/*
 * Only holds a serialized Material array for map items; it has no methods.
 */
using UnityEngine;

//====================================================================================
/// <summary>
/// MapItemのマテリアル切り替え（テスト用）
/// </summary>
//====================================================================================
public class MapItemMaterialChange : MonoBehaviour
{
    public Material[]   materials;
}
