/*
 * Maps ground effect ids and ground types to effect names and to a flag for using the ray hit
 * position, from a table loaded at game start. RequestLoadOnGameStart clears the dictionary and
 * hands convert_data to the async loader, which fills ground_effect_data by id. Public lookups
 * find a record through find_ground_effect_data, then pick the column for the ground type through
 * a static switch. GetGroundEffectNames gathers the distinct names across all records for a set of
 * ground types.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.MasterData;

public class GroundEffectDataManager : IMasterDataLoader
{
    private const Geo.Common.Tools.TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.Stream;

    private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + GroundEffectData.MASTER_BASE_NAME;

    /// <summary>
    /// Keyed by record id; filled only by convert_data.
    /// </summary>
    private Dictionary<int, GroundEffectData> ground_effect_data = new Dictionary<int, GroundEffectData>();

    private AsyncMasterDataLoader<GroundEffectData> master_data_loader = new AsyncMasterDataLoader<GroundEffectData>();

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
        // Clearing first lets a repeated load run without convert_data's Add throwing on ids
        // already present.
        this.ground_effect_data.Clear();

        this.master_data_loader.Load(MASTER_DATA_PATH, GroundEffectDataManager.IMPORT_TYPE, convert_data);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private static string get_effect_name(GroundEffectData _ground_effect_data, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        switch (_ground_type)
        {
            case GroundEffectUtility.GROUND_TYPE.DEFAULT: return _ground_effect_data.DefaultEffectName;
            case GroundEffectUtility.GROUND_TYPE.SAND:    return _ground_effect_data.SandEffectName;
            case GroundEffectUtility.GROUND_TYPE.STONE:   return _ground_effect_data.StoneEffectName;
            case GroundEffectUtility.GROUND_TYPE.GRASS:   return _ground_effect_data.GrassEffectName;
            case GroundEffectUtility.GROUND_TYPE.WATER:   return _ground_effect_data.WaterEffectName;
            case GroundEffectUtility.GROUND_TYPE.SNOW:    return _ground_effect_data.SnowEffectName;
            case GroundEffectUtility.GROUND_TYPE.IRON:    return _ground_effect_data.IronEffectName;
            case GroundEffectUtility.GROUND_TYPE.BOARD:   return _ground_effect_data.BoardEffectName;
            case GroundEffectUtility.GROUND_TYPE.CARPET:  return _ground_effect_data.CarpetEffectName;
            case GroundEffectUtility.GROUND_TYPE.BONE:    return _ground_effect_data.BoneEffectName;
            case GroundEffectUtility.GROUND_TYPE.CAVE:    return _ground_effect_data.CaveEffectName;
            // Ground types without a column give an empty name, which GetGroundEffectNames drops.
            default:                                      return "";
        }
    }
    private static bool is_use_hit_ray_position(GroundEffectData _ground_effect_data, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        switch (_ground_type)
        {
            // Only a stored value of exactly 1 counts as true; 0, 2 or any other value gives
            // false.
            case GroundEffectUtility.GROUND_TYPE.DEFAULT: return _ground_effect_data.DefaultIsUseHitPos == 1;
            case GroundEffectUtility.GROUND_TYPE.SAND:    return _ground_effect_data.SandIsUseHitPos    == 1;
            case GroundEffectUtility.GROUND_TYPE.STONE:   return _ground_effect_data.StoneIsUseHitPos   == 1;
            case GroundEffectUtility.GROUND_TYPE.GRASS:   return _ground_effect_data.GrassIsUseHitPos   == 1;
            case GroundEffectUtility.GROUND_TYPE.WATER:   return _ground_effect_data.WaterIsUseHitPos   == 1;
            case GroundEffectUtility.GROUND_TYPE.SNOW:    return _ground_effect_data.SnowIsUseHitPos    == 1;
            case GroundEffectUtility.GROUND_TYPE.IRON:    return _ground_effect_data.IronIsUseHitPos    == 1;
            case GroundEffectUtility.GROUND_TYPE.BOARD:   return _ground_effect_data.BoardIsUseHitPos   == 1;
            case GroundEffectUtility.GROUND_TYPE.CARPET:  return _ground_effect_data.CarpetIsUseHitPos  == 1;
            case GroundEffectUtility.GROUND_TYPE.BONE:    return _ground_effect_data.BoneIsUseHitPos    == 1;
            case GroundEffectUtility.GROUND_TYPE.CAVE:    return _ground_effect_data.CaveIsUseHitPos    == 1;
            default:                                      return false;
        }
    }

    private GroundEffectData[] get_ground_effect_data_all()
    {
        // Copies the current values into a new array, a snapshot of the loaded records.
        List<GroundEffectData> data_list = new List<GroundEffectData>(this.ground_effect_data.Values);
        return data_list.ToArray();
    }

    public string[] GetGroundEffectNames(GroundEffectUtility.GROUND_TYPE[] _ground_types)
    {
        // Null or empty input returns a new empty array before any lookup.
        if (_ground_types == null || _ground_types.Length == 0) return new string[0];

        // The set removes repeats, so if two records use the same name for sand, that name appears
        // once. The result comes from set enumeration, so its order is not defined.
        HashSet<string> hash_set = new HashSet<string>();

        GroundEffectData[] data_array = this.get_ground_effect_data_all();
        for (int i = 0; i < data_array.Length; ++i)
        {
            for (int j = 0; j < _ground_types.Length; ++j)
            {
                // Looks each record up again by its Id through the public lookup, covering every
                // record and type pair.
                string name = this.FindEffectName(data_array[i].Id, _ground_types[j]);
                if (string.IsNullOrEmpty(name)) continue;
                hash_set.Add(name);
            }
        }

        string[] names = new string[hash_set.Count];
        hash_set.CopyTo(names);
        return names;
    }

    public string FindEffectName(int _ground_effect_id, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        return get_effect_name(this.find_ground_effect_data(_ground_effect_id), _ground_type);
    }

    public bool IsUseHitRayPosition(int _ground_effect_id, GroundEffectUtility.GROUND_TYPE _ground_type)
    {
        // Uses the same record lookup as FindEffectName, then reads the flag column for the ground
        // type.
        return is_use_hit_ray_position(this.find_ground_effect_data(_ground_effect_id), _ground_type);
    }

    private GroundEffectData find_ground_effect_data(int _id)
    {
        if (this.master_data_loader.IsLoadEnd == false)
        {
            return null;
        }

        // An id that was not loaded makes the dictionary indexer throw KeyNotFoundException, so
        // callers must pass existing ids.
        return this.ground_effect_data[_id];
    }

    private bool convert_data(GroundEffectData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            // Null or empty data returns false and stores nothing.
            return false;
        }

        foreach (GroundEffectData data in _loaded_master_datas)
        {
            // Add throws ArgumentException on a repeated Id, so ids in the table must be unique.
            this.ground_effect_data.Add(data.Id, data);
        }

        return true;
    }
}
