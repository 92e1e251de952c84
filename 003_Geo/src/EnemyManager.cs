/*
 * Keeps enemies in a dictionary keyed by pop id. It creates, resyncs and destroys them from server
 * packets, and forwards move, action, buff, damage, part-break and death events to each enemy or
 * its controller. Resource loading runs in three steps: RegisterPopEnemyIds records the enemy ids
 * expected on the field, RequestLoadAllEnemyResources starts sound, effect and model loads derived
 * from them, and IsEndLoadAllEnemyResources is polled until all three finish. A lookup by an
 * unknown pop id returns false, null, zero or a default value instead of acting. PreDeleteInstance
 * tears down the enemies, the registered ids and the loaded sounds.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;

public class EnemyManager : SingletonDeletableMonoBehaviour<EnemyManager>
{
	public EnemyManager()
	{
	}

	/// <summary>
	/// True when enemy_wait_pop_parameter holds no entries; an empty dictionary counts as finished.
	/// </summary>
	public bool isCreateFinished
	{
		get
		{
			return this.enemy_wait_pop_parameter.Count <= 0;
		}
	}

	private void Awake()
	{
		this.SetParent("FieldManager");
	}

	/// <summary>
	/// Resynchronises the field with a full list of pop events. Known pop ids are reinitialised in
	/// place through InitRelogin, known ids missing from the list are destroyed, and unknown ids
	/// are created. A null or empty list returns false and leaves existing enemies untouched, so
	/// this method cannot clear the field. Each Position array needs at least three elements.
	/// </summary>
	public bool CreateEnemies(IList<EnemyPopEvent> _pop_parameters)
	{
		if (_pop_parameters == null || _pop_parameters.Count <= 0)
		{
			return false;
		}
		// Example: the field holds pop ids 1 and 2 and the list carries 2 and 5; id 2 is
		// reinitialised, id 1 is destroyed and id 5 is created.
		List<int> kept_pop_ids = new List<int>();
		List<EnemyPopEvent> new_pop_events = new List<EnemyPopEvent>();
		for (int i = 0; i < _pop_parameters.Count; i++)
		{
			EnemyPopEvent enemyPopEvent = _pop_parameters[i];
			Enemy enemy = null;
			if (this.dic_enemy.TryGetValue(enemyPopEvent.PopId, out enemy))
			{
				Vector3 pos = new Vector3(enemyPopEvent.Position[0], enemyPopEvent.Position[1], enemyPopEvent.Position[2]);
				BuffEvent buff = new BuffEvent(enemyPopEvent.BuffDict);
				short lastReceivedOnStateActionPacketId = enemyPopEvent.ActionUniqueId;
				enemy.enemyController.InitRelogin(pos, enemyPopEvent.RotationY, enemyPopEvent.BrokenPartsIds, enemyPopEvent.IsDead, buff, lastReceivedOnStateActionPacketId);
				// A dead enemy is also dropped from LockonTargetManager's targets by its field
				// object id.
				if (enemyPopEvent.IsDead)
				{
					LockonTargetManager.RemoveTarget(enemyPopEvent.FieldObjectId);
				}
				kept_pop_ids.Add(enemyPopEvent.PopId);
			}
			else
			{
				new_pop_events.Add(enemyPopEvent);
			}
		}
		// Removal candidates are collected first because destroy_enemy removes entries from
		// dic_enemy. Changing a Dictionary while enumerating its Keys throws
		// InvalidOperationException.
		List<Enemy> removed_enemies = new List<Enemy>();
		foreach (int pop_id in this.dic_enemy.Keys)
		{
			if (!kept_pop_ids.Contains(pop_id))
			{
				removed_enemies.Add(this.dic_enemy[pop_id]);
			}
		}
		for (int j = 0; j < removed_enemies.Count; j++)
		{
			this.destroy_enemy(removed_enemies[j]);
		}
		for (int k = 0; k < new_pop_events.Count; k++)
		{
			EnemyPopEvent enemyPopEvent = new_pop_events[k];
			Vector3 vPos = new Vector3(enemyPopEvent.Position[0], enemyPopEvent.Position[1], enemyPopEvent.Position[2]);
			BuffEvent buff = new BuffEvent(enemyPopEvent.BuffDict);
			// A created enemy uses Alive or Dead here, whereas a single pop event uses Pop (see
			// OnReceiveEnemyPopEvent).
			this.CreateEnemy(enemyPopEvent.MasterId, enemyPopEvent.PopId, enemyPopEvent.GroupId, enemyPopEvent.FieldObjectId, vPos, enemyPopEvent.RotationY, enemyPopEvent.BrokenPartsIds, (!enemyPopEvent.IsDead) ? CreateEnemyState.Alive : CreateEnemyState.Dead, buff);
		}
		return true;
	}

	/// <summary>
	/// The master id is decoded as an EnemyID server id. An already registered pop id returns false
	/// before anything is created, so a repeated pop event does not make a second enemy.
	/// </summary>
	public bool CreateEnemy(int _masterId, int _popId, int _groupId, FieldObjectId _object_id, Vector3 _vpos, float _rot_y, EnemyPartsId[] broken_pats_ids, CreateEnemyState _create_state, BuffEvent _buff)
	{
		EnemyID enemyId = new EnemyID(_masterId);
		if (this.dic_enemy.ContainsKey(_popId))
		{
			return false;
		}
		Enemy enemy = new Enemy(enemyId, _popId, _groupId, _object_id);
		// The enemy is registered before Create runs, so it stays in dic_enemy even if Create
		// returns false.
		this.dic_enemy.Add(_popId, enemy);
		return enemy.Create(_vpos, _rot_y, broken_pats_ids, _create_state, this.resource_holder_manager, _buff);
	}

	/// <summary>
	/// Looks up the enemy by the controller's popId. A null controller or an id no longer in the
	/// dictionary is ignored, so a second call for the same enemy does nothing.
	/// </summary>
	public void RemoveListAndDestroy(EnemyController _enemyController)
	{
		if (null == _enemyController)
		{
			return;
		}
		int popId = _enemyController.popId;
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(popId, out enemy))
		{
			return;
		}
		this.destroy_enemy(enemy);
	}

	/// <summary>
	/// Removes the dictionary entry before destroying, so lookups by this pop id fail from then on.
	/// Destroy receives false here, whereas the bulk teardown in clear_all_list_enemy passes true.
	/// </summary>
	private void destroy_enemy(Enemy _enemy)
	{
		if (_enemy == null)
		{
			return;
		}
		this.dic_enemy.Remove(_enemy.popId);
		_enemy.Destroy(false);
	}

	/// <summary>
	/// Cancels pending asynchronous creations first. It then destroys each enemy and clears the
	/// dictionary after the loop, because removing entries inside the foreach would break the
	/// enumeration. Collision parameters, pending model ids and held model resources are dropped as
	/// well.
	/// </summary>
	private void clear_all_list_enemy()
	{
		AsyncEnemyCreator.CancelAll();
		foreach (Enemy enemy in this.dic_enemy.Values)
		{
			enemy.Destroy(true);
		}
		this.dic_enemy.Clear();
		this.list_temp_collision_param.Clear();
		this.list_loading_model_id.Clear();
		this.resource_holder_manager.Release();
	}

	/// <summary>
	/// Must run before RequestLoadAllEnemyResources, which derives the sounds, effects and models
	/// to load from this set. A null array is ignored, and ids accumulate across calls until
	/// unregister_pop_enemy_ids clears them.
	/// </summary>
	public void RegisterPopEnemyIds(EnemyID[] _enemy_ids)
	{
		if (_enemy_ids == null)
		{
			return;
		}
		foreach (EnemyID item in _enemy_ids)
		{
			this.field_pop_enemy_id_set.Add(item);
		}
	}

	private void unregister_pop_enemy_ids()
	{
		this.field_pop_enemy_id_set.Clear();
	}

	/// <summary>
	/// Starts the loads without waiting; poll IsEndLoadAllEnemyResources to learn when they finish.
	/// </summary>
	public void RequestLoadAllEnemyResources()
	{
		this.request_load_se();
		this.request_load_effect();
		this.request_load_model();
	}

	/// <summary>
	/// Loads one model per distinct modelId, keeping the first registered id for each. Ids that
	/// differ only in size or version therefore share one load; for example, 200300 and 200301 both
	/// have model 3 and trigger a single request. Ids whose resource path cannot be built are
	/// skipped and never tracked, so they do not hold up completion.
	/// </summary>
	private void request_load_model()
	{
		this.list_loading_model_id.Clear();
		List<EnemyID> model_enemy_ids = new List<EnemyID>();
		foreach (EnemyID enemyID in this.field_pop_enemy_id_set)
		{
			EnemyID _enemy_id = enemyID;
			if (model_enemy_ids.Find((EnemyID _a) => _a.modelId == _enemy_id.modelId) == null)
			{
				model_enemy_ids.Add(_enemy_id);
			}
		}
		for (int i = 0; i < model_enemy_ids.Count; i++)
		{
			EnemyID model_enemy_id = model_enemy_ids[i];
			string resource_path = string.Empty;
			if (!AsyncEnemyCreator.BuildEnemyResourcePath(model_enemy_id, out resource_path))
			{
				continue;
			}
			this.list_loading_model_id.Add(model_enemy_id.modelId);
			// The modelId doubles as the callback id, so on_load_end_model can match each reply to
			// its pending entry.
			Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(resource_path, model_enemy_id.modelId, new Action<ResourceHolder, int>(this.on_load_end_model));
		}
	}

	/// <summary>
	/// Replies for ids that are no longer pending, for example after the list was cleared, are
	/// dropped. The id is removed even when the load produced null, so a failed load still counts
	/// as finished. Only non-null holders are kept, and clear_all_list_enemy releases them.
	/// </summary>
	private void on_load_end_model(ResourceHolder _loaded_obj, int _kickback_id)
	{
		if (!this.list_loading_model_id.Contains(_kickback_id))
		{
			return;
		}
		this.list_loading_model_id.Remove(_kickback_id);
		if (_loaded_obj == null)
		{
			return;
		}
		this.resource_holder_manager.Add(_loaded_obj);
	}

	private bool is_load_end_only_model
	{
		get
		{
			return this.list_loading_model_id.Count == 0;
		}
	}

	/// <summary>
	/// True only when every requested sound and effect reports loaded and no model load is pending.
	/// With nothing requested, all three checks pass.
	/// </summary>
	public bool IsEndLoadAllEnemyResources()
	{
		return this.is_end_load_se() && this.is_end_load_effect() && this.is_load_end_only_model;
	}

	private void unload_all_enemy_resources()
	{
		this.unload_se();
	}

	/// <summary>
	/// Collects sound ids from two sources for each registered enemy. The first is its action
	/// timeline; the second is the projectiles of its bullet entry, reached through enemyData by
	/// server id, then aragamiBulletId, then each projectile id. Zero means no sound and is
	/// skipped. An enemy without action data is skipped entirely, bullets included. The set is not
	/// cleared here, so repeated calls re-request every id gathered so far.
	/// </summary>
	private void request_load_se()
	{
		EnemyEditorDataManager instance = Singleton<EnemyEditorDataManager>.Instance;
		AragamiBulletDataManager aragamiBulletData = MasterDataManager.aragamiBulletData;
		foreach (EnemyID enemyID in this.field_pop_enemy_id_set)
		{
			EnemyActionData enemyActionData = instance.GetEnemyActionData(enemyID);
			if (enemyActionData == null)
			{
				continue;
			}
			foreach (int se_id in enemyActionData.effectTimeLineResource.GenerateSeIdArray())
			{
				if (se_id != 0)
				{
					this.se_id_set.Add(se_id);
				}
			}
			EnemyDataMaster data = MasterDataManager.enemyData.GetData(enemyID.enemyServerId);
			if (data == null)
			{
				continue;
			}
			AragamiBulletMaster bullet_data = aragamiBulletData.GetData(data.aragamiBulletId);
			if (bullet_data == null)
			{
				continue;
			}
			for (int j = 0; j < bullet_data.AllProjectileId.Length; j++)
			{
				PlayerProjectileMaster playerProjectileData = MasterDataManager.projectileData.GetPlayerProjectileData(bullet_data.AllProjectileId[j]);
				if (playerProjectileData == null)
				{
					continue;
				}
				if (playerProjectileData.SeId != 0)
				{
					this.se_id_set.Add(playerProjectileData.SeId);
				}
			}
		}
		foreach (int id in this.se_id_set)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, id);
		}
	}

	/// <summary>
	/// An empty set counts as finished; the check stops at the first id that SoundManager does not
	/// report as loaded.
	/// </summary>
	private bool is_end_load_se()
	{
		foreach (int id in this.se_id_set)
		{
			if (!SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, id))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Gathers effect names the same way request_load_se gathers sounds, adding the enemy's anger
	/// effect names as a third source. Null or empty names are skipped, and the set keeps each name
	/// only once across calls.
	/// </summary>
	private void request_load_effect()
	{
		EnemyEditorDataManager instance = Singleton<EnemyEditorDataManager>.Instance;
		EnemyDataManager enemyData = MasterDataManager.enemyData;
		EnemyAngerDataManager enemyAngerData = MasterDataManager.enemyAngerData;
		AragamiBulletDataManager aragamiBulletData = MasterDataManager.aragamiBulletData;
		foreach (EnemyID enemyID in this.field_pop_enemy_id_set)
		{
			EnemyActionData enemyActionData = instance.GetEnemyActionData(enemyID);
			if (enemyActionData == null)
			{
				continue;
			}
			foreach (string effect_id in enemyActionData.effectTimeLineResource.GenerateEffectIdArray())
			{
				if (!string.IsNullOrEmpty(effect_id))
				{
					this.effect_id_set.Add(effect_id);
				}
			}
			string[] anger_effect_names = enemyAngerData.FindAngerEffectNames(enemyID);
			if (anger_effect_names != null)
			{
				for (int j = 0; j < anger_effect_names.Length; j++)
				{
					if (!string.IsNullOrEmpty(anger_effect_names[j]))
					{
						this.effect_id_set.Add(anger_effect_names[j]);
					}
				}
			}
			EnemyDataMaster data = enemyData.GetData(enemyID.enemyServerId);
			if (data == null)
			{
				continue;
			}
			AragamiBulletMaster bullet_data = aragamiBulletData.GetData(data.aragamiBulletId);
			if (bullet_data == null)
			{
				continue;
			}
			for (int k = 0; k < bullet_data.AllProjectileId.Length; k++)
			{
				PlayerProjectileMaster playerProjectileData = MasterDataManager.projectileData.GetPlayerProjectileData(bullet_data.AllProjectileId[k]);
				if (playerProjectileData == null)
				{
					continue;
				}
				if (!string.IsNullOrEmpty(playerProjectileData.EffectName))
				{
					this.effect_id_set.Add(playerProjectileData.EffectName);
				}
			}
		}
		foreach (string key_name in this.effect_id_set)
		{
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadResource(key_name);
		}
	}

	private bool is_end_load_effect()
	{
		foreach (string key_name in this.effect_id_set)
		{
			if (!SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsLoadEnd(key_name))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Unloads every collected SE id, then empties the set.
	/// </summary>
	private void unload_se()
	{
		foreach (int itemId in this.se_id_set)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(itemId);
		}
		this.se_id_set.Clear();
	}

	/// <summary>
	/// Sizes the character controller from EnemyParameters and sets its step offset to 30. A null
	/// character controller or missing parameters returns false. A null enemy controller still
	/// returns true after the collision setup and skips only the layer assignment.
	/// </summary>
	public static bool InitCharacterControllerAndGameObject(CharacterController _chrCtrl, EnemyID _enemyId, EnemyController _enemy_controller)
	{
		if (null == _chrCtrl)
		{
			return false;
		}
		EnemyParameters enemyParameters = EnemyParameters.CreateEnemyParam(_enemyId);
		if (enemyParameters == null)
		{
			return false;
		}
		enemyParameters.SetCollisionParam(_chrCtrl);
		_chrCtrl.stepOffset = 30f;
		if (null == _enemy_controller)
		{
			return true;
		}
		Layer.SetToGameObject(_enemy_controller.gameObject, Layer.Type.Enemy);
		_enemy_controller.SetLayerMask();
		return true;
	}

	/// <summary>
	/// Returns false for an unknown pop id; otherwise it hands the move to the enemy and returns
	/// true, whatever the enemy does with it.
	/// </summary>
	public bool RequestMove(int _pop_id, Vector3 _position, float _rotation_y)
	{
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(_pop_id, out enemy))
		{
			return false;
		}
		enemy.RequestMove(_position, _rotation_y);
		return true;
	}

	public bool RequestMoveAction(DashStateRequestEvent _dash_packet)
	{
		// The owner's field object id value is used directly as the pop id key, as in the other
		// packet handlers.
		int pop_id = _dash_packet.OwnerFieldObjectId.Value;
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(pop_id, out enemy))
		{
			return false;
		}
		enemy.RequestMoveAction(_dash_packet);
		return true;
	}

	/// <summary>
	/// For an unknown pop id the out position is Vector3.zero and the result is false, and
	/// OnReceiveEnemyDamage then shows no damage text.
	/// </summary>
	public bool PositionForDamage(int _popId, byte _partsId, out Vector3 _vPos, int _damage)
	{
		EnemyController enemyController = this.find_enemy_controller(_popId);
		if (null == enemyController)
		{
			_vPos = Vector3.zero;
			return false;
		}
		_vPos = enemyController.DamagePosition(_partsId);
		return true;
	}

	[System.Diagnostics.Conditional("LOG_DETAIL_REQ_POSITION")]
	private static void log_detail_req_position(int _pop_id)
	{
	}

	public bool DivideBuff(int _pop_id, ModifiedBuff[] _dict_buff)
	{
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(_pop_id, out enemy))
		{
			return false;
		}
		enemy.DivideBuff(_dict_buff);
		return true;
	}

	public void RequesAngertEffect(int _target_pop_id, EnemyAngerVoltage _voltage)
	{
		EnemyController enemyController = this.find_enemy_controller(_target_pop_id);
		if (null == enemyController)
		{
			return;
		}
		enemyController.SetAngerState(_voltage);
	}

	/// <summary>
	/// Loops at the enemy's current transform position. Returns false when the pop id is unknown or
	/// the controller refuses the state.
	/// </summary>
	public bool RequestLoopAction(int _target_pop_id, EnemyActionID _action_id, float _loop_time)
	{
		EnemyController enemyController = this.find_enemy_controller(_target_pop_id);
		return !(null == enemyController) && enemyController.RequestLoopState(_action_id, enemyController.transform.position, _loop_time, true);
	}

	private bool parts_break(int _pop_id, EnemyPartsId _parts_id)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		return !(null == enemyController) && enemyController.PartBreak(_parts_id, false);
	}

	/// <summary>
	/// Rejects unknown enemies and EnemyActionID.None. Null position arrays become Vector3.zero;
	/// non-null ones need at least three elements. The rotation is passed as a raw difference
	/// without wrapping: current 90 and end 30 give -60, and current 350 and end 10 give -340.
	/// </summary>
	public bool ReqAction(FieldObjectId _popId, EnemyActionID _enemy_action_id, float[] _current_pos, float _current_rotation, float[] _target_pos, float[] _destination_pos, float _end_rot_y, FieldObjectId _target_object_id, short _action_unique_id, float _loop_time)
	{
		EnemyController enemyController = this.find_enemy_controller(_popId.Value);
		if (null == enemyController)
		{
			return false;
		}
		if (_enemy_action_id == EnemyActionID.None)
		{
			return false;
		}
		Vector3 current_pos = (_current_pos != null) ? new Vector3(_current_pos[0], _current_pos[1], _current_pos[2]) : Vector3.zero;
		Vector3 target_pos = (_target_pos != null) ? new Vector3(_target_pos[0], _target_pos[1], _target_pos[2]) : Vector3.zero;
		Vector3 destination_pos = (_destination_pos != null) ? new Vector3(_destination_pos[0], _destination_pos[1], _destination_pos[2]) : Vector3.zero;
		float rotation_delta = _end_rot_y - _current_rotation;
		return enemyController.RequestAction(_enemy_action_id, current_pos, _current_rotation, target_pos, destination_pos, rotation_delta, _target_object_id, false, _action_unique_id, _loop_time);
	}

	/// <summary>
	/// Dead_1st comes from a dead event and Exit_2nd from a field exit event. This method does not
	/// remove the entry from dic_enemy.
	/// </summary>
	public bool SetDead(int _popId, EnemyManager.DeadState _state)
	{
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(_popId, out enemy))
		{
			return false;
		}
		enemy.SetDead(_state);
		return true;
	}

	/// <summary>
	/// An enemy can be hit only once its controller has finished visible initialisation. Unknown
	/// enemies and enemies without a controller cannot be hit.
	/// </summary>
	public bool IsCanHit(int _pop_id)
	{
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(_pop_id, out enemy))
		{
			return false;
		}
		if (null == enemy.enemyController)
		{
			return false;
		}
		return enemy.enemyController.isFinishVisibleInisialize;
	}

	/// <summary>
	/// Defaults the opposite way to IsCanHit: an unknown pop id or a missing controller counts as
	/// dead. Otherwise the controller's HP-based flag decides.
	/// </summary>
	public bool IsDead(int _pop_id)
	{
		Enemy enemy;
		return !this.dic_enemy.TryGetValue(_pop_id, out enemy) || null == enemy.enemyController || enemy.enemyController.isDeadByHp;
	}

	/// <summary>
	/// Returns 0 for an unknown pop id; otherwise it returns the full server id (for example
	/// 200300), not the species.
	/// </summary>
	public int EnemyIdFromPopId(int _pop_id)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		if (null == enemyController)
		{
			return 0;
		}
		return enemyController.masterId.enemyServerId;
	}

	/// <summary>
	/// A missing enemy gets a scale of 1.
	/// </summary>
	public float GetEnemyScalingSize(int _pop_id)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		return (!(null == enemyController)) ? enemyController.modelScale : 1f;
	}

	/// <summary>
	/// Push-back is disabled for missing enemies, for enemies not yet visibly initialised, and for
	/// those whose controller flags it.
	/// </summary>
	public bool IsDisablePushBack(int _pop_id)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		return null == enemyController || !enemyController.isFinishVisibleInisialize || enemyController.isDisablePushBack;
	}

	/// <summary>
	/// Returns the List struct enumerator. Adding or removing parameters while it is in use makes
	/// its next MoveNext throw.
	/// </summary>
	public List<EnemyCollisionParameter>.Enumerator EnemyCollisionParametersEnumerator
	{
		get
		{
			return this.list_temp_collision_param.GetEnumerator();
		}
	}

	public bool GetEnemyCollisionParameter(int _pop_id, out EnemyCollisionParameter _out_parameter)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		if (null == enemyController)
		{
			_out_parameter = null;
			return false;
		}
		_out_parameter = enemyController.collisionParameter;
		return true;
	}

	/// <summary>
	/// There is no duplicate check, so the same parameter can be registered twice;
	/// UnRegisterCollistionParameter removes one occurrence per call.
	/// </summary>
	public void RegisterCollisionParameter(EnemyCollisionParameter _enemy_collision_parameter)
	{
		this.list_temp_collision_param.Add(_enemy_collision_parameter);
	}

	public void UnRegisterCollistionParameter(EnemyCollisionParameter _enemy_collision_parameter)
	{
		if (this.list_temp_collision_param.Contains(_enemy_collision_parameter))
		{
			this.list_temp_collision_param.Remove(_enemy_collision_parameter);
		}
	}

	/// <summary>
	/// Destroys enemies and releases held models first, then forgets the registered ids and unloads
	/// sounds.
	/// </summary>
	public void PreDeleteInstance()
	{
		this.clear_all_list_enemy();
		this.unregister_pop_enemy_ids();
		this.unload_all_enemy_resources();
	}

	/// <summary>
	/// Does nothing when no manager instance exists or the transform is null. The true argument
	/// keeps the child's world position, rotation and scale.
	/// </summary>
	public static void AttachChild(Transform _trans)
	{
		if (!SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance)
		{
			return;
		}
		if (null == _trans)
		{
			return;
		}
		_trans.SetParent(SingletonDeletableMonoBehaviour<EnemyManager>.Instance.transform, true);
	}

	public Enemy FindEnemy(int _pop_id)
	{
		Enemy result;
		if (this.dic_enemy.TryGetValue(_pop_id, out result))
		{
			return result;
		}
		return null;
	}

	private EnemyController find_enemy_controller(int _pop_id)
	{
		Enemy enemy;
		if (!this.dic_enemy.TryGetValue(_pop_id, out enemy))
		{
			return null;
		}
		return enemy.enemyController;
	}

	public EnemyResistanceStatus GetPartsResistance(int _pop_id, EnemyPartsId _parts)
	{
		EnemyController enemyController = this.find_enemy_controller(_pop_id);
		if (null == enemyController)
		{
			return null;
		}
		return enemyController.GetResistanceData(_parts);
	}

	/// <summary>
	/// A single pop event creates the enemy with state Pop, or Dead if the event says it is dead. A
	/// pop id that already exists returns false.
	/// </summary>
	public bool OnReceiveEnemyPopEvent(EnemyPopEvent _enemy_pop_event)
	{
		int masterId = _enemy_pop_event.MasterId;
		int popId = _enemy_pop_event.PopId;
		int groupId = _enemy_pop_event.GroupId;
		FieldObjectId fieldObjectId = _enemy_pop_event.FieldObjectId;
		Vector3 vPos = new Vector3(_enemy_pop_event.Position[0], _enemy_pop_event.Position[1], _enemy_pop_event.Position[2]);
		float rotationY = _enemy_pop_event.RotationY;
		EnemyPartsId[] brokenPartsIds = _enemy_pop_event.BrokenPartsIds;
		CreateEnemyState create_state = (!_enemy_pop_event.IsDead) ? CreateEnemyState.Pop : CreateEnemyState.Dead;
		BuffEvent buff = new BuffEvent(_enemy_pop_event.BuffDict);
		return this.CreateEnemy(masterId, popId, groupId, fieldObjectId, vPos, rotationY, brokenPartsIds, create_state, buff);
	}

	public bool OnReceiveDashStateRequestEvent(DashStateRequestEvent _dash_state_request_event)
	{
		return this.RequestMoveAction(_dash_state_request_event);
	}

	public bool OnReceiveEnemyMoveEvent(IEnemyMoveEvent _move_event)
	{
		int pop_id = _move_event.FieldObjectId.Value;
		Vector3 position = new Vector3(_move_event.Position[0], _move_event.Position[1], _move_event.Position[2]);
		float rotationYDegree = _move_event.RotationYDegree;
		return this.RequestMove(pop_id, position, rotationYDegree);
	}

	public bool OnReceiveEnemyAction(IEnemyMotionEvent _motion_event)
	{
		FieldObjectId ownerFieldObjectId = _motion_event.OwnerFieldObjectId;
		EnemyActionID enemyActionId = _motion_event.EnemyActionId;
		float[] targetPosition = _motion_event.TargetPosition;
		FieldObjectId targetFieldObjectId = _motion_event.TargetFieldObjectId;
		short actionUniqueId = _motion_event.ActionUniqueId;
		float loopTime = _motion_event.LoopTime;
		float[] currentPosition = _motion_event.CurrentPosition;
		float currentRotationAngleY = _motion_event.CurrentRotationAngleY;
		float[] destination = _motion_event.Destination;
		float endRotationAngleY = _motion_event.EndRotationAngleY;
		return this.ReqAction(ownerFieldObjectId, enemyActionId, currentPosition, currentRotationAngleY, targetPosition, destination, endRotationAngleY, targetFieldObjectId, actionUniqueId, loopTime);
	}

	/// <summary>
	/// Picks the damage text type: a critical hit by the controlled player uses HIGH_MINE and one
	/// by others uses HIGH_OTHER; otherwise NORMAL_MINE or NORMAL_OTHER. Without a
	/// DamageTextManager the text is skipped but the method still returns true; an unknown enemy
	/// returns false.
	/// </summary>
	public bool OnReceiveEnemyDamage(DamageToEnemyEvent _damage_event)
	{
		int pop_id = _damage_event.TargetId.Value;
		byte parts_id = (byte)_damage_event.TargetPartsId;
		int damage = _damage_event.Damage;
		Vector3 vPos;
		if (!SingletonDeletableMonoBehaviour<EnemyManager>.Instance.PositionForDamage(pop_id, parts_id, out vPos, damage))
		{
			return false;
		}
		if (SingletonDeletableMonoBehaviour<DamageTextManager>.IsEntityInstance)
		{
			// Mine means the attacker's player id equals the controlled player id that GameManager
			// reports.
			bool is_mine = SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId == _damage_event.AttackerId.toPlayerId;
			DamageTextManager.DAMAGE_TYPE type = DamageTextManager.DAMAGE_TYPE.NORMAL_MINE;
			if (_damage_event.IsCritical)
			{
				if (is_mine)
				{
					type = DamageTextManager.DAMAGE_TYPE.HIGH_MINE;
				}
				else
				{
					type = DamageTextManager.DAMAGE_TYPE.HIGH_OTHER;
				}
			}
			else if (is_mine)
			{
				type = DamageTextManager.DAMAGE_TYPE.NORMAL_MINE;
			}
			else
			{
				type = DamageTextManager.DAMAGE_TYPE.NORMAL_OTHER;
			}
			SingletonDeletableMonoBehaviour<DamageTextManager>.Instance.AddDamege(new DamageTextManager.DamageTextInfo(type, damage, vPos));
		}
		return true;
	}

	public bool OnReceiveEnemyBuffList(BuffEvent _buff_event)
	{
		int pop_id = _buff_event.FieldObjectId.Value;
		ModifiedBuff[] dict_buff = _buff_event.ToArray();
		return this.DivideBuff(pop_id, dict_buff);
	}

	/// <summary>
	/// Breaks parts in order and stops at the first failure, returning false; parts broken before
	/// it stay broken. An empty array returns true.
	/// </summary>
	public bool OnReceiveEnemyPartsBreak(EnemyPartsBreakEvent _parts_break_event)
	{
		FieldObjectId fieldObjectId = _parts_break_event.FieldObjectId;
		EnemyPartsId[] brokenPartsIds = _parts_break_event.BrokenPartsIds;
		int pop_id = fieldObjectId.Value;
		for (int i = 0; i < brokenPartsIds.Length; i++)
		{
			if (!this.parts_break(pop_id, brokenPartsIds[i]))
			{
				return false;
			}
		}
		return true;
	}

	public bool OnReceiveEnemyDeadEvent(int _pop_id)
	{
		return this.SetDead(_pop_id, EnemyManager.DeadState.Dead_1st);
	}

	public bool OnReceiveFieldExitEvent(int _pop_id)
	{
		return this.SetDead(_pop_id, EnemyManager.DeadState.Exit_2nd);
	}

	/// <summary>
	/// Enemies keyed by pop id; the packet handlers take this key from FieldObjectId.Value.
	/// </summary>
	private Dictionary<int, Enemy> dic_enemy = new Dictionary<int, Enemy>();

	private const float DEFAULT_ENEMY_STEP_OFFSET = 30f;

	/// <summary>
	/// Enemy ids expected on the field; the model, sound and effect loaders all iterate this set.
	/// </summary>
	private HashSet<EnemyID> field_pop_enemy_id_set = new HashSet<EnemyID>();

	/// <summary>
	/// Sound ids requested so far, kept for load polling and unloading.
	/// </summary>
	private HashSet<int> se_id_set = new HashSet<int>();

	/// <summary>
	/// Effect names requested so far, polled by is_end_load_effect.
	/// </summary>
	private HashSet<string> effect_id_set = new HashSet<string>();

	private Dictionary<int, EnemyManager.WaitPopParameter> enemy_wait_pop_parameter = new Dictionary<int, EnemyManager.WaitPopParameter>();

	/// <summary>
	/// Holds loaded model resources until clear_all_list_enemy releases them.
	/// </summary>
	private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

	/// <summary>
	/// Model ids whose load is still in flight; an empty list means model loading has finished.
	/// </summary>
	private List<int> list_loading_model_id = new List<int>();

	private List<EnemyCollisionParameter> list_temp_collision_param = new List<EnemyCollisionParameter>();

	public enum DeadState
	{
		Dead_1st,
		Exit_2nd
	}

	/// <summary>
	/// Pending creation data: placement, broken parts and the creation state, which ChangeDead
	/// switches to Dead.
	/// </summary>
	private class WaitPopParameter
	{
		public WaitPopParameter(Vector3 _pos, float _rot, EnemyPartsId[] _broken_parts_ids, CreateEnemyState _create_state)
		{
			this.Position = _pos;
			this.RotationY = _rot;
			this.BrokenPartsIds = _broken_parts_ids;
			this.createEnemyState = _create_state;
		}

		public CreateEnemyState createEnemyState { get; private set; }

		public void ChangeDead()
		{
			this.createEnemyState = CreateEnemyState.Dead;
		}

		public readonly Vector3 Position = Vector3.zero;

		public readonly float RotationY;

		public readonly EnemyPartsId[] BrokenPartsIds;
	}
}
