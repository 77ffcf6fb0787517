/*
 * Tutorial message window that closes on the first click or back key once its slide-in finishes.
 * SetText fills LblInfo in black or, when flagged, in red.
 */
using UnityEngine;

/// <summary>
///  チュートリアルメッセージウィンドウ
/// </summary>
public class WinTutorialMessage : MenuBase
{
	// 閉じたかどうか(遅れて入力を受け取る際に使用する).
	private bool m_Close = false;

	protected override void Awake()
	{
		m_MenuWindow = this.gameObject.AddComponent<MenuWindow_Slide>();

		SingletonMonoBehaviour<MenuManager>.Instance.Add(this);

		LabelInit();
	}

	protected override void Start()
	{
		OnOpen();
	}

	protected override void OnOpen()
	{
		m_Close = false;
	}

	//何も変数の初期化はない
	private void OnEnable()
	{
	}

	private void Update()
	{
		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}

		if (Input.GetMouseButton(0)|| SystemInput.IsAndroidEscape())
		{
			OnTapClose();
		}
	}

	//オーバーライド
	public override void OnTapClose()
	{
		// Input is polled every frame while the button is held, so this guard lets the base close
		// run only once per open; OnOpen clears it.
		if (m_Close != false)
		{
			return;
		}

		base.OnTapClose();
		m_Close = true;
	}

	public void SetText(string _text, bool _cnum=false)
	{
		Color color;

		if (!_cnum)
		{
			color = Color.black;
		}
		else
		{
			color = Color.red;
		}

		SetLabelText("LblInfo", _text);
		SetLabelColor("LblInfo", color);


	}
}
