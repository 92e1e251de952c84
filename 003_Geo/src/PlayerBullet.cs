/*
 * Reserves the projectile the player fires next, as an edit-projectile master plus a player target
 * and an enemy target. It then fires that projectile through the projectile controller, with a
 * muzzle-flash effect and a gun sound. A reservation comes from the equipped right or left arm
 * gun, from an aragami bullet id mapped by gun type, or from an edit id directly. SetReferences
 * must run before a reserved shot so that the projectile controller is set. Static helpers preload
 * the effects and sounds for an item's projectiles and record the loaded sound ids in one shared
 * set, which ReleaseResources unloads.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;
using GameParamGunType = Geo.Common.GameParameter.EquipPartsType;


public class PlayerBullet : IPlayerBullet {

	private readonly PlayerController player_contoller;

	private IProjectileController projectile_controller;

	private FieldObjectId reserve_target_player;
	private FieldObjectId reserve_target_enemy;

	private PlayerProjectileEditMaster reserved_master;

	/// <summary>
	/// Shared by all instances, this set records sound ids already requested so that each is loaded
	/// once and ReleaseResources can unload them all.
	/// </summary>
	private static HashSet<int> hash_se_id = new HashSet<int>();


	public OperationUnitType OperationUnitType {
		get { return OperationUnitType.PlayerBullet; }
	}

	public bool IsPublic {
		get { return true; }
	}

	public void SetReferences() {
		projectile_controller = player_contoller.GetOperationUnit<IProjectileController>( OperationUnitType.ProjectileController );
	}

	public PlayerBullet( PlayerController _player_controller ) {
		player_contoller = _player_controller;
	}


	public PlayerBulletType reservedBulletType {
		get;
		private set;
	}

	/// <summary>
	/// Chooses between the two stored targets by the reserved master's target type; with nothing
	/// reserved it gives the invalid id.
	/// </summary>
	public FieldObjectId reserveTargetObjectId {
		get {
			if ( reserved_master == null ) {
				return FieldObjectId.InvalidFieldObjectId;
			}

			if ( reserved_master.TargetType == EditProjectileTarget.Player ) {
				return reserve_target_player;
			}

			return reserve_target_enemy;
		}
	}

	public int reservedBulletEditId {
		get {
			if ( reserved_master == null ) {
				return 0;
			}

			return reserved_master.EditID;
		}
	}

	private bool is_reserved {
		get { return reserved_master != null; }
	}


	public void ClearReservedBullet() {
		reserved_master = null;
	}

	public void ReserveNextBulletType( PlayerBulletType _next_bullet, FieldObjectId _target_enemy, FieldObjectId _target_player ) {

		// Only Main and Sub are handled; any other type leaves the previous reservation untouched.
		if ( _next_bullet != PlayerBulletType.Main && _next_bullet != PlayerBulletType.Sub ) {
			return;
		}

		reservedBulletType = _next_bullet;
		// Cleared before the lookups, so if no gun is equipped or its item is not found, nothing
		// stays reserved, although reservedBulletType already shows the new type.
		reserved_master = null;

		// Main uses the right-arm gun and Sub the left-arm gun.
		GameParamGunType gun_type = reservedBulletType == PlayerBulletType.Main ?
			GameParamGunType.ARM_R : GameParamGunType.ARM_L;

		int gun_item_id = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipMasterID( gun_type );

		if ( gun_item_id == 0 ) {
			return;
		}

		ItemMasterData gun_item = Singleton<ItemMasterDataManager>.Instance.Find( gun_item_id );

		if ( gun_item == null ) {
			return;
		}


		reserved_master = gun_item.EditProjectileMaster;
		reserve_target_player = _target_player;
		reserve_target_enemy = _target_enemy;

	}


	public void ReserveNextAragamiBullet( int _aragami_bullet_id, FieldObjectId _target_player, FieldObjectId _target_enemy, GUN_TYPE _gun_type ) {

		reservedBulletType = PlayerBulletType.Aragami;

		AragamiBulletMaster data = MasterDataManager.aragamiBulletData.GetData( _aragami_bullet_id );

		if ( data == null ) {
			return;
		}

		int bullet_id = data.GetProjectileId( _gun_type );

		// If this lookup gives null, nothing counts as reserved.
		reserved_master = MasterDataManager.editProjectileData.GetPlayerData( bullet_id );
		reserve_target_player = _target_player;
		reserve_target_enemy = _target_enemy;

	}


	public void ReserveNextBullet( int _bullet_edit_id, FieldObjectId _target_id ) {

		reserved_master = MasterDataManager.editProjectileData.GetPlayerData( _bullet_edit_id );
		reservedBulletType = PlayerBulletType.Main;

		// The one id serves as both targets, so reserveTargetObjectId returns it whatever the
		// target type.
		reserve_target_player = _target_id;
		reserve_target_enemy = _target_id;
	}


	public int GetNeedOP() {

		if (!is_reserved) {
			return 0;
		}

		// Looks the master up again by its edit id and reports 0 if that lookup fails.
		PlayerProjectileEditMaster currentProjectile = MasterDataManager.editProjectileData.GetPlayerData(reserved_master.EditID);

		if (currentProjectile == null) {
			return 0;
		}

		return currentProjectile.UseOP;
	}


	public void ShotBullet( Vector3 _start_position, Quaternion _shot_rotation, bool _is_controle_player, GUN_TYPE _gun_type, bool isPlaySe, int _player_id ) {

		// With nothing reserved, no projectile is fired; only the GUNSHOT_OUT sound plays, and
		// only when isPlaySe is set.
		if ( !is_reserved ) {
		
			if( isPlaySe ){
				PlayerCommonSEList.PlaySE( PlayerCommonSEType.GUNSHOT_OUT , _start_position );
			}

			return;
		}

		// The reservation is not cleared here, so repeated calls fire the same projectile until it
		// is replaced or ClearReservedBullet runs.
		bool isGenerated = projectile_controller.EmitProjectilePlayer( reserved_master.EditID, _start_position, _shot_rotation, false, reserve_target_enemy, reserve_target_player, player_contoller.GetPlayerAttackStatus(), player_contoller.FieldObjectId );


		// The gun sound plays only when requested. If a projectile was generated, it also needs
		// the muzzle effect to report being rendered. If generation failed, a requested sound
		// still plays.
		bool	can_play_shot					= isPlaySe;
		if( isGenerated ){

			//エフェクト再生!!
			string	effect_name = BulletEffectNameCreater.CreateMuzzleFlushName( reserved_master.ElementType );
			int	effect_play_id	= SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
				new EffectManager.GenerateEffectParam(
					FieldObjectId.CreateFieldObjectIdFromPlayerId( _player_id ),
					effect_name,
					(Transform)null,
					_start_position,
					_shot_rotation,
					false,
					1.0f ) );

			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( effect_play_id );

			if( can_play_shot ){
				can_play_shot			= SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsRenderer( effect_play_id );
			}
		}

		//銃によって再生するSEを変える
		if( can_play_shot ){
			play_shot_se( _gun_type , _start_position  );
		}

	}


	private void play_shot_se( GUN_TYPE _gun_type , Vector3 _position  ){

		PlayerCommonSEType	se_type;

		switch( _gun_type ){
			case GUN_TYPE.Assault:		se_type	= PlayerCommonSEType.GUNSHOT_ASSAULT;		break;
			case GUN_TYPE.Sniper:		se_type	= PlayerCommonSEType.GUNSHOT_SNIPER;		break;
			case GUN_TYPE.Bluster:		se_type	= PlayerCommonSEType.GUNSHOT_BLAST;			break;
			case GUN_TYPE.ShotGun:		se_type	= PlayerCommonSEType.GUNSHOT_SHOTGUN;		break;
			default:
				return;
		}

		PlayerCommonSEList.PlaySE( se_type , _position );

	}

	/// <summary>
	/// Loads the muzzle effect for the item's element type, then the effect and sound of each
	/// nonzero projectile id in its edit master, skipping anything already loaded.
	/// </summary>
	public static void LoadBulletResource(int _bullet_item_master_id) {

		ItemMasterData itemMaster = Singleton<ItemMasterDataManager>.Instance.Find(_bullet_item_master_id);

		if (itemMaster == null) {
			return;
		}

		PlayerProjectileEditMaster useEditProjectileMaster = itemMaster.EditProjectileMaster;

		if (useEditProjectileMaster == null) {
			return;
		}

		//属性ごとの銃口エフェクトを取得
		string muzzle_flush_effect = BulletEffectNameCreater.CreateMuzzleFlushName( useEditProjectileMaster.ElementType );

		if( !string.IsNullOrEmpty( muzzle_flush_effect )
		  &&!SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsLoaded( muzzle_flush_effect ) ) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadResource( muzzle_flush_effect );
		}


		//弾物エフェクトとSEを取得
		for ( int i = 0; i < useEditProjectileMaster.arrayProjectile.Length; i++ ) {
			load_bullet_effect_and_se( useEditProjectileMaster.arrayProjectile[i].projectileId );
		}

	}

	private static void load_bullet_effect_and_se( int _projectile_id ) {

		if ( _projectile_id == 0 ) {
			return;
		}

		PlayerProjectileMaster master = MasterDataManager.projectileData.GetPlayerProjectileData( _projectile_id );

		if ( master == null ) {
			return;
		}

		if ( !SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsLoaded( master.EffectName ) ) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.LoadResource( master.EffectName );
		}

		int se_id = master.SeId;

		// Zero means no sound; the shared set stops a second load request for the same id.
		if ( se_id != 0 && !hash_se_id.Contains( se_id ) ) {
			hash_se_id.Add( se_id );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadResource( SoundManager.SoundType.SE, se_id );
		}
	}

	public static void ReleaseResources() {

		foreach ( int se_id in hash_se_id ) {

			if ( se_id == 0 ) {
				continue;
			}

			SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe( se_id );

		}

		// Emptying the set lets the next LoadBulletResource load those sounds again.
		hash_se_id.Clear();

	}

}
