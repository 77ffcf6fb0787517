/*
 * Hides the loading indicator, fades in and sets up one button that opens the app update URL from
 * AppData, usable only while the button's IsComm and IsSceneChange checks hold.
 */
using UnityEngine;

public class VersionUp : MonoBehaviour
{
    public GameObject m_BtnVersionUp;

    void Start()
    {
        Nowloading.Instance.ShowNowLoading(false);
        FadeManager.Instance.Fadein(0.5f);

        ButtonBase bbase = ButtonBase.Clone(m_BtnVersionUp, this.gameObject);
        bbase.SetValidEvent(bbase.IsComm);
        bbase.SetValidEvent(bbase.IsSceneChange);
        bbase.AddOnTapEvent(OnTapVersionUp);
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    public void OnTapVersionUp()
    {
        Application.OpenURL(AppData.Doc.GetUrlAppVerUp());
    }

}
