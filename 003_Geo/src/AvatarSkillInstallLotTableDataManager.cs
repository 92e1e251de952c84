/*
 * Loads the skill-install lottery table at game start into a flat list and returns the rows of one
 * table id. Each table id usually spans several rows with their own skill, level, weight and
 * percentage. The loader callback rebuilds the list, and Find scans it linearly. The startup phase
 * is a no-op, so isReady depends only on the game-start loader.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// Copies one row's fields as they are; nothing derives Percentage from Weight or the reverse.
/// </summary>
public class AvatarSkillInstallLotTableData
{
    public int      TableID;
    public int      ArmsSkillID;
    public byte     Level;
    public int      Weight;
    public float    Percentage;

    public AvatarSkillInstallLotTableData(AvatarSkillInstallLotTable _data)
    {
        TableID     = _data.TableId;
        ArmsSkillID = _data.ArmsSkillId;
        Level       = _data.Level;
        Weight      = _data.Weight;
        Percentage  = _data.Percentage;
    }
}


/// <summary>
///     冒険者スキルインストール 抽選テーブルの
///     マスターデータを管理するクラス
/// </summary>
public class AvatarSkillInstallLotTableDataManager
    : IMasterDataLoader, IReadyCheckable
{
    /// <summary>マスタデータファイルのフルパス</summary>
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + AvatarSkillInstallLotTable.MASTER_BASE_NAME;

    /// <summary>マスターデータローダー</summary>
	AsyncMasterDataLoader<AvatarSkillInstallLotTable> master_data_loader = new AsyncMasterDataLoader<AvatarSkillInstallLotTable>();

    /// <summary>
    /// Rows keep file order and duplicates are kept, since the list has no key.
    /// </summary>
    List<AvatarSkillInstallLotTableData> list_master = new List<AvatarSkillInstallLotTableData>();

    public AvatarSkillInstallLotTableDataManager()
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

    private bool loaded_callback(AvatarSkillInstallLotTable[] _loaded_master_datas)
    {
        // On an empty or null load this returns before Clear, so the previously loaded rows stay
        // in place.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }

        list_master.Clear();

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            AvatarSkillInstallLotTable _data = _loaded_master_datas[i];
            AvatarSkillInstallLotTableData _install_data = new AvatarSkillInstallLotTableData(_data);

            list_master.Add(_install_data);
        }
        return true;
    }

    /// <summary>
    /// Fills the caller's list so it can be reused without a new allocation; the list must not be
    /// null. Example: rows with table ids [1, 1, 2] make Find(1) yield the first two rows in order.
    /// </summary>
    public void Find(int _table_id, ref List<AvatarSkillInstallLotTableData> _list)
    {
        _list.Clear();

        int _cnt = list_master.Count;
        for (int i = 0; i < _cnt; i++)
        {
            if (list_master[i].TableID == _table_id) _list.Add(list_master[i]);
        }
    }

    /// <summary>
    /// Allocates on every call and returns an empty array when no row matches.
    /// </summary>
    public AvatarSkillInstallLotTableData[] Find(int _table_id)
    {
        List<AvatarSkillInstallLotTableData> _list = new List<AvatarSkillInstallLotTableData>();
        Find(_table_id, ref _list);
        return _list.ToArray();
    }
}
