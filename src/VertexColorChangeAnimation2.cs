/*
 * Drives the red, green and blue of every vertex color on the attached mesh from three curves over
 * time, keeping each vertex's alpha. A three-state machine advances in Update: Play or the
 * auto-play flag starts it. When time passes the latest final key among the curves, it either ends
 * or restarts from zero.
 */
using UnityEngine;

/// <summary>
/// オブジェクトのアニメーションコントロールをおこなうクラス。<br />
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class VertexColorChangeAnimation2 : PlayingInterface
{
    // 各色の変化をコントロールするアニメーションカーブ
    public AnimationCurve Red;
    public AnimationCurve Green;
    public AnimationCurve Blue;

    public bool PlayAutomaticaly;

    public bool Loop;

    private enum Step
    {
        Wait,
        Playing,
        End
    }

    /// <summary>
    /// 処理段階
    /// </summary>
    private Step mStep;

    /// <summary>
    /// 再生時間
    /// </summary>
    private float mTime;

    /// <summary>
    /// アニメーションカーブから取得する最終キーフレームの時間。
    /// </summary>
    private float mLastTime;

    private MeshFilter mMeshFilter;
    private Color[] vertexColors;

    private void Awake()
    {
        mMeshFilter = GetComponent<MeshFilter>();

        // Reading mesh from the filter gives this object its own mesh instance, so color writes do
        // not change the shared asset.
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        vertexColors = mesh.colors;
        Debug.Log(vertexColors.Length);


        for (int i=0; i < vertexColors.Length; i++)
        {
            Debug.Log(vertexColors[i].a);
        }


        // The run length is the latest final-key time of the three curves, for example ends at 1,
        // 2.5 and 2 give 2.5; each curve needs at least one key for this indexing.
        mLastTime = Red.keys[Red.length - 1].time;
        if (mLastTime < Green.keys[Green.length - 1].time)
        {
            mLastTime = Green.keys[Green.length - 1].time;
        }
        if (mLastTime < Blue.keys[Blue.length - 1].time)
        {
            mLastTime = Blue.keys[Blue.length - 1].time;
        }
    }

    private void Start()
    {
        if (PlayAutomaticaly)
        {
            mStep = Step.Playing;
        }
    }

    private void Update()
    {
        // マテリアルの色を時間で評価したアニメーションカーブから取得した値で更新する。
        switch (mStep)
        {
        case Step.Wait:
            break;
        case Step.Playing:
            mTime += Time.deltaTime;

            // A false result means time has passed the end: without Loop the state moves to End,
            // with Loop time resets and the next frame starts over.
            if (!UpdateMaterialColor(mTime))
            {
                if (!Loop)
                {
                    mStep = Step.End;
                }
                else
                {
                    mTime = 0;
                }
            }
            break;
        case Step.End:
            break;
        }
    }

    private bool UpdateMaterialColor(float time)
    {
        bool result = true;

        Color color = Color.white;
        color.r = Red.Evaluate(time);
        color.g = Green.Evaluate(time);
        color.b = Blue.Evaluate(time);

        SetColors(color);

        // The colors are applied before this test, so the frame that crosses the end still writes
        // values evaluated past the final key.
        if (time > mLastTime)
        {
            result = false;
        }

        return result;
    }

    protected void SetColors(Color color)
    {
        // Current colors are read on each call, so alpha set elsewhere survives; a mesh without
        // colors gives an empty array and nothing is written.
        Color[] tempVertexColors = mMeshFilter.mesh.colors;
        for (int i = 0; i < tempVertexColors.Length; i++)
        {
            tempVertexColors[i].r = color.r;
            tempVertexColors[i].g = color.g;
            tempVertexColors[i].b = color.b;
            tempVertexColors[i].a = tempVertexColors[i].a;
        }
        mMeshFilter.mesh.colors = tempVertexColors;

    }

    /// <summary>
    /// アニメーションさせる
    /// </summary>
    public override void Play()
    {
        mStep = Step.Playing;
        mTime = 0;
    }

    public override bool isPlaying
    {
        get
        {
            // Wait also counts as playing, so a component that was never started reports true.
            return (mStep != Step.End);
        }
    }
}
