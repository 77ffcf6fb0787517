/*
 * Confirmation window for buying the set selected in GHData.Doc.AvatarSetIDSelect. OnOpen shows
 * its name, explanation and price and notes whether the user's SeishunCoin is below the price.
 * OnTapBuy then either offers the jewel shop through a yes/no popup or runs CommAvatarBuy. A
 * successful purchase updates user and avatar data from the response, raises SetPlatePurchased and
 * closes, and closing clears the selected set id and calls ResetAvatar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinAvatarBuy : MenuBase
{
	public EventDelegate.Callback OpenJewelShop;
	public EventDelegate.Callback SetPlatePurchased;
	public EventDelegate.Callback ResetAvatar;
	public EventDelegate.Callback Go_AvatarTop;

	private bool IsJewelNone;

	protected override void Start()
	{
		base.Start();

		SetSyspopCheck();

		//ボタン初期化
		SetBtnLink("BtnBuy", OnTapBuy);
		// The close button calls ResetAvatar directly, whereas OnTapClose also clears the
		// selection and closes the menu.
		SetBtnLink("close", ResetAvatar);

		OnOpen();
		BtnInitEnd();
	}

	protected override void OnOpen()
	{
		MenuDataUser.User udt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		TsvRecAvatarSet dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarSet, TsvRecAvatarSet>().Find(GHData.Doc.AvatarSetIDSelect());
		//特殊効果の文字の頭に黙示を付ける
		dt.Explain = dt.Explain.Replace("特殊効果", "[-]" + "[ff0000]" + "特殊効果");
		SetLabelText("LblName", dt.Name);
		SetLabelText("LblInfo", "[333333]" + dt.Explain + "[-]");
		string price = dt.Price.ToString();
		if(dt.Price <= 0)
		{
			price = "無料";
		}
		SetLabelText("LblPrice", price);

		IsJewelNone = false;
		// Example: 100 coins against a price of 150 sets IsJewelNone, so Buy shows the shortage
		// popup instead of buying.
		if(udt.SeishunCoin < dt.Price)
		{
			IsJewelNone = true;
		}
	}

	private void Update()
	{
		//Android　戻る防止
		AndroidEscape();
	}

	public override void OnTapClose()
	{
		//アバター購入画面で教えたIDを初期化
		GHData.Doc.AvatarSetIDReset();

		base.OnTapClose();
		ResetAvatar();
	}

	public void OnTapBuy()
	{
		//ジュエル不足時
		if(IsJewelNone)
		{
			StartCoroutine("NotJewel");
			return;
		}
		//通信開始
		StartCoroutine("CommAvatarBuy");
	}
	private IEnumerator NotJewel()
	{
		SingletonMonoBehaviour<SysPopManager>.Instance.ShowBtnYN(TextUtility.ID.AVATARBUY_JEWEL_NONE);
		while(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			yield return 0;
		}

		// Any answer other than Yes leaves the window open and does nothing more.
		if(SingletonMonoBehaviour<SysPopManager>.Instance.GetResult() != SysPop.RESULT.BTN_YES)
		{
			yield break;
		}
		GHData.Doc.MenuSet();

		OpenJewelShop();
		yield break;
	}

	//[NW]アバター購入を通知（TapjoyにLock状態も送る処理あり)
	private IEnumerator CommAvatarBuy()
	{
		int id = StringConvert.GetSym2Int(GHData.Doc.AvatarSetIDSelect(), "AVT_S_", 0);

		NWAvatarBuy nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWAvatarBuy>();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep();
		nw.Connect(id);
		while(!nw.isDone())
		{
			yield return 0;
		}
		// On error the window stays open after the popup closes, and no data is changed.
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(), NetWorkSysPopStep.SYSPOP_KIND.CLOSE))
		{
			while(nwpop.IsSysPopShow())
			{
				yield return 0;
			}

			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarBuy>();
			yield break;
		}

		SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatarHome(TapjoyManager.EventKind.HOME_AVATAR_BUY,GHData.Doc.AvatarSetIDSelect());//	Tapjoy(Event) Lock解除

		//通信によるデータ変更をデータ上に反映
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().SetData_Avatar(nw);
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataAvatar>().SetData_Buy(nw);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAvatarBuy>();	//通信済みの通信クラスを削除
		// The plate is marked sold out before OnTapClose clears the selected set id.
		SetPlatePurchased();

		OnTapClose();
	}
}
