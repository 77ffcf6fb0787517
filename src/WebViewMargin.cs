/*
 * Turns an NGUI panel's on-screen rectangle into pixel margins from each screen edge, as left,
 * top, right and bottom values. It does this by projecting the panel's world corners through the
 * UI camera.
 */
using UnityEngine;

/// <summary>
/// WebViewMargin クラス
/// WebViewの表示領域を取得する
/// </summary>
public class WebViewMargin
{
    /// <summary>
    /// Marginクラス
    /// </summary>
    public class Margin
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public Margin()
        {

        }

        public void Set(int _left, int _top, int _right, int _bottom)
        {
            left = _left;
            top = _top;
            right = _right;
            bottom = _bottom;
        }
    }

    public static Margin GetMargin(GameObject scroollview)
    {
        // The camera is looked up by its hierarchy path on every call, and the given object must
        // carry a UIPanel.
        Camera camera_ = GameObject.Find("Fade UI Root/Camera").GetComponent<Camera>();
        GameObject gm = scroollview;
        UIPanel panel = gm.GetComponent<UIPanel>();

        return GetMargin(camera_, panel);
    }

    /// <summary>
    /// 表示マージンを計算して返す
    /// </summary>
    /// <returns></returns>
    public static Margin GetMargin(Camera _camera, UIPanel _uiPanel)
    {
        Vector3[] cornerPositions = _uiPanel.worldCorners;

        Vector3 pushedPosition_1 = _camera.WorldToScreenPoint(cornerPositions[0]);
        Vector3 pushedPosition_2 = _camera.WorldToScreenPoint(cornerPositions[1]);
        Vector3 pushedPosition_3 = _camera.WorldToScreenPoint(cornerPositions[2]);
        Margin marginChecker = new Margin();
        // Screen y grows upward from the bottom, while the top margin is measured from the top
        // edge. So top subtracts the second corner's height from Screen.height, and bottom takes
        // the first corner's height directly. On a 1080x1920 screen with corners at (40,100), y
        // 1800 and x 1040, this gives 40, 119, 40, 100.
        marginChecker.Set((int)(pushedPosition_1.x), Screen.height - (int)(pushedPosition_2.y) - 1, Screen.width - (int)(pushedPosition_3.x), (int)(pushedPosition_1.y));

        DebugCommon.Log("Margin : " + marginChecker.left + " " + marginChecker.top + " " + marginChecker.right + " " + marginChecker.bottom);

        return marginChecker;
    }
}
