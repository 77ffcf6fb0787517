/*
 * Shows the user's tickets as current/max and, while below the maximum, a recovery timer built
 * from the seconds that Get_RecTime returns. The child references are looked up on the first
 * Update and then cached.
 */
using UnityEngine;

public class BtnTicket : MonoBehaviour
{
    private GameObject m_SprTime;
    private UILabel m_LblTime;
    private UILabel m_LblNum;

    private void Start()
    {
    }

    private void Update()
    {
        if (m_SprTime == null)
        {
            m_SprTime = gameObject.transform.FindChild("SprTime").gameObject;
        }

        if (m_LblTime == null)
        {
            // m_SprTime has to be found first, because LblTime is searched for under it.
            GameObject obj = m_SprTime.transform.FindChild("LblTime").gameObject;
            m_LblTime = obj.GetComponent<UILabel>();
        }

        if (m_LblNum == null)
        {
            GameObject obj = gameObject.transform.FindChild("LblNum").gameObject;
            m_LblNum = obj.GetComponent<UILabel>();
        }

        MenuDataUser.User udat = MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().GetData();


        m_LblNum.text = udat.Ticket_Now.ToString() + "/" + udat.Ticket_Max.ToString();

        if (udat.Ticket_Now < udat.Ticket_Max)
        {
            m_SprTime.SetActive(true);

            int rt = MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().Get_RecTime();

            // The seconds are split into zero-padded minutes and seconds, so 125 gives "02:05".
            m_LblTime.text = string.Format("{0:D2}", rt / 60) + ":" + string.Format("{0:D2}", rt % 60);
        }
        else
        {
            m_SprTime.SetActive(false);
        }
    }
}
