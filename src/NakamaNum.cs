/*
 * Places an object at the position given to SetPos plus a fixed Y offset and a sine bob driven by
 * a frame counter, can turn it to the camera's billboard rotation, and shows one cell of a 4x4
 * texture grid on its mesh.
 */
using System;
using UnityEngine;

public class NakamaNum : MonoBehaviour
{
    [SerializeField] int m_Pattern;
    [SerializeField] float m_OfsY;
    [SerializeField] float m_WaveY;
    [SerializeField] int m_Counter;

	// Use this for initialization
	void Start ()
    {
	}
	// Update is called once per frame
	void Update ()
    {
        m_Counter += 1;
        if(m_Counter>60){
            m_Counter = 0;
        }
	}

    //  Y位置オフセット
    public void SetOfsY(float ofsy)
    {
        m_OfsY = ofsy;
    }

    //  Y揺れ
    public void SetWaveY(float wavey)
    {
        m_WaveY = wavey;
    }

    //  座標設定
    public void SetPos(Vector3 P)
    {
        P.y += m_OfsY;
	    // m_Counter runs 0..60, so the sine covers one cycle: at 15 it adds m_WaveY, at 45 it
	    // subtracts it.
	    P.y += m_WaveY*Mathf.Sin((float)(m_Counter/30.0f*Math.PI));
        transform.position = P;
    }
	//  ビルボード回転
	public void SetRotBillboard()
	{
		if (SingletonMonoBehaviour<GameCameraManager>.Instance != null) {
			transform.rotation = SingletonMonoBehaviour<GameCameraManager>.Instance.GetBillboard();
		}
	}
    //  パターン指定
    public void SetPattern4x4(int patno)
    {
        if(m_Pattern == patno){
            return;
        } 
        MeshFilter meshfilter = gameObject.GetComponent<MeshFilter>();
        meshfilter.mesh.uv = GameMainFunction.GetTexureDivisionUV(4,4,patno);
        m_Pattern = patno;
    }
}
