/*
 * Reads and writes AES-encrypted text files through an AppDeviceIO component that Awake adds to
 * this GameObject, so no read or write may run before Awake. A read fetches the stored bytes,
 * decrypts them and decodes them as UTF-8. A write does the reverse: UTF-8 encode, encrypt, then
 * pass the bytes to the device layer. The MD5 variants hash the plain bytes and compare the hex
 * text with the expected value using an exact, case-sensitive string comparison.
 */
using UnityEngine;
using System.IO;

public class TsvDeviceIO : MonoBehaviour
{

    private AppDeviceIO m_AppDevIO;

    void Awake()
    {
        m_AppDevIO = gameObject.AddComponent<AppDeviceIO>();
    }

    public string ReadFile(string filename)
    {
        byte[] encbinary = ReadFileSub(filename);
        string text = System.Text.Encoding.UTF8.GetString(encbinary);
        DebugCommon.Log("Read:"+text);
        return text;
    }

    /// <summary>
    /// The hash is taken over the decrypted bytes, not the stored ciphertext, so checkMD5 must come
    /// from the plain text. A mismatch returns string.Empty, not null.
    /// </summary>
    public string ReadFileMD5(string filename, string checkMD5)
    {
        byte[] encbinary = ReadFileSub(filename);

        byte[] md5hash = MD5Cryptography.GetByteHash(encbinary);
        string md5 = MD5Cryptography.ConvByteToString(md5hash);
        DebugCommon.Log("MD5:"+md5);
        if(md5!=checkMD5)
        {
            DebugCommon.LogWarning("TSV File MD5 Check Error");
            return string.Empty;
        }

        string text = System.Text.Encoding.UTF8.GetString(encbinary);
        DebugCommon.Log("Read:"+text);
        return text;

    }

    private byte[] ReadFileSub(string filename)
    {
        byte[] encbinary = m_AppDevIO.Read(filename);
        return AesCryptography.Decrypt(encbinary);
    }

    ////////////////////////////////////
    //--write--
    ///////////////////////////////////
    public bool WriteFile(string filename, string text)
    {
        byte[] str  = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] encbinary = AesCryptography.Encrypt(str);
        m_AppDevIO.Write(filename, encbinary);
        return true;
    }

    /// <summary>
    /// The hash is checked before anything is encrypted, so a mismatch returns false and leaves any
    /// existing file untouched.
    /// </summary>
    public bool WriteFileMD5(string filename, string text, string checkMD5)
    {
        //--check md5--
        byte[] str  = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] md5hash = MD5Cryptography.GetByteHash(str);
        string md5 = MD5Cryptography.ConvByteToString(md5hash);
        DebugCommon.Log("MD5:"+md5);
        if(md5!=checkMD5)
        {
            DebugCommon.LogWarning("TSV File MD5 Check Error");
            return false;
        }
        //--write file--
        byte[] encbinary = AesCryptography.Encrypt(str);
        m_AppDevIO.Write(filename, encbinary);
        return true;
    }
    

}
