/*
 * Keeps one equipped-item record per equipment part, keyed by part type, and answers questions
 * about the current loadout. PutOn fills a slot from an inventory item, or with an empty record
 * when the item is null. The indexer hands back the shared invalid record for parts never set, so
 * callers can read isValid without null checks. Slot-cost sums, the aim-zoom test and the
 * unique-id search all read through the indexer or the dictionary. The two predator sub flags are
 * held apart from the items and only affect IsOpenedEquipParts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common;

public class EquipItemCollection : IEquipItemCollection
{
	/// <summary>
	/// Parts that were taken off keep their key with an empty record, so the enumerations below
	/// still include them, with isValid false.
	/// </summary>
	Dictionary<GameParameter.EquipPartsType, EquipItemData> equip_dictionary = new Dictionary<GameParameter.EquipPartsType, EquipItemData>();
	/// <summary>
	/// Set only by SetOpenedPredatorUnits; both start false, so the two predator sub slots report
	/// closed until that call.
	/// </summary>
	bool is_opened_predator_unit_sub1;
	bool is_opened_predator_unit_sub2;

	public EquipItemCollection()
	{
	}

	public IEquipItemSimpleData SimpleData(GameParameter.EquipPartsType _parts_type) { return this[_parts_type]; }

	public EquipItemData this[GameParameter.EquipPartsType _parts_type]
	{
		get
		{
			// A part that was never put on or taken off yields the shared invalid record rather
			// than throwing.
			if (!equip_dictionary.ContainsKey(_parts_type))
				return EquipItemData.InvalidEquipData;
			return equip_dictionary[_parts_type];
		}
	}

	void take_off(GameParameter.EquipPartsType _parts_type)
	{
		// Overwrites rather than removes, so the slot stays listed by GetEquipData and
		// GetEquipDetailData.
		equip_dictionary[_parts_type] = new EquipItemData(_parts_type);
	}

	public void PutOn(GameParameter.EquipPartsType _parts_type, InventoryItemParameter _item_parameter)
	{
		if( _item_parameter==null )
		{ take_off(_parts_type); return; }

		equip_dictionary[_parts_type] = new EquipItemData(_parts_type, _item_parameter);
	}

	/// <summary>
	/// 寄生体(サブ)の装着状態
	/// </summary>
	public void SetOpenedPredatorUnits(bool _is_opened_predator_unit_sub1, bool _is_opened_predator_unit_sub2)
	{
		is_opened_predator_unit_sub1 = _is_opened_predator_unit_sub1;
		is_opened_predator_unit_sub2 = _is_opened_predator_unit_sub2;
	}


	public bool IsOpenedEquipParts(GameParameter.EquipPartsType _parts_type)
	{
		switch(_parts_type)
		{
			case GameParameter.EquipPartsType.PredatorUnitsSub1: return is_opened_predator_unit_sub1;
			case GameParameter.EquipPartsType.PredatorUnitsSub2: return is_opened_predator_unit_sub2;
			
			// Upgrades2 and Upgrades3 always report closed here, while CalcUseUpgradesSlotCost
			// still counts any item stored in them.
			case GameParameter.EquipPartsType.Upgrades2: return false;
			case GameParameter.EquipPartsType.Upgrades3: return false;
		}

		// Every other part, including the main predator slot, counts as open.
		return true;
	}

	/// <summary>
	/// エイムズームモードが可能か
	/// </summary>
	/// <returns></returns>
	public bool CanAimZoomMode()
	{
		EquipItemData sub_weapon = this[GameParameter.EquipPartsType.Guns];
		// An empty Guns slot means no zoom; itemMasterData would be null for it.
		if (!sub_weapon.isValid)
		{
			return false;
		}

		// Only a sniper gun allows aim zoom.
		if (sub_weapon.itemMasterData.ArmsFormCategory == GameParameter.ArmsFormCategory.Sniper)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 寄生体として必要なスロットを計算する。
	/// </summary>
	public int CalcUsePredatorUnitsSlotCost()
	{
		// Empty slots add nothing: main cost 3, Sub1 cost 2 and Sub2 empty give 5. The open flags
		// are not consulted.
		int cost = 0;
		EquipItemData item_data = this[GameParameter.EquipPartsType.PredatorUnits];
		if( item_data.isValid ) cost += item_data.itemMasterData.SlotCost;

		item_data = this[GameParameter.EquipPartsType.PredatorUnitsSub1];
		if (item_data.isValid) cost += item_data.itemMasterData.SlotCost;

		item_data = this[GameParameter.EquipPartsType.PredatorUnitsSub2];
		if (item_data.isValid) cost += item_data.itemMasterData.SlotCost;

		return cost;
	}

	/// <summary>
	/// 拡張チップとして使用しているスロットを計算する。
	/// </summary>
	public int CalcUseUpgradesSlotCost()
	{
		int cost = 0;
		EquipItemData item_data = this[GameParameter.EquipPartsType.Upgrades1];
		if (item_data.isValid) cost += item_data.itemMasterData.SlotCost;

		item_data = this[GameParameter.EquipPartsType.Upgrades2];
		if (item_data.isValid) cost += item_data.itemMasterData.SlotCost;

		item_data = this[GameParameter.EquipPartsType.Upgrades3];
		if (item_data.isValid) cost += item_data.itemMasterData.SlotCost;

		return cost;
	}

	public bool IsSameItemExist(long _unique_id)
	{
		return FindEquipItem(_unique_id).isValid;
	}

	public EquipItemData FindEquipItem(long _unique_id)
	{
		// Linear scan in dictionary enumeration order that returns the first match. An id of 0 can
		// match a taken-off slot, which still reports isValid false.
		Dictionary<GameParameter.EquipPartsType, EquipItemData>.Enumerator i = equip_dictionary.GetEnumerator();
		while (i.MoveNext())
		{
			if (i.Current.Value.itemUniqueId == _unique_id) { return i.Current.Value; }
		}
		return EquipItemData.InvalidEquipData;
	}

	public ReadOnlyCollection<IEquipItemSimpleData> GetEquipData()
	{
		// Both getters build a new list on each call, but the entries are the stored record
		// objects themselves.
		List<IEquipItemSimpleData> lst_equip_item = new List<IEquipItemSimpleData>();
		Dictionary<GameParameter.EquipPartsType, EquipItemData>.Enumerator i = equip_dictionary.GetEnumerator();
		while (i.MoveNext())
		{
			lst_equip_item.Add(i.Current.Value as IEquipItemSimpleData);
		}
		return lst_equip_item.AsReadOnly();
	}

	public ReadOnlyCollection<EquipItemData> GetEquipDetailData()
	{
		List<EquipItemData> lst_equip_item = new List<EquipItemData>();
		Dictionary<GameParameter.EquipPartsType, EquipItemData>.Enumerator i = equip_dictionary.GetEnumerator();
		while (i.MoveNext())
		{
			lst_equip_item.Add(i.Current.Value);
		}
		return lst_equip_item.AsReadOnly();
	}
}
