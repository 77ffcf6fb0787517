/*
 * Shows one collection item as a button: Awake caches the item sprite and count label under
 * "btnSprCollection", OnInit fills them for an item id from the item table and the owned-item
 * data, and a tap stores that id in GHData.Doc before calling OpenWindow.
 */
using UnityEngine;

public class BtnCollection : PlateBase
{
    public EventDelegate.Callback OpenWindow;

    public ButtonBase.valid IsEnable;

    private UISprite m_SprItem;
    private GameObject m_LblNum;
    private string m_Id;

    protected override void Awake()
    {
        base.Awake();
        GameObject LblObj = gameObject.transform.FindChild("btnSprCollection/SprItem").gameObject;
        m_SprItem = LblObj.GetComponent<UISprite>();
        m_LblNum = transform.FindChild("btnSprCollection/LblNum").gameObject;
    }

    public void OnInit(string id)
    {
        m_Id = id;

        // When m_LabelList is still null, OnInit runs Awake itself, so the sprite and label fields
        // are set before they are used below.
        if (m_LabelList == null)
        {
            Awake();
        }

        TsvRecCollectionItem dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionItem, TsvRecCollectionItem>().Find(id);
        m_SprItem.spriteName = GHData.Doc.CollectionSpriteName(dt.GraphicID);

        // The same "CI_" id is turned into the integer key that the owned-item data is searched
        // by.
        int ciid = StringConvert.GetSym2Int(id, "CI_", 0);
        MenuDataClctItem.ClctItem ciDt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctItem>().FindData(ciid);
        int num = ciDt.Num;
        // The displayed count is capped at 99, so 150 copies show "99"; the label is hidden when
        // the count is 0 or less.
        if (num>99)
            num = 99;
        SetLabelText("LblNum", num.ToString());
        m_LblNum.SetActive(num > 0);

        if (m_ButtonList != null)
        {
            SetBtnLink(gameObject.name, OnTapItemButton);
            // A second link call on the same button adds IsEnable as its validity check, only when
            // one was supplied.
            if (IsEnable != null)
            {
                SetBtnLink(gameObject.name, null, IsEnable);
            }

            BtnInitEnd();
        }
    }  

    public void OnTapItemButton()
    {
        GHData.Doc.CollectionItemSet(m_Id);
        OpenWindow();
    }
}
