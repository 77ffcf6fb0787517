/*
 * Builds an in-memory set of purchases for one commodity from a billing receipt response. The
 * receipt is parsed into entries, and entries for other commodity IDs are skipped. Each remaining
 * entry becomes an AuPurchase keyed by its PayInfoNo, carrying the whole raw receipt and
 * signature.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace AuMarketPF
{
	public class AuInventory
	{
		private	Dictionary<string,AuPurchase>	_purchaseMap	= new Dictionary<string,AuPurchase>();

		public AuInventory( AuSmartPass _mAlmlObj, AuSmartPass.AlmlReceiptResponce _almlReceiptResponce, string _commodity ){

			string			Signature		= _almlReceiptResponce.Signature;
			string			Receipt			= _almlReceiptResponce.Receipt;
			AuSmartPass.AlmlReceipt[]	almlReceiptArray = _mAlmlObj.ReceiptParse( _almlReceiptResponce.Receipt );
			for(int i=0; i<almlReceiptArray.Length; i++) {
				// 指定した商品でなければスキップする
				if(_commodity != almlReceiptArray[i].mCommodityID) {
					continue;
				}
				string			_key		= almlReceiptArray[i].PayInfoNo;
				AuPurchase		_purchase	= new AuPurchase( almlReceiptArray[i], Receipt, Signature );

				DebugCommon.Log("*****ALML(key):" + _key);

				// A repeated PayInfoNo replaces the earlier purchase, so the last entry in receipt
				// order wins and each key appears only once.
				if (_purchaseMap.ContainsKey(_key)) {
					_purchaseMap[_key] = _purchase;
				} else {
					_purchaseMap.Add(_key, _purchase);
				}
			}
			
		}

		public List<AuPurchase> GetAllPurchases() 
		{
			return this._purchaseMap.Values.ToList();
		}
	}
}
