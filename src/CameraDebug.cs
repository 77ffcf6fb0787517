/*
 * Debug camera control. Dragging with the left button pans the camera against the mouse motion.
 * The scroll wheel zooms by changing orthographicSize on an orthographic camera, or by moving
 * along local Z on a perspective one. Adjust_X/Y/Z scale these steps, and Fixed_Y holds the height
 * at DefoPosi.y while panning.
 */
using UnityEngine;

public class CameraDebug : MonoBehaviour {

    Vector3 MousePosi;              //マウスポジション
    Vector3 CameraPosi;             //カメラポジション
    Vector3 MovePosi;               //カメラの移動分
    Vector3 DefoPosi;               //カメラの初期ポジション
    Vector3 NowPosi;                //現在のカメラ位置
    [SerializeField]
    float Adjust_X;                 //カメラの動く分を調整（主にX方向）
    [SerializeField]
    float Adjust_Y;                 //カメラの動く分を調整（主にY方向）
    [SerializeField]                //カメラの動く分を調整（主にZ方向）
    float Adjust_Z;
    [SerializeField]
    bool Fixed_Y;

	// Use this for initialization
	void Start () {
        DefoPosi = transform.position;      //カメラの初期位置をかくにん
        // A zero adjust value would turn that step into no movement, so each unset value falls
        // back to 1.
        if(Adjust_X == 0){
            Adjust_X = 1;                   //初期値がなければ一を設定
        }
        if(Adjust_Y == 0){
            Adjust_Y = 1;                   //初期値がなければ一を設定
        }
        if(Adjust_Z == 0){
            Adjust_Z = 1;                   //初期値がなければ一を設定
        }

        Adjust_Z = 1 * Adjust_Z;
	}
	
	// Update is called once per frame
	void Update () {

        if(GetComponent<Camera>().orthographic){
            
            // In orthographic mode DefoPosi keeps its Start value, so Fixed_Y pins the height to
            // where the camera began.
            if(Input.GetMouseButton(0)){            //ドラッグしたら処理開始
                ShareMove();
            }
            if(Input.GetAxis("Mouse ScrollWheel") > 0){    //スクロールUP
                // Scrolling up enlarges orthographicSize by Adjust_Z, which widens the visible
                // area.
                GetComponent<Camera>().orthographicSize+=Adjust_Z;
            }
            else if(Input.GetAxis("Mouse ScrollWheel") < 0){    //スクロールDown
                GetComponent<Camera>().orthographicSize-=Adjust_Z;
            }
        }
        
        else{
            if(Input.GetMouseButton(0)){
                // In perspective mode DefoPosi is refreshed before each drag step, so Fixed_Y
                // keeps the height the camera had just before that step.
                DefoPosi = transform.position;
                ShareMove();
            }

            if(Input.GetAxis("Mouse ScrollWheel") > 0){    //スクロールUP
                NowPosi = transform.position;
                transform.Translate(0,0,Adjust_Z);
            }
            else if(Input.GetAxis("Mouse ScrollWheel") < 0){    //スクロールDown
                NowPosi = transform.position;
                transform.Translate(0,0,-Adjust_Z);
            }
        }
	}

    void ShareMove(){
        // The translation is in local space and negated so the view follows the drag. For example,
        // Mouse X 0.5 with Adjust_X 2 moves the camera 1 unit along its local -X.
        transform.Translate(-Input.GetAxis("Mouse X")*Adjust_X, -Input.GetAxis("Mouse Y")*Adjust_Y, 0);
        if(Fixed_Y){
            NowPosi = transform.position;
            transform.position = new Vector3(NowPosi.x,DefoPosi.y,NowPosi.z);
        }
    }
}
