/*
 * Keeps a pool of avatar part prefabs taken from an AssetBundle, as a singleton that survives
 * scene loads. LoadAssetBundle hands the bundle in. PrepareHome imports every GameObject in it,
 * while PrepareGame imports only the main and both accessory models for given head, tops and
 * bottoms ids, looked up in the avatar parts TSV table. Each import gets its id, part and model
 * type from that table or, failing that, from words in the model name, and its renderers are
 * switched to the Unlit/Texture shader. RequestPrefab returns a ReqPrefab only for a prefab
 * already pooled and keeps it in m_ReqList until RemoveRequest flags it and the next Update drops
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AvatarManager : SingletonMonoBehaviour<AvatarManager>
{
	/// <summary>
	/// Held by reference; only Init unloads it, and LoadAssetBundle overwrites it without unloading
	/// the previous bundle.
	/// </summary>
	[SerializeField]	AssetBundle         m_AssetBundle;
	[SerializeField]	PrefabPool          m_PrefabPool;
	[SerializeField]	List<ReqPrefab>     m_ReqList;

	[System.Serializable]
	private class PrefabInfo
	{
		public	GameObject				m_Prefab;
		public	int						m_AvatarId;
		public	AvatarDef.AvatarPart		m_Part;
		public	AvatarDef.AvatarModelType	m_ModelType;
	}

	[System.Serializable]
	private class PrefabPool
	{
		[SerializeField]	List<PrefabInfo>    m_List;

		public void Init()
		{
			m_List = new List<PrefabInfo>();
		}

		public void Release()
		{
			if (m_List != null)
			{
				// Empties the list in place, keeping the same List instance for later imports.
				m_List.RemoveAll(x => true);
			}
		}

		/// <summary>
		/// A prefab whose name is already pooled only replaces the stored GameObject and keeps the
		/// old id, part and type; a new name gets a fresh entry with its materials switched.
		/// </summary>
		public void ImportOne(GameObject gm)
		{
			if (gm == null)
			{
				return;
			}

			int	already = -1;
			for (int i = 0; i < m_List.Count; i++)
			{
				if (m_List[i] == null)
				{
					continue;
				}

				if (m_List[i].m_Prefab.name.Equals(gm.name) == false)
				{
					continue;
				}

				already = i;
				break;
			}

			if (already >= 0)
			{
				m_List[already].m_Prefab = gm;
			}
			else
			{
				PrefabInfo	info = new PrefabInfo();

				{
					int			id		= 0;
					AvatarDef.AvatarModelType	modelType	= AvatarDef.AvatarModelType.MAIN;
					AvatarDef.AvatarPart	part	= AvatarDef.AvatarPart.AVT_P_000;
					// The table lookup comes first; it returns 0 when the name is in no record,
					// which sends the import to the name-based fallback below.
					id	= SingletonMonoBehaviour<AvatarManager>.Instance.FindByModelName(gm.name, out modelType, out part);

					if		(id > 0)
					{
						info.m_Prefab		= gm;
						info.m_AvatarId		= id;
						info.m_ModelType	= modelType;
						info.m_Part			= part;
					}
					else
					{
						id	= GetTemporaryModelId(gm.name, out modelType, out part);
						if (id == 0)
						{
							// モデル名から判断できないテンポラリのモデル
							DebugCommon.LogError("" + gm.name + "はモデル名の命名規則に一致しない.");
							return;
						}

						info.m_Prefab		= gm;
						info.m_AvatarId		= id;
						info.m_ModelType	= modelType;
						info.m_Part			= part;
					}
				}

				DebugCommon.Log("" + gm.name);
				// Changes the shader on shared materials, which affects every object using those
				// materials, not only this prefab.
				SingletonMonoBehaviour<AvatarManager>.Instance.RestoreMaterial(info.m_Prefab);

				m_List.Add(info);
			}
		}

		public GameObject FindByName(string _Name)
		{
			foreach (PrefabInfo info in m_List)
			{
				if (info == null)
				{
					continue;
				}

				if (info.m_Prefab.name.Equals(_Name))
				{
			  		return info.m_Prefab;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the name of the first entry matching both id and model type, with its part; with
		/// no match it returns null and Part stays AVT_P_000.
		/// </summary>
		public string FindById(int AvatarId, AvatarDef.AvatarModelType ModelType, out AvatarDef.AvatarPart Part)
		{
			Part = AvatarDef.AvatarPart.AVT_P_000;

			foreach (PrefabInfo info in m_List)
			{
				if (info == null)
				{
					continue;
				}

				if (info.m_AvatarId != AvatarId)
				{
					continue;
				}

				if (info.m_ModelType != ModelType)
				{
					continue;
				}

				ModelType	= info.m_ModelType;
				Part		= info.m_Part;
			  	return info.m_Prefab.name;
			}
			return null;
		}

		/// <summary>
		/// Ids come in pool order and may repeat, because a main model and its accessories share
		/// one id and part.
		/// </summary>
		public List<int> FindByPart(AvatarDef.AvatarPart Part)
		{
			List<int>	list = new List<int>();

			foreach (PrefabInfo info in m_List)
			{
				if (info == null)
				{
					continue;
				}

				if (info.m_Part != Part)
				{
					continue;
				}

				list.Add(info.m_AvatarId);
			}

			return list;
		}

		/// <summary>
		/// A new id is the highest pooled id, counted from at least 1, plus one: ids 3 and 7 give
		/// 8, and an empty pool gives 2. Head and Bottoms names return that new id at once. For
		/// Tops and attach names the later checks overwrite earlier ones, so a name matching both
		/// Tops and attach02 ends as ACCL, and these names may reuse a sibling's id.
		/// </summary>
		int GetTemporaryModelId(string ModelName, out AvatarDef.AvatarModelType ModelType, out AvatarDef.AvatarPart Part)
		{
			int		seq_min = 1;

			foreach (PrefabInfo info in m_List)
			{
				if (info.m_AvatarId > seq_min)
				{
					seq_min = info.m_AvatarId;
				}
			}

			Part = AvatarDef.AvatarPart.AVT_P_000;
			ModelType = AvatarDef.AvatarModelType.MAIN;

			// 未定のTempはIdを新規に発行する
			if (ModelName.IndexOf("Head") >= 0)
			{
				Part = AvatarDef.AvatarPart.AVT_P_001;
				return seq_min + 1;
			}

			if (ModelName.IndexOf("Bottoms") >= 0)
			{
				Part = AvatarDef.AvatarPart.AVT_P_003;
				return seq_min + 1;
			}

			if (ModelName.IndexOf("Tops") >= 0)
			{
				Part = AvatarDef.AvatarPart.AVT_P_002;
			}

			if (ModelName.IndexOf("attach01") >= 0)
			{
				Part = AvatarDef.AvatarPart.AVT_P_002;
				ModelType = AvatarDef.AvatarModelType.ACCR;
			}

			if (ModelName.IndexOf("attach02") >= 0)
			{
				Part = AvatarDef.AvatarPart.AVT_P_002;
				ModelType = AvatarDef.AvatarModelType.ACCL;
			}


			// 複数のモデルでIdが違うのにPartが同じで新規Idが発行されないように
			// 同一Idの材質違いは同じをリターンする
			int		same = GetSameIdExist(ModelName);
			if (same > 0)
			{
				return same;
			}

			return seq_min + 1;
		}

		/// <summary>
		/// 一連のモデルにIdを割り振る
		/// </summary>
		int GetSameIdExist(string name)
		{
			// Builds the prefix from the first five characters, then returns the id of the first
			// pooled entry named prefix plus Tops, attach01 or attach02; a name shorter than five
			// characters makes Substring throw ArgumentOutOfRangeException.
			string	cut = name.Substring(0, 5);

			foreach (PrefabInfo info in m_List)
			{
				if (info.m_Prefab.name.Equals(cut + "Tops"))
				{
			  		return info.m_AvatarId;
				}

				if (info.m_Prefab.name.Equals(cut + "attach01"))
				{
			  		return info.m_AvatarId;
				}

				if (info.m_Prefab.name.Equals(cut + "attach02"))
				{
			  		return info.m_AvatarId;
				}
			}

			return 0;
		}
	}

	[System.Serializable]
	public class ReqPrefab
	{
		public		int						m_AvatarId;
		public		AvatarDef.AvatarPart		m_Part;
		public		AvatarDef.AvatarModelType	m_ModelType;
		public		string					m_Name;
		public		bool					m_Sync;
		public		bool					m_Remove;

		public		GameObject				m_Prefab;

		/// <summary>
		/// Resolves the prefab by name only once; m_Sync is set even when the search finds nothing,
		/// so m_Prefab can stay null. Requests made by RequestPrefab are already synced, so for
		/// them this returns at once.
		/// </summary>
		public void Watch()
		{
			if (m_Sync == true)
			{
				return;
			}

			GameObject	srch = SingletonMonoBehaviour<AvatarManager>.Instance.SearchPrefab(m_Name);
			DebugCommon.Log("AvatarManager.RequestPrefab(" + m_AvatarId + "," + m_Part + ")->" + m_Name);

			m_Sync				= true;
			m_Prefab			= srch;
		}
	}

	private void Awake()
	{
		// A duplicate instance removes only this component, leaving its GameObject alive.
		if (this != SingletonMonoBehaviour<AvatarManager>.Instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(gameObject);

		{
			m_PrefabPool = new PrefabPool();
			m_PrefabPool.Init();

			m_ReqList = new List<ReqPrefab>();
		}
	}

	// Use this for initialization
	void Start()
	{

	}

    private void Update()
    {
    	// Removal waits until after the loop, because changing a List during foreach throws
    	// InvalidOperationException.
    	foreach (ReqPrefab req in m_ReqList)
    	{
    		req.Watch();
		}
		m_ReqList.RemoveAll(x => x.m_Remove == true);
    }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Unload(false) frees the bundle but keeps assets already loaded from it, and the pool was
		// cleared first.
		Release();

		{
			if (m_AssetBundle != null)
			{
				m_AssetBundle.Unload(false);
			}
			m_AssetBundle = null;						
		}
	}

	void Release()
	{
		{
			if (m_PrefabPool != null)
			{
				m_PrefabPool.Release();
			}
		}

		{
			if (m_ReqList != null)
			{
				m_ReqList.RemoveAll(x => true);
			}
		}
	}

	public void LoadAssetBundle(AssetBundle asset)
	{
		m_AssetBundle	= asset;
	}

	public bool IsLoadAssetBundle()
	{
		return (m_AssetBundle !=null);
	}

	/// <summary>
	/// ホーム画面用新AssetBundleの設定を行う
	/// </summary>
	public void PrepareHome()
	{
		Release();

		if (m_AssetBundle == null)
		{
			return;
		}

		// Loads every asset in the bundle; only those that cast to GameObject enter the pool.
		Object[]	list = m_AssetBundle.LoadAllAssets();
		foreach (Object info in list)
		{
			if (info as GameObject != null)
			{
				m_PrefabPool.ImportOne((GameObject) info);
			}
		}
	}

	/// <summary>
	/// ゲームシーン用新AssetBundleの設定を行う
	/// </summary>
	public void PrepareGame(int Head, int Tops, int Bottoms)
	{
		// Nine lookups: main, right and left accessory for each of the three ids. Parts with no
		// table record or no valid model name are skipped without error.
		Release();

		if (m_AssetBundle == null)
		{
			return;
		}

		// ほしいモデルのID命名規則
		AddPoolById(Head, AvatarDef.AvatarModelType.MAIN);
		AddPoolById(Head, AvatarDef.AvatarModelType.ACCR);
		AddPoolById(Head, AvatarDef.AvatarModelType.ACCL);
		AddPoolById(Tops, AvatarDef.AvatarModelType.MAIN);
		AddPoolById(Tops, AvatarDef.AvatarModelType.ACCR);
		AddPoolById(Tops, AvatarDef.AvatarModelType.ACCL);
		AddPoolById(Bottoms, AvatarDef.AvatarModelType.MAIN);
		AddPoolById(Bottoms, AvatarDef.AvatarModelType.ACCR);
		AddPoolById(Bottoms, AvatarDef.AvatarModelType.ACCL);
	}

	void AddPoolById(int AvatarId, AvatarDef.AvatarModelType ModelType)
	{
		AvatarDef.AvatarPart	part = AvatarDef.AvatarPart.AVT_P_000;

		string	name = Find(AvatarId, ModelType, out part);
		if (name == null)
		{
			return;
		}
		// A name from the table that is not in this bundle returns null, and that part is skipped.
		GameObject gm = (GameObject) m_AssetBundle.LoadAsset(name, typeof(GameObject));

		if (gm == null)
		{
			return;
		}

		m_PrefabPool.ImportOne(gm);
		// Also switches shaders for a prefab that replaced a same-name entry, which ImportOne
		// itself does not do.
		RestoreMaterial(gm);
	}

	/// <summary>
	/// プレハブ概念
	/// </summary>
	public ReqPrefab RequestPrefab(int AvatarId, AvatarDef.AvatarModelType ModelType)
	{
		// The name comes from the table first, then from the pool by id, for temporary models that
		// have no record. A request exists only when the prefab is already pooled, and the caller
		// should pass it to RemoveRequest when done so the list doesn't keep growing.
		AvatarDef.AvatarPart			Part		= AvatarDef.AvatarPart.AVT_P_000;
		string						_Name		= Find(AvatarId, ModelType, out Part);
		if (_Name == null)
		{
			_Name	= m_PrefabPool.FindById(AvatarId, ModelType, out Part);
			if (_Name == null)
			{
				return null;
			}
		}

		ReqPrefab _req		= new ReqPrefab();
		{
			_req.m_AvatarId		= AvatarId;
			_req.m_Part			= Part;
			_req.m_ModelType	= ModelType;
			_req.m_Name			= _Name;
			_req.m_Sync			= false;
			_req.m_Prefab		= null;
			_req.m_Remove		= false;
		}

		GameObject	srch = SearchPrefab(_Name);
		if (srch != null)
		{
			_req.m_Sync			= true;
			_req.m_Prefab		= srch;
			m_ReqList.Add(_req);
			return _req;
		}
		_req	= null;

		return null;
	}

	/// <summary>
	/// Only flags the request; the next Update removes it from the list.
	/// </summary>
	public void RemoveRequest(ReqPrefab Req)
	{
		Req.m_Remove = true;
	}

	public GameObject SearchPrefab(string _Name)
	{
		if (IsModelNameValid(_Name) == false)
		{
			return null;
		}
		return m_PrefabPool.FindByName(_Name);
	}

	public List<int> GetAvatarList(AvatarDef.AvatarPart Part)
	{
		return m_PrefabPool.FindByPart(Part);
	}

	/// <summary>
	/// The id is padded to three digits for the record key, so 7 becomes AVT_007 and 123 stays
	/// AVT_123. Part is set only when a valid name is returned, and only an invalid main model name
	/// is logged as an error.
	/// </summary>
	string Find(int AvatarId, AvatarDef.AvatarModelType ModelType, out AvatarDef.AvatarPart Part)
	{
		TsvTblAvatarParts	tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>(false);
		TsvRecAvatarParts	rec = tsv.Find("AVT_" + string.Format("{0:000}", AvatarId));

		Part = AvatarDef.AvatarPart.AVT_P_000;
		if (rec == null)
		{
			return null;
		}

		switch (ModelType)
		{
		case AvatarDef.AvatarModelType.MAIN:
			if (IsModelNameValid(rec.ModelNameMain) == false)
			{
				DebugCommon.LogError("アバター本体のモデル名が無効. AvatarId=" + AvatarId);
				return null;
			}
			Part = rec.Part;
			return rec.ModelNameMain;
		case AvatarDef.AvatarModelType.ACCR:
			if (IsModelNameValid(rec.ModelNameAccR) == false)
			{
				return null;
			}
			Part = rec.Part;
			return rec.ModelNameAccR;
		case AvatarDef.AvatarModelType.ACCL:
			if (IsModelNameValid(rec.ModelNameAccL) == false)
			{
				return null;
			}
			Part = rec.Part;
			return rec.ModelNameAccL;
		}

		DebugCommon.LogError("無効なアバターモデル種類. AvatarId=" + AvatarId + ", ModelType=" + ModelType);
		return null;
	}

	/// <summary>
	/// Returns the id of the first record whose main, right or left accessory name equals
	/// ModelName, checked in that order per record, or 0 with MAIN and AVT_P_000 when none matches.
	/// </summary>
	public int FindByModelName(string ModelName, out AvatarDef.AvatarModelType ModelType, out AvatarDef.AvatarPart Part)
	{
		TsvTblAvatarParts	tsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAvatarParts, TsvRecAvatarParts>(false);

		foreach (TsvRecAvatarParts rec in tsv.m_data)
		{
			if (ModelName.Equals(rec.ModelNameMain))
			{
				ModelType	= AvatarDef.AvatarModelType.MAIN;
				Part		= rec.Part;
				return rec.Id.GetSym2Int("AVT_");
			}

			if (ModelName.Equals(rec.ModelNameAccR))
			{
				ModelType	= AvatarDef.AvatarModelType.ACCR;
				Part		= rec.Part;
				return rec.Id.GetSym2Int("AVT_");
			}

			if (ModelName.Equals(rec.ModelNameAccL))
			{
				ModelType	= AvatarDef.AvatarModelType.ACCL;
				Part		= rec.Part;
				return rec.Id.GetSym2Int("AVT_");
			}
		}

		ModelType	= AvatarDef.AvatarModelType.MAIN;
		Part		= AvatarDef.AvatarPart.AVT_P_000;
		DebugCommon.Log("該当モデルがtsvに見つからない. ModelName=" + ModelName);
		return 0;
	}

	/// <summary>
	/// 無効なモデル名を除外
	/// </summary>
	bool IsModelNameValid(string _Name)
	{
		if (_Name == null)
		{
			return false;
		}

		if (_Name.Equals(string.Empty))
		{
			return false;
		}

		if (_Name.Equals("-"))
		{
			return false;
		}

		return true;
	}

	void RestoreMaterial(GameObject prefab)
	{
		if (prefab == null)
		{
			return;
		}

		RestoreMaterialChild(prefab.transform);
	}

	/// <summary>
	/// 共通Shaderで表示できるようにする
	/// </summary>
	void RestoreMaterialChild(Transform t)
	{
		// Depth-first recursion that switches children before their parent; objects without a
		// Renderer are passed over.
		if (t == null)
		{
			return;
		}

		// 下位確認
		for(int i = 0; i < t.childCount; i++)
		{
			GameObject g = t.GetChild(i).gameObject;
			if (g == null)
			{
				continue;
			}
			RestoreMaterialChild(g.transform);
		}

		Renderer rend = t.gameObject.GetComponent<Renderer>();
		if (rend == null)
		{
			return;
		}

		// Shader.Find only finds shaders included in the build; the change goes onto the shared
		// material.
		rend.sharedMaterial.shader = Shader.Find("Unlit/Texture");
	}
}
