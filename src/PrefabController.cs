using UnityEngine;

/// <summary>
/// prefab解決クラス
/// </summary>
public class PrefabController : MonoBehaviour
{
    /// <summary>
    /// クローンの作りかた
    /// </summary>
    public enum CloneMode
    {
        FollowParent, // 親に位置、回転を合わせます
        KeepRotate, // 位置は親に合わせますが、回転はプレハブの回転に従います
    }

    /// <summary>
    /// 親位置にクローンを作ります
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    /// <param name="parent">Parent.</param>
    /// <param name="mode">Mode.</param>
    public static GameObject CloneAsParent(GameObject prefab, Transform parent, CloneMode mode = CloneMode.FollowParent)
    {
        Transform t;
        // KeepRotate takes the prefab's own rotation and any other mode uses the parent's.
        // Position is always the parent's world position.
        switch (mode)
        {
            case CloneMode.KeepRotate:
                t = prefab.transform;
                break;
            default:
                t = parent;
                break;
        }
        return Instantiate(prefab, parent.position, t.rotation) as GameObject;
    }
    
    /// <summary>
    /// 親の子にクローンを作ります
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    /// <param name="parent">Parent.</param>
    /// <param name="mode">Mode.</param>
    public static GameObject CloneAsChildren(GameObject prefab, Transform parent, CloneMode mode = CloneMode.FollowParent)
    {
        GameObject g = CloneAsParent(prefab, parent, mode);
        // Assigning transform.parent keeps the world pose, so the clone ends up at the parent's
        // origin with zero local position.
        g.transform.parent = parent;
        return g;
    }
    
    /// <summary>
    /// 親の兄弟にクローンを作ります
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    /// <param name="sibling">Sibling.</param>
    /// <param name="mode">Mode.</param>
    public static GameObject CloneAsSibling(GameObject prefab, Transform sibling, CloneMode mode = CloneMode.FollowParent)
    {
        GameObject g = CloneAsParent(prefab, sibling, mode);
        // The clone is placed at the sibling's position, then moved under the sibling's parent.
        // For a root sibling that parent is null and the clone stays at the root.
        g.transform.parent = sibling.parent;
        return g;
    }

    /// <summary>
    /// ヒエラルキー上で呼び出せるプレハブのやつです
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    public static GameObject Clone(GameObject prefab)
    {
        // Places the clone at the origin with identity rotation, ignoring the prefab's own
        // transform.
        return Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
    }
}
