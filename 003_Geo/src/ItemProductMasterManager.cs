/*
 * Loads item product rows over the network at game start, indexes them by product id, and later
 * resolves each row against item master data and arms-skill entries. The loader hands rows to
 * loaded_callback, which rebuilds dic_master. AttachOnGameStart then calls OnAttach on every
 * stored ItemProductMaster, and Find serves lookups. Nothing is loaded at startup, so readiness
 * depends only on the game-start load. Attaching has to follow loading, because OnAttach reads the
 * row that each ItemProductMaster keeps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Geo.MasterData;
using Geo.Common.Tools;

public class ItemProductMasterManager : IMasterDataLoader, IReadyCheckable
{
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.ItemProduct.MASTER_BASE_NAME;

    private AsyncMasterDataLoader<Geo.MasterData.ItemProduct> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.ItemProduct>();
    private Dictionary<int, ItemProductMaster> dic_master = new Dictionary<int, ItemProductMaster>();

    public ItemProductMasterManager()
    {
    }

    #region IReadyCheckable

    public bool isReady
    {
        get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; }
    }

    #endregion

    #region interface IMasterDataLoader

    public bool IsLoadEndOnStartup
    {
        get { return true; }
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
    }

    public void RequestLoadOnGameStart()
    {
        TSVTextDataImporter.ImportType import_type = TSVTextDataImporter.ImportType.Network;
        this.master_data_loader.Load(
            this.MASTER_DATA_PATH,
            import_type,
            this.loaded_callback);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
        Dictionary<int, ItemProductMaster>.Enumerator _e = this.dic_master.GetEnumerator();
        while (_e.MoveNext())
        {
            ItemProductMaster _product_master = _e.Current.Value;
            _product_master.OnAttach();
        }
    }

    #endregion

    /// <summary>
    /// When nothing arrived, this returns false and leaves dic_master as it was. Otherwise the
    /// dictionary is cleared and refilled, and rows with id 0 (InvalidProductId) are skipped. A
    /// repeated id stops the loop and returns false, keeping only the entries added before the
    /// repeat.
    /// </summary>
    private bool loaded_callback(Geo.MasterData.ItemProduct[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null ||
            _loaded_master_datas.Length == 0)
        {
            return false;
        }

        this.dic_master.Clear();
        for (int _i = 0; _i < _loaded_master_datas.Length; _i++)
        {
            Geo.MasterData.ItemProduct _product = _loaded_master_datas[_i];
            if (_product.ItemProductId == ItemProductMaster.InvalidProductId)
            {
                continue;
            }

            ItemProductMaster _product_master = new ItemProductMaster(_product);
            if (this.dic_master.ContainsKey(_product.ItemProductId))
            {
                return false;
            }

            this.dic_master.Add(_product.ItemProductId, _product_master);
        }

        return true;
    }

    /// <summary>
    /// Returns null for ids that were not loaded, including 0, since rows with that id are never
    /// stored.
    /// </summary>
    internal ItemProductMaster Find(int itemProductId)
    {
        ItemProductMaster itemMaster = null;
        if (false == this.dic_master.TryGetValue(itemProductId, out itemMaster))
        {
            return null;
        }

        return itemMaster;
    }
}

/// <summary>
/// Wraps one product row. The id is available at once, while ItemMaster and ArmsSkills stay null
/// until OnAttach resolves them.
/// </summary>
public class ItemProductMaster
{
    public const int InvalidProductId = 0;

    public int ItemProductId { get; private set; }
    public IItemMasterData ItemMaster { get; private set; }
    public ArmsSkillCollection ArmsSkills { get; private set; }

    Geo.MasterData.ItemProduct itemProduct = null;

    public ItemProductMaster(Geo.MasterData.ItemProduct itemProduct)
    {
        ItemProductId = itemProduct.ItemProductId;
        this.itemProduct = itemProduct;
    }

    public void OnAttach()
    {
        // Resolves the item through the ItemMasterDataManager singleton, so that manager has to be
        // able to find the id when attaching runs.
        ItemMaster = Singleton<ItemMasterDataManager>.Instance.Find(itemProduct.ItemMasterId);

        //武器スキルデータ実体作成
        ArmsSkillCollection skills = new ArmsSkillCollection();
        // Slots whose skill id is 0 are dropped before indexing, so the remaining skills are
        // packed from index 0. For example, ids 5, 0, 7, 0 become indexes 0 and 1.
        var simpleArmsSkills = new Geo.Common.Item.ArmsSkillStatusSimple[]
        {
            new Geo.Common.Item.ArmsSkillStatusSimple(itemProduct.ArmsSkillId1, itemProduct.ArmsSkillLv1),
            new Geo.Common.Item.ArmsSkillStatusSimple(itemProduct.ArmsSkillId2, itemProduct.ArmsSkillLv2),
            new Geo.Common.Item.ArmsSkillStatusSimple(itemProduct.ArmsSkillId3, itemProduct.ArmsSkillLv3),
            new Geo.Common.Item.ArmsSkillStatusSimple(itemProduct.ArmsSkillId4, itemProduct.ArmsSkillLv4)
        }.Where(s => s.Id != 0).ToArray();

        for (int i = 0; i < simpleArmsSkills.Length; i++)
        {
            var simpleStatus = simpleArmsSkills[i];
            bool isEnable = true;
            // Only skills reported as empty consult ItemMaster.ItemType, so for those skills
            // ItemMaster must have been found.
            if (simpleStatus.IsEmpty)
            {
                isEnable = ArmsSkillCollection.NeedVisibleEmptySkill(ItemMaster.ItemType, i);
            }
            skills.Set(i, simpleArmsSkills[i].Id, simpleArmsSkills[i].Level, isEnable);
        }
        this.ArmsSkills = skills;

        // The row is released once it has been converted. OnAttach reads it at the start, so a
        // second call would find itemProduct null.
        itemProduct = null;
    }
}
