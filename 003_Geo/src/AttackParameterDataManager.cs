/*
 * Loads the player and enemy attack parameter tables asynchronously at game start and indexes them
 * for lookup. RequestLoadOnGameStart empties both dictionaries and starts one loader per table,
 * and each loader's callback fills its own dictionary. Player rows are keyed by parameter id.
 * Enemy rows are grouped first by enemy id and then by parameter id inside a nested
 * EnemyAttackParamDataSet. The startup phase does nothing and always reports done, so isReady
 * turns true once both game-start loaders report load end. Every lookup returns null for an
 * unknown id instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 攻撃のパラメータのマスターデータマネジャ
/// </summary>
public class AttackParameterDataManager : IMasterDataLoader, IReadyCheckable
{
    /// <summary>攻撃パラメータの無効ID</summary>
	const int INVALID_PARAMETER_ID = 0;

    /// <summary>プレイヤー用のマスターデータ格納辞書</summary>
	Dictionary<int, PlayerAttackParamMaster> dic_player = new Dictionary<int, PlayerAttackParamMaster>();

    /// <summary>敵用のマスターデータ格納辞書</summary>
	Dictionary<int, EnemyAttackParamDataSet> dic_enemy = new Dictionary<int, EnemyAttackParamDataSet>();

    /// <summary>プレイヤー用のマスターデータパス</summary>
	readonly string PLAYER_MASTER_DATA_PATH = "Data/MasterData/" + PlayerAttackParameterData.MASTER_BASE_NAME;
	
    /// <summary>敵用のマスターデータパス</summary>
	readonly string ENEMY_MASTER_DATA_PATH = "Data/MasterData/" + EnemyAttackParameterData.MASTER_BASE_NAME;

    /// <summary>プレイヤー用のマスターデータローダー</summary>
	AsyncMasterDataLoader<PlayerAttackParameterData> master_data_loader_player = new AsyncMasterDataLoader<PlayerAttackParameterData>();

    /// <summary>敵用のマスターデータローダー</summary>
	AsyncMasterDataLoader<EnemyAttackParameterData> master_data_laoder_enemy = new AsyncMasterDataLoader<EnemyAttackParameterData>();

    /// <summary>準備完了状態</summary>
	public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }

    /// <summary>起動時読み込みの完了状況</summary>
	public bool IsLoadEndOnStartup { get { return true; } }

    /// <summary>起動時読み込み開始のリクエスト</summary>
	public void RequestLoadOnStartup() { }

    /// <summary>ゲーム開始時のロード完了状況</summary>
	public bool IsLoadEndOnGameStart { get { return master_data_loader_player.IsLoadEnd && master_data_laoder_enemy.IsLoadEnd; } }

    /// <summary>ゲーム開始時の読み込み開始リクエスト</summary>
	public void RequestLoadOnGameStart()
	{
        // Clearing first matters because both callbacks keep the first entry for a key, so
        // leftovers from an earlier load would shadow the reloaded rows.
        dic_player.Clear();
        dic_enemy.Clear();

        // Both tables are parsed with the same DELETE_TAG import type.
        var import_type = TSVTextDataImporter.ImportType.DELETE_TAG;
        master_data_loader_player.Load(PLAYER_MASTER_DATA_PATH, import_type, loaded_callback_player);
        master_data_laoder_enemy.Load(ENEMY_MASTER_DATA_PATH, import_type, loaded_callback_enemy);
    }

    /// <summary>
    /// 起動時読み込み結果の反映
    /// </summary>
    public void AttachOnStartup() { }

    /// <summary>
    /// ゲーム開始時読み込み結果の反映
    /// </summary>
    public void AttachOnGameStart() { }

    /// <summary>
    /// プレイヤー用読み込み完了コールバック
    /// </summary>
    /// <param name="_loaded_master_datas"></param>
    /// <returns></returns>
	bool loaded_callback_player(PlayerAttackParameterData[] _loaded_master_datas)
    {
        // A null or empty result adds nothing, so the player dictionary stays empty after the
        // clear in RequestLoadOnGameStart.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }

        foreach (var _data in _loaded_master_datas)
        {
            // Rows with id 0 are never stored, so GetPlayerAttack(0) always returns null.
            if (_data.PlayerAttackParamId == INVALID_PARAMETER_ID) { continue; }

            // When ids repeat, the first row in file order wins and later rows are skipped.
            if (dic_player.ContainsKey(_data.PlayerAttackParamId)) { continue; }

            dic_player.Add(_data.PlayerAttackParamId, new PlayerAttackParamMaster(_data));
        }
        return true;
    }

    /// <summary>
    /// 敵用の読み込み完了コールバック
    /// </summary>
    /// <param name="_loaded_master_datas"></param>
    /// <returns></returns>
    private bool loaded_callback_enemy(EnemyAttackParameterData[] _loaded_master_datas)
    {
        // Same empty-input guard as the player callback; the enemy dictionary stays empty.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }

        foreach (var _data in _loaded_master_datas)
        {
            // Rows are grouped per enemy, for example rows (enemy 5, param 1), (5, 2) and (7, 1)
            // give two sets: set 5 holds params 1 and 2, and set 7 holds param 1. Unlike the
            // player table, no row is skipped for an id of 0 here.
            EnemyAttackParamDataSet _data_set;

            // enemy_idでキーデータをひっぱる
            if ( !dic_enemy.TryGetValue(_data.EnemyId, out _data_set) )
            {
                // 見つからなかったため追加して取得
                _data_set = new EnemyAttackParamDataSet();
                dic_enemy[_data.EnemyId] = _data_set;
            }

            // データセットに登録
            _data_set.AddData(_data);
        }

        return true;
    }

    /// <summary>
    /// プレイヤー用の攻撃パラメータ取得
    /// </summary>
    /// <param name="_attak_param_id">攻撃パラメータID</param>
    /// <returns>攻撃パラメータ</returns>
    public PlayerAttackParamMaster GetPlayerAttack(int _attak_param_id)
    {
        // A missing id yields null, so callers must check the result.
        PlayerAttackParamMaster _out;
        if ( !dic_player.TryGetValue(_attak_param_id, out _out) ) {
            return null;
        }

        return _out;
    }

    /// <summary>
    /// 敵用の攻撃パラメータ取得
    /// </summary>
    /// <param name="_enemy_id">敵のID</param>
    /// <param name="_attack_param_id">攻撃パラメータID</param>
    /// <returns>攻撃パラメータ</returns>
    public EnemyAttackParamMaster GetEnemyAttack(EnemyID _enemy_id, int _attack_param_id)
    {
        // The key used is enemyServerId, which has to match the EnemyId column the enemy callback
        // grouped rows by.
        if (_enemy_id == null) { return null; }

        EnemyAttackParamDataSet _data_set;
        if ( !dic_enemy.TryGetValue(_enemy_id.enemyServerId, out _data_set) ) {
            return null;
        }

        return _data_set.GetData(_attack_param_id);
    }

    /// <summary>
    /// 敵用の攻撃パラメータ取得
    /// </summary>
    /// <param name="_enemy_full_id">敵のID</param>
    /// <param name="_attack_param_id">攻撃パラメータID</param>
    /// <returns>攻撃パラメータ</returns>
    public EnemyAttackParamMaster GetEnemyAttack(int _enemy_full_id, int _attack_param_id)
    {
        // Takes the raw enemy id directly and uses the same two-step lookup: a missing enemy or a
        // missing parameter both give null.
        EnemyAttackParamDataSet _data_set;
        if (!dic_enemy.TryGetValue(_enemy_full_id, out _data_set)) {
            return null;
        }
        return _data_set.GetData(_attack_param_id);
    }

    /// <summary>
    /// 敵攻撃パラメータデータの設定クラス
    /// </summary>
	private class EnemyAttackParamDataSet
    {
        /// <summary>攻撃パラメータの格納辞書</summary>
		Dictionary<int, EnemyAttackParamMaster> dic_master = new Dictionary<int, EnemyAttackParamMaster>();
		
		/// <summary>
		/// Null rows are ignored, and the first row for a parameter id is kept within one enemy's
		/// set.
		/// </summary>
		public void AddData(EnemyAttackParameterData _load_data)
        {
            if (_load_data == null) { return; }

            if (dic_master.ContainsKey(_load_data.EnemyParameterId)) { return; }

            dic_master[_load_data.EnemyParameterId] = new EnemyAttackParamMaster(_load_data);
        }

		/// <summary>
		/// Returns null when this enemy has no row with the given parameter id.
		/// </summary>
		public EnemyAttackParamMaster GetData(int _attack_param_id)
        {
            EnemyAttackParamMaster _out;
            if ( !dic_master.TryGetValue(_attack_param_id, out _out) ) { return null; }
            return _out;
        }
    }
}
