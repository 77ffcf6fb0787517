    //------------------------------------------------
    // ゲーム用共通データ
    //------------------------------------------------
    public class GameDefData
    {
        //------------------------------------------------
        // 背景データ
        //------------------------------------------------
        // 背景マップ名
        public static readonly string[] m_MapBGName = new string[]
        {
            "MBG_001",
            "MBG_002",
            "MBG_003",
            "MBG_004",
            "MBG_005",
            "MBG_006",
            "MBG_007",
            "MBG_008",
            "MBG_009",
            "MBG_010",
            "MBG_011"
        };

        // 地面マップ名
        public static readonly string[] m_MapGroundName = new string[]
        {
            "MGD_001",
            "MGD_002",
            "MGD_003",
            "MGD_004",
            "MGD_005",
            "MGD_006",
            "MGD_007",
            "MGD_008",
            "MGD_009",
            "MGD_010",
            "MGD_011"
        };


        // 境界マップ名
        public static readonly string[] m_MapBorderName = new string[]
        {
            "MBD_001",
            "MBD_002",
            "MBD_003",
            "MBD_004",
            "MBD_005",
            "MBD_006",
            "MBD_007",
            "MBD_008",
            "MBD_009",
            "MBD_010",
            "MBD_011"
        };

        //------------------------------------------------
        // アイテムデータ
        //------------------------------------------------
        // アイテム画像アトラス名
        public static readonly string[] m_ItemAtlusName = new string[]
        {
            "",

            "",
            "0915",
            "0911",
            "0916",
            "0906",
            "0905",
            "0907",
            "0917",
            "0918",
            "0912",
            "0909",
            "0908",
            "0919",
            "I_14",
            "I_15",
            "I_16",
            "I_17",
            "I_18",
            "I_19",
            "I_20",
            "",
        };

        /// <summary>
        /// A single fixed atlas name, kept apart from the per-item table and not read by
        /// GetItemAtlusName.
        /// </summary>
        public static readonly string m_SeishunModeAtlusName = "AVE_999";

        //アイテム画像アトラス名を取得
        public static string GetItemAtlusName(GameDef.ItemType itemType, GameDef.ItemAtlusSize size = GameDef.ItemAtlusSize.L)
        {
            // The result is always "128_" plus the table entry at the item type's integer value,
            // whatever size is passed. For example, a value of 2 gives "128_0915" and 14 gives
            // "128_I_14". The table has 22 entries, so any value outside 0–21 throws
            // IndexOutOfRangeException.
            return "128_" + m_ItemAtlusName[(int)itemType];
        }


    }
