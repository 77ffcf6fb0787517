/*
 * Keeps a per-cell attribute table for a grid map. Each cell holds bit flags, parallel lists of
 * placed-object categories and handles, linked characters, and an NPC route step, all indexed by
 * an AtrID that CellXYToAtrID derives from centred cell coordinates. Init must run first to
 * allocate the table. SetupOuter flood-fills Inner from one row below the first Gate cell and
 * marks every unreached cell Outer, while SetInMapRect records the bounding box of cells with none
 * of Outer, Gate or Border. SetupEmpty, SetupCanonPos and GetListOuterInRect scan only that box,
 * so they rely on SetInMapRect having filled it; static helpers convert between AtrIDs, cell
 * coordinates and world positions.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameMapAtr {

    [System.Flags]
    public enum AtrFlags
    {
        /// <summary>
        /// Each value is a single bit, so a cell can combine several with |. Nothing is zero, so
        /// passing it to TestMapAtrFlags always returns false.
        /// </summary>
        Nothing         = 0x00000000,
        Outer           = 0x00000001,
        Inner           = 0x00000002,
        Gate            = 0x00000004,
        Border          = 0x00000008,
        MapObj          = 0x00000010,
        Deny            = 0x00000020,
        NpcDeny         = 0x00000040,
        LocateNG        = 0x00000080,
        NoMapObj        = 0x00000100,
        ItemFall        = 0x00000200,
        ForceRoute      = 0x00000400
    }

    [System.Serializable]
    public class InMapRect {

        [SerializeField]
        public int CellX_Min { set; get; }
        [SerializeField]
        public int CellX_Max { set; get; }
        [SerializeField]
        public int CellY_Min { set; get; }
        [SerializeField]
        public int CellY_Max { set; get; }
    };

    [System.Serializable]
    private class MapAtrPrimitive
    {
        public int                              m_AtrID;
        public AtrFlags                         m_AtrFlags;

        /// <summary>
        /// m_Category and m_Handle are parallel lists: entry i of one belongs with entry i of the
        /// other. SetMapObj and ClearMapObj add and remove both together to keep them aligned.
        /// </summary>
        public List<GameDef.MapObjCategory>     m_Category;
        public List<int>                        m_Handle;

        public List<CharaControl>               m_CharaControlList;

        public int                              m_MapItem;
        /// <summary>
        /// Highest NPC route step registered on this cell. Zero means none, and 9999 marks the
        /// route end (see SetNpcRoute and SetNpcRouteTerm).
        /// </summary>
        public int                              m_StepNpc;

        public MapAtrPrimitive()
        {
        }

        public void Init( int _AtrID )
        {
            m_AtrID = _AtrID;
            m_AtrFlags = AtrFlags.Nothing;

            m_Category = new List<GameDef.MapObjCategory>();
            m_Handle = new List<int>();

            m_CharaControlList = new List<CharaControl>();

            m_MapItem = 0;
            m_StepNpc = 0;
        }

        /// <summary>
        /// Clears the objects, characters and route step, but leaves m_AtrFlags and m_AtrID as they
        /// are, so the terrain attributes survive a reset.
        /// </summary>
        public void Reset()
        {
            m_Category.Clear();
            m_Handle.Clear();

            m_CharaControlList.Clear();

            m_StepNpc = 0;
        }
    }

    [SerializeField]
    private MapAtrPrimitive[]   m_MapAtrTable;

    [SerializeField]
    private int[]               m_OuterFar;

    [SerializeField]
    public InMapRect            m_InMapRect;
    [SerializeField]
    private List<int>           m_EmptyList;

    [SerializeField]
    private List<int>           m_CanonList;
    [SerializeField]
    private List<int>           m_CanonListOff;

    /************************************************************************/

    public GameMapAtr()
    {
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init()
    {
        // Allocates a fresh table, so any earlier flags, objects and characters are discarded.
        // Each cell is initialised with its own index as its AtrID.
        m_MapAtrTable = new MapAtrPrimitive[GameDef.CELL_W_MAX * GameDef.CELL_H_MAX];
        for( int i=0; i<m_MapAtrTable.Length; i++ )
        {
            m_MapAtrTable[i] = new MapAtrPrimitive();
            m_MapAtrTable[i].Init( i );
        }

        m_InMapRect = new InMapRect();
        m_EmptyList = new List<int>();
    }

    /// <summary>
    /// リセット.
    /// </summary>
    public void Reset()
    {
        // Resets every cell in place (see MapAtrPrimitive.Reset). Init must have run first, or
        // m_MapAtrTable is null.
        for( int i=0; i<m_MapAtrTable.Length; i++ )
        {
            m_MapAtrTable[i].Reset();
        }
    }

    /// <summary>
    /// 有効エリアを判定.
    /// </summary>
    public void SetInMapRect()
    {
        // Scans four times, once from each side, for the first line that holds an "inside" cell,
        // meaning one with none of Outer, Gate or Border. Each scan stops at the first hit. If no
        // such cell exists, the bound keeps its previous value, which is 0 on a freshly made
        // InMapRect.
        int _CellX;
        int _CellY;
        bool _IsMin = false;

        // 左上の座標.
        _IsMin = false;
        for( _CellX = 0;_CellX < GameDef.CELL_W_MAX; _CellX++ )
        {
            for( _CellY = 0; _CellY < GameDef.CELL_H_MAX; _CellY++ )
            {
                // Queries the GameMainData singleton's m_GameMapAtr rather than this instance, and
                // forms the index as CELL_H_MAX * y + x. Example: column 3 stays CellX_Min only if
                // columns 0 to 2 have no inside cell in any row.
                if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags( GameDef.CELL_H_MAX * _CellY + _CellX,
                    GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) == false )
                {
                    _IsMin = true;
                    m_InMapRect.CellX_Min = _CellX;
                    break;
                }
            }
            if( _IsMin == true )
            {
                break;
            }
        }

        // 左上の座標.
        _IsMin = false;
        // Same column scan, but from the right-hand edge leftwards, so the first hit is the
        // largest inside column.
        for( _CellX = GameDef.CELL_W_MAX - 1;_CellX >= 0 ; _CellX-- )
        {
            for( _CellY = 0; _CellY < GameDef.CELL_H_MAX; _CellY++ )
            {
                    if (SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags( GameDef.CELL_H_MAX * _CellY + _CellX,
                        GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) == false )
                {
                    _IsMin = true;
                    m_InMapRect.CellX_Max = _CellX;
                    break;
                }
            }
            if( _IsMin == true )
            {
                break;
            }
        }

        // 右下の座標.
        _IsMin = false;
        // Row scans swap the loops: the outer loop walks rows and the inner loop walks every
        // column of that row.
        for( _CellY = 0;_CellY < GameDef.CELL_H_MAX; _CellY++ )
        {
            for( _CellX = 0; _CellX < GameDef.CELL_W_MAX; _CellX++ )
            {
                if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags( GameDef.CELL_H_MAX * _CellY + _CellX, 
                    GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) == false )
                {
                    _IsMin = true;
                    m_InMapRect.CellY_Min = _CellY;
                    break;
                }
            }
            if( _IsMin == true )
            {
                break;
            }
        }

        // 右下の座標.
        _IsMin = false;
        for( _CellY = GameDef.CELL_H_MAX - 1;_CellY >= 0 ; _CellY-- )
        {
            for( _CellX = 0; _CellX < GameDef.CELL_W_MAX; _CellX++ )
            {
                if( SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TestMapAtrFlags( GameDef.CELL_H_MAX * _CellY + _CellX, 
                    GameMapAtr.AtrFlags.Outer | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) == false )
                {
                    _IsMin = true;
                    m_InMapRect.CellY_Max = _CellY;
                    break;
                }
            }
            if( _IsMin == true )
            {
                break;
            }
        }

        DebugCommon.Log("InMapRect " +
            m_InMapRect.CellX_Min + "," + m_InMapRect.CellX_Max + "," +
            m_InMapRect.CellY_Min + "," + m_InMapRect.CellY_Max );
    }

    //==========================================================================

    /// <summary>
    /// 属性を取得.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <returns></returns>
    public GameMapAtr.AtrFlags GetMapAtrFlags( int _AtrID )
    {
        // Returns the raw flag set. Use TestMapAtrFlags or HasMapAtrFlags to ask about particular
        // bits.
        return m_MapAtrTable[_AtrID].m_AtrFlags;
    }

    /// <summary>
    /// 属性を設定.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_AtrFlags">属性.</param>
    public void SetMapAtrFlags( int _AtrID, GameMapAtr.AtrFlags _AtrFlags )
    {
        // Overwrites every flag on the cell. SetMapAtrFlagsOn and SetMapAtrFlagsOff change only
        // the bits passed in.
        m_MapAtrTable[_AtrID].m_AtrFlags = _AtrFlags;
    }

    /// <summary>
    /// 属性を加算.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_AtrFlags">属性.</param>
    public void SetMapAtrFlagsOn( int _AtrID, GameMapAtr.AtrFlags _AtrFlags )
    {
        m_MapAtrTable[_AtrID].m_AtrFlags |= _AtrFlags;
    }

    /// <summary>
    /// 属性を解除.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_AtrFlags">属性.</param>
    public void SetMapAtrFlagsOff( int _AtrID, GameMapAtr.AtrFlags _AtrFlags )
    {
        // Clears exactly the bits passed and keeps the rest. Example: Gate|Deny with Deny passed
        // leaves Gate.
        m_MapAtrTable[_AtrID].m_AtrFlags &= ~_AtrFlags;
    }

    /// <summary>
    /// 属性と完全一致するかどうか.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_AtrFlags">属性.</param>
    public bool HasMapAtrFlags( int _AtrID, GameMapAtr.AtrFlags _AtrFlags )
    {
        // Exact equality: a cell with Gate|Deny does not match Gate alone. For an any-bit test,
        // use TestMapAtrFlags.
        return m_MapAtrTable[_AtrID].m_AtrFlags == _AtrFlags;
    }
    
    /// <summary>
    /// 属性と有効ビットが合致するかどうか.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_AtrFlags">属性.</param>
    public bool TestMapAtrFlags( int _AtrID, GameMapAtr.AtrFlags _AtrFlags )
    {
        // True when the cell has at least one of the given bits. Example: a cell with only Border
        // tested against Outer|Gate|Border returns true.
        return ( ( m_MapAtrTable[_AtrID].m_AtrFlags & _AtrFlags ) != 0 );
    }
    
    /// <summary>
    /// 属性ビットの列挙.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    public void DumpFlags( int _AtrID )
    {
        // Builds a comma-separated list of the names of the set flags and logs it as a warning. A
        // cell with no listed flags logs an empty list.
        AtrFlags _AtrFlags = m_MapAtrTable[_AtrID].m_AtrFlags;
        string _str = string.Empty;

        if( (_AtrFlags & AtrFlags.Outer) != 0 )
            _str += "Outer     , ";
        if( (_AtrFlags & AtrFlags.Inner) != 0 )
            _str += "Inner     , ";
        if( (_AtrFlags & AtrFlags.Gate) != 0 )
            _str += "Gate      , ";
        if( (_AtrFlags & AtrFlags.Border) != 0 )
            _str += "Border    , ";
        if( (_AtrFlags & AtrFlags.MapObj) != 0 )
            _str += "MapObj    , ";
        if( (_AtrFlags & AtrFlags.Deny) != 0 )
            _str += "Deny      , ";
        if( (_AtrFlags & AtrFlags.NpcDeny) != 0 )
            _str += "NpcDeny   , ";
        if( (_AtrFlags & AtrFlags.NoMapObj) != 0 )
            _str += "NoMapObj  , ";
        if( (_AtrFlags & AtrFlags.ItemFall) != 0 )
            _str += "ItemFall  , ";
        if( (_AtrFlags & AtrFlags.ForceRoute) != 0 )
            _str += "ForceRoute, ";

        DebugCommon.LogWarning( "AtrID=" + _AtrID + ":" + _str );
    }

    //==========================================================================

    /// <summary>
    /// 配置物(コレクション).
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Category">カテゴリ.</param>
    /// <param name="_Handle">ハンドル.</param>
    public void SetMapObj( int _AtrID, GameDef.MapObjCategory _Category, int _Handle )
    {
        // Appends to both parallel lists, so the same category and handle can be registered more
        // than once.
        m_MapAtrTable[_AtrID].m_Category.Add( _Category );
        m_MapAtrTable[_AtrID].m_Handle.Add( _Handle );
    }

    /// <summary>
    /// 配置物(コレクション).
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Category">カテゴリ.</param>
    /// <param name="_Handle">ハンドル.</param>
    public void GetMapObj( int _AtrID, out List<GameDef.MapObjCategory> _Category, out List<int> _Handle )
    {
        // Hands back the cell's own lists, not copies. Anything a caller adds or removes changes
        // the cell directly.
        _Category = m_MapAtrTable[_AtrID].m_Category;
        _Handle = m_MapAtrTable[_AtrID].m_Handle;
    }

    /// <summary>
    /// 配置物(コレクション)削除.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Category">カテゴリ.</param>
    /// <param name="_Handle">ハンドル.</param>
    public void ClearMapObj( int _AtrID, GameDef.MapObjCategory _Category, int _Handle )
    {
        List<GameDef.MapObjCategory> _CategoryList = m_MapAtrTable[_AtrID].m_Category;
        List<int> _HandleList = m_MapAtrTable[_AtrID].m_Handle;
        int _Index = -1;
        // The loop runs to the end without breaking, so when duplicates exist the last matching
        // pair is the one removed.
        for( int i=0; i<_CategoryList.Count; i++ )
        {
            if( _CategoryList[ i ] == _Category && _HandleList[ i ] == _Handle )
            {
                _Index = i;
            }
        }

        // Nothing is removed when no pair matches both the category and the handle. The miss is
        // only logged.
        if( _Index < 0 )
        {
            DebugCommon.LogError( "GameMapAtr.ClearMapObj nothing!" );
            return;
        }

        _CategoryList.RemoveAt( _Index );
        _HandleList.RemoveAt( _Index );
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// 配置物利用(MapItem).
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <returns>見つからない場合は<c>-1</c>.</returns>
    public int GetMapItem( int _AtrID )
    {
        // These new lists are replaced by GetMapObj's out values, which are the cell's live lists.
        List<GameDef.MapObjCategory> _Category = new List<GameDef.MapObjCategory>();
        List<int> _Handle = new List<int>();
        GetMapObj( _AtrID, out _Category, out _Handle );

        GameWorkMapItem.GWMapItem _GWMapItem = new GameWorkMapItem.GWMapItem();
        // _Index advances only past entries that are not MapItem, so it reaches Count exactly when
        // the cell holds no MapItem entry. Example: [Fixed] ends with _Index 1 and Count 1, giving
        // -1. [Fixed, MapItem] looks up handle[1] and ends with _Index 1 and Count 2, giving that
        // item's handle.
        int _Index = 0;
        foreach( GameDef.MapObjCategory _Type in _Category )
        {
            if( _Type != GameDef.MapObjCategory.MapItem )
            {
                _Index++;
                continue;
            }

            _GWMapItem = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkMapItem.GetGWMapItem( _Handle[ _Index ] );
        }

        if( _Category.Count <= _Index )
        {
            return -1;
        }

        return _GWMapItem.m_Handle;
    }

    /// <summary>
    /// 配置物利用(Gimmick).
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <returns>見つからない場合は<c>G_000</c>.</returns>
    public GameDef.MapObjGimmick GetGimmick( int _AtrID, out int _Handle, out GameDef.MapObjDir _Dir )
    {
        // The out values default to handle 0 and direction Up, which is what callers receive when
        // the cell holds no Gimmick.
        _Handle = 0;
        _Dir = GameDef.MapObjDir.Up;

        List<GameDef.MapObjCategory> _Category = new List<GameDef.MapObjCategory>();
        List<int> _Handle_tmp = new List<int>();
        GetMapObj( _AtrID, out _Category, out _Handle_tmp );

        GameWorkGimmick.GWGimmick _GWGimmick = new GameWorkGimmick.GWGimmick();
        // Uses the same counting trick as GetMapItem: _Index equals Count only when no Gimmick
        // entry was seen, which selects the G_000 result.
        int _Index = 0;
        foreach( GameDef.MapObjCategory _Type in _Category )
        {
            if( _Type != GameDef.MapObjCategory.Gimmick )
            {
                _Index++;
                continue;
            }

            _GWGimmick = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick( _Handle_tmp[ _Index ] );
        }

        if( _Category.Count <= _Index )
        {
            return GameDef.MapObjGimmick.G_000;
        }

        _Handle = _GWGimmick.m_Handle;
        _Dir = _GWGimmick.m_Dir;

        return _GWGimmick.m_Enum;
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// キャラクタ(リンク).
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_CharaControl">キャラクタ.</param>
    public void SetChara( int _AtrID, CharaControl _CharaControl )
    {
        // A duplicate link is logged but still appended, so the same character can appear twice.
        // ClearChara then removes only one of the copies.
        List<CharaControl> _CharaControlList = m_MapAtrTable[_AtrID].m_CharaControlList;
        foreach( CharaControl _CharaControl_tmp in _CharaControlList )
        {
            if( _CharaControl_tmp == _CharaControl )
            {
                DebugCommon.LogError( "GameMapAtr.SetChara duplicate!" );
            }
        }

        _CharaControlList.Add( _CharaControl );
    }

    /// <summary>
    /// キャラクタ(リンク)削除.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_CharaControl">キャラクタ.</param>
    public void ClearChara( int _AtrID, CharaControl _CharaControl )
    {
        List<CharaControl> _CharaControlList = m_MapAtrTable[_AtrID].m_CharaControlList;
        int _Index = -1;
        // Finds the last occurrence of the character, because the loop never breaks. If there is
        // no occurrence, it logs and leaves the list unchanged.
        for( int i=0; i<_CharaControlList.Count; i++ )
        {
            if( _CharaControlList[ i ] == _CharaControl )
            {
                _Index = i;
            }
        }

        if( _Index < 0 )
        {
            DebugCommon.LogError( "GameMapAtr.ClearChara nothing!" );
            return;
        }

        _CharaControlList.RemoveAt( _Index );
    }

    /// <summary>
    /// キャラクタ(リンク)整列数を取得.
    /// </summary>
    /// <returns>The chara list count.</returns>
    /// <param name="_AtrID">Atr I.</param>
    public int GetCharaNum( int _AtrID )
    {
        // Counts the character links on the cell, duplicates included.
        return m_MapAtrTable[_AtrID].m_CharaControlList.Count;
    }

    /// <summary>
    /// 列がいるかチェック.
    /// </summary>
    /// <returns><c>true</c>, if line exist was ised, <c>false</c> otherwise.</returns>
    /// <param name="_AtrID">Atr I.</param>
    public bool IsLineExist( int _AtrID )
    {
        // True as soon as any linked character reports IsAlone false. An empty cell returns false.
        foreach( CharaControl _CharaControl in m_MapAtrTable[_AtrID].m_CharaControlList )
        {
            if( _CharaControl.IsAlone == false )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// キャラクタ(リンク)取得.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Index">配列番号.</param>
    public CharaControl GetChara( int _AtrID, int _Index )
    {
        return m_MapAtrTable[_AtrID].m_CharaControlList[ _Index ];
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// N.P.C.侵入固定/全部.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    public bool IsNpcDeny( int _AtrID )
    {
        // Blocks NPCs when the cell has a Fixed or MapItem object, the NpcDeny flag, or any linked
        // character at all.
        MapAtrPrimitive _MapAtrPrimitive = m_MapAtrTable[_AtrID];

        foreach( GameDef.MapObjCategory _Category in _MapAtrPrimitive.m_Category )
        {
            if( _Category == GameDef.MapObjCategory.Fixed )
            {
                return true;
            }

            if( _Category == GameDef.MapObjCategory.MapItem )
            {
                return true;
            }
        }

        if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.NpcDeny ) == AtrFlags.NpcDeny )
        {
            return true;
        }

        if( _MapAtrPrimitive.m_CharaControlList.Count > 0 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 犬侵入固定/単体.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    public bool IsDogDeny( int _AtrID )
    {
        // Uses the same object and flag checks as IsNpcDeny. Characters block only when one is
        // both non-player and alone, so a cell holding only the player, or only characters that
        // are not alone, stays open.
        MapAtrPrimitive _MapAtrPrimitive = m_MapAtrTable[_AtrID];

        foreach( GameDef.MapObjCategory _Category in _MapAtrPrimitive.m_Category )
        {
            if( _Category == GameDef.MapObjCategory.Fixed )
            {
                return true;
            }

            if( _Category == GameDef.MapObjCategory.MapItem )
            {
                return true;
            }
        }

        if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.NpcDeny ) == AtrFlags.NpcDeny )
        {
            return true;
        }

        if( _MapAtrPrimitive.m_CharaControlList.Count > 0 )
        {
            foreach( CharaControl _CharaControl in _MapAtrPrimitive.m_CharaControlList )
            {
                if( _CharaControl.IsPlayer == false && _CharaControl.IsAlone == true )
                {
                    return true;
                }
            }
        }

        return false;
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// N.P.C.の誘導登録リセット.
    /// </summary>
    public void ClearNpcRoute()
    {
        // Zeroes every cell's route step so a new route can be registered from step 1.
        for( int i=0; i<m_MapAtrTable.Length; i++ )
        {
            m_MapAtrTable[i].m_StepNpc = 0;
        }
    }

    /// <summary>
    /// N.P.C.の誘導登録.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Step">誘導.</param>
    public bool SetNpcRoute( int _AtrID, int _Step )
    {
        // Accepts only steps 1 to 32, and only when the step is higher than the one already
        // stored. Example: with stored step 3, step 3 is refused and step 4 is accepted and
        // stored.
        if( _Step < 1 )
        {
            return false;
        }
        if( _Step > 32 )
        {
            return false;
        }

        if( _Step < ( m_MapAtrTable[_AtrID].m_StepNpc + 1 ) )
        {
            return false;
        }

        m_MapAtrTable[_AtrID].m_StepNpc = _Step;
        return true;
    }

    /// <summary>
    /// N.P.C.の誘導終了.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    public void SetNpcRouteTerm( int _AtrID )
    {
        // 9999 lies above the accepted range of 32, so SetNpcRoute refuses every later step on
        // this cell until ClearNpcRoute or Reset zeroes it.
        m_MapAtrTable[_AtrID].m_StepNpc = 9999;
    }

    /// <summary>
    /// N.P.C.の誘導登録確認.
    /// </summary>
    /// <param name="_AtrID">位置ID.</param>
    /// <param name="_Step">誘導.</param>
    public bool IsNpcRoute( int _AtrID, int _Step )
    {
        // True when _Step is greater than the stored step. Example: stored 0 accepts any step from
        // 1 upwards, while stored 9999 accepts only steps of 10000 or more.
        if( _Step < ( m_MapAtrTable[_AtrID].m_StepNpc + 1 ) )
        {
            return false;
        }

        return true;
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// 生成空間リスト作成.
    /// </summary>
    public void SetupEmpty()
    {
        MapAtrPrimitive _MapAtrPrimitive;

        // Rebuilt from scratch on each call. It needs m_InMapRect set first and scans only that
        // inclusive box, indexing as j * CELL_H_MAX + i.
        m_EmptyList.Clear();

        for( int j=m_InMapRect.CellY_Min; j<=m_InMapRect.CellY_Max; j++ )
        {
            for( int i=m_InMapRect.CellX_Min; i<=m_InMapRect.CellX_Max; i++ )
            {
                _MapAtrPrimitive = m_MapAtrTable[ j * GameDef.CELL_H_MAX + i ];

                // A cell is rejected when it carries any of Outer, Border, MapObj, NoMapObj or
                // LocateNG. A Gate flag alone does not reject it.
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.Outer ) == AtrFlags.Outer )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.Border ) == AtrFlags.Border )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.MapObj ) == AtrFlags.MapObj )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.NoMapObj ) == AtrFlags.NoMapObj )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.LocateNG ) == AtrFlags.LocateNG )
                {
                    continue;
                }

                bool _IsNext = false;
                // Any Fixed or MapItem object rejects the cell. A Gimmick rejects it only when the
                // cell also has NpcDeny or the gimmick kind is G_006 or G_024.
                foreach( GameDef.MapObjCategory _Category in _MapAtrPrimitive.m_Category )
                {
                    if( _Category == GameDef.MapObjCategory.Fixed )
                    {
                        _IsNext = true;
                        break;
                    }
                    if( _Category == GameDef.MapObjCategory.Gimmick )
                    {
                        if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.NpcDeny ) == AtrFlags.NpcDeny )
                        {
                            _IsNext = true;
                            break;
                        }

                        int _Handle = 0;
                        GameDef.MapObjDir _MapObjDir = GameDef.MapObjDir.Up;
                        if( GetGimmick( _MapAtrPrimitive.m_AtrID, out _Handle, out _MapObjDir ) == GameDef.MapObjGimmick.G_006 )
                        {
                            _IsNext = true;
                            break;
                        }
                        if( GetGimmick( _MapAtrPrimitive.m_AtrID, out _Handle, out _MapObjDir ) == GameDef.MapObjGimmick.G_024 )
                        {
                            _IsNext = true;
                            break;
                        }
                    }
                    if( _Category == GameDef.MapObjCategory.MapItem )
                    {
                        _IsNext = true;
                        break;
                    }
                }
                if( _IsNext == true )
                {
                    continue;
                }

                // Cells with a linked character are skipped last. Whatever is left is listed as
                // free for spawning.
                if( _MapAtrPrimitive.m_CharaControlList.Count > 0 )
                {
                    continue;
                }

                m_EmptyList.Add( _MapAtrPrimitive.m_AtrID );
            }
        }
    }

    /// <summary>
    /// 生成空間リストをどれかを使う.
    /// </summary>
    /// <returns>The empty random.</returns>
    public int TakeEmptyRandom()
    {
        // Returns -1 when no candidates remain. That happens before SetupEmpty runs, and again
        // once every entry has been taken.
        if( m_EmptyList.Count < 1 )
        {
            return -1;
        }

        // Random.Range with int arguments excludes the upper bound, so the index is always valid.
        // Removing the entry means one setup never hands out the same cell twice.
        int _Index = UnityEngine.Random.Range( 0, m_EmptyList.Count );
        int _AtrID = m_EmptyList[ _Index ];

        m_EmptyList.RemoveAt( _Index );

        return _AtrID;
    }

    /// <summary>
    /// Ｃａｎｏｎリスト作成.
    /// </summary>
    public int SetupCanonPos()
    {
        MapAtrPrimitive _MapAtrPrimitive;

        // Both lists are rebuilt on every call, and only cells inside m_InMapRect are examined.
        m_CanonList.Clear();
        m_CanonListOff.Clear();

        for( int j=m_InMapRect.CellY_Min; j<=m_InMapRect.CellY_Max; j++ )
        {
            for( int i=m_InMapRect.CellX_Min; i<=m_InMapRect.CellX_Max; i++ )
            {
                _MapAtrPrimitive = m_MapAtrTable[ j * GameDef.CELL_H_MAX + i ];

                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.Outer ) == AtrFlags.Outer )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.Border ) == AtrFlags.Border )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.MapObj ) == AtrFlags.MapObj )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.NoMapObj ) == AtrFlags.NoMapObj )
                {
                    continue;
                }
                if( ( _MapAtrPrimitive.m_AtrFlags & AtrFlags.LocateNG ) == AtrFlags.LocateNG )
                {
                    continue;
                }
                // Unlike SetupEmpty, a linked character rejects the cell before its objects are
                // looked at.
                if( _MapAtrPrimitive.m_CharaControlList.Count > 0 )
                {
                    continue;
                }

                foreach( GameDef.MapObjCategory _Category in _MapAtrPrimitive.m_Category )
                {
                    if( _Category == GameDef.MapObjCategory.Gimmick )
                    {
                        int _Handle = 0;
                        GameDef.MapObjDir _MapObjDir = GameDef.MapObjDir.Up;
                        if( GetGimmick( _MapAtrPrimitive.m_AtrID, out _Handle, out _MapObjDir ) == GameDef.MapObjGimmick.G_022 )
                        {
                            MapGimmick22CannonTarget _MapGimmick22TreasurePosRed = SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick( _Handle ).m_MapGimmick.GetComponent<MapGimmick22CannonTarget>();

                            // G_022 targets whose component reports SHOW_OFF become candidates.
                            // Every other state goes to the off list, which SetActiveCanonPos
                            // later switches off.
                            if( _MapGimmick22TreasurePosRed.State22 == MapGimmick22CannonTarget.STATE22.SHOW_OFF )
                            {
                                m_CanonList.Add( _MapAtrPrimitive.m_AtrID );
                            }
                            else
                            {
                                m_CanonListOff.Add( _MapAtrPrimitive.m_AtrID );
                            }
                        }
                    }
                }
            }
        }

        // With no SHOW_OFF candidate, -1 is returned and m_CanonList is left empty, so
        // SetActiveCanonPos will then do nothing.
        if( m_CanonList.Count < 1 )
        {
            return -1;
        }

        // 候補からどれかを採用.
        int _Index = UnityEngine.Random.Range( 0, m_CanonList.Count );
        int _AtrID = m_CanonList[ _Index ];

        // Only the chosen cell is kept. The remaining SHOW_OFF candidates are dropped rather than
        // moved to m_CanonListOff.
        m_CanonList.Clear();
        m_CanonList.Add( _AtrID );

        return _AtrID;
    }

    /// <summary>
    /// Must follow SetupCanonPos. It looks each stored cell's gimmick up again through GetGimmick
    /// and its handle, sends event 1 to the chosen target and event 0 to each cell in the off list.
    /// </summary>
    public void SetActiveCanonPos()
    {
        int _Handle = 0;
        GameDef.MapObjDir _MapObjDir = GameDef.MapObjDir.Up;

        if( m_CanonList.Count < 1 )
        {
            return;
        }

        // まず有効化.
        int _AtrID = m_CanonList[ 0 ];
        GetGimmick( _AtrID, out _Handle, out _MapObjDir );
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick( _Handle ).m_MapGimmick.NotifyEvent( 1 );

        // 残りは無効化.
        if( m_CanonListOff.Count > 0 )
        {
            for( int i=0; i<m_CanonListOff.Count; i++ )
            {
                _AtrID = m_CanonListOff[ i ];
                GetGimmick( _AtrID, out _Handle, out _MapObjDir );
                SingletonMonoBehaviour<GameMainData>.Instance.m_GameWorkGimmick.GetGWGimmick( _Handle ).m_MapGimmick.NotifyEvent( 0 );
            }
        }
    }


    //==========================================================================

    /// <summary>
    /// 埋め込み.
    /// </summary>
    public void SetupOuter()
    {
        // If no cell has Gate, _AtrID stays 0 and the subtraction below makes it negative, which
        // reports "gate not found".
        int _AtrID = 0;

        // Gateを探す.
        for( int i=0; i<m_MapAtrTable.Length; i++ )
        {
            if( TestMapAtrFlags( i, GameMapAtr.AtrFlags.Gate ) )
            {
                _AtrID = i;
                break;
            }
        }

        // Subtracting CELL_W_MAX moves one row down in AtrID terms (CellY - 1), so the fill starts
        // beside the gate rather than on it. A gate whose index is at most CELL_W_MAX also trips
        // the check.
        _AtrID -= GameDef.CELL_W_MAX;
        if( _AtrID < 1 )
        {
            DebugCommon.LogError( "gate not found." );
            return;
        }

        // Marks Inner on every cell reachable from the start cell without crossing Gate or Border.
        FillInner( _AtrID );

        // 残りは全てOuterとする.
        for( int i=0; i<m_MapAtrTable.Length; i++ )
        {
            // Every cell that is not Inner, Gate or Border becomes Outer. This includes any area
            // the fill could not reach.
            if( TestMapAtrFlags( i, GameMapAtr.AtrFlags.Inner | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) == false )
            {
                SetMapAtrFlagsOn( i, GameMapAtr.AtrFlags.Outer );
            }
        }

        _DumpAtr();
    }

    /// <summary>
    /// 埋め込み.
    /// </summary>
    /// <param name="_AtrID">番地.</param>
    private void FillInner( int _AtrID )
    {
        // Recursive four-way flood fill. It stops on indices outside the table and on cells
        // already Inner, Gate or Border, and the Inner check keeps it from revisiting cells.
        if( _AtrID < 0 )
        {
            return;
        }

        if( _AtrID >= m_MapAtrTable.Length )
        {
            return;
        }

        if( TestMapAtrFlags( _AtrID, GameMapAtr.AtrFlags.Inner | GameMapAtr.AtrFlags.Gate | GameMapAtr.AtrFlags.Border ) )
        {
            return;
        }

        SetMapAtrFlagsOn( _AtrID, GameMapAtr.AtrFlags.Inner );

        // The ±1 steps are bounds-checked only against the whole table, so a step past one row's
        // end lands on the neighbouring row's opposite end.
        FillInner( _AtrID - 1 );
        FillInner( _AtrID + 1 );
        FillInner( _AtrID - GameDef.CELL_W_MAX );
        FillInner( _AtrID + GameDef.CELL_W_MAX );
    }

    /// <summary>
    /// Atr情報確認.
    /// </summary>
    private void _DumpAtr()
    {
        // Logs the map code followed by a text picture of the grid, drawn from the highest Y row
        // down. Each cell shows Outer as □, Border as ■, Gate as o and anything else as _, checked
        // in that order.
        string _Log = GameStageData.Instance.MapCode + "\n";
        int _Y, _X;
        int _AtrID;
        for( _Y = GameDef.CELL_H_MAX / 2; _Y >= -GameDef.CELL_H_MAX / 2; _Y-- )
        {
            for( _X = -GameDef.CELL_W_MAX / 2; _X <= GameDef.CELL_W_MAX / 2; _X++ )
            {
                _AtrID = GameMapAtr.CellXYToAtrID( _X, _Y );

                if( TestMapAtrFlags( _AtrID, GameMapAtr.AtrFlags.Outer ) )
                {
                    _Log += "□";
                }
                else
                if( TestMapAtrFlags( _AtrID, GameMapAtr.AtrFlags.Border ) )
                {
                    _Log += "■";
                }
                else
                if( TestMapAtrFlags( _AtrID, GameMapAtr.AtrFlags.Gate ) )
                {
                    _Log += "o";
                }
                else
                {
                    _Log += "_";
                }
            }
            _Log += "\n";
        }
        DebugCommon.LogWarning( _Log );
    }

    /// <summary>
    /// Atr情報確認.
    /// </summary>
    public List<int> GetListOuterInRect()
    {
        List<int> _List = new List<int>();

        int _Y, _X;
        int _AtrID;
        // Scans m_InMapRect widened by one cell on every side, using the same y * CELL_H_MAX + x
        // indexing as SetInMapRect, and collects the Outer cells found there.
        for( _Y = m_InMapRect.CellY_Min -1 ; _Y <= m_InMapRect.CellY_Max + 1; _Y++ )
        {
            for( _X = m_InMapRect.CellX_Min - 1; _X <= m_InMapRect.CellX_Max + 1; _X++ )
            {
                _AtrID = _Y * GameDef.CELL_H_MAX + _X;

                if( TestMapAtrFlags( _AtrID, GameMapAtr.AtrFlags.Outer ) )
                {
                    _List.Add( _AtrID );
                }
            }
        }

        return _List;
    }

    /// <summary>
    /// C4空港では外周による演出がかっこ悪いので遠い位置リストを作成。
    /// </summary>
    public void SetupOuterFar()
    {
        // Half-extents are half the map's cell counts plus 6, using integer division, and are
        // capped at half the table size. The smaller is then raised to the larger so the ring is
        // square. Example: with no cap, 10 by 6 cells give 11 and 9, then both become 11, for 88
        // entries.
        int _W = GameMapData.Instance.CellNumW / 2 + 6;
        int _H = GameMapData.Instance.CellNumH / 2 + 6;

        if( _W > GameDef.CELL_W_MAX / 2 )
        {
            _W = GameDef.CELL_W_MAX / 2;
        }
        if( _H > GameDef.CELL_H_MAX / 2 )
        {
            _H = GameDef.CELL_H_MAX / 2;
        }

        if( _W < _H )
        {
            _W = _H;
        }
        if( _H < _W )
        {
            _H = _W;
        }

        m_OuterFar = new int[ _W * 4 + _H * 4 ];

        int _Index = 0;
        // Walks the square edge from corner (-W,-H): 2W steps along +X, 2H along +Y, 2W along -X
        // and 2H along -Y, ending back at the start. Each cell is stored once and the array fills
        // exactly.
        int _CellX = -_W;
        int _CellY = -_H;

        for( int i=0; i<_W+_W; i++ )
        {
            m_OuterFar[ _Index++ ] = CellXYToAtrID(_CellX,_CellY);
            _CellX++;
        }
        for( int i=0; i<_H+_H; i++ )
        {
            m_OuterFar[ _Index++ ] = CellXYToAtrID(_CellX,_CellY);
            _CellY++;
        }
        for( int i=0; i<_W+_W; i++ )
        {
            m_OuterFar[ _Index++ ] = CellXYToAtrID(_CellX,_CellY);
            _CellX--;
        }
        for( int i=0; i<_H+_H; i++ )
        {
            m_OuterFar[ _Index++ ] = CellXYToAtrID(_CellX,_CellY);
            _CellY--;
        }
    }

    /// <summary>
    /// C4空港では外周による演出がかっこ悪いので遠い位置リストからランダムを作成。
    /// </summary>
    public int[] GetOuterFarShuffle()
    {
        // Swaps each position with a random position anywhere in the array. SetupOuterFar must
        // have run, or m_OuterFar is null.
        for( int i=0; i<m_OuterFar.Length; i++ )
        {
            int _Index = UnityEngine.Random.Range( 0, m_OuterFar.Length );
            int _Swap = m_OuterFar[ i ];
            m_OuterFar[ i ] = m_OuterFar[ _Index ];
            m_OuterFar[ _Index ] = _Swap;
        }

        // Returns the field itself, so the caller shares the array and the next call reshuffles it
        // in place.
        return m_OuterFar;
    }
    

    //==========================================================================

    /// <summary>
    /// セルからのAtrID.
    /// </summary>
    /// <returns>The AtrI.</returns>
    /// <param name="_CellX">セルX(-2～２).</param>
    /// <param name="_CellY">セルY(-2～２).</param>
    public static int CellXYToAtrID( int _CellX, int _CellY)
    {
        // Coordinates are centred, so (0,0) maps to the middle of the table. Example: on a 5 by 5
        // grid, (0,0) gives 12 and (1,-1) gives -5 + 1 + 12 = 8.
        return _CellY * GameDef.CELL_W_MAX + _CellX + ( GameDef.CELL_W_MAX * GameDef.CELL_H_MAX ) / 2;
    }

    /// <summary>
    /// AtrIDからセル.
    /// </summary>
    /// <param name="AtrID">Atr I.</param>
    /// <param name="_CellX">セルX(-2～２).</param>
    /// <param name="_CellY">セルY(-2～２).</param>
    public static void AtrIDToCellXY( int AtrID, out int _CellX, out int _CellY )
    {
        // Inverse of CellXYToAtrID. Example: on a 5 by 5 grid, 8 gives X = 8 % 5 - 2 = 1 and Y = 8
        // / 5 - 2 = -1.
        _CellX = AtrID % GameDef.CELL_W_MAX - GameDef.CELL_W_MAX / 2;
        _CellY = AtrID / GameDef.CELL_W_MAX - GameDef.CELL_H_MAX / 2;
    }
    
    /// <summary>
    /// 座標からのAtrID.
    /// </summary>
    /// <returns>The AtrI.</returns>
    /// <param name="_Pos">座標.</param>
    public static int PosToAtrID( Vector3 _Pos)
    {
        int _CellX = 0;
        int _CellY = 0;

        // The int cast truncates toward zero, so half a cell is added or subtracted in the sign's
        // direction to round to the nearest cell. Example: with cell size 2, x = 2.9 gives (3.9 /
        // 2) = 1, and x = -1.2 gives (-2.2 / 2) = -1.
        if( _Pos.x >= 0 )
        {
            _CellX = (int)( ( _Pos.x + GameDef.CELL_SIZE / 2 ) / GameDef.CELL_SIZE );
        }
        else
        {
            _CellX = (int)( ( _Pos.x - GameDef.CELL_SIZE / 2 ) / GameDef.CELL_SIZE );
        }
        if( _Pos.z >= 0 )
        {
            _CellY = (int)( ( _Pos.z + GameDef.CELL_SIZE / 2 ) / GameDef.CELL_SIZE );
        }
        else
        {
            _CellY = (int)( ( _Pos.z - GameDef.CELL_SIZE / 2 ) / GameDef.CELL_SIZE );
        }

        return GameMapAtr.CellXYToAtrID( _CellX, _CellY );
    }
    
    /// <summary>
    /// AtrIDから座標.
    /// </summary>
    /// <returns>The AtrI.</returns>
    /// <param name="_AtrID">Atr I.</param>
    public static Vector3 AtrIDToPos( int _AtrID )
    {
        int _CellX = 0;
        int _CellY = 0;
        
        AtrIDToCellXY( _AtrID, out _CellX, out _CellY );

        // Returns the cell's centre on the ground plane, with y fixed at 0.
        Vector3 _Pos;
        _Pos.x = GameDef.CELL_SIZE * _CellX;
        _Pos.y = 0.0f;
        _Pos.z = GameDef.CELL_SIZE * _CellY;

        return _Pos;
    }

    /// <summary>
    /// 隣り合いチェック
    /// </summary>
    public static int TestNearAtrID( int _AtrID_0, int _AtrID_1 )
    {
        int _CellX_0 = 0;
        int _CellY_0 = 0;
        AtrIDToCellXY( _AtrID_0, out _CellX_0, out _CellY_0 );
        
        int _CellX_1 = 0;
        int _CellY_1 = 0;
        AtrIDToCellXY( _AtrID_1, out _CellX_1, out _CellY_1 );

        // Returns 2 for vertically adjacent cells and 1 for horizontally adjacent ones. The same
        // cell, diagonal cells and cells further apart all return 0.
        if( ( _CellX_0 == _CellX_1 ) )
        {
            if( ( _CellY_0 == _CellY_1 ) )
            {
                return 0;
            }
            if( ( _CellY_0 == ( _CellY_1 + 1 ) ) )
            {
                return 2;
            }
            if( ( _CellY_0 == ( _CellY_1 - 1 ) ) )
            {
                return 2;
            }
        }
        if( ( _CellY_0 == _CellY_1 ) )
        {
            if( ( _CellX_0 == ( _CellX_1 + 1 ) ) )
            {
                return 1;
            }
            if( ( _CellX_0 == ( _CellX_1 - 1 ) ) )
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 前または後ろの番地を求める.
    /// </summary>
    public static int GetNextAtrID( int _AtrID, GameDef.MapObjDir _Dir, int _CellNum )
    {
        int _CellX_0 = 0;
        int _CellY_0 = 0;
        AtrIDToCellXY( _AtrID, out _CellX_0, out _CellY_0 );

        // Up adds to Y and Right adds to X, and the reverse directions subtract. Any other
        // direction leaves the position unchanged.
        switch( _Dir )
        {
        case GameDef.MapObjDir.Up:      _CellY_0 += _CellNum;   break;
        case GameDef.MapObjDir.Down:    _CellY_0 -= _CellNum;   break;

        case GameDef.MapObjDir.Left:    _CellX_0 -= _CellNum;   break;
        case GameDef.MapObjDir.Right:   _CellX_0 += _CellNum;   break;
        }

        // Coordinates at or beyond half the table size on any side give -1. Example: on a 5 by 5
        // grid only -1 to 1 on each axis are accepted.
        if( ( _CellX_0 >= GameDef.CELL_W_MAX / 2 ) ||
            ( _CellX_0 <= -GameDef.CELL_W_MAX / 2 ) ||
            ( _CellY_0 >= GameDef.CELL_H_MAX / 2 ) ||
            ( _CellY_0 <= -GameDef.CELL_H_MAX / 2 ) )
        {
            return -1;
        }

        return GameMapAtr.CellXYToAtrID( _CellX_0, _CellY_0 );
    }

    /// <summary>
    /// 方向を求める.
    /// </summary>
    public static int AtrIDToDir( int _AtrID_0, int _AtrID_1, int _CellNum )
    {
        int _CellX_0 = 0;
        int _CellY_0 = 0;
        AtrIDToCellXY( _AtrID_0, out _CellX_0, out _CellY_0 );
        
        int _CellX_1 = 0;
        int _CellY_1 = 0;
        AtrIDToCellXY( _AtrID_1, out _CellX_1, out _CellY_1 );

        // Returns 0 when the second cell is _CellNum above the first, 1 when it is to the right, 2
        // when below and 3 when to the left, matching GetNextAtrID's Up and Right signs. It
        // returns -1 otherwise, and a _CellNum of 0 with the same cell gives 0.
        if( ( _CellX_0 == _CellX_1 ) )
        {
            if( ( _CellY_0 == ( _CellY_1 - _CellNum ) ) )
            {
                return 0;
            }
            if( ( _CellY_0 == ( _CellY_1 + _CellNum ) ) )
            {
                return 2;
            }
        }
        if( ( _CellY_0 == _CellY_1 ) )
        {
            if( ( _CellX_0 == ( _CellX_1 - _CellNum ) ) )
            {
                return 1;
            }
            if( ( _CellX_0 == ( _CellX_1 + _CellNum ) ) )
            {
                return 3;
            }
        }

        return -1;
    }
}
