/*
 * Collects the effect names, SE ids and voice ids that a set of EffectParameters needs, then loads
 * and later releases them. Default and MEMO entries register their effect id, SE entries their sub
 * id, and VOICE entries their voice id. AOE and projectile entries are resolved through master
 * data to their effect names and SE ids; other types register nothing. Merge unions the id sets of
 * another instance. LoadResource loads every id and counts loads per id, and DisposeResource
 * requests disposal once per counted load and then resets the counts. Voice ids are loaded through
 * FieldPlayerManager and are not cleared or disposed here.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

/// <summary>
/// エフェクトタイムラインリソース
/// </summary>
public class EffectTimeLineResource
{
    // スクリーンエフェクトは未対応

	/// <summary>
	/// エフェクトID
	/// </summary>
	HashSet<string> effect_id_set = new HashSet<string>();

	/// <summary>
	/// SE ID
	/// </summary>
	HashSet<int> se_id_set = new HashSet<int>();

	/// <summary>
	/// 音声 ID
	/// </summary>
	HashSet<int> voice_id_set = new HashSet<int>();


	/// <summary>
	/// ロードカウント(エフェクト)
	/// </summary>
	Dictionary<string, int> dict_effect_load_count = new Dictionary<string, int>();

	/// <summary>
	/// ロードカウント(SE)
	/// </summary>
	Dictionary<int, int> dict_se_load_count = new Dictionary<int, int>();


	/// <summary>
	/// エフェクトパラメータ群登録
	/// </summary>
	/// <param name="_effect_parameters"></param>
	public void RegisterEffectParameters(EffectParameter[] _effect_parameters)
	{
		// A null array registers nothing; null entries inside it are skipped one by one.
		if(_effect_parameters == null){
			return;
		}
		for(int ii = 0; ii < _effect_parameters.Length; ii++)
		{
			RegisterEffectParameter(_effect_parameters[ii]);
		}
	}

	/// <summary>
	/// エフェクトパラメータ登録
	/// </summary>
	/// <param name="_effect_parameter"></param>
	public void RegisterEffectParameter(EffectParameter _effect_parameter)
	{
		if(_effect_parameter == null){
			return;
		}

		// タイプによって振り分ける
		switch(_effect_parameter.effectType)
		{
			case EffectParameter.EffectType.Default:
			register_effect_id(_effect_parameter.effectID);
			break;
					
			// For MEMO entries, EffectParameter has already cut the id down to its third "_"
			// segment when one exists.
			case EffectParameter.EffectType.EffectMemorize:
			register_effect_id(_effect_parameter.effectID);
			break;	
			
			case EffectParameter.EffectType.SoundEffect:
			// SE uses the number after the first "_". For example, "SE_120" registers 120.
			register_se_id(_effect_parameter.subID);
			break;	

			case EffectParameter.EffectType.Voice:
			register_voice_id(_effect_parameter.voiceMasterId);
			break;	

			case EffectParameter.EffectType.Aoe:
			register_aoe_id(_effect_parameter.subID);
			break;

			case EffectParameter.EffectType.PlayerProjectile:
			register_player_projectile(_effect_parameter.subID);
			break;

			case EffectParameter.EffectType.EnemyProjectile:
			register_enemy_projectile(_effect_parameter.subID);
			break;
		}
	}

	/// <summary>
	/// 取り込み
	/// </summary>
	/// <param name="_effect_time_line_resource"></param>
	public void Merge(EffectTimeLineResource _effect_time_line_resource)
	{
		if(_effect_time_line_resource == null){
			return;
		}
		// Only the id sets are merged. Load counts stay per instance, so disposal covers only what
		// this instance itself loaded.
		effect_id_set.UnionWith(_effect_time_line_resource.effect_id_set);
		se_id_set.UnionWith(_effect_time_line_resource.se_id_set);
		voice_id_set.UnionWith(_effect_time_line_resource.voice_id_set);
	}

	/// <summary>
	/// 登録したidのクリア
	/// </summary>
	public void ClearId()
	{
		// Load counts are kept, so a later DisposeResource still releases what was loaded.
		effect_id_set.Clear();
		se_id_set.Clear();
		// 音声はクリアしない。
	}


	/// <summary>
	/// リソースのロード
	/// </summary>
	/// <param name="_field_object_id"></param>
	public void LoadResource(FieldObjectId _field_object_id)
	{
		// エフェクトのリソース
        if(SingletonDeletableMonoBehaviour<EffectManager>.IsEntityInstance)
		{
			// Effects are loaded only when EffectManager exists. The SE loop below has no such
			// check.
			foreach(var id in effect_id_set)
			{
                // リソースロード
                EffectManager.Instance.LoadResource(id);

                if (!dict_effect_load_count.ContainsKey(id))
                {
                    // Example: LoadResource called twice with "fx_a" in the set gives a count of
                    // 2, so DisposeResource sends two dispose requests for it.
                    dict_effect_load_count.Add(id, 1);
                }
                else
                {
                    dict_effect_load_count[id]++;
                }
			}
        }

		// SEのリソース
		foreach(var id in se_id_set)
		{
            // リソースロード
            SoundManager.Instance.LoadResource(SoundManager.SoundType.SE, id);

            if(!dict_se_load_count.ContainsKey(id))
            {
                dict_se_load_count.Add(id, 1);
            }
            else{
                dict_se_load_count[id] ++;
            }
        }


		// 音声のリソース
		LoadVoiceResources(_field_object_id);
	}

    /// <summary>
    /// 音声リソースのロード
    /// </summary>
	public void LoadVoiceResources(FieldObjectId _field_object_id)
	{
		// Voices are skipped when there is no FieldPlayerManager. The whole voice id set is sent
		// on every call.
		if(SingletonDeletableMonoBehaviour<FieldPlayerManager>.IsEntityInstance){
			SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.LoadVoiceResource(_field_object_id, GenerateVoiceIdArray());
		}
	}

	/// <summary>
	/// リソースの破棄
	/// </summary>
	/// <param name="_player_id"></param>
	public void DisposeResource(int _player_id)
	{
		// エフェクトのリソース
		foreach(var id in dict_effect_load_count)
		{
            // 複数ロードされている可能性があるため回数分破棄命令する
            for (int i = 0; i < id.Value; ++i)
            {
			    // Disposal goes through ResourceDisposeManager as a request, once per counted
			    // load.
			    ResourceDisposeManager.Instance.RequestDisposeEffect(id.Key);
            }
		}
		// Counts reset after the requests, so a second DisposeResource call sends nothing until
		// the next load.
		dict_effect_load_count.Clear();

		// SEのリソース
		foreach(var id in dict_se_load_count)
		{
            // 複数ロードされている可能性があるため回数分破棄命令する
            for (int i = 0; i < id.Value; ++i)
            {
                ResourceDisposeManager.Instance.RequestDisposeSe(id.Key);
            }
        }
		dict_se_load_count.Clear();
	}

	/// <summary>
	/// ロードしたリソースを破棄可能か
	/// </summary>
	public static bool IsCanDisposeResource
	{ 
		// True only when EffectManager exists and both EffectManager and SoundManager report their
		// async loads finished.
		get {
            // エフェクトマネージャーが生成されていない場合 false
            if (!SingletonDeletableMonoBehaviour<EffectManager>.IsEntityInstance)
            {
                return false;
            }

            // エフェクトの非同期ロードが終わっていない場合 false
            if(!EffectManager.Instance.isLoadEnd)
			{
				return false;
			}

			// SEの非同期ロードが終わっていない場合 false
			if(!SoundManager.Instance.isLoadEnd)
			{
				return false;
			}

			// 音声リソース破棄はNGにしている。

			return true;
		}
	}

	/// <summary>
	/// エフェクトIDのArrayを生成
	/// </summary>
	/// <returns></returns>
	public string[] GenerateEffectIdArray()
	{
		// The copy follows HashSet order, so callers get no particular order.
		string[] ret = new string[effect_id_set.Count];
		effect_id_set.CopyTo(ret);
		return ret;
	}

	/// <summary>
	/// SE IDのArrayを生成
	/// </summary>
	/// <returns></returns>
	public int[] GenerateSeIdArray()
	{
		int[] ret = new int[se_id_set.Count];
		se_id_set.CopyTo(ret);
		return ret;
	}

	/// <summary>
	/// 音声IDのArrayを生成
	/// </summary>
	/// <returns></returns>
	public int[] GenerateVoiceIdArray()
	{
		int[] ret = new int[voice_id_set.Count];
		voice_id_set.CopyTo(ret);
		return ret;
	}


	/// <summary>
	/// エフェクトID登録
	/// </summary>
	/// <param name="_effect_id"></param>
	private void register_effect_id(string _effect_id)
	{
		// Null or empty effect names are ignored. SE and voice ids are added as given, with no
		// range check.
		if(!string.IsNullOrEmpty(_effect_id)){
			effect_id_set.Add(_effect_id);
		}
	}

	/// <summary>
	/// SE ID登録
	/// </summary>
	/// <param name="_se_id"></param>
	private void register_se_id(int _se_id)
	{
		se_id_set.Add(_se_id);
	}


	/// <summary>
	/// 音声 ID登録
	/// </summary>
	/// <param name="_voice_id"></param>
	private void register_voice_id(int _voice_id)
	{
		voice_id_set.Add(_voice_id);
	}


	/// <summary>
	/// AOE登録
	/// </summary>
	/// <param name="_aoe_id"></param>
	private void register_aoe_id(int _aoe_id)
	{
		// エフェクト再生ID、着弾IDを登録
		var aoe_master = MasterDataManager.areaOfEffectData.Find(_aoe_id);

		// An AOE id unknown to master data registers nothing. Otherwise both the AOE effect and
		// its activation effect are registered.
		if( null == aoe_master ){
			return;
		}

		register_effect_id(aoe_master.EffectName);
		register_effect_id(aoe_master.ActivateEffectName);
	}


	/// <summary>
	/// プレイヤー飛翔体
	/// </summary>
	/// <param name="_edit_projectile_id"></param>
	private void register_player_projectile(int _edit_projectile_id)
	{
		load_edit_projectile_data(true, _edit_projectile_id);
	}

	/// <summary>
	/// 敵飛翔体
	/// </summary>
	/// <param name="_shot_projectile_id"></param>
	private void register_enemy_projectile(int _shot_projectile_id)
	{
		// An enemy shot refers to a projectile formation id, which is resolved from the enemy side
		// of the tables.
		var enemy_shot_data = MasterDataManager.enemyShotData.GetData(_shot_projectile_id);
		if(null == enemy_shot_data)
		{
			return;
		}

		// 敵に紐づく飛翔体編成IDでロードできるデータを取り込む
		load_edit_projectile_data(false, enemy_shot_data.UseEditProjectileId);
	}

	/// <summary>
	/// 飛翔体編成マスタデータ読み込み
	/// </summary>
	/// <param name="_is_player"></param>
	/// <param name="_edit_projectile_id"></param>
	private void load_edit_projectile_data(bool _is_player, int _edit_projectile_id)
	{
		// Player and enemy projectiles live in separate master tables, so the flag picks the
		// formation table and then the projectile table.
		IProjectileEditMaster master;

		if(_is_player){
			master = MasterDataManager.editProjectileData.GetPlayerData(_edit_projectile_id);
		}
		else{
			master = MasterDataManager.editProjectileData.GetEnemyData(_edit_projectile_id);
		}

		if(null == master){
			return;
		}

		// 編成に登録されているマスタ飛翔体データをロードして取り込む
		for(int ii = 0; ii < master.arrayProjectile.Length; ii++){
			DerivedProjectileItem item = master.arrayProjectile[ii];

			var projectile_id = item.projectileId;

			IProjectileMaster projectile_master = null;
			if(_is_player){
				projectile_master = MasterDataManager.projectileData.GetPlayerProjectileData(projectile_id);
			}
			else{
				projectile_master = MasterDataManager.projectileData.GetEnemyProjectileData(projectile_id);
			}

			// Formation entries whose projectile id is missing from master data are skipped.
			if(null == projectile_master){
				continue;
			}

			// 使用するエフェクトの登録
			var effect_name = projectile_master.EffectName;
			if(!string.IsNullOrEmpty(effect_name)){
				register_effect_id(effect_name);
			}

			// 発射SE登録
			var se = projectile_master.SeId;
			// SE id 0 means the projectile has no launch sound.
			if(se != 0)
			{
				se_id_set.Add(projectile_master.SeId);
			}
		}
	}
}
