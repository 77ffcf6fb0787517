/*
 * Shows a six-page prologue: each tap or SystemInput.IsAndroidEscape() fades the current picture
 * and text out, swaps to the next page, fades it in and then plays that page's sound. One
 * TweenAlpha drives both fades, and OnFinished tells them apart with IsFadeMode, while no points
 * at the page to show next. After the last page a tap, or the skip button, fades to the main game
 * scene.
 */
using UnityEngine;

public class Prologue : MonoBehaviour
{
	public UISprite		m_Sprite = null; //!< 表示用画像
	public UILabel		m_Label = null; //!< 表示用文章
	public TweenAlpha	m_tween = null; //!< フェードアウト処理
    private ButtonBase  m_BtnSkip = null; //!< スキップボタン

    private readonly string[] imgname = { "scene_01", "scene_02", "scene_03", "scene_04", "scene_05", "scene_06" }; //!< 表示用画像
    private readonly string[] message = { //!< 表示用の文章
                    "ここは轟市ゆうひが丘。\n\nかつては誰もがこの町で\n青春時代を過ごした。\n\n輝いていたこの町……\nあの頃、誰もが「キラメキ」を持っていた。",
                    "だが、時の移ろいとともに、\n人々の目からは輝きが消え、\n青春という言葉さえ\n失われようとしていた……\n\nそしてみんな「キラメキ」を失い、\nこの町はすっかり寂れてしまった。",
                    "そんな時、かつてこの町で育った\n一人の青年が帰ってきた。\n\n彼の名はミチル。",
                    "ミチルはあまりの町の\n変貌ぶりに愕然とし、何とかこの町に\n再び活気を取り戻すための方法を考え……",
                    "ひらめいたのだ！\n\nそう、電車ゴッコを！！\n\nみんなをこの電車に乗せて青春のゴールへ\n導いてやれば、きっと「キラメキ」を\n取り戻すことができる！\n\nその想いがミチルを突き動かす。",
                    "ミチルは青春の電車ロープを\n手に取った……\n\nみんなの「キラメキ」を取り戻すために……"
                    }; 
    /// <summary>
    /// Indexed like message; the two empty entries play nothing, and page index 2 gets the fanfare.
    /// </summary>
    private readonly string[] sename = { //!< 各文章に連動したSE
                    string.Empty, "",
                    "JG_Fanfare", "SE_Shock2", "SE_GateOpen", "SE_MagicQuake"
                };

    private int no;
    private bool IsFade; //!< フェード処理中か
    private bool IsFadeMode; //!< True = イン False = アウト

    private bool IsFirst;

	void Start ()
	{
        no = 0;
        IsFade = false;
        IsFadeMode = false;

        m_tween.SetOnFinished(OnFinished);

        //プロローグ用処理
        m_Sprite.spriteName = imgname[no];
        m_Label.text = message[no];
        // Page 0 is shown without a fade, so the next page to fade in is 1.
        ++no;
        m_BtnSkip = gameObject.GetComponentInChildren<ButtonBase>();
        m_BtnSkip.AddOnTapEvent(CloseScene);
        m_BtnSkip.SetValidEvent(ValSkip);
        IsFirst = true;
	}

    void Update()
    {
        // The loading indicator and fade-in wait until the first Update, after Start has filled
        // the first page.
        if (IsFirst)
        {
            IsFirst = false;
            Nowloading.Instance.ShowNowLoading(false);
            FadeManager.Instance.Fadein(0.5f);
            return;
        }

        if( FadeManager.Instance.IsFading() )//起動時のイン・アウト動作中
        {
            return;
        }

        // A tap handled by the skip button is not also used to turn the page.
        if (m_BtnSkip.IsTap()) //スキップボタン
        {
            return;
        }

        if( !IsFade )
        {
            if (Input.GetMouseButtonDown(0) || SystemInput.IsAndroidEscape())
            {
                //終了したら終わる
                if(no >= message.Length) //全部終わったらシーン移動
                {
                    CloseScene();
                    return;
                }
                FadeStart();
            }
        }

    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    public void FadeStart()
    {
        IsFade = true;
        IsFadeMode = false;

        m_tween.from = 1f;
        m_tween.to = 0f;
        m_tween.enabled = true;
        m_tween.ResetToBeginning();
        m_tween.PlayForward();
    }
    /// <summary>
    /// フェードイン開始
    /// </summary>
    public void FadeEnd()
    {
        IsFadeMode = true;

        //イン動作にも埋め込み部
        m_Sprite.spriteName = imgname[no];
        m_Label.text = message[no];

        //フェードイン処理
        m_tween.from = 0f;
        m_tween.to = 1f;
        m_tween.enabled = true;
        m_tween.ResetToBeginning();
        m_tween.PlayForward();
    }

    public void OnFinished()
    {
        if (!IsFadeMode)
        {
            FadeEnd();
            return;
        }

        // Runs after the fade-in: plays the sound for the page just shown, then moves no on and
        // reopens input.
        if (!sename[no].Equals(string.Empty) )
        {
            AudioManager.Instance.PlaySE(sename[no]);
        }

        ++no;
        IsFade = false;
    }

    public void CloseScene()
    {
        // Setting IsFade blocks further taps and makes ValSkip false, so the scene change is
        // requested once.
        IsFade = true;

        SceneManager.Instance.NextSceneFadeOut("GameMain", 0.3f);
    }

    public bool ValSkip()
    {
        return( !IsFade );
    }
}
