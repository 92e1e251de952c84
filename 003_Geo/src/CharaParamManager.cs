/*
 * Holds one CharaParam per character slot in a list and tracks which slot is selected. The list
 * starts empty in Awake. InitializeCharaParamCapacity replaces the list with fresh entries, while
 * RefreshCharaParamCapacity only appends entries up to a new size and keeps the existing ones.
 * Every indexed access goes through check_index, so an out-of-range slot reads as null or 0 and
 * writes to it are dropped.
 */
using System.Collections.Generic;

public class CharaParamManager : SingletonDeletableMonoBehaviour<CharaParamManager>
{
	public const int INVALID_SLOT_INDEX = -1;
	public CharaParam charaParam
	{
		get
		{
			if (this.check_index(this.select_slot_index))
			{
				return this.character_parameters[this.select_slot_index];
			}
			return null;
		}
	}
	public int selectPlayerID
	{
		get
		{
			if (!this.check_index(this.select_slot_index))
			{
				return 0;
			}
			if (this.character_parameters[this.select_slot_index] == null)
			{
				return 0;
			}
			return this.character_parameters[this.select_slot_index].playerId;
		}
	}
	/// <summary>
	/// Counts only slots that are not null and have a positive playerId; for example, slots holding
	/// ids 5, 0 and null give a count of 1.
	/// </summary>
	public int PlayerAllCount
	{
		get
		{
			int count = 0;
			foreach (CharaParam current in this.character_parameters)
			{
				if (current == null)
				{
					continue;
				}
				if (current.playerId <= 0)
				{
					continue;
				}
				count++;
			}
			return count;
		}
	}
	public int PlayerCapacity
	{
		get
		{
			return this.character_parameters.Count;
		}
	}
	private List<CharaParam> character_parameters = new List<CharaParam>();
	private int select_slot_index;
	private void Awake()
	{
		base.SetParent("CharaSelectSceneManager");
		this.InitializeCharaParamCapacity(0);
		this.select_slot_index = 0;
	}
	public void InitializeCharaParamCapacity(int _slot_capacity)
	{
		this.character_parameters = new List<CharaParam>();
		for (int i = 0; i < _slot_capacity; i++)
		{
			this.character_parameters.Add(new CharaParam());
		}
	}
	/// <summary>
	/// Growing from 2 to 4 appends new entries at indexes 2 and 3; a size equal to or smaller than
	/// the current count leaves the list unchanged.
	/// </summary>
	public void RefreshCharaParamCapacity(int _slot_capacity)
	{
		if (this.character_parameters.Count >= _slot_capacity)
		{
			return;
		}
		for (int i = this.character_parameters.Count; i < _slot_capacity; i++)
		{
			this.character_parameters.Add(new CharaParam());
		}
	}
	public CharaParam GetParam(int _id)
	{
		if (this.check_index(_id))
		{
			return this.character_parameters[_id];
		}
		return null;
	}
	public void SetParam(int _id, CharaParam _param)
	{
		if (this.check_index(_id))
		{
			this.character_parameters[_id] = _param;
		}
	}
	/// <summary>
	/// A null param is ignored, so this cannot clear a slot, while SetParam can.
	/// </summary>
	public void SetParamSelectSlot(CharaParam _param)
	{
		if (_param == null)
		{
			return;
		}
		if (this.check_index(this.select_slot_index))
		{
			this.character_parameters[this.select_slot_index] = _param;
		}
	}
	/// <summary>
	/// No range check is done here; an out-of-range index makes charaParam return null and
	/// selectPlayerID return 0.
	/// </summary>
	public void SetSelectSlotIndex(int _select_index)
	{
		this.select_slot_index = _select_index;
	}
	/// <summary>
	/// Returns the first slot whose playerId matches, or -1 (INVALID_SLOT_INDEX) when no slot
	/// matches.
	/// </summary>
	public int GetSelectSlotFromPlayerID(int _player_id)
	{
		for (int i = 0; i < this.character_parameters.Count; i++)
		{
			CharaParam charaParam = this.character_parameters[i];
			if (charaParam == null)
			{
				continue;
			}
			if (_player_id != charaParam.playerId)
			{
				continue;
			}
			return i;
		}
		return -1;
	}
	private bool check_index(int _id)
	{
		return _id >= 0 && _id < this.character_parameters.Count;
	}
}
