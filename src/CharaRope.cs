/*
 * Draws a rope looped around a line of characters as a mesh built in code. Callers reset the list
 * with ClearRopeChara and add each character's hand, front and back points with AddRopeChara.
 * While at least two characters are held, LateUpdate rebuilds the mesh every frame: SetupAround
 * traces a closed path, CalcPivot resamples it into 256 pivots with a swaying sag, and CalcVertex
 * places three vertices around each pivot. Start builds the triangle and UV tables and allocates
 * the point arrays, so it must run before the first AddRopeChara.
 */
using UnityEngine;

public class CharaRope : MonoBehaviour
{
  const int CHARANUM_MAX		 = 100;
	/// <summary>
	/// Path points are 3 front + N right hands + 3 back + N left hands = 2N+6, so 206 for 100
	/// characters.
	/// </summary>
	const int POSAROUND_NUM_MAX = CHARANUM_MAX*2+6;
	const int DIVISION_ROUND	 = 3;
	const int DIVISION_AXIS		 = 256;
	const int VERTEX_NUM		 = DIVISION_AXIS * DIVISION_ROUND;		// 768.
	const float ROPE_RADIUS		 = 0.1f;															//ロープの半径.
	const float MERGIN_ROPE_CHARA = 0.29f;													//キャラとロープの距離.

  MeshFilter m_MeshFilter;
  MeshRenderer m_MeshRenderer;
  Mesh m_Mesh;
  Vector3[] m_Vertex  = new Vector3[VERTEX_NUM];

  [SerializeField]
	int								m_CharaNum;																			// キャラの数.
  Vector3[]					m_PosCharaHandLeft;
  Vector3[]					m_PosCharaHandRight;
  Vector3[]					m_PosCharaFront;
  Vector3[]					m_PosCharaBack;
  // 単（２点）.
  [SerializeField]
	int								m_PosAroundNum;																	// 経由座標の数.
  Vector3[]					m_PosAround;           													// 周囲の座標.
  // 軸（１点）.
  [SerializeField]
  Vector3[]					m_Pivot;                  // 作用点.

	Vector2[]					m_UV;											//UV座標.
	int[]							m_tris;										//頂点情報.

  // Sin加算値.
  float	m_wt;
  /// <summary>
  /// Counter that steps by 100 each frame and wraps to 0 once it passes 3000.
  /// </summary>
  int	m_wtcnt;

  void Start()
  {
		// Placing the object at the origin keeps its position from offsetting the vertices, which
		// are computed from the supplied points.
		gameObject.transform.position = Vector3.zero;
    m_MeshRenderer = GetComponent<MeshRenderer>();
		// Hidden until at least two characters have been added.
		m_MeshRenderer.GetComponent<Renderer>().enabled = false;
    // 生成
		m_Mesh = new Mesh();
    m_MeshFilter = GetComponent<MeshFilter>();
    m_MeshFilter.sharedMesh = m_Mesh;
    m_MeshFilter.sharedMesh.name = "myMesh";
    SetupTris();
    SetupUV();

    m_wt = 0.0f;
    m_wtcnt = 0;

    m_CharaNum = 0;
    m_PosCharaHandLeft = new Vector3[CHARANUM_MAX];
    m_PosCharaHandRight = new Vector3[CHARANUM_MAX];
    m_PosCharaFront = new Vector3[CHARANUM_MAX];
    m_PosCharaBack = new Vector3[CHARANUM_MAX];
  }

  void LateUpdate()
  {
		if( m_CharaNum < 2 ) { m_MeshRenderer.GetComponent<Renderer>().enabled = false; }
    else{
      // Each frame t advances by 2π/30, and m_wt = 0.6 sin t + 0.4 ranges from -0.2 to 1.0; a
      // counter of 750 gives t = π/2 and m_wt = 1.0. CalcPivot scales the sag by m_wt, so a
      // negative value lifts the rope.
      if( m_wtcnt > 3000 ) { m_wtcnt = 0; }
      float t = 2.0f * Mathf.PI * (float)((float)m_wtcnt/3000.0f);
      m_wt = 0.6f * Mathf.Sin(t) + 0.4f;
      m_wtcnt += CHARANUM_MAX;

      SetupAround();
      CalcPivot();
      // The path and pivot arrays are rebuilt each frame and released after use; only m_Vertex is
      // kept between frames.
      m_PosAround = null;
      CalcVertex();
      m_Pivot = null;

			m_Mesh.vertices = m_Vertex;
			m_Mesh.uv = m_UV;
			m_Mesh.triangles = m_tris;
			m_Mesh.RecalculateNormals();
			m_Mesh.RecalculateBounds();

      m_MeshRenderer.GetComponent<Renderer>().enabled = true;
    }
  }

	/// <summary>
	/// テーブル製作.
	/// </summary>
	void SetupUV()
	{
		m_UV = new Vector2[ VERTEX_NUM ];
		Vector2 uv0 = new Vector2(0.0f, 0.0f);
		Vector2 uv1 = new Vector2(0.0f, 1.0f);
		Vector2 uv2 = new Vector2(1.0f, 1.0f);
		Vector2 uv3 = new Vector2(1.0f, 0.0f);

		for (int i = 0; i < VERTEX_NUM-4; i += 4)
		{
		  m_UV[i] = uv0;
		  m_UV[i+1] = uv1;
		  m_UV[i+2] = uv2;
		  m_UV[i+3] = uv3;
		}
	}

	/// <summary>
	/// テーブル製作.
	/// </summary>
	void SetupTris()
	{
		// Vertex k of ring j is at index 3j+k. Each pass joins ring j to ring j+1 with two
		// triangles per pair of adjacent vertices, so value advances by 3 per ring.
		m_tris = new int[DIVISION_AXIS*(DIVISION_ROUND-1)*2*3];

		int index = 0;
		int value = 0;
		for( int j = 0; j < DIVISION_AXIS-1; j++ )
		{
			for( int i = 0; i < DIVISION_ROUND-1; i++ )
			{
        m_tris[index + 0] = value + DIVISION_ROUND + 1;
        m_tris[index + 1] = value + 1;
        m_tris[index + 2] = value + 0;
        m_tris[index + 3] = value + 0;
        m_tris[index + 4] = value + DIVISION_ROUND;
        m_tris[index + 5] = value + DIVISION_ROUND + 1;
				index += 6;
				value += 1;
			}
      value += 1;
		}

    // フタ.
    m_tris[index + 0] = 1;
    m_tris[index + 1] = value + 1;
    m_tris[index + 2] = value + 0;
    m_tris[index + 3] = value + 0;
    m_tris[index + 4] = 0;
    m_tris[index + 5] = 1;
		value += 1;
		index += 6;
    m_tris[index + 0] = 2;
    m_tris[index + 1] = value + 1;
    m_tris[index + 2] = value + 0;
    m_tris[index + 3] = value + 0;
    m_tris[index + 4] = 1;
    m_tris[index + 5] = 2;
		value += 1;

	}

  public void ClearRopeChara()
  {
    m_CharaNum         = 0;
  }

	public void AddRopeChara( Vector3 _PosHandLeft, Vector3 _PosHandRight, Vector3 _PosFront, Vector3 _PosBack )
  {
    // Characters beyond CHARANUM_MAX are dropped without notice.
    if( m_CharaNum >= CHARANUM_MAX )
      return;

    m_PosCharaHandLeft[m_CharaNum]  = _PosHandLeft;
    m_PosCharaHandRight[m_CharaNum] = _PosHandRight;
    m_PosCharaFront[m_CharaNum]     = _PosFront;
    m_PosCharaBack[m_CharaNum]      = _PosBack;
    m_CharaNum++;
  }

	void SetupAround()
	{
		// アラウンド作る.
    m_PosAroundNum = 0;
    m_PosAround    = new Vector3[ POSAROUND_NUM_MAX ];
    // 先頭. 
    m_PosAround[m_PosAroundNum++]  = m_PosCharaFront[0] * 0.2f + m_PosCharaHandLeft[0] * 0.8f;
    m_PosAround[m_PosAroundNum++]  = m_PosCharaFront[0];
    m_PosAround[m_PosAroundNum++]  = m_PosCharaFront[0] * 0.2f + m_PosCharaHandRight[0] * 0.8f;
    // 右.
    for( int i = 0; i < m_CharaNum; i++ )
    {
			m_PosAround[m_PosAroundNum++] = m_PosCharaHandRight[i];
    }
    // 最後.
    m_PosAround[m_PosAroundNum++]  = m_PosCharaBack[m_CharaNum-1] * 0.2f + m_PosCharaHandRight[m_CharaNum-1] * 0.8f;
    m_PosAround[m_PosAroundNum++] = m_PosCharaBack[m_CharaNum-1];
    m_PosAround[m_PosAroundNum++]  = m_PosCharaBack[m_CharaNum-1] * 0.2f + m_PosCharaHandLeft[m_CharaNum-1] * 0.8f;
    // 左.
    for( int i = m_CharaNum-1; i >= 0; i-- )
    {
			m_PosAround[m_PosAroundNum++] = m_PosCharaHandLeft[i];
    }
	}

  void CalcPivot()
  {
    m_Pivot = new Vector3[DIVISION_AXIS];
    int idx = 0;
    int id = 0;
    for (; id < DIVISION_AXIS; idx++, id++)
    {
      // Spreads the 256 pivots over the path segments: p0 is the segment, s and e are its first
      // pivot and the next segment's first pivot, and rs is the fraction along it. With 10 points,
      // id 30 gives p0 = 1, s = 25, e = 51 and rs = 5/26 ≈ 0.19.
      int p0 = (id*m_PosAroundNum/DIVISION_AXIS);
      int p1 = (p0+1);
      if (p1 >= m_PosAroundNum)
      {
        p1 = 0;
      }

      Vector3 sPos = m_PosAround[p0];
      Vector3 ePos = m_PosAround[p1];

      int s = p0*DIVISION_AXIS/m_PosAroundNum;
      int e = ((p0+1)*DIVISION_AXIS/m_PosAroundNum);
      int sa = e-s;
      float rs = (id-s)/(float)sa;

      m_Pivot[idx] = sPos*(1.0f-rs) + ePos*rs;
      // Segments with no sag: the front cap, four segments around the back cap, and the closing
      // segment; with 10 points p0 values 0–2, 4–7 and 9 are skipped.
      if (  p0 < 3
        || (  p0 >= (((m_PosAroundNum-6)/2)+2)
            && p0 <= (((m_PosAroundNum-6)/2)+5))
       || p0 == (m_PosAroundNum-1))
      {
        continue;
      }
      // The sag is deepest at a segment's midpoint, where it reaches 0.48 times m_wt.
      m_Pivot[idx].y -= Mathf.Sin(Mathf.PI*rs) * 0.48f * m_wt;
		}
	}

  void CalcVertex()
  {
    int	idx = 0;
    Vector3	axisUp = Vector3.zero;
		axisUp.x = 1.0f;
    // Starting from the last pivot makes the first ring's direction follow the closed loop.
    Vector3	prePos = m_Pivot[ DIVISION_AXIS-1 ];
    for( int index0 = 0; index0 < DIVISION_AXIS; index0++ )
    {
      Vector3	dir = m_Pivot[ index0 ] - prePos;
			// The direction is flattened to horizontal so the rings stay upright; the rotation
			// turns local +X onto it.
			dir.y = 0.0f;
			dir.Normalize();
			Quaternion	quat = Quaternion.FromToRotation( axisUp, dir );

      prePos = m_Pivot[ index0 ];
      // 円周へ座標配置.
      float	round = 0.0f;
      // Three vertices at 0, 90 and 180 degrees in the local Y-Z plane, at radius ROPE_RADIUS,
      // form an arch over the pivot rather than a full circle.
      for( int index2 = 0; index2 < DIVISION_ROUND; index2++ )
      {
        Vector3	dirR;
        dirR.x = 0.0f;
        dirR.y = Mathf.Sin(round) * ROPE_RADIUS;
        dirR.z = Mathf.Cos(round) * ROPE_RADIUS;
        dirR = quat * dirR;

				// prePos already holds the current pivot at this point.
				m_Vertex[idx] = prePos + dirR;
        idx++;
        round +=  Mathf.PI*0.5f;
      }
		}
	}
}
