/*
 * Shows a grade telop by scrubbing a paused Animator to a frame from 0 to 30, stepping one frame
 * per Update toward the target set by SetGrade. When SetChangeFlag(true) is set and GetNakamaNum
 * returns 10 or more, it alternates every 46 frames between the Text child and a NakamaNum child
 * that shows the count in digit sprites. The TelopChange coroutine animates each swap by squeezing
 * one child's X scale to zero and growing the other. Create must run before SetGrade or
 * SetChangeFlag, which use the cloned children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TokkyuTelop : MonoBehaviour
{
    public GameObject m_Prefab;
    [SerializeField] GameObject m_Obj;
    [SerializeField] Animator m_Animator;
    [SerializeField] int m_Frame;
    [SerializeField] int m_FrameTo;

    /// <summary>
    /// Slots for the hundreds, tens and ones digits and a fixed suffix, in the order GetNumeric
    /// fills them.
    /// </summary>
    GameObject[] gmobj_child = new GameObject[4];
    GameObject NakamaNum;
    GameObject Text;
    [SerializeField] int m_ChangeTime;
    [SerializeField] int m_Counter;
    [SerializeField] bool m_NakamaNum_Show;
    [SerializeField] bool m_Change_flag;

    // Use this for initialization
    void Start()
    {
        m_ChangeTime        = 45;
        m_NakamaNum_Show    = false;
        m_Change_flag       = false;
    }
    // Update is called once per frame
    void Update()
    {
        if(m_Obj == null){ return; }

        // Moving one frame per Update makes grade changes animate: going from 6 to 18 takes 12
        // Updates.
        if(m_Frame!=m_FrameTo){
            if(m_Frame<m_FrameTo){
                m_Frame += 1;
            } 
            if(m_Frame>m_FrameTo){
                m_Frame -= 1;
            } 
        }

        if(m_Frame<0){
            m_Obj.SetActive(false);
        }else{
            m_Obj.SetActive(true);
            // With speed 0 the clip is positioned by hand: frame 30 maps to normalized time 1.0
            // and frame 15 to 0.5.
            m_Animator.ForceStateNormalizedTime((float)(m_Frame)/(float)(30.0f));
        }
        //ナカマーーー数がNull
        if(NakamaNum == null || Text == null) { return; }
        //切替が有効で、ナカマー数が10以上の時
        if(m_Change_flag == true && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum() >= 10)
        {
            // Advances only while both conditions hold; after 46 increments (counter > 45) it
            // toggles the display and starts again at 0.
            ++m_Counter;
            //切り替えるフレーム数だったら、ChangeNakamaNumShowを呼出
            if(m_Counter>m_ChangeTime)
            {
                ChangeNakamaNumShow();
                m_Counter = 0;
            }

            //ナカマー数の表示がTrueの時
            if(m_NakamaNum_Show == true){
                // Digits are refreshed every frame while the count is shown; SetPattern16x16 skips
                // patterns that have not changed.
                int[] TenNum = new int[4];
                GetNumeric(SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGameStatus.GetNakamaNum(), ref TenNum, 4);
                for(int i = 0;i < 4;++i)
                {
                    // Each case is digit + 37, so a hidden leading digit (-1) gets 36, the pattern
                    // NakamaNumCount starts with, and the suffix value 10 gets 47.
                    switch (TenNum[i])
                    {
                    case -1: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(36); break;
                    case  0: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(37); break;
                    case  1: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(38); break;
                    case  2: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(39); break;
                    case  3: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(40); break;
                    case  4: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(41); break;
                    case  5: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(42); break;
                    case  6: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(43); break;
                    case  7: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(44); break;
                    case  8: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(45); break;
                    case  9: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(46); break;
                    case 10: gmobj_child[i].GetComponent<NakamaNumCount>().SetPattern16x16(47); break;
                    }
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
        m_Animator = m_Obj.GetComponent<Animator>();
        m_Animator.speed = 0.0f;
        m_Obj.SetActive(false);
        // -1 keeps the telop hidden until SetGrade gives a target of 0 or more.
        m_Frame     = -1;
        m_FrameTo   = -1;

        // Update checks these two for null, so the count swap stays off until Create has found
        // them.
        NakamaNum = m_Obj.transform.FindChild("NakamaNum").gameObject;
        Text = m_Obj.transform.FindChild("Text").gameObject;

        GameObject NakamaNumObj = m_Obj.transform.FindChild("NakamaNum").gameObject;

        gmobj_child[0] = NakamaNumObj.transform.FindChild("Num_100").gameObject;
        gmobj_child[1] = NakamaNumObj.transform.FindChild("Num_10").gameObject;
        gmobj_child[2] = NakamaNumObj.transform.FindChild("Num_1").gameObject;
        gmobj_child[3] = NakamaNumObj.transform.FindChild("Nin").gameObject;
    }

    //  アニメフレーム指定
    public void SetGrade(GameDef.GradeType Grade)
    {
        switch(Grade){
       // NONE hides at once without stepping; the other grades only set the target, which Update
       // steps toward from the current frame.
       case GameDef.GradeType.NONE:            m_Frame=-1; m_FrameTo=-1; m_Obj.SetActive(false); break;
       case GameDef.GradeType.LOCAL:           m_FrameTo= 0; break;
       case GameDef.GradeType.RAPID:           m_FrameTo= 6; break;
       case GameDef.GradeType.EXPRESS:         m_FrameTo=12; break;
       case GameDef.GradeType.LIMITED_EXPRESS: m_FrameTo=18; break;
       case GameDef.GradeType.SUPER_EXPRESS:   m_FrameTo=24; break;
       case GameDef.GradeType.SEISHUN_EXPRESS: m_FrameTo=30; break;
        }
    }

    //  テロップ切替を行うか？(切り替える場合はTrue)
    public void SetChangeFlag(bool _flag)
    {
        // Any real change resets to the text at full width and the count hidden at zero width;
        // when the new value is false, running TelopChange coroutines apply the same reset and
        // stop on their next frame.
        if(m_Change_flag == _flag ){ return; }
        m_Change_flag = _flag;

        Text.SetActive(true);
        Text.transform.localScale = new Vector3(1,1,1);
        NakamaNum.SetActive(false);
        NakamaNum.transform.localScale = new Vector3(0,1,1);

        m_NakamaNum_Show = false;
        m_Counter        = 0;
    }

    //  ナカマー数の表示を変える
    public void ChangeNakamaNumShow()
    {
        // Flips which child should be shown; TelopChange reads the new value to pick its
        // direction.
        if(m_NakamaNum_Show == true)
        {
            m_NakamaNum_Show = false;
        }else{
            m_NakamaNum_Show = true;
        }
            // Started by method name; the swap then runs over the following frames.
            StartCoroutine("TelopChange");
    }

    IEnumerator TelopChange()
    {
        //ナカマー数の表示がTrueの時
        if(m_NakamaNum_Show == true)
        {
            //稲妻Lv数の表示を縮め終えるまで縮める
            while(Text.transform.localScale.x > 0){
                Vector3 scale = Text.transform.localScale;
                // Shrinks by 0.2 per frame, about five frames from full width; the loop runs until
                // X is no longer above 0.
                scale.x -= 0.2f;
                Text.transform.localScale = scale;
                if(m_Change_flag == false){
                    Text.gameObject.SetActive(true);
                    Text.gameObject.transform.localScale = new Vector3(1,1,1);
                    NakamaNum.SetActive(false);
                    NakamaNum.transform.localScale = new Vector3(0,1,1);
                    yield break;
                }
                yield return null;
            }

            NakamaNum.SetActive(true);
            Text.SetActive(false);

            //ナカマー数の表示を膨らましきるまで膨らませる
            while(NakamaNum.transform.localScale.x < 0.9f){
                Vector3 scale = NakamaNum.transform.localScale;
                // Grows by 0.2 per frame below 0.8 and by 0.1 from there, slowing near the 0.9
                // target.
                if(scale.x >= 0.8f)
                {
                    scale.x += 0.1f;
                }
                else
                {
                scale.x += 0.2f;
                }
                NakamaNum.transform.localScale = scale;

                if(m_Change_flag == false){
                    Text.gameObject.SetActive(true);
                    Text.gameObject.transform.localScale = new Vector3(1,1,1);
                    NakamaNum.SetActive(false);
                    NakamaNum.transform.localScale = new Vector3(0,1,1);
                    yield break;
                }
                yield return null;
            }
            //  　表示位置調整
            Text.transform.localScale = new Vector3(0,1,1);
            NakamaNum.transform.localScale = new Vector3(0.9f,1,1);

            //終了
            yield break;
        }
        else
        {
            //ナカマー数の表示を縮め終えるまで縮める
            while(NakamaNum.transform.localScale.x > 0){
                Vector3 scale = NakamaNum.transform.localScale;
                scale.x -= 0.2f;
                NakamaNum.transform.localScale = scale;

                if(m_Change_flag == false){
                    Text.gameObject.SetActive(true);
                    Text.gameObject.transform.localScale = new Vector3(1,1,1);
                    NakamaNum.SetActive(false);
                    NakamaNum.transform.localScale = new Vector3(0,1,1);
                    yield break;
                }
                yield return null;
            }
            NakamaNum.SetActive(false);
            Text.SetActive(true);


            //稲妻Lv数の表示を膨らましきるまで膨らませる
            while(Text.transform.localScale.x < 1){
                Vector3 scale = Text.transform.localScale;
                scale.x += 0.2f;
                Text.transform.localScale = scale;
                if(m_Change_flag == false){
                    Text.gameObject.SetActive(true);
                    Text.gameObject.transform.localScale = new Vector3(1,1,1);
                    NakamaNum.SetActive(false);
                    NakamaNum.transform.localScale = new Vector3(0,1,1);
                    yield break;
                }
                yield return null;
            }
            //  　表示位置調整
            NakamaNum.transform.localScale = new Vector3(0,1,1);
            Text.transform.localScale = new Vector3(1,1,1);

            //終了
            yield break;
        }
    }
    /*----------------------------------------*/
    //  桁数代入関数
    /*----------------------------------------*/
    void GetNumeric(int Value , ref int[] Num , int Column)
    {
        // wk_Keta becomes 10^(Column-1), 1000 for Column 4, so Value keeps only its last three
        // digits: 1234 becomes 234.
        int wk_Keta = 1;
        for(int i = 1; i < Column; i++){
            wk_Keta *= 10;
        }

        Value = Value%(wk_Keta);
        wk_Keta/=10;
        bool flag = false;


        for(int i = 0; i < Column; i++){
            // Slot 3 always holds the suffix marker 10, so this layout needs Column 4 and a Num
            // array at least that long.
            if(i == 3 )
            {
                Num[i] = 10;
            }else{
                int Number = Value / wk_Keta;
		        int ans2 = Value % wk_Keta;

                // Leading zeros become -1 until a non-zero digit appears, and the flag is forced
                // on at slot 1, so the ones digit always shows. 25 gives [-1,2,5,10], 5 gives
                // [-1,-1,5,10] and 105 gives [1,0,5,10].
                if(Number == 0 && flag == false)
                {
                    Number = -1;
                }

        		if(Number>0 || i == 1){
                    flag = true;
                }

                Num[i] = Number;
		        wk_Keta/=10;
		        Value = ans2;
            }
		}
    }
}
