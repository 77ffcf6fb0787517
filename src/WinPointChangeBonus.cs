/*
 * Lists the point-change bonuses as plates in a grid. Each open reads the bonus array from
 * MenuDataNorikae, creates plates from PlatePrefab as needed, initialises and shows them, hides
 * the extras and repositions the grid. Start runs PlateInit and then OnOpen, which runs it again,
 * but the second pass finds the list already built and creates nothing new. Each open also
 * increments the user's message count, and OnEnable plays a fanfare jingle.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinPointChangeBonus : MenuBase
{
    public UIGrid Grid;
    public GameObject PlatePrefab;

    private List<PltPointChangeBonus> m_PltList;

    protected override void Start()
    {
        base.Start();

        SetSyspopCheck();
        PlateInit();
        OnOpen();

        BtnInitEnd();
    }

    protected override void OnOpen()
    {
        MenuDataManager.Instance.GetMenuDataClass<MenuDataUser>().Message_Inc();

        PlateInit();
    }

    private void OnEnable()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayJingle("JG_Fanfare", 0.5f);
    }

    private void Update()
    {
        AndroidEscape();
    }

    private void PlateInit()
    {
        MenuDataNorikae.NorikaeBonus[] bonus = MenuDataManager.Instance.GetMenuDataClass<MenuDataNorikae>().Bonus();

        // A null first entry is treated as no bonus data, and the plates are left unchanged.
        if (bonus[0] == null)
        {
            return;
        }

        // The bonuses shown: those whose kind is not NONE.
        int num = 0;
        for (int i = 0; i < bonus.Length; i++)
        {
            if (bonus[i].Kind != MenuDataNorikae.RewardType.NONE)
            {
                num++;
            }
        }

        if (m_PltList == null)
        {
            m_PltList = new List<PltPointChangeBonus>();

            for (int i = 0; i < bonus.Length; i++)
            {
                if (bonus[i].Kind == MenuDataNorikae.RewardType.NONE)
                {
                    continue;
                }

                CreatePlate(i);
            }
        }

        // Plates are only added, never removed; a later open with more bonuses adds the missing
        // ones.
        if (m_PltList.Count < num)
        {
            for (int i = m_PltList.Count; i < bonus.Length; i++)
            {
                if (bonus[i].Kind == MenuDataNorikae.RewardType.NONE)
                {
                    continue;
                }

                CreatePlate(i);
            }
        }

        for (int i = 0; i < m_PltList.Count; i++)
        {
            // OnInit receives the plate's position in the list, not the bonus index used in its
            // name.
            m_PltList[i].OnInit(i);

            m_PltList[i].SetActive(true);
        }

        // Hides plates beyond the shown bonuses when a later open has fewer bonuses.
        for (int i = num; i < m_PltList.Count; i++)
        {
            m_PltList[i].SetActive(false);
        }

        // Called last, after every plate's active state has been set.
        Grid.Reposition();
    }

    private void CreatePlate(int i)
    {
        GameObject plt = NGUITools.AddChild(Grid.gameObject, PlatePrefab);
        PltPointChangeBonus plate = plt.GetComponent<PltPointChangeBonus>();

        // Named by the bonus index, so index 2 gives the prefab's name followed by 2.
        plt.name = PlatePrefab.name + i;

        m_PltList.Add(plate);
    }
}
