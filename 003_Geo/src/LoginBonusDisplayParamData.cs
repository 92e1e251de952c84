/*
 * Turns one server campaign record into the data the login bonus windows show. The constructor
 * copies the day, name and type, builds a table key from the bonus type and table id, and gets the
 * campaign length from its start and end dates. It then picks a window type, and from the master
 * table for that key it fills the base-window icons (calendar or two-frame) and the contents icons
 * for the current day. The order is required: windowType must be set before the base icons are
 * built, because that step switches on it. If no table master exists for the key, both icon arrays
 * stay null.
 */
using Geo.Common.Packet;

public class LoginBonusDisplayParamData
{
	public LoginBonusRes.BonusType bonusType
	{
		get;
		private set;
	}

	public LoginBonusUIConnector.WindowType windowType
	{
		get;
		private set;
	}

	public string windowName
	{
		get;
		private set;
	}

	public int tableDay
	{
		get;
		private set;
	}

	public int nextTableDay
	{
		get;
		private set;
	}

	public string windowText
	{
		get;
		private set;
	}

	public LoginBonusIconDisplayParam[] baseWindowIconParams
	{
		get;
		private set;
	}

	public LoginBonusIconDisplayParam[] contentsWindowIconParams
	{
		get;
		private set;
	}

	public LoginBonusDisplayParamData(LoginBonusRes.Campaign _campaign)
	{
		tableDay = _campaign.TableDay;
		windowName = _campaign.CampaignName;
		bonusType = _campaign.BonusType;
		// The same key is passed to each table-master lookup below, so all three steps read one
		// table.
		int table_key = LoginBonusDataManager.toBonusTableKey((int)bonusType, _campaign.TableId);
		// The count includes both ends and ignores time of day. For example, a start on the 1st
		// and an end on the 7th gives 6 + 1 = 7, which selects Calendar7.
		int service_days = (_campaign.EndTime.Date - _campaign.StartTime.Date).Days + 1;
		set_window_type(_campaign.BonusType, service_days);
		set_base_window_icon_params(windowType, table_key, _campaign.RecvMap);
		set_contents_window_icon_params(table_key, tableDay);
	}

	/// <summary>
	/// Only Restticted (fixed-period) bonuses use the campaign length. 7 maps to Calendar7, 14 to Calendar14, and 28–31
	/// to Calendar31. Any other length falls back to Calendar7.
	/// </summary>
	public void set_window_type(LoginBonusRes.BonusType _bonus_type, int _service_days)
	{
		// This initial value is kept for any bonus type the switch does not name.
		LoginBonusUIConnector.WindowType windowType = LoginBonusUIConnector.WindowType.Calendar31;
		switch (_bonus_type)
		{
		case LoginBonusRes.BonusType.Unlimited:
			windowType = LoginBonusUIConnector.WindowType.Cumulative;
			break;
		case LoginBonusRes.BonusType.Every:
			windowType = LoginBonusUIConnector.WindowType.Calendar31;
			break;
		case LoginBonusRes.BonusType.Restticted:
			switch (_service_days)
			{
			case 7:
				windowType = LoginBonusUIConnector.WindowType.Calendar7;
				break;
			case 14:
				windowType = LoginBonusUIConnector.WindowType.Calendar14;
				break;
			case 28:
			case 29:
			case 30:
			case 31:
				windowType = LoginBonusUIConnector.WindowType.Calendar31;
				break;
			default:
				windowType = LoginBonusUIConnector.WindowType.Calendar7;
				break;
			}
			break;
		}
		this.windowType = windowType;
	}

	private void set_base_window_icon_params(LoginBonusUIConnector.WindowType _window_type, int _table_key, int _receive_map)
	{
		switch (_window_type)
		{
		case LoginBonusUIConnector.WindowType.Calendar7:
		case LoginBonusUIConnector.WindowType.Calendar14:
		case LoginBonusUIConnector.WindowType.Calendar31:
			set_base_window_icon_params_calendar(_table_key, tableDay, _receive_map);
			break;
		case LoginBonusUIConnector.WindowType.Cumulative:
			set_base_window_icon_params_2frame(_table_key, tableDay);
			break;
		}
	}

	/// <summary>
	/// Builds one icon for each element of the table. The checked state comes from the receive map,
	/// and the window text and next day come from the current day's element.
	/// </summary>
	private void set_base_window_icon_params_calendar(int _table_id, int _table_pos, int _receive_map)
	{
		LoginBonusIcon.CheckedType[] checked_map = to_cheked_map(_receive_map, _table_pos);
		LoginBonusTableMaster loginBonusTableMaster = MasterDataManager.loginBonusDataManager.FindTableMaster(_table_id);
		// When the master is missing, baseWindowIconParams stays null. The process manager treats
		// that as a failure and closes.
		if (!(loginBonusTableMaster == null))
		{
			LoginBonusTableMaster.Element[] tableDataAll = loginBonusTableMaster.GetTableDataAll();
			if (tableDataAll == null)
			{
				baseWindowIconParams = new LoginBonusIconDisplayParam[0];
				return;
			}
			baseWindowIconParams = new LoginBonusIconDisplayParam[tableDataAll.Length];
			for (int i = 0; i < baseWindowIconParams.Length; i++)
			{
				// Calendar icons show only the element's first master id, with amount 0.
				baseWindowIconParams[i] = new LoginBonusIconDisplayParam(tableDataAll[i].groupIconType, tableDataAll[i].master_ids[0], 0, checked_map[i]);
			}
			LoginBonusTableMaster.Element tableData = loginBonusTableMaster.GetTableData(_table_pos);
			if (tableData != null)
			{
				windowText = tableData.dialogText;
			}
			LoginBonusTableMaster.Element nextTableData = loginBonusTableMaster.GetNextTableData(tableDay);
			if (nextTableData != null)
			{
				nextTableDay = nextTableData.day;
			}
			else
			{
				// A value of -1 means the table has no later day.
				nextTableDay = -1;
			}
		}
	}

	/// <summary>
	/// Cumulative windows always get exactly two slots: slot 0 for today and slot 1 for the next
	/// entry. A slot is left null when its element does not exist.
	/// </summary>
	private void set_base_window_icon_params_2frame(int _table_id, int _table_pos)
	{
		LoginBonusTableMaster loginBonusTableMaster = MasterDataManager.loginBonusDataManager.FindTableMaster(_table_id);
		if (!(loginBonusTableMaster == null))
		{
			LoginBonusTableMaster.Element tableData = loginBonusTableMaster.GetTableData(_table_pos);
			LoginBonusTableMaster.Element nextTableData = loginBonusTableMaster.GetNextTableData(_table_pos);
			baseWindowIconParams = new LoginBonusIconDisplayParam[2];
			if (tableData != null)
			{
				baseWindowIconParams[0] = new LoginBonusIconDisplayParam(tableData.groupIconType, tableData.master_ids[0], 0, LoginBonusIcon.CheckedType.None);
				windowText = tableData.dialogText;
			}
			else
			{
				baseWindowIconParams[0] = null;
				windowText = string.Empty;
			}
			if (nextTableData != null)
			{
				baseWindowIconParams[1] = new LoginBonusIconDisplayParam(nextTableData.groupIconType, nextTableData.master_ids[0], 0, LoginBonusIcon.CheckedType.None);
				nextTableDay = nextTableData.day;
			}
			else
			{
				baseWindowIconParams[1] = null;
				nextTableDay = -1;
			}
		}
	}

	/// <summary>
	/// The contents window lists every reward of the current day, each with its own type, id and
	/// amount. A day missing from the table gives an empty array rather than null.
	/// </summary>
	private void set_contents_window_icon_params(int _table_key, int _table_pos)
	{
		LoginBonusTableMaster loginBonusTableMaster = MasterDataManager.loginBonusDataManager.FindTableMaster(_table_key);
		if (!(loginBonusTableMaster == null))
		{
			LoginBonusTableMaster.Element tableData = loginBonusTableMaster.GetTableData(_table_pos);
			if (tableData == null)
			{
				contentsWindowIconParams = new LoginBonusIconDisplayParam[0];
				return;
			}
			contentsWindowIconParams = new LoginBonusIconDisplayParam[tableData.reward_data_size];
			for (int i = 0; i < tableData.reward_data_size; i++)
			{
				contentsWindowIconParams[i] = new LoginBonusIconDisplayParam(tableData.reward_types[i], tableData.master_ids[i], tableData.amounts[i], LoginBonusIcon.CheckedType.None);
			}
		}
	}

	/// <summary>
	/// Only days before today are marked. Slot i covers day i+1, so with _map_pos 5, slots 0–3 get
	/// marks and slot 4 onward stay None. Every (calendar) bonuses read bit i of the received map, where a set bit
	/// means Checked and a clear bit means OnlyMask. All other types mark every past day as
	/// Checked.
	/// </summary>
	private LoginBonusIcon.CheckedType[] to_cheked_map(int _map, int _map_pos)
	{
		// There are 32 slots, one for each bit of the 32-bit receive map.
		LoginBonusIcon.CheckedType[] checked_map = new LoginBonusIcon.CheckedType[32];
		for (int i = 0; i < checked_map.Length; i++)
		{
			// With _map_pos 0 or 1, the limit is negative or zero, so every slot stays None.
			if (i > _map_pos - 2)
			{
				checked_map[i] = LoginBonusIcon.CheckedType.None;
				continue;
			}
			switch (bonusType)
			{
			default:
				checked_map[i] = LoginBonusIcon.CheckedType.Checked;
				break;
			case LoginBonusRes.BonusType.Every:
			{
				// For example, with _map 0b101, slots 0 and 2 are Checked and slot 1 is OnlyMask,
				// as long as they are past days.
				if (((uint)_map & (uint)(1 << i)) != 0)
				{
					checked_map[i] = LoginBonusIcon.CheckedType.Checked;
				}
				else
				{
					checked_map[i] = LoginBonusIcon.CheckedType.OnlyMask;
				}
				break;
			}
			}
		}
		return checked_map;
	}
}
