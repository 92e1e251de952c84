/*
 * Serves static field data built from master tables: map settings, field change points and player
 * spawn points, keyed by field model id, change-point group id and spawn id. Most lookups start
 * from a field set id. The owned FieldSetDataManager turns that id into a model id or group id,
 * and this class then reads its own dictionaries. NPC, placeable object and event area queries are
 * passed on to their own managers. RequestLoadOnGameStart must run, and IsLoadEndOnGameStart must
 * become true, before the map, change point and spawn lookups return real data. Until then the
 * dictionaries and field set lookups are empty, so those getters fall back to defaults such as
 * empty strings, zero, white or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Geo.Common;
using Geo.Common.UI;
using Geo.Common.Tools;
using Geo.Common.Unity;
using Geo.MasterData;
using Geo.Target;

public class FieldDataManager : Singleton<FieldDataManager> , IMasterDataLoader, IReadyCheckable
{
	#region fieldの静的データ関連

	/// <summary>
	/// True once the holder reports both load phases finished. The holder contains the four
	/// sub-managers added in the constructor. The three tables this class loads itself are checked
	/// in IsLoadEndOnGameStart, not here.
	/// </summary>
	public bool isReady
	{
		get	{return master_data_loader_holder.IsLoadEndOnGameStart && master_data_loader_holder.IsLoadEndOnStartup;}
	}

	public bool IsLoadEndOnStartup { get { return master_data_loader_holder.IsLoadEndOnStartup;}}

	/// <summary>
	/// Game-start readiness needs the holder's sub-managers and this class's three async loaders
	/// (map, change point, spawn) all to be done.
	/// </summary>
	public bool IsLoadEndOnGameStart
	{
		get
		{
			return master_data_loader_holder.IsLoadEndOnGameStart
				&& map_master_data_loader.IsLoadEnd
				&& field_change_point_master_data_loader.IsLoadEnd
				&& player_spawn_master_data_loader.IsLoadEnd;
		}
	}

	public void RequestLoadOnStartup()
	{
		master_data_loader_holder.RequestLoadOnStartup();
	}

	/// <summary>
	/// Each dictionary is cleared right before its loader starts, so a repeated game-start load
	/// rebuilds the tables from scratch. Change points append to per-group lists, so without the
	/// clear, old points would stay in each group beside the new ones.
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		master_data_loader_holder.RequestLoadOnGameStart();

		dic_map_master_data.Clear();
		map_master_data_loader.Load(path_map_data, IMPORT_TYPE, convert_map_master_data);
		dic_field_change.Clear();
		field_change_point_master_data_loader.Load(path_field_change_point_data, IMPORT_TYPE, convert_field_change_point_data);
		dic_player_spawn.Clear();
		player_spawn_master_data_loader.Load(path_player_spawn_data, IMPORT_TYPE, convert_player_spawn_data);
	}

	public void AttachOnStartup()
	{}

	public void AttachOnGameStart()
	{}

	/// <summary>
	/// Builds the model-id table. A later row whose field id is already present is skipped, so the
	/// first row wins. Returns false for a null or empty array, true otherwise.
	/// </summary>
	bool convert_map_master_data(Geo.MasterData.MapData[] _loaded_master_datas)
	{
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) {return false;}
		foreach (Geo.MasterData.MapData loaded_data in _loaded_master_datas) {
			MapMasterData map_data = new MapMasterData(loaded_data);
			if (dic_map_master_data.ContainsKey((FieldModelId)map_data.fieldID)){continue;}
			dic_map_master_data.Add((FieldModelId)loaded_data.FieldID, map_data);
		}
		return true;
	}

	/// <summary>
	/// Groups change points by FieldChangePointGroupID and keeps every row in load order. Unlike
	/// the other two tables, rows sharing a key are all kept rather than skipped.
	/// </summary>
	bool convert_field_change_point_data(Geo.MasterData.FieldChangePointData[] _loaded_master_datas)
	{
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }
		foreach(Geo.MasterData.FieldChangePointData loaded_data in _loaded_master_datas)
		{
			FieldChangePointMasterData data = new FieldChangePointMasterData(loaded_data);

			int group_id = loaded_data.FieldChangePointGroupID;
			if (!dic_field_change.ContainsKey(group_id)) {
				dic_field_change.Add(group_id, new List<FieldChangePointMasterData>());
			}
			dic_field_change[group_id].Add(data);
		}
		return true;
	}

	/// <summary>
	/// Keys spawn rows by spawnID, and rows with a repeated id after the first are skipped. Null or
	/// empty input returns false.
	/// </summary>
	bool convert_player_spawn_data(Geo.MasterData.PlayerSpawnData[] _loaded_master_data)
	{
		if (_loaded_master_data == null || _loaded_master_data.Length == 0) { return false; }
		foreach (Geo.MasterData.PlayerSpawnData loaded_data in _loaded_master_data) {
			PlayerSpawnMasterData spawn_data = new PlayerSpawnMasterData(loaded_data);
			if (dic_player_spawn.ContainsKey(spawn_data.spawnID)) { continue; }
			dic_player_spawn.Add(spawn_data.spawnID, spawn_data);
		}
		return true;
	}

	/// <summary>
	/// An unknown spawn id gives 0. System.Convert.ToUInt16 throws OverflowException when the
	/// stored value is outside 0–65535 instead of wrapping.
	/// </summary>
	public ushort GetFieldSetIdFromSpawnPoint(FieldPlayerSpawnID _field_player_spawn_id)
	{
		PlayerSpawnMasterData spawn_master = null;
		if(!dic_player_spawn.TryGetValue(_field_player_spawn_id, out spawn_master)) { return 0; }
		ushort field_set_id = System.Convert.ToUInt16( spawn_master.fieldSetId );
		return field_set_id;
	}

	/// <summary>
	/// Resolves field set id → model id (via FieldSetDataManager) → map row. An unknown id at
	/// either step gives string.Empty.
	/// </summary>
	public string GetFieldPrefabName(ushort _field_set_id)
	{
		MapMasterData mapdata_at_fieldset_id = find_map_master_data_from_field_set_id(_field_set_id);
		if (mapdata_at_fieldset_id == null)
		{
			return string.Empty;
		}

		return mapdata_at_fieldset_id.prefabNeme;
	}

	public string GetRaderMapName(FieldModelId _model_id)
	{
		MapMasterData map_data = null;
		if (dic_map_master_data.TryGetValue(_model_id, out map_data))
		{
			return map_data.radermapName;
		}
		return string.Empty;
	}

	public string GetMissionMapName(FieldModelId _model_id)
	{
		MapMasterData map_data = null;
		if (dic_map_master_data.TryGetValue(_model_id, out map_data))
		{
			return map_data.missionMapName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Color.white is converted implicitly to Color32, so the fallback here is (255,255,255,255).
	/// </summary>
	public Color32 GetAmbientColor(ushort _field_set_id)
	{
		MapMasterData mapdata_at_fieldset_id = find_map_master_data_from_field_set_id(_field_set_id);
		if (mapdata_at_fieldset_id == null)
		{
			return Color.white;
		}

		return mapdata_at_fieldset_id.ambientColor;
	}

	public Color GetFogColor(ushort _field_set_id)
	{
		MapMasterData mapdata_at_fieldset_id = find_map_master_data_from_field_set_id(_field_set_id);
		if (mapdata_at_fieldset_id == null)
		{
			return Color.white;
		}

		return mapdata_at_fieldset_id.fogColor;
	}


	/// <summary>
	/// Vector3.zero here, and Quaternion.identity in the next method, are the fallbacks for an
	/// unknown spawn id. They look the same as a real spawn at the origin with no rotation.
	/// </summary>
	public Vector3 GetPlayerSpawnPosition(FieldPlayerSpawnID _sp_id)
	{
		PlayerSpawnMasterData spawn_data = null;
		if(dic_player_spawn.TryGetValue(_sp_id,out spawn_data))
		{
			return spawn_data.spawnPoint;
		}
		return Vector3.zero;
	}

	public Quaternion GetPlayerSpawnQuaternion(FieldPlayerSpawnID _sp_id)
	{
		PlayerSpawnMasterData spawn_data = null;
		if(dic_player_spawn.TryGetValue(_sp_id,out spawn_data))
		{
			return spawn_data.Rotation;
		}
		return Quaternion.identity;
	}

	/// <summary>
	/// Builds one FieldChanger per change point in the field set's group, choosing its collision
	/// points from the distance between startPos and endPos. Returns null when the group has no
	/// rows. Each call creates a new array of new changers.
	/// </summary>
	public FieldChanger[] GetFieldChangePoint(ushort _field_set_id)
	{
		FieldChangePointMasterData[] master_datas = get_change_point_data(_field_set_id);
		if(master_datas == null){return null;}

		List<FieldChanger> receiver = new List<FieldChanger>();

		foreach (FieldChangePointMasterData data in master_datas) {
			FieldChanger changer = new FieldChanger();
			changer.InitChangePoint(data.targetSpawnID);
			float radius = data.Size;
			Vector3 start = data.startPos;
			Vector3 end = data.endPos;
			float length = Vector3.Magnitude(start - end);

			if(length <= 0)
			{// 球状
				changer.AddPoint(start, radius);
			}
			else if(length <= radius)
			{// 楕円
				changer.AddPoint(start, radius);
				changer.AddPoint(end, radius);
			}
			else
			{// 線(半端な場所から曲がるかもしれない。その時は…)
				changer.AddPoint(start, radius);
				changer.AddPoint(end, radius);

				// plus_cnt is at least 1 here because length > radius. Example: start (0,0,0), end
				// (10,0,0), radius 3 gives length 10, plus_cnt 3, power ≈3.33 and dir (-1,0,0).
				// That adds points at x ≈6.67, 3.33 and 0, so the last step lands back on start.
				int plus_cnt = (int)(length / radius);
				float power = length / plus_cnt;
				Vector3 dir = (start - end).normalized;
				for (int i = 1; i <= plus_cnt; i++)
				{
					changer.AddPoint(end + (dir * (power * i)), radius);
				}
			}

			// The label sits at the segment's XZ midpoint, with its height taken from textHeight
			// instead of the y of either end.
			Vector3 middle = (start + end) * 0.5f;
			middle.y = data.textHeight;
			changer.SetTextMeshPosition(middle);
			changer.SetMinimapPosID(data.minimapIconPosID);

			receiver.Add(changer);
		}

		return receiver.ToArray();
	}

	/// <summary>
	/// An unknown field set gives group id 0 from FieldSetDataManager, and 0 is then looked up like
	/// any other id. ToArray returns a copy, so callers cannot change the stored list.
	/// </summary>
	private FieldChangePointMasterData[] get_change_point_data(ushort _field_set_id)
	{
		int id = field_set_data_manager.GetFieldChangePointGroupID(_field_set_id);

	    List<FieldChangePointMasterData> ret=null;
		if(dic_field_change.TryGetValue(id, out ret)){ return ret.ToArray(); }
		return null;
	}


	/// <summary>
	/// Chains spawn id → field set id → model id → localized name from TextDataManager. An unknown
	/// spawn id returns an empty string without touching the text manager.
	/// </summary>
	public string GetFieldName(FieldPlayerSpawnID _sp_id)
	{
		PlayerSpawnMasterData spawn_data = null;
		if(!dic_player_spawn.TryGetValue(_sp_id,out spawn_data)){return"";}

		ushort field_set_id = System.Convert.ToUInt16( spawn_data.fieldSetId );
		FieldModelId field_model_id = GetFieldModelId(field_set_id);

		return Singleton<TextDataManager>.Instance.GetFieldNameText(field_model_id);
	}


	public int GetFieldReasonableLv(ushort _field_set_id)
	{
		return field_set_data_manager.GetReasonableLv(_field_set_id);
	}

	/// <summary>
	/// Field sets with no map row fall back to a far clip of 1.
	/// </summary>
	public float GetCameraFarClip(ushort _field_set_id)
	{
		MapMasterData mapdata_at_fieldset_id = find_map_master_data_from_field_set_id(_field_set_id);
		if (mapdata_at_fieldset_id == null)
		{
			return 1f;
		}

		return mapdata_at_fieldset_id.farClip;
	}

	public bool GetIsFieldStateBattle(ushort _field_set_id)
	{
		return field_set_data_manager.GetIsBattleField(_field_set_id);
	}

	public int GetFieldBgmId(ushort _field_set_id)
	{
		return field_set_data_manager.GetFieldBgmID(_field_set_id);
	}

	public int GetPathId(ushort _field_set_id)
	{
		return field_set_data_manager.GetPathId(_field_set_id);
	}

	/// <summary>
	/// Shared by the map-data getters. Returns null when the field set is unknown or not loaded
	/// yet, or when its model id has no map row.
	/// </summary>
	MapMasterData find_map_master_data_from_field_set_id(ushort _field_set_id)
	{
		FieldModelId model_id = field_set_data_manager.GetFieldModelId(_field_set_id);
		MapMasterData mapdata_at_fieldset_id = null;
		if(!dic_map_master_data.TryGetValue(model_id,out mapdata_at_fieldset_id))
		{
			return null;
		}

		return mapdata_at_fieldset_id;
	}

	public bool IsImmediateReviveField(ushort _field_set_id)
	{
		return field_set_data_manager.GetImmediateRevive(_field_set_id);
	}

	/// <summary>
	/// Unlike the other map getters, this returns null rather than a default when no map row
	/// exists, so callers must check. Example: fogMode 0 gives isFogUse false with mode Linear, and
	/// fogMode 3 gives Exp2 → ExponentialSquared.
	/// </summary>
	public FogParamData GetFogParam(ushort _field_set_id)
	{
		FieldModelId model_id = field_set_data_manager.GetFieldModelId(_field_set_id);
		MapMasterData mapdata_at_fieldset_id = null;
		if (dic_map_master_data.TryGetValue(model_id, out mapdata_at_fieldset_id))
		{
			// テーブルの値は以下のようにintにしている(fogModeが0 = Non、だから)、
			// const実装のenumと相性がよくないので当初の方針通り数値をenumで表現する方式だと0がmodeの有無に使うのは違和感が強すぎるのでboolを追加して別用途で使うことにしてみる
			bool is_fog_use = mapdata_at_fieldset_id.fogMode != (int)FogSettings.Non ? true : false;
			FogMode fog_mode = get_fog_mode((FogSettings)mapdata_at_fieldset_id.fogMode);
			Vector2 fog_start_end = new Vector2((float)mapdata_at_fieldset_id.fogStart, (float)mapdata_at_fieldset_id.fogEnd);
			float fog_destiny = mapdata_at_fieldset_id.fogDensity;

			return new FogParamData(is_fog_use, fog_mode, fog_start_end, fog_destiny, mapdata_at_fieldset_id.fogColor);
		}
		return null;
	}

	/// <summary>
	/// Non and any value outside the enum map to FogMode.Linear. Whether fog is on at all travels
	/// separately in isFogUse.
	/// </summary>
	FogMode get_fog_mode(FogSettings _fs)
	{
		switch (_fs)
		{
			case FogSettings.Linear:		return FogMode.Linear;
			case FogSettings.Expen:			return FogMode.Exponential;
			case FogSettings.Exp2:			return FogMode.ExponentialSquared;
			default: break;
		}
		return FogMode.Linear;
	}


	public FieldModelId GetFieldModelId(ushort _field_set_id)
	{
		return field_set_data_manager.GetFieldModelId(_field_set_id);
	}

	public Geo.MasterData.NpcData[] GetAllNpcDatasInField(ushort _field_set_id)
	{
		int npc_group_id = field_set_data_manager.GetNpcGroupId(_field_set_id);
		return npc_data_manager.FindNpcDatasByNpcGroupId(npc_group_id);
	}

	public Geo.MasterData.NpcData GetNpcData(int _npc_id)
	{
		return npc_data_manager.FindNpcDataByNpcId(_npc_id);
	}

	/// <summary>
	/// Resolves field set → enemy pop group → enemy group ids → enemy ids. A pop group id of 0 or a
	/// missing group list gives null. Missing groups, and groups without ids, are skipped. Ids are
	/// appended in group order, and duplicates are kept.
	/// </summary>
	public EnemyID[] GetAllEnemyIdsInField(ushort _field_set_id)
	{
		int enemy_pop_group_id = field_set_data_manager.GetEnemyPopGroupId(_field_set_id);
		if (enemy_pop_group_id == 0)
		{
			return null;
		}

		int[] enemy_group_ids = MasterDataManager.enemyPopData.FindEnemyPopGroupIds(enemy_pop_group_id);
		if (enemy_group_ids == null)
		{
			return null;
		}

		List<EnemyID> receiver = new List<EnemyID>();

		foreach(int id in enemy_group_ids)
		{
			var enemyGroupMaster = MasterDataManager.enemyGroupData.Find(id);

			if (enemyGroupMaster == null)
			{
				continue;
			}

			List<EnemyID> list = enemyGroupMaster.ListEnemyIds;
			if(list == null)
			{
				continue;
			}

			receiver.AddRange(list);
		}

		return receiver.ToArray();
	}

	public Geo.MasterData.PlaceableFieldObjectData[] GetPlaceableFieldObjectDatas(ushort _field_set_id)
	{
		int group_id = field_set_data_manager.GetPlaceableFieldObjectGroupId(_field_set_id);
		return placeable_field_object_data_manager.GetPlaceableFieldObjectDatas(group_id);
	}

	public FieldEventArea[] GetFieldEventArea(ushort _field_set_id)
	{
		int id = field_set_data_manager.GetEventAreaGroupId(_field_set_id);
		return field_event_area_data_manager.GetFieldEventArea(id);
	}

	public float GetRadermapPixelReducedScaleRate(ushort _field_set_id)
	{
		MapMasterData mapdata_at_fieldset_id = find_map_master_data_from_field_set_id(_field_set_id);
		// Returns 0 when the field set has no map row.
		return mapdata_at_fieldset_id != null ? mapdata_at_fieldset_id.radermapPixelReducedScaleRate : 0f;
	}

	enum LoadType
	{
		MapData,
		FidleChangePointData,
		PlayerSpawnData,
	}
	/// <summary>
	/// Resource paths for the three tables this class loads itself, all imported as CSV.
	/// </summary>
	private static readonly string path_map_data = "Data/MasterData/" + Geo.MasterData.MapData.MASTER_BASE_NAME;
	private static readonly string path_player_spawn_data = "Data/MasterData/" + Geo.MasterData.PlayerSpawnData.MASTER_BASE_NAME;
	private static readonly string path_field_change_point_data = "Data/MasterData/" + Geo.MasterData.FieldChangePointData.MASTER_BASE_NAME;
	private const Geo.Common.Tools.TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.CSV;

	/// <summary>
	/// Sub-managers created in the constructor. field_set_data_manager is also called directly for
	/// every field-set-id lookup in this class.
	/// </summary>
	FieldSetDataManager field_set_data_manager;
	NpcDataManager npc_data_manager;
	PlaceableFieldObjectDataManager placeable_field_object_data_manager;
	FieldEventAreaDataManager field_event_area_data_manager;

	/// <summary>
	/// Filled by the convert_* callbacks and cleared in RequestLoadOnGameStart before each reload.
	/// </summary>
	Dictionary<FieldModelId, MapMasterData> dic_map_master_data = new Dictionary<FieldModelId, MapMasterData>();
	Dictionary<int, List<FieldChangePointMasterData>> dic_field_change = new Dictionary<int, List<FieldChangePointMasterData>>();
	Dictionary<FieldPlayerSpawnID,PlayerSpawnMasterData> dic_player_spawn = new Dictionary<FieldPlayerSpawnID, PlayerSpawnMasterData>();

	MasterDataLoaderHolder					master_data_loader_holder = new MasterDataLoaderHolder();
	AsyncMasterDataLoader<Geo.MasterData.MapData>				map_master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.MapData>();
	AsyncMasterDataLoader<Geo.MasterData.FieldChangePointData>			field_change_point_master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.FieldChangePointData>();
	AsyncMasterDataLoader<Geo.MasterData.PlayerSpawnData>		player_spawn_master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.PlayerSpawnData>();

	/// <summary>
	/// Each sub-manager is added to the holder, and this class forwards its startup and game-start
	/// requests and readiness checks to that holder.
	/// </summary>
	public FieldDataManager()
	{
		field_set_data_manager = new FieldSetDataManager();
		npc_data_manager = new NpcDataManager();
		placeable_field_object_data_manager = new PlaceableFieldObjectDataManager();
		field_event_area_data_manager = new FieldEventAreaDataManager();

		master_data_loader_holder.Add(field_set_data_manager);
		master_data_loader_holder.Add(npc_data_manager);
		master_data_loader_holder.Add(placeable_field_object_data_manager);
		master_data_loader_holder.Add(field_event_area_data_manager);
	}
	/// <summary>
	/// Mirrors the integer fogMode column by declaration order: 0 Non, 1 Linear, 2 Expen, 3 Exp2.
	/// </summary>
	enum FogSettings
	{
		Non,
		Linear,
		Expen,
		Exp2,
	}

	/// <summary>
	/// Immutable bundle returned by GetFogParam. fogLength holds the fog start in x and the fog end
	/// in y.
	/// </summary>
	public class FogParamData
	{
		public FogParamData (bool _b_use, FogMode _mode, Vector2 _length, float _density, Color32 _color)
		{
			isFogUse = _b_use;
			fogMode = _mode;
			fogLength = _length;
			fogDensity = _density;
			fogColor = _color;
		}

		public bool isFogUse { get; private set; }
		public FogMode fogMode { get; private set; }
		public Vector2 fogLength { get; private set; }
		public float fogDensity { get; private set; }
		public Color32 fogColor { get; private set; }
	}
	#endregion
}
