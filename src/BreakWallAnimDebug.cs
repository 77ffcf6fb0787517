/*
 * While any object named "37_Bomb(Clone)" exists, sets the "18_BreakWall" animator's AnimState to
 * 1. It also schedules AnimReset to set it back to 0 three seconds later.
 */
using UnityEngine;

public class BreakWallAnimDebug : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(GameObject.Find("37_Bomb(Clone)")){
            GameObject.Find("18_BreakWall").GetComponent<Animator>().SetInteger("AnimState",1);
            Invoke("AnimReset",3);
        }
    }


    void AnimReset(){
            GameObject.Find("18_BreakWall").GetComponent<Animator>().SetInteger("AnimState",0);
    }
}
