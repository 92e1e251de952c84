/*
 * Loads the attribute enhancement rate table once at game start and indexes each row by its
 * enhancement point, so the cost of each point can be looked up or summed over a range.
 * RequestLoadOnGameStart hands loaded_callback to the async loader, which fills dic_master. Find
 * and CalcAmountAndPrice read only from that dictionary, so they see nothing until the loader has
 * finished, which isReady reports. ArmsAttributeEnhanceMaster holds one row's point, price and
 * material amounts as read-only values.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.MasterData;
using Geo.Common.Tools;

/// <summary>
/// 強化レートマスターマネージャ
/// </summary>
public class ArmsAttributeEnhanceMasterManager : IMasterDataLoader, IReadyCheckable
{
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + ArmsAttributeEnhanceData.MASTER_BASE_NAME;
    AsyncMasterDataLoader<ArmsAttributeEnhanceData> master_data_loader = new AsyncMasterDataLoader<ArmsAttributeEnhanceData>();

    /// <summary>
    /// Keyed by enhancement point; a later row with the same point replaces the earlier one, since
    /// loaded_callback assigns through the indexer.
    /// </summary>
    Dictionary<int, ArmsAttributeEnhanceMaster> dic_master = new Dictionary<int, ArmsAttributeEnhanceMaster>();
    /// <summary>
    /// 検索時にReadyかチェックする用
    /// </summary>
    public bool isReady
    {
        get
        {
            // IsLoadEndOnStartup is fixed at true, so this is true exactly when the game-start
            // load has finished.
            return IsLoadEndOnStartup && IsLoadEndOnGameStart;
        }
    }

    public bool IsLoadEndOnStartup
    {
        get { return true; }
    }

    public void RequestLoadOnStartup()
    {
    }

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
    }

    private bool loaded_callback(ArmsAttributeEnhanceData[] _loaded_master_datas)
    {
        // Null or empty input leaves dic_master untouched and returns false to the loader.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            ArmsAttributeEnhanceData data = _loaded_master_datas[i];

            // Rows with point 0 are never stored, so Find(0) returns null.
            if (data.EnhancePoint == 0)
            {
                continue;
            }
            var enhance_data = new ArmsAttributeEnhanceMaster(data);
            var enhance_point = enhance_data.EnhancePoint;
            this.dic_master[enhance_point] = enhance_data;
        }

        return true;
    }
    public ArmsAttributeEnhanceMaster Find(int _enhance_point)
    {
        if (!this.dic_master.ContainsKey(_enhance_point))
        {
            return null;
        }

        return this.dic_master[_enhance_point];
    }

    /// <summary>
    /// 強化ポイントの範囲から必要素材数と価格を計算する
    /// </summary>
    public void CalcAmountAndPrice(int _base_enhance_point, int _target_enhance_point, int _rarity, bool _is_accounting, out ArmsAttributeEnhanceCostItemAmount _cost_item_amount, out int _price)
    {
        _cost_item_amount = new ArmsAttributeEnhanceCostItemAmount();
        _price = 0;
        // Sums the steps strictly above the base up to and including the target, so base 3 and
        // target 5 add points 4 and 5. If the target is not above the base, the loop does not run
        // and both outputs stay zero. Points without a row are skipped and add nothing.
        for (int i = _base_enhance_point + 1; i <= _target_enhance_point; i++)
        {
            ArmsAttributeEnhanceMaster master = this.Find(i);
            if (master == null)
                continue;

            _cost_item_amount += master.CostItemAmounts;
            _price += ArmsAttributeParameter.CalcPrice(master.Price, _rarity, _is_accounting);
        }
    }
}

/// <summary>
/// 強化レートマスター
/// </summary>
public class ArmsAttributeEnhanceMaster
{
    /// <summary>
    /// 強化ポイント
    /// </summary>
    public readonly int EnhancePoint;

    /// <summary>
    /// 価格
    /// </summary>
    public readonly int Price;

    /// <summary>
    /// アイテム使用数データ
    /// </summary>
    public readonly ArmsAttributeEnhanceCostItemAmount CostItemAmounts;

    /// <summary>
    /// 作成
    /// </summary>
    public ArmsAttributeEnhanceMaster(ArmsAttributeEnhanceData _data)
    {
        this.EnhancePoint = _data.EnhancePoint;
        this.Price = _data.Price;
        this.CostItemAmounts = new ArmsAttributeEnhanceCostItemAmount(
              (int)_data.AmountMaterial_S,
              (int)_data.AmountMaterial_A,
              (int)_data.AmountMaterial_B,
              (int)_data.AmountMaterial_C,
              (int)_data.AmountMaterial_D,
              (int)_data.AmountMaterial_E);
    }
}
