/*
 * Wraps one inventory item equipped in one part slot; a record with no item stands for an empty
 * slot.
 */
using Geo.Common;

/// <summary>
/// インゲームプレイヤーに装着する武器やパーツの情報
/// </summary>
public class EquipItemData : IEquipItemSimpleData
{
	/// <summary>
	/// Shared empty record with partsType MAX, returned for parts a collection has never set.
	/// </summary>
	public static readonly EquipItemData InvalidEquipData = new EquipItemData();
	public InventoryItemParameter itemParameter { get; private set; }
	
	private EquipItemData()
	{
		partsType = GameParameter.EquipPartsType.MAX;
	}

	public EquipItemData(GameParameter.EquipPartsType _parts_type)
	{
		partsType = _parts_type;
	}

	public EquipItemData(GameParameter.EquipPartsType _parts_type, InventoryItemParameter _item_parameter)
	{
		partsType = _parts_type;
		itemParameter = _item_parameter;
	}
	/// <summary>
	/// All item accessors key off this: without an item they return 0, null, or broken = true.
	/// </summary>
	public bool isValid { get { return !(null == itemParameter); } }

	public long itemUniqueId { get { return isValid ? itemParameter.uniqueID : 0; } }

	public int itemMasterId { get { return isValid ? itemParameter.masterID : 0; } }

	public ItemMasterData itemMasterData { get { return isValid ? itemParameter.masterData : null; } }

	public GameParameter.EquipPartsType partsType { get; private set; }

	public bool isBroken { get { return isValid ? itemParameter.isArmsBroke : true; } }

	public void OnBroken()
	{
		if (!isValid) { return; }
		// Breaking is delegated to the inventory item itself.
		itemParameter.ArmsBreak();
	}
}
