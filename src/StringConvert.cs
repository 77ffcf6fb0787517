/*
 * Helpers that turn table text into numbers. GetInt and GetFloat fall back to a default for null,
 * empty, "-" or unparsable input. GetRepEscape turns literal backslash-n pairs into line breaks.
 * GetSym2Int requires a given prefix and reads the decimal digits that follow it.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 文字列変換クラス
/// </summary>
public static class StringConvert
{
    #region 単体

    /// <summary>
    /// 文字列を数値に変換
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="str">String.</param>
    /// <param name="def">Def.</param>
    public static int GetInt(this string str, int def = 0)
    {
        if (str == null) return def;
        if (str.Equals(string.Empty)) return def;
        // A lone "-" is treated as an empty cell and returns def before TryParse is reached.
        if (str.Equals("-")) return def;
        int tmp = 0;

        if (int.TryParse(str, out tmp))
        {
            return tmp;
        }
        else
        {
            return def;
        }
    }

    /// <summary>
    /// 文字列を浮動小数に変換
    /// </summary>
    /// <returns>The float.</returns>
    /// <param name="str">String.</param>
    /// <param name="def">Def.</param>
    public static float GetFloat(string str, float def = 0f)
    {
        if (str == null) return def;
        if (str.Equals(string.Empty)) return def;
        if (str.Equals("-")) return def;
        float tmp = 0f;

        // float.TryParse without a culture argument uses the current culture, so the decimal
        // separator it accepts depends on the device locale.
        if (float.TryParse(str, out tmp))
        {
            return tmp;
        }
        else
        {
            return def;
        }
    }

    /// <summary>
    /// エスケープを改行コードに変換する
    /// </summary>
    /// <returns>The rep escape.</returns>
    /// <param name="str">String.</param>
    public static string GetRepEscape(string str)
    {
        // Replaces the two-character sequence backslash plus n with a real newline, so the text
        // a\nb read from data becomes two lines.
        return str.Replace("\\n", "\n");
    }

    /// <summary>
    /// プレフィックス付きの文字列から数値を出力する
    /// </summary>
    /// <returns>The sym2 int.</returns>
    /// <param name="str">String.</param>
    /// <param name="prefix">Syom.</param>
    public static int GetSym2Int(this string str, string prefix, int def = 0)
    {
        int all = str.Length;
        int symLen = prefix.Length;

        // The input must be strictly longer than the prefix, so a string equal to the prefix
        // returns def without logging.
        if (all <= symLen) return def;
        if (!str.Substring(0, symLen).Equals(prefix))
        {
            DebugCommon.LogError("prefix mismatch");
            return def;
        }

        string subStr = str.Substring(symLen, all - symLen); // プレフィックスを削除した数値部分
        int result = 0;

        // Digits accumulate left to right until the first non-digit, which ends the scan and
        // returns what was read so far. With prefix "ID", "ID42x" returns 42, while "IDx" returns
        // 0 rather than def.
        for (int i = 0; i < subStr.Length; i++)
        {
            string pickStr = subStr.Substring(i, 1);
            int no = 0;
            switch (pickStr)
            {
                case "0": no = 0; break;
                case "1": no = 1; break;
                case "2": no = 2; break;
                case "3": no = 3; break;
                case "4": no = 4; break;
                case "5": no = 5; break;
                case "6": no = 6; break;
                case "7": no = 7; break;
                case "8": no = 8; break;
                case "9": no = 9; break;
                default:
                    return result;
            }
            result *= 10;
            result += no;
        }
        return result;
    }
    #endregion
    #region リスト

    private static Dictionary<string, int> wg;

    #endregion
}
