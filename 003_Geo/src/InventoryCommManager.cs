/*
 * Sends inventory requests through ReqResTimeoutTask and applies their responses. These cover
 * fetching bag and garage lists, and using, disposing, selling, buying and moving items. List
 * fetches run on a state field and dirty flags. Callers mark a side dirty, InventoryListReqDirty
 * picks the request, and inventory_list_res stores the result in InventoryDataManager and clears
 * that flag. For All it chains a garage request after the bag, then hides the loading window and
 * fires the end callback. Item use keeps a single pending callback in a field. Dispose, sell, buy
 * and move run an internal handler, then the caller's callback.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;


/// インベントリ管理クラス.
public class InventoryCommManager : SingletonDeletable< InventoryCommManager >
{
	// Callbackメソッド一般形を定義.
	public delegate void CallbackInventoryReqEnd();

	// ================================================================================
	// Parameter.

	private CallbackInventoryReqEnd callback_inventory_req_end = null;

	/// <summary>
	/// This is None when idle, and Bag or Garage while that list request is outstanding.
	/// </summary>
	private InventoryCommState inventory_list_comm_state;
	public bool isFinishInventoryReq { get { return this.inventory_list_comm_state == InventoryCommState.None; } }

	private enum InventoryCommState
	{
		None,	// 通信していない.

		Bag,	// ベルト取得中.
		Garage,	// ガレージ取得中.
	}

	public enum InventoryListReqType
	{
		Bag,
		Garage,
		All,
	}


	/// <summary>
	/// Remembered so that the bag response knows whether a garage request must follow.
	/// </summary>
	private InventoryListReqType inventory_list_req_type;

	// 一覧描画時の通信状態.
	private bool is_show_connection_window = false;
	

	// ダーティフラグ.
	public InventoryDirtyFlag dirtyFlag { get; private set; }
	public bool isAnyDirty { get { return ( this.dirtyFlag != InventoryDirtyFlag.None ); } }
	public void AddDirtyFlag( InventoryDirtyFlag _flag )
	{
		// Flags combine with OR, so marking Bag and then Garage keeps both bits set.
		this.dirtyFlag |= _flag;
	}

	void removeDirtyFlag( InventoryDirtyFlag _flag )
	{
		this.dirtyFlag &= ~_flag;
	}

	public bool IsDirty( InventoryDirtyFlag _dirty_flag )
	{
		// Every bit of _dirty_flag must be set, not just one of them.
		return ( this.dirtyFlag & _dirty_flag ) == _dirty_flag;
	}



	public void AddInventoryReqEndEvent( CallbackInventoryReqEnd _event )
	{
		// Handlers are multicast, so adding the same handler twice makes it run twice per
		// completion.
		this.callback_inventory_req_end += _event;
	}

	public void DelInventoryReqEndEvent( CallbackInventoryReqEnd _event )
	{
		if( this.callback_inventory_req_end != null )
		{
			this.callback_inventory_req_end -= _event;
		}
	}


	// ================================================================================
	// コンストラクタ.

	public InventoryCommManager()
	{
		this.inventory_list_comm_state = InventoryCommState.None;
		this.callback_inventory_req_end = null;
	}


	// ================================================================================
	// アイテムList通信関連.
	// ================================================================================

	// ベルト取得.
	private void inventory_bag_list_req()
	{
		// The state is set before sending, so isFinishInventoryReq is false while the request is
		// in flight.
		this.inventory_list_comm_state = InventoryCommState.Bag;
		
		// アイテム一覧要求.
		BagListReq _req = new BagListReq();
		ReqResTimeoutTask.Create( _req, 16, new ReqResTimeoutCallback( inventory_list_res ) );
	}

	// ガレージ取得.
	private void inventory_garage_list_req()
	{
		this.inventory_list_comm_state = InventoryCommState.Garage;
		
		// アイテム一覧要求.
		GarageListReq _req = new GarageListReq();
		ReqResTimeoutTask.Create( _req, 16, new ReqResTimeoutCallback( inventory_list_res ) );
	}
	
	/// ダーティがあるかチェックしてある場合はリクエストを出す.
	public bool InventoryListReqDirty( bool _is_show_connecting_window )
	{
		bool _is_req = false;
		InventoryListReqType _req_type = InventoryListReqType.All;

		// Only the exact values listed here send a request. Any other combination of bits goes to
		// default, and nothing is sent.
		switch( this.dirtyFlag )
		{
		case InventoryDirtyFlag.None:
			_is_req = false;
			break;
		case InventoryDirtyFlag.Bag:
			_is_req = true;
			_req_type = InventoryListReqType.Bag;
			break;
		case InventoryDirtyFlag.Garage:
			_is_req = true;
			_req_type = InventoryListReqType.Garage;
			break;
		case InventoryDirtyFlag.All:
			_is_req = true;
			_req_type = InventoryListReqType.All;
			break;
		default:
			_is_req = false;
			break;
		}

		if( _is_req )
		{
			InventoryListReq( _req_type, _is_show_connecting_window );
		}
		
		// True means a request was sent and the end callback will follow on success or failure.
		return _is_req;
	}

	/// 一覧問い合わせ.
	public void InventoryListReq( InventoryListReqType _req_type, bool _is_show_connecting_window )
	{
		// Loading.
		if( _is_show_connecting_window )
		{
			// Shown before sending; inventory_list_res or inventory_list_req_failed hides it
			// later.
			SingletonMonoBehaviour< UILoadingManager >.Instance.Show();
		}
		this.is_show_connection_window = _is_show_connecting_window;

		this.inventory_list_req_type = _req_type;
		switch( _req_type )
		{
		case InventoryListReqType.Bag:
			this.inventory_bag_list_req();
			break;
		case InventoryListReqType.Garage:
			this.inventory_garage_list_req();
			break;
		// All starts with the bag only; inventory_list_res sends the garage request after the bag
		// data arrives.
		case InventoryListReqType.All:
			this.inventory_bag_list_req();
			break;
		default:
			return;
		}
	}

	// 通信失敗時の後始末.
	private void inventory_list_req_failed()
	{
		// Resets the state so a new list request is allowed. The window is hidden only if this
		// manager showed it and the loading manager is awake. The end callback still fires, so
		// listeners cannot tell failure from success through it alone.
		this.inventory_list_comm_state = InventoryCommState.None;
		if( this.is_show_connection_window && SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			this.is_show_connection_window = false;
		}
		if( null != this.callback_inventory_req_end )
		{
			this.callback_inventory_req_end();
		}
	}

	/// <summary>
	/// On a bad packet the state stays Bag or Garage, the loading window stays
	/// open, and no callback fires.
	/// </summary>
	private void inventory_list_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		// Timeout, an invalid packet code and an error all take the same failure path, while
		// Success falls through to parse the packet.
		switch( _result )
		{
		case ReqResTimeoutResult.Success:
			break;

		case ReqResTimeoutResult.Timeout:
			this.inventory_list_req_failed();
			return;

		case ReqResTimeoutResult.InvalidPacketCode:
		case ReqResTimeoutResult.Error:
			this.inventory_list_req_failed();
			return;
		}

		InventoryListRes _inventory_res = ReqResTimeoutTask.ResponsePacketCast<InventoryListRes>( _packet_res );
		if( _inventory_res == null )
		{
			return;
		}

		// An item parameter is built for every entry, but only the garage branch uses the list;
		// the bag branch passes the whole packet instead.
		List<InventoryItemParameter> _list_item_param = new List<InventoryItemParameter>();
		_inventory_res.ForEach((Geo.Common.Packet.Utility.ItemPacketParameter _item_packet_param) =>
				{
					InventoryItemParameter _result = new InventoryItemParameter( _item_packet_param , _inventory_res.Type );
					_list_item_param.Add( _result );
				} );

		// Reset before the switch; for All, the chained garage request sets it back to Garage.
		this.inventory_list_comm_state = InventoryCommState.None;


		switch (_inventory_res.Type)
		{
		case InventoryType.Bag:
			SingletonDeletable<InventoryDataManager>.Instance.SetInventoryBagData( _inventory_res );
			this.removeDirtyFlag( InventoryDirtyFlag.Bag );

			// For All, the bag data is saved and its flag cleared, then the garage is requested.
			// The early return skips the window hide and callback, so they run once, after the
			// garage response.
			if (this.inventory_list_req_type == InventoryListReqType.All)
			{
				this.inventory_garage_list_req();
				return;
			}
			break;


		case InventoryType.Garage:
			SingletonDeletable<InventoryDataManager>.Instance.SetInventoryGarageData( _list_item_param, _inventory_res.InventoryCapacity );
			this.removeDirtyFlag( InventoryDirtyFlag.Garage );
			break;



		// Reaching here leaves the state at None but neither hides the window nor fires the
		// callback.
		default:
			return;
		}

		if ( this.is_show_connection_window )
		{
			// The window is hidden only when the loading manager is awake; otherwise the flag
			// stays true and a later response tries again.
			if ( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
			{
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
				this.is_show_connection_window = false;
			}
		}

		// ベルト.
		Singleton<ItemBeltManager>.Instance.UpdateItem();

		// Fires after the belt has been refreshed, so listeners see updated belt data.
		if ( null != this.callback_inventory_req_end )
		{
			this.callback_inventory_req_end();
		}

	}

	#region useItemIDReq

	/// アイテム使用Master通信
	public void UseItemMasterIDReq( int _use_master_id, FieldObjectId _userObjectId )
	{
		// During relogin the request is dropped with no callback and no response.
		if( SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState )
		{
			return;
		}

		// Exactly one of the two IDs is set here, and the other is 0; UseItemUniqueIDReq does the
		// reverse.
		UseItemReq _req = new UseItemReq()
		{
			ItemUniqueID = 0,
			ItemMasterID = _use_master_id,
			UserObjectId = _userObjectId,
		};
		// This request shares use_item_res and the single callback_item_use field with the
		// unique-ID request, so whichever response arrives first takes the stored callback.
		ReqResTimeoutTask.Create( _req, 19, new ReqResTimeoutCallback( use_item_res ) );
	}
	#endregion

	#region useItemUniqueIDReq

	/// アイテム使用ユニーク
	System.Action<UseItemRes> callback_item_use = null;
	public void UseItemUniqueIDReq( long _use_unique_id, FieldObjectId _userObjectId, System.Action<UseItemRes> _callback_item_use = null  )
	{
		if (SingletonMonoBehaviour<NetworkManager>.Instance.isReloginState)
		{
			return;
		}

		// Only one callback is held, so a second call before the response replaces the first.
		this.callback_item_use = _callback_item_use;
		UseItemReq _req = new UseItemReq()
		{
			ItemUniqueID = _use_unique_id,
			ItemMasterID = 0,
			UserObjectId = _userObjectId,
		};
		ReqResTimeoutTask.Create( _req, 19, new ReqResTimeoutCallback( use_item_res ) );
	}

	private void use_item_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		// The callback is taken and cleared before any early return, so a failed or timed-out
		// request drops it without calling it.
		System.Action<UseItemRes> callback_item_use = this.callback_item_use;
		this.callback_item_use = null;

		if (ReqResTimeoutResult.Success != _result)
		{
			return;
		}

		// A direct cast throws on a packet of another type; the null check only covers a null
		// packet.
		UseItemRes _res = (UseItemRes)_packet_res;
		if( _res == null )
		{
			return;
		}
		switch (_res.Result)
		{
		case UseItemRes.ResultType.Success:
			on_use_item_success( _res.UsedItemUniqueId, _res.CurrentAmount);
			break;

		case UseItemRes.ResultType.Error_CooldownTime:
			on_use_item_still_has_effect( _res.UsedItemUniqueId );
			break;

		default:
			break;
		}

		// Called for every result code, including the cooldown case, but not on timeout or error.
		if ( null != callback_item_use )
		{
			callback_item_use(_res);
		}
	}

	/// アイテムを使用できたとき.
	void on_use_item_success( long _use_item_unique_id, int _current_amount )
	{
		// Searches the bag only; if the item is not there, nothing changes and the belt is not
		// refreshed.
		InventoryItemParameter _param = SingletonDeletable<InventoryDataManager>.Instance.InventoryItem( InventoryType.Bag, _use_item_unique_id );

		if (null == _param)
		{
			return;
		}


		// Sets the amount to the server's current count instead of subtracting. If the server
		// reports 3, the item shows 3.
		_param.SetAmount(_current_amount);


		Singleton<ItemBeltManager>.Instance.UpdateItem();
	}

	/// アイテムの効果が継続中であるとき.
	void on_use_item_still_has_effect( long _use_item_unique_id )
	{
	}
	#endregion

	#region disposeItemReq
	private void dispose_item_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		DisposeItemRes _res = (DisposeItemRes)_packet_res;
		if( _res == null )
		{
			return;
		}

		if( _res.Result != RequestResult.Success )
		{

		}

	}

	public void DisposeItemReq( InventoryType _inventory_type, long _unique_id, ReqResTimeoutCallback _finish_action )
	{
		DisposeItemReq _req = null;
		// Only Bag and Garage build a request; other types return without sending or calling
		// _finish_action.
		switch( _inventory_type )
		{
		case InventoryType.Bag:
		case InventoryType.Garage:
			_req = new DisposeItemReq( _unique_id, _inventory_type );
			break;
		default:
			return;
		}

		// dispose_item_res runs first, then _finish_action; if _finish_action is null, only the
		// internal handler is kept.
		var _finish_act = new ReqResTimeoutCallback( dispose_item_res ) + _finish_action;
		ReqResTimeoutTask.Create( _req, 20, _finish_act );
	}
	#endregion
	
	#region sellItemReq
	public void SellItemReq( long _unique_id, int _amount, InventoryType _inventory_type, ReqResTimeoutCallback _finish_action )
	{
		// The cast to ushort wraps amounts outside 0 to 65535, so 70000 becomes 4464.
		ShopItemSellReq _req = new ShopItemSellReq( _unique_id, (ushort)_amount, _inventory_type );

		var _finish_act = new ReqResTimeoutCallback( sell_item_res ) + _finish_action;
		ReqResTimeoutTask.Create( _req, 22, _finish_act );
	}

	private void sell_item_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		// This handler casts through ResponsePacketCast, while the dispose, buy and move handlers
		// use a direct cast.
		ShopItemSellRes _res = ReqResTimeoutTask.ResponsePacketCast<ShopItemSellRes>( _packet_res );
		if( _res == null )
		{
			return;
		}

		if( _res.Result != RequestResult.Success )
		{
	
		}

	}
	#endregion

	#region buyItemReq
	public void BuyItemReq( int _shop_id, InventoryType _inventory_type, int _display_id, int _amount, ReqResTimeoutCallback _finish_action )
	{
		ShopItemBuyReq _req = new ShopItemBuyReq( _shop_id, _inventory_type, _display_id, (ushort)_amount );

		var _finish_act = new ReqResTimeoutCallback( buy_item_res ) + _finish_action;
		ReqResTimeoutTask.Create( _req, 21, _finish_act );
	}

	private void buy_item_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		ShopItemBuyRes _res = (ShopItemBuyRes)_packet_res;
		if( _res == null )
		{
			return;
		}

		if( _res.Result != RequestResult.Success )
		{
			
		}
	}

	#endregion

	#region itemMoveReq
	public void PickUpItemReq( long _unique_id, int _amount, ReqResTimeoutCallback _finish_action )
	{
		// Moves from garage to bag; DesipotItemReq builds the opposite move, and both share
		// item_move_res.
		InventoryItemMoveReq _req = InventoryItemMoveReq.FromGarageToBag( _unique_id, (ushort)_amount );

		var _finish_act = new ReqResTimeoutCallback( item_move_res ) + _finish_action;
		ReqResTimeoutTask.Create( _req, 25, _finish_act );
	}

	public void DesipotItemReq( long _unique_id, int _amount, ReqResTimeoutCallback _finish_action )
	{
		InventoryItemMoveReq _req = InventoryItemMoveReq.FromBagToGarage( _unique_id, (ushort)_amount );

		var _finish_act = new ReqResTimeoutCallback( item_move_res ) + _finish_action;
		ReqResTimeoutTask.Create( _req, 25, _finish_act );
	}

	private void item_move_res( ReqResTimeoutResult _result, PacketBase _packet_res )
	{
		InventoryItemMoveRes _res = (InventoryItemMoveRes)_packet_res;
		if( _res == null )
		{
			return;
		}

		if( _res.Result != RequestResult.Success )
		{
			
		}
	}
	#endregion
}
