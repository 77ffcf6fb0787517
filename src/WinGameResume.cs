/*
 * Pause window with two choices: Next just closes, and Resume asks GameMainData for a short break
 * and then closes. The back key also closes it once no popup, purchase, ad or communication is
 * pending and the window has stopped sliding.
 */
using UnityEngine;

public class WinGameResume : MenuBase
{
	protected override void Start()
	{
		base.Start();

		SetSyspopCheck();

		SetBtnLink("BtnNext", OnTapNext, null);
		SetBtnLink("BtnResume",  OnTapResume, null);

		BtnInitEnd();
	}

	private void Update()
	{
		AndroidEscape();
	}

	//画面がグレーアウトしてても戻るキーだけは反応させる
	protected override void AndroidEscape()
	{
		if (!SystemInput.IsAndroidEscape())
		{
			return;
		}

		if (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return; //システムポップアップが出てるなら処理終了.
		}

		if (GHData.Doc.IsJewelBuy())
		{
			return; //宝石購入ポップアップなら処理終了
		}

		if (GHData.Doc.IsAdMovie())
		{
			return; //広告表示中なら処理終了.
		}

		if (IsComm())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return; //表示位置がスライド位置中央以外なら処理終了.
		}


		OnTapClose();

	}

	public void OnTapNext()
	{
		OnTapClose();
	}

	//一瞬だけ休憩
	public void OnTapResume()
	{
		SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.SelectWayLittleBreak();
		OnTapClose();
	}

}
