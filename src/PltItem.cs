/*
 * Renders one item plate and routes its tap by the BtnType given to OnInit. OnInit looks up the
 * item, fills the name, level, info and count labels from the tables, and in GameMain applies the
 * avatar level bonus and the not-usable overlay. Update re-reads the item every frame to keep the
 * count and overlays current. ValPlate decides from type, tutorial state, overlay and stock
 * whether a tap is allowed. OnTapPlate stores the id in GHData.Doc and invokes SelectBuy,
 * SelectPowerUp or SelectUse.
 */
using System;
using UnityEngine;

/// <summary>
/// アイテムプレート 
/// </summary>
public class PltItem : PlateBase
{
	/// <summary>
	/// ボタン種類設定用のタイプ。.
	/// </summary>
	public enum BtnType {
		/// <summary>
		/// Default type: Update hides both overlays for it and ValPlate returns false.
		/// </summary>
		NoBtn,
		Buy,		// 購入.
		PowerUp,	// 強化.
		Use,		// 使用.
	};

	[SerializeField]
	private BtnType m_Type = BtnType.NoBtn; //エディタで設定するのはやめましょう。
	public EventDelegate.Callback SelectBuy = null;
	public EventDelegate.Callback SelectPowerUp = null;
	public EventDelegate.Callback SelectUse = null;

	private ButtonBase m_BtnPlate = null; // プレートボタン
	/// <summary>
	/// Empty until OnInit, and Update does nothing while it is empty.
	/// </summary>
	private string m_Id; // アイテムID
	private UISprite m_SprIcon;
	private GameObject m_SprNotUse;
	private GameObject m_BtnDummy;
	private GameObject m_LblNum;
	/// <summary>
	/// Last drawn count, so the label is rewritten only when the stock changes.
	/// </summary>
	private int m_num;
	/// <summary>
	/// True only for the tutorial's forced item when TutoInit shows the arrow. During the use-item
	/// step ValPlate returns this value.
	/// </summary>
	private bool m_Tuto;
	private bool IsPowerUp;
	/// <summary>
	/// Held count. Buy is refused at 99 or more, and Use falls back to SelectBuy at 0 or less.
	/// </summary>
	private int IsItemHave;

	/// <summary>
	/// Index 0 is the normal plate sprite. Index 1 is used in GameMain for the item matching
	/// GetKakinItemID.
	/// </summary>
	private readonly string[] btnname = new string[] { "ItemBuy1", "ItemBuy2" }; // ボタン画像名.

	protected override void Awake() {
		base.Awake();
		this.m_Id = string.Empty;
		this.m_num = 0;
		// The child paths are fixed, so the prefab must contain them or Awake throws.
		GameObject icon = this.transform.FindChild("BtnItem/SprIcon").gameObject;
		this.m_SprIcon = icon.GetComponent<UISprite>();
		this.m_SprNotUse = this.transform.FindChild("BtnItem/SprNotUse").gameObject;
		this.m_BtnDummy = this.transform.FindChild("BtnDummy").gameObject;
		this.m_BtnPlate = this.gameObject.GetComponent<ButtonBase>();
		this.m_LblNum = icon.transform.FindChild("LblNum").gameObject;
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	private void Update() {
		if(this.m_Id.Equals(string.Empty)){
			return;
		}
		int itemid = StringConvert.GetSym2Int(this.m_Id, "I_", 0);
		MenuDataItem.Item item = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(itemid);
		if(item == null){
			return;
		}
		if(item.Num != this.m_num){
			this.SetLabelText("LblNum", item.Num.ToString());
			this.m_LblNum.SetActive( item.Num > 0);
		}
		this.IsItemHave = item.Num;
		this.m_num = item.Num;
		if( this.m_Type == BtnType.NoBtn ){
			if( this.m_BtnDummy != null ){
				this.m_BtnDummy.SetActive(false);
			}
			if( this.m_SprNotUse != null ){
				this.m_SprNotUse.SetActive(false);
			}
		}else{
			// リストが開いているか判定する
			bool open = SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>();
			if(!open){
				if( this.m_BtnDummy != null ){
					this.m_BtnDummy.SetActive( ! this.ValPlate() );
				}
				if( this.m_SprNotUse != null ){
					this.m_SprNotUse.SetActive(this.m_BtnDummy.activeSelf);
				}
			}else{
				if( this.m_BtnDummy != null ){
					this.m_BtnDummy.SetActive(true);
				}
				if( this.m_SprNotUse != null ){
					this.m_SprNotUse.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// プレート初期化.
	/// </summary>
	public void OnInit(string id, BtnType type)
	{
		this.m_Type = type;
		this.m_Tuto = false;
		int itemid = StringConvert.GetSym2Int(id, "I_", 0);
		MenuDataItem.Item item = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataItem>().FindData(itemid);
		// With no data for the item, the labels are blanked but the id is kept, so Update can show
		// the count once data exists.
		if(item == null){
			this.m_Id = id;
			this.SetLabelText("LblName", string.Empty);
			this.SetLabelText("LblLv", string.Empty);
			this.SetLabelText("LblInfo", string.Empty);
			this.SetLabelText("LblNum", string.Empty);
			this.m_LblNum.SetActive(false);
			return;
		}
		TsvRecItem item_tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItem, TsvRecItem>().Find(id);
		// The maximum level is the number of level-up rows for this id.
		int maxlv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelUp, TsvRecItemLevelUp>().FindItemID(id).Count;
		int lv = item.Lv;
		// In GameMain the avatar bonus raises the displayed level, capped at maxlv: stored 3 plus
		// bonus 2 with maxlv 4 shows level 4.
		if(SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain")) {
			lv += SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkAvatar.GetAvatarAffect_014();
			if(lv > maxlv){
				lv = maxlv;
			}
		}
		TsvRecItemLevelParam param = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblItemLevelParam, TsvRecItemLevelParam>()
			.FindItemIDAndLevel(id, lv);
		this.m_Id = id;
		this.m_num = item.Num;
		// The text is LvInterval plus the number, replaced by LvFirst at level 1 and by LvLast at
		// maxlv or above. When maxlv is 1, LvLast wins because it is checked second.
		string levelText = item_tsv.LvInterval + lv.ToString();
		if(lv == 1){
			levelText = item_tsv.LvFirst;
		}
		if(lv >= maxlv){
			levelText = item_tsv.LvLast;
		}
		this.SetLabelText("LblName", item_tsv.Name);
		this.SetLabelText("LblLv", levelText);
		this.SetLabelText("LblInfo", param.Message);
		this.SetLabelText("LblNum", item.Num.ToString());
		this.m_SprIcon.spriteName = GHData.Doc.ItemSpriteName(string.Empty, item.ID);
		this.m_BtnPlate.SetBtnSprite(this.btnname[0]);
		this.m_BtnPlate.SetBtnSprite_Disable(this.btnname[0]);
		this.m_LblNum.SetActive(item.Num > 0);
		this.IsPowerUp = true;
		// Uses the stored level, not the bonus-raised one.
		if( item.Lv >= maxlv && this.SelectUse == null ){
			this.IsPowerUp = false;
		}

		// Binds this object's own named button to OnTapPlate, gated by ValPlate.
		if(this.m_ButtonList != null){
			this.SetBtnLink(this.name, this.OnTapPlate, this.ValPlate, true);
			this.BtnInitEnd();
		}

		// The mark is cleared first and set again only in GameMain for an invalid or already used
		// item.
		this.m_SprNotUse.SetActive(false);
		if(!SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain")) {
			return;
		}
		if((int)SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetKakinItemID() == itemid){
			this.m_BtnPlate.SetBtnSprite(this.btnname[1]);
			this.m_BtnPlate.SetBtnSprite_Disable(this.btnname[1]);
		}
		if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.IsItemInvalid(itemid) ||
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkUI.IsItemUsed(itemid)) {
			this.m_SprNotUse.SetActive(true);
		}
	}

	// チュートリアル時に個別で初期化する
	public void TutoInit(bool arrow = true)
	{
		// Only the tutorial's forced item changes. It gets the cursor and m_Tuto only when arrow
		// is true, but in both cases its count is hidden, so a Use tap goes to SelectBuy.
		this.m_Tuto = false;
		if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetForceItem() != null &&
			this.m_Id.Equals(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.GetForceItem()) ){
			ButtonBase btnItem = this.gameObject.GetComponent<ButtonBase>();
			if(arrow){
				GHData.Doc.ArrowTypeSet(GameArrow.ArrowType.GAME_ItemSelect);
				SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.SetCursorUI(btnItem);
				this.m_Tuto = true;
			}
			this.IsItemHave = 0;
			this.m_LblNum.SetActive(false);
		}
	}

	/// <summary>
	/// プレートタップ時の処理.
	/// </summary>
	public void OnTapPlate()
	{
		
		// Buy marks MenuSet only while another window is open, and Use always marks it. A Use
		// plate with no stock or a hidden count goes to SelectBuy, and NoBtn does nothing.
		switch(this.m_Type){
		case BtnType.Buy:
			GHData.Doc.ItemSet(this.m_Id);
			if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive()){
				GHData.Doc.MenuSet();
			}
			this.SelectBuy.Invoke();
			break;
		case BtnType.PowerUp:
			GHData.Doc.ItemSet(this.m_Id);
			this.SelectPowerUp.Invoke();
			break;
		case BtnType.Use:
			GHData.Doc.ItemSet(this.m_Id);
			GHData.Doc.MenuSet();
			if( this.IsItemHave <= 0 || ! this.m_LblNum.activeSelf ){
				this.SelectBuy.Invoke();
				break;
			}
			this.SelectUse.Invoke();
			break;
		}
	}

	/// <summary>
	/// ボタン連結チェック用.
	/// </summary>
	/// <returns>ウィンドウ表示時に、falseを返す.</returns>
	public bool ValPlate()
	{
		// A tutorial message window blocks every plate type.
		if( SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<WinTutorialMessage>() ){
			return false;
		}

		switch(this.m_Type){
		case BtnType.Buy:
			// In the GameMain tutorial a permitted item is always allowed, and during the use-item
			// step only the plate flagged by TutoInit is.
			if( AppData.Doc.IsTutorial() && SingletonMonoBehaviour<SceneManager>.Instance.m_NowScene.Equals("GameMain") ){
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() ){
					return true;
				}
				// チュートリアル中はアイテム選択できない
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem() ){
					return this.m_Tuto;
				}
			}
			if( this.m_SprNotUse.activeSelf ){
				return false;
			}
			if( this.IsItemHave >= 99 ){
				return false;
			}
			return true;
		case BtnType.PowerUp:
			return this.IsPowerUp;
		case BtnType.Use:
			// 使用できないアイテムの場合は、選択不可
			if( this.m_SprNotUse.activeSelf ){
				return false;
			}
			// チュートリアル中はアイテム選択できない
			if( AppData.Doc.IsTutorial() ){
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsPermitItem() ){
					return true;
				}
				// チュートリアル中はアイテム選択できない
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkTutorial.IsUseItem() ){
					return this.m_Tuto;
				}
			}
			return true;
		}
		return false;
	}
}
