/*
 * Turns the rows of one login bonus table into per-day Elements keyed by day number. Each row's
 * reward slots are converted into icon types, ids and amounts. Each Element also records the day
 * of the row that follows it in the input, so GetNextTableData walks the table in the order the
 * rows arrived.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusTableMaster
{
	////////////////////////////////////////////////////////////
	// データ要素.
	
	public class Element
	{
		public int	day;				// 日付.
		public int	next_day;			// 次の日付.
		/// <summary>
		/// Set to Container when a second reward type is present; otherwise it is the icon of the
		/// first reward alone.
		/// </summary>
		public LoginBonusIcon.IconType groupIconType;	// 報酬アイコンの種類 押し寿司の場合があるためGroup.
		public string dialogText;		// 連続何日目のダイアログに表示されるテキスト.
		/// <summary>
		/// Counts reward types up to the first zero, not every non-zero slot, so types 1, 0, 3 give
		/// a size of 1. The four arrays below are filled for every slot, whatever this count is.
		/// </summary>
		public int reward_data_size;	// 報酬種類の数.
		
		public LoginBonusIcon.IconType[] reward_types = new LoginBonusIcon.IconType[4];	// 4つまで設定できる.
		public int[] master_ids = new int[4];	// 4つまで設定できる.
		public int[] amounts = new int[4];		// 4つまで設定できる.
		
		public Element(Geo.MasterData.LoginBonusData _data, int _next_day)
		{
			this.day = _data.Day;
			this.next_day = _next_day;
			
			this.groupIconType = this.to_group_icon_type(_data.RewardType01, _data.RewardType02);
			this.reward_data_size = this.get_reward_data_size(_data);
			this.dialogText = _data.DialogText;
			
			this.reward_types[0] = this.to_single_icon_type(_data.RewardType01);
			this.master_ids[0] = _data.ItemId01;
			this.amounts[0] = _data.NumberOf01;
			
			this.reward_types[1] = this.to_single_icon_type(_data.RewardType02);
			this.master_ids[1] = _data.ItemId02;
			this.amounts[1] = _data.NumberOf02;
			
			this.reward_types[2] = this.to_single_icon_type(_data.RewardType03);
			this.master_ids[2] = _data.ItemId03;
			this.amounts[2] = _data.NumberOf03;
			
			this.reward_types[3] = this.to_single_icon_type(_data.RewardType04);
			this.master_ids[3] = _data.ItemId04;
			this.amounts[3] = _data.NumberOf04;
		}
		
		/////////////////////////////////////////////////////
		// 変更系.
		
		// 報酬のアイコン種類を取得する.
		
		private LoginBonusIcon.IconType to_group_icon_type(int _type01, int _type02)
		{
			LoginBonusIcon.IconType icon_type = LoginBonusIcon.IconType.None;

			// 設定されている種類の数から判断する.

			if (_type02 != 0)
			{
				// メインフェースコインの種類は複数ある場合があるので2つ以上あったら押し寿司.
				icon_type = LoginBonusIcon.IconType.Container;
			}
			else
			{
				icon_type = this.to_single_icon_type(_type01);
			}

			return icon_type;
		}

		private LoginBonusIcon.IconType to_single_icon_type(int _type)
		{
			LoginBonusIcon.IconType icon_type = LoginBonusIcon.IconType.None;
			
			// Type codes 1, 2 and 3 map to OracleQube, FC and Item. Any other code, including 0,
			// gives None.
			switch (_type)
			{
				case 1:		icon_type = LoginBonusIcon.IconType.OracleQube;	break;	// オラクルキューブ.
				case 2:		icon_type = LoginBonusIcon.IconType.FC;			break;	// メインフェースコイン.
				case 3:		icon_type = LoginBonusIcon.IconType.Item;		break;	// アイテム.
				default:																// その他.
				break;
			}
			
			return icon_type;
		}

		private int get_reward_data_size(Geo.MasterData.LoginBonusData _data)
		{
			if (_data.RewardType01 == 0)
			{
				// 0だったら数は無し.

				return 0;
			}
			else if (_data.RewardType02 == 0)
			{
				// 2番目が無ければ1.

				return 1;
			}
			else if (_data.RewardType03 == 0)
			{
				// 3番目が無ければ2.

				return 2;
			}
			else if (_data.RewardType04 == 0)
			{
				// 4番目が無ければ3.

				return 3;
			}
			else
			{
				// 全て設定されていたら4種類ある事になる.
			
				return 4;
			}
		}
	}
	
	////////////////////////////////////////////////////////////
	// メンバ変数.
	
	private Dictionary<int,Element>	data_elements;
	
	////////////////////////////////////////////////////////////
	// メソッド.
	
	public LoginBonusTableMaster(Geo.MasterData.LoginBonusData[] _master_data)
	{
		// An empty input leaves data_elements empty, so the lookups below find nothing.
		int size = _master_data.Length;
		if (size == 0)
		{
			this.data_elements = new Dictionary<int, Element>();
			return;
		}

		this.data_elements = new Dictionary<int, Element>();

		// Each row's next_day is the day of the following row in array order, not the next larger
		// day, and the last row gets -1. A repeated day makes Dictionary.Add throw.
		for (int i = 0; i < size; ++i)
		{
			// 次の日付を取得しておく.
			
			int next_day = -1;
			if (i < size - 1)
			{
				// まだ次の日付が有る場合.
				
				next_day = _master_data[i + 1].Day;
			}

			this.data_elements.Add(_master_data[i].Day, new Element(_master_data[i], next_day));
		}
	}
	
	// 要素の取得.
	
	public Element GetTableData(int _day)
	{
		if (!this.data_elements.ContainsKey(_day))
		{
			return null;
		}
		
		return this.data_elements[_day];
	}

	// 次の要素の取得.
	
	public Element GetNextTableData(int _day)
	{
		// Follows next_day from the given day. Returns null when the day is unknown, when it
		// belongs to the last row, or when the linked day has no entry.
		if (!this.data_elements.ContainsKey(_day))
		{
			return null;
		}

		int next_day = this.data_elements[_day].next_day;
		
		if (next_day == -1)
		{
			// 次の日付が無かった.
			return null;
		}

		if (!this.data_elements.ContainsKey(next_day))
		{
			// あり得ないけど次の日付が無かった.
			return null;
		}
		
		return this.data_elements[next_day];
	}

	
	/// <summary>
	/// Copies the elements into a new array in the dictionary's enumeration order, which is not
	/// guaranteed to be day order.
	/// </summary>
	public Element[] GetTableDataAll()
	{
		List<Element> list = new List<LoginBonusTableMaster.Element>();

		foreach (Element element in this.data_elements.Values)
		{
			list.Add(element);
		}

		return list.ToArray();
	}
}
