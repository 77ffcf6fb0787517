/*
 * Keeps the runtime list of map gimmicks, filled either from the map data for a new game or from
 * packed save integers, and packs it back into those integers on save. Handles come from a counter
 * that only Init resets and entries are only appended, so after Init a handle equals the entry's
 * list index; the import methods and GetGWGimmick rely on this when they index the list by handle.
 * Init must run before any add or import, and queries search the list by gimmick kind.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム動作パラメータ.Gimmick
/// </summary>
[System.Serializable]
public class GameWorkGimmick {
    [System.Serializable]
    public class GWGimmick {
        public int m_Handle;
        public GameDef.MapObjGimmick m_Enum;
        public int m_State;
        public int m_CellX;
        public int m_CellY;
        public GameDef.MapObjDir m_Dir;
        public int m_Param;
        public int m_EXPParam;
        /// <summary>
        /// Scene object for this entry; it is not packed into save data and may be null.
        /// </summary>
        public MapGimmickBase m_MapGimmick;
    }

    [SerializeField]
    List<GWGimmick> m_GWGimmickList;
    /// <summary>
    /// Next handle to give out; Release does not reset it, only Init does.
    /// </summary>
    int s_NextHandle;

    public void Init() {
        m_GWGimmickList = new List<GWGimmick>();
        s_NextHandle = 0;
    }

    public void Release() {
        m_GWGimmickList = null;
    }

    /// <summary>
    /// ギミック数を返す
    /// </summary>
    public int GetGWGimmickNum() {
        return m_GWGimmickList.Count;
    }

    public GWGimmick GetGWGimmick(int _Handle) {
        // The handle is used directly as the list index, so an unknown handle throws
        // ArgumentOutOfRangeException.
        return m_GWGimmickList[_Handle];
    }

    public int AddGimmickData(GameDef.MapObjGimmick _MapObjGimmick) {
        var gwGimmick = new GWGimmick();
        gwGimmick.m_Handle = s_NextHandle++;
        gwGimmick.m_State = 0;
        gwGimmick.m_Enum = _MapObjGimmick;
        gwGimmick.m_CellX = 0;
        gwGimmick.m_CellY = 0;
        gwGimmick.m_Dir = GameDef.MapObjDir.Up;
        gwGimmick.m_Param = 0;
        // Default extra parameter; ImportNewGame sets the same value again.
        gwGimmick.m_EXPParam = 4;
        m_GWGimmickList.Add(gwGimmick);
        return gwGimmick.m_Handle;
    }

    /// <summary>
    /// ギミックをゲーム内部パラメータにコピー
    /// </summary>
    public void ImportNewGame() {
        foreach(var mapData in GameMapData.Instance.MapDataList) {
            if (mapData.m_Category != GameDef.MapObjCategory.Gimmick) {
                continue;
            }

            // The map entry's integer kind is cast straight to the gimmick kind.
            var handle = AddGimmickData((GameDef.MapObjGimmick)mapData.m_Enum);
            m_GWGimmickList[handle].m_State = 0;
            m_GWGimmickList[handle].m_CellX = mapData.m_CellX;
            m_GWGimmickList[handle].m_CellY = mapData.m_CellY;
            m_GWGimmickList[handle].m_Dir = mapData.m_Dir;
            m_GWGimmickList[handle].m_Param = mapData.m_Param;
            m_GWGimmickList[handle].m_EXPParam = 4;

            // Only kind value 6 takes its starting state from the map parameter; every other kind
            // starts at state 0.
            switch (mapData.m_Enum) {
                case 6:
                    m_GWGimmickList[handle].m_State = mapData.m_Param;
                    break;
            }
        }
    }

    /// <summary>
    /// セーブデータから読み込み
    /// </summary>
    public void ImportSaveGame() {
        var d = SingletonMonoBehaviour<GameSave>.Instance.GetData;
        for(int no = 0; no < d.GimmickNum(); no++) {
            int bits = d.GimmickGet(no);
            int expBits = d.GimmickEXPParamGet(no);

            // p is a running bit offset shared by every read below, giving the layout kind 6 bits,
            // cell ID 11, direction 2, state 4, parameter 4, in the same order ExportSaveGame
            // writes them.
            int p = 0;
            int playerBits = SaveDataBase.Bit2Int(bits, 6, ref p);
            int CellAtrID = SaveDataBase.Bit2Int(bits, 11, ref p);
            int EquipBits = SaveDataBase.Bit2Int(bits, 2, ref p);
            int stateBits = SaveDataBase.Bit2Int(bits, 4, ref p);
            int paramBits = SaveDataBase.Bit2Int(bits, 4, ref p);
            // p is not reset for the second integer, so the extra parameter is read at offset 27
            // of expBits, matching where ExportSaveGame writes it.
            int expParamBits = SaveDataBase.Bit2Int(expBits, 4, ref p);

            int cellX;
            int cellY;
            GameMapAtr.AtrIDToCellXY(CellAtrID, out cellX, out cellY);

            var handle = AddGimmickData((GameDef.MapObjGimmick)playerBits);
            m_GWGimmickList[handle].m_State = stateBits;
            m_GWGimmickList[handle].m_CellX = cellX;
            m_GWGimmickList[handle].m_CellY = cellY;
            m_GWGimmickList[handle].m_Dir = (GameDef.MapObjDir)EquipBits;
            m_GWGimmickList[handle].m_Param = paramBits;
            m_GWGimmickList[handle].m_EXPParam = expParamBits;
        }
    }

    /// <summary>
    /// パラメータをセーブ
    /// </summary>
    public void ExportSaveGame() {
        var d = SingletonMonoBehaviour<GameSave>.Instance.GetData;

        // Both save lists are cleared so they hold exactly one pair per entry in list order;
        // ImportSaveGame re-adds in that order, so handles come back unchanged.
        d.GimmickClear();
        d.GimmickEXPParamClear();

        foreach (var gwGimmick in m_GWGimmickList) {
            int bits = 0;
            int expBits = 0;
            int p = 0;

            // Values must fit their widths to round-trip: kind below 64, cell ID below 2048,
            // direction below 4, and state, parameter and extra parameter below 16.
            int CellAtrID = GameMapAtr.CellXYToAtrID(gwGimmick.m_CellX, gwGimmick.m_CellY);
            bits |= SaveDataBase.Int2Bit((int)gwGimmick.m_Enum, 6, ref p);
            bits |= SaveDataBase.Int2Bit(CellAtrID, 11, ref p);
            bits |= SaveDataBase.Int2Bit((int)gwGimmick.m_Dir, 2, ref p);
            bits |= SaveDataBase.Int2Bit(gwGimmick.m_State, 4, ref p);
            bits |= SaveDataBase.Int2Bit(gwGimmick.m_Param, 4, ref p);
            expBits |= SaveDataBase.Int2Bit(gwGimmick.m_EXPParam, 4, ref p);
            
            d.GimmickAdd(bits);
            d.GimmickEXPParamAdd(expBits);
        }
    }

    /// <summary>
    /// AtrIDを検索
    /// </summary>
    /// <param name="_Enum">種別</param>
    /// <returns>見つからなかったら-1</returns>
    public int FindGimmickAtrID(GameDef.MapObjGimmick _Enum) {
        // Returns the cell of the first entry of that kind in list order.
        foreach (var gwGimmick in m_GWGimmickList) {
            if (gwGimmick.m_Enum == _Enum) {
                return GameMapAtr.CellXYToAtrID(gwGimmick.m_CellX, gwGimmick.m_CellY);
            }
        }
        return -1;
    }

    /// <summary>
    /// Return false to stop ForEach early; true moves to the next entry.
    /// </summary>
    public delegate bool Callback(GWGimmick _gwGimmick);

    public void ForEach(Callback _callback) {
        foreach (var gwGimmick in m_GWGimmickList) {
            if (!_callback(gwGimmick)) {
                break;
            }
        }
    }

    public void SetGimmickActiveSwitch( GameDef.MapObjGimmick _Enum, bool flag ) {
        // The callback always returns true, so every entry of the kind that has a scene object is
        // switched.
        ForEach( ( _GWGimmick ) => {
            if (_GWGimmick.m_Enum != _Enum) {
                return true;
            }
            if ( _GWGimmick.m_MapGimmick != null ) {
                _GWGimmick.m_MapGimmick.SetActive( flag );
            }
            return true;
        } );
    }

    /// <summary>
    /// ギミックが存在しているかチェック(非破壊)
    /// </summary>
    /// <param name="_Enum">種別</param>
    /// <returns></returns>
    public bool IsGimmickExist(GameDef.MapObjGimmick _Enum) {
        // An entry of kind G_011 counts only when its cell carries the Deny flag; any other kind
        // counts as soon as one entry matches.
        foreach (var gwGimmick in m_GWGimmickList) {
            if (gwGimmick.m_Enum != _Enum) {
                continue;
            }

            bool b;
            switch (_Enum) {
                case GameDef.MapObjGimmick.G_011:
                    int atrID = GameMapAtr.CellXYToAtrID(gwGimmick.m_CellX, gwGimmick.m_CellY);
                    b = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags(atrID, GameMapAtr.AtrFlags.Deny);
                    if (!b) {
                        // This continue skips to the next list entry, not out of the switch.
                        continue;
                    }
                    break;

                default:
                    b = true;
                    break;
            }

            if (b) {
                return true;
            }
        }
        
        return false;
    }
}
