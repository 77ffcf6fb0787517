/*
 * Shows one map item tied to a handle in GameWorkMapItem and plays it through appearing, waiting
 * and being picked up. Create reads the work record and builds the item visual: a textured card
 * for COLLECTION and ITEM, or a prefab for the other types. It also builds a shadow and, except
 * for GOLD, a star effect, all hidden at first, and picks the starting state from the record.
 * Update then runs a per-frame state machine that polls the record and registers or clears the
 * item on the map attribute table at m_AtrID. Animations go through the prefab's Animator when it
 * has one, else through TweenPlay groups 0, 1 and 2.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// マップ上に配置されるアイテムの１つの挙動の管理
/// </summary>
public class MapItemParts : MonoBehaviour
{
	/// <summary>
	/// アニメチェンジ
	/// </summary>
	private enum AnimType
	{
		ONMAP = 0,
		FALL,
		WAIT,
		PICKUP,
		END,
	};
	/// <summary>
	/// 状態
	/// </summary>
	private enum STATE
	{
		NONE = 0,
		ON_MAP,
		LAND_MAP,
		FALL_WAIT,
		EXP_WAIT,
		APR_WAIT,
		WAIT,
		PICK_UP,
		END,		
	}
	
	private enum GMOBJ
	{
		ITEM = 0,
		SHADOW,
		EFFECT,
		NUM,
	}
	private enum ITEMTYPE
	{
		COLLECTION = 0,
		SEISHUN_RAINBOW,
		SEISHUN_BLUE,
		SEISHUN_GREEN,
		SEISHUN_PURPLE,
		SEISHUN_RED,
		SEISHUN_YELLOW,
		SEISHUN_ORANGE,
		SEISHUN_CYAN,
		SEISHUN_PUTY,
		CAPSULE_GOLD,
		CAPSULE_SILVER,
		GOLD,
		COLLECTION_ATLUS,
		KAKIN_ITEM,
		KAKIN_ATLUS,
	};
	
	private enum EFFECTTYPE
	{
		EFFECT_S = 0,
		EFFECT_M,
		EFFECT_L,
	}
	/// <summary>
	/// 図鑑データ表裏
	/// </summary>
	private enum CollectionWork
	{
		OMOTE = 0,
		URA,
		NUM,
	}
	/// <summary>
	/// Indexed by (int)ITEMTYPE, so the inspector list must keep the enum's order and have an entry
	/// for every value used.
	/// </summary>
	public List<GameObject> m_PrefabList = new List<GameObject>();
	/// <summary>
	/// Indexed by (int)EFFECTTYPE; CreateEffect only ever picks EFFECT_S or EFFECT_M.
	/// </summary>
	public List<GameObject> m_PrefabEffectList = new List<GameObject>();
	public GameObject m_PrefabShadow;
	/// <summary>
	/// Cloned on its own only to reach its UIAtlas, whose sprite rectangles and texture size give
	/// the card's UVs.
	/// </summary>
	public GameObject m_PrefabAtlus;	//ラージアイテム
	
	/// <summary>
	/// 図鑑データの管理
	/// </summary>
	[System.Serializable]
	private class Collection
	{
		public GameObject[] m_GmNodeHook;
		public UIAtlas m_Atlas;
		public int m_TexW;
		public int m_TexH;
		public Renderer m_Renderer;
		public MeshFilter[] m_Meshf;
	};
	
	private enum TweenerGroupNo {
		GROUP_00 = 0,
		GROUP_01,
		GROUP_02,
		GROUP_03
	}
	
	readonly float m_BaseItemY = 0.0f;
	readonly float m_BaseShadowY = 0.05f;	//影オブジェ表示Ｙ値
	/// <summary>
	/// Handle into GameWorkMapItem; the record it names is re-read every frame in the waiting
	/// states, so the record drives all state changes.
	/// </summary>
	[SerializeField] private int m_Handle;		//担当アイテムハンドル
	/// <summary>
	/// Cell ID built from the record's cell X/Y; SetPosByGameWork refreshes it before a fall, so
	/// SetMapObj and ClearMapObj always use the current cell.
	/// </summary>
	[SerializeField] private int m_AtrID;		//設置するＩＤ
	[SerializeField] private GameDef.MapItemType m_ItemType;	//アイテムタイプ
	[SerializeField] private int m_ItemParam;	//アイテム詳細ＩＤ
	[SerializeField] private STATE m_State;		//管理ステート
	[SerializeField] private Vector3 m_Pos;		//配置場所
	// 図鑑用ステート
	[SerializeField] private Collection m_Collection;
	/// <summary>
	/// Slots indexed by GMOBJ; a slot stays null when its object is not built (no effect for GOLD,
	/// no shadow without a prefab), and every user null-checks it.
	/// </summary>
	[SerializeField] private GameObject[] m_GmObj;
	[SerializeField] private Renderer[] m_GmRenderer;
	// 大きい図鑑用
	[SerializeField] private GameObject m_GmItemAtlus;
	[SerializeField] private TweenPlay m_tweenPlay;
	// アニメーション
	[SerializeField] private Animator m_Animator;
	/// <summary>
	/// Full-path hashes that IsAnim compares against: Anim1 or Anim2 counts as the fall, Anim3 as
	/// the pickup.
	/// </summary>
	[SerializeField] private int m_AnimatorHashAnim1;
	[SerializeField] private int m_AnimatorHashAnim2;
	[SerializeField] private int m_AnimatorHashAnim3;
	
	/// <summary>
	/// Must run before Create, which writes into these arrays and m_Collection; this object needs a
	/// Renderer, which is hidden here.
	/// </summary>
	void Awake() {
		m_GmObj = new GameObject[(int)GMOBJ.NUM];
		m_GmRenderer = new Renderer[(int)GMOBJ.NUM];
		m_Pos = Vector3.zero;
		
		m_Collection = new Collection();
		m_Collection.m_GmNodeHook = new GameObject[2];
		m_Collection.m_Renderer = gameObject.GetComponent<Renderer>();
		m_Collection.m_Renderer.enabled = false;	// 最初は非表示にしておく
		m_tweenPlay = gameObject.GetComponent<TweenPlay>();
	}
		
	// Update is called once per frame
	void Update ()
	{
		// In NONE nothing happens; Create leaves the state there if the record's state is none of
		// FALLWAIT, EXPWAIT or SETON.
		switch(m_State){
		case STATE.NONE:
			break;
		// Item already set on the map at creation: it is shown at once and its cell is registered
		// without waiting for any fall.
		case STATE.ON_MAP:
			SetAnim(AnimType.ONMAP);
			SetDisp(true);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapObj(m_AtrID,GameDef.MapObjCategory.MapItem,m_Handle);
			m_State = STATE.LAND_MAP;
			break;
		case STATE.LAND_MAP:
			// IsAnim has no ONMAP case and returns false, so this passes to WAIT on the next
			// frame.
			if(IsAnim(AnimType.ONMAP)){
				break;
			}
			SetAnim(AnimType.WAIT);
			m_State = STATE.WAIT;
			break;
		
		// Polls until the record turns SETON, then re-reads the cell, since the drop point comes
		// from the record at that moment. The star effect stays hidden while the item falls.
		case STATE.FALL_WAIT:
		case STATE.EXP_WAIT:
			GameWorkMapItem.GWMapItem gwMapItem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(m_Handle);
			if(gwMapItem.m_State != GameDef.MapItemState.SETON){
				break;
			}
			SetPosByGameWork();
			SetAnim(AnimType.FALL);
			SetDisp(true);
			SetDispEffect(false);
			if(m_ItemType == GameDef.MapItemType.COLLECTION){
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_CollectionAdvent");
			}
			m_State = STATE.APR_WAIT;
			break;
			
		// The cell is registered only once the fall has finished, and the star effect is turned
		// back on at the same moment.
		case STATE.APR_WAIT:
			if(IsAnim(AnimType.FALL)){
				break;
			}
			SetAnim(AnimType.WAIT);
			SetDispEffect(true);
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetMapObj(m_AtrID,GameDef.MapObjCategory.MapItem,m_Handle);
			m_State = STATE.WAIT;
			break;
		case STATE.WAIT:
			GameWorkMapItem.GWMapItem gwMap = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(m_Handle);
			// SEISHUN and GOLD are re-checked every frame: they are hidden while their cell holds
			// gimmick G_015 and the I_007 item affect is 0, and shown otherwise.
			if(	m_ItemType == GameDef.MapItemType.SEISHUN || m_ItemType == GameDef.MapItemType.GOLD ){
				int AtrID = GameMapAtr.CellXYToAtrID(gwMap.m_CellX,gwMap.m_CellY);
				int Index = 0;
				GameDef.MapObjDir Dir = GameDef.MapObjDir.Up;
				// プレイヤーが透明以外は、ゴールド青春はヒドゥン１５適応しない
				if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.GetGimmick(AtrID,out Index,out Dir) == GameDef.MapObjGimmick.G_015 && SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkItem.GetItemAffect(GameDef.ItemType.I_007) == 0 ){
					SetDisp(false);
				}else{
					SetDisp(true);
				}
			}
			// Once the record says GAINED, the cell is freed before the pickup starts.
			if(gwMap.m_State != GameDef.MapItemState.GAINED){
				break;
			}
			SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.ClearMapObj(m_AtrID,GameDef.MapObjCategory.MapItem,m_Handle);
			SetAnim(AnimType.PICKUP);
			m_State = STATE.PICK_UP;
			break;
		// After the pickup ends, the item is hidden and sent back to FALL_WAIT, so the same object
		// can fall in again when its record next becomes SETON.
		case STATE.PICK_UP:
			if (IsAnim(AnimType.PICKUP)) {
				break;//消滅
			}else {
				SetDisp(false);
				SetAnim(AnimType.END);
				m_State = STATE.FALL_WAIT;
			}
			break;
		}
	}
	
	void OnDestroy()
	{
		Release();
	}
	
	/// <summary>
	/// Destroys the item, shadow and effect clones and the atlas clone, nulling each slot so a
	/// later call, such as the one from OnDestroy, finds nothing left to destroy.
	/// </summary>
	public void Release()
	{
        for (int iCnt = 0; iCnt < (int)GMOBJ.NUM; iCnt++)
        {
            if( m_GmObj[iCnt] != null)
	        {
	            GameObject.Destroy(m_GmObj[iCnt]);
	        }
			m_GmObj[iCnt] = null;
        }
				
		if(m_GmItemAtlus){
			GameObject.Destroy(m_GmItemAtlus);
		}
		m_GmItemAtlus = null;
	}
	/// <summary>
	/// True only while the fall-in (APR_WAIT) or the pickup is running.
	/// </summary>
	public bool IsAct(){
		switch(m_State){
		case STATE.APR_WAIT:
		case STATE.PICK_UP:
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The state stays NONE while the parts are built, so Update ignores the half-built item.
	/// Example: a record in SETON ends in ON_MAP and is shown on the next frame.
	/// </summary>
	public void Create(int _GameWorkMapItemHandle,Transform parent = null)
	{
		GameWorkMapItem.GWMapItem gwMapItem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(_GameWorkMapItemHandle);
		m_Handle = _GameWorkMapItemHandle;
		m_AtrID = GameMapAtr.CellXYToAtrID(gwMapItem.m_CellX,gwMapItem.m_CellY);
		m_ItemType = gwMapItem.m_MapItemType;
		m_ItemParam = gwMapItem.m_Param;
		m_State = STATE.NONE;
		m_Pos = GameMapAtr.AtrIDToPos(m_AtrID);
		
		if(m_ItemType == GameDef.MapItemType.COLLECTION){
			CreateAtlus();
		}
		else if(m_ItemType == GameDef.MapItemType.ITEM){
			CreateKakinAtlus();
		}
		else{
			CreateItem();
		}
		CreateShadow(parent);
		
		// ゴールド以外スターエフェクトを表示する
		if(m_ItemType != GameDef.MapItemType.GOLD){
			CreateEffect(parent);
		}

		switch(gwMapItem.m_State){
		case GameDef.MapItemState.FALLWAIT:
			m_State = STATE.FALL_WAIT;
			break;
		case GameDef.MapItemState.EXPWAIT:
			m_State = STATE.EXP_WAIT;
			break;
		case GameDef.MapItemState.SETON:
			m_State = STATE.ON_MAP;
			break;
		}

	}
	
	/// <summary>
	/// For COLLECTION and ITEM, the card's renderer and both hook nodes are toggled; other types
	/// only toggle the item renderer. Shadow and effect follow the same switch in both cases.
	/// </summary>
	private void SetDisp(bool _sw){
		if( m_ItemType == GameDef.MapItemType.COLLECTION || m_ItemType == GameDef.MapItemType.ITEM){
			if(m_GmRenderer[(int)GMOBJ.ITEM] != null){
				m_GmRenderer[(int)GMOBJ.ITEM].enabled = _sw;
			}
			for(int iCnt=0;iCnt<m_Collection.m_GmNodeHook.Length;iCnt++){
				if(m_Collection.m_GmNodeHook[iCnt] != null){
					m_Collection.m_GmNodeHook[iCnt].SetActive(_sw);
				}
			}
		}else if(m_GmObj[(int)GMOBJ.ITEM] != null && m_GmRenderer[(int)GMOBJ.ITEM] != null){
			m_GmRenderer[(int)GMOBJ.ITEM].enabled = _sw;
		}
		if(m_GmObj[(int)GMOBJ.SHADOW] != null && m_GmRenderer[(int)GMOBJ.SHADOW] != null){
			m_GmRenderer[(int)GMOBJ.SHADOW].enabled = _sw;
		}
		if( m_GmObj[(int)GMOBJ.EFFECT] != null && m_GmRenderer[(int)GMOBJ.EFFECT] != null ){
			m_GmRenderer[(int)GMOBJ.EFFECT].enabled = _sw;
		}
		
	}
	
	private void SetDispEffect(bool _sw){
		if( m_GmObj[(int)GMOBJ.EFFECT] != null && m_GmRenderer[(int)GMOBJ.EFFECT] != null ){
			m_GmRenderer[(int)GMOBJ.EFFECT].enabled = _sw;
		}
		
	}
	

	private void CreateItem()
	{
		int Idx = (int)GMOBJ.ITEM;
		ITEMTYPE itType = ITEMTYPE.GOLD;
		// A SEISHUN param outside 1–9 keeps the GOLD default; for CAPSULE, 0 picks gold and any
		// other value silver. Other types return without building anything, leaving m_Animator
		// null.
		switch(m_ItemType){
		case GameDef.MapItemType.SEISHUN:
			if(m_ItemParam==3) itType = ITEMTYPE.SEISHUN_BLUE;
			if(m_ItemParam==4) itType = ITEMTYPE.SEISHUN_GREEN;
			if(m_ItemParam==6) itType = ITEMTYPE.SEISHUN_PURPLE;
			if(m_ItemParam==2) itType = ITEMTYPE.SEISHUN_RED;
			if(m_ItemParam==5) itType = ITEMTYPE.SEISHUN_YELLOW;
			if(m_ItemParam==7) itType = ITEMTYPE.SEISHUN_ORANGE;
			if(m_ItemParam==8) itType = ITEMTYPE.SEISHUN_CYAN;
			if(m_ItemParam==9) itType = ITEMTYPE.SEISHUN_PUTY;
			if(m_ItemParam==1) itType = ITEMTYPE.SEISHUN_RAINBOW;
			break;
		case GameDef.MapItemType.CAPSULE:
			if(m_ItemParam==0) itType = ITEMTYPE.CAPSULE_GOLD;
			if(m_ItemParam!=0) itType = ITEMTYPE.CAPSULE_SILVER;
			break;
		case GameDef.MapItemType.GOLD:
			itType = ITEMTYPE.GOLD;
			break;
		default:
			return;
		}
		m_GmObj[Idx] = PrefabController.Clone(m_PrefabList[(int)itType]);
		m_GmRenderer[Idx] = m_GmObj[Idx].GetComponent<Renderer>();
		m_GmRenderer[Idx].enabled = false;	// 最初は非表示にしておく
		
		// 金のマテリアルをセットする
		if(m_ItemType == GameDef.MapItemType.GOLD){
			// Thresholds on the param choose the material: 150 takes materials[2], 300 takes
			// materials[1], and 500 or more takes materials[0].
			if( m_ItemParam < 200 ){
				m_GmRenderer[Idx].material = m_GmObj[Idx].GetComponent<MapItemMaterialChange>().materials[2];
			}
			if( m_ItemParam >= 200 && m_ItemParam < 500 ){
				m_GmRenderer[Idx].material = m_GmObj[Idx].GetComponent<MapItemMaterialChange>().materials[1];
			}
			if( m_ItemParam >= 500 ){
				m_GmRenderer[Idx].material = m_GmObj[Idx].GetComponent<MapItemMaterialChange>().materials[0];
			}
		}

		// Setting transform.parent keeps the world scale, so localScale is restored to the
		// prefab's own value under this object.
		Vector3 scale = m_GmObj[Idx].transform.localScale;
		m_GmObj[Idx].transform.parent = transform;
		m_GmObj[Idx].transform.localScale = scale;
		
		//アニメーション初期化
		m_Animator = m_GmObj[Idx].GetComponent<Animator>();
		if( m_ItemType == GameDef.MapItemType.GOLD){
			m_AnimatorHashAnim1 = Animator.StringToHash("Base Layer.21_Gold_Anim1");
			m_AnimatorHashAnim2 = Animator.StringToHash("Base Layer.21_Gold_Anim2");
			m_AnimatorHashAnim3 = Animator.StringToHash("Base Layer.21_Gold_Anim3");
		}else{
			m_AnimatorHashAnim1 = Animator.StringToHash("Base Layer.19_CapsuleGold_Anim1");
			m_AnimatorHashAnim2 = Animator.StringToHash("Base Layer.19_CapsuleGold_Anim2");
			m_AnimatorHashAnim3 = Animator.StringToHash("Base Layer.19_CapsuleGold_Anim3");
			
		}
	}
	
	/// <summary>
	/// The atlas, mesh filters and texture size must be cached before SetTextureByItemType, because
	/// SetTextureUV reads all three. The hooks are hidden until SetDisp(true).
	/// </summary>
	private void CreateAtlus(){
		int Idx = (int)GMOBJ.ITEM;
		m_GmObj[Idx] = PrefabController.Clone(m_PrefabList[(int)ITEMTYPE.COLLECTION_ATLUS]);
		m_GmRenderer[Idx] = m_GmObj[Idx].GetComponent<Renderer>();
		m_GmRenderer[Idx].enabled = false;	// 最初は非表示にしておく
		
		m_GmItemAtlus = PrefabController.Clone(m_PrefabAtlus);
		m_Collection.m_Atlas = m_GmItemAtlus.GetComponentInChildren<UIAtlas>();
		m_Collection.m_Meshf = m_GmObj[Idx].GetComponentsInChildren<MeshFilter>();
		m_Collection.m_TexW = m_Collection.m_Atlas.texture.width;
		m_Collection.m_TexH = m_Collection.m_Atlas.texture.height;
		m_GmObj[Idx].transform.parent = transform;

		SetTextureByItemType();

		m_Collection.m_GmNodeHook[0] = m_GmObj[Idx].transform.Find("ItemHook1").gameObject;	//１枚目のノードを検索
		m_Collection.m_GmNodeHook[1] = m_GmObj[Idx].transform.Find("ItemHook2").gameObject;	//２枚目のノードを検索
		for(int iCnt=0;iCnt<m_Collection.m_GmNodeHook.Length;iCnt++ ){
			m_Collection.m_GmNodeHook[iCnt].SetActive(false);	// 最初は非表示にしてテクスチャセットを行う
		}
	}
	
	/// <summary>
	/// Same build as CreateAtlus, but from the KAKIN_ATLUS prefab, with the sprite name taken from
	/// the item param at size L.
	/// </summary>
	private void CreateKakinAtlus(){
		int Idx = (int)GMOBJ.ITEM;
		m_GmObj[Idx] = PrefabController.Clone(m_PrefabList[(int)ITEMTYPE.KAKIN_ATLUS]);
		m_GmRenderer[Idx] = m_GmObj[Idx].GetComponent<Renderer>();
		m_GmRenderer[Idx].enabled = false;	// 最初は非表示にしておく
		
//		m_PrefabAtlusの作成
		m_GmItemAtlus = PrefabController.Clone(m_PrefabAtlus);
		m_Collection.m_Atlas = m_GmItemAtlus.GetComponentInChildren<UIAtlas>();
		m_Collection.m_Meshf = m_GmObj[Idx].GetComponentsInChildren<MeshFilter>();
		m_Collection.m_TexW = m_Collection.m_Atlas.texture.width;
		m_Collection.m_TexH = m_Collection.m_Atlas.texture.height;
		m_GmObj[Idx].transform.parent = transform;

		SetTextureUV(GameDefData.GetItemAtlusName((GameDef.ItemType)m_ItemParam,GameDef.ItemAtlusSize.L));
		
		m_Collection.m_GmNodeHook[0] = m_GmObj[Idx].transform.Find("ItemHook1").gameObject;	//１枚目のノードを検索
		m_Collection.m_GmNodeHook[1] = m_GmObj[Idx].transform.Find("ItemHook2").gameObject;	//２枚目のノードを検索
		for(int iCnt=0;iCnt<m_Collection.m_GmNodeHook.Length;iCnt++ ){
			m_Collection.m_GmNodeHook[iCnt].SetActive(false);	// 最初は非表示にしてテクスチャセットを行う
		}
	}
	
	private void SetTextureByItemType(){
		switch(m_ItemType){
		case GameDef.MapItemType.COLLECTION:
			SetTextureUV(GHData.Doc.CollectionSpriteName(m_ItemParam));
			break;
		case GameDef.MapItemType.SEISHUN:
			SetTextureUV(903);
			break;
		case GameDef.MapItemType.CAPSULE:
			SetTextureUV(904);
			break;
		case GameDef.MapItemType.GOLD:
			SetTextureUV(901);
			break;
		case GameDef.MapItemType.ITEM:
			SetTextureUV(GameDefData.GetItemAtlusName((GameDef.ItemType)m_ItemParam,GameDef.ItemAtlusSize.L));
			break;
		}
	}
	
	private void SetTextureUV(int imageNo)
	{
		// {0:0000} zero-pads to four digits; for example, 42 gives "128_0042".
		string arrayNo = "128_" +string.Format("{0:0000}", imageNo);
		SetTextureUV(arrayNo);
	}
	
	/// <summary>
	/// Atlas sprite rectangles count Y from the top, UVs from the bottom, hence 1 - y/H. Example:
	/// on a 256×256 texture, x=64, y=0, w=h=64 gives uv0 (0.25,0.75), uv1 (0.5,1), uv2 (0.5,0.75),
	/// uv3 (0.25,1). Only meshes named "CollectionItem" change, and they need four vertices in the
	/// order these corners assume.
	/// </summary>
	private void SetTextureUV(string imageName)
	{
		if (m_Collection.m_Atlas == null) {
			return;		// 図鑑以外は処理しない
		}
		
		string SprName = imageName;
		UISpriteData Sprite = m_Collection.m_Atlas.GetSprite(SprName);
		float W = (float)m_Collection.m_TexW;
		float H = (float)m_Collection.m_TexH;
DebugCommon.Log("SprName"+SprName);		
		Vector2[] uv = new Vector2[4];
		uv[0].x = (Sprite.x)/W;							uv[0].y = (1-(Sprite.y+Sprite.height)/H);
		uv[1].x = (Sprite.x+Sprite.width)/W;			uv[1].y = (1-(Sprite.y)/H);
		uv[2].x = (Sprite.x+Sprite.width)/W;			uv[2].y = (1-(Sprite.y+Sprite.height)/H);
		uv[3].x = (Sprite.x)/W;							uv[3].y = (1-(Sprite.y)/H);
		
		for(int iCnt=0;iCnt<m_Collection.m_Meshf.Length;iCnt++){
			if(m_Collection.m_Meshf[iCnt].name == "CollectionItem" ){
				m_Collection.m_Meshf[iCnt].mesh.uv = uv;
			}
		}
	}
	
	/// <summary>
	/// Spawned at the cell at fixed height m_BaseShadowY and parented to the passed parent, not to
	/// this object, so the item's own animation does not move it.
	/// </summary>
	private void CreateShadow(Transform parent = null)
	{
		int Idx = (int)GMOBJ.SHADOW;
		if (m_PrefabShadow == null) {
			return;
		}
		
		Vector3 bPos = GameMapAtr.AtrIDToPos(m_AtrID);
		bPos.y = m_BaseShadowY;
		m_GmObj[Idx] = (GameObject)GameObject.Instantiate(m_PrefabShadow,bPos,Quaternion.Euler(0,0,0));
		m_GmRenderer[Idx] = m_GmObj[Idx].GetComponent<Renderer>();
		m_GmRenderer[Idx].enabled = false;	// 最初は非表示にしておく
		
		if(parent != null){
			m_GmObj[Idx].transform.parent = parent;
		}
	}
	
	/// <summary>
	/// SEISHUN gets the medium effect and every other type the small one; a missing prefab for that
	/// slot leaves the EFFECT slot null.
	/// </summary>
	private void CreateEffect(Transform parent = null)
	{
		int Idx = (int)GMOBJ.EFFECT;
		int EffType = (int)EFFECTTYPE.EFFECT_S;
		if(m_ItemType == GameDef.MapItemType.SEISHUN){
			EffType = (int)EFFECTTYPE.EFFECT_M;
		}
		if (m_PrefabEffectList[EffType] == null) {
			return;
		}
		
		Vector3 bPos = GameMapAtr.AtrIDToPos(m_AtrID);
		m_GmObj[Idx] = (GameObject)GameObject.Instantiate(m_PrefabEffectList[EffType],bPos,Quaternion.Euler(0,0,0));
		m_GmRenderer[Idx] = m_GmObj[Idx].GetComponent<Renderer>();
		m_GmRenderer[Idx].enabled = false;	// 最初は非表示にしておく
		
		if(parent != null){
			m_GmObj[Idx].transform.parent = parent;
		}
	}
	
	/// <summary>
	/// On the Animator path, AnimState is 1 for fall, 2 for on-map and wait, 3 for pickup. The
	/// tween path uses group 0 for on-map and fall, 1 for wait, 2 for pickup. ONMAP jumps the tween
	/// to its end so the item appears already landed.
	/// </summary>
	private void SetAnim(AnimType type){
		switch(type){
		case AnimType.ONMAP:
			if(m_Animator != null){
				m_Animator.SetInteger("AnimState",2);
				gameObject.transform.position = m_Pos;
			}else{
				m_tweenPlay.Play(0);
				SetTweenerPositionXZ(0,m_Pos);
				SetTweenerEnding(0);
			}
			break;
		case AnimType.FALL:
			if(m_Animator != null){
				m_Animator.SetInteger("AnimState",1);
				gameObject.transform.position = m_Pos;
			}else{
				m_tweenPlay.Play(0);
				SetTweenerPositionXZ(0,m_Pos);
			}
			// 登場エフェクト
			SetEntryEffect(m_ItemType);
			break;
		case AnimType.WAIT:
			if(m_Animator != null){
				m_Animator.SetInteger("AnimState",2);
			}else{
				m_tweenPlay.Play(1);
			}
			break;
		case AnimType.PICKUP:
			if(m_Animator != null){
				m_Animator.SetInteger("AnimState",3);
			}else{
				m_tweenPlay.Play(2);
				SetTweenerPositionXZ(2,m_Pos);
			}
			// The get effect starts alongside the pickup and fires after a short delay.
			StartCoroutine(ISetGetEffect(m_ItemType));
			break;
		case AnimType.END:
			break;
		}
	}
	
	/// <summary>
	/// Returns true while the animation should still be waited on. With an Animator, that means the
	/// expected state is not reached yet, or it is reached with normalizedTime below 1; reaching it
	/// also forces the item visible. With tweens, it is true only while the matching group is
	/// playing.
	/// </summary>
	private bool IsAnim(AnimType type){
		switch(type){
		case AnimType.FALL:
			if(m_Animator != null){
				AnimatorStateInfo state = m_Animator.GetCurrentAnimatorStateInfo(0);
				if( state.fullPathHash == m_AnimatorHashAnim1 || state.fullPathHash == m_AnimatorHashAnim2 ){
					SetDisp(true);
					if(state.normalizedTime < 1.0f){
						return true;
					}
				}else{
					return true;
				}
			}else{
				int nGroup = m_tweenPlay.GetPlayGroup;
				if(nGroup == 0){
					return m_tweenPlay.IsPlaying;
				}
				return false;
			}
			break;
		case AnimType.PICKUP:
			if(m_Animator != null){
				AnimatorStateInfo state = m_Animator.GetCurrentAnimatorStateInfo(0);
				if( state.fullPathHash == m_AnimatorHashAnim3){
					SetDisp(true);
					if(state.normalizedTime < 1.0f){
						return true;
					}
				}else{
					return true;
				}
			}else{
				int nGroup = m_tweenPlay.GetPlayGroup;
				if(nGroup == 2){
					return m_tweenPlay.IsPlaying;
				}
				return false;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Overwrites only X and Z of both ends, so the tween moves the item vertically over its
	/// current cell.
	/// </summary>
	private void SetTweenerPositionXZ(int _groupNo,Vector3 _Pos) {
		
		TweenPosition _TweenPosition = m_tweenPlay.GetTweenClass<TweenPosition>(_groupNo);
		
		_TweenPosition.from.x = _Pos.x;
		_TweenPosition.from.z = _Pos.z;
		_TweenPosition.to.x = _Pos.x;
		_TweenPosition.to.z = _Pos.z;
	}
	
	private void SetTweenerEnding(int _groupNo) {
		TweenPosition _TweenPosition = m_tweenPlay.GetTweenClass<TweenPosition>(_groupNo);
		_TweenPosition.tweenFactor = 1.0f;
	}
	
	/// <summary>
	/// COLLECTION and ITEM attach the entry effect to the item's transform; the other types spawn
	/// it 0.15 above m_Pos.
	/// </summary>
	private void SetEntryEffect(GameDef.MapItemType type){

		switch(type){
		case GameDef.MapItemType.COLLECTION:
		case GameDef.MapItemType.ITEM:
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_016,5.0f,m_GmObj[0].transform);
			break;
		case GameDef.MapItemType.SEISHUN:
		case GameDef.MapItemType.CAPSULE:
		case GameDef.MapItemType.GOLD:
			int id;
			Vector3 EffPos = m_Pos;	//エフェクトを少しだけ上に
			EffPos.y += 0.15f;
			id = SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_028,3.0f,EffPos);
			SingletonMonoBehaviour<EffectManager>.Instance.AnimPlay(id, 4);
			break;
		}
	}
	
	/// <summary>
	/// Waits 0.33 s before spawning the get effect on m_GmObj[0], the ITEM slot.
	/// </summary>
	protected IEnumerator ISetGetEffect(GameDef.MapItemType type)
	{
		yield return new WaitForSeconds(0.33f);
		
		float _effectTime = 3.0f;
		switch(type){
		case GameDef.MapItemType.COLLECTION:
		case GameDef.MapItemType.ITEM:
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_012,_effectTime,m_GmObj[0].transform);
			break;
		case GameDef.MapItemType.SEISHUN:
		case GameDef.MapItemType.CAPSULE:
		case GameDef.MapItemType.GOLD:
			SingletonMonoBehaviour<EffectManager>.Instance.Create(GameDef.EffectType.E_013,_effectTime,m_GmObj[0].transform);
			break;
		}
	}
	/// <summary>
	/// Also moves shadow and effect to the new cell. The effect takes the shadow's height only when
	/// a shadow exists; otherwise it keeps m_Pos.y.
	/// </summary>
	private void SetPosByGameWork(){
		GameWorkMapItem.GWMapItem gwMapItem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem(m_Handle);
			m_AtrID = GameMapAtr.CellXYToAtrID(gwMapItem.m_CellX,gwMapItem.m_CellY);
			m_Pos = GameMapAtr.AtrIDToPos(m_AtrID);
			Vector3 bPos = m_Pos;
			if(m_GmObj[(int)GMOBJ.SHADOW] != null){
				bPos.y = m_BaseShadowY;
				m_GmObj[(int)GMOBJ.SHADOW].transform.position = bPos;
			}
			if(m_GmObj[(int)GMOBJ.EFFECT] != null){
				m_GmObj[(int)GMOBJ.EFFECT].transform.position = bPos;
			}
	}
}
