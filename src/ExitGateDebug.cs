/*
 * Debug keys for scene gates. Key 1 flips the "ExitGate" animator's ExGateState between 1 and 0
 * and spawns MokuMokuEff for five seconds when setting 1. Key 2 flips "CrossGate"'s GateAnimState
 * the same way. B spawns DeDeObj for 0.2 seconds.
 */
using UnityEngine;

public class ExitGateDebug : MonoBehaviour {

     public GameObject MokuMokuEff;
     public GameObject DeDeObj;

     private bool CrossGateAnim;
     private bool ExitGateAnim;

     void Start () {
          CrossGateAnim = false;
          ExitGateAnim = false;
     }

     void Update () {

          if(Input.GetKeyDown(KeyCode.Alpha1)){
               // The bool mirrors the value last written, so the first press sets 1 and each later
               // press alternates.
               if(ExitGateAnim == false){
                    GameObject.Find("ExitGate").GetComponent<Animator>().SetInteger("ExGateState",1);

                    GameObject EffGOBJ = Instantiate(MokuMokuEff) as GameObject;
                    Destroy(EffGOBJ,5);
               }
               else{
                    GameObject.Find("ExitGate").GetComponent<Animator>().SetInteger("ExGateState",0);
               }
               ExitGateAnim = !ExitGateAnim;
          }

          if(Input.GetKeyDown(KeyCode.Alpha2)){
               if(CrossGateAnim == false){
                    GameObject.Find("CrossGate").GetComponent<Animator>().SetInteger("GateAnimState",1);
               }
               else{
                    GameObject.Find("CrossGate").GetComponent<Animator>().SetInteger("GateAnimState",0);
               }
               CrossGateAnim = !CrossGateAnim;
          }

          if(Input.GetKeyDown(KeyCode.B)){
               GameObject DeObj = Instantiate(DeDeObj) as GameObject;
               Destroy(DeObj,0.2f);
          }

     }


     
}
