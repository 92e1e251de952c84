/*
 * Loads the random voice table once per game start and answers lookups by random voice id.
 * RequestLoadOnGameStart clears the table and starts an asynchronous load whose callback fills it.
 * The startup phase has nothing to load, so isReady depends only on the game-start loader
 * finishing. Each RandomVoiceMaster holds five voice ids and picks one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;

using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

public class RandomVoiceDataManager : IMasterDataLoader, IReadyCheckable
{
	//! ボイスランダムテーブルデータ
	private Dictionary<int, RandomVoiceMaster> dic_random_voice = new Dictionary<int, RandomVoiceMaster>();

	private readonly string MASTER_DATA_PATH = "Data/MasterData/" + PlayerActionRandomVoiceData.MASTER_BASE_NAME;
	private AsyncMasterDataLoader<PlayerActionRandomVoiceData> master_data_loader = new AsyncMasterDataLoader<PlayerActionRandomVoiceData>();

	/// <summary>
	/// Startup is reported done at once, so readiness tracks only the game-start load.
	/// </summary>
	public bool isReady { get { return (this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart); } }
	public bool IsLoadEndOnStartup { get { return true; } }

	public void RequestLoadOnStartup()
	{
	}

	public bool IsLoadEndOnGameStart { get { return this.master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnGameStart()
	{
		// Clearing first drops entries from an earlier load before the new rows arrive.
		this.dic_random_voice.Clear();

		TSVTextDataImporter.ImportType import_type = TSVTextDataImporter.ImportType.AutoDetect;
		this.master_data_loader.Load(this.MASTER_DATA_PATH, import_type, this.loaded_callback);
	}

	public void AttachOnStartup() { }
	public void AttachOnGameStart() { }

	private bool loaded_callback(PlayerActionRandomVoiceData[] _loaded_master_datas)
	{
		// Null or empty data returns false and leaves the table empty.
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
		{
			return false;
		}

		for (int i = 0; i < _loaded_master_datas.Length; i++)
		{
			PlayerActionRandomVoiceData load_master = _loaded_master_datas[i];
			
			int id = load_master.RandomVoiceId;
			// Indexer assignment means a later row with the same id replaces an earlier one.
			this.dic_random_voice[id] = new RandomVoiceMaster(load_master);
		}

		return true;
	}

	/// <summary>
	/// ボイスランダムテーブルデータ取得
	/// </summary>
	/// <param name="_random_voice_id">ボイスランダムテーブルID</param>
	/// <returns>ボイスランダムテーブルデータ</returns>
	public RandomVoiceMaster GetData(int _random_voice_id)
	{
		RandomVoiceMaster data;
		// An unknown id, or a lookup before loading ends, returns null.
		this.dic_random_voice.TryGetValue(_random_voice_id, out data);

		return data;
	}
}

public class RandomVoiceMaster
{
	/// <summary>
	/// Must match the five voice columns copied into arrayVoiceId; a larger value could pick an
	/// index past the array end.
	/// </summary>
	public const int randomTableSize = 5;	//!< テーブルサイズ

	//! ボイスランダムIDの無効値
	public const int INVALID_SITUATION_ID = 0;

	public RandomVoiceMaster(PlayerActionRandomVoiceData _load_data)
	{
		if (_load_data == null)
		{
			// Null data leaves arrayVoiceId null and the other properties at their defaults, and
			// GetVoiceRandom then returns 0.
			return;
		}

		this.randomVoiceId = _load_data.RandomVoiceId;
		this.arrayVoiceId = new int[] { _load_data.VoiceId1, _load_data.VoiceId2, _load_data.VoiceId3, _load_data.VoiceId4, _load_data.VoiceId5 };
		this.voicePlayType = (VoicePlayType)_load_data.PlayType;
	}

	//! ボイスランダムID
	public int randomVoiceId { get; private set; }
	//! ボイスID配列
	public int[] arrayVoiceId { get; private set; }
	//! 再生タイプ
	public VoicePlayType voicePlayType { get; private set; }

	/// <summary>
	/// ボイスをランダムで取得 
	/// </summary>
	/// <returns></returns>
	public int GetVoiceRandom()
	{
		if (this.arrayVoiceId == null)
		{
			return 0;
		}

		// The integer overload excludes the upper bound, so the index is 0 to 4 with equal chance;
		// a slot holding 0 is returned as is.
		int index = UnityEngine.Random.Range(0, randomTableSize);

		int voice_id = this.arrayVoiceId[index];
	
		return voice_id;
	}
}
