/*
 * While ExHatsudou_EffStart is true, writes AnimState 1051 to this Animator and 1052 to the three
 * effect Animators every frame; Start turns the flag on. After the flag is cleared, the next frame
 * still sees 1051 and returns all four to 0. From then on the check fails and nothing more is
 * written.
 */
using UnityEngine;

public class De_ExHatsudouAnim : MonoBehaviour {

     public GameObject Eff1;
     public GameObject Eff2;
     public GameObject Eff3;


     public bool ExHatsudou_EffStart;

     void Start () {
          ExHatsudou_EffStart = true;
     }

     void Update () {

          if(ExHatsudou_EffStart){
               this.GetComponent<Animator>().SetInteger("AnimState",1051);
               Eff1.GetComponent<Animator>().SetInteger("AnimState",1052);
               Eff2.GetComponent<Animator>().SetInteger("AnimState",1052);
               Eff3.GetComponent<Animator>().SetInteger("AnimState",1052);
          }
          else if(this.GetComponent<Animator>().GetInteger("AnimState")==1051){
               this.GetComponent<Animator>().SetInteger("AnimState",0);
               Eff1.GetComponent<Animator>().SetInteger("AnimState",0);
               Eff2.GetComponent<Animator>().SetInteger("AnimState",0);
               Eff3.GetComponent<Animator>().SetInteger("AnimState",0);
          }
     
     }
}
