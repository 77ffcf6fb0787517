/*
 * Shows a sequence of tutorial pages whose IDs come from GHData.Doc.TutoSelect. Each close or back
 * step changes m_SelectNo and asks MenuManager to reopen this window, and OnOpen draws the page at
 * that index. OnOpen loads the tutorial atlases from two asset bundles, looks up the tutorial
 * record, picks the atlas and sprite, and fills the labels. It also records the page in AppSave
 * unless the window was opened from the tutorial list or a ListOption menu exists. After the last
 * page, the selection is reset, the list reopens if it was the parent, and the atlases are
 * dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinTuto : MenuBase
{
	// スプライト
	UISprite m_SprTuto;
	// PgNo
	int m_PgNo;
	// ID List
	List<string> m_IDList;
	// SelectNo
	int m_SelectNo;

	Dictionary<string, UIAtlas> m_AtlasDict = new Dictionary<string, UIAtlas>();

	protected override void Awake()
	{
		base.Awake();
		m_SprTuto = this.FindAny<UISprite>("base/SprTuto");
	}

	protected override void Start()
	{
		base.Start();
		
		m_PgNo = 0;
		m_SelectNo = 0;
		
		SetBtnLink("BtnBack", OnTapBack, null, true);

		SetAllBtnEvent("close", null, true);
		SetAllBtnLink(IsEnable);

		SetSyspopCheck();

		BtnInitEnd();

		OnOpen();
	}
	
	protected override void OnOpen()
	{
		CheckAssetBundle();
		
		// The ID list is fetched only while it is null; it is set back to null when the last page
		// closes.
		if (m_IDList == null)
		{
			m_IDList = GHData.Doc.TutoSelect();
			m_SelectNo = 0;
		}

		m_PgNo = 0;
		// Page number 0 is used for the first entry, 1 for every later one.
		if (m_SelectNo != 0)
		{
			m_PgNo = 1;
		}
		
		SetActive(m_PgNo, true);
		TsvRecTutorial rec = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblTutorial, TsvRecTutorial>().Find(m_IDList[m_SelectNo]);
		// A missing record falls back to an empty record so the fields below can still be read.
		if(rec == null) rec = new TsvRecTutorial();
		
		// The atlas number comes from AtlasID; any result of 0 or less becomes 1, e.g. 0 yields
		// the name tutorial_001.
		int idx = StringConvert.GetSym2Int(rec.AtlasID,   "TUAT_");
        if(idx <= 0)
        {
			idx = 1;
            DebugCommon.LogWarning("TSV Error? : Tutorial AtlasID <= 0;");
		}
			
		string newatlasid = string.Format("tutorial_{0:000}",idx);
		string texid = rec.ImageID;
		texid = texid.Replace("TUI","TU");
		
		if (m_AtlasDict == null)
		{
			m_AtlasDict = new Dictionary<string, UIAtlas>();
		}
		
		// The sprite is set only when the atlas number does not exceed the count of loaded
		// atlases, e.g. idx 3 with three atlases. If the bundles were missing, the dictionary is
		// empty and the sprite is left unchanged.
		if (idx <= m_AtlasDict.Count) 
		{
			m_SprTuto.atlas       = m_AtlasDict[newatlasid];
			m_SprTuto.spriteName  = texid;
		}

		SetLabelText("LblName", rec.Title);
		SetLabelText("LblInfo", rec.Message);

		// Progress is not recorded when browsing from the tutorial list or when a ListOption menu
		// is present. Otherwise the number parsed from the current ID with the TU_ prefix is
		// stored.
		if(GHData.Doc.IsTutoList())
		{
			return;
		}
		
		if (SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClass<ListOption>())
		{
			return;
		}
		 
		int nowinfo_no = StringConvert.GetSym2Int(m_IDList[m_SelectNo], "TU_");
        AppSave.Doc.SetTutorial(nowinfo_no);
	}

	void Update()
	{
		AndroidEscape();
	}

	protected override void AndroidEscape()
	{
		if(!SystemInput.IsAndroidEscape())
		{
			return;
		}
		
		if(SingletonMonoBehaviour<SysPopManager>.Instance.IsShow())
		{
			return;
		}

		if(IsComm())
		{
			return;
		}

		if (m_MenuWindow.State != MenuListView.WindowState.Stay)
		{
			return;
		}
		
		OnTapClose();
	}
	
	public override void OnTapClose()
	{
		// Moving past the last index ends the sequence; e.g. with three IDs, closing page 2 sets
		// m_SelectNo to 3 and falls through.
		m_SelectNo ++;
		if ( (m_IDList != null) && (m_IDList.Count > m_SelectNo) )
		{
			//最後の画面でない
			SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTuto>();
			return;
		}
		
		//最後のウインドウが閉じられた
		GHData.Doc.TutoReset();
		m_IDList = null;
		
		//親がTutoListなら親を開く
		if(GHData.Doc.IsTutoList())
		{
			GHData.Doc.TutoListReset();
			SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen<WinTutoList>();
		}

		ClearAssetBundle();
		base.OnTapClose();
	}

	public void OnTapBack()
	{
		// Clamped at 0, so Back on the first page simply reopens it.
		m_SelectNo --;
		if (m_SelectNo < 0)
		{
			m_SelectNo = 0;
		}
		
		SingletonMonoBehaviour<MenuManager>.Instance.ReOpen<WinTuto>();
	}
	
	void CheckAssetBundle()
	{
		// The cache is rebuilt on every open; if either bundle is missing it stays empty.
		m_AtlasDict.Clear();
		
		if (!SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData(AssetBundleManager.ID.ATLAS_TUTORIAL_000))
		{
            DebugCommon.LogWarning("ATLAS_TUTORIAL_000 is None.");
			return;
		}

		if (!SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData(AssetBundleManager.ID.TEXTURE_TUTORIAL_000))
		{
            DebugCommon.LogWarning("TEXTURE_TUTORIAL_000 is None.");
			return;
		}
		
		if (m_AtlasDict.Count <= 0) 
		{
			AssetBundle atlbundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData(AssetBundleManager.ID.ATLAS_TUTORIAL_000);
			AssetBundle texbundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData(AssetBundleManager.ID.TEXTURE_TUTORIAL_000);

			Texture[] loadTexture = texbundle.LoadAllAssets<Texture>();
			
			Dictionary<string, Texture> TexDict = new Dictionary<string, Texture>();

			// Textures are keyed by name, so each atlas prefab needs a texture of the same name in
			// the texture bundle.
			foreach (var tex in loadTexture)
			{
				TexDict[tex.name] = tex;
				DebugCommon.Log("tex:" + tex.name);
			}

			var loadAssets = atlbundle.LoadAllAssets<GameObject>();
			foreach (var asset in loadAssets)
			{
				m_AtlasDict[asset.name] = asset.GetComponent<UIAtlas>();
				DebugCommon.Log("atl:" + asset.name);
	
				// Each atlas gets a new material using the Unlit/Transparent Colored shader, with
				// the matching texture assigned.
				m_AtlasDict[asset.name].spriteMaterial = new Material( Shader.Find("Unlit/Transparent Colored"));
				m_AtlasDict[asset.name].spriteMaterial.mainTexture = TexDict[asset.name];
			}
		}
	}

	void CheckAssetBundle(string AtlasIndex)
	{
		m_AtlasDict.Clear();
		
		if (!SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData(AssetBundleManager.ID.ATLAS_TUTORIAL_000))
		{
            DebugCommon.LogWarning("ATLAS_TUTORIAL_000 is None.");
			return;
		}

		if (!SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData(AssetBundleManager.ID.TEXTURE_TUTORIAL_000))
		{
            DebugCommon.LogWarning("TEXTURE_TUTORIAL_000 is None.");
			return;
		}

		AssetBundle atlbundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData(AssetBundleManager.ID.ATLAS_TUTORIAL_000);
		AssetBundle texbundle = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData(AssetBundleManager.ID.TEXTURE_TUTORIAL_000);

		var loadAssetPrefab = atlbundle.LoadAsset<GameObject>(AtlasIndex);
		m_AtlasDict[loadAssetPrefab.name] = loadAssetPrefab.GetComponent<UIAtlas>();
		Texture loadTexture = texbundle.LoadAsset<Texture>(loadAssetPrefab.name);
		m_AtlasDict[loadAssetPrefab.name].spriteMaterial = new Material( Shader.Find("Unlit/Transparent Colored"));
		m_AtlasDict[loadAssetPrefab.name].spriteMaterial.mainTexture = loadTexture;
		DebugCommon.LogWarning("CheckAssetBundle One:" + loadAssetPrefab.name);
	}

	void ClearAssetBundle()
	{
		// Drops the cached atlas references once the last page closes.
		m_AtlasDict.Clear();
	}

}
