/*
 * Loads weapon crafting recipes at game start, keyed by recipe id, and prepares each recipe's
 * displayable item once loading is done. RequestLoadOnGameStart feeds loaded_callback, which
 * builds an ArmsCraftMaster for each row. AttachOnGameStart must then run so that each master's
 * Attach creates its InventoryItemParameter, because itemParameter stays null until then.
 * GetArrayArmsCraftMaster collects those parameters for recipes whose unlock mission is cleared,
 * and Find returns a single recipe with its materials, skills, cost and success rate.
 */
using System.Collections.Generic;
using System.Linq;
using Geo.MasterData;
using Geo.Common;
using Geo.Common.Tools;
using Geo.Common.Item;

/// <summary>
/// 武器制作マスターマネージャ
/// </summary>
public class ArmsCraftMasterManager : IMasterDataLoader, IReadyCheckable
{
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.Arms_CraftData.MASTER_BASE_NAME;
    AsyncMasterDataLoader<Arms_CraftData> master_data_loader = new AsyncMasterDataLoader<Arms_CraftData>();

    /// <summary>
    /// Keyed by CraftRecipeId; duplicate ids keep the last row.
    /// </summary>
    Dictionary<int, ArmsCraftMaster> dic_master = new Dictionary<int, ArmsCraftMaster>();
    /// <summary>
    /// 検索時にReadyかチェックする用
    /// </summary>
    public bool isReady
    {
        get
        {
            return IsLoadEndOnStartup && IsLoadEndOnGameStart;
        }
    }

    /// <summary>
    /// Startup時のロードが完了したかどうか
    /// </summary>
    public bool IsLoadEndOnStartup
    {
        get { return true; }
    }

    public void RequestLoadOnStartup()
    {
    }

    /// <summary>
    /// GameStart時のロードが完了したかどうか
    /// </summary>
    public bool IsLoadEndOnGameStart
    {
        get { return master_data_loader.IsLoadEnd; }
    }

    public void RequestLoadOnGameStart()
    {
        TSVTextDataImporter.ImportType type = TSVTextDataImporter.ImportType.Stream;
        this.master_data_loader.Load(MASTER_DATA_PATH, type, this.loaded_callback);
    }

    public void AttachOnStartup()
    {

    }

    public void AttachOnGameStart()
    {
        // Walks every loaded recipe; dic_master must not change while this runs, or the enumerator
        // becomes invalid.
        var enumarator = this.dic_master.GetEnumerator();

        while (enumarator.MoveNext())
        {
            var master = enumarator.Current.Value;
            master.Attach();
        }
    }

    private bool loaded_callback(Arms_CraftData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            Arms_CraftData data = _loaded_master_datas[i];

            // Rows with recipe id 0 are skipped, so Find(0) returns null.
            if (data.CraftRecipeId == 0)
            {
                continue;
            }
            var craft_data = new ArmsCraftMaster(data);
            var recipe_id = craft_data.CraftRecipeId;
            this.dic_master[recipe_id] = craft_data;
        }

        return true;
    }

    /// <summary>
    /// インベントリアイテムパラメータの配列に変換して返す
    /// </summary>
    public InventoryItemParameter[] GetArrayArmsCraftMaster()
    {
        var list_item = new List<InventoryItemParameter>();
        var enumarator = this.dic_master.GetEnumerator();

        while (enumarator.MoveNext())
        {
            var master = enumarator.Current.Value;

            // 未解放ミッションチェック
            if (master.DisplayMissionId != 0 && Singleton<MissionDataManager>.Instance.IsCleardMissionID(master.DisplayMissionId) == false)
            {
                continue;
            }

            // Adds the instance built by Attach, so this needs AttachOnGameStart to have run
            // first.
            list_item.Add(master.itemParameter);
        }
        return list_item.ToArray();
    }
    /// <summary>
    /// Returns null for an unknown recipe id or before the load has filled dic_master.
    /// </summary>
    public ArmsCraftMaster Find(int _recipe_id)
    {
        if (!this.dic_master.ContainsKey(_recipe_id))
        {
            return null;
        }

        return this.dic_master[_recipe_id];
    }
}

/// <summary>
/// 武器制作マスター
/// </summary>
public class ArmsCraftMaster
{
    /// <summary>
    /// Fixed slot counts: every recipe gets exactly five material slots and four skill slots,
    /// whether they are filled or not.
    /// </summary>
    public const int MAX_NEED_MATERIAL = 5;

    public const int MAX_ADD_SKILL = 4;

    /// <summary>
    /// レシピID
    /// </summary>
    public readonly int CraftRecipeId;

    /// <summary>
    /// 装備アイテムのマスターID
    /// </summary>
    public readonly int ItemMasterId;

    /// <summary>
    /// 練成代金
    /// </summary>
    public readonly int Money;

    /// <summary>
    /// ミッションID
    /// </summary>
    public readonly int DisplayMissionId;

    /// <summary>
    /// 成功率
    /// </summary>
    public readonly float SuccessRate;

    /// <summary>
    /// 必要素材配列
    /// </summary>
    RecipeMaterial[] array_recipe_material;
    /// <summary>
    /// Returns the stored array itself, so a caller that writes into it changes the recipe for
    /// every other user.
    /// </summary>
    public RecipeMaterial[] arrayRecipeMaterial
    {
        get { return this.array_recipe_material; }
    }

    /// <summary>
    /// 付加する武器スキル情報配列
    /// </summary>
    ArmsSkillStatusSimple[] array_arms_skill;
    public ArmsSkillStatusSimple[] arrayArmsSkill
    {
        get { return this.array_arms_skill; }
    }

    /// <summary>
    /// 大成功時に追加される武器スキルID群
    /// </summary>
    int[] great_success_arms_skill_ids;
    public int[] greatSuccessArmsSkillIds
    {
        get { return this.great_success_arms_skill_ids; }
    }

    /// <summary>
    /// 装備アイテム情報
    /// </summary>
    /// <remarks>参照渡し、全て同じインスタンス</remarks>
    public InventoryItemParameter itemParameter
    {
        get;
        private set;
    }

    /// <summary>
    /// 作成
    /// </summary>
    public ArmsCraftMaster(Arms_CraftData _data)
    {
        this.ItemMasterId = _data.CraftItemMasterId;
        this.CraftRecipeId = _data.CraftRecipeId;
        this.Money = _data.Money;
        this.DisplayMissionId = _data.DisplayMissionId;

        // Example: a stored 7500 becomes 0.75 and a stored 10000 becomes 1.0.
        this.SuccessRate = _data.SuccessRate / 10000.0f; //%が報酬値に入っているのでfloat(0f~1f)に直す

        // 必要素材情報作成
        this.array_recipe_material = new RecipeMaterial[MAX_NEED_MATERIAL];
        // All five slots are created even when the data leaves a slot empty; GetAmount scans them
        // in this order.
        this.array_recipe_material[0] = new RecipeMaterial(_data.MaterialId1, _data.MaterialAmount1);
        this.array_recipe_material[1] = new RecipeMaterial(_data.MaterialId2, _data.MaterialAmount2);
        this.array_recipe_material[2] = new RecipeMaterial(_data.MaterialId3, _data.MaterialAmount3);
        this.array_recipe_material[3] = new RecipeMaterial(_data.MaterialId4, _data.MaterialAmount4);
        this.array_recipe_material[4] = new RecipeMaterial(_data.MaterialId5, _data.MaterialAmount5);

        // 武器スキル情報マスター作成
        this.array_arms_skill = new ArmsSkillStatusSimple[MAX_ADD_SKILL];
        // The (byte) cast keeps only the low 8 bits, so levels above 255 would wrap.
        this.array_arms_skill[0] = new ArmsSkillStatusSimple(_data.ArmsSkillId1, (byte)_data.ArmsSkillLv1);
        this.array_arms_skill[1] = new ArmsSkillStatusSimple(_data.ArmsSkillId2, (byte)_data.ArmsSkillLv2);
        this.array_arms_skill[2] = new ArmsSkillStatusSimple(_data.ArmsSkillId3, (byte)_data.ArmsSkillLv3);
        this.array_arms_skill[3] = new ArmsSkillStatusSimple(_data.ArmsSkillId4, (byte)_data.ArmsSkillLv4);

        // 大成功時に追加される武器スキルのリスト情報を作りやすく変換
        var skill_list = new List<int>();
        // Only ids above 0 are kept, so the array holds 0 to 2 entries; with only the second id
        // set, it has one entry holding that id.
        if (_data.GreatSuccessArmsSkillId1 > 0)
        {
            skill_list.Add(_data.GreatSuccessArmsSkillId1);
        }
        if (_data.GreatSuccessArmsSkillId2 > 0)
        {
            skill_list.Add(_data.GreatSuccessArmsSkillId2);
        }
        this.great_success_arms_skill_ids = skill_list.ToArray();
    }

    /// <summary>
    /// 装備アイテム情報作成
    /// </summary>
    /// <remarks>明示的に呼んで、インスタンス作成</remarks>
    public void Attach()
    {
        //装備アイテム情報作成
        this.itemParameter = new InventoryItemParameter(this.CraftRecipeId, this.ItemMasterId, 1);

        // 武器スキル情報追加
        {
            // Each call replaces itemParameter with a new instance. All four skill slots of its
            // collection are set in order, including empty ones.
            ArmsSkillCollection default_skill_collection = this.itemParameter.armsSkillCollection;
            for (int arms_skill_point = 0; arms_skill_point < this.array_arms_skill.Length; arms_skill_point++)
            {
                ArmsSkillStatusSimple skills = this.array_arms_skill[arms_skill_point];
                bool is_visible = true;
                // Filled slots are always visible; an empty slot's visibility depends on the item
                // type and the slot index.
                if (skills.IsEmpty)
                {
                    // 武器スキルが空の際、非表示かどうかチェック
                    is_visible = ArmsSkillCollection.NeedVisibleEmptySkill(this.itemParameter.itemType, arms_skill_point);
                }
                default_skill_collection.Set(arms_skill_point, new ArmsSkillStatus(skills.Id, skills.Level), is_visible);
            }
        }

        // DM代金
        this.itemParameter.SetShowTaldavexCredit(this.Money);
    }

    /// <summary>
    /// 指定の素材IDの必要数を返す
    /// </summary>
    public int GetAmount(int _item_master_id)
    {
        // Returns the need amount of the first slot whose master id matches, or 0 when no slot
        // matches.
        if (this.array_recipe_material == null || this.array_recipe_material.Length == 0)
        {
            return 0;
        }
        for (int i = 0; i < this.array_recipe_material.Length; i++)
        {
            var material = this.array_recipe_material[i];
            if (material.masterID == _item_master_id)
            {
                return material.needAmount;
            }
        }
        return 0;
    }
}
