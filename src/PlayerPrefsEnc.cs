/*
 * Wraps ZDatabase's encrypted read and write calls behind typed Save and Load methods keyed by
 * string. Every key passes through EncryptKey first, which returns it unchanged. Quaternions are
 * stored as Euler angles in a Vector3 slot and rebuilt on load. The string, vector and quaternion
 * loaders treat an empty or zero result as missing and return the caller's default.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public static class PlayerPrefsEnc
{
    private const string PASS = "YOUR_PASSWORD_HERE"; // Keyの種
    /// <summary>
    /// Derives key and IV bytes with PBKDF2 (Rfc2898DeriveBytes, 1000 iterations) from the fixed
    /// password and salt. Sizes arrive in bits, so a 256-bit key and 128-bit block yield 32 and 16
    /// bytes. Both GetBytes calls draw from one output stream, so the IV is the bytes that follow
    /// the key, and swapping the two calls changes both values.
    /// </summary>
    private static void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("YOUR_SALT_HERE"); // 塩づけ

        var keygen = new Rfc2898DeriveBytes(PASS, salt);
        keygen.IterationCount = 1000; // 反復回数を指定
        key = keygen.GetBytes(keySize / 8); // 鍵のバイト数を指定
        iv = keygen.GetBytes(blockSize / 8); // 初期化ベクトルのバイト数を指定
    }

    //--------------- 保存

    public static void SaveInt(string key, int value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveFloat(string key, float value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveBool(string key, bool value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveString(string key, string value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveVector2(string key, Vector2 value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveVector3(string key, Vector3 value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveVector4(string key, Vector4 value) { ZDatabase.WriteEnc(EncryptKey(key), value); }
    public static void SaveQuaternion(string key, Quaternion value)
    {
        // Only the Euler angles are kept, and LoadQuaternion rebuilds them with Quaternion.Euler,
        // so the round trip gives an equivalent rotation but not necessarily the same component
        // values.
        Vector3 v = value.eulerAngles;
        ZDatabase.WriteEnc(EncryptKey(key), v);
    }
    public static void SaveBytes(string key, Byte[] value) { ZDatabase.WriteEnc(EncryptKey(key), value); }

    //--------------- 読込

    public static int LoadInt(string key, int defult) { return ZDatabase.ReadEncInt(EncryptKey(key), defult); }
    public static float LoadFloat(string key, float defult) { return ZDatabase.ReadEncFloat(EncryptKey(key), defult); }
    public static bool LoadBool(string key, bool defult) { return ZDatabase.ReadEncBool(EncryptKey(key), defult); }
    /// <summary>
    /// A null or empty stored string cannot be told apart from a missing one, so both return
    /// defult.
    /// </summary>
    public static string LoadString(string key, string defult) { string s = ZDatabase.ReadEncString(EncryptKey(key));
    if (string.IsNullOrEmpty(s)) return defult; return s;
    }
    public static Vector2 LoadVector2(string key, Vector2 defult)
    {
        Vector2 v = ZDatabase.ReadEncVector2(EncryptKey(key));
        // The distance to zero is exactly 0 only for the zero vector, so a stored (0,0) reads back
        // as defult, just as a missing field does; the Vector3 and Vector4 loaders follow the same
        // rule.
        if (Vector2.Distance(v, Vector2.zero) == 0) return defult; return v;
    }
    public static Vector3 LoadVector3(string key, Vector3 defult)
    {
        Vector3 v = ZDatabase.ReadEncVector3(EncryptKey(key));
        if (Vector3.Distance(v, Vector3.zero) == 0) return defult; return v;
    }
    public static Vector4 LoadVector4(string key, Vector4 defult)
    {
        Vector4 v = ZDatabase.ReadEncVector4(EncryptKey(key));
        if (Vector4.Distance(v, Vector4.zero) == 0) return defult; return v;
    }
    public static Quaternion LoadQuaternion(string key, Quaternion defult)
    {
        Vector3 v = ZDatabase.ReadEncVector3(EncryptKey(key));
        // Quaternion.identity has Euler angles (0,0,0), so saving the identity rotation and
        // loading it returns defult instead.
        if (Vector3.Distance(v, Vector3.zero) == 0)
            return defult;

        Quaternion q = Quaternion.Euler(v);
        return q;
    }
    public static Byte[] LoadBytes(string key) { return ZDatabase.ReadEncBytes(EncryptKey(key)); }

    //---------------
    public static void RemoveField(string key) { ZDatabase.RemoveField(EncryptKey(key)); }
    //---------------
    public static void RemoveAllFields() { ZDatabase.RemoveAllFields(); }
    //---------------
    static string EncryptKey(string sourceString)
    {
        // Because keys pass through as given, Save, Load and RemoveField all address the exact
        // field name the caller supplies.
        return sourceString;// シナリオ的にはキー暗号の必要無し
    }
}
