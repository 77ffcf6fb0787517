/*
 * Requests a level-up for one item ID and turns the reply into typed records. Connect stores the
 * ID and calls Post, and SetPost sends the ID as sel_itemid. After the base handling,
 * GetReturnData needs both the Item_info and Tama_info lists. If either is absent it sets
 * PARAMNONE and returns before any parsing. Parsed records are appended to m_Respons, which
 * callers read through GetRespons.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWItemLevelUp : NetWorkBase
{
    [Serializable]
    public class Item_info_record
    {
        public string item_id { get; set; }
        public string item_num { get; set; }
        public string item_level { get; set; }
        /// <summary>
        /// Holds tama_1 to tama_6 of the reply at indexes 0 to 5. It is a public field, unlike the
        /// auto-properties above, so Unity serializes it.
        /// </summary>
        public string[] tama_num;

    }

    [Serializable]
    public class Tama_info_record
    {
        public string tama_id { get; set; }
        public string tama_num { get; set; }

    }

    [Serializable]
    public class Respons
    {
        public List<Item_info_record> item_record = new List<Item_info_record>();
        public List<Tama_info_record> tama_record = new List<Tama_info_record>();
    }

    private int m_ArgItemID;

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "item_level_up.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_itemid", m_ArgItemID);
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        // データチェック
        if (!m_MsgData.ContainsKey("Item_info"))
        {
            DebugCommon.LogError("Item_info");
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        // データチェック
        if (!m_MsgData.ContainsKey("Tama_info"))
        {
            DebugCommon.LogError("Tama_info");
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }
        // Both keys are checked before this point, so a reply missing Tama_info leaves both lists
        // untouched rather than half filled.
        IList itemTmpList = (IList)m_MsgData["Item_info"];
        foreach (IDictionary itemTmpRecord in itemTmpList)
        {
            Item_info_record Item_tmp = new Item_info_record();
            Item_tmp.item_id = itemTmpRecord["item_id"].ToString();
            Item_tmp.item_num = itemTmpRecord["item_num"].ToString();
            Item_tmp.item_level = itemTmpRecord["item_level"].ToString();
            // Each item entry must carry all six keys tama_1 to tama_6, and their order is kept,
            // so tama_3 lands at index 2.
            Item_tmp.tama_num = new string[6] { itemTmpRecord["tama_1"].ToString() ,
                itemTmpRecord["tama_2"].ToString() ,itemTmpRecord["tama_3"].ToString() ,itemTmpRecord["tama_4"].ToString() ,
                itemTmpRecord["tama_5"].ToString() ,itemTmpRecord["tama_6"].ToString()
            };
          // The lists are only appended to and are not cleared here, so a second reply on the same
          // instance adds to the first.
          m_Respons.item_record.Add(Item_tmp);
        }
        IList tamaTmpList = (IList)m_MsgData["Tama_info"];
        foreach (IDictionary tamaTmpRecord in tamaTmpList)
        {
            Tama_info_record tama_tmp = new Tama_info_record();
            tama_tmp.tama_id = tamaTmpRecord["tama_id"].ToString();
            tama_tmp.tama_num = tamaTmpRecord["tama_num"].ToString();
            m_Respons.tama_record.Add(tama_tmp);
        }

    }

    public NWItemLevelUp Connect(int _itemID)
    {
        m_ArgItemID = _itemID;
        Post();
        return this;
    }

}
