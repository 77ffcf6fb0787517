/*
 * Fills one message-list plate, showing either a mail entry or a friend message depending on the
 * flag passed to OnInit. OnInit stores the id and flag, then fills the labels, icon sprite and
 * atlas, the new marker and the active button label from the matching menu data. OnEventInit wires
 * the BtnGet button to OnTapPlate. OnTapPlate records the selected message and, for friend
 * messages, the collection item and read state, before invoking SelectMessage. For friend messages
 * Update hides the new marker once the data is no longer new.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using static GHData;

/// <summary>
/// メールプレート操作クラス
/// </summary>
public class PltMessageBox : PlateBase
{
    /// <summary>
    /// Invoked at the end of every OnTapPlate, so it must be assigned before the plate is tapped.
    /// </summary>
    public EventDelegate.Callback SelectMessage;
    /// <summary>
    /// Index 0 holds the fixed icons, index 1 the collection sprites for friend requests, and other
    /// icons use the atlas number from GetIconData.
    /// </summary>
    public System.Collections.Generic.List<UIAtlas> m_AtlasList;
	
    private string m_Id;
    /// <summary>
    /// True takes the MenuDataMessage path and false the friend-message path in OnInit, Update and
    /// OnTapPlate.
    /// </summary>
    private bool m_Type;	// true:mail , false:保管
    private UISprite m_SprIcon;
    private GameObject m_SprShadow;
    private GameObject m_SprEx;
    /// <summary>
    /// Shown only for NORIKAE friend messages; every other init hides it.
    /// </summary>
    private GameObject m_LblHelp;
    /// <summary>
    /// Built by InitFriendMessage and used by OnTapPlate to find the collection item.
    /// </summary>
    private string m_CIID;

    /// <summary>
    /// SetBtnLabel picks one of these prefixes by index and shows only the labels that start with
    /// it.
    /// </summary>
    private readonly string[] btnname = new string[]{
        "LabelMessage",
        "LabelDelete",
        "LabelFriend",
    };

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        //パネル初期化（Activeを切った状態の物にかけても無駄）
        base.Awake();

        // SprShadow and LblHelp are children of the icon, so they are searched from its object.
        GameObject obj = transform.FindChild("base/SprIcon").gameObject;
        m_SprIcon = obj.GetComponent<UISprite>();
        m_SprEx = transform.FindChild("base/SprEx").gameObject;
        m_SprShadow = obj.transform.FindChild("SprShadow").gameObject;
        m_LblHelp = obj.transform.FindChild("LblHelp").gameObject;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Only friend messages whose marker is still shown and whose id is not empty are polled;
        // once the marker is hidden, no more lookups run.
        if (m_Type)
        {
            return;
        }
        if (!m_SprEx.activeSelf)
        {
            return;
        }
        if (m_Id.Equals(string.Empty))
        {
            return;
        }
        // The marker turns off as soon as IsNew is cleared, for example by ReadMail in OnTapPlate.
        bool nw = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(m_Id).IsNew;
        m_SprEx.SetActive(nw);
    }

    /// <summary>
    /// プレート初期化
    /// </summary>
    /// <param name="id">id</param>
    /// <param name="type">タイプ 0:mail 1:保管</param>
    public void OnInit(string id, bool type)
    {
        m_Id = id;
        m_Type = type;
        if (m_Type)
        {
            InitMessage();
        }
        else
        {
            InitFriendMessage();
        }
    }

    /// <summary>
    /// プレート初期化
    /// </summary>
    private void InitMessage()
    {
        MenuDataMessage.Message mesItem = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataMessage>().FindData(m_Id);
        SetLabelText("LblInfo", mesItem.Info);
        SetLabelText("LblLimit", "保管期限:" + mesItem.DeadLine + "まで");
        m_LblHelp.SetActive(false);
        // The message label is shown first; the COLLECTION case switches to the delete label.
        SetBtnLabel(0);

		// COLLECTION uses a fixed 96×96 icon from atlas 0 without shadow; every other type is
		// mapped to an IconType and resolved by GetIconData.
		switch (mesItem.Type)
		{
			case NWMessageList.PresentType.COLLECTION:
				SetBtnLabel(1);
				m_SprIcon.atlas = m_AtlasList[0];
                m_SprIcon.spriteName = "unei_icon";
                m_SprIcon.width = 96;
                m_SprIcon.height = 96;
                m_SprShadow.SetActive(false);
				break;
			default:
				// Types not listed below leave type at 0 before the cast.
				int type = 0;
				switch (mesItem.Type)
				{
					case NWMessageList.PresentType.GOLD: type = (int)IconType.GOLD; break;
					case NWMessageList.PresentType.COIN: type = (int)IconType.JEWEL; break;
					case NWMessageList.PresentType.BALL: type = (int)IconType.BALL; break;
					case NWMessageList.PresentType.TICKET: type = (int)IconType.TICKET; break;
					case NWMessageList.PresentType.ITEM: type = (int)IconType.ITEM; break;
					case NWMessageList.PresentType.COLLECTION: type = (int)IconType.COLLECTION; break;
					case NWMessageList.PresentType.AVATAR: type = (int)IconType.AVATAR; break;
				}
				IconData spr = Doc.GetIconData((IconType)type, string.Empty, mesItem.ItemID);
				m_SprIcon.spriteName = spr.SpriteName;
				m_SprIcon.atlas = m_AtlasList[spr.AtlasNo];
                // Width and height come from the icon's Size_96 entry.
                m_SprIcon.width = (int)spr.Size[(int)IconSize.Size_96].x;
                m_SprIcon.height = (int)spr.Size[(int)IconSize.Size_96].y;
                // The shadow is shown only for jewel icons, which COIN maps to.
                m_SprShadow.SetActive(type.Equals((int)IconType.JEWEL));
				break;
		}

        m_SprEx.SetActive(mesItem.IsNew);
    }

    /// <summary>
    /// プレート初期化
    /// </summary>
    private void InitFriendMessage()
    { 
        MenuDataFriendMessage.FriendMessage mesItem = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().FindData(m_Id);
        // The id is zero-padded to three digits; e.g. 7 gives "CI_007" and 1234 gives "CI_1234".
        m_CIID = string.Format("CI_{0:000}", mesItem.ClctitemID);
        SetLabelText("LblInfo", mesItem.Message);
        SetLabelText("LblLimit", "保管期限:" + mesItem.Deadline + "まで");
        m_LblHelp.SetActive(false);
        m_SprShadow.SetActive(false);
        SetBtnLabel(2);

        string sprName = string.Empty;
        // Other message types leave the sprite name empty and keep the current atlas.
        switch (mesItem.MessageType)
        {
            case (int)NWFriendMessage.MessageType.ONEDARI:
                m_SprIcon.atlas = m_AtlasList[1];
                sprName = GHData.Doc.CollectionSpriteName(mesItem.ClctitemID);
                break;
            case (int)NWFriendMessage.MessageType.NORIKAE:
                m_SprIcon.atlas = m_AtlasList[0];
                sprName = "start_title_appli_04";
                m_LblHelp.SetActive(true);
                break;
        }

        m_SprIcon.spriteName = sprName;
        m_SprIcon.width = 96;
        m_SprIcon.height = 96;

        m_SprEx.SetActive(mesItem.IsNew);
    }


    /// <summary>
    /// タップイベント初期化
    /// </summary>
    /// <param name="calls">推奨外</param>
    /// <param name="val">推奨外</param>
    public void OnEventInit(EventDelegate.Callback calls = null, ButtonBase.valid val = null)
    {
        // Only buttons named BtnGet get events; OnTapPlate is added before the optional callback,
        // and the validity check is set only when one is given.
        if (null != m_ButtonList)
        {
            foreach (ButtonBase btn in m_ButtonList)
            {
                if (!btn.name.Equals("BtnGet"))
                {
                    continue;
                }
                btn.AddOnTapEvent(OnTapPlate);
                if (calls != null)
                {
                    btn.AddOnTapEvent(calls);
                }
                if (val != null)
                {
                    btn.SetValidEvent(val);
                }
            }
            BtnInitEnd();
        }
    }

    /// <summary>
    /// プレートボタンラベルの表示非表示変更
    /// </summary>
    /// <param name="index">設定ID</param>
    private void SetBtnLabel(int index)
    {
        // Without a label list nothing is changed.
        if (null == m_LabelList)
        {
            return;
        }
        foreach (UILabel lbl in m_LabelList)
        {
            // Labels whose names do not start with "Label" are left untouched.
            if (!lbl.name.StartsWith("Label"))
            {
                continue;
            }
            // For example, index 1 shows labels starting with "LabelDelete" and hides
            // "LabelMessage" and "LabelFriend".
            if (!lbl.name.StartsWith(btnname[index]))
            {
                lbl.gameObject.SetActive(false);
                continue;
            }
            lbl.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// プレートタップイベント
    /// </summary>
    public void OnTapPlate()
    {
        GHData.Doc.MessageSet(m_Id);
        if (!m_Type)
        {
            TsvRecCollectionItem cItem = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>(false).Find(m_CIID);
            // Series and item are stored only when the collection item exists.
            if (null != cItem)
            {
                GHData.Doc.CollectionSeriesSet(cItem.CollectionSeriesID);
                GHData.Doc.CollectionItemSet(m_CIID);
            }
            // An active marker means the message is still unread, so it is marked read and the
            // user's message counter is decremented once; Update then hides the marker.
            if (m_SprEx.activeSelf)
            {
                SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataFriendMessage>().ReadMail(m_Id);
                SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().MessageCoop_Dec();
            }
        }
        SelectMessage();
    }
}
