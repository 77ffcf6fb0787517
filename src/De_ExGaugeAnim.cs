/*
 * Animates an Ex gauge UI through two phases driven by Inspector flags. ExMode_HatsudouWhite runs
 * a one-shot sequence: a white overlay fades in over ExWhiteFlashTime, then a zoom sprite grows
 * from scale 1 to 3 while it and the overlay fade out over ExZoomTime, and finally everything
 * resets. ExMode_Hatsudou runs a looping active state that scrolls a rainbow image, blinks the
 * label and forces its text. When that flag is off, the label and rainbow are restored.
 */
using UnityEngine;

public class De_ExGaugeAnim : MonoBehaviour {

     private GameObject ExHatsudouText;
     private GameObject ExRainbowObj;
     private GameObject ExWhiteObj;
     private GameObject ExZoomObj;

     public float ExWhiteFlashTime;                    // Exゲージ発動時のゲージ白フラッシュタイム
     public float ExZoomTime;                          // Exゲージ発動時のゲージズームタイム

     public float ExRainbowSpeed;                      // Exゲージ発動中の虹浮遊速度
     public float ExHatsudouFlashTime;                 // Exゲージ発動中の青春フォント点滅速度

     private float NowTime;
     private float NowTime2;
     private float FlashTime;



    // Exゲージの色切り替えアニメーション初期化メソッド
    private void ExGageReset(){
          // Zeroes all three timers and hides both overlays. Start calls it after caching the
          // children, and Update calls it when the zoom phase ends.
          FlashTime = 0.0f;
          NowTime = 0.0f;
          NowTime2 = 0.0f;
          ExWhiteObj.SetActive(false);
          ExZoomObj.SetActive(false);
    }


     public bool ExMode_HatsudouWhite;                                             // Exゲージの色切り替えオンオフトリガー
     public bool ExMode_Hatsudou;                                                       // Exゲージ発動中オンオフトリガー

     void Start () {

          ExHatsudouText = transform.Find("Lbl_Seishun").gameObject;        // 発動中テキスト格納場所
          ExRainbowObj = transform.Find("Bar_Mask/Bar_Rainbow 1").gameObject;     // 虹イメージ格納場所
          ExWhiteObj = transform.Find("Sprite_White").gameObject;           // 発動前白くなるゲージ格納場所
          ExZoomObj = transform.Find("Sprite_Zoom").gameObject;             // 発動前ズームするゲージ格納場所

          ExGageReset();

     }
     

     void Update () {

// Exゲージの色切り替えアニメーション            
          
          if(ExMode_HatsudouWhite && NowTime <= 1.0f){                                                                  // 計時タイマー1以下で白から虹になるアニメーションを実行し、1より大きくなったら白くなるゲージオブジェクトオフ
               if(ExWhiteObj.activeSelf==false){
                    ExWhiteObj.SetActive(true);
               }
               // NowTime is a 0-to-1 progress value, and dividing by ExWhiteFlashTime makes it
               // reach 1 after that many seconds. For example, a 0.5 s flash at 60 fps adds about
               // 0.033 per frame.
               NowTime += Time.deltaTime / ExWhiteFlashTime;
               ExWhiteObj.GetComponent<UISprite>().color = Color.Lerp(new Color(1.0f,1.0f,1.0f,0.0f),new Color(1.0f,1.0f,1.0f,1.0f),NowTime);
          }
            
          // This block doesn't check ExMode_HatsudouWhite. Once NowTime reaches 1, the zoom phase
          // continues until NowTime2 reaches 1 and the reset zeroes NowTime.
          if(NowTime >= 1.0f){                                                                                                                                   // 計時タイマー１以上でゲージの周りにグロー＆ゲージが成長するアニメーション実行
               if(ExZoomObj.activeSelf==false){
                    ExZoomObj.SetActive(true);
               }
               if(NowTime2 < 1.0f){
                    // NowTime2 drives scale and alpha together. At 0.5, for example, the zoom
                    // sprite is at scale 2 with half alpha, and the white overlay is also at half
                    // alpha.
                    NowTime2 += Time.deltaTime / ExZoomTime;
                    ExZoomObj.transform.localScale = Vector3.Lerp(new Vector3(1.0f,1.0f,1.0f),new Vector3(3.0f,3.0f,3.0f),NowTime2);
                    ExZoomObj.GetComponent<UISprite>().color = Color.Lerp(new Color(1.0f,1.0f,1.0f,1.0f),new Color(1.0f,1.0f,1.0f,0.0f),NowTime2);
                    ExWhiteObj.GetComponent<UISprite>().color = Color.Lerp(new Color(1.0f,1.0f,1.0f,1.0f),new Color(1.0f,1.0f,1.0f,0.0f),NowTime2);
               }
               else{
                    ExMode_HatsudouWhite = false;                                                                           // 計時タイマー2以上でアニメーションオフ＆ゲージ初期化
                    ExGageReset();
               }
          }

          
// Exゲージ発動中アニメーション         
     
          if(ExMode_Hatsudou){
               if(ExWhiteObj.activeSelf){
                    ExWhiteObj.SetActive(false);
               }

               if(ExRainbowObj.activeSelf==false){
                    ExRainbowObj.SetActive(true);
               }

               // FlashTime counts seconds within one blink period: red in the first half, white in
               // the second. On the frame it passes the period it wraps to 0 and the colour is
               // left unchanged.
               FlashTime += Time.deltaTime;                                        // 計時タイマーに経過時間を加算

               if(FlashTime > ExHatsudouFlashTime){                                // 計時タイマーがExHatsudouFlashTimeを超えたらタイマー初期化
                    FlashTime = 0.0f;
               }
               else if(FlashTime < ExHatsudouFlashTime / 2f){                      // 計時タイマーがExHatsudouFlashTimeの半分未満ならテキスト色を赤に変更
                    ExHatsudouText.GetComponent<UILabel>().color = new Color(255,0,0,255);
               }
               else{
                    ExHatsudouText.GetComponent<UILabel>().color = new Color(255,255,255,255);         // 計時タイマーがExHatsudouFlashTimeの半分以上なら色を白に変更
               }


               // Moves the rainbow ExRainbowSpeed units per frame along its own up axis, not
               // scaled by deltaTime, until localPosition.y reaches 280. It then snaps back to the
               // origin.
               if(ExRainbowObj.transform.localPosition.y < 280)                         // 虹イメージが280に達したら0ポジションにリセット
               {       
                    ExRainbowObj.transform.Translate(0,ExRainbowSpeed,0);
               }
               else{
                    ExRainbowObj.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
               }
          
               if(ExHatsudouText.GetComponent<UILabel>().text != "発動中"){                  // ゲージ発動中にその他のテキスト変更がかかったらここで発動中テキストに戻す
                    ExHatsudouText.GetComponent<UILabel>().text = "発動中";
               }
          }
          else{                                                                // Exゲージ発動商アニメーションオフ時のゲージフォントを青春に戻す
          
               // The restore steps run only while the text differs from the idle label. They
               // therefore execute once, on the first frame after the active state ends, rather
               // than every frame.
               if(ExHatsudouText.GetComponent<UILabel>().text != "青春"){                    // ゲージ発動中にその他のテキスト変更がかかったらここでテキストを統一する
                    ExHatsudouText.GetComponent<UILabel>().text = "青春";
                    ExHatsudouText.GetComponent<UILabel>().color = new Color(255,255,255,255);         // 発動中の赤フラッシュ色を白に戻す
                    ExRainbowObj.SetActive(false);
               }
               
          }
     }
}
