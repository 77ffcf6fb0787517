/*
 * Reports the use of an item, optionally tied to a stage and a request hash, and keeps the item ID
 * and count that the reply returns. Connect stores the arguments and calls Post. SetPost builds
 * the form, and GetReturnData fills m_Respons.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NWItemUseGame : NetWorkBase
{
    [Serializable]
    public class Respons
    {
        public string UsedItemID { get; set; }
        public string UsedItemNum { get; set; }
    }

    private int m_ArgItemID;
    private int m_ArgStageID;
    private uint m_ArgRequestHash;

    [UnityEngine.SerializeField]
    private Respons m_Respons = new Respons();

    public Respons GetRespons { get { return m_Respons; } }

    public override void SetRequestAPI()
    {
        m_RequestAPI = "item_use_game.php";
    }

    public override void SetPost()
    {
        this.m_Form.AddField("sel_itemid", m_ArgItemID);

        // Zero means the value was not given. Connect(5) sends only sel_itemid=5, and a stage or
        // hash of 0 is never sent.
        if (m_ArgStageID != 0)
        {
            this.m_Form.AddField("sel_stageid", m_ArgStageID);
        }

        if (m_ArgRequestHash != 0)
        {
            // A uint has no implicit conversion to int, so the hash goes as text; 3000000000 is
            // sent as "3000000000".
            this.m_Form.AddField("request_hash", m_ArgRequestHash.ToString());
        }
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        // データチェック
        if (!m_MsgData.ContainsKey("Item_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        IList tmppList = (IList)m_MsgData["Item_info"];
        foreach (IDictionary tmppRecord in tmppList)
        {
            // Each entry overwrites the previous one, so only the last entry's values remain. An
            // empty list leaves the earlier values in place.
            m_Respons.UsedItemID = tmppRecord["item_id"].ToString();
            m_Respons.UsedItemNum = tmppRecord["item_num"].ToString();
        }
    }

    public NWItemUseGame Connect(int _itemID, int _stageID = 0, uint _requestHash = 0)
    {
        m_ArgItemID = _itemID;
        m_ArgStageID = _stageID;
        m_ArgRequestHash = _requestHash;
        Post();
        return this;
    }
}
