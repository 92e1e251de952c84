/*
 * A singleton that loads one enemy action file per enemy species at game start. Each file is named
 * "ActionData_Enemy" plus the species id, in the "Enemy/" subdirectory. Every async read callback
 * counts one completion. On success it converts each action entry into task data and stores an
 * EnemyActionData under the species id. Readiness is the completion count reaching the number of
 * reads requested. GetEnemyActionData returns null until then. LoadInitialDataCoroutine starts the
 * loads and yields once per frame until they are all done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Geo.Common.Tools;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

public class EnemyEditorDataManager : Singleton<EnemyEditorDataManager>, IMasterDataLoader, IReadyCheckable
{
    private const string path_sub_directory = "Enemy/";
    private const string path_data_name_base = "ActionData_Enemy";

    private int load_count;
    private int load_count_max;

    private Dictionary<int, EnemyActionData> enemy_action_data = new Dictionary<int, EnemyActionData>();

    /// <summary>敵のアクションデータ取得.</summary>
    public EnemyActionData GetEnemyActionData(EnemyID _enemy_id)
    {
        // Nothing is returned until every requested file has called back, even for species that
        // have already loaded.
        if(!isReady)
        {
            return null;
        }

        EnemyActionData ret_data = null;
        // Entries are keyed by species, so every EnemyID of the same species shares one action
        // data.
        if(enemy_action_data.TryGetValue(_enemy_id.GetSpecies(), out ret_data))
        {
            return ret_data;
        }
        return null;
    }
    
    //===============================================================

    public static string StrPathSubDirectory { get { return path_sub_directory; } }
    public static string StrPathDataNameBase { get { return path_data_name_base; } }

    public bool isReady { get { return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart; } }
    public bool IsLoadEndOnStartup { get { return true; } }
    /// <summary>
    /// Before RequestLoadOnGameStart both counts are 0, so this reports true.
    /// </summary>
    public bool IsLoadEndOnGameStart { get { return (load_count >= load_count_max); } }

    public void RequestLoadOnStartup()
    {
    }

    public void RequestLoadOnGameStart()
    {
        int[] speciesIds = EnemyMasterID.GetAllEnemySpeciesID();

        load_count = 0;
        // The target is set before any read starts, so an early callback cannot make the count
        // reach it too soon.
        load_count_max = speciesIds.Length;
        foreach (int speciesId in speciesIds)
        {
            EnemyEditor.EditDataIO.ReadAsync(
                path_data_name_base + speciesId.ToString(), 
                path_sub_directory, 
                load_call_back, 
                speciesId
                );
        }
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    public IEnumerator LoadInitialDataCoroutine()
    {
        this.RequestLoadOnGameStart();

        while (!IsLoadEndOnGameStart)
        {
            yield return null;
        }
    }
    
    private void load_call_back(EnemyEditor.ExportEditDataRoot _load_data, int _kick_back_id)
    {
        // The count goes up before the null check, so a failed read still counts toward readiness.
        load_count++;
        if (_load_data == null)
        {
            return;
        }

        create_and_add_enemy_action_data(_kick_back_id, _load_data);
    }

    private void create_and_add_enemy_action_data(int _species_id, EnemyEditor.ExportEditDataRoot _edit_data)
    {
        // Removing an existing entry lets a reload replace it, since Dictionary.Add would throw on
        // a duplicate key.
        if(enemy_action_data.ContainsKey(_species_id))
        {
            enemy_action_data.Remove(_species_id);
        }

        EnemySize size = EnemyMasterID.SpeciesToSize(_species_id);
        int modelID = EnemyMasterID.SpecisToModelID(_species_id);

		EnemyID id = new EnemyID(size, modelID);
        EnemyActionData action_data = new EnemyActionData(id);

        foreach (EnemyEditor.ExportEditDataAction actionPopData in _edit_data.arrayAction)
        {
            EnemyTaskData taskData = EditDataConverter.ToEnemyTaskData(actionPopData);
            // The raw actionID is cast straight to EnemyActionID.
            action_data.AddTaskData((EnemyActionID)actionPopData.actionID, taskData);
        }

		// Animation names are fixed only after all task data for the species has been added.
		action_data.FixAnimationNames();
        enemy_action_data.Add(_species_id, action_data);
    }
}
