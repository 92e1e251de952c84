/*
 * Loads the skill-install recipe table at game start and maps each item master id to its recipe:
 * the lottery table id and the avatar type that is permitted. The loader callback writes the rows
 * into a dictionary, and Find reads from it. The startup phase is a no-op, so isReady follows only
 * the game-start loader.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

public class AvatarSkillInstallRecipeData
{
    public int                  ItemMasterId;
    public int                  TableId;
    public GameParameter.AvatarType PermissionType;

    public AvatarSkillInstallRecipeData(AvatarSkillInstallRecipe _data)
    {
        ItemMasterId    = _data.ItemMasterId;
        TableId         = _data.TableId;
        PermissionType  = _data.PermissionType;
    }
}



/// <summary>
///     冒険者スキルインストール レシピの
///     マスターデータを管理するクラス
/// </summary>
public class AvatarSkillInstallRecipeDataManager 
    : IMasterDataLoader, IReadyCheckable
{
    /// <summary>マスタデータファイルのフルパス</summary>
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + AvatarSkillInstallRecipe.MASTER_BASE_NAME;

    AsyncMasterDataLoader<AvatarSkillInstallRecipe> master_data_loader = new AsyncMasterDataLoader<AvatarSkillInstallRecipe>();

    /// <summary>
    /// One recipe per item id. The dictionary is never cleared, so a reload overwrites matching ids
    /// and keeps ids that are no longer in the table.
    /// </summary>
    Dictionary<int, AvatarSkillInstallRecipeData> dic_master = new Dictionary<int, AvatarSkillInstallRecipeData>();


    public AvatarSkillInstallRecipeDataManager()
    {
        
    }

    #region IReadyCheckable
    public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }
    #endregion

    #region IMasterDataLoader
    public bool IsLoadEndOnStartup { get { return true; } }
    public void RequestLoadOnStartup() { }
    public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }


    /// <summary>ゲーム開始時の読み込み開始リクエスト</summary>
	public void RequestLoadOnGameStart()
    {
        var import_type = TSVTextDataImporter.ImportType.DELETE_TAG;
        master_data_loader.Load(MASTER_DATA_PATH, import_type, loaded_callback);
    }

    /// <summary>
    /// 起動時読み込み結果の反映
    /// </summary>
    public void AttachOnStartup() { }

    /// <summary>
    /// ゲーム開始時読み込み結果の反映
    /// </summary>
    public void AttachOnGameStart() { }
    #endregion

    /// <summary>
    /// 読み込み完了コールバック
    /// </summary>
    /// <param name="_loaded_master_datas"></param>
    /// <returns></returns>
    private bool loaded_callback(AvatarSkillInstallRecipe[] _loaded_master_datas)
    {
        // A null or empty load changes nothing and leaves earlier entries in place.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }

        for(int i = 0; i < _loaded_master_datas.Length; i++)
        {
            var _data = _loaded_master_datas[i];
            AvatarSkillInstallRecipeData _recipe_data = new AvatarSkillInstallRecipeData(_data);

            int _item_id = _data.ItemMasterId;
            // Assigning through the indexer means a later row with the same item id replaces an
            // earlier one, so the last row wins, unlike the first-wins rule in the other managers.
            dic_master[_item_id] = _recipe_data;
        }

        return true;
    }

    /// <summary>
    /// Returns null for an item with no recipe.
    /// </summary>
    public AvatarSkillInstallRecipeData Find(int _item_id)
    {
        if (!dic_master.ContainsKey(_item_id)) return null;

        return dic_master[_item_id];
    }
}
