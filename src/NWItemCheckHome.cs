/*
 * Sends item IDs and counts to item_check_home.php as two repeated array fields and collects the
 * Item_info records of the reply into m_Respons. Connect replaces both arrays and calls Post,
 * returning the instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ホーム画面アイテム数取得
public class NWItemCheckHome : NetWorkBase {
    /// <summary>
    /// Sets the starting size of both arrays, so until Connect replaces them each one holds eleven
    /// zeros.
    /// </summary>
    private const int NUM = 11;
    // 使用アイテムID
    private int[] m_ArgItemID = new int[NUM];
    // 使用アイテム数
    private int[] m_ArgItemNum = new int[NUM];



    /// <summary>
    /// Respons
    /// </summary>
    // jsonデータ保存用
    [SerializeField]
    Respons m_Respons = new Respons();
    // ゲッター
    public Respons GetRespons {
        get {
            return m_Respons;
        }
    }

    //通信クラス名
    public override void SetRequestAPI() {
        m_RequestAPI = "item_check_home.php";
    }

    // ポスト用データ作成
    public override void SetPost() {
        // IDs and counts go out as two separate lists, all use_itemid[] fields first and then all
        // use_itemnum[]. Index i of each array refers to the same item only by position.
        for (int i = 0; i < m_ArgItemID.Length; ++i) {
            m_Form.AddField("use_itemid[]", m_ArgItemID[i]);
        }
        for (int i = 0; i < m_ArgItemNum.Length; ++i) {
            m_Form.AddField("use_itemnum[]", m_ArgItemNum[i]);
        }
    }

    // リターンデータ取得
    public override void GetReturnData() {
        base.GetReturnData();


        if (!m_MsgData.ContainsKey("Item_info")) {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        // アイテム情報
        IList Item_info = (IList)m_MsgData["Item_info"];
        foreach (IDictionary data in Item_info) {
            // Records are appended, keeping any from an earlier call on this instance.
            m_Respons.ItemRecord.Add(
                new Item_info_record {
                    ItemID = data["item_id"].ToString(),
                    ItemNum = data["item_num"].ToString()
                });
        }

        return;
    }

    /// <summary>
    /// 通信開始（public)
    /// </summary>
    public NWItemCheckHome Connect(int[] _itemID, int[] _itemNum) {
        // The caller's arrays are stored by reference, so later changes to them are seen by
        // SetPost.
        m_ArgItemID = _itemID;
        m_ArgItemNum = _itemNum;

        Post();

        return this;

    }

    [System.Serializable]
    // リターンデータクラス
    public class Item_info_record {
        // アイテムID
        public string ItemID { get; set; }
        // アイテム数
        public string ItemNum { get; set; }

    }

    [System.Serializable]
    // リターンデータクラス
    public class Respons {
        // アイテムリスト
        public List<Item_info_record> ItemRecord = new List<Item_info_record>();
    }
}
