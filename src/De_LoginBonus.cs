/*
 * Plays a stamp effect on one login-bonus plate once another script sets LoginBomus_StampOn. The
 * effect is spawned once under the cached "UI Root", placed at the plate and started on AnimState
 * 1. After one second of accumulated time the plate's "Stamp" child is shown and the effect is
 * destroyed.
 */
using UnityEngine;

public class De_LoginBonus : MonoBehaviour {

     public GameObject LoginBonus_StampObj;          // ログインボーナススタンプエフェクト用オブジェクト
     public bool LoginBomus_StampOn;                        // スタンプエフェクト生成用判断トリガー

     float EffPlayTime;                                 // スタンプエフェクト生成後経過時間格納用変数
     GameObject EffStampObj;                                 // スタンプエフェクト用オブジェクト格納用変数
     private GameObject StampObj;                             // 挿入用スタンプ画像キャッシュ用変数
     private GameObject UIRoot;                               // UIルートをキャッシュするための変数

     void Start () {
          LoginBomus_StampOn = false;                                       // エフェクト生成判断トリガー初期化
          StampObj = transform.Find("Stamp").gameObject;            // スタンプ画像をキャッシュ
          EffPlayTime = 0;                                                  // エフェクト再生用時間初期化
          this.UIRoot = GameObject.Find("UI Root");                    // UIルートをキャッシュ

     }

     void Update () {

     // Once the Stamp child is active this condition fails, so the timer stops and the effect is
     // not spawned again for this plate.
     if(LoginBomus_StampOn==true && StampObj.activeSelf==false){        // 生成判断トリガー有効且つスタンプ画像が表示されていないとき処理を行う
          
               EffPlayTime += Time.deltaTime;                              // 経過時間を加算

               // EffStampObj doubles as the spawn-once guard while the timer runs toward one
               // second.
               if(EffStampObj==null){                                              // エフェクト生成用判断
                    EffStampObj = Instantiate(LoginBonus_StampObj) as GameObject;       // 登録スタンプエフェクト生成＆オブジェクトのキャッシュ
                    EffStampObj.transform.parent = this.UIRoot.transform;                     // UIルートの子として登録
                    // Assigning a parent keeps the world scale, so the local scale is reset to 1
                    // to follow the UI Root's scale.
                    EffStampObj.transform.localScale = new Vector3(1f,1f,1f);                 // スケールを1に整頓
                    EffStampObj.transform.position = this.gameObject.transform.position;          // エフェクト座標をプレートの座標に合わせる
                    EffStampObj.GetComponent<Animator>().SetInteger("AnimState",1);                    // エフェクトアニメ再生
               }

               if(EffPlayTime >= 1f){                  // 経過時間が1秒を超えた瞬間スタンプ画像を表示＆スタンプエフェクトを削除
                    StampObj.SetActive(true);
                    Destroy(EffStampObj);
               }
               
               
          }


     
     }
     
}
