/*
 * Rotates this object every frame so its forward axis points at Target, which must be assigned.
 */
using UnityEngine;

public class Billboard_Limit : MonoBehaviour {

     public GameObject Target;
     public GameObject Btarget;
     public Vector3 MyAngle;

     void Start () {
     }


     void Update () {
          transform.LookAt(Target.transform);
     }

     void Angle_Alpha(){

     }


}
