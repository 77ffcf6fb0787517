/*
 * Builds random strings by drawing each character independently from a fixed pool: digits plus
 * upper- and lower-case letters, or digits alone. Both methods share one System.Random, which is
 * created on first use.
 */
using UnityEngine;

/// <summary>
/// 文字列生成クラス
/// </summary>
public class StringGenerate
{
    private static string STR_GROUP_NUMBER = "0123456789";
    private static string STR_GROUP_ALPHABET_LARGE = "ABCDEFGHIJKLNMOPQRSTUVWXYZ";
    private static string STR_GROUP_ALPHABET_SMALL = "abcdefghijklnmopqrstuvwxyz";

    private static System.Random _r = null;

    /// <summary>
    /// ランダムな文字列を生成する
    /// </summary>
    /// <param name="count">生成する文字列の長さ</param>
    /// <returns>ランダムな文字列</returns>
    public static string RandomString(int count) {
        // Both methods reuse this single instance, so successive calls continue one random
        // sequence instead of starting a new generator each time.
        if (_r == null) _r = new System.Random();
        string chars = STR_GROUP_NUMBER + STR_GROUP_ALPHABET_LARGE + STR_GROUP_ALPHABET_SMALL;

        char[] c = new char[count];
        for (int i = 0; i < count; ++i) {
            // The upper bound of Next is exclusive, so ic runs from 0 to chars.Length - 1 over the
            // 62-character pool, and a count of 0 gives an empty string.
            int ic = _r.Next(0, chars.Length);
            c[i] = chars[ic];
        }
        return new string(c);
    }

    /// <summary>
    /// ランダムな文字列を生成する
    /// </summary>
    /// <param name="count">生成する文字列の長さ</param>
    /// <returns>ランダムな文字列</returns>
    public static string RandomStringNum(int count)
    {
        if (_r == null) _r = new System.Random();
        string chars = STR_GROUP_NUMBER;

        char[] c = new char[count];
        for (int i = 0; i < count; ++i)
        {
            // Here the pool is the ten digits, so each position is 0 to 9 and leading zeros are
            // kept.
            int ic = _r.Next(0, chars.Length);
            c[i] = chars[ic];
        }
        return new string(c);
    }
}
