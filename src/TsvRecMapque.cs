/*
 * Parses one Mapque row into a serializable record by moving a single running cell index through a
 * fixed column layout. The order is map, random and mission IDs; turn, gate and collection ratio;
 * three collection pairs; the first item block; the bonus block; three gimmick pairs; an item type
 * symbol; the EXP block; a flag; and three turn bonus values. Every column is consumed in this
 * order whether or not its value is kept. The row therefore has a fixed width of 70 cells, and a
 * shorter row throws.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

//---------------------------------
// Record of Mapeque data. (Mapque.csv)
//---------------------------------
[Serializable]
public class TsvRecMapque : TsvRecBase 
{
    [SerializeField] public string          MapID;              // Map ID
    [SerializeField] public string          RandomID;           // Random ID
    [SerializeField] public string          MissionID;          // Mission ID
    [SerializeField] public int             TurnNum;            // Turn Number
    [SerializeField] public int             GateNum;            // Gate Number
    [SerializeField] public int             CollectionRatio;    // Collection Ratio
    [SerializeField] public List<AprCollection> CollectionList; 
    [SerializeField] public AprItem         Item1st;            // R1
    [SerializeField] public AprItem         ItemBonus;          // R2
    [SerializeField] public AprItem         ItemEXP;            // R3
    [SerializeField] public List<GimmickRandom> GimmickList;
    [SerializeField] public GameDef.ItemType    KakinItemID;
	[SerializeField] public int  SSEXP_Flag;	// エモーションレベルアップ対象効果
    [SerializeField] public List<int> MinusTurn;//ターン数ボーナス

    /// <summary>
    /// COLLECT_NUN, GIMMICK_RANDOM_NUN and MINUSTURN_NUM set how many column groups Import reads
    /// for collections, gimmicks and turn bonuses.
    /// </summary>
    public readonly int COLLECT_NUN       = 3;
    public readonly int CAPSUEL_ITEM_NUN  = 3;
    public readonly int GIMMICK_RANDOM_NUN = 3;
    public readonly int MINUSTURN_NUM = 3;
    
    [Serializable]
    public class AprCollection
    {
        public int Ratio;
        public string CollectionID;
    }
    [Serializable]
    public class AprItem
    {
        public int GoldMin;
        public int GoldMax;
        public int ItemMin;
        public int ItemMax;
        /// <summary>
        /// Holds one ratio per AprItemID value below NUM, so each array has 13 entries indexed by
        /// that enum, with GOLD at index 0.
        /// </summary>
        public int[] ItemRatio;
    }
    /// <summary>
    /// NUM equals the count of the members before it (13) and sizes every ItemRatio array and its
    /// read loop. Adding a member before NUM adds a column to each of the three item blocks.
    /// </summary>
    public enum AprItemID : int
    {
        GOLD       ,
        SEISHUN_PUTY,
        SEISHUN_RED   ,
        SEISHUN_BLUE  ,
        SEISHUN_GREEN ,
        SEISHUN_YELLOW,
        SEISHUN_PURPLE,
        SEISHUN_ORANGE,
        SEISHUN_CYAN,
        SEISHUN_RAINBOW,
        YOBI_A,
        YOBI_B,
        YOBI_C,
        NUM,
    }
    [Serializable]
    public class AprCapsuleItem
    {
        public int  Ratio;
        public string ItemID;
    }
    [Serializable]
    public class AprCapsule
    {
        public int Min;
        public int Max;
        public int RatioGold;
        public int RatioSilver;
        public List<AprCapsuleItem> ItemGoldList;
        public List<AprCapsuleItem> ItemSilverList;
    }
    [Serializable]
    public class GimmickRandom
    {
        public int AprNum;
        public string GimmickID;

    }

	public override bool Import (int index, string[] cells)
    {
        int cellIndex = 0;

        // The lists and the first item block are created fresh on each call, so importing again
        // does not append to earlier contents.
        CollectionList = new List<AprCollection>();
        Item1st = new AprItem();
        Item1st.ItemRatio = new int[(int)AprItemID.NUM];
        GimmickList = new List<GimmickRandom>();
        MinusTurn = new List<int>();

        MapID           = cells[cellIndex++];
        RandomID        = cells[cellIndex++];
        MissionID       = cells[cellIndex++];
        TurnNum         = StringConvert.GetInt (cells[cellIndex++]);
        GateNum         = StringConvert.GetInt (cells[cellIndex++]);
        CollectionRatio = StringConvert.GetInt (cells[cellIndex++]);

        // Each pair is a ratio followed by an ID. Both cells are always consumed, but a pair whose
        // ID is empty or "-" is not added. Example: the IDs "C1", "-", "" leave one entry in
        // CollectionList.
        for(int i=0; i<COLLECT_NUN; ++i)
        {
            AprCollection aprcollection = new AprCollection();
            aprcollection.Ratio = StringConvert.GetInt (cells[cellIndex++]);
            aprcollection.CollectionID = cells[cellIndex++];
            if(aprcollection.CollectionID.Equals(string.Empty)) continue;
            if(aprcollection.CollectionID.Equals("-")) continue;

            CollectionList.Add(aprcollection);
        }
        // The first item block takes 4 range columns plus 13 ratio columns, 17 in all.
        Item1st.GoldMin = StringConvert.GetInt (cells[cellIndex++]);
        Item1st.GoldMax = StringConvert.GetInt (cells[cellIndex++]);
        Item1st.ItemMin = StringConvert.GetInt (cells[cellIndex++]);
        Item1st.ItemMax = StringConvert.GetInt (cells[cellIndex++]);
        for(int i=0; i<(int)AprItemID.NUM; ++i)
        {
            Item1st.ItemRatio[i] = StringConvert.GetInt (cells[cellIndex++]);
        }
        // The bonus block reuses the first block's gold range and reads only its own item min, max
        // and ratios, so it takes 15 columns instead of 17.
        ItemBonus = new AprItem();
        ItemBonus.ItemRatio = new int[(int)AprItemID.NUM];

        ItemBonus.GoldMin = Item1st.GoldMin;
        ItemBonus.GoldMax = Item1st.GoldMax;
        ItemBonus.ItemMin = StringConvert.GetInt (cells[cellIndex++]);
        ItemBonus.ItemMax = StringConvert.GetInt (cells[cellIndex++]);
        for(int i=0; i<(int)AprItemID.NUM; ++i)
        {
            ItemBonus.ItemRatio[i] = StringConvert.GetInt (cells[cellIndex++]);
        }
        // Gimmick pairs follow the same rule as collections: an empty or "-" ID drops the pair,
        // but the index still moves past both of its cells.
        for(int i=0; i<GIMMICK_RANDOM_NUN; ++i)
        {
            GimmickRandom gimmick = new GimmickRandom();
            gimmick.AprNum = StringConvert.GetInt (cells[cellIndex++]);
            gimmick.GimmickID = cells[cellIndex++];

            if(gimmick.GimmickID.Equals(string.Empty)) continue;
            if(gimmick.GimmickID.Equals("-")) continue;
             
            GimmickList.Add(gimmick);
        }
        
        // StringConvert turns the item type symbol into a GameDef.ItemType using the "I_" prefix.
        // This column sits between the gimmick pairs and the EXP block, so the column order
        // differs from the field declaration order.
        KakinItemID     =(GameDef.ItemType)StringConvert.GetSym2Int (cells[cellIndex++], "I_");

        // Like the bonus block, the EXP block copies the gold range from the first block and reads
        // 15 columns.
        ItemEXP = new AprItem();
        ItemEXP.ItemRatio = new int[(int)AprItemID.NUM];

        ItemEXP.GoldMin = Item1st.GoldMin;
        ItemEXP.GoldMax = Item1st.GoldMax;
        ItemEXP.ItemMin = StringConvert.GetInt (cells[cellIndex++]);
        ItemEXP.ItemMax = StringConvert.GetInt (cells[cellIndex++]);
        for(int i=0; i<(int)AprItemID.NUM; ++i)
        {
            ItemEXP.ItemRatio[i] = StringConvert.GetInt (cells[cellIndex++]);
        }
		
		SSEXP_Flag = StringConvert.GetInt (cells[cellIndex++]);		

        // Three turn bonus values end the row. Counting 6 header cells, 6 collection cells, 17 +
        // 15 item cells, 6 gimmick cells, 1 item type, 15 EXP cells and 1 flag gives 67 before
        // these, so 70 in all.
        for(int i=0; i<MINUSTURN_NUM; ++i)
        {
            MinusTurn.Add(StringConvert.GetInt (cells[cellIndex++]));
        }

        return true;
    }
}
