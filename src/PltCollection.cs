/*
 * Shows one collection-series plate: its title, reward icon, and the SprEx and SprComplete markers
 * derived from the series' CompFlag. OnInit computes the two marker flags and the icon, and
 * OnEnable reapplies the flags when the plate is shown again. While both flags are set, Update
 * keeps polling the flag and hides SprEx once it is no longer 1. A tap stores the series id in
 * GHData.Doc and calls OpenWinCollection.
 */
using UnityEngine;
using System.Collections.Generic;

public class PltCollection : PlateBase
{
    public EventDelegate.Callback OpenWinCollection;

    private string m_Id;
    private int CSID;

    private UISprite m_SprReward;

    private GameObject m_SprShadow;
    private GameObject m_SprEx;
    private GameObject m_SprComplete;

    /// <summary>
    /// Stored marker visibility, kept so OnEnable can restore it after the plate has been hidden.
    /// </summary>
    private bool m_ExVisible;
    private bool m_CompVisible;

    public List<UIAtlas> m_AtlasList;

    protected override void Awake()
    {
        base.Awake();

        // Inactive children are included so hidden markers are still found; sprites are matched by
        // exact name.
        UISprite[] SprList = gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < SprList.Length; ++i)
        {
            if (SprList[i].name.Equals("SprReward"))
            {
                m_SprReward = SprList[i];
            }

            if (SprList[i].name.Equals("SprEx"))
            {
                m_SprEx = SprList[i].gameObject;
            }

            if (SprList[i].name.Equals("SprComplete"))
            {
                m_SprComplete = SprList[i].gameObject;
            }

            if (SprList[i].name.Equals("SprShadow"))
            {
                m_SprShadow = SprList[i].gameObject;
            }
        }
    }

    private void OnEnable()
    {
        m_SprEx.SetActive(m_ExVisible);
        m_SprComplete.SetActive(m_CompVisible);
    }

    /// <summary>
    /// Polls only while both markers are shown, that is while the flag was 1; once the flag
    /// changes, for example after WinCollection calls CompFlagInc on this series, SprEx is hidden
    /// for good.
    /// </summary>
    void Update()
    {
        if (!m_CompVisible)
        {
            return;
        }

        if (!m_ExVisible)
        {
            return;
        }

        int flag = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().CompFlag(CSID);
        if (flag != 1)
        {
            m_ExVisible = false; 
            m_SprEx.SetActive(m_ExVisible);
        }

    }

    public void OnInit(string id)
    {
        m_Id = id;
        CSID = StringConvert.GetSym2Int(m_Id, "CS_", 0);
        
        TsvRecCollectionSeries dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblCollectionSeries, TsvRecCollectionSeries>().Find(id);
        int flag = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataClctList>().CompFlag(CSID);
        

        SetLabelText("LblTitle", dt.Name);
        
        m_ExVisible = false;
        m_CompVisible = false;
        // Flag 0 or less shows neither marker, 1 shows both, and 2 or more shows only SprComplete.
        if (flag >0 )
        {
            m_CompVisible = true;
            if (flag == 1)
            {
                m_ExVisible = true;
            }
        }

        //グラフィック
        int iconType = StringConvert.GetSym2Int(dt.TypeID, "PC_", 0);
        // The reward type number parsed from the "PC_" TypeID is mapped to an icon type; a number
        // not listed is passed on unchanged.
        switch ((NWEventList.RewardType)iconType)
        {
            case NWEventList.RewardType.GOLD: iconType = (int)GHData.IconType.GOLD; break;
            case NWEventList.RewardType.COIN: iconType = (int)GHData.IconType.JEWEL; break;
            case NWEventList.RewardType.BALL: iconType = (int)GHData.IconType.BALL; break;
            case NWEventList.RewardType.TICKET: iconType = (int)GHData.IconType.TICKET; break;
            case NWEventList.RewardType.ITEM: iconType = (int)GHData.IconType.ITEM; break;
        }

        GHData.IconData IcoDt = GHData.Doc.GetIconData((GHData.IconType)iconType, dt.ItemID, 0);
        m_SprReward.spriteName = IcoDt.SpriteName;
        // m_AtlasList must hold an atlas at the icon's AtlasNo index.
        m_SprReward.atlas = m_AtlasList[IcoDt.AtlasNo];
        m_SprReward.width = (int)IcoDt.Size[(int)GHData.IconSize.Size_64].x;
        m_SprReward.height = (int)IcoDt.Size[(int)GHData.IconSize.Size_64].y;


        // The shadow is shown only for the JEWEL icon, which the COIN reward maps to.
        m_SprShadow.SetActive(iconType.Equals((int)GHData.IconType.JEWEL));

        m_SprEx.SetActive(m_ExVisible);        
        m_SprComplete.SetActive(m_CompVisible);


        // The tap handler is linked only when the plate has buttons.
        if (m_ButtonList != null)
        {
            SetBtnLink(gameObject.name, OnTapPlate);
            BtnInitEnd();
        }
    }

    /// <summary>
    /// ListCollection calls this with a null tap callback and ValWinActiveCheck as the validity
    /// check.
    /// </summary>
    public void SetEvent(EventDelegate.Callback tapcall, ButtonBase.valid valcall)
    {
        SetBtnLink(gameObject.name, tapcall, valcall);
    }

    public void OnTapPlate()
    {
        GHData.Doc.CollectionSeriesSet(m_Id);
        OpenWinCollection();
    }


}   
