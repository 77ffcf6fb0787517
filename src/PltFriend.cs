/*
 * Friend list plate that shows a friend's name, a profile icon that may arrive later, and a check
 * mark for selection. OnInit finds the child sprites, looks up the friend data by ID and shortens
 * long names. Update then retries the icon until a texture is available, and re-reads the check
 * state from the shared friend data every frame. Tapping flips the check and writes it back
 * through SetCheck, or through SetCheck_Only when the list type is CollectionPresent.
 */
using UnityEngine;

public class PltFriend : PlateBase
{
	/// <summary>ID</summary>
	private string m_Id;
	/// <summary>Data</summary>
	private MenuDataFriend.Friend m_Data;

	/// <summary>表示Sprite FB画像</summary>
	UI2DSprite m_SprIcon;
	/// <summary>表示Sprite チェック</summary>
	UISprite m_SprCheck;

	/// <summary>FB画像取得完了フラグ</summary>
	private bool m_IsIcon;

	/// <summary>孫リストでのSprite名</summary>
	private readonly string[] SprName = new string[]{"gift_icon_01", "gift_icon_02"};


	/// <summary>起動時呼び出し</summary>
	protected override void Awake()
	{
		base.Awake();

		m_IsIcon = false;
	}

	/// <summary>毎フレーム更新</summary>
	private void Update()
	{
		if (m_Data == null) { return; }
		if (m_SprIcon == null) { return; }
		if (m_SprCheck == null) { return; }

		//★FBのデータは取得できたときに必ず表示する
		UpdateFBIcon(m_Id, m_Data.IconUrl);

		//選択がかわっていたら反映させたいので
		m_Data.IsCheck = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindData(m_Id).IsCheck;
		// Sprite name index 1 shows the checked state and index 0 the unchecked one.
		if (m_Data.IsCheck) {
			m_SprCheck.spriteName = SprName[1];
		} else {
			m_SprCheck.spriteName = SprName[0];
		}
	}


	/// <summary>初期化処理</summary>
	public void OnInit(string id)
	{
		if (m_SprIcon == null) {
			GameObject pic = this.gameObject.transform.FindChild("Background/SprIcon").gameObject;
			m_SprIcon = pic.GetComponent<UI2DSprite>();
		}

		if (m_SprCheck == null) {
			GameObject check = this.gameObject.transform.FindChild("Background/SprCheck").gameObject;
			m_SprCheck = check.GetComponent<UISprite>();
		}

		// Clearing the flag lets a reused plate load the icon of the new friend.
		m_IsIcon = false;
		m_SprIcon.gameObject.SetActive(false);

		m_Data = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().FindData(id);

		m_IsIcon = false;
		m_Id = id;

		if (m_Data != null) {
			//名前
			if (m_Data.Name.Length > 12) {
				m_Data.Name = m_Data.Name.Remove(12);
				m_Data.Name = m_Data.Name + "…";
			}

			SetLabelText("LblName", m_Data.Name);
		}

		if (m_ButtonList != null) {
			ButtonBase xButton = this.gameObject.GetComponent<ButtonBase>();
			// Binds OnTapPlate to the button found under this plate's own object name.
			SetBtnLink(this.gameObject.name, OnTapPlate, xButton.IsSysPopShow, false);
			BtnInitEnd();
		}
	}

	/// <summary>FB画像取得処理</summary>
	private void UpdateFBIcon(string id, string url)
	{
		if (id == null) { return; }
		if (url == null) { return; }
		if (m_SprIcon == null) { return; }
		// Once an icon has been applied, Update stops fetching it.
		if (m_IsIcon) { return; }

		Texture2D tex = SingletonMonoBehaviour<FacebookIconManager>.Instance.GetTexture(id, url);
		// A null texture means it is not ready yet, and the next Update tries again; the sprite
		// spans the whole texture with its pivot at the bottom-left corner.
		if (tex != null) {
			//テクスチャを生成する
			Sprite sprite = Sprite.Create(
				tex,
				new Rect(0f, 0f, tex.width, tex.height),
				new Vector2(0.0f, 0.0f));

			m_SprIcon.sprite2D = sprite;
			m_SprIcon.gameObject.SetActive(true);
			m_IsIcon = true;
		}
	}

	/// <summary>タップ</summary>
	public void OnTapPlate()
	{
		m_Data.IsCheck = !m_Data.IsCheck;
		if (GHData.Doc.IsFriendListType() != GHData.FriendListType.CollectionPresent) {
			SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetCheck(m_Id, m_Data.IsCheck);
			return;
		}
		
		//　レアカードプレゼントの場合は全員チェックを一度外す処理をします
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriend>().SetCheck_Only(m_Id, m_Data.IsCheck);
	}
}
