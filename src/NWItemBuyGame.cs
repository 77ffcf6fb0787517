/*
 * Buys an item during a stage through item_buy_game.php and reads the resulting coin and gold
 * totals and the item ID from Buy_info. Connect stores the item, payment, stage ID and request
 * hash, then calls Post. The stage and hash are optional and default to 0. The request leaves out
 * those two fields when they are 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// アイテム購入(ゲーム内・actionid=2)
public class NWItemBuyGame : NetWorkBase {
    // 購入アイテムID
    private int m_ArgItemID;

    public enum PaymentMethod {
        GOLD = 0,
        COIN = 1
    }
    // 購入時の支払い方法
    private int m_ArgPayment;

    // ステージID
    private int m_ArgStageID;

    // 通信時のハッシュID
    private uint m_ArgRequestHash;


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
        m_RequestAPI = "item_buy_game.php";
    }

    // ポスト用データ作成
    public override void SetPost() {
        m_Form.AddField("sel_itemid", m_ArgItemID);
        m_Form.AddField("sel_payment", m_ArgPayment);
        // A zero stage ID or hash means the field is not sent at all, so a Connect call that uses
        // both defaults sends only the item and the payment.
        if (m_ArgStageID != 0) {
            m_Form.AddField("sel_stageid", m_ArgStageID);
        }
        if (m_ArgRequestHash != 0) {
            // A uint cannot go through AddField's int overload, so it is sent as its decimal text.
            m_Form.AddField("request_hash", m_ArgRequestHash.ToString());
        }
    }

    // リターンデータ取得
    public override void GetReturnData() {
        base.GetReturnData();

        if (!m_MsgData.ContainsKey("Buy_info")) {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        // 購入情報取得
        IList Buy_info = (IList)m_MsgData["Buy_info"];
        // Only three keys are read; with several entries, the last one's values remain.
        foreach (IDictionary data in Buy_info) {

            m_Respons.SeishunCoinNum = data["seishun_coin_num"].ToString();
            m_Respons.GoldNum = data["gold_num"].ToString();
            m_Respons.BuyItemID = data["buy_item_id"].ToString();

        }

        return;
    }



    /// <summary>
    /// 通信開始（public)
    /// </summary>
    public NWItemBuyGame Connect(int _itemID, PaymentMethod _payment, int _stageID = 0, uint _requestHash = 0) {
        m_ArgItemID = _itemID;
        m_ArgPayment = (int)_payment;
        m_ArgStageID = _stageID;
        m_ArgRequestHash = _requestHash;

        Post();

        return this;

    }


    [System.Serializable]
    // リターンデータクラス
    public class Respons {
        // 青春コイン保有数
        public string SeishunCoinNum { get; set; }
        // ゴールド保有数
        public string GoldNum { get; set; }
        // 購入済みアイテムID
        public string BuyItemID { get; set; }
    }



}
