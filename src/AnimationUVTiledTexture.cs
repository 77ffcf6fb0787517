/*
 * Steps a mesh's texture coordinates through a grid of tiles over time. Awake caches the shared
 * mesh's original UVs and the per-step offsets. Play starts a coroutine that waits DelayTime, then
 * for each grid cell adds an offset to every original UV and writes the result to the object's own
 * mesh, repeating while loop is set. The playing flag is raised by Play and cleared when the
 * coroutine leaves its loop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Animationクラスを使用したフレームごとのUV値の書き換え
/// </summary>
[RequireComponent ( typeof ( MeshFilter ) )]
public class AnimationUVTiledTexture : PlayingInterface {
    public int columns = 2;											///< 列
    public int rows = 2;											///< 行	
    public float framesPerSecond = 10;								///< フレーム毎に飛ばすアニメ指定をおこなう処理	
    public bool PlayOnAwake = true;									///< Awake時に処理を実行するか
    public bool loop;												///< ループするか
    public float DelayTime;											///< ディレイをかけてアニメをはじめる処理
    private bool mIsPlaying = false;								///< プレイしているか
    private Vector2[] mBaseUVs;										///< オリジナルのUV
    private Vector2[] uvs;											///< 変形後のUV
    private float u_bias;											///< 行にそって動かす場合のXの動き
    private float v_bias;											///< 列にそって動かす場合のYの動き
    private MeshFilter mMeshFilter;									///< 対象specシートのMeshを取得
	
    void Awake () {
        mMeshFilter = GetComponent<MeshFilter>();
        mBaseUVs = mMeshFilter.sharedMesh.uv;
        // With rows 4 the x offset step is 0.25; with a single row it is 0, so the x coordinate
        // never moves.
        if( rows > 1 ) {
            u_bias = 1.0f / rows;
        } else {
            u_bias = 0;
        }
        if( columns > 1 ) {
            v_bias = 1.0f / columns;
        } else {
            v_bias = 0;
        }
        
        // Working copy reused by every step, so no new array is made per frame.
        uvs = new Vector2[mBaseUVs.Length];
        for(int i = 0; i < uvs.Length; ++i){
            uvs[i].x = mBaseUVs[i].x;
            uvs[i].y = mBaseUVs[i].y;
        }
    }
    
    void Start(){
        if( PlayOnAwake ) {
            Play();
        }
    }
    
    /// <summary>
    /// 再生処理
    /// </summary>
    public override void Play() {
        StartCoroutine(updateTiling());
        mIsPlaying = true;
    }
	
    /// <summary>
    /// CUV値を変更する処理
    /// </summary>
    IEnumerator updateTiling () {
        //開始まで待機
        yield return new WaitForSeconds(DelayTime);
        int count = rows * columns;
        
        do{
            for ( int index = 0; index < count; ++index)
            {
                // Example with columns 2 and rows 2: index 0 to 3 gives (i, j) of (0,0), (0,1),
                // (1,0), (1,1), and index 3 shifts every UV by (0.5, 0.5).
                int i = index / columns;
                int j = index % columns;
                
                for(int uv_index = 0; uv_index < uvs.Length; ++uv_index ) {
                    uvs[uv_index].x = mBaseUVs[uv_index].x + i * u_bias;
                    uvs[uv_index].y = mBaseUVs[uv_index].y + j * v_bias;
                }
                
                // Reading mesh, unlike sharedMesh, gives this object its own mesh instance, so
                // other users of the shared mesh keep their UVs.
                mMeshFilter.mesh.uv = uvs;
		        yield return new WaitForSeconds(1.0f / framesPerSecond);
            }
        }while(loop);
        mIsPlaying = false;
	}
    
    /// <summary>
    /// 再生中かの確認
    /// </summary>
    /// <value>The is playing.</value>
    public override bool isPlaying {
        get {
            return mIsPlaying;
        }
    }
}
