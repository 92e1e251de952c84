/*
 * Loads the attribute enhancement material table at game start and keeps one entry per enhancement
 * type, so the material items, name and icon for a type can be found. RequestLoadOnGameStart
 * passes loaded_callback to the async loader, which builds an ArmsAttributeEnhanceMaterialMaster
 * for each row into dic_master. Find reads that dictionary and returns null for an unknown type or
 * before the load. isReady follows the loader alone, since the startup phase always reports done.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.MasterData;
using Geo.Common.Tools;

/// <summary>
/// 属性強化素材マスターマネージャ
/// </summary>
public class ArmsAttributeEnhanceMaterialMasterManager : IMasterDataLoader, IReadyCheckable
{
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + ArmsAttributeEnhanceMaterialData.MASTER_BASE_NAME;
    AsyncMasterDataLoader<ArmsAttributeEnhanceMaterialData> master_data_loader = new AsyncMasterDataLoader<ArmsAttributeEnhanceMaterialData>();

    /// <summary>
    /// One entry per type; a repeated type in the data keeps the last row.
    /// </summary>
    Dictionary<ArmsAttributeEnhanceType, ArmsAttributeEnhanceMaterialMaster> dic_master = new Dictionary<ArmsAttributeEnhanceType, ArmsAttributeEnhanceMaterialMaster>();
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
    }

    private bool loaded_callback(ArmsAttributeEnhanceMaterialData[] _loaded_master_datas)
    {
        // Empty or null data returns false and adds nothing.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            ArmsAttributeEnhanceMaterialData data = _loaded_master_datas[i];

            // Rows typed None are skipped, so Find(None) always returns null.
            if (data.EnhanceType == ArmsAttributeEnhanceType.None)
            {
                continue;
            }
            var enhance_data = new ArmsAttributeEnhanceMaterialMaster(data);
            var enhance_point = enhance_data.EnhanceType;
            this.dic_master[enhance_point] = enhance_data;
        }

        return true;
    }
    public ArmsAttributeEnhanceMaterialMaster Find(ArmsAttributeEnhanceType _enhance_type)
    {
        if (!this.dic_master.ContainsKey(_enhance_type))
        {
            return null;
        }

        return this.dic_master[_enhance_type];
    }

}

/// <summary>
/// 必要素材情報
/// </summary>
public class ArmsAttributeEnhanceMaterialMaster
{
    /// <summary>
    /// 強化タイプ
    /// </summary>
    public readonly ArmsAttributeEnhanceType EnhanceType;

    /// <summary>
    /// アイテムId群
    /// </summary>
    public readonly ArmsAttributeEnhanceMaterial[] MaterialIds;

    /// <summary>
    /// メニューテキストID
    /// </summary>
    private readonly int MenuTextId;

    /// <summary>
    /// アイコンID
    /// </summary>
    private readonly int IconId;

    /// <summary>
    /// 作成
    /// </summary>
    public ArmsAttributeEnhanceMaterialMaster(ArmsAttributeEnhanceMaterialData _data)
    {
        // MenuTextId and IconId stay private; callers reach them only through GetItemName and
        // GetItemIconParam.
        this.EnhanceType = _data.EnhanceType;
        this.MenuTextId = _data.MenuTextId;
        this.IconId = _data.IconId;

        // Material slots are stored from grade E up to S, the reverse of the S-to-E order used for
        // amounts in ArmsAttributeEnhanceMaster, so index 0 is the E item. Code that walks this
        // array must not assume the amount order.
        this.MaterialIds = new ArmsAttributeEnhanceMaterial[]{
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.E, _data.ItemMasterIdMaterial_E),
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.D, _data.ItemMasterIdMaterial_D),
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.C, _data.ItemMasterIdMaterial_C),
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.B, _data.ItemMasterIdMaterial_B),
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.A, _data.ItemMasterIdMaterial_A),
            new ArmsAttributeEnhanceMaterial(ArmsAttributeEnhanceMaterialType.S, _data.ItemMasterIdMaterial_S),
        };
    }

    /// <summary>
    /// アイテム名
    /// </summary>
    public string GetItemName()
    {

        // The name is looked up through TextDataManager on every call rather than cached, so it
        // follows whatever text data that manager currently holds.
        return Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.MenuText, MenuTextId);
    }

    /// <summary>
    /// アイコンのパラメータ
    /// </summary>
    public ItemIconParam GetItemIconParam()
    {
        // Builds a fresh icon parameter from IconId through ItemIconMasterDataManager each time it
        // is called.
        return Singleton<ItemIconMasterDataManager>.Instance.CreateFromIconId(IconId);
    }
}
