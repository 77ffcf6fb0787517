/*
 * Wraps the LobiRecBridge recording API in a component that mirrors capture, pause and sharing
 * state in public flags for other game code to poll. Init registers three callbacks with the
 * bridge using the game object name in m_GameObjectName and the method names as strings, which is
 * why those private callbacks have no callers here. A recording goes through StartRecoding,
 * optionally PauseRecoding and ResumeRecoding, then StopRecoding, which marks a saved movie;
 * PresentLobiPost opens the posting view, and DismissingPostVideoViewCallback later reads which
 * shares were chosen from a JSON message. Disabling and enabling the component pauses and resumes
 * an active recording.
 */
using UnityEngine;
using Kayac.Lobi.SDK;
using OnePF;

public class LobiRecWrapper : MonoBehaviour
{
    // ポスト完了のコールバック用
    public bool m_LobiPostCallback = false;
    /// <summary>
    /// Going to the background clears the post flag, so IsLobiPost reports false once the app has
    /// been paused.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            m_LobiPostCallback = false;
        }

        DebugCommon.Log("LobiRecWrap OnApplicationPause" + pause);
    }

    /// <summary>
    /// True only after StopRecoding, meaning a finished movie exists; StartRecoding and Init clear
    /// it.
    /// </summary>
    public bool m_bLobiCapture = false;
    public bool m_bLobiRecoding = false;
    public bool m_bLobiPause = false;

    /// <summary>
    /// Share choices from the last dismissed post view; PresentLobiPost clears them and the dismiss
    /// callback sets them.
    /// </summary>
    public bool m_bShareTryPost = false;
    public bool m_bShareFacebook = false;
    public bool m_bShareTwitter = false;
    public bool m_bShareYoutube = false;

    /// <summary>
    /// Fixed texts used by the SEXP post helpers; m_Category is also passed by the play helpers.
    /// </summary>
    public readonly string m_Title = "青春エキスプレス";
    public readonly string m_Desc = "レッツエキスプレス！";
    public readonly string m_Category = "area";

    // -------------------------------------------------------------
    // ゲームオブジェクト
    public string m_GameObjectName = "LobiRecWrap";

    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        DebugCommon.Log("LobiRecWrapper::OnEnable");
        // ResumeRecoding acts only when a pause is pending, so this continues a capture that
        // OnDisable paused.
        if (m_bLobiRecoding)
        {
            ResumeRecoding();
        }
    }

    void OnDisable()
    {
        DebugCommon.Log("LobiRecWrapper::OnDisable");
        if (m_bLobiRecoding)
        {
            PauseRecoding();
        }
    }

    // -------------------------------------------------------------
    public void Init()
    {
        // The second argument of each call names the method of this component the bridge calls
        // back.
        LobiRecBridge.RegisterDismissingPostVideoViewNotification(m_GameObjectName, "DismissingPostVideoViewCallback");
        LobiRecBridge.RegisterMovieCreatedNotification(m_GameObjectName, "RegisterMovieCreatedCallback");
        LobiRecBridge.RegisterMovieCreatedErrorNotification(m_GameObjectName, "RegisterMovieCreatedErrorCallback");

        m_LobiPostCallback = false;

        m_bLobiCapture = false;
        m_bLobiRecoding = false;
        m_bLobiPause = false;

        DebugCommon.Log("LobiRecWrap Init");
    }

    // -------------------------------------------------------------
    public static bool IsSupported()
    {
        // Any device string containing this identifier, in any letter case, is refused before the
        // bridge is asked.
        string kSO03F = "SO-03F";
        string infoDevice = AppData.Doc.GetInfoDevice();

        if (infoDevice.IndexOf(kSO03F,System.StringComparison.OrdinalIgnoreCase) >= 0)
        {
            DebugCommon.LogWarning("LobiRec使用不可端末検出:" + infoDevice);
            return false;
        }

        return LobiRecBridge.IsSupported();
    }

    public bool IsLobiPost()
    {
        return m_LobiPostCallback;
    }

    public bool IsLobiRecoding()
    {
        return m_bLobiRecoding;
    }
    public bool IsLobiCapture()
    {
        return m_bLobiCapture;
    }
    public bool IsLobiPause()
    {
        return m_bLobiPause;
    }

    public bool IsShareTryPost()
    {
        return m_bShareTryPost;
    }
    public bool IsShareFacebook()
    {
        return m_bShareFacebook;
    }
    public bool IsShareTwitter()
    {
        return m_bShareTwitter;
    }
    public bool IsShareYoutube()
    {
        return m_bShareYoutube;
    }

    // -------------------------------------------------------------
    public bool IsCapturing()
    {
        return LobiRecBridge.IsCapturing();
    }

    public bool HasMovie()
    {
        return LobiRecBridge.HasMovie();
    }

    public bool HasSaveMovie()
    {
        // Needs both a stop through StopRecoding and a movie reported by the bridge.
        if (m_bLobiCapture && LobiRecBridge.HasMovie()) return true;
        return false;
    }

    // -------------------------------------------------------------
    public void SetWipePos( float _pos_x, float _pos_y )
    {
        LobiRecBridge.SetWipePositionX(_pos_x);
        LobiRecBridge.SetWipePositionY(_pos_y);
    }

    public void SetWipeSize(float _size)
    {
        LobiRecBridge.SetWipeSquareSize(_size);
    }

    public void SetPreventSpoiler(bool _sw)
    {
        LobiRecBridge.SetPreventSpoiler(_sw);
    }

    // -------------------------------------------------------------
    public void StartRecoding( bool _bwipe = false )
    {
        // Only this start path applies the device rule; stop, pause and resume ask the bridge
        // alone.
        if (IsSupported())
        {
            // The mic follows the saved setting; game sound is captured at 0.4 against the mic at
            // 1.0.
            LobiRecBridge.SetMicEnable(AppSave.Doc.GetSettingMike());
            LobiRecBridge.SetMicVolume(1.0f);       //音量
            LobiRecBridge.SetGameSoundVolume(0.4f); //音量

            LobiRecBridge.SetCapturePerFrame(2);    //数値が小さいほど良質なFPSになる

            //録画ボタンを押した時に※デフォルトではスクリーンショットを撮影する
            {
                LobiRecBridge.SetStickyRecording(true);
            }

            if( _bwipe )
            {
                LobiRecBridge.SetHideFaceOnPreview( false );
                LobiRecBridge.SetLiveWipeStatus( LobiRecBridge.LiveWipeStatus.InCamera );
            }
            else
            {
                LobiRecBridge.SetHideFaceOnPreview(true);
                LobiRecBridge.SetLiveWipeStatus( LobiRecBridge.LiveWipeStatus.None );
            }

            LobiRecBridge.StartCapturing();
            // A new recording clears the captured flag, so HasSaveMovie stays false until the next
            // stop.
            m_bLobiCapture = false;
            m_bLobiRecoding = true;
            m_bLobiPause = false;

            DebugCommon.Log("LobiRecWrap Rec Start");
        }
        else
        {
            DebugCommon.Log("LobiRecWrap Rec NotSupported");
        }
    }

    public void StopRecoding()
    {
        // Flags change only when the bridge reports support; whether a recording was running is
        // not checked.
        if (LobiRecBridge.IsSupported())
        {
            LobiRecBridge.StopCapturing();
            DebugCommon.Log("LobiRecWrap Rec Stop");

            m_bLobiCapture = true;
            m_bLobiRecoding = false;
            m_bLobiPause = false;
        }
    }

    public void PauseRecoding()
    {
        // Pausing needs an active recording; a second call only keeps the pause flag set.
        if (LobiRecBridge.IsSupported() && m_bLobiRecoding )
        {
            LobiRecBridge.PauseCapturing();
            m_bLobiPause = true;

            DebugCommon.Log("LobiRecWrap Rec Pause");
        }
    }

    public void ResumeRecoding()
    {
        // Resuming needs a pending pause, so a resume without one does nothing.
        if (LobiRecBridge.IsSupported() && m_bLobiPause)
        {
            LobiRecBridge.ResumeCapturing();
            m_bLobiPause = false;

            DebugCommon.Log("LobiRecWrap Rec Resume");
        }
    }

    // -------------------------------------------------------------
    public void PresentLobiPlaySEXP(long area,long stage)
    {
        // Metadata is built by concatenation; area 3 and stage 5 give the area and stage values
        // their fixed prefixes followed by 3 and 5.
        string onMetaJson = "{\"area\":\"エリア" + area.ToString() + "\",\"stage\":\"ステージ" + stage.ToString() + "\"}";

        // Passes an empty user id, the fixed category and letsplay false along with the metadata.
        PresentLobiPlay(string.Empty, m_Category, false, onMetaJson);
    }
    public void PresentLobiPlaySEXPEvent( long spid, long stage)
    {
        string onMetaJson = "{\"spid\":\"" + spid.ToString() + "\",\"stage\":\"ステージ" + stage.ToString() + "\"}";

        PresentLobiPlay(string.Empty, m_Category, false, onMetaJson);
    }

    public void PresentLobiPlay(string userExid = "", string category = "", bool letsplay = false, string metaJson = "")
    {
        DebugCommon.Log("PresentLobiPlay:"+ metaJson);
        LobiRecBridge.PresentLobiPlay(userExid, category, letsplay, metaJson);
    }

    // -------------------------------------------------------------
    public void PresentLobiPostSEXP( long area, long stage, long score = 0)
    {
        string onMetaJson = "{\"area\":\"エリア" + area.ToString() + "\",\"stage\":\"ステージ" + stage.ToString() + "\"}";

        PresentLobiPost(m_Title, m_Desc, score, m_Category, onMetaJson );
    }
    public void PresentLobiPostSEXPEvent(long spid, long stage, long score = 0, string stageName = "")
    {
        // Same as the area version but keyed by spid and adding the stage name as a third field
        // inserted as given.
        string onMetaJson = "{\"spid\":\"" + spid.ToString() + "\",\"stage\":\"ステージ" + stage.ToString() + "\",\"name\":\""+ stageName +"\"}";

        PresentLobiPost(m_Title, m_Desc, score, m_Category, onMetaJson);
    }

    public void PresentLobiPost( string title = "", string postDescription = "", long postScore = 0, string postCategory = "", string metaJson = "" )
    {
        // Opens the post view only when the bridge has a movie; the post flag is set as soon as
        // the view is requested and the share flags are cleared for the dismiss callback to
        // refill.
        if (LobiRecBridge.HasMovie())
        {
            LobiRecBridge.PresentLobiPost(title, postDescription, postScore, postCategory, metaJson );

            // ポスト完了
            m_LobiPostCallback = true;

            m_bShareTryPost = false;
            m_bShareFacebook = false;
            m_bShareTwitter = false;
            m_bShareYoutube = false;

            DebugCommon.Log("LobiRecWrap Rec Post");
        }
        else
        {
            DebugCommon.Log("LobiRecWrap Rec Supported");
        }
    }

    // -------------------------------------------------------------
    private void DismissingPostVideoViewCallback(string message)
    {
        // Called with a JSON message when the post view closes; each share flag becomes true only
        // when its key holds the string 1, so a missing key leaves it false.
        DebugCommon.Log(message);
        {
            m_LobiPostCallback = false;

            m_bShareTryPost = false;
            m_bShareFacebook = false;
            m_bShareTwitter = false;
            m_bShareYoutube = false;

            JSON json = new JSON(message);
            DebugCommon.Log(json);
            DebugCommon.Log(json.ToString("try_post"));

            if (json.ToString("try_post") == "1")
            {
                m_bShareTryPost = true;
            }
            if (json.ToString("facebook_share") == "1")
            {
                m_bShareFacebook = true;
            }
            if (json.ToString("twitter_share") == "1")
            {
                m_bShareTwitter = true;
            }

            if (json.ToString("youtube_share") == "1")
            {
                m_bShareYoutube = true;
            }
        }
        DebugCommon.Log("LobiRecWrap Callback");
    }

    /// <summary>
    /// Both movie creation callbacks only log the message.
    /// </summary>
    private void RegisterMovieCreatedCallback(string message)
    {
        DebugCommon.Log("RegisterMovieCreatedCallback");
        DebugCommon.Log(message);
    }

    private void RegisterMovieCreatedErrorCallback(string message)
    {
        DebugCommon.Log("RegisterMovieCreatedErrorCallback");
        DebugCommon.Log(message);
    }
}
