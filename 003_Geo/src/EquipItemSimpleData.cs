/*
 * Equipped-part record built from a master id and a broken flag, validated by looking the id up in
 * the item master data.
 */
using Geo.Common;

 /// <summary>
 /// インゲームプレイヤーに装着する武器やパーツの情報(簡易化版)
 /// </summary>
 public class EquipItemSimpleData : IEquipItemSimpleData
{
	public static readonly EquipItemSimpleData InvalidSimpleEquipData = new EquipItemSimpleData();

	bool is_broken;

	private EquipItemSimpleData()
	{
		partsType = GameParameter.EquipPartsType.MAX;
	}

	public EquipItemSimpleData(GameParameter.EquipPartsType _parts_type, int _item_master_id, bool _is_broken)
	{
		partsType = _parts_type; 
		// If this lookup yields null, the record is invalid: itemMasterId reads 0 and isBroken
		// reads true.
		itemMasterData = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);
		is_broken = _is_broken;
	}

	public bool isValid { get { return !(null == itemMasterData); } }

	public int itemMasterId { get { return isValid ? itemMasterData.ItemMasterID : 0; } }

	public ItemMasterData itemMasterData { get; private set; }

	public GameParameter.EquipPartsType partsType { get; protected set; }

	public bool isBroken { get { return isValid ? is_broken : true; } }

	public void OnBroken()
	{
		if (!isValid) { return; }
		// Only this record's own flag changes.
		is_broken = true;
	}


}
