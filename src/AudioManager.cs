/*
 * Keeps one persistent sound player that loads audio clips by name into two dictionaries, one for
 * background music and one for effects, and plays them through AudioSource components added to its
 * own game object. Awake creates the two music sources and reads the saved on/off settings, Start
 * fills the dictionaries from Resources, and asset bundles can add or replace entries later. Music
 * uses a main source plus a second source scheduled to start when the main clip ends, so an intro
 * can run into a loop; effects use a pool that grows up to m_MaxSE sources. Fades, pitch slides
 * and jingles run as coroutines that poll m_isChangeBGM, which the play methods set, so starting a
 * new track cuts them short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    // 最大鳴らすSE数
    public int m_MaxSE = 10;

    // BGMのマスター音量
    public float m_bgmMasterVolume = 1.0f;

    // SEのマスター音量
    public float m_seMasterVolume = 1.0f;

    public List<AudioClip> m_BGMList;
    public List<AudioClip> m_SEList;

    public List<AudioClip> m_BGMABList;
    public List<AudioClip> m_SEABList;

    /// <summary>
    /// Set by Load; together with m_isStart it gates OnEnable and SetBGMOnOff through IsLoad, and
    /// makes PlayBGM, PlayBGMLoop and PlayJingle call Load themselves if Start has not run yet.
    /// </summary>
    private bool m_isLoad = false;
    private bool m_isStart = false;

    /// <summary>
    /// Set to true by PlayBGM and PlayBGMLoop when they switch tracks and cleared when a fade or
    /// jingle coroutine begins; those coroutines check it each frame so they stop altering volume
    /// instead of fading out the new track.
    /// </summary>
    private bool m_isChangeBGM = false;

    /// <summary>
    /// Name of the last track started; StopBGM leaves it set, so IsPlayBGMEqual still matches after
    /// a stop.
    /// </summary>
    public string m_bgmPlayName = "";
    /// <summary>
    /// Empty when no loop part is queued; SetBGMOnOff and ResumeBGM read it to choose between the
    /// single source and the intro-plus-loop pair.
    /// </summary>
    public string m_bgmPlayNameLoop = "";
    /// <summary>
    /// Pitch that IBGMPtich slides from; ResetBGMPitch puts it back to 1.
    /// </summary>
    public float m_bgmPitch = 1.0f;

    public bool m_bgmOn = true;
    public bool m_seOn = true;

    private AudioSource m_bgmSource;
    /// <summary>
    /// Second music source, given a clip only by PlayBGMLoop, for the repeating part that follows
    /// the intro.
    /// </summary>
    private AudioSource m_bgmSourceLoop;

    /// <summary>
    /// Pool of effect sources, created on demand by PlaySE and reused once they stop playing.
    /// </summary>
    private List<AudioSource> m_seSources;

    // 読み込んだAudioClipを保存しておく辞書
    private Dictionary<string, AudioClip> m_bgmDict;
    /// <summary>
    /// Both dictionaries are keyed by clip name; a later clip with the same name, from Resources or
    /// an asset bundle, replaces the earlier one.
    /// </summary>
    private Dictionary<string, AudioClip> m_seDict;

    /// <summary>
    /// Only the instance the singleton reports survives; any other destroys this component (not its
    /// game object) and returns, while the survivor is kept across scene loads.
    /// </summary>
    void Awake()
    {
        if (this != Instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // シーン内にAudioListenerがあるかチェック
        if (FindObjectsOfType(typeof(AudioListener)).All(o => !((AudioListener)o).enabled))
        {
            // シーン全てのAudioListenerがdisabledだったら自身をaddComponetして有効にする.
            this.gameObject.AddComponent<AudioListener>();
        }

        // AudioSourceの初期化
        m_bgmSource = this.gameObject.AddComponent<AudioSource>();
        // Two sources let the intro and the loop part play independently; effect sources are added
        // later by PlaySE.
        m_bgmSourceLoop = this.gameObject.AddComponent<AudioSource>();
        m_seSources = new List<AudioSource>();

        // These saved settings decide whether play calls actually start sound; clips are still
        // assigned to sources when a setting is off.
        m_bgmOn = AppSave.Doc.GetSettingBgm();
        m_seOn = AppSave.Doc.GetSettingSe();

        DebugCommon.Log("AudioManager Awake");
    }

    // Use this for initialization
    void Start()
    {
        // Load runs after Awake, and IsLoad becomes true only once both Load and this flag are
        // set.
        Load();
        m_isStart = true;

        DebugCommon.Log("AudioManager Start");
    }

    void OnEnable()
    {
        // The first enable comes before Start and is skipped here; on later re-enables the music
        // is restarted or stopped according to m_bgmOn through SetBGMOnOff.
        if (!IsLoad())
        {
            return;
        }

        SetBGMOnOff(m_bgmOn);

        DebugCommon.Log("AudioManager OnEnable");
    }

    // リソースフォルダから音声ファイルを読み込む
    private void Load()
    {
        // 辞書の初期化
        m_bgmDict = new Dictionary<string, AudioClip>();
        m_seDict = new Dictionary<string, AudioClip>();

        // パスを指定して、Resouces内にあるAudioClipをすべて取得
        var bgmList = Resources.LoadAll("sound/bgm");
        var seList = Resources.LoadAll("sound/se");

        // 辞書(Dictionary)に追加
        foreach (AudioClip bgm in bgmList)
        {
            // Indexer assignment rather than Add, so a duplicate name overwrites instead of
            // throwing.
            m_bgmDict[bgm.name] = bgm;
        }
        foreach (AudioClip se in seList)
        {
            m_seDict[se.name] = se;
        }

        m_isLoad = true;

        DebugCommon.Log("AudioManager Load");
    }

    // アセットバンドルから音声ファイルを読み込む
    public void LoadAssetBundleBGM(AssetBundle asset)
    {
        // The foreach casts every asset in the bundle to AudioClip, so any asset of another type
        // makes the cast throw; clips go into the same dictionary Load filled.
        object[] bgmList = asset.LoadAllAssets();

        foreach (AudioClip bgm in bgmList)
        {
            m_bgmDict[bgm.name] = bgm;
            DebugCommon.Log(bgm.name);
        }
    }

    /// <summary>
    /// Same as the music version but fills the effect dictionary, replacing names already present.
    /// </summary>
    public void LoadAssetBundleSE(AssetBundle asset)
    {
        object[] seList = asset.LoadAllAssets();

        foreach (AudioClip se in seList)
        {
            m_seDict[se.name] = se;
            DebugCommon.Log(se.name);
        }

    }

    // ロードが完了しているかどうか
    private bool IsLoad()
    {
        return (m_isStart && m_isLoad);
    }

    // SEを鳴らす
    public void PlaySE(string seName)
    {
        // 鳴らしたいSEが辞書内にあるかチェック
        if (!m_seDict.ContainsKey(seName))
        {
            DebugCommon.LogWarning(seName + " not found(SE)");
            return;
        }

        // 再生中でないAudioSourceじゃないとPlayOneShotは動かない（＝2重に再生できない）
        AudioSource source = m_seSources.FirstOrDefault(s => !s.isPlaying);

        // すべて使用中なら追加
        if (source == null)
        {
            // 最大数に達していた場合はスルー
            if (m_seSources.Count >= m_MaxSE)
            {
                // With the default cap of 10, a call while ten pooled sources are all playing logs
                // and returns without playing anything.
                DebugCommon.Log("SE AudioSource is full");
                return;
            }

            // The new source stays on this game object for reuse; the pool never shrinks.
            source = this.gameObject.AddComponent<AudioSource>();
            m_seSources.Add(source);
        }

        // 鳴らしたいSEの設定
        source.clip = m_seDict[seName];

        // SEを再生
        if (m_seOn)
        {
            // When effects are off the clip is still assigned, so isPlaySE can match the source by
            // name but sees it not playing.
            source.Play();
        }
    }

    // SEを止める
    public void StopSE()
    {
        // すべてのAudioSourceのSEを止める
        m_seSources.ForEach(s => { s.Stop(); });
    }

    // SEが鳴っているかどうか
    public bool isPlaySE(string seName)
    {
        // Several sources may hold the same clip; any one of them still playing is enough to
        // return true.
        foreach (AudioSource source in m_seSources)
        {
            if (source.clip.name == seName)
            {
                if (source.isPlaying)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // SEのOn/Off設定
    public void SetSEOnOff(bool _sw)
    {
        // Turning effects off stops every pooled source at once; turning them on starts nothing
        // until the next PlaySE.
        m_seOn = _sw;
        if (!m_seOn)
        {
            StopSE();
        }
    }

    // BGMを鳴らす
    public void PlayBGM(string bgmName, bool loop = true)
    {
        // Loads on demand so a call made before Start still finds the dictionaries.
        if (!IsLoad())
        {
            Load();
        }

        // 鳴らしたいBGMが辞書にあるかチェック
        if (!m_bgmDict.ContainsKey(bgmName))
        {
            DebugCommon.LogWarning(bgmName + " not found(BGM)");
            return;
        }

        // Requesting the clip already on the main source does nothing, so the track does not
        // restart; this compares clips, not names, and also holds while the music is switched off
        // or paused, but not after StopBGM, which clears the clip.
        if (m_bgmSource.clip == m_bgmDict[bgmName])
        {
            return;
        }

        // Tells a running fade or jingle coroutine to stop changing the volume.
        m_isChangeBGM = true;

        m_bgmSource.Stop();
        m_bgmSource.clip = m_bgmDict[bgmName];
        // Volume goes back to the master level because a fade or StopBGM may have left it at zero.
        m_bgmSource.volume = m_bgmMasterVolume;
        m_bgmSource.loop = loop;
        m_bgmSource.pitch = 1.0f;

        // Clearing the loop source, together with the empty m_bgmPlayNameLoop below, ends any
        // intro-plus-loop pair and marks single-source mode.
        m_bgmSourceLoop.Stop();
        m_bgmSourceLoop.clip = null;

        m_bgmPlayName = bgmName;
        m_bgmPlayNameLoop = string.Empty;

        if (m_bgmOn)
        {
            m_bgmSource.Play();

            DebugCommon.Log("PlayBGM:" + m_bgmPlayName);
        }
    }

        // BGMを鳴らす
    public void PlayBGMLoop(string bgmName, string bgmNameLoop)
    {
        if (!IsLoad())
        {
            Load();
        }

        // 鳴らしたいBGMが辞書にあるかチェック
        if (!m_bgmDict.ContainsKey(bgmName))
        {
            DebugCommon.LogWarning(bgmName + " not found(BGM)");
            return;
        }

        // The duplicate check looks only at the intro clip, so a call with the same intro and a
        // different loop part is ignored.
        if (m_bgmSource.clip == m_bgmDict[bgmName])
        {
            return;
        }

        m_isChangeBGM = true;

        m_bgmSource.Stop();
        m_bgmSource.clip = m_bgmDict[bgmName];
        m_bgmSource.volume = m_bgmMasterVolume;
        // The intro plays once, while the loop source below repeats.
        m_bgmSource.loop = false;
        m_bgmSource.pitch = 1.0f;

        m_bgmSourceLoop.Stop();
        m_bgmSourceLoop.clip = m_bgmDict[bgmNameLoop];
        m_bgmSourceLoop.volume = m_bgmMasterVolume;
        m_bgmSourceLoop.loop = true;
        m_bgmSourceLoop.pitch = 1.0f;

        m_bgmPlayName = bgmName;
        m_bgmPlayNameLoop = bgmNameLoop;

        if (m_bgmOn)
        {
            m_bgmSource.Play();
            // PlayDelayed schedules the loop source to start after the intro's length in seconds;
            // a 12.5 s intro gives a 12.5 s delay.
            m_bgmSourceLoop.PlayDelayed(m_bgmSource.clip.length);

            DebugCommon.Log("PlayBGMLoop:" + m_bgmPlayName);
        }
    }

    // 今流してるBGMかどうか
    public bool IsPlayBGMEqual(string bgmName)
    {
        // Compares by name only and ignores the loop part.
        return (m_bgmPlayName == bgmName);
    }

    // 再生中のBGMを止める
    public void StopBGM()
    {
        // Clearing the clips lets PlayBGM start the same track again, since its duplicate check
        // compares clips; m_bgmPlayName is left unchanged.
        m_bgmSource.volume = 0.0f;
        m_bgmSource.Stop();
        m_bgmSource.clip = null;
        m_bgmSource.pitch = 1.0f;

        m_bgmSourceLoop.volume = 0.0f;
        m_bgmSourceLoop.Stop();
        m_bgmSourceLoop.clip = null;
        m_bgmSourceLoop.pitch = 1.0f;

        m_bgmPlayNameLoop = string.Empty;
    }

    // 再生中のBGMをフェードアウトして止める
    public void FadeBGM(float fadeTime = 1.0f)
    {
        // Starts the fade without waiting for it; this default of 1 second overrides the
        // coroutine's own default.
        StartCoroutine(IFadeBGM(fadeTime));
    }

    // 再生中のBGMをフェードアウトして止める
    private IEnumerator IFadeBGM(float fadeTime = 0.5f)
    {
        // Fades from whatever volume the main source has now, and the loop source copies that
        // volume each step.
        float nowVolume = m_bgmSource.volume;
        float currentTime = 0.0f;

        // Clearing the flag first means only a track change made during the fade can interrupt it.
        m_isChangeBGM = false;

        while (fadeTime > currentTime)
        {
            if (m_isChangeBGM)
            {
                break;
            }

            // Time advances by the fixed physics step once per frame rather than by frame time;
            // with a 0.02 step, a 1 second fade takes 50 frames whatever the frame rate.
            currentTime += Time.fixedDeltaTime;

            // Volume falls linearly: from 0.8 with fadeTime 1, after 0.5 s it is 0.8 × 0.5 / 1 =
            // 0.4; Clamp01 keeps the last step, where currentTime passes fadeTime, from going
            // below zero.
            m_bgmSource.volume = Mathf.Clamp01(nowVolume * (fadeTime - currentTime) / fadeTime);
            m_bgmSourceLoop.volume = m_bgmSource.volume;

            yield return null;
        }

        // A finished fade stops and clears both sources; an interrupted one leaves the new track
        // playing and restores both volumes to the master level.
        if (!m_isChangeBGM)
        {
            StopBGM();
        }
        else
        {
            ResetBGMVolume();
        }

        DebugCommon.Log("IFadeBGM Volume" + m_bgmSource.volume);
    }

    // BGMのOn/Off設定
    public void SetBGMOnOff(bool _sw)
    {
        // Ignored until loading and Start are done, so neither the flag nor playback changes
        // before that.
        if (!IsLoad())
        {
            return;
        }

        m_bgmOn = _sw;
        if (!m_bgmOn)
        {
            m_bgmSource.Stop();
            m_bgmSourceLoop.Stop();
        }
        else
        {
            // With no loop part the main source plays from the start; otherwise the intro plays
            // again and the loop source is rescheduled after it.
            if (m_bgmPlayNameLoop == string.Empty)
            {
                m_bgmSource.Play();
            }
            else
            {
                m_bgmSource.Play();
                m_bgmSourceLoop.PlayDelayed(m_bgmSource.clip.length);
            }
        }
    }

    // 再生中のBGMを一時停止
    public void PauseBGM()
    {
        m_bgmSource.Pause();
        m_bgmSourceLoop.Pause();
    }

    // 再生中のBGMを再生再開
    public void ResumeBGM()
    {
        // Does nothing while music is switched off, leaving both sources paused.
        if (!m_bgmOn)
        {
            return;
        }

        // When a loop part is set only the loop source is played, and the intro source stays
        // paused.
        if (m_bgmPlayNameLoop == string.Empty)
        {
            m_bgmSource.Play();
        }
        else
        {
            m_bgmSourceLoop.Play();
        }
    }

    // 再生中のBGMの設定音量をリセットする
    public void ResetBGMVolume()
    {
        m_bgmSource.volume = m_bgmMasterVolume;
        m_bgmSourceLoop.volume = m_bgmMasterVolume;
    }

    // BGMのピッチを変更
    public void SetBGMPtich(float pitch, float fadeTime = 0.2f)
    {
        StartCoroutine(IBGMPtich(pitch, fadeTime));
    }

    // BGMのピッチを変更
    private IEnumerator IBGMPtich(float pitch, float fadeTime = 0.2f)
    {
        // Slides from the stored m_bgmPitch rather than the sources' pitch; PlayBGM and
        // PlayBGMLoop reset the sources to 1 without touching m_bgmPitch.
        float nowPitch = m_bgmPitch;
        float currentTime = 0.0f;

        while (fadeTime > currentTime)
        {
            // Unlike the volume fades this uses frame time; from 1.0 to 1.5 over 0.2 s, after 0.1
            // s the pitch is Lerp(1.0, 1.5, 0.5) = 1.25.
            currentTime += Time.deltaTime;

            m_bgmPitch = Mathf.Lerp(nowPitch, pitch, currentTime / fadeTime);
            m_bgmSource.pitch = m_bgmPitch;
            m_bgmSourceLoop.pitch = m_bgmPitch;

            DebugCommon.Log("IBGMPtich Pitch" + m_bgmSource.pitch);

            yield return null;
        }

        // The exact target is written after the loop, which also covers a fadeTime of zero or
        // less, where the loop body never runs.
        m_bgmPitch = pitch;
        m_bgmSource.pitch = m_bgmPitch;
        m_bgmSourceLoop.pitch = m_bgmPitch;

        yield return null;
    }

    // 再生中のBGMの設定ピッチをリセットする
    public void ResetBGMPitch()
    {
        m_bgmPitch = 1.0f;
        m_bgmSource.pitch = m_bgmPitch;
        m_bgmSourceLoop.pitch = m_bgmPitch;
    }

    // ジングルを鳴らす
    public void PlayJingle(string jingleName, float fadeTime = 0.5f)
    {
        if (!IsLoad())
        {
            Load();
        }

        // The jingle is played through PlaySE, so its name must be in the effect dictionary; this
        // default fade of 0.5 s overrides the coroutine's 0.15 s.
        StartCoroutine(IPlayJingle(jingleName, fadeTime));
    }

    // ジングルを鳴らす
    private IEnumerator IPlayJingle(string jingleName, float fadeTime = 0.15f)
    {
        float nowVolume = m_bgmSource.volume;
        // The level the music returns to after the jingle, captured before ducking.
        float baseVolume = m_bgmSource.volume;
        float currentTime = 0.0f;

        m_isChangeBGM = false;

        while (fadeTime > currentTime)
        {
            // A track change during either fade ends the coroutine with both volumes reset to
            // master; the wait for the jingle itself does not check this flag.
            if (m_isChangeBGM)
            {
                ResetBGMVolume();
                yield break;
            }

            currentTime += Time.fixedDeltaTime;

            // Ducks the music linearly to zero over fadeTime, again stepping by the fixed time
            // step.
            m_bgmSource.volume = Mathf.Lerp(nowVolume, 0.0f, currentTime / fadeTime);
            m_bgmSourceLoop.volume = m_bgmSource.volume;

            yield return null;
        }

        PlaySE(jingleName);

        // If PlaySE did not start the jingle (missing name, full pool or effects off), this wait
        // ends at once unless another source is already playing that clip.
        while (isPlaySE(jingleName))
        {
            yield return null;
        }

        currentTime = 0.0f;

        while (fadeTime > currentTime)
        {
            if (m_isChangeBGM)
            {
                ResetBGMVolume();
                yield break;
            }

            currentTime += Time.fixedDeltaTime;

            // Fades back up to baseVolume; with 0.8 and fadeTime 0.5, after 0.25 s the volume is
            // 0.4.
            m_bgmSource.volume = Mathf.Lerp(0.0f, baseVolume, currentTime / fadeTime);
            m_bgmSourceLoop.volume = m_bgmSource.volume;

            yield return null;
        }

        // Writes the exact base volume once the fade-in completes.
        m_bgmSource.volume = baseVolume;
        m_bgmSourceLoop.volume = baseVolume;

        DebugCommon.Log("IPlayJingle Volume" + m_bgmSource.volume);
    }
}
