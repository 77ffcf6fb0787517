/*
 * EffPlay1 and EffPlay2 each spawn the Eff1 or Eff2 prefab at its default transform and destroy
 * that copy five seconds later. GOBJ holds only the most recent copy.
 */
using UnityEngine;

public class EffDebug : MonoBehaviour {

     public GameObject Eff1;
     public GameObject Eff2;
     public GameObject Eff3;
     public GameObject Eff4;
     public GameObject Eff5;
     public GameObject Eff6;
     public GameObject Eff7;
     public GameObject Eff8;
     public GameObject Eff9;
     public GameObject Eff10;

     GameObject GOBJ;



     void Start () {
     }

     void Update () {
     }

     void EffPlay1(){
          GOBJ = Instantiate(Eff1) as GameObject;
          Destroy(GOBJ,5);
     }
     void EffPlay2(){
          GOBJ = Instantiate(Eff2) as GameObject;
          Destroy(GOBJ,5);
     }
}
