/*
 * Loads weapon dismantling data at game start, keyed by the weapon's item master id, so the money
 * cost and possible material drops for a weapon can be looked up. loaded_callback builds an
 * ArmsDismantleMaster for each row. AttachOnGameStart then calls Attach on each one, which in turn
 * attaches every DismantleItemParameter it holds; that step must follow a finished load, or there
 * is nothing to attach. Find returns null for weapons without a row.
 */
using System.Collections.Generic;
using System.Linq;
using Geo.MasterData;
using Geo.Common;
using Geo.Common.Tools;
using Geo.Common.Item;

/// <summary>
/// 武器分解マスターマネージャ
/// </summary>
public class ArmsDismantleMasterManager : IMasterDataLoader, IReadyCheckable
{
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.Arms_DismantleData.MASTER_BASE_NAME;
    AsyncMasterDataLoader<Arms_DismantleData> master_data_loader = new AsyncMasterDataLoader<Arms_DismantleData>();

    /// <summary>
    /// Keyed by ItemMasterId; a repeated id keeps the last row.
    /// </summary>
    Dictionary<int, ArmsDismantleMaster> dic_master = new Dictionary<int, ArmsDismantleMaster>();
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
        // Runs Attach on every stored master; call it only after the game-start load, since
        // dic_master is empty before then.
        var enumarator = this.dic_master.GetEnumerator();

        while (enumarator.MoveNext())
        {
            var master = enumarator.Current.Value;
            master.Attach();
        }
    }

    private bool loaded_callback(Arms_DismantleData[] _loaded_master_datas)
    {
        // Null or empty data returns false and leaves dic_master unchanged.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            Arms_DismantleData data = _loaded_master_datas[i];

            // Rows with item id 0 are skipped, so Find(0) returns null.
            if (data.ItemMasterId == 0)
            {
                continue;
            }
            var craft_data = new ArmsDismantleMaster(data);
            var recipe_id = craft_data.ItemMasterId;
            this.dic_master[recipe_id] = craft_data;
        }

        return true;
    }
    public ArmsDismantleMaster Find(int _item_master_id)
    {
        if (!this.dic_master.ContainsKey(_item_master_id))
        {
            return null;
        }

        return this.dic_master[_item_master_id];
    }
}

/// <summary>
/// 武器分解マスター
/// </summary>
public class ArmsDismantleMaster
{
    /// <summary>
    /// 武器のマスターID
    /// </summary>
    public readonly int ItemMasterId;

    /// <summary>
    /// 分解代金
    /// </summary>
    public readonly int Money;

    /// <summary>
    /// 分解素材アイテムパラメータマスター
    /// </summary>
    public readonly DismantleItemParameter[] DismantleItems;
    /// <summary>
    /// 配列で作り直す
    /// </summary>
    public ArmsDismantleMaster(Arms_DismantleData _data)
    {
        this.ItemMasterId = _data.ItemMasterId;
        this.Money = _data.Money;
        // Only slots with an item id above 0 are kept, in slot order, so an array index is not a
        // slot number. With slots 1 and 3 set, slot 3 sits at index 1 of a two-element array.
        var list = new List<DismantleItemParameter>();
        if (_data.GetItemId1 > 0)
        {
            list.Add(new DismantleItemParameter(_data.GetItemId1, _data.GetRate1));
        }
        if (_data.GetItemId2 > 0)
        {
            list.Add(new DismantleItemParameter(_data.GetItemId2, _data.GetRate2));
        }
        if (_data.GetItemId3 > 0)
        {
            list.Add(new DismantleItemParameter(_data.GetItemId3, _data.GetRate3));
        }
        if (_data.GetItemId4 > 0)
        {
            list.Add(new DismantleItemParameter(_data.GetItemId4, _data.GetRate4));
        }
        if (_data.GetItemId5 > 0)
        {
            list.Add(new DismantleItemParameter(_data.GetItemId5, _data.GetRate5));
        }
        this.DismantleItems = list.ToArray();
    }

    internal void Attach()
    {
        // Attaches every kept drop; an all-empty row yields a zero-length array, and nothing
        // happens here.
        for (int i = 0; i < this.DismantleItems.Length; i++)
        {
            this.DismantleItems[i].Attach();
        }
    }
}
