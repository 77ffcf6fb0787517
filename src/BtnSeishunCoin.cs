/*
 * Each frame writes the user's SeishunCoin count into the child label LblNum, which is looked up
 * on the first Update and then cached.
 */
using UnityEngine;

public class BtnSeishunCoin : MonoBehaviour
{
    private UILabel m_LblNum;

    private void Start()
    {
    }

    private void Update()
    {
        if (m_LblNum == null)
        {
            GameObject obj = gameObject.transform.FindChild("LblNum").gameObject;
            m_LblNum = obj.GetComponent<UILabel>();
        }


        m_LblNum.text = MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().SeishunCoin().ToString();
    }
}
