/*
 * Plays the item power-up presentation: three scene objects are found by name and their animators
 * cached, then either the item icon plus one ball model per owned ball kind, or a jewel, is
 * attached to child hook points. Awake must run before Start because it fills the hook and
 * animator arrays that CreateData uses. Update steps a small state machine that plays sounds at
 * set points of the base animation and switches every animator to the second animation once the
 * first passes a threshold. It leaves for the home scene while mouse button 0 is held.
 */
using UnityEngine;

public class ItemPowerUp : MonoBehaviour
{
    public enum GMBase
    { 
        BASE = 0,
        EFF_01,
        EFF_02,
        END,
    };

    public enum GMItem
    { 
        ITEM_00 = 0,
        ITEM_01,
        END,
    };

    public enum MODE 
    {
        SEISHUN_TAMA,
        JEWEL,
    };

    public enum AnimeNo
    {
        ANIM_00 = 0,
        ANIM_01,
        END, 
    };

    public enum AudioNo {
        START,
        CANNON,
        FANFARE,
        END,
    };

    public enum STEP
    {
        INIT,
        LOOP_01,
        LOOP_02,
        FADEOUT,
        END,
    };

    /// <summary>
    /// Object names looked up with GameObject.Find and indexed by GMBase; each must name an active
    /// object in the scene.
    /// </summary>
    private string[]        m_BaseName = {
        "01_ItemPowerUp 1",
        "01_ItemPowerUp_Eff",
        "01_ItemPowerUp_Eff2",
    };

    /// <summary>
    /// Full-path state names, hashed in Awake; only the BASE entry is compared with the current
    /// state's fullPathHash.
    /// </summary>
    private string[]        m_BaseAnimator1 = {     
        "Base Layer.01_ItemPowerUp_Anim1",
        "Base Layer.01_ItemPowerUp_Camera_Anim1",
        "Base Layer.01_ItemPowerUp_Eff_Anim1",
    };

    /// <summary>
    /// Child paths under BASE for ITEM_00 and under EFF_02 for ITEM_01, where the item icons are
    /// attached.
    /// </summary>
    private string[]        m_ItemHookName = {
        "itemGP/item/item1",
        "01_ItemPowerUp_Telop/01_ItemPowerUp_Telop/Item",
    };

    public GameObject       m_PrefabItem;
    public GameObject       m_PrefabAtlus;

    public GameObject[]     m_PrefabSeishunBall;
    public GameObject       m_PrefabJewel;


    readonly int m_SeishunBallKindNum = 9;
    private string[]        m_SeishunBallName = {
        "itemGP/tama/tama1",
        "itemGP/tama/tama2",
        "itemGP/tama/tama3",
        "itemGP/tama/tama4",
        "itemGP/tama/tama5",
        "itemGP/tama/tama6",
        "itemGP/tama/tama7",
        "itemGP/tama/tama8",
        "itemGP/tama/tama9",
    };

    /// <summary>
    /// Indexed by m_UseObjectNum, the number of ball models shown, so it covers counts 0 to 9;
    /// Start divides the chosen entry by 66 to get the normalized time at which the first animation
    /// counts as finished.
    /// </summary>
    private float[]         m_SeishunBallFrame = {
        37f, //tama1
        37f, //tama2
        48f, //tama3
        48f, //tama4
        48f, //tama5
        56f, //tama6
        60f, //tama7
        60f, //tama8
        66f, //tama9
        66f, //jewel
    };

    [SerializeField]
    private MODE            m_Mode;
    [SerializeField]
    private STEP            m_Step;

    //自前
    [SerializeField]
    private GameObject[]    m_GmBase;
    [SerializeField]
    protected Animator[]    m_AnimatorBase;
    [SerializeField]         
    protected int[]         m_NowAnimatorBaseHash;
    [SerializeField]
    protected float         m_AnimeEndFrameCount; //!< 積み増し出現のアニメーションを終了判定するフレーム

    //追加
    public GameObject[]     m_GmItemHook = null;

    public GameObject       m_GmItemAtlus = null;
    public GameObject[]     m_GmItem = null;
    [SerializeField]
    private GameObject[]    m_GmSeishunBallHook = null;

    [SerializeField]
    protected int           m_UseObjectNum = 0;
    [SerializeField]
    protected bool[]        m_isAudioCall = null;
    [SerializeField]
    protected int           m_PowerUpItem;
    [SerializeField]
    protected int[]         m_UseSeishunBallID;
    /// <summary>
    /// Normalized-time points of the base animator after which each sound plays; 1.32 lies past one
    /// full length of the state.
    /// </summary>
    private float[]         m_AudioCallTime = {
        0f, //START
        0.7f, //CANNON
        1.32f, //FANFARE
    };
	
	void Awake()
	{
		Nowloading.Instance.ShowNowLoading(false);
		FadeManager.Instance.Fadein(0.1f);

        //自前
        m_GmBase = new GameObject[(int)GMBase.END];
        m_AnimatorBase = new Animator[(int)GMBase.END];
        m_NowAnimatorBaseHash = new int[(int)GMBase.END];
        // One pass per GMBase entry caches the object, its Animator and the hash of its first
        // animation state.
        for (int i = 0; i < (int)GMBase.END; i++)
        {
            m_GmBase[i] = GameObject.Find(m_BaseName[i]);
            m_AnimatorBase[i] = m_GmBase[i].GetComponent<Animator>();
            m_NowAnimatorBaseHash[i] = Animator.StringToHash(m_BaseAnimator1[i]);
        }

        //追加
        m_GmItemHook = new GameObject[(int)GMItem.END];
        m_GmItem = new GameObject[(int)GMItem.END];

        // FindChild takes a slash-separated path relative to the object, so these hooks sit deep
        // inside the BASE and EFF_02 hierarchies.
        m_GmItemHook[(int)GMItem.ITEM_00] = m_GmBase[(int)GMBase.BASE].transform.FindChild(
            m_ItemHookName[(int)GMItem.ITEM_00]).gameObject;
        m_GmItemHook[(int)GMItem.ITEM_01] = m_GmBase[(int)GMBase.EFF_02].transform.FindChild(
            m_ItemHookName[(int)GMItem.ITEM_01]).gameObject;

        m_GmSeishunBallHook = new GameObject[m_SeishunBallKindNum];
        for (int i = 0; i < m_SeishunBallKindNum; i++)
        {
            m_GmSeishunBallHook[i] = m_GmBase[(int)GMBase.BASE].transform.FindChild(
                m_SeishunBallName[i]).gameObject;
        }
        m_UseSeishunBallID = new int[m_SeishunBallKindNum];

        m_isAudioCall = new bool[(int)AudioNo.END];
        
        //tmp MODE Get
        m_Mode = MODE.SEISHUN_TAMA;
        // A power-up item value of 1 selects the jewel presentation; any other value keeps the
        // ball mode.
        if (AppData.Doc.GetPowerUpItem() == 1)
        {
            m_Mode = MODE.JEWEL;
        }
        
        m_Step = STEP.INIT;
    }
	
	void Start ()
	{
        CreateData(m_Mode);

        // Example: three ball kinds shown gives 48 / 66, about 0.73, and nine gives 66 / 66 = 1,
        // the whole first animation. Jewel mode sets the count to 1, giving 37 / 66.
        m_AnimeEndFrameCount = m_SeishunBallFrame[m_UseObjectNum]/ 66; //Mixamoからのエクスポート基準
	}
    
    void Update()
    {         
        // INIT only waits one frame; LOOP_01 and LOOP_02 play timed sounds; END does nothing.
        // m_Step++ relies on LOOP_01 directly following INIT in the enum.
        switch( m_Step )
		{
            case STEP.INIT:
                {
                    m_Step++;
                }
                break;
            case STEP.LOOP_01:
                {
                    PlaySeAnimator((int)AnimeNo.ANIM_00);

                    // IsPlayAnimator returns false once normalized time reaches the threshold or
                    // when the base animator is in any other state, and then every animator is
                    // told to switch to the second animation.
                    if (IsPlayAnimator((int)AnimeNo.ANIM_00) == false)
                    {
                        //アイテムが取得されたという意味でのアニメーション遷移
                        SetPlayAnimator((int)AnimeNo.ANIM_01);
                        m_Step = STEP.LOOP_02;
                    }
                }
                break;
            case STEP.LOOP_02:
                {
                    PlaySeAnimator((int)AnimeNo.ANIM_01);

                }
                break;
            
            case STEP.END:
                break;
        }

        // GetMouseButton is true on every frame the button is held, not only the first; setting
        // END keeps the scene change from being requested again.
        if ((int)m_Step <= (int)STEP.LOOP_02 &&
            Input.GetMouseButton(0))
        {
            SceneManager.Instance.NextSceneFadeOutWhite("GameHome", 0.3f);
            m_Step = STEP.END;
        }
    }

    private void CreateData(MODE mode)
    { 
         m_GmItemAtlus = PrefabController.Clone(m_PrefabAtlus);

        switch (mode)
        {
            case MODE.SEISHUN_TAMA:
                {
                    
                    // Parameter 0 is the item type whose large atlas icon is shown.
                    m_PowerUpItem = AppData.Doc.GetItemPowerUpParam(0);
                    m_UseObjectNum = 0;

                    // Parameters 1 to 9 hold the amount of each ball kind, and kinds with a
                    // positive value are packed in order. Example: only kinds 2 and 5 positive
                    // gives IDs [2, 5] and a count of 2, so hook 0 gets prefab 2 and hook 1 gets
                    // prefab 5.
                    for( int i = 1; i < m_SeishunBallKindNum + 1; i++)
                    {
                        if (AppData.Doc.GetItemPowerUpParam(i) > 0)
                        {
                            m_UseSeishunBallID[m_UseObjectNum] = i;
                            m_UseObjectNum++;
                        }
                    }

                    for (int i = 0; i < (int)GMItem.END; i++) 
                    {
                        m_GmItem[i] = Create(m_GmItemHook[i], m_PrefabItem);
                        
                        // 道具アイコン画像表示
                        SetTextureUV(m_GmItem[i], GameDefData.GetItemAtlusName((GameDef.ItemType)m_PowerUpItem, GameDef.ItemAtlusSize.L));
                    }

                    for (int i = 0; i < m_UseObjectNum; i++)
                    {
                        // The prefab array is indexed by kind ID, 1 to 9, so it needs an entry at
                        // index 9 when kind 9 is present.
                        Create(m_GmSeishunBallHook[i], m_PrefabSeishunBall[m_UseSeishunBallID[i]]);
                    }
                }
                break;

            case MODE.JEWEL:
                {
                    
                    m_UseObjectNum = 1;

                    for (int i = 0; i < (int)GMItem.END; i++) 
                    {
                        m_GmItem[i] = Create(m_GmItemHook[i], m_PrefabItem);
                        
                        SetTextureUV(m_GmItem[i], GameDefData.m_SeishunModeAtlusName);
                    }

                    for (int i = 0; i < m_UseObjectNum; i++)
                    {
                        Create(m_GmSeishunBallHook[i], m_PrefabJewel);
                    }
                }
                break;
        }

    }
    
    GameObject Create(GameObject parent, GameObject prefab)
    {
        GameObject gm = PrefabController.Clone (prefab);
        // Passing false keeps the prefab's local position, rotation and scale relative to the hook
        // rather than its world placement.
        gm.transform.SetParent(parent.transform, false);
        return gm;
    }

    /// <summary>
    /// アニメーター処理
    /// </summary>
    /// <param name="animNo"></param>
    public void SetPlayAnimator(int animNo = 0)
    {
        for( int i = 0; i < (int)GMBase.END; i++)
        {         
            if (m_AnimatorBase[i] != null)
            {
                // Sets the AnimState integer on each non-null animator, so all three objects are
                // switched together.
                m_AnimatorBase[i].SetInteger("AnimState", animNo);
            }
        }
    }
    
    /// <summary>
    /// Only ANIM_00 can be reported as playing; any other number returns false.
    /// </summary>
    public bool IsPlayAnimator(int animNo = 0)
    {
        if( m_AnimatorBase[0] != null ) {
            switch (animNo)
            {
                case (int)AnimeNo.ANIM_00:
                    {
                        AnimatorStateInfo animatorState = m_AnimatorBase[(int)GMBase.BASE].GetCurrentAnimatorStateInfo(0);
                        if (animatorState.fullPathHash == m_NowAnimatorBaseHash[(int)GMBase.BASE])
                        {
                            DebugCommon.Log("Anime:" + animatorState.normalizedTime);
                            if (animatorState.normalizedTime < m_AnimeEndFrameCount) return true;
                        }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }
        return false;
    }

    public void PlaySeAnimator(int animNo = 0)
    {
        // Each case checks the flags in m_isAudioCall, which are never cleared, so every sound
        // plays at most once per scene.
        if (m_AnimatorBase[0] != null)
        {
            switch (animNo)
            {
                case (int)AnimeNo.ANIM_00:
                    {
                        AnimatorStateInfo animatorState = m_AnimatorBase[(int)GMBase.BASE].GetCurrentAnimatorStateInfo(0);

                        // START's point is 0, so this sound plays on the first frame where
                        // normalized time is above 0.
                        if (m_isAudioCall[(int)AudioNo.START] == false &&
                            animatorState.normalizedTime > m_AudioCallTime[(int)AudioNo.START])
                        {
                            // SE再生
                            AudioManager.Instance.PlaySE("SE_Absorb");

                            m_isAudioCall[(int)AudioNo.START] = true;
                            DebugCommon.Log("SE_Start:");
                        }

                        DebugCommon.Log("AnimeSE 01:" + animatorState.normalizedTime);
                    }
                    break;
                case (int)AnimeNo.ANIM_01:
                    {
                        // Times are read from whatever state the BASE animator is in while LOOP_02
                        // runs.
                        AnimatorStateInfo animatorState = m_AnimatorBase[(int)GMBase.BASE].GetCurrentAnimatorStateInfo(0);

                        if (m_isAudioCall[(int)AudioNo.CANNON] == false &&
                            animatorState.normalizedTime > m_AudioCallTime[(int)AudioNo.CANNON])
                        {
                            // SE再生
                            AudioManager.Instance.PlaySE("SE_Gimmick_Cannon");

                            m_isAudioCall[(int)AudioNo.CANNON] = true;
                            DebugCommon.Log("SE_Gimmick_Cannon:");
                        }
                        if (m_isAudioCall[(int)AudioNo.FANFARE] == false &&
                            animatorState.normalizedTime > m_AudioCallTime[(int)AudioNo.FANFARE])
                        {
                            // SE再生
                            AudioManager.Instance.PlaySE("JG_Fanfare");

                            m_isAudioCall[(int)AudioNo.FANFARE] = true;
                            DebugCommon.Log("JG_Fanfare:");
                        }

                        DebugCommon.Log("AnimeSE 02:" + animatorState.normalizedTime);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 積み増し素材のテクスチャUV指定
    /// </summary>
    void SetTextureUV(GameObject gmItem,string imageName)
    {
        // Looks the sprite up in the cloned atlas; without an atlas the method returns and the
        // meshes keep their UVs.
        UIAtlas atlus = m_GmItemAtlus.GetComponentInChildren<UIAtlas>();

        MeshFilter[] mesh = gmItem.GetComponentsInChildren<MeshFilter>();

        if (atlus == null)
        {
            return;
        }

        string SprName = imageName;

        UISpriteData itemSptData = atlus.GetSprite(SprName);

        float width = atlus.texture.width;              //ウィンドウ全体の横幅？
        float height = atlus.texture.height;            //ウィンドウ全体の縦幅？

        DebugCommon.Log("SprName" + SprName);

        // Converts the sprite's pixel rectangle, whose y counts from the top of the atlas, to UVs
        // whose v counts from the bottom. Example: 512 by 512 atlas, sprite at x 64, y 128, size
        // 64: entry 0 is (0.125, 0.625), 1 is (0.25, 0.75), 2 is (0.25, 0.625), 3 is (0.125,
        // 0.75), that is bottom-left, top-right, bottom-right, top-left.
        Vector2[] texcoord = new Vector2[4];
        
        texcoord[0].x = itemSptData.x / width;               //オリジナルウィンドウの左上隅のその先ー参照箇所の横値
        texcoord[0].y = 1f - (itemSptData.y + itemSptData.height) / height; //オリジナルウィンドウの左上隅のその先ー参照箇所の縦値 
        
        texcoord[1].x = (itemSptData.x + itemSptData.width) / width;    //オリジナルウィンドウの左上隅のその先ー参照箇所の横値
        texcoord[1].y = 1f - itemSptData.y / height;
        
        texcoord[2].x = (itemSptData.x + itemSptData.width) / width;    //オリジナルウィンドウの左上隅のその先ー参照箇所の横値   
        texcoord[2].y = 1f - (itemSptData.y + itemSptData.height) / height; //オリジナルウィンドウの左上隅のその先ー参照箇所の縦値
        
        texcoord[3].x = itemSptData.x / width;               //オリジナルウィンドウの左上隅のその先ー参照箇所の横値   
        texcoord[3].y = 1f - itemSptData.y / height;    
        
        for (int j = 0; j < mesh.Length; j++)
        {
            // Only meshes named CollectionItem get the UVs; the four entries must match that
            // mesh's vertex count and order.
            if(mesh[j].name == "CollectionItem"){
                mesh[j].mesh.uv = texcoord;                          //UVにセット
            }
            
        }

    }


}
