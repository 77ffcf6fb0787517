/*
 * Animates the colour of every vertex of a mesh from four curves, one per channel. Awake finds the
 * latest last-key time among the curves. Update advances elapsed time while playing and writes the
 * evaluated colour; once time passes that end it stops, or restarts at 0 when Loop is set.
 */
using UnityEngine;

/// <summary>
/// 頂点カラーの書き換え動作
/// </summary>
[RequireComponent ( typeof ( MeshFilter ) )]
public class VertexColorChangeAnimation : PlayingInterface {
    private enum Step
    {
        Wait,
        Playing,
        End,
    }
        
    public AnimationCurve Red;
    public AnimationCurve Green;
    public AnimationCurve Blue;
    public AnimationCurve Alpha;
    public bool PlayAutomaticaly;
    public bool Loop;

    private Step mStep;
    private float mTime;
    private float mLastTime;
    
    private MeshFilter mMeshFilter;
    
    void Awake(){
        mMeshFilter = GetComponent<MeshFilter>();
        // Example: curves ending at 1, 0.5, 2 and 1.5 seconds give 2. Each curve needs at least
        // one key.
        mLastTime = Red.keys[Red.length - 1].time;
        if(mLastTime < Green.keys[Green.length - 1].time) mLastTime = Green.keys[Green.length-1].time;
        if(mLastTime < Blue.keys[Blue.length -1].time) mLastTime = Blue.keys[Blue.length-1].time;
        if(mLastTime < Alpha.keys[Alpha.length - 1].time) mLastTime = Alpha.keys[Alpha.length -1].time;
    }
    
	void Start () {
        if(PlayAutomaticaly){
            mStep = Step.Playing;
        }
	}
	
	void Update () {
        switch(mStep){
        case Step.Wait: ///< 未動作
            break;
        case Step.Playing: ///< 動作中
            mTime += Time.deltaTime;
            // UpdateMaterialColor writes the colour for this time first and returns false only
            // afterwards, so the frame past the end still gets a colour.
            if(!UpdateMaterialColor( mTime )){
                if(!Loop){
                    mStep = Step.End;
                }else{
                    mTime = 0.0f;
                }
            }
            break;
        case Step.End: ///< 動作終了
            break;
        }
	}
    
    private bool UpdateMaterialColor(float time){
        bool isPlay = true;
        Color value = Color.white;
        value.r = Red.Evaluate ( time );    ///< 経過時間から領域を指定
        value.g = Green.Evaluate ( time );
        value.b = Blue.Evaluate ( time );
        value.a = Alpha.Evaluate ( time );
        SetColors ( value );
        if(time > mLastTime) isPlay = false;
        return isPlay;
    }
    
    protected void SetColors(Color color)
    {
        // Reads the instance mesh's colour array, fills every entry with one colour and assigns it
        // back.
        Color[] colors = mMeshFilter.mesh.colors;
        for(int i = 0;i < colors.Length;++i)colors[i] = color;
        mMeshFilter.mesh.colors = colors;
    }

    /// <summary>
    /// 再生処理
    /// </summary>
    public override void Play() {
        mStep = Step.Playing;
        mTime = 0.0f;
    }

    /// <summary>
    /// 停止処理
    /// </summary>
    public void Stop() {
        mStep = Step.End;
    }

    /// <summary>
    /// 再生済みかの確認
    /// </summary>
    /// <value>The is playing.</value>
    public override bool isPlaying {
        get {
            // True in Wait as well as Playing; only End, reached by Stop or a finished non-looping
            // run, gives false.
            return (mStep == Step.End) == false;
        }
    }
}
