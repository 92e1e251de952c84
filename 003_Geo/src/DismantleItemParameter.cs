/*
 * Pairs an item master ID with a rate, and links the matching item master record when Attach is
 * called. isValid reports whether that link succeeded.
 */
using Geo;
using Geo.MasterData;

public class DismantleItemParameter
{
	public readonly int ItemMasterId;
	public readonly float GetRate;

	public DismantleItemParameter( int _item_master_id, ushort _get_rate_percentage )
	{
		this.ItemMasterId = _item_master_id;
		// The raw value is divided by 10000, so 2500 becomes 0.25 and 10000 becomes 1.0.
		this.GetRate = _get_rate_percentage / 10000f;
		this.isCampaign = false;
	}

	// --------------------------------------------------
	// 解析済みMasterDataの参照.

	public ItemMasterData itemMaster { get; private set; }

	/// <summary>
	/// Stays false until Attach runs, and also when the ID has no item master.
	/// </summary>
	public bool isValid
	{
		get
		{
			return ( null != this.itemMaster );
		}
	}

	public bool isCampaign { get; private set; }

	// --------------------------------------------------
	// 解析処理.

	internal void Attach()
	{
		// Item.
		this.itemMaster = Singleton< ItemMasterDataManager >.Instance.Find( this.ItemMasterId );
		if( this.itemMaster == null )
		{
		}

	}

}
