/*
 * Pulses the shared material colour of a character's base and face models between a fixed default
 * colour and ExMode_ColorChange_ChangeColor while the mode is on. When the mode is off, it snaps
 * both back to the default. SetColorChangeMode is the public switch. ChangeValue is the blend
 * amount, and FromOrTo records whether it is rising or falling.
 */
using UnityEngine;

public class De_ExMode_CharaColorAnim : MonoBehaviour {

     public GameObject ExMode_ColorChange_BaseModel;
     public GameObject ExMode_ColorChange_FaceModel;                              // キャラの肌色
     public Color ExMode_ColorChange_ChangeColor;                                   // Exモードになって最終的に変わる色
     public float ExMode_ColorChange_ChangeSec;                                    // Exモードが別の色に変わるアニメーションの秒数

     public bool ExMode_ColorChange_On;

     private float ChangeValue;
     private bool FromOrTo;
     private Color ExMode_ColorChange_DefoColor;
     private Renderer m_RendererBase;
     private Renderer m_RendererFace;

     void Start () {
          m_RendererBase = ExMode_ColorChange_BaseModel.GetComponent<Renderer> ();  // レンダラーをオブジェクトから取得
          m_RendererFace = ExMode_ColorChange_FaceModel.GetComponent<Renderer> ();    // レンダラーをオブジェクトから取得
          
          ExMode_ColorChange_DefoColor = new Color(0.565f,0.4f,0.0f,1.0f);     // キャラの髪の色
          
          ExMode_ColorChange_On = false;
          FromOrTo = false;
          ChangeValue = 0.0f;
     }

     void Update () {

          if(m_RendererBase == null){
               return;
          }

          if(ExMode_ColorChange_On){
               // Each ramp takes ExMode_ColorChange_ChangeSec seconds; for example, 2 s is about
               // 120 frames at 60 fps. The direction flips only on the frame after a limit is
               // passed, so ChangeValue can step slightly past 0 or 1. Color.Lerp clamps that.
               if(ChangeValue < 1.0f && FromOrTo == false){
                    ChangeValue += Time.deltaTime / ExMode_ColorChange_ChangeSec;
               }
               else if(ChangeValue > 0.0f && FromOrTo == true ){
                    ChangeValue -= Time.deltaTime / ExMode_ColorChange_ChangeSec;
               }
               else if(ChangeValue >= 1.0f){
                    FromOrTo = true;
               }
               else if(ChangeValue <= 0.0f){
                    FromOrTo = false;
               }
               // sharedMaterial changes the material asset itself, so every renderer using it
               // changes colour too.
               m_RendererBase.sharedMaterial.color = Color.Lerp(ExMode_ColorChange_DefoColor,ExMode_ColorChange_ChangeColor,ChangeValue);
               m_RendererFace.sharedMaterial.color = Color.Lerp(ExMode_ColorChange_DefoColor,ExMode_ColorChange_ChangeColor,ChangeValue);
               
          }
          else if(ExMode_ColorChange_On == false && m_RendererBase.sharedMaterial.color != ExMode_ColorChange_DefoColor){
               // ChangeValue and FromOrTo are left as they are, so turning the mode on again
               // resumes the pulse from its last blend value.
               m_RendererBase.sharedMaterial.color = ExMode_ColorChange_DefoColor;
               m_RendererFace.sharedMaterial.color = ExMode_ColorChange_DefoColor;
          }
          
     }

     public void SetColorChangeMode(bool flag){
          ExMode_ColorChange_On = flag;
     }
     
}
