/*
 * Builds one MapItemParts for each entry of a GameWorkMapItem and spreads the work over several
 * frames. Init resets the cursor, and Prepare is called again and again; each call creates at most
 * SYNC_BUILD_NUM parts and returns true once all entries are built. Every clone and its component
 * are kept in two lists. Release destroys those clones and clears both lists, and IsAct reports
 * whether any part is still acting.
 */
using System.Collections.Generic;
using UnityEngine;

//====================================================================================
/// <summary>
/// MapItem管理クラス
/// </summary>
//====================================================================================
public class MapItemManager : MonoBehaviour
{
    /// <summary>
    /// Maximum number of parts one Prepare call creates.
    /// </summary>
    public readonly int SYNC_BUILD_NUM = 50;

    // ゲームオブジェクトを保管しておくリスト
    public List<GameObject>         m_GameObjectList = new List<GameObject>();

    // MapItemパーツを保管しておくリスト
    public List<MapItemParts>       m_MapItemPartsList = new List<MapItemParts>();

    public GameObject               m_PrefabMapItemParts;

    /// <summary>
    /// Index of the next entry to build; it persists between calls so Prepare resumes where it
    /// stopped.
    /// </summary>
    private int             m_PrepareCount;

    private void Awake()
    {
        // ゲームオブジェクトを保管しておくリスト
        m_GameObjectList        = new List<GameObject>();

        // MapItemパーツを保管しておくリスト
        m_MapItemPartsList      = new List<MapItemParts>();
    }

    // Use this for initialization
    void Start ()
        {
        }

    private void OnDestroy()
    {
        DebugCommon.Log("OnDestroy MapItemManager");
        Release();
    }

    public void Release()
    {
        DebugCommon.Log("OnDestroy MapItemManager Release");

        // 保存されているゲームオブジェクトを削除する
        if (m_GameObjectList != null)
        {
            foreach (var gameObject in m_GameObjectList)
            {
                if(gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
            // Clearing the list drops the destroyed references, so IsAct returns false afterwards.
            m_GameObjectList.Clear();
        }

        // MapItemパーツを保管しているリストをクリアする
        if(m_MapItemPartsList != null)
        {
            m_MapItemPartsList.Clear();
        }
    }

    // アクション中か
    public bool IsAct()
    {
        // Returns false when no parts exist.
        foreach (var pMapItemParts in m_MapItemPartsList)
        {
            if (pMapItemParts.IsAct())
            {
                return true;
            }
        }

        return false;
    }

    public void Init()
    {
        m_PrepareCount = 0;

    }

    public bool Prepare(GameWorkMapItem _GameWorkMapItem)
    {
        int OneFramLoadNum = 0;

        // Example with 120 entries: the calls build 0–49, 50–99, then 100–119 and return false,
        // false, true. With zero entries the first call returns true.
        for (int i = m_PrepareCount; i < _GameWorkMapItem.GetGWMapItemNum(); ++i)
        {
            var _GWMapItem = _GameWorkMapItem.GetGWMapItem(i);
            // The created part is stored back on its entry.
            _GWMapItem.m_MapItemParts = Create(_GWMapItem);

            m_PrepareCount++;
            OneFramLoadNum++;
            // 一定数を読み込んだら一旦次のフレームに回す
            if (OneFramLoadNum >= SYNC_BUILD_NUM)
            {
                break;
            }
        }

        if (m_PrepareCount < _GameWorkMapItem.GetGWMapItemNum())
        {
            return false;
        }

        return true;
    }

    // MapItemPartsを作成する
    public MapItemParts Create(GameWorkMapItem.GWMapItem _GWMapItem)
    {
        // MapItemPartsのゲームオブジェクトを作成する
        GameObject pMapItemPartsObj     = PrefabController.CloneAsChildren(m_PrefabMapItemParts, transform, PrefabController.CloneMode.FollowParent);
        // The prefab must carry MapItemParts; otherwise this is null and the Create call below
        // throws NullReferenceException.
        MapItemParts pMapItemParts      = pMapItemPartsObj.GetComponent<MapItemParts>();

        // 保存しておく
        m_GameObjectList.Add(pMapItemPartsObj);
        m_MapItemPartsList.Add(pMapItemParts);

        // MapItemPartsの作成
        pMapItemParts.Create(_GWMapItem.m_Handle, transform);

        return pMapItemParts;
    }
}
