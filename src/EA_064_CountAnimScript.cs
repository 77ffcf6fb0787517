/*
 * Drives a countdown bubble from Inspector flags. While set, each of Three/Tow/One/Zero resets the
 * display, writes a colour and texture offset, shows CountObj[N], hides CountObj[9] and sets the
 * bubble Animator to state N. Change sets state 5, and Reset returns to state 9 with CountObj[9]
 * shown. The flags are never cleared here, so a set flag repeats every frame and later checks in
 * Update override earlier ones.
 */
using UnityEngine;

public class EA_064_CountAnimScript : MonoBehaviour {

     /// <summary>
     /// Needs at least ten entries: indices 0 to 8 are hidden on reset, and index 9 is the object
     /// shown at rest.
     /// </summary>
     [SerializeField]
     private GameObject[] CountObj;  // スコアオブジェクト配列

     [SerializeField]
     private Animator FukidashiAnim;     // スコア吹き出しアニメ変数

     //アニメ変更判断トリガー
     public bool E_064_Count_Reset;
     public bool E_064_Count_Change;
     public bool E_064_Count_Three;
     public bool E_064_Count_Tow;
     public bool E_064_Count_One;
     public bool E_064_Count_Zero;
     
     private int CountNum;

     void Start () {

          // Replaces any Inspector assignment with the Animator on the "E_064_Root" child.
          FukidashiAnim = transform.Find("E_064_Root").GetComponent<Animator>();
          
     }


     void Update () {
          
          if(E_064_Count_Three){
               E_064_CountReset();
               Count3();     
               E_064_Count(3);          
          }

          if(E_064_Count_Tow){
               E_064_CountReset();
               Count2();
               E_064_Count(2);
          }

          if(E_064_Count_One){
               E_064_CountReset();
               Count1();
               E_064_Count(1);
          }

          if(E_064_Count_Zero){
               E_064_CountReset();
               Count0();
               E_064_Count(0);
          }

          if(E_064_Count_Change){
               E_064_CountChange();
          }
          
          if(E_064_Count_Reset){
               E_064_CountReset();
          }
          
     }

     //アニメ＆スコア表示処理

     private void E_064_Count(int Num){
          CountObj[9].SetActive(false);
          CountObj[Num].SetActive(true);
          FukidashiAnim.SetInteger("AnimState",Num);
     }
     private void E_064_CountChange(){
          FukidashiAnim.SetInteger("AnimState",5);
     }
     private void E_064_CountReset(){
          // The loop stops before index 9 because that entry is shown instead, and its shared
          // material is reset to the resting colour and offset (0,0).
          for(int i =0;i<9;i++){
               CountObj[i].SetActive(false);
          }
          CountObj[9].SetActive(true);
          FukidashiAnim.SetInteger("AnimState",9);
          CountObj[9].GetComponent<Renderer>().sharedMaterial.color = new Color(0.0f,0.65f,1.0f,1.0f);
          CountObj[9].GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(0.0f,0.0f);
     }

     /// <summary>
     /// Count3 through Count0 all write to CountObj[3]'s shared material, using offsets (0,0),
     /// (0.5,0), (0,0.5) and (0.5,0.5) with a different colour each.
     /// </summary>
     private void Count3(){
          CountObj[3].GetComponent<Renderer>().sharedMaterial.color = new Color(0.15f,0.75f,0.2f,1.0f);
               CountObj[3].GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(0.0f,0.0f);
     }
     private void Count2(){
          CountObj[3].GetComponent<Renderer>().sharedMaterial.color = new Color(0.0f,0.78f,1.0f,1.0f);
          CountObj[3].GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(0.5f,0.0f);
     }
     private void Count1(){
          CountObj[3].GetComponent<Renderer>().sharedMaterial.color = new Color(1.0f,0.0f,0.0f,1.0f);
          CountObj[3].GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(0.0f,0.5f);
     }
     private void Count0(){
          CountObj[3].GetComponent<Renderer>().sharedMaterial.color = new Color(1.0f,0.90f,0.0f,1.0f);
          CountObj[3].GetComponent<Renderer>().sharedMaterial.mainTextureOffset = new Vector2(0.5f,0.5f);
     }
     


}
