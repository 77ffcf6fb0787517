/*
 * Debug driver for a login-bonus grid. Awake spawns 15 plates under PlateParent, each with one
 * randomly chosen piece child shown. Inspector toggles then stamp day 1, 2 or 3, or start the
 * parent's TweenPosition. Each toggle clears itself after acting, so one tick performs the action
 * once.
 */
using UnityEngine;

public class De_Debug_LoginBonusPltCall : MonoBehaviour {

    public GameObject LoginBonusPlate;
    public GameObject PlateParent;

    public bool LoginStamp1;
    public bool LoginStamp2;
    public bool LoginStamp3;

    public bool GridScroll;

    private GameObject[] Plate;

    private void PlateCall(){
        Plate = new GameObject[15];
        for(int i=0;i<15;i++){
            Plate[i] = Instantiate(LoginBonusPlate) as GameObject;
            Plate[i].transform.parent = PlateParent.transform;
            Plate[i].transform.localScale = new Vector3(1f,1f,1f);

            // Random.value splits into three bands at 0.33 and 0.66. For example, 0.5 falls in the
            // middle band and shows "TowPiece".
            float Num = Random.value;

            if(Num < 0.33f){
                Plate[i].transform.Find("OnePiece").gameObject.SetActive(true);
            }
            else if(Num >= 0.33f && Num < 0.66f){
                Plate[i].transform.Find("TowPiece").gameObject.SetActive(true);
            }
            else{
                Plate[i].transform.Find("TreePiece").gameObject.SetActive(true);
            }
            
        }
    }
    
    private void plateDestroy(){
        foreach(GameObject _Plate in Plate){
            Destroy(_Plate);
        }
    }
    

    private void Do_LoginStamp(int DayNum){
        // Only raises the plate's flag. De_LoginBonus on that plate then plays the stamp effect in
        // its own Update.
        Plate[DayNum].GetComponent<De_LoginBonus>().LoginBomus_StampOn = true;
    }


    void Awake () {    
        PlateCall();        
    }

    /// <summary>
    /// Start clears stamps 1 and 2 but not LoginStamp3, so a third toggle preset in the Inspector
    /// stamps day 3 on the first frame.
    /// </summary>
    void Start () {
        LoginStamp1 = false;
        LoginStamp2 = false;
    }

    void Update () {

        if(LoginStamp1){
            Do_LoginStamp(0);
            LoginStamp1 = false;
        }
        
        if(LoginStamp2){
            Do_LoginStamp(1);
            LoginStamp2 = false;
        }

        if(LoginStamp3){
            Do_LoginStamp(2);
            LoginStamp3 = false;
        }

        if(GridScroll){
            PlateParent.GetComponent<TweenPosition>().enabled = true;
            GridScroll = false;
        }
    }
}
