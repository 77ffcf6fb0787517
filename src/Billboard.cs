/*
 * Turns this object to face a target every frame, optionally keeping only the yaw or only the
 * pitch of that look rotation. Start finds or creates one shared target, records the starting
 * local rotation and does one facing pass. Update repeats the same pass against the rotation saved
 * in Start.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

     public GameObject BB_Target;
     public bool Y_only;
     public bool X_only;

     private Vector3 TargetOfset;
     private Vector3 DefaultRot;
     private Vector3 LookRot;

     void Start () {

         if(!BB_Target){

         // The first billboard creates the shared target as a child of the main camera, 100 units
         // along the camera's local -Z. Later billboards reuse it by name.
         if(!GameObject.Find("BillBoardTarget")){

             BB_Target = new GameObject("BillBoardTarget");
             BB_Target.transform.parent = Camera.main.transform;
             BB_Target.transform.localPosition = new Vector3(0,0,-100);
             BB_Target.transform.localEulerAngles = new Vector3(0,0,0);
         }
         else{
             BB_Target = GameObject.Find("BillBoardTarget");
         }
     }

     // DefaultRot is captured before LookAt so that the axes not taken from the look rotation keep
     // their starting values.
     DefaultRot = transform.localEulerAngles;
     transform.LookAt(BB_Target.transform);
     LookRot = transform.localEulerAngles;
     if(Y_only){
         transform.localEulerAngles = new Vector3(DefaultRot.x,LookRot.y,DefaultRot.z);
     }
     // If both flags are set, this assignment runs last and wins, leaving the pitch from the look
     // rotation and the default yaw and roll.
     if(X_only){
         transform.localEulerAngles = new Vector3(LookRot.x,DefaultRot.y,DefaultRot.z);
     }
 }

 void Update(){
     transform.LookAt(BB_Target.transform);
     LookRot = transform.localEulerAngles;
     if(Y_only){
         transform.localEulerAngles = new Vector3(DefaultRot.x,LookRot.y,DefaultRot.z);
     }
     if(X_only){
         transform.localEulerAngles = new Vector3(LookRot.x,DefaultRot.y,DefaultRot.z);
     }
 }

}
