/*
 * Shop plate for one coin product. OnInit looks up the product by id, wires BtnBuySelect to
 * OnTapPlate and ValPlate, and fills the count, price and bonus labels. If the product is not
 * found, it shows default text and leaves the plate buyable. m_IsBuy, taken from the age limit
 * check against the yen price, both shows the shadow overlay and disables the button through
 * ValPlate. A tap records the product id and calls ReOpen. InitEnd finishes the button setup after
 * OnInit.
 */
using UnityEngine;


public class PltSeishunCoin : PlateBase
{
	public EventDelegate.Callback ReOpen;

	private string m_Id;

	public ButtonBase.valid val;

	private GameObject m_Shadow = null;
	private bool m_IsBuy = false;

	public void OnInit(string id)
	{
		mngShopEvent.Product spData = GHData.Doc.ProductFind(id);

		if (m_Shadow == null)
		{
			// Looked up only on the first OnInit and reused afterwards.
			m_Shadow = this.transform.FindChild("base/BaseShadow").gameObject;
		}

		if (m_ButtonList != null)
		{
			EventInit();
			SetBtnLink("BtnBuySelect", OnTapPlate, val);
			SetBtnLink("BtnBuySelect", null, ValPlate, false);
		}
		if (spData == null)
		{
			// 見つからなかったのでデフォルト描画
			m_IsBuy = false;
			m_Id = id;
			SetLabelText("LblNum", "12個");
			SetLabelText("LblPrice", "￥120"); 
			SetLabelText("LblOtoku", string.Empty);
			return;
		}

		m_Id = id;

		string num = "[ff0000]" + spData.quantity + "個";
		if (spData.sale > 0)
		{
			// Example: quantity 10, sale 2, discount 1 gives the label "10個 → 12個" and a discount
			// of 3.
			spData.discount = spData.discount + spData.sale;
			num = "[646464]" + spData.quantity + "個 → [ff0000]" + (spData.quantity + spData.sale) + "個";
		}

		SetLabelText("LblNum", num);
		SetLabelText("LblPrice", spData.price);
		SetLabelText("LblOtoku", "無料分 なし");

		// 通常獲得できる数より多い場合、お得プレートを表示する
		if (spData.discount > 0)
		{
			SetLabelText("LblOtoku", "無料分 " + spData.discount + "個お得!!");
		}

		m_IsBuy = GHData.Doc.IsAgeMaxOver(spData.priveValueJPY);
		m_Shadow.SetActive(m_IsBuy);
	}

	public void InitEnd()
	{
		if (m_ButtonList != null)
		{
			BtnInitEnd();
		}
	}

	public void OnTapPlate()
	{
		GHData.Doc.SCoinBuySet(m_Id);
		ReOpen();
	}

	public bool ValPlate()
	{
		return !m_IsBuy;
	}
}
