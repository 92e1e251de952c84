/*
 * Keeps two sound effect tables mapping SE id to file name: a system table read from Resources at
 * startup and a main table loaded at game start. Each request clears its table and starts an
 * asynchronous load whose callback runs the shared reader with that table as its target. Until the
 * matching IsLoadEnd flag is true, a table may still be empty.
 */
using System.Collections.Generic;

using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// SEマスターデータマネージャー
/// </summary>
public class SEDataManager : IMasterDataLoader
{
	/// <summary>
	/// SEマスター パス (システム用)
	/// </summary>
	private const string PATH_MASTER_SE_SYSTEM = "Data/MasterData/SystemSEData";
	/// <summary>
	/// SEマスター パス
	/// </summary>
	private const string PATH_MASTER_SE = "Data/MasterData/SEData";
	/// <summary>
	/// 読み込みのインポートタイプ
	/// </summary>
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.AutoDetect;

	/// <summary>
	/// SE情報管理用 (システム用)
	/// </summary>
	private Dictionary<int, string> dict_master_se_system = new Dictionary<int, string>();
	/// <summary>
	/// SE情報管理用
	/// </summary>
	private Dictionary<int, string> dict_master_se = new Dictionary<int, string>();
	/// <summary>
	/// 非同期読込用
	/// </summary>
	private AsyncMasterDataLoader<SEData> system_master_data_loader = new AsyncMasterDataLoader<SEData>();
	/// <summary>
	/// 非同期読込用
	/// </summary>
	private AsyncMasterDataLoader<SEData> master_data_loader = new AsyncMasterDataLoader<SEData>();

	/// <summary>
	/// 起動時ロード 読み込まれているか
	/// </summary>
	public bool IsLoadEndOnStartup { get { return system_master_data_loader.IsLoadEnd; } }
	/// <summary>
	/// ゲーム時ロード 読み込まれているか
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	/// <summary>
	/// Returns the live dictionary, not a copy, so callers see later clears and reloads.
	/// </summary>
	public Dictionary<int, string> GetMasterSeSystem()
	{
		return this.dict_master_se_system;
	}

	public Dictionary<int, string> GetMasterSe()
	{
		return this.dict_master_se;
	}

	/// <summary>
	/// 生成時ロード開始
	/// </summary>
	public void RequestLoadOnStartup()
	{
		// 起動時に行う初期化処理
		this.dict_master_se_system.Clear();
		// The lambda binds the system table as the target, letting one reader serve both loads.
		this.system_master_data_loader.LoadFromResources(PATH_MASTER_SE_SYSTEM, IMPORT_TYPE, (SEData[] _loaded_master_datas) => { return read_master_se(_loaded_master_datas, this.dict_master_se_system); });
	}
	/// <summary>
	/// ゲーム時ロード開始
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		// ゲーム開始時に行う初期化処理
		this.dict_master_se.Clear();
		// Same reader bound to the main table; this load goes through Load rather than
		// LoadFromResources.
		this.master_data_loader.Load(PATH_MASTER_SE, IMPORT_TYPE, (SEData[] _loaded_master_datas) => { return read_master_se(_loaded_master_datas, this.dict_master_se); });
	}

	public void AttachOnStartup()
	{

	}
	public void AttachOnGameStart()
	{

	}

	/// <summary>
	/// マスター読込用
	/// </summary>
	/// <param name="_loaded_master_datas">読み込んだマスター情報</param>
	/// <param name="_dic_target_master">読み込むマスターが格納された辞書情報</param>
	private bool read_master_se(SEData[] _loaded_master_datas, Dictionary<int, string> _dic_target_master)
	{
		// Null input returns false; an empty array returns true with nothing added.
		if (_dic_target_master == null) return false;

		if (_loaded_master_datas == null) return false;

		foreach (SEData master_data_se in _loaded_master_datas)
		{
			// The first row for an SE id wins and later duplicates are skipped; without this check
			// Add would throw on a repeated key.
			if (_dic_target_master.ContainsKey(master_data_se.SEID))
			{			
				continue;
			}
			_dic_target_master.Add(master_data_se.SEID, master_data_se.FileName);
		}

		return true;
	}
}
