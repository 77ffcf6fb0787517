using UnityEngine;

public class NakamaNumCount : MonoBehaviour
{
    [SerializeField] int m_Pattern;

	// Use this for initialization
	void Start ()
    {
        //初期値設定
        SetPattern16x16(36);
	}
	// Update is called once per frame
	void Update ()
    {
	}

    //  パターン指定
    public void SetPattern16x16(int patno)
    {
        // Skips the UV rewrite when the pattern is unchanged.
        if(m_Pattern == patno){
            return;
        }
        MeshFilter meshfilter = gameObject.GetComponent<MeshFilter>();
        meshfilter.mesh.uv = GameMainFunction.GetTexureDivisionUV(16,16,patno);
        m_Pattern = patno;
    }
}
