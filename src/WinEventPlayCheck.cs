/*
 * Confirmation window before an event stage starts. It shows the selected area's name, a fixed
 * cost of one jewel and the ticket count from the matching event record (0 when none), and checks
 * the player's SeishunCoin on start.
 */
using UnityEngine;

public class WinEventPlayCheck : MenuBase
{
    public EventDelegate.Callback GameStart;

    /// <summary>
    /// Set once a start is accepted; ValStart returns its negation, so every button is disabled
    /// after the first start.
    /// </summary>
    private bool IsSelect;

    protected override void Start()
    {
        IsSelect = false;

        base.Start();

        SetSyspopCheck();
        SetAllBtnLink(ValStart);
        SetBtnLink("BtnStart", OnTapStart);

        OnOpen();

        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        int Area = StringConvert.GetSym2Int(GHData.Doc.AreaSelect() ,"area_",0);
        int Lv = GHData.Doc.AreaLevelSelect();
        // IsEvent is true when IsEventType() equals 0.
        bool IsEvent = GHData.Doc.IsEventType().Equals(0);

        TsvRecStageList[] dt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList, TsvRecStageList>().FindArea(GHData.Doc.AreaSelect());
        MenuDataEvent.Event EvRec = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataEvent>().FindData_Lv(Area, Lv, IsEvent);

        // The title comes from the first stage row of the area and is set only when the area has
        // at least one row.
        if (dt.Length > 0)
        {
            SetAllLabelText("LblTitle",dt[0].AreaName);
        }
        
        if (EvRec != null)
        {
            SetLabelText("LblJewel", "[ff0000]×1");
            SetLabelText("LblTicket", "[ff0000]×"+EvRec.TicketNum);
        }
        else
        {
            SetLabelText("LblJewel", "[ff0000]×1");
            SetLabelText("LblTicket", "[ff0000]×0");
        }
    }

    void Update()
    {
        AndroidEscape();
    }

    public override void OnTapClose()
    {
        // Closing schedules WinAreaDetail to open again through DeleyOpen.
        SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinAreaDetail>();
        base.OnTapClose();
    }

    public void OnTapStart()
    {
        MenuDataUser.User userdt = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();

        // Below one coin, a shortage popup is shown and base.OnTapClose is called directly,
        // skipping the override so WinAreaDetail is not scheduled.
        if (userdt.SeishunCoin < 1)
        {
            SingletonMonoBehaviour<SysPopManager>.Instance.Show(TextUtility.ID.JEWEL_SHORTAGE);
            base.OnTapClose();
        }
        else
        {
            IsSelect = true;
            GameStart(); 
        }
    }

    public bool ValStart()
    {
        return !IsSelect;
    }
}
