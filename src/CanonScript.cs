/*
 * Advances a cannon Animator through AnimState 0, 1, 2 and 3, one step per Z key press. Once it
 * reaches 3, the effect is scheduled to fire after AnimTiming seconds. CanonEffTrue spawns the
 * effect at the cannon for 3 seconds. Three seconds later CanonEffFalse clears EffOn and returns
 * the animator to 0.
 */
using UnityEngine;

public class CanonScript : MonoBehaviour {

     public GameObject CanonObj;
     public GameObject CanonEff;

     public float AnimTiming;

     private bool EffOn;


     void Awake () {
          EffOn = false;
     }


     void Start () {

     }

     void Update () {

          if(Input.GetKeyDown(KeyCode.Z)){
               if(CanonObj.GetComponent<Animator>().GetInteger("AnimState")==0){
                    CanonObj.GetComponent<Animator>().SetInteger("AnimState",1);
               }
               else if(CanonObj.GetComponent<Animator>().GetInteger("AnimState")==1){
                    CanonObj.GetComponent<Animator>().SetInteger("AnimState",2);
               }
               else if(CanonObj.GetComponent<Animator>().GetInteger("AnimState")==2){
                    CanonObj.GetComponent<Animator>().SetInteger("AnimState",3);
               }
          }

          // EffOn is set in the same frame the Invoke is queued, so later frames spent in state 3
          // don't queue another effect. Z presses in state 3 change nothing until the reset.
          if(CanonObj.GetComponent<Animator>().GetInteger("AnimState")==3 && EffOn == false){
               Invoke("CanonEffTrue",AnimTiming);
               EffOn = true;
          }
     }




     void CanonEffTrue(){

          GameObject Eff = Instantiate(CanonEff) as GameObject;
          Eff.transform.position = CanonObj.transform.position;
          Destroy(Eff,3);

          Invoke("CanonEffFalse",3);

     }
     void CanonEffFalse(){

          EffOn = false;
          CanonObj.GetComponent<Animator>().SetInteger("AnimState",0);
     }
     
}
