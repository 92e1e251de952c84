/*
 * Maps ground sound ids and ground types to sound effect ids from a table loaded at game start.
 * RequestLoadOnGameStart clears ground_se_data and passes convert_data to the async loader.
 * FindSeId finds a record by id and picks the column for the ground type. GetGroundSeIds collects
 * the distinct non-zero ids across all records for a set of types.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.MasterData;

public class GroundSeDataManager : IMasterDataLoader
{
    private const Geo.Common.Tools.TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.Stream;

    private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + GroundSeData.MASTER_BASE_NAME;

    private Dictionary<int, GroundSeData> ground_se_data = new Dictionary<int, GroundSeData>();

    private AsyncMasterDataLoader<GroundSeData> master_data_loader = new AsyncMasterDataLoader<GroundSeData>();

    public bool IsLoadEndOnStartup
    {
        get
        {
            return true;
        }
    }

    public bool IsLoadEndOnGameStart
    {
        get
        {
            return this.master_data_loader.IsLoadEnd;
        }
    }

    public void RequestLoadOnStartup()
    {
        // 無し
    }

    public void RequestLoadOnGameStart()
    {
        // Clearing first keeps a repeated load from hitting Add on ids already stored.
        this.ground_se_data.Clear();

        this.master_data_loader.Load(MASTER_DATA_PATH, GroundSeDataManager.IMPORT_TYPE, convert_data);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private static int get_se_id(GroundSeData _ground_se_data, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        switch (_ground_type)
        {
            case GroundEffectUtility.GROUND_TYPE.DEFAULT: return _ground_se_data.DefaultSeId;
            case GroundEffectUtility.GROUND_TYPE.SAND:    return _ground_se_data.SandSeId;
            case GroundEffectUtility.GROUND_TYPE.STONE:   return _ground_se_data.StoneSeId;
            case GroundEffectUtility.GROUND_TYPE.GRASS:   return _ground_se_data.GrassSeId;
            case GroundEffectUtility.GROUND_TYPE.WATER:   return _ground_se_data.WaterSeId;
            case GroundEffectUtility.GROUND_TYPE.SNOW:    return _ground_se_data.SnowSeId;
            case GroundEffectUtility.GROUND_TYPE.IRON:    return _ground_se_data.IronSeId;
            case GroundEffectUtility.GROUND_TYPE.BOARD:   return _ground_se_data.BoardSeId;
            case GroundEffectUtility.GROUND_TYPE.CARPET:  return _ground_se_data.CarpetSeId;
            case GroundEffectUtility.GROUND_TYPE.BONE:    return _ground_se_data.BoneSeId;
            case GroundEffectUtility.GROUND_TYPE.CAVE:    return _ground_se_data.CaveSeId;
            // Types without a column give 0, which GetGroundSeIds skips.
            default:                                      return 0;
        }
    }

    private GroundSeData[] get_ground_se_data_all()
    {
        // Copies the current values into a fresh array.
        List<GroundSeData> data_list = new List<GroundSeData>(this.ground_se_data.Values);
        return data_list.ToArray();
    }

    public int[] GetGroundSeIds(GroundEffectUtility.GROUND_TYPE[] _ground_types)
    {
        // Null or empty input returns an empty array.
        if (_ground_types == null || _ground_types.Length == 0) return new int[0];

        HashSet<int> hash_set = new HashSet<int>();

        GroundSeData[] data_array = this.get_ground_se_data_all();
        for (int i = 0; i < data_array.Length; ++i)
        {
            for (int j = 0; j < _ground_types.Length; ++j)
            {
                int se_id = this.FindSeId(data_array[i].Id, _ground_types[j]);
                // Zero ids are dropped and the set keeps one copy of each id, so two records both
                // using id 5 for grass add 5 once. The result order follows set enumeration and is
                // not defined.
                if (se_id == 0) continue;
                hash_set.Add(se_id);
            }
        }

        int[] se_ids = new int[hash_set.Count];
        hash_set.CopyTo(se_ids);
        return se_ids;
    }

    public int FindSeId(int _ground_se_id, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        return get_se_id(this.find_ground_se_data(_ground_se_id), _ground_type);
    }

    private GroundSeData find_ground_se_data(int _id)
    {
        if (this.master_data_loader.IsLoadEnd == false)
        {
            return null;
        }

        // The indexer throws KeyNotFoundException for an id not in the table.
        return this.ground_se_data[_id];
    }

    private bool convert_data(GroundSeData[] _loaded_master_datas)
    {
        // Null or empty data returns false and stores nothing.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        foreach (GroundSeData data in _loaded_master_datas)
        {
            // Add throws on a repeated Id, so table ids must be unique.
            this.ground_se_data.Add(data.Id, data);
        }

        return true;
    }
}
