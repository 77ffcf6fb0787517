/*
 * Fills a small info plate with either an item's level text and icon or an SSEX level's time text.
 * Both init methods run Awake first if it has not run yet.
 */
using UnityEngine;

/// <summary>
/// アイテムプレートPW.
/// </summary>
public class PltItem_W : PlateBase
{
	private string m_Id;
	private UISprite m_SprItem;
	private bool IsInit;

	protected override void Awake() {
		base.Awake();
		GameObject icon = this.transform.FindChild("SprIcon").gameObject;
		this.m_SprItem = icon.GetComponent<UISprite>();
		// アニメーション用ボタン初期化
		this.BtnInitEnd();
		this.IsInit = true;
	}

	/// <summary>
	/// アイテム初期化.
	/// </summary>
	public void OnInit(string id, bool numvis = true)
	{
		if(! this.IsInit){
			this.Awake();
		}
		// The icon uses the id from GHData.Doc.ItemSelect, while the text uses the id passed in.
		int itemid = StringConvert.GetSym2Int(GHData.Doc.ItemSelect(), "I_", 0);
		this.m_Id = id;

		TsvRecItemLevelParam param = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>()
			.Find(this.m_Id);

		this.SetLabelText("LblInfo", param.Message);
		this.m_SprItem.spriteName = GHData.Doc.ItemSpriteName(string.Empty, itemid);
	}

	/// <summary>
	/// 青春エキスプレスの概要初期化.
	/// </summary>
	public void SSEXInit(int lv)
	{
		if(! this.IsInit){
			this.Awake();
		}
		TsvRecSSEX tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblSSEX, TsvRecSSEX>().Find(lv);
		this.SetLabelText("LblInfo", "青春エキスプレスモードの" + "\n" +
			   "操作時間を" + tsv.Time + "秒にします。");
		this.m_SprItem.spriteName = "AVE_999";
	}
}
