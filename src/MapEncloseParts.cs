/*
 * Builds one wall quad of the enclosure. SetPos and SetU only store geometry and U coordinates in
 * fields. Create then writes the four vertices and UVs into the MeshFilter's mesh and places the
 * object, so it must run after both. SetTexture swaps the renderer's texture.
 */
using UnityEngine;
//------------------------------------------------
// マップ囲いパーツ
//------------------------------------------------
public class MapEncloseParts : MonoBehaviour 
{
    // Down: ０
    // Over: １

    [SerializeField]private Vector3 m_pos = new Vector3(0,0,0);
    /// <summary>
    /// The arrays hold the start corner at index 0 and the end corner at index 1.
    /// </summary>
    [SerializeField]private float m_h = 0;
    [SerializeField]private float[] m_x = new float[2] { 0, 0 };
    [SerializeField]private float[] m_z = new float[2] { 0, 0 };
    [SerializeField]private float[] m_u = new float[2] { 0, 0 };

    //------------------------------------------------
    // マップ囲いパーツ生成
    //------------------------------------------------
    public void Create()
    {
        MeshFilter filter = GetComponent<MeshFilter>();

        Vector3[] vertices = new Vector3[4];
        // Vertices 0 and 2 sit at -m_h and 1 and 3 at 0. Since Create sets localPosition.y to m_h,
        // the wall runs from 0 to m_h in the parent's space.
        vertices[0] = new Vector3(m_x[0], -m_h, m_z[0]);
        vertices[1] = new Vector3(m_x[1], 0, m_z[1]);
        vertices[2] = new Vector3(m_x[1], -m_h, m_z[1]);
        vertices[3] = new Vector3(m_x[0], 0, m_z[0]);
        filter.mesh.vertices = vertices;

        Vector2[] uv = new Vector2[4];
        // U comes from SetU, while V is fixed: 0 on the bottom edge and 1 on the top.
        uv[0] = new Vector2(m_u[0], 0);
        uv[1] = new Vector2(m_u[1], 1);
        uv[2] = new Vector2(m_u[1], 0);
        uv[3] = new Vector2(m_u[0], 1);
        filter.mesh.uv = uv;

        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();

        this.transform.localPosition = m_pos;
    }

    //------------------------------------------------
    // 座標設定
    //------------------------------------------------
    public void SetPos(float x0, float z0, float x1, float z1, float h, float scale)
    {
        m_x[0] = 0;
        m_z[0] = 0;
        // The start corner becomes the local origin and the end corner is stored as an offset. For
        // example, x0=1, x1=4 and scale=2 give m_x[1]=6 and m_pos.x=2.
        m_x[1] = (x1 - x0) * scale;
        m_z[1] = (z1 - z0) * scale;
        m_h = h * scale;
        m_pos.x = x0 * scale;
        m_pos.y = m_h;
        m_pos.z = z0 * scale;
    }

    //------------------------------------------------
    // Ｕ座標設定
    //------------------------------------------------
    public void SetU(float u0, float u1)
    {
        m_u[0] = u0;
        m_u[1] = u1;
    }

    //------------------------------------------------
    // テクスチャー設定
    //------------------------------------------------
    public void SetTexture(Texture2D tex)
    {
        MeshRenderer mr = (MeshRenderer)this.GetComponent<MeshRenderer>();
        mr.GetComponent<Renderer>().material.mainTexture = tex;
    }
}
