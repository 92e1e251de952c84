/*
 * Loads field set rows at game start and answers per-field-set questions from them: model id,
 * group ids, BGM, level, and battle and revive flags. Each getter goes through get_field_set_data,
 * which yields null until loading is done or when the id is unknown. The getter then returns its
 * default: FieldModelId.Invalid, 0 or false. A group id of 0 can therefore mean no group or no
 * data.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.Common.Unity;

public class FieldSetDataManager : IMasterDataLoader
{
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.FieldSetData.MASTER_BASE_NAME;
	const Geo.Common.Tools.TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.CSV;

	enum FieldState
	{
		City,		// 街・安全地帯(コリジョンや飛べるよ)
		Battle,		// 戦闘エリア(ロケーションを使えるよ)
	}

	public bool isReady
	{
		get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; }
	}

	public bool IsLoadEndOnStartup
	{
		get { return true; }
	}

	public bool IsLoadEndOnGameStart
	{
		get { return master_data_loader.IsLoadEnd; }
	}

	public void RequestLoadOnStartup()
	{}

	public void RequestLoadOnGameStart()
	{
		field_set_data.Clear();
		master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, convert_data);
	}

	public void AttachOnStartup()
	{}

	public void AttachOnGameStart()
	{}

	public FieldModelId GetFieldModelId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if(master == null){ return FieldModelId.Invalid; }
		return (FieldModelId)master.FieldModelId;
	}

	public int GetPlaceableFieldObjectGroupId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if(master == null){ return 0; }
		return master.PlaceableFieldObjectGroupId;
	}

	public int GetNpcGroupId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if(master == null){ return 0; }
		return master.NpcGroupId;
	}

	public int GetEventAreaGroupId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.EventAreaGroupId;
	}

	/// <summary>
	/// Only an IsBattleField value of exactly 1 counts as a battle field. A value of 0, 2 or
	/// anything else is treated as not battle.
	/// </summary>
	public bool GetIsBattleField(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return false; }
		return master.IsBattleField == 1;
	}

	public int GetFieldChangePointGroupID(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.FieldChangePointGroupId;
	}

	public int GetFieldBgmID(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.BgmId;
	}

	public int GetEnemyPopGroupId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.EnemyPopAreaGroupId;
	}

	public int GetPathId(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.PathId;
	}

	public bool GetImmediateRevive(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return false; }
		return master.ImmediateRevive;
	}

	public int GetReasonableLv(ushort _field_set_id)
	{
		FieldSetMaster master = get_field_set_data(_field_set_id);
		if (master == null) { return 0; }
		return master.ReasonableLV;
	}



	/// <summary>
	/// Because of the isReady check, every getter returns its default before the game-start load
	/// ends, even for ids that will exist later.
	/// </summary>
	FieldSetMaster get_field_set_data(ushort _field_set_id)
	{
		if(!isReady) { return null; }
		FieldSetMaster receiver = null;
		if(!field_set_data.TryGetValue(_field_set_id,out receiver))
		{
			return null;
		}
		return receiver;
	}

	/// <summary>
	/// FieldSetId is narrowed with System.Convert.ToUInt16, which throws OverflowException outside
	/// 0–65535. A repeated id makes Dictionary.Add throw ArgumentException. Null or empty input
	/// returns false.
	/// </summary>
	bool convert_data(Geo.MasterData.FieldSetData[] _loaded_master_datas)
	{
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }
		foreach (Geo.MasterData.FieldSetData loaded_data in _loaded_master_datas)
		{
			ushort set_id = System.Convert.ToUInt16(loaded_data.FieldSetId);
			field_set_data.Add(set_id, new FieldSetMaster(loaded_data));
		}
		return true;
	}

	Dictionary<ushort, FieldSetMaster> field_set_data = new Dictionary<ushort, FieldSetMaster>();
	AsyncMasterDataLoader<Geo.MasterData.FieldSetData> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.FieldSetData>();
}
