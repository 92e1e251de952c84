/*
 * Holds one entry of the learned-factor list: the tree place, its learned skills as name and level
 * pairs, and the layout values that LearnedSkillGroup.CalclateTotalHeight fills in. An entry
 * flagged as a dummy only reserves height.
 */
using UnityEngine;
using System.Collections.Generic;

public class LearnedSkillListData {
	public class ItemData {
		public ItemData(string _skill_name, int _skill_level) {
			skillName	= _skill_name;
			skillLevel	= _skill_level;
		}
		public string skillName { get; private set; }
		public int skillLevel { get; private set; }
	}

	public LearnedSkillListData(FactorTreePlaceMaster _master, bool _is_clear_dummy) {
		placeMaster		= _master;
		isClearDummyUI	= _is_clear_dummy;
	}

	public FactorTreePlaceMaster placeMaster { get; private set; }
	public SkillTreeID skillTreeID {
		get {
			// Falls back to a SkillTreeID built from 0 when there is no place master.
			if(null == placeMaster) { return new SkillTreeID(0); }
			return placeMaster.FactorTreeId;
		}
	}
	public float scrollHeight { get; private set; }
	public bool isClearDummyUI { get; private set; }
	public float dummyHeight { get; private set; }

	List<ItemData> list_item = new List<ItemData>();

	/// <summary>
	/// Each read copies the list into a new array.
	/// </summary>
	public ItemData[] arrayItemData { get { return list_item.ToArray(); } }
	public int currentItemCount { get { return list_item.Count; } }

	public void AddItemData(ItemData _item) {
		list_item.Add(_item);
	}

	/// <summary>
	/// Start offset of this entry within the whole scroll content, set during layout.
	/// </summary>
	public void SetHeightPosition(float _height) {
		scrollHeight = _height;
	}

	public void SetDummyheight(float _dummy_height) {
		dummyHeight = _dummy_height;
	}
}
