/*
 * Holds the player's two item containers, bag and garage, as InventoryData objects created in the
 * constructor and never reassigned, and answers queries about them. Server inventory responses
 * enter through SetInventoryBagData, which rebuilds the bag's item list and reuses item objects it
 * already holds. The garage is replaced from a list the caller has already built. Most queries
 * pass the InventoryType through inventory_data and fall back to 0, false or null for types other
 * than Bag and Garage. Stack-capacity checks combine the container's full flag with the count
 * already held of one master id, and equipment lookups always go to the bag.
 */
#define DEBUG_LOG_WRITE

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 所持情報データマネージャ
/// </summary>
public class InventoryDataManager : SingletonDeletable<InventoryDataManager>
{
	#region メンバー

	/// <summary>
	/// Predicate for the search overload of GetInventoryArrayData; returning false leaves the item
	/// out of the result.
	/// </summary>
	public delegate bool DelegateInventoryItemParameterConditions( InventoryItemParameter _param );

	/// <summary>
	/// Only the constructor assigns these two fields, so they are non-null for the manager's whole
	/// life.
	/// </summary>
	InventoryData	inventory_bag;
	InventoryData	inventory_garage;

	#endregion
	
	#region プロパティ

	#endregion
	
	#region public メソッド

	public InventoryDataManager()
	{
		inventory_bag = new InventoryData();
		inventory_garage = new InventoryData();
	}

	/// <summary>
	/// 所持情報セット
	/// </summary>
	public void SetInventoryBagData( Geo.Common.Packet.InventoryListRes _inventory_list_res )
	{
		// The capacity from the response is applied before the items, on both the empty-bag and
		// the update path.
		inventory_bag.SetInventoryMaxCount( _inventory_list_res.InventoryCapacity );

		// An empty bag has no objects to reuse, so every packet entry becomes a new
		// InventoryItemParameter.
		if( inventory_bag.Amount <= 0 )
		{
			// 全データAdd
			List<InventoryItemParameter>	list_item_param = new List<InventoryItemParameter>();

			_inventory_list_res.ForEach( ( _item_packet_param ) =>
			{
				InventoryItemParameter		param = new InventoryItemParameter( _item_packet_param, _inventory_list_res.Type );
				list_item_param.Add( param );
			} );

			inventory_bag.SetInventoryData( list_item_param );
		}
		else
		{
			// 既存アイテムはサーバーのデータで差分更新する
			List<InventoryItemParameter>	list_item_param = new List<InventoryItemParameter>();
			_inventory_list_res.ForEach( ( _item_packet_param ) =>
			{
				// Matching is by unique id; updating the found object in place keeps any reference
				// already handed out to it current.
				InventoryItemParameter	param = inventory_bag.InventoryItem( _item_packet_param.ItemUniqueID );
				if( param != null )
				{
					// 存在するItemならサーバーからのパラメーターを上書き
					param.OverwriteParameter( _item_packet_param );
				}
				else
				{
					// 新規Item
					param = new InventoryItemParameter( _item_packet_param, _inventory_list_res.Type );
				}

				list_item_param.Add( param );
			} );

			// The new list holds exactly the response's items in response order, so the bag
			// follows the server; matched items keep their object identity.
			inventory_bag.SetInventoryData( list_item_param );
		}
	}

	/// <summary>
	/// 倉庫所持情報セット
	/// </summary>
	public void SetInventoryGarageData( List<InventoryItemParameter> _list_item, int _max_inventory_count )
	{
		// The caller supplies ready-built items, which are stored as given; capacity is set after
		// the items here, the reverse of the bag path.
		inventory_garage.SetInventoryData( _list_item );
		inventory_garage.SetInventoryMaxCount( _max_inventory_count );
	}

	/// <summary>
	/// 所持データを取得
	/// </summary>
	public InventoryItemParameter[] GetInventoryArrayData( Geo.Common.GameParameter.InventoryType _type )
	{
		// Returns the container's own array, not a copy; a type other than Bag or Garage yields
		// null.
		InventoryItemParameter[]	array = null;

		// データ配列を返す
		switch( _type )
		{
		case Geo.Common.GameParameter.InventoryType.Bag:
			array = inventory_bag.arrayItem;
			break;

		case Geo.Common.GameParameter.InventoryType.Garage:
			array = inventory_garage.arrayItem;
			break;
		}

		return array;
	}

	/// <summary>
	/// 所持アイテム取得
	/// </summary>
	public InventoryItemParameter[] GetInventoryArrayData( Geo.Common.GameParameter.InventoryType _type, ItemCategoryType _category_type )
	{
		// _type must be Bag or Garage, because for any other type this array is null and
		// array.Length throws.
		InventoryItemParameter[]	array = GetInventoryArrayData( _type );

		List<InventoryItemParameter>	list = new List<InventoryItemParameter>();
		for( int i=0 ; i<array.Length ; i++ )
		{
			InventoryItemParameter		param = array[ i ];

			// カテゴリフィルタリング
			ItemCategoryType	category = ItemCategory.ConvertCategoryType( param.masterID );
			// ItemCategoryType.All turns the filter off and returns every item.
			if( _category_type != ItemCategoryType.All && category != _category_type )
				continue;

			list.Add( param );
		}

		// The result is a new array, but its elements are the same objects the container holds, so
		// changing them changes the inventory.
		return list.ToArray();
	}

	/// <summary>
	/// アイテムインベントリアイテム検索
	/// </summary>
	public InventoryItemParameter[] GetInventoryArrayData( Geo.Common.GameParameter.InventoryType _type, DelegateInventoryItemParameterConditions _conditions  )
	{
		InventoryItemParameter[]	array = GetInventoryArrayData( _type );
		
		List<InventoryItemParameter>	list = new List<InventoryItemParameter>();
		for( int i=0 ; i<array.Length ; i++ )
		{
			InventoryItemParameter		param = array[ i ];
			// Container order is kept; _conditions must be non-null since it is called for every
			// item.
			if( !_conditions( param ) )
				continue;
			
			list.Add( param );
		}
		
		return list.ToArray();
	}

	/// <summary>
	/// The shared mapping from InventoryType to container for the accessors below; returning null
	/// lets each caller choose its own fallback.
	/// </summary>
	private InventoryData inventory_data( Geo.Common.GameParameter.InventoryType _type )
	{
		switch( _type )
		{
		case Geo.Common.GameParameter.InventoryType.Bag:
			return inventory_bag;

		case Geo.Common.GameParameter.InventoryType.Garage:
			return inventory_garage;
		}

		return null;
	}

	/// <summary>
	/// インベントリ最大数取得
	/// </summary>
	public int InventoryMaxCount( Geo.Common.GameParameter.InventoryType _type )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return 0;
		return data.maxCount;
	}

	/// <summary>
	/// 現在のインベントリ数取得
	/// </summary>
	public int InventoryAmount( Geo.Common.GameParameter.InventoryType _type )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return 0;
		return data.Amount;
	}

	/// <summary>
	/// インベントリ最大数設定
	/// </summary>
	public void SetInventoryMaxCount( Geo.Common.GameParameter.InventoryType _type, int _count )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return;

		data.SetInventoryMaxCount( _count );
	}

	/// <summary>
	/// インベントリデータを持っているか
	/// </summary>
	public bool HasInventoryData( Geo.Common.GameParameter.InventoryType _type )
	{
		switch( _type )
		{
		case Geo.Common.GameParameter.InventoryType.Bag:
			// Reports whether the container object exists, not whether it holds any items, so for
			// Bag and Garage this is true whenever the manager exists.
			return ( inventory_bag == null ) ? false : true;

		case Geo.Common.GameParameter.InventoryType.Garage:
			return ( inventory_garage == null ) ? false : true;
		}

		return false;
	}

	/// <summary>
	/// インベントリは満杯か
	/// </summary>
	public bool IsMaxInventory( Geo.Common.GameParameter.InventoryType _type )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return false;
		return data.isMax;
	}
	
	/// <summary>
	/// 所持数を取得
	/// </summary>
	/// <returns>アイテムの所持数</returns>
	public int GetInventoryHasAmount( Geo.Common.GameParameter.InventoryType _type, int _master_id )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return 0;
		return data.GetInventoryHasAmount( _master_id );
	}

	/// <summary>
	/// 所持Inventory情報取得
	/// </summary>
	public InventoryItemParameter InventoryItem( Geo.Common.GameParameter.InventoryType _type, long _unique_id )
	{
		InventoryData	data = inventory_data( _type );
		if( data == null )
			return null;

		return data.InventoryItem( _unique_id );
	}

	/// <summary>
	/// アイテムインベントリ追加が可能か
	/// </summary>
	/// <returns><c>true</c> 追加できる, <c>false</c> 追加できない。</returns>
	public bool CanAddInventory( Geo.Common.GameParameter.InventoryType _type, int _master_id, int _max_amount )
	{
		// インベントリが満杯じゃない。
		if( !IsMaxInventory(_type) )
			return true;
		
		// マスター情報取得
		ItemMasterData	master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		// The master entry is only checked for existence; once the inventory is full, an unknown
		// master id reports false.
		if( master == null )
			return false;

		// 指定アイテムが何登録されているか
		int		amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( _type, _master_id );

		// MaxStackの倍数で配置場所を考慮しなければ追加できない
		if( (amount % _max_amount) == 0 )
			return false;
		
		// Example for a full inventory with _max_amount 5: 12 held gives 12 % 5 = 2, so a partly
		// filled stack has room and this returns true. 10 held gives 0, every stack is full, and
		// it returns false. _max_amount must be nonzero because it is the divisor.
		return true;
	}

	/// <summary>
	/// 指定アイテムがインベントリに何個追加可能か
	/// </summary>
	public int CanAddItemInventoryAmount( Geo.Common.GameParameter.InventoryType _type, int _master_id, int _max_amount )
	{
		// インベントリが満杯じゃない。
		if( !IsMaxInventory(_type) )
			return _max_amount;
		
		// マスター情報取得
		ItemMasterData	master = Singleton<ItemMasterDataManager>.Instance.Find( _master_id );
		// When the inventory is not full, a whole _max_amount is allowed without any master
		// lookup. Once it is full, an unknown master id allows nothing.
		if( master == null )
			return 0;
		
		// 指定アイテムが何登録されているか
		int		amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( _type, _master_id );
		
		// MaxStackの倍数で配置場所を考慮しなければ追加できない
		int		remainder = ( amount % _max_amount );
		
		// With the inventory full only the gap in the last stack is left. For example, 12 held
		// with a stack of 5 gives 5 - 2 = 3. When the stacks are exactly full the remainder is 0
		// and this returns 0.
		if( remainder == 0 )
			return 0;
		return _max_amount - remainder;
	}

	/// <summary>
	/// 装備アイテムのInventory情報取得
	/// </summary>
	private InventoryItemParameter equip_inventory_data( Geo.Common.GameParameter.EquipPartsType _equip_parts_type )
	{
		// Bag固定
		long		equip_unique_id = SingletonMonoBehaviour<GameManager>.Instance.GetEquipUniqueID( _equip_parts_type );

		// Equipment is looked up only in the bag, by the unique id that GameManager reports for
		// the part; the result is null if the bag has no item with that id.
		return InventoryItem( Geo.Common.GameParameter.InventoryType.Bag, equip_unique_id );
	}

	/// <summary>
	/// 装備アイテムが壊れているか
	/// </summary>
	public bool IsArmsBroke( Geo.Common.GameParameter.EquipPartsType _equip_parts_type )
	{
		// An equipped item missing from the bag counts as not broken.
		InventoryItemParameter		param = equip_inventory_data( _equip_parts_type );
		if( param == null )
			return false;

		return param.isArmsBroke;
	}

	/// <summary>
	/// 指定武器アイテムを破壊
	/// </summary>
	public void ArmsBreak( Geo.Common.GameParameter.EquipPartsType _equip_parts_type )
	{
		InventoryItemParameter		param = equip_inventory_data( _equip_parts_type );
		if( param == null )
			return;

		param.ArmsBreak();
	}

	/// <summary>
	/// ARMSスキルが上限を超えたアイテムを取得
	/// </summary>
	public List<InventoryItemParameter> GetOverflowArmsSkillItems()
	{
		List<InventoryItemParameter>	list = new List<InventoryItemParameter>();

		// Bag results come first, then garage results.
		list.AddRange( inventory_bag.GetOverflowArmsSkillItems() );
		list.AddRange( inventory_garage.GetOverflowArmsSkillItems() );

		return list;
	}

	/// <summary>
	/// The same mapping the packet constructor of InventoryItemParameter uses; any other type maps
	/// to ItemInventoryType.None.
	/// </summary>
	public static ItemInventoryType ConvertInventoryTypeToItemInventoryType( Geo.Common.GameParameter.InventoryType _inventory_type )
	{
		switch( _inventory_type )
		{
		case Geo.Common.GameParameter.InventoryType.Bag:
			return ItemInventoryType.Bag;

		case Geo.Common.GameParameter.InventoryType.Garage:
			return ItemInventoryType.Garage;
		}

		return ItemInventoryType.None;
	}
	
	#endregion
}
