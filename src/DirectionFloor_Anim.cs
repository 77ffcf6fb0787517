/*
 * Cycles a floor's look over SetTime seconds. With SmoothChange on, the colour blends toward
 * Color2 in the first half and back toward Color1 in the second. Otherwise the texture offset
 * switches between (0,0) and (0.5,0) each half. t returns to 0 once it passes SetTime.
 */
using UnityEngine;

public class DirectionFloor_Anim : MonoBehaviour {

    public Color Color1;
    public Color Color2;

    Color NowColor;

    float t;
    public float SetTime;

    public bool SmoothChange;
    bool NowColorSet;

    void Start () {
        // Renderer.material gives this renderer its own material instance, so colour changes here
        // don't touch other floors.
        GetComponent<Renderer>().material.color = Color1;
        t=0;
        NowColorSet = false;
    }

    void Update () {

        if(SmoothChange == true){
            if(t<=SetTime/2f){
                if(NowColorSet==false){
                    NowColor = GetComponent<Renderer>().material.color;
                    NowColorSet =true;
                }
                t += Time.deltaTime;
                GetComponent<Renderer>().material.color = Vector4.Lerp(NowColor,Color2,t / (SetTime / 2f));
            
            }
            else if(t > (SetTime/2f) && t <=( SetTime/1f)){
                if(NowColorSet ==true){
                    NowColor = GetComponent<Renderer>().material.color;
                    NowColorSet =false;
                }
                t +=Time.deltaTime;
                // NowColor is re-read every frame, so each step moves the fraction 2t/SetTime - 1
                // of the remaining distance to Color1. For example, SetTime 2 at t 1.5 gives 0.5.
                NowColor = GetComponent<Renderer>().material.color;
                GetComponent<Renderer>().material.color = Vector4.Lerp(NowColor,Color1,(2 * t) / (SetTime/1) - 1);
            }
            else if(t>SetTime){
                t = 0;
            }
            return;
        }


        if(t<=(SetTime/2f)){
            t+=Time.deltaTime;
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0.0f,0.0f);
        }
        else if(t>(SetTime/2f) && t<=(SetTime/1f)) {
            t+=Time.deltaTime;
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0.5f,0.0f);
        }
        else if(t>SetTime){
            t = 0;
        }
    }
}
