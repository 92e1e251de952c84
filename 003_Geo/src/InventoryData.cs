/*
 * Holds one inventory's item list and capacity. It offers lookup by unique ID, totals by master
 * ID, and a filter for items whose skill collection reports overflow. SetInventoryData replaces
 * the whole list, and every lookup is a linear search.
 */
using System.Collections.Generic;


public class InventoryData
{
	// 現在の所持アイテム.
	private List<InventoryItemParameter> list_item;

	public InventoryData()
	{
		this.list_item = new List<InventoryItemParameter>();
	}

	public int maxCount { get; private set; }

	public int Amount { get { return this.list_item.Count; } }

	/// <summary>
	/// maxCount starts at 0, so before SetInventoryMaxCount is called an inventory reports full
	/// even when empty.
	/// </summary>
	public bool isMax { get { return this.Amount >= maxCount ? true : false; } }

	/// <summary>アイテムの数を増やす.</summary>
	/// <param name="_unique_id">指定ユニークIDのアイテムの数を増やす.</param>
	/// <param name="_add_amount">増やす個数.</param>
	/// <returns>増やした後の個数を返す(アイテムがない場合は0を返す).</returns>
	public int AddItemAmount( long _unique_id, int _add_amount )
	{
		InventoryItemParameter _param = this.InventoryItem( _unique_id );
		if( null == _param )
		{
			return 0;
		}
		
		// Returns the amount after adding. The 0 returned for a missing item looks the same as an
		// item whose amount ends at 0.
		_param.AddAmount( _add_amount );
		return _param.Amount;
	}

	/// <summary>指定ユニークIDのアイテム情報を削除する.</summary>
	public void RemoveItem( long _unique_id )
	{
		InventoryItemParameter _param = this.InventoryItem( _unique_id );
		if( null == _param )
		{
			return;
		}
		this.list_item.Remove( _param );
	}

	public InventoryItemParameter InventoryItem( long _unique_id )
	{
		// Returns the first match in list order, so among duplicate unique IDs the earliest wins.
		InventoryItemParameter _find_param = this.list_item.Find(( InventoryItemParameter _param ) =>
		{
			return _param.uniqueID == _unique_id;
		} );

		if( null == _find_param )
		{
			return null;
		}
		return _find_param;
	}


#region api

	/// <summary>
	/// Returns a new array each call; changing it does not change the stored list.
	/// </summary>
	public InventoryItemParameter[] arrayItem { get { return this.list_item == null ? null : this.list_item.ToArray( ); } }

#endregion

#region set
	public void SetInventoryData( List<InventoryItemParameter> _list_item )
	{
		// Stores the caller's list itself, so later changes made through either reference show in
		// both.
		this.list_item = _list_item;
	}


	public void SetInventoryMaxCount( int _max_count )
	{
		this.maxCount = _max_count;
	}
#endregion




	/// <summary>指定のItemIDアイテムを所持数の合計数を算出.</summary>
	///	<returns>所持している個数(1つも所持していない場合は0).</returns>
	public int GetInventoryHasAmount( int _master_id )
	{
		// FindAll returns an empty list rather than null, so the result is a plain sum. Two stacks
		// of 3 and 5 give 8.
		List<InventoryItemParameter> _item_param_list = this.list_item.FindAll((InventoryItemParameter _param) =>
		{
			return (_param.masterID == _master_id);
		});

		if (null == _item_param_list)
		{
			return 0;
		}

		int amount = 0;
		for (int i = 0; i < _item_param_list.Count; ++i)
		{
			InventoryItemParameter _item = _item_param_list[i];

			amount += _item.Amount;
		}

		return amount;
	}

    /// <summary>
    /// スキルスロットが満杯の武器とジャマーを返す
    /// </summary>
    public List<InventoryItemParameter> GetOverflowArmsSkillItems()
    {
        var results = new List<InventoryItemParameter>();
        for (var i = 0; i < list_item.Count; ++i)
        {
            var item = list_item[i];
            var collection = item.armsSkillCollection;
            // Items with no skill collection are skipped rather than counted.
            if (collection == null)
            {
                continue;
            }
            if (collection.IsOverflowArmsSkills())
            {
                results.Add(item);
            }
        }
        return results;
    }
}
