/*
 * Gives a player a trigger capsule hit volume and turns enemy hits on that player into a damage
 * reaction, a guard stamina cost and a collide message sent through the field comm manager. The
 * constructor builds the volume under the player. SetReferences and RegisterCallbackMethods must
 * then run so the damage manager, skill effect and puppeteer/projectile callbacks are wired before
 * hits arrive. Timeline collision events toggle the parry and super armor flags, which the three
 * Receive methods read when choosing the damage and guard levels. Melee and projectile hit
 * callbacks from the puppeteer and projectile controller are forwarded to the player controller.
 */
using System;
using Geo.Common;
using Geo.Common.Packet;
using UnityEngine;

public class PlayerHitCollisionController : IPlayerHitCollisionController, IPlayerOperationUnit
{
	private const string obj_name = "HitCollision";

	private Transform controll_transform;

	private PlayerController player_controller;

	private IDamageManager damage_manager;

	private IPlayerSkillEffectController skill_effect;

	/// <summary>
	/// Set and cleared by Parry timeline events; while true, every received hit is treated as a
	/// parry, overriding both the current guard state and a successful auto-guard.
	/// </summary>
	private bool is_enable_parry;

	/// <summary>
	/// Set and cleared by SuperArmor timeline events; while true, received hits start from the
	/// no-reaction damage level before skill reduction is applied.
	/// </summary>
	private bool is_enable_super_armor;

	private int player_id
	{
		get
		{
			return this.player_controller.PlayerId;
		}
	}

	private FieldObjectId field_object_id
	{
		get
		{
			return this.player_controller.FieldObjectId;
		}
	}

	public OperationUnitType OperationUnitType
	{
		get
		{
			return OperationUnitType.PlayerHitCollisionController;
		}
	}

	public bool IsPublic
	{
		get
		{
			return true;
		}
	}

	public PlayerHitCollisionController(PlayerController _player_controller)
	{
		// A kinematic, gravity-free rigidbody lets the trigger capsule report overlaps while its
		// position comes from the parent transform rather than from physics.
		GameObject gameObject = new GameObject();
		this.controll_transform = gameObject.transform;
		gameObject.name = "HitCollision";
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		CapsuleCollider capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
		capsuleCollider.radius = 50f;
		capsuleCollider.height = 200f;
		// The center is raised by half the height (200 * 0.5 = 100), so the capsule spans from the
		// object's origin upward instead of being centred on it.
		capsuleCollider.center = new Vector3(0f, capsuleCollider.height * 0.5f, 0f);
		capsuleCollider.isTrigger = true;
		this.player_controller = _player_controller;
		// Parented to the player so the volume follows the player's movement.
		this.controll_transform.SetParent(_player_controller.transform);
		this.controll_transform.localScale = Vector3.one;
		this.controll_transform.localPosition = Vector3.one;
	}

	/// <summary>
	/// Must run after all operation units exist, because the Receive methods use damage_manager and
	/// skill_effect directly.
	/// </summary>
	public void SetReferences()
	{
		this.damage_manager = this.player_controller.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
		this.skill_effect = this.player_controller.GetOperationUnit<IPlayerSkillEffectController>(OperationUnitType.SkillEffectController);
	}

	/// <summary>
	/// Wires three callbacks: melee hit and collision events on the puppeteer, and projectile hits
	/// on the projectile controller. Nothing is wired when there is no player controller.
	/// </summary>
	public void RegisterCallbackMethods()
	{
		if (this.player_controller == null)
		{
			return;
		}
		IPuppeteer operationUnit = this.player_controller.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		operationUnit.SetHitCallback(new CollisionTimeLineController.OnCallbackMeleeHit(this.on_hit_melee_attack));
		operationUnit.SetCollisionEvent(new Action<CollisionTimelineEventAttribute, bool>(this.on_collision_event));
		IProjectileController projectileController = this.player_controller.GetOperationUnit<IProjectileController>(OperationUnitType.ProjectileController);
		projectileController.SetHitCallback(new OnHitProjectile(this.on_hit_projectile));
	}

	/// <summary>
	/// Registers the capsule transform under the player id. Does nothing when no FieldManager
	/// instance exists.
	/// </summary>
	public void AttachToManager()
	{
		if (!SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance)
		{
			return;
		}
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.RegisterHitVolume(this.controll_transform, this.player_id, true);
	}

	public void RemoveFromManager()
	{
		if (!SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance)
		{
			return;
		}
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.RemoveHitVolume(this.player_id, true);
	}

	/// <summary>
	/// Only Parry and SuperArmor are tracked, and all other attributes are ignored. The same event
	/// both sets and clears a flag, so each activation needs a matching deactivation.
	/// </summary>
	private void on_collision_event(CollisionTimelineEventAttribute _attribute, bool _is_active)
	{
		switch (_attribute)
		{
		case CollisionTimelineEventAttribute.Parry:
			this.is_enable_parry = _is_active;
			break;
		case CollisionTimelineEventAttribute.SuperArmor:
			this.is_enable_super_armor = _is_active;
			break;
		}
	}

	/// <summary>
	/// Drops hits whose target volume belongs to a player, so only non-player targets reach the
	/// player controller's melee handling.
	/// </summary>
	private void on_hit_melee_attack(Vector3 _point, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info)
	{
		if (_hit_info.isPlayer)
		{
			return;
		}
		this.player_controller.OnHitMeleeAttack(_point, _attack_info, _hit_info);
	}

	/// <summary>
	/// An unknown projectile id drops the hit before it reaches the player controller.
	/// </summary>
	private void on_hit_projectile(int _projectile_id, HitVolumeInfo _hit_info, Vector3 _hit_position, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, Vector3 _direction)
	{
		PlayerProjectileMaster playerProjectileData = MasterDataManager.projectileData.GetPlayerProjectileData(_projectile_id);
		if (playerProjectileData == null)
		{
			return;
		}
		this.player_controller.OnHitProjectile(_hit_position, _hit_info, _is_abyss_drive, _unique_id, _attack_calculator, playerProjectileData);
	}

	/// <summary>
	/// Only the local player's own copy processes the hit. The level is chosen in this order:
	/// master-data damage level, super armor override, current guard state, auto-guard success,
	/// parry override, stamina cost, skill reduction. Then the motion is played and the result is
	/// reported.
	/// </summary>
	public void ReceiveHitMelee(short _action_unique_id, int _enemy_full_id, int _enemy_object_id, AttackCollisionInfo _attack_info, Vector3 _hit_pos)
	{
		if (this.player_controller.isOtherPlayer)
		{
			return;
		}
		bool isEnableDamage = this.player_controller.IsEnableDamage;
		if (!isEnableDamage)
		{
			return;
		}
		// A zero attack parameter id produces no reaction, no stamina cost and no report.
		if (_attack_info.attackParamId == 0)
		{
			return;
		}
		// This fallback is used when no enemy attack entry matches the enemy and parameter ids.
		GameParameter.DamageLevel damageLevel = GameParameter.DamageLevel.Level_0_HarfBodyReaction;
		EnemyAttackParamMaster enemyAttack = MasterDataManager.attackParamData.GetEnemyAttack(_enemy_full_id, _attack_info.attackParamId);
		if (enemyAttack != null)
		{
			damageLevel = enemyAttack.playerDamageMotionLevel;
		}
		if (this.is_enable_super_armor)
		{
			damageLevel = GameParameter.DamageLevel.Level_Air_NoReaction;
		}
		GameParameter.GuardLevel guardLevel = this.player_controller.CurrentGuardState;
		if (this.player_controller.TryAutoGuard())
		{
			guardLevel = GameParameter.GuardLevel.Full_Successful;
		}
		// Parry is checked last, so it wins over both the current guard state and a successful
		// auto-guard.
		if (this.is_enable_parry)
		{
			guardLevel = GameParameter.GuardLevel.Parrying;
		}
		// Charged only after the final guard level is known, so a parry or a full guard costs
		// nothing.
		this.use_guard_stamina(guardLevel);
		Vector3 position = this.player_controller.transform.position;
		// The direction from the hit point to the player is flattened to the horizontal plane. For
		// example, a player at (0,0,0) hit from (2,1,0) gives (-2,-1,0), which becomes (-2,0,0).
		Vector3 hitDirection = position - _hit_pos;
		hitDirection.y = 0f;
		// The reduction runs after the super armor override, and the reduced level is the one both
		// played and reported.
		damageLevel = this.skill_effect.ReduceDamageLevel(damageLevel);
		this.damage_manager.PlayDamageEventMotion(damageLevel, guardLevel, hitDirection);
		FieldObjectType objectType = this.player_controller.FieldObjectId.objectType;
		// Sends the same damage and guard levels that were just played locally.
		FieldObjectCollided data = PlayerControllerUtilities.CreateEnemyMeleeCollidedData(_enemy_object_id, _action_unique_id, _attack_info.attackParamId, objectType, this.player_controller.FieldObjectId, damageLevel, guardLevel);
		SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(data);
	}

	/// <summary>
	/// Same pipeline as ReceiveHitMelee, but the attack parameter id comes from the area-of-effect
	/// master, and an unknown AoE id drops the hit. The direction is measured from the AoE
	/// position.
	/// </summary>
	public void ReceiveHitAOE(int _enemy_server_id, int _object_id, int _aoe_master_id, Vector3 _aoe_pos)
	{
		if (this.player_controller.isOtherPlayer)
		{
			return;
		}
		bool isEnableDamage = this.player_controller.IsEnableDamage;
		if (!isEnableDamage)
		{
			return;
		}
		AreaOfEffectMaster areaOfEffectMaster = MasterDataManager.areaOfEffectData.Find(_aoe_master_id);
		if (areaOfEffectMaster == null)
		{
			return;
		}
		GameParameter.DamageLevel damageLevel = GameParameter.DamageLevel.Level_0_HarfBodyReaction;
		int attackParameterId = areaOfEffectMaster.AttackParameterId;
		if (attackParameterId == 0)
		{
			return;
		}
		EnemyAttackParamMaster enemyAttack = MasterDataManager.attackParamData.GetEnemyAttack(_enemy_server_id, attackParameterId);
		if (enemyAttack != null)
		{
			damageLevel = enemyAttack.playerDamageMotionLevel;
		}
		if (this.is_enable_super_armor)
		{
			damageLevel = GameParameter.DamageLevel.Level_Air_NoReaction;
		}
		GameParameter.GuardLevel guardLevel = this.player_controller.CurrentGuardState;
		if (this.player_controller.TryAutoGuard())
		{
			guardLevel = GameParameter.GuardLevel.Full_Successful;
		}
		if (this.is_enable_parry)
		{
			guardLevel = GameParameter.GuardLevel.Parrying;
		}
		this.use_guard_stamina(guardLevel);
		Vector3 position = this.player_controller.transform.position;
		Vector3 hitDirection = position - _aoe_pos;
		hitDirection.y = 0f;
		damageLevel = this.skill_effect.ReduceDamageLevel(damageLevel);
		this.damage_manager.PlayDamageEventMotion(damageLevel, guardLevel, hitDirection);
		FieldObjectType objectType = this.player_controller.FieldObjectId.objectType;
		FieldObjectCollided data = PlayerControllerUtilities.CreateEnemyAoeCollidedData(attackParameterId, _object_id, objectType, this.player_controller.FieldObjectId, damageLevel, guardLevel);
		SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(data);
	}

	/// <summary>
	/// Unlike the melee and AoE paths, a missing enemy attack entry drops the hit instead of
	/// falling back to the default level. The caller-supplied direction is used as is. Damage
	/// enablement is checked only after the master data lookups.
	/// </summary>
	public void ReceiveHitProjectile(short _action_unique_id, int _enemy_full_id, int _pop_id, int _projectile_id, Vector3 _direction)
	{
		if (this.player_controller.isOtherPlayer)
		{
			return;
		}
		EnemyProjectileMaster enemyProjectileData = MasterDataManager.projectileData.GetEnemyProjectileData(_projectile_id);
		if (enemyProjectileData == null)
		{
			return;
		}
		int attackParameterId = enemyProjectileData.AttackParameterId;
		if (attackParameterId == 0)
		{
			return;
		}
		EnemyAttackParamMaster enemyAttack = MasterDataManager.attackParamData.GetEnemyAttack(_enemy_full_id, attackParameterId);
		if (enemyAttack == null)
		{
			return;
		}
		bool isEnableDamage = this.player_controller.IsEnableDamage;
		if (!isEnableDamage)
		{
			return;
		}
		GameParameter.DamageLevel damageLevel = enemyAttack.playerDamageMotionLevel;
		if (this.is_enable_super_armor)
		{
			damageLevel = GameParameter.DamageLevel.Level_Air_NoReaction;
		}
		GameParameter.GuardLevel guardLevel = this.player_controller.CurrentGuardState;
		if (this.player_controller.TryAutoGuard())
		{
			guardLevel = GameParameter.GuardLevel.Full_Successful;
		}
		if (this.is_enable_parry)
		{
			guardLevel = GameParameter.GuardLevel.Parrying;
		}
		this.use_guard_stamina(guardLevel);
		damageLevel = this.skill_effect.ReduceDamageLevel(damageLevel);
		this.damage_manager.PlayDamageEventMotion(damageLevel, guardLevel, _direction);
		FieldObjectType objectType = this.player_controller.FieldObjectId.objectType;
		FieldObjectCollided data = PlayerControllerUtilities.CreateEnemyMeleeCollidedData(_pop_id, _action_unique_id, attackParameterId, objectType, this.player_controller.FieldObjectId, damageLevel, guardLevel);
		SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(data);
	}

	/// <summary>
	/// None, full success and parry cost nothing. Every other guard level costs an amount looked up
	/// by shield type, with _is_subweapon set whenever the player is not grounded.
	/// </summary>
	private void use_guard_stamina(GameParameter.GuardLevel _guard_level)
	{
		switch (_guard_level)
		{
		case GameParameter.GuardLevel.None:
		case GameParameter.GuardLevel.Full_Successful:
		case GameParameter.GuardLevel.Parrying:
			break;
		default:
		{
			bool _is_subweapon = false;
			PlayerLocationState locationState = this.player_controller.LocationState;
			if (locationState != PlayerLocationState.Grounded)
			{
				_is_subweapon = true;
			}
			SHIELD_TYPE shieldType = this.player_controller.shieldType;
			int guardUseStamina = Singleton<PlayerBasicActionDataManager>.Instance.GetGuardUseStamina(shieldType, _is_subweapon);
			this.player_controller.UseStamina(StaminaReduceType.Common, guardUseStamina);
			break;
		}
		}
	}
}
