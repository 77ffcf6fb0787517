/*
 * Shows one option plate. It stores the title that ListOption.CheckPltActive uses as a lookup key
 * and wires the plate's own button.
 */
using UnityEngine;

public class PltOption : PlateBase
{
	//プレート取得名
	private string m_PltTitle;

	//プロパティで取得
	public string PltTitle
	{
		get { return m_PltTitle; }
	}

	private readonly string[] btnname = new string[]
	{
		"Button4_Blue",
		"Button4_Red",
	};

	//=================================================

	//プレートタイトル表記
	public void OnInit(string name)
	{
		SetLabelText("LblTitle", name);
		m_PltTitle = name;
	}

	//イベント登録
	public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall ,bool spbutton = false)
	{
		//自信のボタン(プレートボタン)のみここで繋ぐ
		//' とかでも繋いでいるボタンと、バグらないように対処はっけっと
		foreach (ButtonBase button in m_ButtonList)
		{
			// Only the button named like the plate object is wired, so other buttons on the plate
			// keep their own handlers. BtnInitEnd follows.
			if (!button.name.Equals(this.gameObject.name))
				continue;

			//タップイベント繋ぎ
			if (tapcall != null)
				button.AddOnTapEvent(tapcall);

			//動作判定させる
			if (valcall != null)
				button.SetValidEvent(valcall);

			//リンクボタン有効無効
			if (spbutton)
				button.SetBtnSprite(btnname[1]);
		}

		BtnInitEnd();
	}


}
