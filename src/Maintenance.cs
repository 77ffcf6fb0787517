/*
 * Runs the maintenance screen: on start it checks the notice endpoint, and tapping the detail
 * button opens a web view. Once the notice check has passed and all windows are closed, it checks
 * whether the game can start again and moves to the title scene on success. CheckNotice and
 * CheckGame each connect, poll once per frame until done and release their network object on every
 * exit, recording the outcome in one success flag each.
 */
using UnityEngine;
using System.Collections;

public class Maintenance : MonoBehaviour
{
    public GameObject m_BtnDetail;
    public GameObject m_WinWebView_S;

    private bool IsNoticeCheckSuccess; //メンテナンスがあるか
    private bool IsGameCheckSuccess; //メンテナンスが終了してるか

    void Start()
    {
        IsNoticeCheckSuccess = false;
        IsGameCheckSuccess = false;

        Nowloading.Instance.ShowNowLoading(false);
        FadeManager.Instance.Fadein(0.5f);

        // The button is tappable only while every registered check holds: no window open, plus the
        // button's IsComm and IsSceneChange checks.
        ButtonBase bbase = ButtonBase.Clone(m_BtnDetail, this.gameObject);
        bbase.SetValidEvent(IsWinActive);
        bbase.SetValidEvent(bbase.IsComm);
        bbase.SetValidEvent(bbase.IsSceneChange);
        bbase.AddOnTapEvent(OnTapDetail);

        StartCoroutine("CheckNotice");
    }

    /// <summary>
    /// メンテナンスフォームを連続でだす
    /// </summary>
    IEnumerator CheckUpdate()
    {
        // Runs the notice check again if the last one has not succeeded, waiting for it to finish.
        if (!IsNoticeCheckSuccess)
        {
            yield return StartCoroutine("CheckNotice");
        }

        // Adds the web view window under the parent unless MenuOpen<WinWebView_S>() returns true.
        if (!MenuManager.Instance.MenuOpen<WinWebView_S>())
        {
            NGUITools.AddChild(this.transform.parent.gameObject, m_WinWebView_S);
        }

        if (!IsNoticeCheckSuccess)
        {
            yield break;
        }

        //メンテナンスフォームを表示
        do
        {
            // Waits frame by frame until no window is active, so the game check starts only after
            // every window has closed.
            yield return 0;
        } while (MenuManager.Instance.IsWindowActive());

        //メンテナンスだったらゲームの開始を確認する
        yield return StartCoroutine("CheckGame");

        if (!IsGameCheckSuccess)
        {
            yield break;
        }
        
        //ゲーム開始
        SceneManager.Instance.NextSceneFadeOut("GameTitle", 0.3f);
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    public void OnTapDetail()
    {
        GHData.Doc.UrlKindSet(WebViewScene.URL_KIND.NOTICE);
        StartCoroutine("CheckUpdate");
    }

    public bool IsWinActive()
    {
        return( !MenuManager.Instance.IsWindowActive() );
    }

    /// <summary>
    /// ゲームメンテナンスの確認
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckNotice()
    {
        NWMaintenanceCheck nw = NetWorkHelper.Instance.GetNWClass<NWMaintenanceCheck>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        IsNoticeCheckSuccess = false;

        //確認
        nw.Connect();
        while (!nw.isDone())
        {
            yield return 0;
        }

        //メンテナンス確認
        if (nw.GetErrorStatus() == NetWorkError.ErrorStatus.MAINTENANCE)
        {
            NetWorkHelper.Instance.DelNWClass<NWMaintenanceCheck>();
            yield break;
        }

        // 通信エラー確認
        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            NetWorkHelper.Instance.DelNWClass<NWMaintenanceCheck>();
            yield break;
        }

        NetWorkHelper.Instance.DelNWClass<NWMaintenanceCheck>();

        IsNoticeCheckSuccess = true;

        yield break;
    }
    IEnumerator CheckGame()
    {
        NWMaintenance nw = NetWorkHelper.Instance.GetNWClass<NWMaintenance>();
        NetWorkSysPopStep nwpop = new NetWorkSysPopStep();

        IsGameCheckSuccess = false;

        //確認
        nw.Connect();
        while (!nw.isDone())
        {
            yield return 0;
        }

        //メンテナンス確認
        if (nw.GetErrorStatus() == NetWorkError.ErrorStatus.MAINTENANCE)
        {
            NetWorkHelper.Instance.DelNWClass<NWMaintenance>();
            // Clearing the notice flag makes the next tap run CheckNotice again before opening the
            // web view.
            IsNoticeCheckSuccess = false;
            yield break;
        }

        // 通信エラー確認
        if (nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
        {
            while (nwpop.IsSysPopShow())
            {
                yield return 0;
            }

            NetWorkHelper.Instance.DelNWClass<NWMaintenance>();
            IsNoticeCheckSuccess = false;
            yield break;
        }

        NetWorkHelper.Instance.DelNWClass<NWMaintenance>();
        
        IsGameCheckSuccess = true;

        yield break;
    }
}
