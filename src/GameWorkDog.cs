/*
 * Holds the dog's state, remaining wait turns, step size and maximum wait for one stage.
 * ImportNewGame sets the starting values. ExportSaveGame packs state, wait and step into one int
 * in GameSaveData and stores the maximum wait separately. ImportSaveGame unpacks that int with the
 * same shifts and masks.
 */
using UnityEngine;

[System.Serializable]
public class GameWorkDog
{
    //-----------------------------------------------------------------------------
    // データセーブ用定数
    //-----------------------------------------------------------------------------
    // ★設定範囲：  0 〜    15 / Dogが待機してくれるターン数（最大）
    public static readonly int DOG_WAITTURN_HOME = 3;
    public static readonly int DOG_WAITTURN_MOVE;
    static readonly int DOG_STEP_DEFAULT = 3;
    static readonly int DOG_STEP_MAX     = 3;

	[SerializeField] int m_DogState;						// 犬の状態
	[SerializeField] int m_DogWaitTurn;						// 犬の待機残りターン数
	[SerializeField] int m_DogStep;							// 犬の歩幅
	[SerializeField] int m_DogWaitTurnMax;					// 犬の待機ターン値(最大値保持のため)

	// Dog状態
	public int DogStateGet()
	{
		return m_DogState;
	}
	public void DogStateSet( int value )
	{
		m_DogState = value;
	}
	public void DogWaitTurnSet( int WaitTurn )
	{
		m_DogWaitTurn = WaitTurn;
	}
	public void DogWaitTurnDec()
	{
		// Stops at 0, so further calls leave the value at 0.
		if( m_DogWaitTurn > 0 )
		{
			m_DogWaitTurn--;
		}
	}
	public int DogWaitTurnGet()
	{
		return m_DogWaitTurn;
	}

	// Dogステップ
	public void DogStepReset()
	{
		m_DogStep = DOG_STEP_DEFAULT;
	}
	public void DogStepInc()
	{
		// Capped at DOG_STEP_MAX. With the default and maximum both 3, a reset step stays at 3.
		if( m_DogStep < DOG_STEP_MAX )
		{
			m_DogStep++;
		}
	}
	public int DogStepGet()
	{
		return m_DogStep;
	}

	// Dog待機ターンMAX
	public void DogWaitTurnMaxSet( int WaitTurnMax )
	{
		m_DogWaitTurnMax = WaitTurnMax;
	}
	public int DogWaitTurnMaxGet()
	{
		return m_DogWaitTurnMax;
	}

	//--------------------------------------------------------------------------------
	public void Init()
	{
	}

	public void Release()
	{
	}

	//--------------------------------------------------------------------------------
	// 新規ゲーム初期化
	public void ImportNewGame()
	{
		m_DogState		= 0;
		m_DogWaitTurn	= DOG_WAITTURN_HOME;
		m_DogStep		= DOG_STEP_DEFAULT;
		m_DogWaitTurnMax	= DOG_WAITTURN_HOME;
	}

	//--------------------------------------------------------------------------------
	// データを読み出してから途中開始・復帰・リトライするとき
	public void ImportSaveGame()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		int value = ret_sd.DogValue;

		// A saved value of 0x2301 unpacks to state 1, wait 3 and step 2.
		m_DogState      = ( value >> 0 ) & 0x00ff;
		m_DogWaitTurn   = ( value >> 8 ) & 0x000f;
		m_DogStep       = ( value >> 12) & 0x000f;

		m_DogWaitTurnMax = ret_sd.DogTurnMax;

	}
	// Dogのデータを出力
	public void ExportSaveGame()
	{
		GameSaveData ret_sd = SingletonMonoBehaviour<GameSave>.Instance.GetData;

		// Dogデータ
		// 32bit変数
		// 0 〜 7   bit  [ Dog 状態 ]
		// 8 〜 11  bit  [ 待機ターン ]
		// 12 〜 15 bit  [ Dog 歩幅  ]

		int value = 0;

		value |= ( ( m_DogState    &0x00ff ) << 0 );
		// Masked to 4 bits, so a wait above 15 loses its high bits: 17 is saved as 1.
		value |= ( ( m_DogWaitTurn &0x000f ) << 8 );
		value |= ( ( m_DogStep     &0x000f ) <<12 );

		ret_sd.DogValue = value;
		ret_sd.DogTurnMax = m_DogWaitTurnMax;

	}
}
