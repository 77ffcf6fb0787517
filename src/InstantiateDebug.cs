/*
 * Keys A, S, D, F and G each spawn one of five prefabs near ObjDebugPosition and destroy it after
 * ObjDestroyTime seconds. A right click moves the object named "Cube" to the main camera's forward
 * vector.
 */
using UnityEngine;

public class InstantiateDebug : MonoBehaviour {

     public GameObject InstansDebugObj1;
     public GameObject InstansDebugObj2;
     public GameObject InstansDebugObj3;
     public GameObject InstansDebugObj4;
     public GameObject InstansDebugObj5;
     
     public Vector3 ObjDebugPosition;

     public float RandomRangeValue;
     public float ObjDestroyTime;

     void Start () {
     }

     void Update () {
          if(Input.GetKeyDown(KeyCode.A)){
               InstansCreate(InstansDebugObj1);
          }
          if(Input.GetKeyDown(KeyCode.S)){
               InstansCreate(InstansDebugObj2);
          }
          if(Input.GetKeyDown(KeyCode.D)){
               InstansCreate(InstansDebugObj3);
          }
          if(Input.GetKeyDown(KeyCode.F)){
               InstansCreate(InstansDebugObj4);
          }
          if(Input.GetKeyDown(KeyCode.G)){
               InstansCreate(InstansDebugObj5);
          }

          if(Input.GetMouseButtonDown(1)){
               // forward is a unit direction, not a position, so the Cube lands one unit from the
               // world origin in the direction the camera faces.
               Vector3 camPosi = Camera.main.transform.forward;
               GameObject.Find("Cube").transform.position = camPosi;
          }
          
     }

     void InstansCreate(GameObject InstObj){

          GameObject InstObj01 = Instantiate(InstObj) as GameObject;

          // Each axis gets its own offset in the range -RandomRangeValue to RandomRangeValue. For
          // example, range 2 with base (0,5,0) gives x and z in -2..2 and y in 3..7.
          InstObj01.transform.position = new Vector3(ObjDebugPosition.x + Random.Range(-RandomRangeValue,RandomRangeValue),ObjDebugPosition.y +Random.Range(-RandomRangeValue,+RandomRangeValue),ObjDebugPosition.z + Random.Range(-RandomRangeValue,RandomRangeValue));
          Destroy(InstObj01,ObjDestroyTime);
     }

}
