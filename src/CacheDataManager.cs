/*
 * Generic cache mapping string ids to values in a dictionary, which SetData creates on first use
 * when Init has not been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CacheDataManager<T>
{
    public Dictionary<string, T> m_cacheData;

    public void Init()
    {
        m_cacheData = new Dictionary<string, T>();
    }

    public T GetData(string _id)
    {
        // Before Init or SetData the dictionary is null, and this returns default(T), the same as
        // for a missing id.
        if (m_cacheData == null) return default(T);

        T data;
        if (m_cacheData.TryGetValue(_id, out data))
        {
            return data;
        }

        return default(T);
    }
    public void SetData(string _id, T _data)
    {
        if (m_cacheData == null)
        {
            Init();
        }
        // Add throws when the id is already cached, so replacing a value needs DelData first.
        m_cacheData.Add(_id, _data);
    }
    public bool DelData(string _id)
    {
        if (m_cacheData != null)
        {
            if (m_cacheData.ContainsKey(_id))
            {
                m_cacheData.Remove(_id);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties every entry, whatever T is.
    /// </summary>
    public void DelTextureAll()
    {
        if (m_cacheData != null)
        {
            m_cacheData.Clear();
        }
    }
}
