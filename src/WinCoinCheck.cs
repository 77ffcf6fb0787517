/*
 * Shows the charged and free coin counts held in MenuDataUser, which the coin check request
 * updates before this window is created.
 */
using UnityEngine;

public class WinCoinCheck : MenuBase
{
	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		//文字列の書き換え
		MenuDataUser.User dat = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();

		// Labels are matched by name, and each gets "× " followed by its count.
		foreach (UILabel lbl in m_LabelList)
		{
			if (lbl.name.Equals("LblBuyNum"))
				lbl.text = "× " + dat.SeishunCoin_Charge.ToString();

			if (lbl.name.Equals("LblFreeNum"))
				lbl.text = "× " + dat.SeishunCoin_Free.ToString();
		}
	}

	void Update()
	{
		AndroidEscape();
	}
}
