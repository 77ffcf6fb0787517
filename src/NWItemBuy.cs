/*
 * Buys one item through item_buy.php, sending the item ID and the payment method as an integer. It
 * copies the Buy_info values from the reply into m_Respons as strings. Connect stores both
 * arguments and calls Post, returning the instance so GetRespons can be read later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// アイテム購入
public class NWItemBuy : NetWorkBase {
    // 購入アイテムID
    private int m_ArgItemID;

    /// <summary>
    /// GOLD is sent as 0 and COIN as 1 in sel_payment, because Connect casts the enum to int.
    /// </summary>
    public enum PaymentMethod {
        GOLD = 0,
        COIN = 1
    }
    // 購入時の支払い方法
    private int m_ArgPayment;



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
        m_RequestAPI = "item_buy.php";
    }

    // ポスト用データ作成
    public override void SetPost() {
        m_Form.AddField("sel_itemid", m_ArgItemID);
        m_Form.AddField("sel_payment", m_ArgPayment);
    }

    // リターンデータ取得
    public override void GetReturnData() {
        base.GetReturnData();

        // Without Buy_info, PARAMNONE is set and m_Respons stays unchanged.
        if (!m_MsgData.ContainsKey("Buy_info")) {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        // 購入情報取得
        IList Buy_info = (IList)m_MsgData["Buy_info"];
        // With several entries, the last one's four values remain.
        foreach (IDictionary data in Buy_info) {

            m_Respons.SeishunCoinNum = data["seishun_coin_num"].ToString();
            m_Respons.GoldNum = data["gold_num"].ToString();
            m_Respons.BuyItemID = data["buy_item_id"].ToString();
            m_Respons.BuyItemNum = data["buy_item_num"].ToString();

        }

        return;
    }

    /// <summary>
    /// 通信開始（public)
    /// </summary>
    public NWItemBuy Connect(int _itemID, PaymentMethod _payment) {
        m_ArgItemID = _itemID;
        m_ArgPayment = (int)_payment;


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
        // 購入済みアイテムの数
        public string BuyItemNum { get; set; }
    }



}
