// Stand-in for the game's server: the APIs that spend or give gold, jewels, items and avatars, and
// the jewel purchases. A purchase is taken only on a receipt a test's own call issued.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
	public partial class Server
	{
		private const int PAYMENT_GOLD = 0;
		private const int PAYMENT_COIN = 1;

		private void SetupShop()
		{
			Add( "item_buy.php", ItemBuy );
			Add( "item_buy_game.php", ItemBuyGame );
			Add( "item_check_game.php", ItemCheckGame );
			Add( "item_check_home.php", ItemCheckHome );
			Add( "item_level_up.php", ItemLevelUp );
			Add( "ssex_level_up.php", SsexLevelUp );
			Add( "gold_exchange.php", GoldExchange );
			Add( "get_seishuncoin_num.php", SeishunCoinNum );
			Add( "get_product_list.php", ProductList, false );
			Add( "receipt_check.php", ReceiptCheck );
			Add( "android_purchase.php", PurchaseAndroid );
			Add( "ios_purchase.php", PurchaseIOS );
			Add( "smartpass_purchase.php", PurchaseSmartPass );
			Add( "get_avatar_product_list.php", AvatarProductList );
			Add( "avatar_buy.php", AvatarBuy );
			Add( "avatar_change.php", AvatarChange );
			Add( "debug_coin.php", DebugCoin );
			Add( "debug_gold.php", DebugGold );
			Add( "debug_tama.php", DebugTama );
		}

		//------------------------------------
		// items
		//------------------------------------
		private int ItemId( ApiRequest _req )
		{
			int id = _req.GetInt( "sel_itemid", Status.ITEM_ID_INVALID, Status.ITEM_ID_INVALID );
			if( m_Data.ItemExists( id ) == false ) throw new ApiException( Status.ITEM_ID_INVALID );
			return id;
		}

		/// <summary>
		/// Buys one of the item at the price of its level (ItemLevelParam), in gold (0) or jewels (1).
		/// </summary>
		private Dictionary<string, object> BuyOne( ApiRequest _req, UserState _user )
		{
			int id = ItemId( _req );
			int payment = _req.GetInt( "sel_payment", -1 );
			if( payment != PAYMENT_GOLD && payment != PAYMENT_COIN ) throw new ApiException( Status.ITEM_PAYMENT_INVALID );
			UserState.ItemState item = _user.Item( id );
			string[] param = m_Data.ItemLevelParam( id, Math.Max( 1, item.m_Level ) );
			int price = ( param == null ) ? 0 : MasterData.I( param[ payment == PAYMENT_GOLD ? 5 : 4 ] );
			if( price <= 0 ) throw new ApiException( Status.ITEM_PAYMENT_INVALID );
			if( item.m_Num >= UserState.ITEM_NUM_MAX ) throw new ApiException( Status.ITEM_LIMIT );
			if( payment == PAYMENT_GOLD ){
				if( _user.m_Gold < price ) throw new ApiException( Status.GOLD_USEOVER );
				_user.m_Gold -= price;
			}else{
				if( _user.SpendJewel( price ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			}
			item.m_Num++;
			if( item.m_Level == 0 ) item.m_Level = 1;
			return BuyReply( _user, id );
		}

		private Dictionary<string, object> BuyReply( UserState _user, int _id )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "seishun_coin_num" ]	= _user.Jewel;
			rec[ "gold_num" ]			= _user.m_Gold;
			rec[ "buy_item_id" ]		= _id;
			rec[ "buy_item_num" ]		= _user.Item( _id ).m_Num;
			Dictionary<string, object> reply = Reply();
			reply[ "Buy_info" ] = One( rec );
			return reply;
		}

		private Dictionary<string, object> ItemBuy( ApiRequest _req, UserState _user )
		{
			return BuyOne( _req, _user );
		}

		// In a stage: the stage sent must be the one started; the hash of the stage's last buy sent
		// again is answered HASH_ID_PROCESSED without buying again.
		private Dictionary<string, object> ItemBuyGame( ApiRequest _req, UserState _user )
		{
			CheckStageField( _req, _user );
			uint hash = RequestHash( _req );
			if( hash != 0 && hash == _user.m_HashItemBuy ){
				Dictionary<string, object> again = BuyReply( _user, ItemId( _req ) );
				again[ "Status" ] = (int)Status.HASH_ID_PROCESSED;
				return again;
			}
			Dictionary<string, object> reply = BuyOne( _req, _user );
			if( hash != 0 ) _user.m_HashItemBuy = hash;
			return reply;
		}

		private Dictionary<string, object> ItemCheckGame( ApiRequest _req, UserState _user )
		{
			int num = _req.GetInt( "seishun_num", Status.JEWEL_ARG_ERROR, Status.JEWEL_INVALID );
			if( num < 0 ) throw new ApiException( Status.JEWEL_INVALID );
			if( _user.Jewel < num ) throw new ApiException( Status.JEWEL_SHORTAGE );
			Dictionary<string, object> reply = Reply();
			reply[ "Seishun_info" ] = _user.Jewel;
			return reply;
		}

		// Checks that the items are held in the numbers sent (nothing is used).
		private Dictionary<string, object> ItemCheckHome( ApiRequest _req, UserState _user )
		{
			List<string> ids = _req.GetAll( "use_itemid[]" );
			List<string> nums = _req.GetAll( "use_itemnum[]" );
			if( ids.Count != nums.Count ) throw new ApiException( Status.ITEM_NUM_INVALID );
			List<object> list = new List<object>();
			for( int i = 0; i < ids.Count; i++ ){
				int id = MasterData.I( ids[ i ] ), num = MasterData.I( nums[ i ] );
				if( id == 0 && num == 0 ) continue;
				if( m_Data.ItemExists( id ) == false ) throw new ApiException( Status.ITEM_ID_INVALID );
				if( num < 0 ) throw new ApiException( Status.ITEM_NUM_INVALID );
				if( _user.Item( id ).m_Num < num ) throw new ApiException( Status.ITEM_NUM_ZERO );
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "item_id" ]	= id;
				rec[ "item_num" ]	= _user.Item( id ).m_Num;
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Item_info" ] = list;
			return reply;
		}

		// The next level costs the balls of its ItemLevelUp row.
		private Dictionary<string, object> ItemLevelUp( ApiRequest _req, UserState _user )
		{
			int id = ItemId( _req );
			UserState.ItemState item = _user.Item( id );
			if( item.m_Level == 0 ) throw new ApiException( Status.ITEM_ID_INVALID );
			string[] next = m_Data.ItemLevelUp( id, item.m_Level + 1 );
			if( next == null || m_Data.ItemLevelParam( id, item.m_Level + 1 ) == null ) throw new ApiException( Status.ITEM_LEVELMAX );
			for( int i = 0; i < UserState.TAMA_NUM; i++ ){
				if( _user.m_Tama[ i + 1 ] < MasterData.I( next[ 3 + i ] ) ) throw new ApiException( Status.ITEM_TAMA_SHORT );
			}
			for( int i = 0; i < UserState.TAMA_NUM; i++ ) _user.m_Tama[ i + 1 ] -= MasterData.I( next[ 3 + i ] );
			item.m_Level++;
			Dictionary<string, object> reply = Reply();
			reply[ "Item_info" ]	= One( ItemRecord( _user, id ) );
			reply[ "Tama_info" ]	= TamaList( _user );
			return reply;
		}

		private Dictionary<string, object> SsexLevelUp( ApiRequest _req, UserState _user )
		{
			string[] next = m_Data.SexpRow( _user.m_SsexLevel + 1 );
			if( next == null ) throw new ApiException( Status.ITEM_LEVELMAX );
			if( _user.SpendJewel( MasterData.I( next[ 1 ] ) ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			_user.m_SsexLevel++;
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "seishun_coin" ]	= _user.Jewel;
			rec[ "ssex_level" ]		= _user.m_SsexLevel;
			Dictionary<string, object> reply = Reply();
			reply[ "User_info" ] = One( rec );
			return reply;
		}

		// sel_exchangeid is the jewel amount of an Exchange row.
		private Dictionary<string, object> GoldExchange( ApiRequest _req, UserState _user )
		{
			int jewel = _req.GetInt( "sel_exchangeid", Status.JEWEL_ARG_ERROR, Status.JEWEL_INVALID );
			string[] row = m_Data.ExchangeRow( jewel );
			if( row == null ) throw new ApiException( Status.JEWEL_INVALID );
			int gold = MasterData.I( row[ 2 ] );
			if( _user.m_Gold + gold > UserState.GOLD_MAX ) throw new ApiException( Status.GOLD_LIMIT );
			if( _user.SpendJewel( jewel ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			_user.AddGold( gold );
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "seishun_coin_num" ]	= _user.Jewel;
			rec[ "gold_num" ]			= _user.m_Gold;
			Dictionary<string, object> reply = Reply();
			reply[ "Exchange_info" ] = One( rec );
			return reply;
		}

		//------------------------------------
		// jewels and purchases
		//------------------------------------
		private Dictionary<string, object> SeishunCoinNum( ApiRequest _req, UserState _user )
		{
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "seishun_coin_charge" ]	= _user.m_JewelCharge;
			rec[ "seishun_coin_free" ]		= _user.m_JewelFree;
			Dictionary<string, object> reply = Reply();
			reply[ "Seishuncoin_info" ] = One( rec );
			return reply;
		}

		// The same jewel products for every platform.
		private Dictionary<string, object> ProductList( ApiRequest _req, UserState _user )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.Products() ){
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "product_id" ]		= row[ 0 ];
				rec[ "product_name" ]	= row[ 1 ];
				rec[ "price" ]			= MasterData.I( row[ 2 ] );
				rec[ "quantity" ]		= MasterData.I( row[ 3 ] );
				rec[ "discount" ]		= MasterData.I( row[ 4 ] );
				rec[ "bargain" ]		= MasterData.I( row[ 5 ] );
				rec[ "bargain_end" ]	= row[ 6 ] == "-" ? string.Empty : row[ 6 ];
				rec[ "price_jpy" ]		= MasterData.I( row[ 7 ] );
				list.Add( rec );
			}
			Dictionary<string, object> reply = Reply();
			reply[ "Product_info" ]			= list;
			reply[ "Purchased_monthly" ]	= "0";
			return reply;
		}

		/// <summary>
		/// The issued receipt a purchase request sends (as sent, or base64-decoded), and its text.
		/// Nothing sent answers PURCHASE_RECEIPT_ARG_ERROR; a receipt not issued, or one already
		/// applied, PURCHASE_RECEIPT_INVALID.
		/// </summary>
		private string IssuedReceipt( ApiRequest _req, out string _text )
		{
			string sent = _req.Get( "sel_purchase" );
			if( string.IsNullOrEmpty( sent ) ) throw new ApiException( Status.PURCHASE_RECEIPT_ARG_ERROR );
			_text = sent;
			try
			{
				_text = Encoding.UTF8.GetString( Convert.FromBase64String( sent ) );
			}
			catch( FormatException ) {}
			string key = null;
			if( m_Store.m_IssuedReceipts.Contains( sent ) ) key = sent;
			else if( m_Store.m_IssuedReceipts.Contains( _text ) ) key = _text;
			if( key == null || m_Store.m_UsedReceipts.Contains( key ) ) throw new ApiException( Status.PURCHASE_RECEIPT_INVALID );
			return key;
		}

		/// <summary>
		/// The product a receipt's text names (the longest product id found in it).
		/// </summary>
		private string[] ReceiptProduct( string _text )
		{
			string[] found = null;
			foreach( string[] row in m_Data.Products() ){
				if( _text.Contains( row[ 0 ] ) && ( found == null || row[ 0 ].Length > found[ 0 ].Length ) ) found = row;
			}
			if( found == null ) throw new ApiException( Status.PURCHASE_RECEIPT_INVALID );
			return found;
		}

		/// <summary>
		/// Applies an issued receipt once: its product's jewels are added as charged jewels.
		/// </summary>
		private Dictionary<string, object> ApplyReceipt( ApiRequest _req, UserState _user, out string _text )
		{
			string key = IssuedReceipt( _req, out _text );
			string[] product = ReceiptProduct( _text );
			m_Store.m_UsedReceipts.Add( key );
			// The sale's extra jewels (bargain) while its end has not passed, as the shop shows them.
			_user.m_JewelCharge += MasterData.I( product[ 3 ] ) + ( MasterData.Time( product[ 6 ] ) > DateTime.Now ? MasterData.I( product[ 5 ] ) : 0 );
			Dictionary<string, object> reply = Reply();
			reply[ "Seishun_coin" ]			= _user.Jewel;
			reply[ "Purchased_monthly" ]	= "0";
			return reply;
		}

		private Dictionary<string, object> ReceiptCheck( ApiRequest _req, UserState _user )
		{
			string text;
			IssuedReceipt( _req, out text );
			ReceiptProduct( text );
			return Reply();
		}

		private Dictionary<string, object> PurchaseAndroid( ApiRequest _req, UserState _user )
		{
			string text;
			return ApplyReceipt( _req, _user, out text );
		}

		private Dictionary<string, object> PurchaseIOS( ApiRequest _req, UserState _user )
		{
			string text;
			Dictionary<string, object> reply = ApplyReceipt( _req, _user, out text );
			reply[ "Is_sandbox" ] = "0";
			return reply;
		}

		// Answers the receipt's pay number (its pay_info_no element, else the receipt) as processed.
		private Dictionary<string, object> PurchaseSmartPass( ApiRequest _req, UserState _user )
		{
			string text;
			Dictionary<string, object> reply = ApplyReceipt( _req, _user, out text );
			Match m = Regex.Match( text, "<pay_info_no>([^<]*)</pay_info_no>", RegexOptions.IgnoreCase );
			List<object> processed = new List<object>();
			processed.Add( m.Success ? m.Groups[ 1 ].Value : text );
			reply[ "Processed_receipts" ] = processed;
			return reply;
		}

		//------------------------------------
		// avatars
		//------------------------------------
		private Dictionary<string, object> AvatarProductList( ApiRequest _req, UserState _user )
		{
			List<object> list = new List<object>();
			foreach( string[] row in m_Data.AvatarSets() ){
				if( row[ 9 ] != "1" ) continue;
				Dictionary<string, object> rec = new Dictionary<string, object>();
				rec[ "avatar_set_id" ]		= MasterData.Sym( row[ 0 ], "AVT_S_" );
				rec[ "limited_products" ]	= 0;
				rec[ "sale_end" ]			= string.Empty;
				list.Add( rec );
			}
			Dictionary<string, object> sys = new Dictionary<string, object>();
			sys[ "base_time" ] = TimeText( DateTime.Now );
			Dictionary<string, object> reply = Reply();
			reply[ "Product_info" ]	= list;
			reply[ "System_info" ]	= One( sys );
			return reply;
		}

		// A set on sale for its Price in jewels; its three parts become the user's.
		private Dictionary<string, object> AvatarBuy( ApiRequest _req, UserState _user )
		{
			int id = _req.GetInt( "sel_avatar_set_id", Status.AVATAR_ARG_ERROR, Status.AVATAR_ID_INVALID );
			string[] set = m_Data.AvatarSet( id );
			if( set == null ) throw new ApiException( Status.AVATAR_ID_INVALID );
			if( set[ 9 ] != "1" ) throw new ApiException( Status.AVATAR_ID_END_OF_SALE );
			int[] parts = { MasterData.Sym( set[ 3 ], "AVT_" ), MasterData.Sym( set[ 4 ], "AVT_" ), MasterData.Sym( set[ 5 ], "AVT_" ) };
			if( _user.m_AvatarOwned.IsSupersetOf( parts ) ) throw new ApiException( Status.AVATAR_ID_CANNOT_SELECTED );
			if( _user.SpendJewel( MasterData.I( set[ 8 ] ) ) == false ) throw new ApiException( Status.JEWEL_SHORTAGE );
			foreach( int part in parts ) _user.m_AvatarOwned.Add( part );
			Dictionary<string, object> rec = new Dictionary<string, object>();
			rec[ "seishun_coin_num" ] = _user.Jewel;
			Dictionary<string, object> reply = Reply();
			reply[ "Buy_info" ]		= One( rec );
			reply[ "Avatar_info" ]	= AvatarList( _user );
			return reply;
		}

		// Each part must be of its place (head, top, bottom) and the user's own.
		private Dictionary<string, object> AvatarChange( ApiRequest _req, UserState _user )
		{
			string[] fields = { "sel_avatar_head", "sel_avatar_top", "sel_avatar_bottom" };
			int[] ids = new int[ 3 ];
			for( int i = 0; i < 3; i++ ){
				ids[ i ] = _req.GetInt( fields[ i ], Status.AVATAR_ARG_ERROR, Status.AVATAR_ID_INVALID );
				string key = string.Format( "AVT_{0:000}", ids[ i ] );
				string[] part = m_Data.AvatarParts().Find( r => r[ 0 ] == key );
				if( part == null || part[ 2 ] != "AVT_P_00" + ( i + 1 ) ) throw new ApiException( Status.AVATAR_ID_INVALID );
				if( _user.m_AvatarOwned.Contains( ids[ i ] ) == false ) throw new ApiException( Status.AVATAR_ID_CANNOT_SELECTED );
			}
			_user.m_AvatarHead = ids[ 0 ];
			_user.m_AvatarTop = ids[ 1 ];
			_user.m_AvatarBottom = ids[ 2 ];
			return Reply();
		}

		//------------------------------------
		// debug menu: sets a value
		//------------------------------------
		private Dictionary<string, object> DebugCoin( ApiRequest _req, UserState _user )
		{
			int num = _req.GetInt( "coin_num", Status.JEWEL_ARG_ERROR, Status.JEWEL_INVALID );
			if( num < 0 ) throw new ApiException( Status.JEWEL_INVALID );
			_user.m_JewelFree = num;
			Dictionary<string, object> reply = Reply();
			reply[ "seishun_coin_charge" ]	= _user.m_JewelCharge;
			reply[ "seishun_coin_free" ]	= _user.m_JewelFree;
			return reply;
		}

		private Dictionary<string, object> DebugGold( ApiRequest _req, UserState _user )
		{
			int num = _req.GetInt( "gold_num", Status.GOLD_ARG_ERROR, Status.GOLD_INVALID );
			if( num < 0 || num > UserState.GOLD_MAX ) throw new ApiException( Status.GOLD_INVALID );
			_user.m_Gold = num;
			Dictionary<string, object> reply = Reply();
			reply[ "gold" ] = _user.m_Gold;
			return reply;
		}

		private Dictionary<string, object> DebugTama( ApiRequest _req, UserState _user )
		{
			int id = _req.GetInt( "tama_id", Status.ITEM_ID_INVALID, Status.ITEM_ID_INVALID );
			int num = _req.GetInt( "tama_num", Status.ITEM_NUM_INVALID, Status.ITEM_NUM_INVALID );
			if( id < 1 || id > UserState.TAMA_NUM ) throw new ApiException( Status.ITEM_ID_INVALID );
			if( num < 0 ) throw new ApiException( Status.ITEM_NUM_INVALID );
			_user.m_Tama[ id ] = num;
			Dictionary<string, object> reply = Reply();
			reply[ "tama_id" ]	= id;
			reply[ "tama_num" ]	= num;
			return reply;
		}
	}
}
