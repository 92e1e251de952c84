/*
 * Loads the enemy anger-effect table asynchronously and groups its rows by enemy species, since
 * several rows can share a species. Callers ask by EnemyID or EnemyController, and
 * find_enemy_anger_effects resolves the species. It returns a copy of that species' rows, or null
 * before loading ends or when there are none. CreateRageEffectParams turns each row into an
 * AngerEffectParam by resolving the row's bone name on the controller and building an offset
 * vector.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;
using Geo.DataAccess;
using UnityEngine;
using GeoClient;

public class EnemyAngerDataManager : IMasterDataLoader, IReadyCheckable
{
    private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyAngerEffect.MASTER_BASE_NAME;
    private const TSVTextDataImporter.ImportType IMPORT_TYPE = Geo.Common.Tools.TSVTextDataImporter.ImportType.MasterData;

    /// <summary>
    /// Each list keeps rows in load order, so the returned arrays follow the table's row order.
    /// </summary>
    private Dictionary<int, List<EnemyAngerEffect>> dic_rage_data_list = new Dictionary<int, List<EnemyAngerEffect>>();

    private AsyncMasterDataLoader<EnemyAngerEffect> master_data_loader = new AsyncMasterDataLoader<EnemyAngerEffect>();

    public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }

    public bool IsLoadEndOnStartup
    {
        get
        {
            return true;
        }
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
        // Clearing first stops a repeated load from appending the same rows to existing lists a
        // second time.
        dic_rage_data_list.Clear();
        master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, convert_to_dictionary);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private bool convert_to_dictionary(EnemyAngerEffect[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length <= 0)
        {
            return false;
        }

        // 同じIDのデータがあるので
        // キーごとにリストで管理します。

        foreach (var data in _loaded_master_datas)
        {
            List<EnemyAngerEffect> list;
            // Creates the species' list the first time the species appears; later rows with the
            // same species are appended to it.
            if (!dic_rage_data_list.TryGetValue(data.SpeciesId, out list))
            {
                list = new List<EnemyAngerEffect>();
                dic_rage_data_list.Add(data.SpeciesId, list);
            }
            list.Add(data);
        }
        return true;
    }

    public string[] FindAngerEffectNames(EnemyID _enemy_id)
    {
        var array_effects = find_enemy_anger_effects(_enemy_id);
        if (array_effects == null)
        {
            return null;
        }
        var array_names = new string[array_effects.Length];
        for(int i = 0; i < array_effects.Length; i++)
        {
            array_names[i] = array_effects[i].EffectName;
        }
        return array_names;
    }

    public AngerEffectParam[] CreateRageEffectParams(EnemyController _controller)
    {
        if (null == _controller)
        {
            return null;
        }
        var array_effects = find_enemy_anger_effects(_controller.masterId);
        if (array_effects == null)
        {
            return null;
        }

        var array_effect_datas = new AngerEffectParam[array_effects.Length];
        for(int i = 0; i < array_effects.Length; i++)
        {
            var effect_data = array_effects[i];
            var transform = _controller.FindChildTransform(effect_data.TargetBone);
            if (null == transform)
            {
                // One missing bone aborts the whole result with null and discards the params
                // already built.
                return null;
            }

            var pos = new Vector3(effect_data.OffsetX, effect_data.OffsetY, effect_data.OffsetZ);

            array_effect_datas[i] = new AngerEffectParam(effect_data.EffectName, transform, pos);
        }

        return array_effect_datas;
    }

    private EnemyAngerEffect[] find_enemy_anger_effects(EnemyID _enemy_id)
    {
        // Gating on isReady returns null while loading is in progress instead of a partial group.
        if (!isReady)
        {
            return null;
        }

        if (_enemy_id == null)
        {
            return null;
        }

        int species_id = _enemy_id.GetSpecies();
        List<EnemyAngerEffect> list;
        if (!dic_rage_data_list.TryGetValue(species_id, out list))
        {
            return null;
        }
        // ToArray copies the list, so callers cannot change the stored group.
        return list.ToArray();
    }
}

/// <summary>
/// Pairs an effect name with the bone transform it belongs to and an offset taken straight from the
/// master row.
/// </summary>
public class AngerEffectParam
{
    public Transform targetBone;

    public string effectName;

    public Vector3 position;

    public AngerEffectParam(string _effectName, Transform _targetBone, Vector3 _pos)
    {
        effectName = _effectName;
        targetBone = _targetBone;
        position = _pos;
    }
}
