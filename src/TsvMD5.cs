/*
 * Holds a lookup from filename to MD5 text, where Entry adds a new name or overwrites an existing
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;


public class TsvMD5
{

    Dictionary<string,string> m_dic;

    public TsvMD5()
    {
        m_dic = new Dictionary<string, string>();
    }

    public bool IsEntry(string filename)
    {
        if(m_dic.ContainsKey(filename)==false) return false;
        return true;
    }

    /// <summary>
    /// Returns null for a filename that has no entry.
    /// </summary>
    public string GetEntryMd5(string filename)
    {
        if(m_dic.ContainsKey(filename)==false) return null;
        return m_dic[filename];
    }

    /// <summary>
    /// The text is encoded as UTF-16 (Encoding.Unicode) before hashing. Its result therefore need
    /// not match the UTF-8 based hashes that TsvDeviceIO checks for the same text.
    /// </summary>
    public static string GetFileMD5(string rowdata)
    {
        byte[] str  = System.Text.Encoding.Unicode.GetBytes(rowdata);
        byte[] md5hash = MD5Cryptography.GetByteHash(str);
        string md5 = MD5Cryptography.ConvByteToString(md5hash);
        return md5;
    }

    public void Entry(string filename, string md5)
    {
        if(m_dic.ContainsKey(filename)==false)
        {
            m_dic.Add(filename, md5);
        }
        else
        {
            m_dic[filename] = md5;
        }
    }
    public void Clear()
    {
        m_dic.Clear();
    }
    
}
