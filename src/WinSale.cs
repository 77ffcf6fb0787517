/*
 * Sale information window whose close records the sale info flag in AppSave and saves it before
 * the base close runs.
 */
using UnityEngine;



public class WinSale : MenuBase
{

	protected override void Start()
	{
		base.Start();
		SetSyspopCheck();

		BtnInitEnd();
	}

	void Update()
	{
		AndroidEscape();
	}

	public override void OnTapClose()
	{
		AppSave.Doc.SetSaleInfo(true);
		AppSave.Doc.Save();

		base.OnTapClose();
	}
}
