/*
 * Lightweight loadout keyed by part type that stores only a master id and a broken flag per slot
 * instead of an inventory item. Lookups go through SimpleData, which substitutes the shared
 * invalid record for unknown parts, so IsBroken and OnBroken never see null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common;

public class EquipItemSimpleCollection : IEquipItemCollection  , IEquipItemSimpleCollection
{
	Dictionary<GameParameter.EquipPartsType, EquipItemSimpleData> equip_dictionary = new Dictionary<GameParameter.EquipPartsType, EquipItemSimpleData>();

	public EquipItemSimpleCollection()
	{
	}

	public IEquipItemSimpleData SimpleData(GameParameter.EquipPartsType _parts_type)
	{
		if (!equip_dictionary.ContainsKey(_parts_type))
			return EquipItemSimpleData.InvalidSimpleEquipData;
		return equip_dictionary[_parts_type];
	}

	public void PutOn(GameParameter.EquipPartsType _parts_type, int _item_master_id, bool _is_broken)
	{
		// Always replaces the slot with a fresh record, so breakage marked on the old record no
		// longer shows.
		equip_dictionary[_parts_type] = new EquipItemSimpleData(_parts_type, _item_master_id, _is_broken);
	}

	public bool IsBroken(GameParameter.EquipPartsType _parts_type)
	{
		// A part never put on reads as broken, because the invalid record reports isBroken true.
		return SimpleData(_parts_type).isBroken;
	}

	public void OnBroken(GameParameter.EquipPartsType _parts_type)
	{
		// Has no effect for an unset part, since the invalid record ignores OnBroken.
		SimpleData(_parts_type).OnBroken();
	}

	public ReadOnlyCollection<IEquipItemSimpleData> GetEquipData()
	{
		List<IEquipItemSimpleData> lst_equip_item = new List<IEquipItemSimpleData>();
		Dictionary<GameParameter.EquipPartsType, EquipItemSimpleData>.Enumerator enumerator = equip_dictionary.GetEnumerator();
		while (enumerator.MoveNext())
		{
			lst_equip_item.Add(enumerator.Current.Value);
		}
		return lst_equip_item.AsReadOnly();
	}


}
