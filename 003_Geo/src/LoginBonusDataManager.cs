/*
 * Loads the login bonus table master and message master side by side at game start, then regroups
 * their rows into lookup dictionaries. request_load_master_data resets two completion flags and
 * starts both loaders. Each callback converts its own rows and sets its own flag, and the
 * game-start load counts as finished only once both flags are set. Table rows are grouped by a key
 * made from bonus type and table id, and message rows by message id. Callers query them through
 * the Find methods, including a date search that picks which message to show.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.Common.Tools;

public class LoginBonusDataManager : IMasterDataLoader
{
	// テーブルマスター.

	private Dictionary<int,LoginBonusTableMaster>	dict_table_data;
	
	// メッセージマスター.

	private Dictionary<int,LoginBonusMessageMaster>	dict_message_data;

	// ローディング終わったかフラグ.

	private bool	is_loading_finish_table;	// テーブルマスターのローディング終わったかどうか.
	/// <summary>
	/// Both flags are reset before each load and set only by a callback that received non-null
	/// data, so a failed load keeps IsLoadEndOnGameStart false.
	/// </summary>
	private bool	is_loading_finish_message;	// メッセージマスターのローディング終わったかどうか.

	private AsyncMasterDataLoader<Geo.MasterData.LoginBonusData>	master_loader_table = new AsyncMasterDataLoader<Geo.MasterData.LoginBonusData>();
	private AsyncMasterDataLoader<Geo.MasterData.LoginBonusMessage>	master_loader_message = new AsyncMasterDataLoader<Geo.MasterData.LoginBonusMessage>();
	
	
	/////////////////////////////////////////////////////////////////////
	
	// 初期化.
	
	public LoginBonusDataManager()
	{
		this.dict_table_data = new Dictionary<int,LoginBonusTableMaster>();
		this.dict_message_data = new Dictionary<int, LoginBonusMessageMaster>();
	}
	
	/// <summary>
	/// Nothing is loaded at startup, so this stage always reports done.
	/// </summary>
	bool IMasterDataLoader.IsLoadEndOnStartup
	{
		get
		{
			return true;
		}
	}

	bool IMasterDataLoader.IsLoadEndOnGameStart
	{
		get
		{
			return this.is_loading_finish_table && this.is_loading_finish_message;
		}
	}

	void IMasterDataLoader.RequestLoadOnStartup()
	{
	}

	void IMasterDataLoader.RequestLoadOnGameStart()
	{
		// マスターのローディング開始.
		
		this.request_load_master_data();
	}

	void IMasterDataLoader.AttachOnStartup()
	{
	}

	void IMasterDataLoader.AttachOnGameStart()
	{
	}

	/////////////////////////////////////////////////////////////////////

	// テーブルデータの取得.

	public LoginBonusTableMaster FindTableMaster(int _table_key)
	{
		if (this.dict_table_data == null)
		{
			return null;
		}
		
		if (!this.dict_table_data.ContainsKey(_table_key))
		{
			return null;
		}
		
		return this.dict_table_data[_table_key];
	}

	public LoginBonusMessageMaster FindMessageMaster(int _id)
	{
		if (this.dict_message_data == null)
		{
			return null;
		}
		
		if (!this.dict_message_data.ContainsKey(_id))
		{
			return null;
		}
		
		return this.dict_message_data[_id];
	}

	// 指定の日付に該当するメッセージを取得.

	public LoginBonusMessageMaster FindMessageMasterAtTheDateOf(int _date, bool _is_vip)
	{
		if (this.dict_message_data == null)
		{
			return null;
		}
		
		// 一旦適当な型全部のメッセージマスターを取得し.
		
		Dictionary<int,LoginBonusMessageMaster>.Enumerator enumerator = this.dict_message_data.GetEnumerator();
		int select_message_key = -1;
		int current_message_type = -1;
		
		while (enumerator.MoveNext())
		{
			KeyValuePair<int,LoginBonusMessageMaster>	pair = enumerator.Current;
			
			// VIP専用メッセージの場合.
			
			if (pair.Value.messageType == LoginBonusMessageMaster.MessageType.VIP)
			{
				// 引数にVIP指定が無い場合は飛ばす.
				
				if (_is_vip == false)
				{
					continue;
				}
			}
			
			// 指定の日付が期間内か.
			
			if (_date < pair.Value.startDate || pair.Value.startDate + pair.Value.displayDays - 1 < _date)
			{
				// 期間外.
				continue;
			}
			
			// 期間内.
			
			if ((int)pair.Value.messageType >= current_message_type)	// 同じタイプであれば指定の物を適用する.
			{
				select_message_key = pair.Key;
				current_message_type = (int)pair.Value.messageType;
			}
		}
		
		if (select_message_key < 0)
		{
			return null;
		}
		
		return this.dict_message_data[select_message_key];
	}

	/////////////////////////////////////////////////////////////////////

	// 取得したマスターデータを自分用に変換.

	private void set_table_master(Geo.MasterData.LoginBonusData[] _data_array)
	{
		this.dict_table_data.Clear();

		// 種類+ID毎に一旦分ける.
		
		Dictionary<int,List<Geo.MasterData.LoginBonusData>>	temp_dict = new Dictionary<int,List<Geo.MasterData.LoginBonusData>>();
		
		for (int i = 0; i < _data_array.Length; ++i)
		{
			Geo.MasterData.LoginBonusData data = _data_array[i];
			
			int key = toBonusTableKey(data.BonusType, data.TableId);
			
			if (!temp_dict.ContainsKey(key))
			{
				// 初めての場合はインスタンス生成する.
				
				List<Geo.MasterData.LoginBonusData> new_list = new List<Geo.MasterData.LoginBonusData>();
				temp_dict.Add(key, new_list);
			}
			
			// 再びアクセスして.
			
			temp_dict[key].Add(data);
		}
		
		// データインスタンスを生成し.
		
		foreach (KeyValuePair<int,List<Geo.MasterData.LoginBonusData>>	pair in temp_dict)
		{
			this.dict_table_data.Add(pair.Key, new LoginBonusTableMaster(pair.Value.ToArray()));
		}
	}

	// ログインボーナスのテーブル種類とテーブルIDから、テーブルのキー値を出す.

	public static int toBonusTableKey(int _bonus_type, int _table_id)
	{
		int key = 0;
		
		// 1の位にID.
		
		key += 1 * _table_id;
		
		// 100の位にログインボーナスの種類.
		
		key += 100 * _bonus_type;
		
		return key;
	}

	/// <summary>
	/// Each message id becomes one LoginBonusMessageMaster built from all of its rows. Several rows
	/// with the same id therefore become the elements DrawElement chooses between.
	/// </summary>
	private void set_message_master(Geo.MasterData.LoginBonusMessage[] _data_array)
	{
		this.dict_message_data.Clear();
		
		// メッセージIDで一旦、分ける.
		
		Dictionary<int,List<Geo.MasterData.LoginBonusMessage>>	temp_dict = new Dictionary<int,List<Geo.MasterData.LoginBonusMessage>>();
		
		for (int i = 0; i < _data_array.Length; ++i)
		{
			Geo.MasterData.LoginBonusMessage data = _data_array[i];
			
			int key = data.MessageId;
			
			if (!temp_dict.ContainsKey(key))
			{
				// 初めての場合はインスタンス生成する.
				
				List<Geo.MasterData.LoginBonusMessage> new_list = new List<Geo.MasterData.LoginBonusMessage>();
				temp_dict.Add(key,new_list);
			}
			
			// 再びアクセスして.
			
			temp_dict[key].Add(data);
		}
		
		// データインスタンスを作成して格納する.
		
		foreach (KeyValuePair<int,List<Geo.MasterData.LoginBonusMessage>> pair in temp_dict)
		{
			this.dict_message_data.Add( pair.Key , new LoginBonusMessageMaster(pair.Value.ToArray()));
		}
	}
	/////////////////////////////////////////////////////////////////////

	// マスターデータのローディングを開始する.
	
	private void request_load_master_data()
	{
		this.is_loading_finish_table = false;	// ロード終わったフラグリセット.
		this.is_loading_finish_message = false;	// ロード終わったフラグリセット.

		// 何所から読み込むか.
		
		TSVTextDataImporter.ImportType import_type = TSVTextDataImporter.ImportType.Network;
		
		string path = string.Empty;

		path = "Data/MasterData/" + Geo.MasterData.LoginBonusData.MASTER_BASE_NAME;
		this.master_loader_table.Load(path, import_type, this.callback_load_LoginBonusData);
		
		path = "Data/MasterData/" + Geo.MasterData.LoginBonusMessage.MASTER_BASE_NAME;
		this.master_loader_message.Load(path, import_type, this.callback_load_LoginBonusMessage);
	}
	
	/////////////////////////////////////////////////////////////////////
	
	// マスターのローディング完了時に呼ばれる.

	private bool callback_load_LoginBonusData(Geo.MasterData.LoginBonusData[] _data_array)
	{
		// A null result returns false and leaves the flag unset. An empty array is accepted and
		// yields an empty table dictionary.
		if (_data_array == null)
		{
			return false;
		}
		
		this.set_table_master(_data_array);
		this.is_loading_finish_table = true;
		
		return true;
	}
	
	private bool callback_load_LoginBonusMessage(Geo.MasterData.LoginBonusMessage[] _data_array)
	{
		if (_data_array == null)
		{
			return false;
		}
		
		this.set_message_master(_data_array);
		this.is_loading_finish_message = true;
		
		return true;
	}
}
