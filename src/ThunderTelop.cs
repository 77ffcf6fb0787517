/*
 * Shows a count from 0 to 9 on a cloned prefab through an Animator and ten digit child objects,
 * hiding it while the count is negative. SetCount flags a change. Update then sets animator state
 * 9 on one frame, switches on the new digit with state 5 on the next, and 30 frames later picks a
 * state from the count. Create must run first, since Update does nothing until the clone exists.
 */
using UnityEngine;

public class ThunderTelop : MonoBehaviour
{
    public GameObject m_Prefab;
    [SerializeField] GameObject m_Obj;
    [SerializeField] Animator m_Animator;
    [SerializeField] int m_Counter;
    [SerializeField] bool m_Change_flag;
    [SerializeField] int m_Change_count;
    bool m_Anim_flag;

    /// <summary>
    /// Indexed by the count, so once it is shown the count must stay within 0..9.
    /// </summary>
    [SerializeField] GameObject[] CountNum = new GameObject[10];

    // Use this for initialization
    void Start()
    {
        m_Counter     = -1;
        m_Change_flag = false;
        m_Change_count = 0;

        m_Anim_flag = false;
    }
    // Update is called once per frame
    void Update()
    {
        if(m_Obj == null){ return; }

        // The -1 set in Start keeps the display hidden until a non-negative count arrives.
        if(m_Counter<0){
            m_Obj.SetActive(false);
        }else{
            m_Obj.SetActive(true);

            if(m_Change_flag == true)
            {
                if(m_Anim_flag == false)
                {
                    m_Animator.SetInteger("AnimState",9);
                    m_Anim_flag = true;
                }
                else
                {
                    for(int i = 0;i<CountNum.Length;++i)
                    {
                        CountNum[i].SetActive(false);
                    }

                    CountNum[m_Counter].SetActive(true);
                    m_Animator.SetInteger("AnimState",5);
                    m_Change_flag = false;
                    m_Change_count = 0;
                    m_Anim_flag = false;
                }
            }
            else
            {
            // The counter keeps rising past 30, so this state is set only once per change: counts
            // 0, 1 and 2 get their own states, and anything higher gets 3.
            switch (++m_Change_count)
            {
                case 30: // 本来はフレーム数です。
                    switch(m_Counter)
                    {
                    case 0: m_Animator.SetInteger("AnimState",0); break;
                    case 1: m_Animator.SetInteger("AnimState",1); break;
                    case 2: m_Animator.SetInteger("AnimState",2); break;
                    default:m_Animator.SetInteger("AnimState",3); break;
                    }
                break;
            }
            }
        }
    }

    //  回転設定
    public void SetRot(Quaternion q)
    {
        transform.rotation = q;
    }
    //  座標設定
    public void SetPos(Vector3 P)
    {
        transform.position = P;
    }

    //  実体化
    public void Create()
    {
        m_Obj      = PrefabController.CloneAsChildren(m_Prefab,transform,PrefabController.CloneMode.FollowParent);
        m_Animator = m_Obj.GetComponentInChildren<Animator>();
        m_Animator.speed = 1.0f;
        m_Obj.SetActive(false);

        GameObject NumGroup = m_Obj.transform.FindChild("E_064_Root/NumGroup").gameObject;

        // Children are looked up by these exact names under E_064_Root/NumGroup; a missing one
        // makes FindChild return null and .gameObject throw.
        CountNum[0] = NumGroup.transform.FindChild("Zero").gameObject;
        CountNum[1] = NumGroup.transform.FindChild("One").gameObject;
        CountNum[2] = NumGroup.transform.FindChild("Tow").gameObject;
        CountNum[3] = NumGroup.transform.FindChild("Three").gameObject;
        CountNum[4] = NumGroup.transform.FindChild("Four").gameObject;
        CountNum[5] = NumGroup.transform.FindChild("Five").gameObject;
        CountNum[6] = NumGroup.transform.FindChild("Six").gameObject;
        CountNum[7] = NumGroup.transform.FindChild("Seven").gameObject;
        CountNum[8] = NumGroup.transform.FindChild("Eight").gameObject;
        CountNum[9] = NumGroup.transform.FindChild("Nine").gameObject;
    }

    public void SetCount(int Num)
    {
        // Repeating the current count does not restart the change sequence.
        if(m_Counter==Num) { return; }
        m_Counter = Num;
        m_Change_flag = true;
    }
}
