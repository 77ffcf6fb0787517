/*
 * Places RotateObj at ObjTransPosition once, then spins it about its local Y axis at 180 degrees
 * per second.
 */
using UnityEngine;

public class RotateDubug : MonoBehaviour {

     public GameObject RotateObj;

     public Vector3 ObjTransPosition;

     void Start () {
          RotateObj.transform.position = ObjTransPosition;
     }
     
     void Update () {
          RotateObj.transform.Rotate(0,Time.deltaTime*180,0);
     }
}
