/*
 * Shows how many balls of one colour an item level-up needs against how many are held, as an NGUI
 * colour-tagged label.
 */
using UnityEngine;

/// <summary>
/// アイテムのレベルアップに必要な数のプレートPW.
/// </summary>
public class PltNeedBall : PlateBase
{

	private string m_Id;
	private UISprite m_SprBall;
	private bool IsInit;
	
	protected override void Awake() {
		base.Awake();
		// アニメーション用ボタン初期化
		this.BtnInitEnd();
		this.IsInit = true;
	}

	public void OnInit(string id, TsvRecItemLevelUp.COLOR _col)
	{
		if(! this.IsInit){
			this.Awake();
		}
		if(this.m_SprBall == null){
			GameObject icon = this.transform.FindChild("SprBall").gameObject;
			this.m_SprBall = icon.GetComponent<UISprite>();
		}

		TsvRecItemLevelUp item_tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelUp, TsvRecItemLevelUp>()
			.Find(id);

		// Ball data is keyed from 1 while Ball is indexed from 0, so colour index 0 reads data
		// entry 1.
		MenuDataSeishunBall.Ball data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataSeishunBall>().FindData((int)_col + 1);
		// During the item power-up tutorial the required count is added to the holding, so the
		// need shows as met.
		if(AppData.Doc.IsTutorial() && !AppSave.Doc.GetItemPowerUpTutorial()) {
			data.Num += item_tsv.Ball[(int)_col];
		}
		this.m_SprBall.spriteName = GHData.Doc.BallSpriteName(string.Empty, (int)_col + 1);

		string haveText = "[202020]" + item_tsv.Ball[(int)_col].ToString() + "個/" +
			data.Num.ToString() + "個[-]";
		// A different colour tag marks a need above the holding. Equal counts keep the first tag.
		if(item_tsv.Ball[(int)_col] > data.Num){
			haveText = "[808080]" + item_tsv.Ball[(int)_col].ToString() + "個/" +
				data.Num.ToString() + "個[-]";
		}
		this.SetLabelText("LblNum", haveText);
	}
}
