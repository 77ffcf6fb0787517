/*
 * Keeps one game session's progress in a single GameSaveRecord and converts it to and from a flat
 * byte stream for the save system. OnSerialize writes every record field through the base class's
 * Store calls. OnDeserialize reads them back with matching Load calls in exactly the same order,
 * and drops the data when the version or the security code does not match. Between saves, game
 * code reaches the record only through the properties and the Clear/Add/Num/Get list helpers,
 * which all forward to m_Record. SetupNewGame resets that shared record to a fresh starting state.
 */
using UnityEngine;
using System;

/// <summary>
/// ゲーム
/// </summary>
[Serializable]
public class GameSaveData : SaveDataBase
{
    /// <summary>
    /// Saves store this as its int value and loads cast it back, so members are numbered by
    /// position: NoGame is 0, GameStart 1, GamePlay 2, and so on up to GameTutoRetry at 11.
    /// Inserting or reordering members shifts every later number, so a saved GameResult (8) would
    /// load as some other state.
    /// </summary>
    public enum GameStateE
    {
        /// <summary>遊んでない</summary>
        NoGame = 0,
        /// <summary>遊んでる前準備</summary>
        GameStart,
        /// <summary>遊んでる</summary>
        GamePlay,
        /// <summary>クリア</summary>
        GameClear,
        /// <summary>ゲームオーバーｈｐ</summary>
        GameOverByHeart,
        /// <summary>ゲームオーバーターン</summary>
        GameOverByTurn,
        /// <summary>ゲームオーバー(制限時間)</summary>
        GameOverByTime,
        /// <summary>ゲームオーバー(魔罠)</summary>
        GameOverByHamari,
        /// <summary>リザルト</summary>
        GameResult,
        /// <summary>リザルト送り</summary>
        GameSendResult,
        /// <summary>リトライ</summary>
        GameRetry,
        /// <summary>リトライ(チュートリアルのみ)</summary>
        GameTutoRetry,

    }

    /// <summary>
    /// Single backing store for all save data. Every property and list helper below reads and
    /// writes this record directly. SerializeField lets Unity serialize it even though it is
    /// private.
    /// </summary>
    [SerializeField]
    private GameSaveRecord m_Record;

    /// <summary>初期化</summary>
    public override void OnInit()
    {
		// Builds a fresh record, then lets it set its own starting values. OnClear below works on
		// this same instance instead of making a new one.
		m_Record = new GameSaveRecord();
        m_Record.Init();
    }

    /// <summary>クリア</summary>
    public override void OnClear()
    {
        // Clears the existing record in place, so m_Record must already exist, as OnInit ensures.
        m_Record.Clear();
    }

    /// <summary>
    /// シリアライズ.
    /// </summary>
    public override void OnSerialize()
    {
        // Version is written first because OnDeserialize reads it before anything else and stops
        // there on a mismatch. From here on, each Store call has a Load call at the same position
        // in OnDeserialize. The stream carries no field names, so adding, removing or reordering a
        // field here without the same change there makes every later field load into the wrong
        // member.
        StoreInt( m_Record.Version );                           // バージョン
        // The enum is written as its int number, so GamePlay is stored as 2 and GameClear as 3.
        StoreInt( (int)m_Record.GameState );                    // ゲーム状態
        StoreInt( m_Record.AreaID );                            // エリアID
        StoreInt( m_Record.StageID );                           // ステージID

        // Flags is saved as one whole int; no individual bits are picked apart here.
        StoreInt( m_Record.Flags );                             // Flags

        StoreInt( m_Record.TurnUsed );                          // ターン消費量
        StoreInt( m_Record.TurnRemain );                        // ターン残量
        StoreInt( m_Record.TimeRemain );                        // 残り時間

        StoreInt( m_Record.HeartRemain );                       // 残りハート
        StoreInt( m_Record.HeartMax );                          // 最大ハート

        StoreInt( m_Record.ScoreArea );                         // シーンエリアスコア
        StoreInt( m_Record.ScoreStage );                        // シーンステージスコア

        StoreInt( m_Record.NakamaNumTotal );                    // 仲間数

        StoreInt( m_Record.GoldArea );                          // エリアスコア
        StoreInt( m_Record.GoldStage );                         // ステージスコア

        StoreInt( m_Record.SeishunNumArea );                    // 青春エリアスコア
        StoreInt( m_Record.SeishunNumStage );                   // 青春ステージスコア
        StoreInt( m_Record.SeishunPutyNumArea );                // 青春パーティ数エリアスコア
        StoreInt( m_Record.SeishunPutyNumStage );               // 青春パーティ数ステージスコア

        StoreInt( m_Record.StepArea );                          // 犬の歩数エリアスコア
        StoreInt( m_Record.StepStage );                         // 犬の歩数ステージスコア

        // List fields are written with StoreListInt and read back with LoadListInt at the matching
        // spot. The mix of list and int entries must therefore keep the same order on both sides.
        StoreListInt( m_Record.UseItem );                       // 使用している道具
        StoreListInt( m_Record.AvatarAffect );                  // 影響受けるアバター

        // The route list is followed by its four counters. All five are saved and restored
        // together, so the counters come back alongside the same list contents.
        StoreListInt( m_Record.Route );                         // 犬の移動ルート
        // Route_IndexWrite and Route_IndexRead share the same trailing comment but are separate
        // ints, always written in this order.
        StoreInt( m_Record.Route_IndexWrite );                  // 犬の移動ルート開始位置
        StoreInt( m_Record.Route_IndexRead );                   // 犬の移動ルート開始位置
        StoreInt( m_Record.Route_NumWrite );                    // 犬の移動ルート数
        StoreInt( m_Record.Route_NumRead );                     // 犬の移動ルート数

        StoreListInt( m_Record.Chara );                         // 犬の巻き付けパーツ
        StoreListInt( m_Record.MapItem );                       // マップアイテム
        StoreListInt( m_Record.MapItemHash );                    // マップアイテム番号計算用ハッシュ
        StoreInt( m_Record.TurnRemainCollection );              // ターン残量コレクション
        StoreListInt( m_Record.Gimmick );                       // ギミック
        StoreListInt( m_Record.MissionUseGmkCnt );              // ギミック使用数
        StoreInt( m_Record.MissionComboMax );                   // コンボ数
        StoreInt( m_Record.MissionLineLostCnt );                // ラインで犬になった回数
        StoreInt( m_Record.MissionLineCnt );                    // ラインで犬が移動した数
        StoreInt( m_Record.MissionLineMax );                    // ラインで犬が移動した数
        StoreInt( m_Record.MissionCapsuleCnt );                 // カプセルを開けた数
        StoreInt( m_Record.DogValue );                          // 犬の歩ける回数 ※歩数上限とは違う
        StoreInt( m_Record.ResultAreaScore );                   // リザルト用エリアスコア
        StoreListInt( m_Record.ResultAreaStar );                // リザルト用エリア星

        StoreListInt( m_Record.ResultStageScore );              // リザルト用ステージスコア
        StoreListInt( m_Record.ResultItem );                    // リザルト報酬
        StoreInt( m_Record.ResultAreaGold );                    // リザルト用エリアゴールドスコア
        StoreInt( m_Record.ResultAreaGoldAll );                 // リザルト用エリアゴールドスコア 全てのエリア

        // The tutorial and retry item values below are plain ints; UseItemBuy, although phrased as
        // a yes/no question, is stored as an int.
        StoreInt( m_Record.GainKakinItemID );                   // 獲得アイテムID(勝ったときだけ)
        StoreInt( m_Record.UseItemID );                         // チュートリアルで使用するアイテムID
        StoreInt( m_Record.UseItemHash );                       // チュートリアルで使用するアイテムハッシュ
        StoreInt( m_Record.UseItemBuy );                        // 使用したアイテムを購入したか？
        StoreInt( m_Record.RetryType );                         // リトライタイプ
        StoreInt( m_Record.RetryHash );                         // 使用したリトライ系アイテム
        StoreInt( m_Record.DebugFlag );                         // ステージの作り方に関係するフラグ　※共通メイン用

        // All_Num recomputes the code from the record right before it is written, so whatever
        // SecurityCode held beforehand is overwritten on every save. The code sits after DebugFlag
        // in the stream, and the fields after it are still written as normal.
        m_Record.SecurityCode = m_Record.All_Num();             // セキュリティコード
        StoreInt( m_Record.SecurityCode );                      // セキュリティコード

        // Fields from here on follow the security code in the stream. Their order must match the
        // Load calls that come after SecurityCode in OnDeserialize.
        StoreInt( m_Record.TurnRemainPrevStage );               // 前のステージのターン残量
        StoreInt( m_Record.DogTurnMax );                        // 犬の歩数上限
        StoreInt( m_Record.StageRevision );                     // ステージリビジョン
        StoreInt( m_Record.StageLevel );                        // 使用ステージレベル
        StoreInt( m_Record.FriendSelect );                      // 選んだフレンドの管理番号

        // 使用回数
        StoreListInt( m_Record.ItemUseCnt );                    // 道具を使用した数
        StoreListInt( m_Record.ItemUseStage );                  // 道具を使用したステージ

        // 青春アドベンチャー
        StoreFloat( m_Record.SeishunGauge );                    // 青春アドベンチャー青春メータ
        // SeishunGauge, just above, is the only float in the stream and is written with
        // StoreFloat. OnDeserialize reads it with LoadFloat at the same position, right before
        // this list.
        StoreListInt( m_Record.GimmickEXPParam );               // ギミック獲得EXP取得用パラメータ

        StoreInt( m_Record.UseItem_017 );                       // チュートリアルで使用するアイテム番号(AreaID==17専用)
        StoreInt( m_Record.RetryNum );                          // リトライ回数

        // CharaParam is the last entry written. Anything appended after it needs a matching Load
        // after CharaParam in OnDeserialize.
        StoreListInt( m_Record.CharaParam );                    // キャラごとのパラメータ
    }

    /// <summary>
    /// デシリアライズ.
    /// </summary>
    /// <param name="byteArr"></param>
    public override void OnDeserialize(byte[] byteArr)
    {
        // Version is read first, so a stream from another version is rejected before any other
        // bytes are interpreted.
        LoadInt( byteArr, out m_Record.Version );

        if( !m_Record.IsVersionMatch() )
        {
            DebugCommon.LogWarning( "GameSaveData:Version mismatch! -> save data drop & remake." );
            // On a mismatch the record is cleared and the method returns at once, leaving every
            // field after Version unread. The caller is left with a cleared record rather than a
            // partly filled one.
            m_Record.Clear();
            return;
        }

        // The state goes through a temporary int because the enum field cannot be passed as an out
        // int. The cast then maps the stored number back; for example, 3 becomes GameClear.
        int iarg1 = 0;
        LoadInt( byteArr, out iarg1 );
        m_Record.GameState = (GameStateE)iarg1;             // ゲーム状態

        LoadInt( byteArr, out m_Record.AreaID );            // エリアID
        LoadInt( byteArr, out m_Record.StageID );           // ステージID

        // Each LoadInt writes straight into the record field through out, so a field is
        // overwritten even if a later check then discards the load.
        LoadInt( byteArr, out m_Record.Flags );             // Flags

        LoadInt( byteArr, out m_Record.TurnUsed );          // ターン消費量
        LoadInt( byteArr, out m_Record.TurnRemain );        // ターン残量
        LoadInt( byteArr, out m_Record.TimeRemain );        // 残り時間

        LoadInt( byteArr, out m_Record.HeartRemain );       // 残りハート
        LoadInt( byteArr, out m_Record.HeartMax );          // 最大ハート

        LoadInt( byteArr, out m_Record.ScoreArea );         // シーンエリアスコア
        LoadInt( byteArr, out m_Record.ScoreStage );        // シーンステージスコア

        LoadInt( byteArr, out m_Record.NakamaNumTotal );    // 仲間数

        LoadInt( byteArr, out m_Record.GoldArea );          // エリアゴールド
        LoadInt( byteArr, out m_Record.GoldStage );         // ステージゴールド

        LoadInt( byteArr, out m_Record.SeishunNumArea );    // 青春エリアゴールド
        LoadInt( byteArr, out m_Record.SeishunNumStage );   // 青春ステージゴールド

        LoadInt( byteArr, out m_Record.SeishunPutyNumArea );       // 青春パーティ数エリアゴールド
        LoadInt( byteArr, out m_Record.SeishunPutyNumStage );      // 青春パーティ数ステージゴールド

        LoadInt( byteArr, out m_Record.StepArea );          // 犬の歩数エリアゴールド
        LoadInt( byteArr, out m_Record.StepStage );         // 犬の歩数ステージゴールド

        // Lists are passed by ref, so LoadListInt can fill or replace the record's own list
        // object.
        LoadListInt( byteArr, ref m_Record.UseItem );       // 使用している道具
        LoadListInt( byteArr, ref m_Record.AvatarAffect );  // 影響受けるアバター

        // Route and its four counters are read back in the order they were written, list first.
        LoadListInt( byteArr, ref m_Record.Route );         // 犬の移動ルート
        LoadInt( byteArr, out m_Record.Route_IndexWrite );  // 犬の移動ルート開始位置
        LoadInt( byteArr, out m_Record.Route_IndexRead );   // 犬の移動ルート開始位置
        LoadInt( byteArr, out m_Record.Route_NumWrite );    // 犬の移動ルート数
        LoadInt( byteArr, out m_Record.Route_NumRead );     // 犬の移動ルート数

        LoadListInt( byteArr, ref m_Record.Chara );         // 犬の巻き付けパーツ
        LoadListInt( byteArr, ref m_Record.MapItem );       // マップアイテム
        LoadListInt( byteArr, ref m_Record.MapItemHash );   // マップアイテム番号計算用ハッシュ
        // TurnRemainCollection is a single int that sits between the map item lists and the
        // gimmick list, matching its place in OnSerialize.
        LoadInt( byteArr, out m_Record.TurnRemainCollection );  // ターン残量コレクション
        LoadListInt( byteArr, ref m_Record.Gimmick );       // ギミック
        LoadListInt( byteArr, ref m_Record.MissionUseGmkCnt );   // ギミック使用数
        LoadInt( byteArr, out m_Record.MissionComboMax );   // コンボ数
        LoadInt( byteArr, out m_Record.MissionLineLostCnt );// ラインで犬になった回数
        LoadInt( byteArr, out m_Record.MissionLineCnt );    // ラインで犬が移動した数
        LoadInt( byteArr, out m_Record.MissionLineMax );    // ラインで犬が移動した数
        LoadInt( byteArr, out m_Record.MissionCapsuleCnt ); // カプセルを開けた数
        LoadInt( byteArr, out m_Record.DogValue );          // 犬の歩ける回数
        LoadInt( byteArr, out m_Record.ResultAreaScore );   // リザルト用エリアスコア
        LoadListInt( byteArr, ref m_Record.ResultAreaStar );// リザルト用エリア星

        LoadListInt( byteArr, ref m_Record.ResultStageScore ); // リザルト用ステージスコア
        LoadListInt( byteArr, ref m_Record.ResultItem ); // リザルト報酬
        LoadInt( byteArr, out m_Record.ResultAreaGold );   // リザルト用エリアゴールドスコア
        LoadInt( byteArr, out m_Record.ResultAreaGoldAll );// リザルト用エリアゴールドスコア 全エリア合算

        LoadInt( byteArr, out m_Record.GainKakinItemID );   // 獲得アイテムID
        LoadInt( byteArr, out m_Record.UseItemID );         // チュートリアルで使用するアイテムID
        LoadInt( byteArr, out m_Record.UseItemHash );       // チュートリアルで使用するアイテムハッシュ
        LoadInt( byteArr, out m_Record.UseItemBuy );        // 使用したアイテムを購入したか？
        LoadInt( byteArr, out m_Record.RetryType );         // リトライタイプ
        LoadInt( byteArr, out m_Record.RetryHash );         // 使用したリトライ系アイテム
        LoadInt( byteArr, out m_Record.DebugFlag );         // ステージの作り方に関係するフラグ　※共通メイン用
        // The stored code is loaded here but only compared after the remaining fields have been
        // read, so the whole stream is consumed before the check.
        LoadInt( byteArr, out m_Record.SecurityCode );      // セキュリティコード

        LoadInt( byteArr, out m_Record.TurnRemainPrevStage );      // 前のステージのターン残量
        LoadInt( byteArr, out m_Record.DogTurnMax );        // 犬の歩数上限
        LoadInt( byteArr, out m_Record.StageRevision );     // ステージリビジョン
        LoadInt( byteArr, out m_Record.StageLevel );        // 使用ステージレベル
        LoadInt( byteArr, out m_Record.FriendSelect );      // 選んだフレンドの管理番号

        LoadListInt( byteArr, ref m_Record.ItemUseCnt );    // 道具を使用した数
        LoadListInt( byteArr, ref m_Record.ItemUseStage );  // 道具を使用したステージ

        // Read as a float, matching StoreFloat in OnSerialize; reading an int here would throw off
        // every later field.
        LoadFloat( byteArr, out m_Record.SeishunGauge );    // 青春アドベンチャー青春メータ
        LoadListInt( byteArr, ref m_Record.GimmickEXPParam ); // ギミック獲得EXP取得用パラメータ

        LoadInt( byteArr, out m_Record.UseItem_017 );       // チュートリアルで使用するアイテム番号(AreaID==17専用)
        LoadInt( byteArr, out m_Record.RetryNum );          // リトライ回数

        LoadListInt( byteArr, ref m_Record.CharaParam );    // キャラごとのパラメータ


        // セキュリティコードチェック
        if( !m_Record.IsSecurityCodeMatch() )
        {
            // Unlike the version check, this one runs after every field has been loaded. A failing
            // code therefore clears values that were already filled in from the stream.
            DebugCommon.LogWarning( "GameSaveData:SecurityCode mismatch! -> save data drop & remake." );
            m_Record.Clear();
            return;
        }
    }

    /// <summary>バージョン</summary>
    public int Version
    {
        get { return m_Record.Version; }
        set { m_Record.Version = value; }
    }

    /// <summary>バージョン一致チェック</summary>
    public bool IsVersionMatch()
    {
        // Forwards to the record's own check, the same one OnDeserialize uses to reject a stream.
        return m_Record.IsVersionMatch();
    }

    /// <summary>ゲーム状態</summary>
    public GameStateE GameState
    {
        // Saves store this as an int; see GameStateE for the numbers.
        get { return m_Record.GameState; }
        set { m_Record.GameState = value; }
    }

    /// <summary>エリアID</summary>
    public int AreaID
    {
        // This property and the similar ones below are plain pass-throughs to m_Record with no
        // range checks. Whatever is set here is exactly what OnSerialize writes on the next save.
        get { return m_Record.AreaID; }
        set { m_Record.AreaID = value; }
    }

    /// <summary>ステージID</summary>
    public int StageID
    {
        get { return m_Record.StageID; }
        set { m_Record.StageID = value; }
    }

    /// <summary>Flags</summary>
    public int Flags
    {
        get { return m_Record.Flags; }
        set { m_Record.Flags = value; }
    }

    /// <summary>ターン消費量</summary>
    public int TurnUsed
    {
        get { return m_Record.TurnUsed; }
        set { m_Record.TurnUsed = value; }
    }

    /// <summary>ターン残量</summary>
    public int TurnRemain
    {
        get { return m_Record.TurnRemain; }
        set { m_Record.TurnRemain = value; }
    }

    /// <summary>残り時間</summary>
    public int TimeRemain
    {
        get { return m_Record.TimeRemain; }
        set { m_Record.TimeRemain = value; }
    }

    /// <summary>残りハート</summary>
    public int HeartRemain
    {
        get { return m_Record.HeartRemain; }
        set { m_Record.HeartRemain = value; }
    }

    /// <summary>最大ハート</summary>
    public int HeartMax
    {
        get { return m_Record.HeartMax; }
        set { m_Record.HeartMax = value; }
    }

    /// <summary>シーンエリアスコア</summary>
    public int ScoreArea
    {
        get { return m_Record.ScoreArea; }
        set { m_Record.ScoreArea = value; }
    }

    /// <summary>シーンステージスコア</summary>
    public int ScoreStage
    {
        get { return m_Record.ScoreStage; }
        set { m_Record.ScoreStage = value; }
    }

    /// <summary>仲間数</summary>
    public int NakamaNumTotal
    {
        get { return m_Record.NakamaNumTotal; }
        set { m_Record.NakamaNumTotal = value; }
    }

    /// <summary>エリアゴールド</summary>
    public int GoldArea
    {
        get { return m_Record.GoldArea; }
        set { m_Record.GoldArea = value; }
    }

    /// <summary>ステージゴールド</summary>
    public int GoldStage
    {
        get { return m_Record.GoldStage; }
        set { m_Record.GoldStage = value; }
    }

    /// <summary>青春エリアスコア</summary>
    public int SeishunNumArea
    {
        get { return m_Record.SeishunNumArea; }
        set { m_Record.SeishunNumArea = value; }
    }

    /// <summary>青春ステージスコア</summary>
    public int SeishunNumStage
    {
        get { return m_Record.SeishunNumStage; }
        set { m_Record.SeishunNumStage = value; }
    }

    /// <summary>青春パーティ数エリアスコア</summary>
    public int SeishunPutyNumArea
    {
        get { return m_Record.SeishunPutyNumArea; }
        set { m_Record.SeishunPutyNumArea = value; }
    }

    /// <summary>青春パーティ数ステージスコア</summary>
    public int SeishunPutyNumStage
    {
        get { return m_Record.SeishunPutyNumStage; }
        set { m_Record.SeishunPutyNumStage = value; }
    }

    /// <summary>犬の歩数エリアスコア</summary>
    public int StepArea
    {
        get { return m_Record.StepArea; }
        set { m_Record.StepArea = value; }
    }

    /// <summary>犬の歩数ステージスコア</summary>
    public int StepStage
    {
        get { return m_Record.StepStage; }
        set { m_Record.StepStage = value; }
    }

    // ギミック使用数
    public void MissionUseGmkCntClear() { m_Record.MissionUseGmkCnt.Clear(); }
    /// <summary>
    /// Each list has the same four helpers. Clear empties it, Add appends to the end, Num returns
    /// the count, and Get reads one entry, whose index must lie between 0 and Num() minus one.
    /// </summary>
    public void MissionUseGmkCntAdd( int value ) { m_Record.MissionUseGmkCnt.Add( value ); }
    public int MissionUseGmkCntNum() { return m_Record.MissionUseGmkCnt.Count; }
    public int MissionUseGmkCntGet( int index ) { return m_Record.MissionUseGmkCnt[index]; }

    /// <summary>コンボ数</summary>
    public int MissionComboMax
    {
        get { return m_Record.MissionComboMax; }
        set { m_Record.MissionComboMax = value; }
    }

    /// <summary>ラインで犬になった回数</summary>
    public int MissionLineLostCnt
    {
        get { return m_Record.MissionLineLostCnt; }
        set { m_Record.MissionLineLostCnt = value; }
    }

    /// <summary>ラインで犬が移動した数</summary>
    public int MissionLineCnt
    {
        // MissionLineCnt and MissionLineMax share a description but are separate fields, saved one
        // right after the other.
        get { return m_Record.MissionLineCnt; }
        set { m_Record.MissionLineCnt = value; }
    }

    /// <summary>ラインで犬が移動した数</summary>
    public int MissionLineMax
    {
        get { return m_Record.MissionLineMax; }
        set { m_Record.MissionLineMax = value; }
    }

    /// <summary>カプセルを開けた数</summary>
    public int MissionCapsuleCnt
    {
        get { return m_Record.MissionCapsuleCnt; }
        set { m_Record.MissionCapsuleCnt = value; }
    }

    // 使用している道具
    public void UseItemClear() { m_Record.UseItem.Clear(); }
    /// <summary>
    /// Entries are kept in call order and saved in that order, so after a reload Get returns each
    /// entry at the same index.
    /// </summary>
    public void UseItemAdd( int value ) { m_Record.UseItem.Add( value ); }
    public int UseItemNum() { return m_Record.UseItem.Count; }
    public int UseItemGet( int index ) { return m_Record.UseItem[index]; }

    // 影響受けるアバター
    public void AvatarAffectClear() { m_Record.AvatarAffect.Clear(); }
    public void AvatarAffectAdd( int value ) { m_Record.AvatarAffect.Add( value ); }
    public int AvatarAffectNum() { return m_Record.AvatarAffect.Count; }
    public int AvatarAffectGet( int index ) { return m_Record.AvatarAffect[index]; }

    // 犬の移動ルート
    public void RouteClear() { m_Record.Route.Clear(); }
    /// <summary>
    /// Adding to or clearing Route does not touch the four Route_ counters below; callers set those
    /// themselves.
    /// </summary>
    public void RouteAdd( int value ) { m_Record.Route.Add( value ); }
    public int RouteNum() { return m_Record.Route.Count; }
    public int RouteGet( int index ) { return m_Record.Route[index]; }

    /// <summary>犬の移動ルート開始位置</summary>
    public int Route_IndexWrite
    {
        // Held apart from the Route list and saved right after it; nothing in this class keeps it
        // within RouteNum().
        get { return m_Record.Route_IndexWrite; }
        set { m_Record.Route_IndexWrite = value; }
    }

    /// <summary>犬の移動ルート開始位置</summary>
    public int Route_IndexRead
    {
        get { return m_Record.Route_IndexRead; }
        set { m_Record.Route_IndexRead = value; }
    }

    /// <summary>犬の移動ルート数</summary>
    public int Route_NumWrite
    {
        get { return m_Record.Route_NumWrite; }
        set { m_Record.Route_NumWrite = value; }
    }

    /// <summary>犬の移動ルート数</summary>
    public int Route_NumRead
    {
        get { return m_Record.Route_NumRead; }
        set { m_Record.Route_NumRead = value; }
    }

    // 犬の巻き付けパーツ
    public void CharaClear() { m_Record.Chara.Clear(); }
    public void CharaAdd( int value ) { m_Record.Chara.Add( value ); }
    public int CharaNum() { return m_Record.Chara.Count; }
    public int CharaGet( int index ) { return m_Record.Chara[index]; }

    // マップアイテム
    public void MapItemClear() { m_Record.MapItem.Clear(); }
    /// <summary>
    /// MapItem and MapItemHash are separate lists that are cleared together in SetupNewGame;
    /// nothing here keeps their lengths equal.
    /// </summary>
    public void MapItemAdd( int value ) { m_Record.MapItem.Add( value ); }
    public int MapItemNum() { return m_Record.MapItem.Count; }
    public int MapItemGet( int index ) { return m_Record.MapItem[index]; }

    // マップアイテム番号計算用ハッシュ
    public void MapItemHashClear() { m_Record.MapItemHash.Clear(); }
    public void MapItemHashAdd( int value ) { m_Record.MapItemHash.Add( value ); }
    public int MapItemHashNum() { return m_Record.MapItemHash.Count; }
    public int MapItemHashGet( int index ) { return m_Record.MapItemHash[index]; }

    /// <summary>ターン残量コレクション</summary>
    public int TurnRemainCollection
    {
        // SetupNewGame does not reset this value, so it carries over into a new game until it is
        // set here.
        get { return m_Record.TurnRemainCollection; }
        set { m_Record.TurnRemainCollection = value; }
    }

    // ギミック
    public void GimmickClear() { m_Record.Gimmick.Clear(); }
    public void GimmickAdd( int value ) { m_Record.Gimmick.Add( value ); }
    public int GimmickNum() { return m_Record.Gimmick.Count; }
    public int GimmickGet( int index ) { return m_Record.Gimmick[index]; }

    /// <summary>犬の歩ける回数 ※歩数上限とは違う</summary>
    public int DogValue
    {
        get { return m_Record.DogValue; }
        set { m_Record.DogValue = value; }
    }

    /// <summary>リザルト用エリアスコア</summary>
    public int ResultAreaScore
    {
        get { return m_Record.ResultAreaScore; }
        set { m_Record.ResultAreaScore = value; }
    }

    // リザルト用エリア星
    public void ResultAreaStarClear() { m_Record.ResultAreaStar.Clear(); }
    public void ResultAreaStarAdd( int value ) { m_Record.ResultAreaStar.Add( value ); }
    public int ResultAreaStarNum() { return m_Record.ResultAreaStar.Count; }
    /// <summary>
    /// Like the other result lists, this one is saved and restored in full, so its entries survive
    /// a save and reload.
    /// </summary>
    public int ResultAreaStarGet( int index ) { return m_Record.ResultAreaStar[index]; }

    // リザルト用ステージスコア
    public void ResultStageScoreClear() { m_Record.ResultStageScore.Clear(); }
    public void ResultStageScoreAdd( int value ) { m_Record.ResultStageScore.Add( value ); }
    public int ResultStageScoreNum() { return m_Record.ResultStageScore.Count; }
    public int ResultStageScoreGet( int index ) { return m_Record.ResultStageScore[index]; }

    // リザルト報酬
    public void ResultItemClear() { m_Record.ResultItem.Clear(); }
    public void ResultItemAdd( int value ) { m_Record.ResultItem.Add( value ); }
    public int ResultItemNum() { return m_Record.ResultItem.Count; }
    public int ResultItemGet( int index ) { return m_Record.ResultItem[index]; }

    /// <summary>リザルト用エリアゴールドスコア</summary>
    public int ResultAreaGold
    {
        get { return m_Record.ResultAreaGold; }
        set { m_Record.ResultAreaGold = value; }
    }

    /// <summary>リザルト用エリアゴールドスコア 全てのエリア</summary>
    public int ResultAreaGoldAll
    {
        get { return m_Record.ResultAreaGoldAll; }
        set { m_Record.ResultAreaGoldAll = value; }
    }

    /// <summary>獲得アイテムID(勝ったときだけ)</summary>
    public int GainKakinItemID
    {
        // Saved as a plain int between ResultAreaGoldAll and UseItemID.
        get { return m_Record.GainKakinItemID; }
        set { m_Record.GainKakinItemID = value; }
    }

    /// <summary>チュートリアルで使用するアイテムID</summary>
    public int UseItemID
    {
        get { return m_Record.UseItemID; }
        set { m_Record.UseItemID = value; }
    }

    /// <summary>チュートリアルで使用するアイテムハッシュ</summary>
    public int UseItemHash
    {
        get { return m_Record.UseItemHash; }
        set { m_Record.UseItemHash = value; }
    }

    /// <summary>使用したアイテムを購入したか？</summary>
    public int UseItemBuy
    {
        get { return m_Record.UseItemBuy; }
        set { m_Record.UseItemBuy = value; }
    }

    /// <summary>リトライタイプ</summary>
    public int RetryType
    {
        get { return m_Record.RetryType; }
        set { m_Record.RetryType = value; }
    }

    /// <summary>使用したリトライ系アイテム</summary>
    public int RetryHash
    {
        get { return m_Record.RetryHash; }
        set { m_Record.RetryHash = value; }
    }

    /// <summary>ステージの作り方に関係するフラグ　※共通メイン用</summary>
    public int DebugFlag
    {
        get { return m_Record.DebugFlag; }
        set { m_Record.DebugFlag = value; }
    }

    /// <summary>セキュリティコード</summary>
    public int SecurityCode
    {
        // Any value set here is replaced on the next save, because OnSerialize recomputes it with
        // All_Num before writing. After a successful load, it holds the code read from the stream.
        get { return m_Record.SecurityCode; }
        set { m_Record.SecurityCode = value; }
    }

    /// <summary>前のステージのターン残量</summary>
    public int TurnRemainPrevStage
    {
        get { return m_Record.TurnRemainPrevStage; }
        set { m_Record.TurnRemainPrevStage = value; }
    }

    /// <summary>犬の歩数上限</summary>
    public int DogTurnMax
    {
        // SetupNewGame starts this at GameWorkDog.DOG_WAITTURN_HOME rather than 0.
        get { return m_Record.DogTurnMax; }
        set { m_Record.DogTurnMax = value; }
    }

    /// <summary>ステージリビジョン</summary>
    public int StageRevision
    {
        get { return m_Record.StageRevision; }
        set { m_Record.StageRevision = value; }
    }

    /// <summary>使用ステージレベル</summary>
    public int StageLevel
    {
        get { return m_Record.StageLevel; }
        set { m_Record.StageLevel = value; }
    }

    /// <summary>選んだフレンドの管理番号</summary>
    public int FriendSelect
    {
        get { return m_Record.FriendSelect; }
        set { m_Record.FriendSelect = value; }
    }

    // 道具を使用した数
    public void ItemUseCntClear() { m_Record.ItemUseCnt.Clear(); }
    public void ItemUseCntAdd( int value ) { m_Record.ItemUseCnt.Add( value ); }
    public int ItemUseCntNum() { return m_Record.ItemUseCnt.Count; }
    public int ItemUseCntGet( int index ) { return m_Record.ItemUseCnt[index]; }

    // 道具を使用したステージ
    public void ItemUseStageClear() { m_Record.ItemUseStage.Clear(); }
    public void ItemUseStageAdd( int value ) { m_Record.ItemUseStage.Add( value ); }
    public int ItemUseStageNum() { return m_Record.ItemUseStage.Count; }
    public int ItemUseStageGet( int index ) { return m_Record.ItemUseStage[index]; }

    /// <summary>青春アドベンチャー青春メータ</summary>
    public float SeishunGauge
    {
        // This is the only float among the saved values, which is why the save and load paths
        // handle it with StoreFloat and LoadFloat.
        get { return m_Record.SeishunGauge; }
        set { m_Record.SeishunGauge = value; }
    }

    // ギミック獲得EXP取得用パラメータ
    public void GimmickEXPParamClear() { m_Record.GimmickEXPParam.Clear(); }
    public void GimmickEXPParamAdd( int value ) { m_Record.GimmickEXPParam.Add( value ); }
    public int GimmickEXPParamNum() { return m_Record.GimmickEXPParam.Count; }
    public int GimmickEXPParamGet( int index ) { return m_Record.GimmickEXPParam[index]; }

    /// <summary>チュートリアルで使用するアイテム番号(AreaID==17専用)</summary>
    public int UseItem_017
    {
        get { return m_Record.UseItem_017; }
        set { m_Record.UseItem_017 = value; }
    }

    /// <summary>リトライ回数</summary>
    public int RetryNum
    {
        get { return m_Record.RetryNum; }
        set { m_Record.RetryNum = value; }
    }

    // キャラごとのパラメータ
    public void CharaParamClear() { m_Record.CharaParam.Clear(); }
    /// <summary>
    /// CharaParam is the last list in the save stream, and the last one SetupNewGame clears.
    /// </summary>
    public void CharaParamAdd( int value ) { m_Record.CharaParam.Add( value ); }
    public int CharaParamNum() { return m_Record.CharaParam.Count; }
    public int CharaParamGet( int index ) { return m_Record.CharaParam[index]; }

    /// <summary>
    /// 新しいゲームの準備.
    /// </summary>
    public void SetupNewGame( int _AreaID, int _StageID = 1, int _DebugFlag = 0, int _StageLevel = 0, int _FriendSelect = 0 )
    {
        // Resets the record for a fresh start through the properties above. For example,
        // SetupNewGame(3) gives AreaID 3, StageID 1, and DebugFlag, StageLevel and FriendSelect
        // all 0, with GameState set to GameStart.
        GameState = GameStateE.GameStart;
        AreaID = _AreaID;
        StageID = _StageID;
        Flags = 0;

        TurnUsed = 0;
        TurnRemain = 0;
        TimeRemain = 0;

        // A new game does not start at zero hearts: one heart remains out of a maximum of ten.
        HeartRemain = 1;
        HeartMax = 10;

        ScoreArea = 0;
        ScoreStage = 0;
        NakamaNumTotal = 0;
        GoldArea = 0;
        GoldStage = 0;
        SeishunNumArea = 0;
        SeishunNumStage = 0;
        SeishunPutyNumArea = 0;
        SeishunPutyNumStage = 0;
        StepArea = 0;
        StepStage = 0;

        // Every list is emptied through its Clear helper rather than replaced, so the record keeps
        // its list objects.
        UseItemClear();
        AvatarAffectClear();
        RouteClear();
        // The route counters go back to 0 along with the emptied Route list.
        Route_IndexWrite = 0;
        Route_IndexRead = 0;
        Route_NumWrite = 0;
        Route_NumRead = 0;
        CharaClear();
        MapItemClear();
        MapItemHashClear();
        GimmickClear();

        MissionUseGmkCntClear();
        MissionComboMax = 0;
        MissionLineLostCnt = 0;
        MissionLineCnt = 0;
        MissionLineMax = 0;
        MissionCapsuleCnt = 0;
        DogValue = 0;

        // Result values from a previous run are wiped here so they cannot leak into the next
        // result screen.
        ResultAreaScore = 0;
        ResultAreaStarClear();
        ResultStageScoreClear();
        ResultItemClear();
        ResultAreaGold = 0;
        ResultAreaGoldAll = 0;

        GainKakinItemID = 0;
        UseItemID = 0;
        UseItemHash = 0;
        UseItemBuy = 0;
        RetryType = 0;
        RetryHash = 0;
        DebugFlag = _DebugFlag;
        // Setting 0 only affects reads before the next save, because OnSerialize recomputes the
        // code before writing it.
        SecurityCode = 0;

        TurnRemainPrevStage = 0;
        // Uses the shared constant from GameWorkDog, rather than 0, as the starting step limit.
        DogTurnMax = GameWorkDog.DOG_WAITTURN_HOME;
        StageRevision = 0;
        StageLevel = _StageLevel;
        FriendSelect = _FriendSelect;

        ItemUseCntClear();
        ItemUseStageClear();

        SeishunGauge = 0f;
        GimmickEXPParamClear();

        UseItem_017 = 0;
        RetryNum = 0;

        // Of the values this class exposes, only Version and TurnRemainCollection are left as they
        // were by this method.
        CharaParamClear();
    }
}
