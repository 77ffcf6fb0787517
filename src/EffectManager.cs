/*
 * Creates visual effects as children of this singleton and tracks each one by the integer handle
 * its effect component returns. Each Create clones a wrapper prefab and lets its EffectParts or
 * EffectPartsMove component build the effect from the m_PrefabList entry indexed by the effect
 * type. The handle is then recorded in two dictionaries, one for the component and one for the
 * clone. Handles are released on request, or in Update once the component reports IsDelete. Awake
 * must have run on the surviving instance before any Create, because it allocates the
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	public GameObject m_PrefabEffectParts;
	public GameObject m_PrefabEffectPartsMove;

    public List<GameObject> m_PrefabList = new List<GameObject>();

    [SerializeField]
    public Dictionary<int,GameObject>       m_DicGameObject;
    [SerializeField]
    public Dictionary<int,EffectPartsBase>  m_DicHandle;

	void Awake()
	{
        //カレントを破棄
        if (this != EffectManager.Instance) {
            GameObject.Destroy(this);
            return ;
        }
        m_DicGameObject = new Dictionary<int,GameObject>();
        m_DicHandle     = new Dictionary<int,EffectPartsBase>();
	}
	void Start()
	{
	}
	// Update is called once per frame
	void Update()
	{
		// Handles are gathered first and released after the loop, because removing Dictionary
		// entries while enumerating it throws.
		List<int> lstRemove = new List<int>();
        if(m_DicHandle == null){ return; }
        foreach (KeyValuePair<int,EffectPartsBase> p in m_DicHandle)
        {
        	if(p.Value.IsDelete()){
                lstRemove.Add(p.Key);
            }
        }
        for(int i=0; i<lstRemove.Count; ++i){
            Release(lstRemove[i]);
        }
        lstRemove.Clear();
        lstRemove = null;
	}
    void OnDestroy()
	{
		DebugCommon.Log("OnDestroy EffectManager");
		Release();
    }
    /// <summary>
    /// Releases this object
    /// </summary>
    public void Release()
    {
		DebugCommon.Log("OnDestroy EffectManager:Release");
        if (m_DicHandle == null) { return; }
        // Only the clones are destroyed here; the components' own Release is not called, unlike in
        // Release(handle). Afterwards both dictionaries are null, which turns Update into a no-op.
        foreach (KeyValuePair<int, GameObject> p in m_DicGameObject)
        {
            if (p.Value != null)
            {
                GameObject.Destroy(p.Value);
            }
        }
        m_DicGameObject.Clear();
        m_DicGameObject = null;
        m_DicHandle.Clear();
        m_DicHandle = null;
    }
	public int Create(GameDef.EffectType effectType, float lifeSec, Vector3 globalPos)
	{
        int handle = EffectPartsBase.INVALID_HANDLE;
        DebugCommon.Log("Vector3:"+ globalPos);

        //プレハブからインスタンスを生成
		GameObject gmobj = PrefabController.CloneAsChildren(m_PrefabEffectParts,transform,PrefabController.CloneMode.FollowParent);
        EffectParts effectParts = gmobj.GetComponent<EffectParts>();
        if (effectParts != null) {
            // The effect type's integer value indexes m_PrefabList, so the list order must follow
            // the enum. When the component returns INVALID_HANDLE, the clone is destroyed instead
            // of being tracked.
            handle = effectParts.Create(m_PrefabList[(int)effectType], effectType, lifeSec, globalPos);
            if (handle != EffectPartsBase.INVALID_HANDLE) {
                // Dictionary.Add throws if the component returns a handle already in use.
                m_DicHandle.Add(handle, effectParts);
                m_DicGameObject.Add(handle, gmobj);
            } else {
                GameObject.Destroy(gmobj);
            }
        }
		return handle;
	}
    public int Create(GameDef.EffectType effectType, float lifeSec, Transform parent)
	{
        int handle = EffectPartsBase.INVALID_HANDLE;
        // This overload returns INVALID_HANDLE for a type past the end of m_PrefabList, before
        // anything is cloned.
        if ((int)effectType >= m_PrefabList.Count){
            return handle;
        }
        DebugCommon.Log("ParentTrans:" + parent);

        //プレハブからインスタンスを生成
        GameObject gmobj = PrefabController.CloneAsChildren(m_PrefabEffectParts, transform, PrefabController.CloneMode.FollowParent);
        EffectParts effectParts = gmobj.GetComponent<EffectParts>();
        if (effectParts != null) {
            handle = effectParts.Create(m_PrefabList[(int)effectType], effectType, lifeSec, parent);
            if (handle != EffectPartsBase.INVALID_HANDLE) {
                m_DicHandle.Add(handle, effectParts);
                m_DicGameObject.Add(handle, gmobj);
            } else {
                GameObject.Destroy(gmobj);
            }
        }
        return handle;
	}
	public int Create(GameDef.EffectType effectType, float lifeSec, Vector3 startPos, Vector3 endPos, float speed)
	{
        int handle = EffectPartsBase.INVALID_HANDLE;

		// Moving effects use the separate m_PrefabEffectPartsMove wrapper and receive start, end
		// and speed; lifeSec is not passed on.
		GameObject gmobj = PrefabController.CloneAsChildren(m_PrefabEffectPartsMove,transform,PrefabController.CloneMode.FollowParent);
		EffectPartsMove partMove = gmobj.GetComponent<EffectPartsMove>();
		if(partMove != null){
            handle = partMove.Create(m_PrefabList[(int)effectType], effectType, startPos, endPos, speed);
            if (handle != EffectPartsBase.INVALID_HANDLE) {
                m_DicHandle.Add(handle, partMove);
                m_DicGameObject.Add(handle, gmobj);
            } else {
                GameObject.Destroy(gmobj);
            }
		}
		return handle;
	}
    public void Release(int handle)
    {
        // The component is released before its clone is destroyed; unknown handles are ignored.
        if (m_DicHandle.ContainsKey(handle)) {
            m_DicHandle[handle].Release();
            m_DicHandle.Remove(handle);
        }
        if (m_DicGameObject.ContainsKey(handle)) {
            GameObject.Destroy(m_DicGameObject[handle]);
            m_DicGameObject.Remove(handle);
        }
    }
	public bool SetActive(int handle, bool sw)
	{
		if(m_DicGameObject.ContainsKey(handle)){
            m_DicGameObject[handle].SetActive(sw);
            // Reactivating also calls AnimRestart on the effect.
            if (sw){
                AnimRestart(handle);
			}
            return true;
		}
		return false;
	}
	public bool AnimPlay(int handle, int AnimNo = 0)
	{
        if (m_DicHandle.ContainsKey(handle)) {
            return m_DicHandle[handle].AnimPlay(AnimNo);
		}
		return false;
	}
    public bool AnimRestart(int handle)
    {
        if (m_DicHandle.ContainsKey(handle)) {
            return m_DicHandle[handle].AnimRestart();
        }
        return false;
    }
}
