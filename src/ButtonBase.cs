/*
 * Wraps an NGUI UIButton so screens can attach tap handlers and enable conditions by name. Awake
 * caches the UIButton, the first UISprite in the hierarchy, the UILabel under that sprite's child
 * named Label and the label's starting color. It also adds a UIEventTrigger and, if no UIButton
 * exists, creates one with white tints. Start runs OnInit, which hooks OnTap to clicks and
 * OnPressed to presses, so subclasses that override Start must call OnInit themselves. Every frame
 * Update evaluates the predicates added through SetValidEvent and enables or disables the button.
 * push, letgo and finish are hooks that subclasses use for press animations driven by the tweener
 * passed to SetTweener.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonBase : MonoBehaviour
{
	// 有効無効判定は常に呼ばれるので、リストを作っておいて処理する
	public delegate bool valid();
	
	protected UIButton uibtn;
	private UISprite sprite;
	private UILabel label;
	/// <summary>
	/// Color the label had in Awake; BtnEnable restores it after BtnDisable has tinted the label
	/// with the disabled color.
	/// </summary>
	private Color	labelColor;
	
	// ボタン有効無効判定のリスト
	protected List<valid> valist;
	
	// 押すとキャンセルになる(例外)
	public bool secansel = false;

	// チュートリアルがらみ
	private bool IsTutoBtn;

	protected UIEventTrigger evtrg;
	protected UITweener tween;

	/// <summary>
	/// Set by OnPressed and cleared by OnClick or OnDragOut, so the release animation plays once
	/// per press.
	/// </summary>
	private bool isTap;

	/// <summary>
	/// クローン
	/// </summary>
	public static ButtonBase Clone(GameObject child, GameObject parent)
	{
		// AddChild instantiates the template under parent; the local position, rotation and scale
		// are then copied from the template so the clone sits at the same local placement. Returns
		// null when the template has no ButtonBase.
		GameObject obj = NGUITools.AddChild(parent, child);
		obj.transform.localPosition = child.transform.localPosition;
		obj.transform.localRotation = child.transform.localRotation;
		obj.transform.localScale = child.transform.localScale;

		ButtonBase btn = obj.GetComponent<ButtonBase>();
		return btn;
	}

	public void SetActive(bool act)
	{
		gameObject.SetActive(act);
	}
	public bool ActiveSelf()
	{
		return gameObject.activeSelf;
	}

	public Vector3 LocalPosition()
	{
		return transform.localPosition;
	}

	public void LocalPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public Quaternion LocalRotation()
	{
		return transform.localRotation;
	}

	public void LocalRotation( Quaternion quat )
	{
		transform.localRotation = quat;
	}

	public Vector3 LocalScale()
	{
		return transform.localScale;
	}
	public void LocalScale( Vector3 scale )
	{
		transform.localScale = scale;
	}

	public int Width()
	{
		// Without a sprite found in Awake, the size reads as 0 instead of throwing.
		if (sprite == null)return 0;
		return sprite.width;
	}
	public int Heigth()
	{
		if (sprite == null)return 0;
		return sprite.height;
	}
	
	/// <summary>
	/// スプライト名
	/// </summary>
	public string SpriteName()
	{
		return ( uibtn.normalSprite );
	}

	/// <summary>
	/// スプライト名セット
	/// </summary>
	public void SetBtnSprite(string spname)
	{
		uibtn.normalSprite = spname;
	}

    public void SetBtnSprite_Disable(string spname)
    {
        uibtn.disabledSprite = spname;
    }

    public void SetBtnColor_Disable(Color col)
    {
        uibtn.disabledColor = col;
    }
    
    public void DispBtnColor_Disable()
    {
        DebugCommon.LogWarning("DisableColor:" + uibtn.disabledColor);
    }

	public void SetLblText(string _text)
	{
		if (label == null)
		{
			return;
		}
		label.text = _text;	
	}

	void Awake()
	{
		uibtn = gameObject.GetComponent<UIButton>();
		
		sprite = null;
		label = null;
		// GetComponentInChildren also checks this object itself, so a sprite on the button object
		// wins over one on a child; the label is searched for only under a direct child named
		// Label of that sprite's object.
		sprite = gameObject.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			Transform lbl = sprite.gameObject.transform.FindChild("Label");
			if (lbl != null)
			{
				label = lbl.gameObject.GetComponentInChildren<UILabel>();
				labelColor = label.color;
			}
		}

		// A new UIEventTrigger is added on every Awake; OnInit subscribes OnPressed to its
		// onPress.
		evtrg = gameObject.AddComponent<UIEventTrigger>();

		// ボタンなかったら足すデバッグ用
		if (uibtn == null)
		{
			// In this fallback the sprite is taken from this object only, replacing any child
			// sprite found above, while the label found above is kept.
			sprite = gameObject.GetComponent<UISprite>();
			uibtn = gameObject.AddComponent<UIButton>();
			uibtn.defaultColor		= Color.white;
			uibtn.hover				= Color.white;
			uibtn.pressed			= Color.white;
            uibtn.disabledColor = Color.gray;
			DebugCommon.LogWarning("ButtonBase Awake UIButton NotFound");
		}

		IsTutoBtn = false;
	}

	/// <summary>
	/// Start.
	/// </summary>
	public void OnInit()
	{
		if (uibtn != null)
		{
			EventDelegate.Add(uibtn.onClick, OnTap);
			// SpriteNameが空白だとエラーが出力されるため、nullで対処
            uibtn.disabledColor = Color.white;
            if (uibtn.disabledSprite == null)
            {
                uibtn.disabledColor = Color.gray;
            }
            if (uibtn.disabledSprite != null && uibtn.disabledSprite == string.Empty)
            {
                uibtn.disabledColor = Color.gray;
            }
		}
		if (evtrg != null)
		{
			EventDelegate.Add(evtrg.onPress, OnPressed);
		}
	}

	protected virtual void Start()
	{
		OnInit();
	}

	protected virtual void Update()
	{
		// With no predicates the enabled state is never touched, so outside BtnEnable and
		// BtnDisable calls persist; once any predicate exists, the state is recomputed every frame
		// and outside changes last at most one frame.
		if (valist == null)return;
		foreach (valid v in valist)
		{
			// Predicates run in registration order and stop at the first false one; e.g. if IsComm
			// sees a connection count of 2, the button is disabled and later predicates are not
			// called that frame.
			if ( ! v() )
			{
				BtnDisable();
				return;
			}
		}
		BtnEnable();
	}
	/// <summary>
	/// ボタンに処理を追加する
	/// </summary>
	public void AddOnTapEvent(EventDelegate.Callback calls)
	{
		if (uibtn == null)return;
		EventDelegate.Add( uibtn.onClick, calls ) ;
	}
	
	/// <summary>
	/// 有効無効チェック追加
	/// </summary>
	public void SetValidEvent( valid _val )
	{
		if (valist == null)
		{
			// The list is created lazily and only grows: there is no removal, and adding the same
			// predicate twice makes it run twice.
			valist = new List<valid>();
		}
		valist.Add(_val);
	}

	/// <summary>
	/// 押すとキャンセルになる
	/// </summary>
	public void SeCansel()
	{
		secansel = true;
	}
	
	/// <summary>
	/// ボタン有効化
	/// </summary>
	public void BtnEnable()
	{
		uibtn.isEnabled = true;
		if (label != null)
		{
			label.color = labelColor;
		}
	}

	/// <summary>
	/// ボタン無効化
	/// </summary>
	public void BtnDisable()
	{
		uibtn.isEnabled = false;
		if (label != null)
		{
			// The label takes the button's disabled tint, which is gray or white depending on what
			// OnInit chose.
			label.color = uibtn.disabledColor;
		}
	}

	/// <summary>
	/// ボタンが有効か無効か取得
	/// </summary>
	public bool IsBtnEnable()
	{
		return uibtn.isEnabled;
	}

	/// <summary>
	/// チュートリアルボタン設定を解除する
	/// </summary>
	public void TutoBtnOff()
	{
		IsTutoBtn = false;
	}

	/// <summary>
	/// チュートリアルボタンを無効的に押せるようにする
	/// </summary>
	public void TutoBtnOn()
	{
		IsTutoBtn = true;
	}

	// ネットワーク処理中は動かなくする
	public bool IsComm()
	{
		// Returns true only when the NetWorkHelper connection count is 0 or less, so any open
		// request blocks the button.
		int cnt = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetConnectCnt();
		if ( cnt > 0 )
		{
			return false;
		}
		return true;
	}
	// シーン遷移中は押せない
	public bool IsSceneChange()
	{
		return ! SingletonMonoBehaviour<SceneManager>.Instance.IsSceneChange();
	}
	// システムポップアップ表示中は押せない
	public bool IsSysPopShow()
	{
		return ! SingletonMonoBehaviour<SysPopManager>.Instance.IsShow();
	}
	// リザルト画面共有処理後押せない
	public bool IsShare()
	{
		return (! GHData.Doc.IsShare());
	}
	// 青春玉関係の処理中押せない
	public bool IsJewelBuy()
	{
		return (! GHData.Doc.IsJewelBuy());
	}
	// 広告動画を見てる最中押せない
	public bool IsAdMovie()
	{
		return (! GHData.Doc.IsAdMovie());
	}
    // 「もう一度…」でタイトルに戻るのを選択した後に戻れないように
    public bool IsRestart()
    {
        return (!GHData.Doc.IsRestartSelect());
    }
    // チュートリアル中は無効（れるぴでやりたいのでボタンごとに回避できるようにしとく）
    public bool IsTutorial()
    {
        // A button marked by TutoBtnOn passes this check even while a tutorial runs; all other
        // buttons are blocked.
        if (IsTutoBtn)
        {
            return true;
        }
        return (!AppData.Doc.IsTutorial());
    }
	public virtual void OnTap()
	{
		// No sound is played when no AudioManager instance exists; otherwise secansel chooses the
		// cancel sound over the decision sound.
		if (SingletonMonoBehaviour<AudioManager>.Instance == null){ return;}
		if ( ! secansel )
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Decision" ) ;
		else
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_Cancel" ) ;
	}

	/// <summary>
	/// UITweener
	/// </summary>
	protected void SetTweener(UITweener _twe)
	{
		tween = _twe;
		if (tween != null)
		{
			// Fixed 0.3 second length; with ignoreTimeScale false the tween follows Time.timeScale
			// and stalls while it is 0. finish, hooked to onFinished, disables the tween after
			// each run.
			tween.duration = 0.3f;
			tween.ignoreTimeScale = false;
			EventDelegate.Add(tween.onFinished, finish);
		}
	}

	public virtual void push()
	{
	}
	public virtual void letgo()
	{
	}
	public virtual void finish()
	{
		tween.enabled = false;
	}

	public virtual void OnPressed()
	{
		isTap = true;
		push();
	}
	
	public virtual void OnClick()
	{
		isTap = false;
		letgo();
	}
	
	public virtual void OnDragOver()
	{
		
	}
	public virtual void OnDragOut()
	{
		// Only a press still in progress plays the release animation, so a drag-out after OnClick
		// does nothing.
		if (!isTap)return;
		isTap = false;
		letgo();
	}

	public bool IsTap()
	{
		return isTap;
	}
}
