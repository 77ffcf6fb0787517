/*
 * Keeps a route of map attribute IDs in a 512-entry ring buffer and fills it with moves from a
 * random walk, a random warp target or a depth-limited search toward a goal cell. Store appends at
 * the write index and Load consumes from the read index. Entries already loaded stay readable as
 * history through GetHist until newer stores overwrite them. m_NumWrite counts pending entries and
 * m_NumRead counts retained history; Store, Load and LoadCancel keep their sum at or below 512.
 * Init must run before Store, Load, GetHist or FillHist because it allocates the buffer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharaRoute
{
    /// ================================================================================================= ///
    ///	定数定義
    /// ================================================================================================= ///

    const int	_NUMBIT = 9;
    /// <summary>
    /// _NUM is 2^9 = 512, a power of two, so every index wraps with &amp; _NUMMASK (511) instead of
    /// a modulo: 511 + 1 = 512 masks to 0.
    /// </summary>
    const int	_NUM	= 1 << _NUMBIT;
    const int	_NUMMASK = _NUM - 1;

    /// ================================================================================================= ///
    ///	クラス定義
    /// ================================================================================================= ///

    /// ------------------------------------------------------------
    /// 変数定義
    /// ------------------------------------------------------------
    [SerializeField] int[] m_AtrID;					///< 属性番号
    [SerializeField] int m_IndexWrite;				///< 座標書きこみ番号
    [SerializeField] int m_IndexRead;				///< 座標読み出し番号
    /// <summary>
    /// Stored entries not yet loaded; Load returns -1 while this is zero.
    /// </summary>
    [SerializeField] int m_NumWrite;				///< 書きこみ済み座標数
    /// <summary>
    /// Already loaded entries still held behind the read index; this bounds how far back GetHist
    /// may look.
    /// </summary>
    [SerializeField] int m_NumRead;					///< 読み出し可能な座標数

    /// 経路探索用
    [SerializeField] int m_StepLimit;				///< 再帰深度リミット値
    /// <summary>
    /// Deepest m_Step at which DogWalk recorded a move; the retry pass uses it to shorten the
    /// limit.
    /// </summary>
    [SerializeField] int m_StepMax;					///< 再帰深度最大値
    [SerializeField] int m_Step;					///< 現在の再帰深度
    /// <summary>
    /// Slot 0 holds the start cell and slots 1..m_Step-1 hold the moves on the current search path.
    /// </summary>
    [SerializeField] int[] m_StepTbl;				///< 再帰用属性テーブル
    [SerializeField] int m_DstAtrID;				///< 目的地属性
    [SerializeField] int m_DstCellX, m_DstCellY;	///< 目的地座標

    /// ------------------------------------------------------------
    /// コンストラクタ
    /// ------------------------------------------------------------
    public CharaRoute(){}

    /// ------------------------------------------------------------
    /// 初期化
    /// ------------------------------------------------------------
    public void Init()
    {
        // Allocates a fresh buffer, so earlier contents are lost; Clear below resets only the
        // counters and keeps the array contents.
        m_AtrID = new int[_NUM];
        m_IndexWrite = 0;
        m_IndexRead  = 0;
        m_NumWrite = 0;
        m_NumRead  = 0;
    }

    /// ------------------------------------------------------------
    /// 履歴を破棄
    /// ------------------------------------------------------------
    public void Clear()
    {
        m_IndexWrite = 0;
        m_IndexRead  = 0;
        m_NumWrite = 0;
        m_NumRead  = 0;
    }

    /// ------------------------------------------------------------
    /// 履歴に属性を記録
    /// ------------------------------------------------------------
    public void Store(int _AtrID)
    {
        // Writes, then advances; after slot 511 the index wraps to 0 and the oldest entries are
        // overwritten in order.
        m_AtrID[m_IndexWrite] = _AtrID;
        m_IndexWrite++;
        m_IndexWrite &= _NUMMASK;
        m_NumWrite++;
        // When pending plus history would exceed 512, the new entry has overwritten the oldest
        // history, so history shrinks to what is left: after FillHist (512 history, 0 pending) one
        // Store gives 1 pending and 511 history.
        if(m_NumWrite + m_NumRead > _NUM){
            m_NumRead = _NUM - m_NumWrite;
        }
    }

    /// ------------------------------------------------------------
    /// 最も古い履歴を読みだす
    /// ※抹消される
    /// ------------------------------------------------------------
    public int Load()
    {
        // Nothing pending: -1 means empty, the same value GetHist returns when out of range.
        if(m_NumWrite<1){
            return -1;
        }
        int ret = m_AtrID[m_IndexRead];
        m_IndexRead ++;
        m_IndexRead &= _NUMMASK;
        m_NumWrite --;
        // The loaded entry becomes history, capped at the buffer size.
        if(m_NumRead < _NUM){
            m_NumRead++;
        }
        return ret;
    }

    /// ------------------------------------------------------------
    /// 未読出し数を取得
    /// ------------------------------------------------------------
	public int GetRemain()
	{
        // Counts pending entries only, not history.
        return m_NumWrite;
	}

    /// ------------------------------------------------------------
    /// 過去の履歴を取得
    /// _Index : m_IndexWrite からの位置。 <0:過去 >0;未来(Load-Cancel時限定) 
    /// ※read位置は移動しない
    /// ------------------------------------------------------------
    public int GetHist(int _Index)
    {
        // The position is measured from m_IndexRead: 0 is the most recently loaded entry, -1 the
        // one before it, and 1..m_NumWrite the pending entries in load order.
        if(_Index>=0 && _Index>m_NumWrite){
            return -1;
        }
        // A negative offset must be smaller in size than m_NumRead, so with 3 history entries only
        // -1 and -2 pass.
        if(_Index<0 && -_Index>=m_NumRead){
            return -1;
        }
        // Adding _NUM keeps the sum non-negative before masking: read index 0 with offset 0 gives
        // 0 + 0 - 1 + 512 = 511, the last slot.
        int ind = m_IndexRead + _Index - 1 + _NUM;
        ind &= _NUMMASK;
        return m_AtrID[ind];
    }

	/// ------------------------------------------------------------
    /// ヒストリの最後(＝現在位置)を取得
	/// ※読みだしはしない
    /// ------------------------------------------------------------
	public int GetHistLast()
	{
        // Slot just before the write index, which holds the most recently stored entry whether or
        // not it was loaded; with write index 0 this reads (0 + 511) & 511 = 511.
        return m_AtrID[(m_IndexWrite+_NUM-1)&_NUMMASK];
	}

    /// ------------------------------------------------------------
    /// 目的地までのルートをキャンセル
    /// _Index : [省略時] 未訪問分をすべてキャンセル
    /// 　　　　0 : [引数がない時と同様]
    /// 　　　　1 : 未訪問分をすべてキャンセルするが、直近の訪問済み箇所はキャンセルしない（戻る運動）
    /// 　　　　-1 : 履歴の先頭は消さないが、直近の訪問済み箇所もキャンセルする
    /// ------------------------------------------------------------
    public void StoreCancel(int _Index = 0)
    {
        // Negative counts are rejected with an error log and leave the buffer unchanged.
        if(_Index<0){
            DebugCommon.LogError("index<0 は無効（既に読み出してしまっている）");
            return;
        }
        // Keeps only the first _Index pending entries (all of them if _Index is larger), then
        // rebuilds the write index from the read index: with read index 10 and 5 pending,
        // StoreCancel(1) leaves 1 pending and write index 11, and history is untouched.
        if(m_NumWrite > _Index){
            m_NumWrite = _Index;
        }
        m_IndexWrite = (m_IndexRead + m_NumWrite) & _NUMMASK;
    }

    /// ------------------------------------------------------------
    /// 読みだし済みお座標を書き込み状態に戻す
    /// ------------------------------------------------------------
    public void LoadCancel()
    {
        // Moves the read index to the write index so every pending entry counts as loaded: 4
        // pending and 10 history become 0 pending and 14 history, capped at 512.
        m_IndexRead = m_IndexWrite;
        m_NumRead += m_NumWrite;
        if(m_NumRead > _NUM){
            m_NumRead = _NUM;
        }
        m_NumWrite = 0;
    }

    /// ------------------------------------------------------------
    /// ヒストリを指定属性で埋める（循環が保障されないので注意）
    /// ------------------------------------------------------------
    public void FillHist(int _AtrID)
    {
        // Every slot gets the same ID, so any history offset GetHist accepts returns it, wherever
        // the indices stand.
        for(int i=0; i<_NUM; i++){
            m_AtrID[i] = _AtrID;
        }
        // All 512 slots count as history and nothing is pending; the indices themselves do not
        // move.
        m_IndexRead = m_IndexWrite;
        m_NumRead  = _NUM;
        m_NumWrite = 0;
    }

    /// ------------------------------------------------------------
    /// 属性IDからランダムウォーク
    /// ------------------------------------------------------------
	public int MakeRandomWalk(int _AtrID, int _StepMax)
	{
		// Starts on a random heading 0..3 and takes up to _StepMax single-cell moves, storing each
		// accepted cell; LastAtrID stays -1 if no move is made.
		int LastAtrID=-1;
		int DirRand = UnityEngine.Random.Range(0,4);
        int writenum = 0;
        for(int Steps=1; Steps<=_StepMax; Steps++){
		    int NextAtrID = -1;
		    // j=2 is never tried, so candidates come in the order heading, heading+1, heading+3
		    // (mod 4): facing 1, the walk tries 1, 2, 0.
		    for(int j=0; j<4; j++){
			    if(j==2){ 
                    // 後方（元来た方向）は候補からカットするが、１歩歩いてからダメだったら怖いので最後の方に廻す
				    continue;
			    }
			    int NextDir = (DirRand+j)&3;
			    NextAtrID = GameMapAtr.GetNextAtrID(_AtrID,(GameDef.MapObjDir)NextDir,1);
				if(NextAtrID<0){
					// マップの外
				    continue;
				}
                if(SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.IsNpcDeny(NextAtrID)){
                    // 壁がある
                    continue;
                }
                // SetNpcRoute receives the step number; a false result rejects the cell the same
                // way a wall does.
                if(!SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetNpcRoute(NextAtrID,Steps)){
                    // 空きがない
                    continue;
                }
                Store(NextAtrID);						// 移動後の属性IDを記録
                _AtrID = NextAtrID;
				LastAtrID = _AtrID;
			    DirRand = NextDir;
                writenum++;
			    break;
		    }
		    // After a move NextAtrID is the new cell; otherwise it is the last candidate tried.
		    // The walk stops only when that candidate lay outside the map. A last candidate that
		    // was inside but rejected lets the next step retry from the same cell and heading.
		    if(NextAtrID<0){
                // もうどこへも行けない（袋小路）
                break;
            }
        }
        // Only the final cell reached is marked as the route end.
        if(LastAtrID>=0){
            SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetNpcRouteTerm(LastAtrID);	// 終端設定
        }
		// Returns all pending entries, including any stored before this call, not just this walk's
		// moves.
		return GetRemain();
	}

    /// ------------------------------------------------------------
    /// 空き属性へランダムワープ
    /// ------------------------------------------------------------
	public int MakeRandomWarp()
	{
		int AtrID=-1;
        // Refreshes the empty-cell set before drawing from it; nothing is stored in the buffer,
        // and the caller gets the cell or a negative value.
        SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetupEmpty();
	    AtrID = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.TakeEmptyRandom();
        if(AtrID>=0){
            SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr.SetNpcRouteTerm(AtrID);	// 終端設定
        }
        return AtrID;
    }

    /// ------------------------------------------------------------
    /// 指定座標に、ランダムウォーク
    /// ------------------------------------------------------------
    public int MakeDogWalk(int _AtrID, int _ToAtrID, int _Step)
    {
        DebugCommon.Log("MakeDogWalk");
        // Start equals goal: nothing is stored and 0 is returned.
        if(_AtrID == _ToAtrID){
            DebugCommon.LogWarning("到達済み");
            return 0;
        }
        int writenum = 0;
        // 経路探索初期設定
        m_StepLimit = 8;	// 探索最大歩数
        m_StepMax = 0;
        m_Step = 0;
        // The table has m_StepLimit+1 slots. The first pass writes at most index 7, so m_StepMax
        // is at most 7 and the retry limit at most 8, which still fits.
        m_StepTbl = new int[m_StepLimit+1];
        m_DstAtrID = _ToAtrID;
        GameMapAtr.AtrIDToCellXY(m_DstAtrID, out m_DstCellX, out m_DstCellY);
        // 探索開始
        m_StepTbl[0] = _AtrID;
        m_Step++;
        bool ret = DogWalk(_AtrID);
        // DogWalk also returns true at the depth limit, so false means every branch dead-ended
        // first. The retry sets the limit one past the deepest move reached, so a branch that gets
        // that deep again ends the search with true and keeps its partial path.
        if(!ret && m_StepMax>0){
            // 探索失敗だったら、最大深度をセッティングし直してトライ
            // （マップの広さ等の都合上、ハマったらいずれにしろ無限ループになる気がする……）
            m_StepLimit = m_StepMax+1;	// 探索最大歩数(+1mergin)
            m_StepMax     = 0;
            m_Step        = 1;
            m_DstAtrID = _ToAtrID;		// 目的先属性
            ret = DogWalk(_AtrID);
        }
        if(ret) {
            // 経路記録
            for(int i=1; i<m_Step; i++){
                if(i>_Step){
                    break;
                }
                Store(m_StepTbl[i]);
                writenum ++;
            }
        }
        return writenum;
    }
    /// ------------------------------------------------------------
    /// DogWalk本体
    /// ------------------------------------------------------------
    bool DogWalk(int AtrID)
    {
        // 到達したか？
        if(AtrID == m_DstAtrID){
            return true;
        }
        // 深度チェック
        if(m_Step == m_StepLimit){
            // Hitting the depth limit also counts as success, leaving a partial path toward the
            // goal.
            return true;
        }
        // 移動先探索
        int curx, cury;
        GameMapAtr.AtrIDToCellXY(AtrID, out curx, out cury);
        int dogdir = 0;
        // Bits 0..3 stand for north (y up), east, south and west, set only for directions that
        // shorten the distance. At most two moves are tried, and each one strictly closes the x or
        // y gap, so no cell is visited twice on a path.
        if(m_DstCellY>cury){ dogdir+=1; }	// 北
        if(m_DstCellY<cury){ dogdir+=4; }	// 南
        if(m_DstCellX>curx){ dogdir+=2; }	// 東
        if(m_DstCellX<curx){ dogdir+=8; }	// 西
        int angindex;
        // Atan2(dx, dy) is the angle from north toward east; dividing by PI/2 gives quarter turns,
        // and subtracting 0.5 then truncating picks the first direction. For dx=-3, dy=3 the angle
        // is -PI/4, giving -0.5-0.5 = -1, which (+4)&3 turns into 3, so west is tried before
        // north; dx=3, dy=3 gives 0, so north comes before east.
        angindex = (int)(Mathf.Atan2((float)(m_DstCellX-curx),(float)(m_DstCellY-cury)) / Mathf.PI * 2.0f - 0.5f);
        angindex = (angindex+4)&3;
        // Walks the four directions clockwise from angindex, skipping those whose dogdir bit is
        // clear.
        for(int i=0; i<4; i++){
            if((dogdir & (1<<angindex))!=0) {
                int nextcellx=curx;
                int nextcelly=cury;
                switch (angindex){
                case 0: nextcelly += 1; break;	// N
                case 1: nextcellx += 1; break;	// E
                case 2: nextcelly -= 1; break;	// S
                case 3: nextcellx -= 1; break;	// W
                }
                // 移動先の通行可否
                int nextatr = GameMapAtr.CellXYToAtrID(nextcellx, nextcelly);
                GameMapAtr atrclass = SingletonMonoBehaviour<GameMainData>.Instance.m_GameMapAtr;
                if(!atrclass.IsDogDeny(nextatr)){
                    // 最大深度値を記録
                    if(m_StepMax<m_Step){
                        m_StepMax =m_Step;
                    }
                    // 記録
                    m_StepTbl[m_Step]=nextatr;
                    m_Step++;
                    if(DogWalk(nextatr)){ return true; }
                    // Backtracks so the next candidate overwrites this slot.
                    m_Step--;
                }
            }
            angindex++;
            angindex=(angindex+4)&3;
        }
        return false;
    }

    /// ------------------------------------------------------------
    /// 目的地へ接近するルートを作成（出力仕様：MakeDogWalkと同じ）
    /// ------------------------------------------------------------
    public int MakeApproachWalk(int _AtrID, int _ToAtrID, int _Step)
    {
        // Same search, retry and recording as MakeDogWalk, without its entry log.
        if(_AtrID == _ToAtrID){
            DebugCommon.LogWarning("到達済み");
            return 0;
        }
        int writenum = 0;
        // 経路探索初期設定
        m_StepLimit = 8;	// 探索最大歩数
        m_StepMax = 0;
        m_Step = 0;
        m_StepTbl = new int[m_StepLimit+1];
        m_DstAtrID = _ToAtrID;
        GameMapAtr.AtrIDToCellXY(m_DstAtrID, out m_DstCellX, out m_DstCellY);
        // 探索開始
        m_StepTbl[0] = _AtrID;
        m_Step++;
        bool ret = DogWalk(_AtrID);
        if(!ret && m_StepMax>0){
            // 探索失敗だったら、最大深度をセッティングし直してトライ
            // （マップの広さ等の都合上、ハマったらいずれにしろ無限ループになる気がする……）
            m_StepLimit = m_StepMax+1;	// 探索最大歩数(+1mergin)
            m_StepMax     = 0;
            m_Step        = 1;
            m_DstAtrID = _ToAtrID;		// 目的先属性
            ret = DogWalk(_AtrID);
        }
        if(ret) {
            // 経路記録
            for(int i=1; i<m_Step; i++){
                if(i>_Step){
                    break;
                }
                Store(m_StepTbl[i]);
                writenum ++;
            }
        }
        return writenum;
    }

    public void ImportNewGame()
    {
        Init();
    }
    public void ImportSaveGame()
    {
        GameSaveData svif = SingletonMonoBehaviour<GameSave>.Instance.GetData;
        // Init allocates the 512-slot buffer, then saved entries are copied from slot 0 upward;
        // slots past RouteNum() stay 0.
        Init();
        for(int i=0; i<svif.RouteNum(); i++){
            m_AtrID[i] = svif.RouteGet(i);
        }
        // Indices and counts are restored as saved, so reading resumes at the same place.
        m_IndexWrite= svif.Route_IndexWrite;
        m_IndexRead = svif.Route_IndexRead;
        m_NumWrite= svif.Route_NumWrite;
        m_NumRead = svif.Route_NumRead;
    }
    public void ExportSaveGame()
    {
        GameSaveData svif = SingletonMonoBehaviour<GameSave>.Instance.GetData;
        // The save's list is cleared first so it receives exactly the buffer in slot order, all
        // 512 entries after Init, or nothing if the buffer was never allocated.
        svif.RouteClear();
        if(m_AtrID != null){
            for(int i=0; i<m_AtrID.Length; i++){
                svif.RouteAdd(m_AtrID[i]);
            }
        }
        svif.Route_IndexWrite = m_IndexWrite;
        svif.Route_IndexRead = m_IndexRead;
        svif.Route_NumWrite = m_NumWrite;
        svif.Route_NumRead = m_NumRead;
    }
}
