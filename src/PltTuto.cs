/*
 * Tutorial list plate. OnInit reads the tutorial record by id, shows its title and links the
 * plate-named button to OnTapPlate, which passes the stored TutorialID to GHData.Doc.TutoSet.
 */
using UnityEngine;

public class PltTuto : PlateBase
{
	//TBLID
	private string m_Id;

	public void OnInit(string id)
	{
		TsvRecTutorial dat = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblTutorial, TsvRecTutorial>().Find(id);
		m_Id = dat.TutorialID;

		SetLabelText("LblTitle", dat.Title);

		//複数あるので自分でイベント追加！
		SetBtnLink(this.gameObject.name, OnTapPlate, null ,true);
	}

	public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall = null)
	{
		SetBtnLink(this.gameObject.name, tapcall, valcall);
	}

	public void InitEnd()
	{
		BtnInitEnd();
	}

	//遊び方を表示
	public void OnTapPlate()
	{
		GHData.Doc.TutoSet(m_Id);
	}

}
