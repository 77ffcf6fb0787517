/*
 * Picks one tip message by type from the TipsMessage table held by TsvManager. GetTipsMessage maps
 * the type to a row number and, on devices without recording support, swaps the recording tip for
 * the playback tip. It falls back to the start row when the chosen row is missing.
 */
using UnityEngine;
public class TipsMessageSel : MonoBehaviour
{

    public TYPE	m_Type;

    private readonly int	m_StartNo			= 1;	// Startは表示しない
    private readonly int	m_EventNo			= 33;	// イベント（リクエストコードから持ってくる）
    private readonly int	m_LobiRecNo			= 31;	// Lobi録画機能
    private readonly int	m_LobiPlayNo		= 32;	// Lobi再生機能

    private enum STEP
    {
        LOAD,
        END,
    };

    public enum TYPE
    {
        ALL,		// 全部
        NORMAL,		// 通常時
        CLEAR,		// クリア時
        GAMEOVER,	// GameOver時
        EVENT,		// Event

        NUM,		// 数
    };

    /// <summary>
    /// Awake resets the type to ALL, so SetTipsMessageType takes effect only when called after
    /// Awake.
    /// </summary>
    void  Awake()
    {
        // 適当に初期設定
        m_Type		= TYPE.ALL;
    }

	/* 手動でタイプをセットする
	 */
    public  void  SetTipsMessageType( TYPE _type ) {
		m_Type = _type;
	}

	/* 手動でタイプを指定して、Tips表示
	 */
    public  string GetTipsMessage() {
		return GetTipsMessage( m_Type );
	}

	/* Tips文字列を返す
	 */
    public  string GetTipsMessage( TYPE _type )
    {
		// 初期値挿入(startなら表示しない)
        int		listNo		= 1;
		int		startNo		= m_StartNo;

        TYPE	setTyietPin	= _type;

		TipsMessage	tips = SingletonMonoBehaviour< TsvManager >.Instance.GetTsv< TipsMessage, TsvTipsMessage >();
		// Without the table, a built-in message is returned instead of a row.
		if ( tips == null ) {
			// 未指定
			return "磁石を使うと\n列をひとまとめにできる！\nUターンしたい時に便利！" ;
		}

        // Integer Random.Range excludes its upper bound, so ALL becomes NORMAL, CLEAR or GAMEOVER
        // (1 to 3).
        if ( setTyietPin == TYPE.ALL )
        {
			// おまかせ
			setTyietPin = (TYPE)UnityEngine.Random.Range( 1,4 );
        }

        switch ( setTyietPin )
        {
			case TYPE.NORMAL:	{	// 通常
				// Rows are drawn from startNo up to m_numrow minus one; for example, m_numrow 40
				// gives 1 to 39.
				listNo = UnityEngine.Random.Range( startNo, tips.m_numrow );
				break;
			}
			case TYPE.CLEAR:	{	// ゲームクリア
				listNo = UnityEngine.Random.Range( startNo, tips.m_numrow );
				break;
			}
			case TYPE.GAMEOVER:	{	// ゲームオーバー
				listNo = UnityEngine.Random.Range( startNo, tips.m_numrow );
				break;
			}
			case TYPE.EVENT:	{	// イベント
				listNo = m_EventNo;
				break;
			}
        }

		// 再生用のTipsを表示したい場合は再生可能機器でしか見れないようにする
        if ( listNo == m_LobiRecNo && ! LobiRecWrapper.IsSupported() ) {
			listNo = m_LobiPlayNo;
        }

		DebugCommon.Log( "Tips Type = " +	setTyietPin+ " Tips No. = "+ listNo );

		// Noを引っ張って文字列を返す
		TsvTipsMessage tipsMessage = tips.Find( listNo );
		if( tipsMessage == null ){
			tipsMessage = tips.Find( startNo );
		}
		return tipsMessage._message;
    }

}
