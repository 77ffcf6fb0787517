/*
 * Builds a vertically scrolling world map for the selected world and moves the player's marker
 * across it. On the first enable, WorldMapInit loads two asset bundles and builds sprite atlases
 * from them (DataInit). It then creates one plate per zone (ZoneInit) and fills the plates with
 * area icons and point-change icons, placing the player's marker from the saved last-open area.
 * OpenNewArea later animates that marker one step forward, saves the new position and may open the
 * area detail window. The remaining public methods open windows, start a game, and keep the scroll
 * position inside minscroll and maxscroll; m_AreaIconList, m_PointIconList and m_MyIcon are the
 * state they share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MenuWorldMap : MonoBehaviour
{
	public GameObject m_WinAreaDetail;
	public GameObject m_WinPointChange;
	public GameObject m_WinPointChangeBonus;
	public GameObject m_WinFriendBuy;
	public GameObject m_WinPlayTypeSelect;
	public UICenterOnChild center;

	public EventDelegate.Callback OpenWinTicket;
	public EventDelegate.Callback OpenWinPurchase;

	[HideInInspector]
	public MenuAvatar m_MenuAvatar;
	[HideInInspector]
	public GameObject m_PnlWindow;

	/// <summary>
	/// Set true only at the end of WorldMapInit, after an icon holding the player's marker is
	/// found; while it stays false, every OnEnable starts WorldMapInit again.
	/// </summary>
	private bool m_ititend = false;

	public UIScrollView Scroll;
	public UIGrid Grid;
	public GameObject ZonePlateBase;
	public GameObject ZoneMaskBase;
	public GameObject AreaIconBase;
	public GameObject PointIconBase;
	public GameObject AreaStopBase;

	private Dictionary<string, UIAtlas> m_AtlasDict = new Dictionary<string, UIAtlas>();
	private PltMyIcon m_MyIcon;
	private List<BtnAreaIcon> m_AreaIconList = new List<BtnAreaIcon>();
	private List<BtnPointIcon> m_PointIconList = new List<BtnPointIcon>();

	/// <summary>
	/// Lower scroll bound, negative, computed in ZoneInit from the zone count; for example, 3 zones
	/// give ((3-1)*958 + 27*5) * -1 = -2051.
	/// </summary>
	private int maxscroll = 0;

	/// <summary>
	/// Local position of an area icon inside its zone plate, chosen by the area's index within the
	/// zone, so only the first five areas of a zone have a slot.
	/// </summary>
	private readonly Vector3[] AreaPos = new Vector3[]{
		new Vector3(-140,-377),
		new Vector3( 205,-321),
		new Vector3( -73,-115),
		new Vector3(-108, 153),
		new Vector3( 240, 264)
	};
	/// <summary>
	/// Shared position inside a plate for the point-change icon and for the AreaStop marker.
	/// </summary>
	private readonly Vector3 PointPos = new Vector3(-140, 390);
	/// <summary>
	/// Upper scroll position; Update springs back to it once the list is dragged 100 units past it.
	/// </summary>
	private readonly int minscroll = 27;

	/// <summary>
	/// Pairs a zone ID with the m_AtlasDict key and the sprite name used to draw that zone's plate
	/// or mask.
	/// </summary>
	private class ZoneData {
		public string ZoneID;
		public string AtlasID;
		public string SpriteName;
		public ZoneData(string _zone, string _id, string _name) {
			ZoneID = _zone;
			AtlasID = _id;
			SpriteName = _name;
		}
	}
	private List<ZoneData> m_ZoneData;
	
	/// <summary>
	/// Slot 0 holds the Type 1 mask, drawn below its plate; slot 1 holds the Type 2 mask, drawn
	/// above. When several rows have the same type, the last one wins.
	/// </summary>
	private ZoneData[] m_ZoneMaskData;

	public bool IsEndInit() { return m_ititend; }

	/// <summary>
	/// Set by CheckNewArea and cleared by NewAreaConf; while it is true, _OpenNewArea skips the
	/// point-change sequence and does not open area detail.
	/// </summary>
	private bool m_IsNewArea = false;
	public bool IsNewArea{
		get{ return m_IsNewArea; }
	}
	public void NewAreaConf() { m_IsNewArea = false; }

	/// <summary>
	/// Blocks re-entry into OpenNewArea; _OpenNewArea clears it on each of its exit paths.
	/// </summary>
	private bool m_IsAnimPlay = false;
	public bool IsAnimPlay{
		get{ return m_IsAnimPlay; }
	}

	void Awake ()
	{
		m_ititend = false;
		maxscroll = 0;
	}
	
	void OnEnable ()
	{
		// Started by name so that AssetBundleLoad can stop it with StopCoroutine("WorldMapInit")
		// when a download fails.
		if(m_ititend == false) {
			StartCoroutine("WorldMapInit");
		}
	}
	
	void Update ()
	{
		// Dragging is turned off while ValScroll is false. The two checks spring the list back
		// once it is pulled 100 units past either bound, for example past y = 127 toward 27.
		Scroll.enabled = ValScroll();
		if(Scroll.transform.localPosition.y >= minscroll + 100 ) ResetScroll(minscroll);
		if(Scroll.transform.localPosition.y <= maxscroll - 100 ) ResetScroll(maxscroll);
	}

	private IEnumerator WorldMapInit()
	{
		// Two bundles are needed, one selected by GetABID(..., true) and one by GetABID(...,
		// false); each is downloaded only if the manager does not already hold it.
		if ( ! SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData (GHData.Doc.GetABID (GHData.Doc.WorldSelect (), true))) {
			yield return StartCoroutine ("AssetBundleLoad", GHData.Doc.GetABID (GHData.Doc.WorldSelect (), true));
		}
		if ( ! SingletonMonoBehaviour<AssetBundleManager>.Instance.IsData (GHData.Doc.GetABID (GHData.Doc.WorldSelect (), false))) {
			yield return StartCoroutine ("AssetBundleLoad", GHData.Doc.GetABID (GHData.Doc.WorldSelect (), false));
		}

		// Must run before ZoneInit, which reads m_ZoneData, m_ZoneMaskData and m_AtlasDict.
		DataInit ();

		int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(),"W_",0);
		List<string> zone = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>(false).ZoneIDList(GHData.Doc.WorldSelect());

		List<GameObject> objList = ZoneInit ();

		List<TsvRecPointChange> pcdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblPointChange,TsvRecPointChange>(false).FindWorld(GHData.Doc.WorldSelect());
		string lastarea = string.Empty;
		bool IsClear = true;
		GameObject zoneobj = null;

		BtnAreaIcon centerobj = null;
		int pcnum = 0;
		int newaid = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().NewArea(wid);
		int maxaid = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().AreaMax(wid);
		// The saved value may end in "_p", which means the marker sits on the point icon after
		// that area; the suffix is stripped before parsing, so "12_p" becomes 12.
		int LastOpenArea = StringConvert.GetInt(AppSave.Doc.GetLastOpenArea().Replace("_p",string.Empty),0);
		// May rewrite LastOpenArea and the save. It returns true when the marker belongs on a
		// point icon instead of an area icon.
		bool IsPointChange = CheckNewArea(pcdt,newaid,ref LastOpenArea);

		yield return 0;
		for(int j = 0 ; j < zone.Count ; j++) {
			List<string> area = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblStageList,TsvRecStageList>(false).AreaIDList_Z (zone[j],GHData.Doc.WorldSelect());
			// Icon building stops at the first zone whose first area is past maxaid; plates for
			// later zones exist but stay empty.
			if(maxaid < StringConvert.GetSym2Int(area[0],"area_",0)) break;

			// At each zone boundary after the first, pcdt[pcnum] is checked against the previous
			// zone's last area and this zone's first area. A match creates the point icon in the
			// previous zone's plate, because zoneobj still refers to it. pcnum advances at every
			// boundary whether or not it matched.
			if(j != 0 && pcdt.Count > pcnum ) {
				if(pcdt[pcnum].Area00.Equals(lastarea) && pcdt[pcnum].Area01.Equals(area[0])) {
					if(zoneobj == null) DebugCommon.Log("PointChange Create : zoneobj is null.");
					BtnPointIcon bpi = IconCreate<BtnPointIcon>(pcnum,zoneobj,PointIconBase);
					bpi.OpenPointChange = OpenPointChange;
					bpi.OpenPointChangeBonus = OpenPointChangeBonus;
					bpi.OnInit(pcdt[pcnum].ID);
					bpi.PointPotisionSet(PointPos);
					// In point mode the marker goes on this point icon when the saved area is the
					// last area of the previous zone.
					if(IsPointChange && LastOpenArea == StringConvert.GetSym2Int(lastarea,"area_",0)) bpi.MyIconStateSet(true);
					m_PointIconList.Add(bpi);
				}
				pcnum++;
			}

			zoneobj = objList[j];
			for(int i = 0 ; i < area.Count ; i++) {
				int _areaID = StringConvert.GetSym2Int(area[i],"area_",0);
				// The suffix i + 1 (1 to 5) in the object name is parsed back in _OpenNewArea to
				// learn the area's place in its zone.
				BtnAreaIcon bai = IconCreate<BtnAreaIcon>(i + 1,zoneobj,AreaIconBase);
				bai.OpenAreaDetail = OpenAreaDetail;
				bai.OnInit(area[i],lastarea);
				bai.AreaPotisionSet(AreaPos[i]);
				m_AreaIconList.Add(bai);
				// The avatar reward is shown when the area has no menu data, or when its clear
				// reward type 6 is not yet accepted. The item comes from the first level-0 bonus
				// whose AwardType parses as PC_ 6.
				bool _disp = false;
				MenuDataArea.Area _mdArea = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataArea>().Find(_areaID);
				if(_mdArea != null) {
					if(_mdArea.ClearRewardAccept == false && _mdArea.ClearReward == 6) {
						_disp = true;
					}
				} else {
					_disp = true;
				}
				if(_disp) {
					TsvRecAreaMaster amdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblAreaMaster,TsvRecAreaMaster>(false).Find(area[i]);
					if(amdt != null) {
						for(int k = 0 ; k < amdt.LevelData[0].bonus.Length ; k++) {
							int _rewardType = StringConvert.GetSym2Int(amdt.LevelData[0].bonus[k].AwardType,"PC_",0);
							if(_rewardType == 6) {
								bai.AvatarIconSet(amdt.LevelData[0].bonus[k].ItemID);
								break;
							}
						}
					}
				}

				// Outside point mode, the marker goes on the area icon that matches the saved
				// area.
				if(IsPointChange == false && LastOpenArea == StringConvert.GetSym2Int(area[i],"area_",0)) bai.MyIconStateSet(true);
				if(newaid == StringConvert.GetSym2Int(area[i],"area_",0)) bai.AreaStateSet(true);
				// IsClear reflects whether the previous zone is cleared (true for the first zone),
				// so a new area in an uncleared zone is shown as not new.
				if(IsClear == false) bai.AreaStateSet(false);
				// centerobj ends as the last built icon that reports holding the marker.
				if(bai.IsIcon()) centerobj = bai;
				lastarea = area[i];
				if(maxaid == StringConvert.GetSym2Int(area[i],"area_",0)) break;
			}
			int zid = StringConvert.GetSym2Int(zone[j],"Z_",0);
			IsClear = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().IsClear(wid,zid);

			yield return 0;
		}
		// Placed in the last plate that received icons, marking where the reachable map ends.
		GameObject AreaStop = NGUITools.AddChild(zoneobj,AreaStopBase);
		AreaStop.transform.localPosition = PointPos;

		m_MyIcon = gameObject.GetComponentInChildren<PltMyIcon>();

		// With no icon holding the marker, m_ititend stays false, so the next OnEnable rebuilds.
		if(centerobj == null) {
			yield break;
		}
		// IsCenterArea may also set the drag amount as a side effect, even when it returns false.
		if(IsCenterArea(centerobj.ID)) center.CenterOn(centerobj.transform);
		m_ititend = true;
		yield break;
	}

	public void OpenNewArea ()
	{
		if(m_MyIcon == null) {
			DebugCommon.LogWarning("PltMyIcon is None.");
			return;
		}
		if(m_MyIcon.IsAnim || m_IsAnimPlay) return;
		m_IsAnimPlay = true;
		StartCoroutine("_OpenNewArea");
	}
	/// <summary>
	/// Moves the marker one step forward. m_MyIcon sits under a child sprite of an icon, so its
	/// grandparent is either a BtnAreaIcon or a BtnPointIcon.
	/// </summary>
	private IEnumerator _OpenNewArea()
	{
		GHData.Doc.PointChangePlay();

		int area_i = 0;
		Transform areaTf = null;
		BtnAreaIcon bai = m_MyIcon.transform.parent.transform.parent.gameObject.GetComponent<BtnAreaIcon>();
		if(bai == null) {
			BtnPointIcon bpi = m_MyIcon.transform.parent.transform.parent.gameObject.GetComponent<BtnPointIcon>();
			if(bpi == null) {
				DebugCommon.LogWarning("PltMyIcon is Parent None.");
				m_IsAnimPlay = false;
				yield break;
			}
			// From a point icon the marker moves to the first area after it (Area01); 6 is passed
			// to PlayAnim as the animation index.
			area_i = 6;
			TsvRecPointChange pctsv = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblPointChange,TsvRecPointChange>(false).Find(bpi.ID);

			int _index = AreaIconIndex(pctsv.Area01);
			if(_index < 0) {
				m_IsAnimPlay = false;
				yield break;
			}

			AppSave.Doc.SetLastOpenArea(StringConvert.GetSym2Int(pctsv.Area01,"area_",0).ToString());

			areaTf = m_AreaIconList[_index].transform.FindChild("BtnSprAreaIcon");
			m_AreaIconList[_index].AreaStateSet(true);
			// The point icon's own animation runs with the marker hidden, then the next point
			// icon's star is lit. The coroutine then waits for the point window to finish opening
			// and for all windows to close.
			if(m_IsNewArea == false) {
				int i = 0;
				for(; i < m_PointIconList.Count ; i++) {
					if(m_PointIconList[i].ID != bpi.ID) continue;

					m_MyIcon.gameObject.SetActive(false);
					m_PointIconList[i].PointStateSet(true);
					do {
						yield return 0;
					} while (m_PointIconList[i].IsAnimPlay);
					if(i + 1 < m_PointIconList.Count) m_PointIconList[i + 1].StarSetActive(true);
					break;
				}
				m_MyIcon.SetActive_Now(false);
				m_MyIcon.gameObject.SetActive(true);
				do {
					yield return 0;
				} while (m_PointIconList[i].IsWinOpenEnd == false);
				do {
					yield return 0;
				} while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true);

				yield return 0;
				yield return 0;
			}
		} else { 
			// The parsing expects names such as "BaseName(Clone)3"; replacing "BaseName(Clone)"
			// with "0" leaves "03", which parses to 3.
			area_i = StringConvert.GetInt(bai.name.Replace(AreaIconBase.name + "(Clone)","0"),0);
			// Areas 1 to 4 advance to the next icon in m_AreaIconList. Area 5 advances to the
			// point icon leaving this area, and the saved value gets the "_p" suffix.
			if(area_i < 5) {
				int _index = AreaIconIndex(bai.ID);
				if(_index < 0 || _index + 1 >= m_AreaIconList.Count) {
					m_IsAnimPlay = false;
					yield break;
				}

				AppSave.Doc.SetLastOpenArea(StringConvert.GetSym2Int(m_AreaIconList[_index + 1].ID,"area_",0).ToString());

				areaTf = m_AreaIconList[_index + 1].transform.FindChild("BtnSprAreaIcon");
			} else {
				int _index = PointIconIndex(bai.ID);
				if(_index < 0) {
					m_IsAnimPlay = false;
					yield break;
				}
				
				AppSave.Doc.SetLastOpenArea(StringConvert.GetSym2Int(bai.ID,"area_",0) + "_p");
				
				areaTf = m_PointIconList[_index].transform.FindChild("BtnSprPointIcon");
			}
		}
		
		if (areaTf == null) {
			m_IsAnimPlay = false;
			yield break;
		}
		// The marker is reparented only after the move animation finishes, then reset with
		// animation 0.
		m_MyIcon.PlayAnim(area_i);
		do {
			yield return 0;
		} while (m_MyIcon.IsAnim);
		m_MyIcon.transform.parent = areaTf.transform;
		m_MyIcon.PlayAnim(0);
		m_IsAnimPlay = false;

		// Persists the last-open area written earlier in this coroutine.
		AppSave.Doc.Save();
		GHData.Doc.PointChangeEnd();
		
		if(m_IsNewArea == false) {
			int aid = StringConvert.GetInt(AppSave.Doc.GetLastOpenArea(),0);
			if(aid <= 0) {
				yield break;
			}
			// The saved number is formatted back to an area ID, for example 7 becomes "area_0007",
			// before area detail opens.
			GHData.Doc.AreaSet(string.Format("area_{0:0000}",aid));
			OpenAreaDetail();
		}
		yield break;
	}

	/// <summary>
	/// Linear search by ID; returns -1 when no area icon matches.
	/// </summary>
	private int AreaIconIndex(string id)
	{
		for(int i = 0 ; i < m_AreaIconList.Count ; i++) {
			if(m_AreaIconList[i].ID.Equals(id) == false) continue;
			return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Uses the index of the first point-change table row whose Area00 equals id as an index into
	/// m_PointIconList. It returns -1 when no row matches or when fewer icons exist than that
	/// index.
	/// </summary>
	private int PointIconIndex(string id)
	{
		List<TsvRecPointChange> pcdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblPointChange,TsvRecPointChange>(false).m_data;
		for (int i = 0; i < pcdt.Count; i++) {
			if(pcdt[i].Area00.Equals(id) == false) continue;
			if(m_PointIconList.Count <= i) return -1;
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Rebuilds zone and mask data from the world-map rows, so zone 3 gives sprites "MapMask_003"
	/// and "MapHome_003". Atlases are built only while m_AtlasDict is empty.
	/// </summary>
	private void DataInit()
	{
		if(m_ZoneData == null) {
			m_ZoneData = new List<ZoneData>();
			m_ZoneMaskData = new ZoneData[2];
		}

		m_ZoneData.Clear();

		m_ZoneMaskData[0] = null;
		m_ZoneMaskData[1] = null;
		
		List<TsvRecWorldMap> wmdt = SingletonMonoBehaviour<TsvManager>.Instance.GetTsv<TsvTblWorldMap,TsvRecWorldMap>(false).FindWorld(GHData.Doc.WorldSelect());
		for (int i = 0; i < wmdt.Count; i++) {
			int _zone = StringConvert.GetSym2Int(wmdt[i].ZoneID,"Z_",0);
			string _name = string.Empty;
			_name = string.Format("MapMask_{0:000}",_zone);
			if(wmdt[i].Type == 1) {
				m_ZoneMaskData[0] = new ZoneData(wmdt[i].ZoneID,wmdt[i].AtlasID,_name);
			}
			if(wmdt[i].Type == 2) {
				m_ZoneMaskData[1] = new ZoneData(wmdt[i].ZoneID,wmdt[i].AtlasID,_name);
			}
			_name = string.Format("MapHome_{0:000}",_zone);
			m_ZoneData.Add(new ZoneData(wmdt[i].ZoneID,wmdt[i].AtlasID,_name));
		}
		
		if(m_AtlasDict.Count <= 0) {
			AssetBundle _textue = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData (GHData.Doc.GetABID (GHData.Doc.WorldSelect (), true));
			AssetBundle _atlas = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetData(GHData.Doc.GetABID(GHData.Doc.WorldSelect(),false));
			
			// Textures are keyed by name so that each atlas prefab can find the texture of the
			// same name; a missing name throws KeyNotFoundException.
			Texture[] tex = _atlas.LoadAllAssets<Texture> ();
			Dictionary<string,Texture> texdict = new Dictionary<string, Texture> ();
			for(int i = 0 ; i < tex.Length ; i++) {
				texdict[tex[i].name] = tex[i];
				DebugCommon.Log("tex:" + tex[i].name);
			}
			GameObject[] atl = _textue.LoadAllAssets<GameObject> ();
			
			m_AtlasDict.Clear();
			for(int i = 0; i < atl.Length ; i++) {
				m_AtlasDict[atl[i].name] = atl[i].GetComponent<UIAtlas>();
				DebugCommon.Log("atl:" + atl[i].name);
				// Each atlas gets a new material using the "Unlit/Transparent Colored" shader,
				// with its matching texture assigned.
				m_AtlasDict[atl[i].name].spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
				m_AtlasDict[atl[i].name].spriteMaterial.mainTexture  = texdict[atl[i].name];
			}
		}
		
		SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadData(GHData.Doc.GetABID(GHData.Doc.WorldSelect(),true),false);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadData(GHData.Doc.GetABID(GHData.Doc.WorldSelect(),false),false);
		return;
	}

	/// <summary>
	/// Plates are added to the grid in m_ZoneData order, and each mask is attached to the plate
	/// whose zone ID it shares.
	/// </summary>
	private List<GameObject> ZoneInit()
	{
		int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(),"W_",0);
		List<GameObject> ret = new List<GameObject>();
		for (int i = 0; i < m_ZoneData.Count; i++) {
			ret.Add(ZonePlateCreate(i));
			if(m_ZoneMaskData[0] != null) {
				if(m_ZoneData[i].ZoneID == m_ZoneMaskData[0].ZoneID) {
					ZoneMaskCreate(ret[ret.Count - 1],false);
				}
			}
			if(m_ZoneMaskData[1] != null) {
				if(m_ZoneData[i].ZoneID == m_ZoneMaskData[1].ZoneID) {
					ZoneMaskCreate(ret[ret.Count - 1],true);
				}
			}
		}
		Grid.Reposition();
		
		int allzone = ret.Count;
		int clzone = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().IsClearNum(wid);
		// The fraction of uncleared zones sets the initial vertical drag, clamped to 0..1; for
		// example, 5 zones with 2 cleared give 0.6.
		float barval = (float)(allzone - clzone) / allzone;
		if(barval >= 1.0f) barval = 1.0f;
		if(barval <= 0) barval = 0;

		Scroll.SetDragAmount(0,barval,false);
		maxscroll = ((ret.Count - 1) * 958 + (minscroll * 5)) * -1;
		return ret;
	}

	/// <summary>
	/// Reconciles the saved area with newaid. A saved area ahead of newaid, or more than one behind
	/// it, is reset to newaid and saved, and the method returns false at the world's last area.
	/// m_IsNewArea is true only when newaid is exactly one ahead. For example, saved 4 with newaid
	/// 5 sets m_IsNewArea true and returns false unless a point row matches.
	/// </summary>
	private bool CheckNewArea(List<TsvRecPointChange> pcdt,int newaid,ref int LastOpenArea)
	{
		int wid = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(),"W_",0);
		bool IsPointMode = AppSave.Doc.GetLastOpenArea().IndexOf("_p") >= 0;
		if(LastOpenArea - newaid > 0 || newaid - LastOpenArea > 1) {
			LastOpenArea = newaid;
			AppSave.Doc.SetLastOpenArea(LastOpenArea.ToString());
			AppSave.Doc.Save();
			if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataWorld>().AreaMax(wid) == newaid) {
				return false;
			}
		}
		m_IsNewArea = newaid > LastOpenArea;
		// With the marker already on newaid and a "_p" suffix saved, the marker stays on the point
		// icon.
		if(LastOpenArea == newaid) { 
			if(IsPointMode) {
				return IsPointMode;
			}
		}
		string _area = string.Format("area_{0:0000}",newaid);
		for(int i = 0 ; i < pcdt.Count ; i++) {
			// When newaid is the first area after a point, the marker jumps there directly, is
			// saved, and no new-area step follows.
			if(pcdt[i].Area01 == _area) {
				LastOpenArea = newaid;
				m_IsNewArea = false;
				AppSave.Doc.SetLastOpenArea(LastOpenArea.ToString());
				AppSave.Doc.Save();
				return false;
			} else if(pcdt[i].Area00 == _area) {
				if(SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataZone>().IsOpenPoint(wid) == pcdt[i].ID) {
					m_IsNewArea = true;
					LastOpenArea = newaid;
					return false;
				}
			}
		}
		return IsPointMode;
	}
	
	private GameObject ZonePlateCreate(int i)
	{
		GameObject plt = NGUITools.AddChild(Grid.gameObject,ZonePlateBase);
		plt.name = plt.name + i.ToString();
		UISprite plate = plt.GetComponent<UISprite>();
		plate.atlas = m_AtlasDict [m_ZoneData [i].AtlasID];
		plate.spriteName = m_ZoneData [i].SpriteName;
		return plt;
	}
	
	/// <summary>
	/// The top mask is pivoted at its bottom and placed 478 above the plate; the other is pivoted
	/// at its top and placed 478 below.
	/// </summary>
	private void ZoneMaskCreate(GameObject plt,bool top)
	{
		GameObject pltmask = NGUITools.AddChild(plt,ZoneMaskBase);
		pltmask.name = plt.name + "_Mask";
		UISprite mask = pltmask.GetComponent<UISprite>();
		if(top == true) {
			mask.atlas = m_AtlasDict [m_ZoneMaskData [1].AtlasID];
			mask.spriteName = m_ZoneMaskData [1].SpriteName;
			mask.pivot = UIWidget.Pivot.Bottom;
			pltmask.transform.localPosition = new Vector3(0,478);
		} else {
			mask.atlas = m_AtlasDict [m_ZoneMaskData [0].AtlasID];
			mask.spriteName = m_ZoneMaskData [0].SpriteName;
			mask.pivot = UIWidget.Pivot.Top;
			pltmask.transform.localPosition = new Vector3(0,-478);
		}
	}

	private T IconCreate<T>(int i,GameObject parent,GameObject child) where T : Component
	{
		GameObject obj = NGUITools.AddChild(parent,child);
		obj.name = obj.name + i.ToString();
		return obj.GetComponent<T>();
	}

	/// <summary>
	/// Finds the last icon with this ID, or index 0 if none. Centering is refused for the first
	/// three icons. When the icon's plate lies above -maxscroll - 958 (1093 for maxscroll -2051),
	/// it is also refused for the last three icons, and the drag amount is set to 0.02.
	/// </summary>
	private bool IsCenterArea(string id)
	{
		int _index = 0;
		for(int i = 0 ; i < m_AreaIconList.Count ; i++) {
			if(m_AreaIconList[i].ID.Equals(id) == false) continue;
			_index = i;
		}
		bool ret = true;
		if(_index <= 2) ret = false ;
		if(m_AreaIconList[_index].transform.parent.localPosition.y > ((maxscroll * -1) - 958)) {
			if(_index >= m_AreaIconList.Count - 3) ret = false ;
			Scroll.SetDragAmount(0,0.02f,false);
		}
		return ret;
	}
	
	private void IconCreateAvatar(int i,GameObject parent,GameObject child)
	{
		GameObject obj = NGUITools.AddChild(parent,child);
		obj.name = obj.name + i.ToString();
	}
	
	/// <summary>
	/// A window that is already active is reopened with only the avatar and play-type callbacks;
	/// OpenWinTicket and GameStart are wired only when a new window is created.
	/// </summary>
	public void OpenAreaDetail()
	{
		WinAreaDetail wc = SingletonMonoBehaviour<MenuManager>.Instance.GetMenuClassActive<WinAreaDetail>();
		if (wc != null) {
			wc.m_MenuAvatar = m_MenuAvatar;
			wc.OpenPlayTypeSelect = OpenPlayTypeSelect;
			wc.Open();
		} else {
			GameObject obj = NGUITools.AddChild(m_PnlWindow,m_WinAreaDetail);
			wc = obj.GetComponent<WinAreaDetail>();
			wc.OpenWinTicket = OpenWinTicket;
			wc.OpenPlayTypeSelect = OpenPlayTypeSelect;
			wc.m_MenuAvatar = m_MenuAvatar;
			wc.GameStart = GameStart;
		}
	}

	public void OpenPointChange()
	{
		StartCoroutine("_OpenPointChange");
	}
	/// <summary>
	/// The point-change data is fetched first. On failure, CommGetPointChange stops this coroutine
	/// by name, so the window is not created.
	/// </summary>
	private IEnumerator _OpenPointChange()
	{
		yield return StartCoroutine ("CommGetPointChange");
		
		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinPointChange>()==false) {
			GameObject obj = NGUITools.AddChild(m_PnlWindow,m_WinPointChange);
			WinPointChange wm = obj.GetComponent<WinPointChange>();
			wm.OpenWinPurchase = OpenWinPurchase;
			// Confirming in the window starts the marker animation.
			wm.PlayPointChange = OpenNewArea;
		}
	}
	
	public void OpenPointChangeBonus()
	{
		StartCoroutine("_OpenPointChangeBonus");
	}
	private IEnumerator _OpenPointChangeBonus()
	{
		// The bonus window waits until no other window is active.
		do {
			yield return 0;
		} while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive () == true);
		
		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinPointChangeBonus>()==false) {
			GameObject obj = NGUITools.AddChild(m_PnlWindow,m_WinPointChangeBonus);
		}
	}

	public void OpenFriendBuy()
	{
		StartCoroutine("_OpenFriendBuy");
	}
	private IEnumerator _OpenFriendBuy()
	{
		// DeleyOpen_OtherStart and DeleyOpen_OtherEnd bracket the wait. The new window is created
		// only after menu windows and system popups have both closed.
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();
		SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();

		do {
			yield return 0;
		} while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check () == true);
		do {
			yield return 0;
		} while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow () == true);

		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinFriendBuy>()==false) {
			GameObject obj = NGUITools.AddChild(m_PnlWindow,m_WinFriendBuy);
			WinFriendBuy wm = obj.GetComponent<WinFriendBuy>();
			wm.GameStart = GameStart;
		}

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
	}
	
	public void OpenPlayTypeSelect()
	{
		StartCoroutine("_OpenPlayTypeSelect");
	}
	private IEnumerator _OpenPlayTypeSelect()
	{
		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherStart();
		SingletonMonoBehaviour<MenuManager>.Instance.WinTempClose();

		do {
			yield return 0;
		} while (SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive_Check () == true);
		do {
			yield return 0;
		} while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow () == true);
		
		if(SingletonMonoBehaviour<MenuManager>.Instance.MenuOpen<WinPlayTypeSelect>()==false) {
			GameObject obj = NGUITools.AddChild(m_PnlWindow,m_WinPlayTypeSelect);
			// A new WinPlayTypeSelect component is added to the created object, not looked up on
			// it.
			WinPlayTypeSelect wm = obj.AddComponent<WinPlayTypeSelect>();
			wm.GameStart = GameStart;
			wm.OpenFriendBuy = OpenFriendBuy;
		}

		SingletonMonoBehaviour<MenuManager>.Instance.DeleyOpen_OtherEnd();
	}
	
	/// <summary>
	/// Scrolling is allowed only with no window active, outside the tutorial, and while MenuTelop
	/// is active.
	/// </summary>
	public bool ValScroll ()
	{
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsWindowActive() == true) return false;
		if(AppData.Doc.IsTutorial()) return false;
		if(SingletonMonoBehaviour<MenuManager>.Instance.IsMenuClassActive<MenuTelop>() == false) return false;
		return true;
	}
	
	/// <summary>
	/// Springs the panel toward y = pos with strength 8; does nothing if there is no SpringPanel.
	/// </summary>
	public void ResetScroll (int pos)
	{
		SpringPanel spring = Scroll.GetComponent<SpringPanel> ();
		if (spring == null)
			return;
		
		spring.target.y = pos;
		spring.enabled = true;
		spring.strength = 8.0f;
	}
	
	/// <summary>
	/// Sends the world ID and selected zone, plus the Facebook user ID and token only when logged
	/// in and linked (empty strings otherwise). The result is stored in MenuDataNorikae.
	/// </summary>
	private IEnumerator CommGetPointChange ()
	{
		int WID = StringConvert.GetSym2Int(GHData.Doc.WorldSelect(),"W_",0);
		int ZID = GHData.Doc.ZoneSelect();

		string fbac = string.Empty;
		string fbtkn = string.Empty;
		if (SingletonMonoBehaviour<FacebookManager>.Instance.isLogin ()) {
			if(AppData.Doc.IsFbLink()) {
				fbac = SingletonMonoBehaviour<FacebookManager>.Instance.GetUserID ();
				fbtkn = SingletonMonoBehaviour<FacebookManager>.Instance.GetAccessToken ();
			}
		}

		NWNorikaeInfo nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWNorikaeInfo> ();
		NetWorkSysPopStep nwpop = new NetWorkSysPopStep ();

		nw.Connect (WID,ZID,fbac,fbtkn);
		while (nw.isDone() == false) {
			yield return 0;
		}
		// On a network error it waits for the popup, frees the request, and stops
		// _OpenPointChange.
		if(nwpop.ShowNetWorkError(nw.GetErrorStatus(),NetWorkSysPopStep.SYSPOP_KIND.CLOSE) == true) {
			while (nwpop.IsSysPopShow()) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeInfo>();
			StopCoroutine("_OpenPointChange");
			yield break;
		}
		SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataNorikae>().SetData (nw);

		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWNorikaeInfo>();
		yield break;
	}
	
	/// <summary>
	/// Any held copy is unloaded before the download. On failure it waits for the popups, resets
	/// the world selection, stops WorldMapInit, and returns to GameTitle unless IsMaintenance
	/// matches.
	/// </summary>
	private IEnumerator AssetBundleLoad (AssetBundleManager.ID id)
	{
		SingletonMonoBehaviour<AssetBundleManager>.Instance.UnloadData (id, false);
		
		AssetBundleManager.AssetBundleList _list = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetList (id);

		NWAssetBundle nw = SingletonMonoBehaviour<NetWorkHelper>.Instance.GetNWClass<NWAssetBundle> ();
		nw.Load (_list.m_Url,_list.m_Version, true, null);
		while(nw.isDone() == false) yield return 0;
		DebugCommon.Log("AssetBundleLoad : " + nw.GetRespons.m_AssetBundle);

		NetWorkSysPopStep sps = new NetWorkSysPopStep ();
		if(sps.ShowNetWorkError(nw.GetErrorStatus(),NetWorkSysPopStep.SYSPOP_KIND.CLOSE) == true) {
			while (sps.IsSysPopShow()) {
				yield return 0;
			}
			while (SingletonMonoBehaviour<SysPopManager>.Instance.IsShow ()) {
				yield return 0;
			}
			SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAssetBundle>();
			GHData.Doc.WorldReset();
			StopCoroutine("WorldMapInit");
			if(!IsMaintenance(nw.m_ErrorStatus)) {
				SingletonMonoBehaviour<SceneManager>.Instance.NextScene("GameTitle");
			}
			yield break;
		}
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AddData(id,nw.GetRespons.m_AssetBundle);
		SingletonMonoBehaviour<NetWorkHelper>.Instance.DelNWClass<NWAssetBundle> ();
		yield break;
	}
	
	private bool IsMaintenance(NetWorkError.ErrorStatus _status)
	{
		switch (_status) {
		case NetWorkError.ErrorStatus.MAINTENANCE:		// メンテ中
			return true;
		case NetWorkError.ErrorStatus.APP_VERSION_CHECK_NOTNEW:	// AssetVersionが古い
			return true;
		}
		
		return false;
	}

	public void GameStart ()
	{
		StartCoroutine("CommGameStart");
	}
	/// <summary>
	/// Sends ticket-use and three avatar-part events, using event or normal kinds as IsEvent
	/// selects; part 7 becomes "AVT_007". It then sets up and saves a new game, and waits for the
	/// save to finish before changing scene.
	/// </summary>
	private IEnumerator CommGameStart()
	{
		int _AreaID = StringConvert.GetSym2Int(GHData.Doc.AreaSelect(),"area_",0);
		int _AreaLv = GHData.Doc.AreaLevelSelect();
		int _StageID = GHData.Doc.StageSelect_Int();
		int _FriType = GHData.Doc.FriendTypeSelect();
		bool IsEventArea = GHData.Doc.IsEvent();

		MenuDataUser.User user = SingletonMonoBehaviour<MenuDataManager>.Instance.GetMenuDataClass<MenuDataUser>().GetData();
		string head = string.Format("AVT_{0:000}",user.Avatar_Head);
		string top = string.Format("AVT_{0:000}",user.Avatar_Top);
		string bottom = string.Format("AVT_{0:000}",user.Avatar_Bottom);
		if(IsEventArea) {
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(TapjoyManager.EventKind.TICKET_USE, TapjoyManager.EventParam.EVENT,TapjoyManager.EventParam.NONE);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.EVENT_AVATAR_USE_HEAD, _AreaID, head);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.EVENT_AVATAR_USE_U_BODY, _AreaID, top);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.EVENT_AVATAR_USE_L_BODY, _AreaID, bottom);
		}else {
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventParam(TapjoyManager.EventKind.TICKET_USE, TapjoyManager.EventParam.NORMAL,TapjoyManager.EventParam.NONE);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.GAME_AVATAR_USE_HEAD, _AreaID, head);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.GAME_AVATAR_USE_U_BODY, _AreaID, top);
			SingletonMonoBehaviour<TapjoyManager>.Instance.SendEventAvatar(TapjoyManager.EventKind.GAME_AVATAR_USE_L_BODY, _AreaID, bottom);
		}		
		SingletonMonoBehaviour<GameSave>.Instance.GetData.SetupNewGame (_AreaID, _StageID, 0, _AreaLv, _FriType);
		
		SingletonMonoBehaviour<GameSave>.Instance.RequestSave();
		yield return 0;
		while (SingletonMonoBehaviour<GameSave>.Instance.IsDoneSave == false)
			yield return 0;
		
		if (m_MenuAvatar != null) {	// AvatarMenuを開け閉めしたに強制的に変える
			m_MenuAvatar.OnInit(MenuAvatar.MenuType.None);
		}
		// Area 1 goes to the Prologue scene with the setting-move flag saved; every other area
		// goes to GameMain.
		if (_AreaID == 1) {
			AppSave.Doc.SetSettingMove(true);
			AppSave.Doc.Save();
			SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("Prologue",0.3f);
			yield break;
		}
		SingletonMonoBehaviour<SceneManager>.Instance.NextSceneFadeOut("GameMain",0.3f);
		GHData.Doc.RestartSelectEnd();
		yield break;
	}
}
