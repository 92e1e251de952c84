/*
 * Loads event-area master rows at game start and turns the rows of one event-area group into
 * FieldEventArea objects built from collision points. After loading, rows are keyed by Id.
 * GetFieldEventArea scans every row for the requested group and builds fresh objects on each call.
 * Nothing is loaded at startup, so readiness depends only on the game-start loader.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.Common.Unity;
using Geo.MasterData;

public class FieldEventAreaDataManager : IMasterDataLoader
{
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.FieldEventAreaData.MASTER_BASE_NAME;
	private const Geo.Common.Tools.TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.CSV;

	public bool IsReady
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
	{
	}

	public void RequestLoadOnGameStart()
	{
		field_event_area_data.Clear();
		master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, convert_data);
	}

	public void AttachOnStartup()
	{
	}

	public void AttachOnGameStart()
	{
	}

	/// <summary>
	/// Returns null before loading finishes, and an empty array when no row matches the group.
	/// </summary>
	public FieldEventArea[] GetFieldEventArea(int _event_area_group_id)
	{
		if(!IsReady)
		{
			return null;
		}

		List<FieldEventArea> receiver = new List<FieldEventArea>();
    
		foreach (FieldEventAreaData master_data in field_event_area_data.Values)
		{
			if (master_data.EventAreaGroupId == _event_area_group_id)
			{
				receiver.Add(create_field_event_area(master_data));
			}
		}

		return receiver.ToArray();
	}

	FieldEventArea create_field_event_area(Geo.MasterData.FieldEventAreaData _field_event_area_data)
	{
		if (_field_event_area_data == null) { return null; }

		FieldEventArea receiver = new FieldEventArea();
		receiver.Init((FieldEventAreaID)_field_event_area_data.Id);

		// Both ends are flattened to y = 0, so the areas are shaped on the XZ plane. Points are
		// laid out the same way as FieldDataManager's change points: one sphere, two ends, or two
		// ends plus evenly spaced steps.
		float radius = _field_event_area_data.Radius;
		UnityEngine.Vector3 start = new UnityEngine.Vector3(_field_event_area_data.PositionAX, 0, _field_event_area_data.PositionAZ);
		UnityEngine.Vector3 end = new UnityEngine.Vector3(_field_event_area_data.PositionBX, 0, _field_event_area_data.PositionBZ);
		float length = (start - end).magnitude;

		if (length <= 0)
		{// 球状
			receiver.AddPoint(start, radius);
		}
		else if (length <= radius)
		{// 楕円
			receiver.AddPoint(start, radius);
			receiver.AddPoint(end, radius);
		}
		else
		{// 線(半端な場所から曲がるかもしれない。その時は…)
			receiver.AddPoint(start, radius);
			receiver.AddPoint(end, radius);

			int plus_cnt = (int)(length / radius);
			float power = length / plus_cnt;
			UnityEngine.Vector3 dir = (start - end).normalized;
			for (int i = 1; i <= plus_cnt; i++)
			{
				receiver.AddPoint(end + (dir * (power * i)), radius);
			}
		}

		return receiver;
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated Id. An empty array returns true; only
	/// null returns false.
	/// </summary>
	bool convert_data(FieldEventAreaData[] _loaded_master_datas)
	{
		if (_loaded_master_datas == null) { return false; }
		foreach (Geo.MasterData.FieldEventAreaData loaded_data in _loaded_master_datas)
		{
			field_event_area_data.Add(loaded_data.Id, loaded_data);
		}

		return true;
	}

	Dictionary<int, Geo.MasterData.FieldEventAreaData> field_event_area_data = new Dictionary<int, Geo.MasterData.FieldEventAreaData>();

	AsyncMasterDataLoader<Geo.MasterData.FieldEventAreaData> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.FieldEventAreaData>();
}
