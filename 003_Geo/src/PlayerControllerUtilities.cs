/*
 * Static helpers that build a player and translate between player-side values, holding no state of
 * their own. CreatePlayerController makes an empty object carrying a PlayerController under a
 * parent. SetupPlayerModel then hangs a loaded model under that controller, wraps it in a
 * PlayerModelController and registers it as an operation unit. The remaining methods are pure
 * conversions: weapon-form enums to blade, gun and shield kinds, blade kinds to the bone a weapon
 * is held on, stick input to one of four move directions, and hit details to FieldObjectCollided
 * packets for sending.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/// <summary>
/// プレイヤー制御の共通処理. 生成、モデルの組み付け、武器種の変換、移動方向の判定、
/// 当たり判定送信データの作成.
/// </summary>
public static class PlayerControllerUtilities
{
	private const string PLAYER_CONTROLLER_NAME = "PlayerController";

	// 武器を持たせるボーン名
	private const string SWORD_OFFSET = "Sword_offset";
	/// <summary>
	/// Spear and Scythe are held on this bone; every other blade type uses SWORD_OFFSET.
	/// </summary>
	private const string POLE_OFFSET = "Pole_offset";

	// 移動方向の判定に使う角度(前後それぞれの半角)
	private const float FORWARD_HALF_ANGLE = 45.0f;
	/// <summary>
	/// Forward covers up to 45 degrees either side of straight ahead, and Backward covers from 135
	/// degrees outward. With both set to 45, the 90 degrees left on each side go to Right or Left.
	/// </summary>
	private const float BACKWARD_HALF_ANGLE = 45.0f;

	#region 生成

	/// <summary>
	/// プレイヤーコントローラを持つオブジェクトを _parent の子に作る.
	/// </summary>
	public static PlayerController CreatePlayerController( Transform _parent )
	{
		GameObject player_object = new GameObject( PLAYER_CONTROLLER_NAME );
		// With worldPositionStays false, the new object's identity local transform is kept, so it
		// sits exactly at the parent's position and rotation.
		player_object.transform.SetParent( _parent, false );
		return player_object.AddComponent<PlayerController>();
	}

	/// <summary>
	/// 読み込んだモデルをコントローラに組み付け、モデル制御を操作ユニットとして登録する.
	/// </summary>
	/// <param name="_model_object">モデルのルート</param>
	/// <param name="_player_controller">組み付け先</param>
	/// <param name="_avatar_colors">アバターカラー(null なら既定の色)</param>
	/// <param name="_is_apc_model">APC のモデルかどうか</param>
	public static PlayerModelController SetupPlayerModel( GameObject _model_object, PlayerController _player_controller, AvatarColorSettings _avatar_colors, bool _is_apc_model )
	{
		// Returns null without creating or registering anything when either argument is missing,
		// so callers must check the result.
		if( null == _model_object || null == _player_controller ) {
			return null;
		}

		// Keeps the model's local pose, so it is placed relative to the controller and not at its
		// old world position.
		_model_object.transform.SetParent( _player_controller.transform, false );

		PlayerModelController model_controller = new PlayerModelController();
		model_controller.RegisterPlayerControlelr( _player_controller );
		model_controller.AttachTarget( _model_object.transform, _is_apc_model );

		// Colours are applied only when settings are given; with null, AttachAvatarColor is never
		// called and the model keeps the colours it already has.
		if( null != _avatar_colors ) {
			model_controller.SetEyeColor( _avatar_colors.eyeColor );
			model_controller.SetSkinColor( _avatar_colors.skinColor );
			model_controller.SetHairColor( _avatar_colors.hairColor );
			model_controller.AttachAvatarColor();
		}

		// Registered last, so the controller only ever sees a model controller that is fully
		// attached.
		_player_controller.RegisterOperationUnit( model_controller );
		return model_controller;
	}

	/// <summary>
	/// _root 以下のボーンを名前で引ける辞書にする(同名は先に見つかった方).
	/// </summary>
	public static Dictionary<string, Transform> GenerateBonesDictionary( Transform _root )
	{
		Dictionary<string, Transform> dict_bones = new Dictionary<string, Transform>();
		// Always returns a dictionary, never null; a null root gives an empty one.
		if( null == _root ) {
			return dict_bones;
		}
		add_bone_recursive( dict_bones, _root );
		return dict_bones;
	}

	/// <summary>
	/// Depth-first, parent before children, children in index order, and the first name seen wins.
	/// Example: root A has children B and C, and B has a child also named C; "C" maps to B's child
	/// because it is visited before A's own C.
	/// </summary>
	private static void add_bone_recursive( Dictionary<string, Transform> _dict_bones, Transform _bone )
	{
		if( !_dict_bones.ContainsKey( _bone.name ) ) {
			_dict_bones.Add( _bone.name, _bone );
		}
		for( int i = 0; i < _bone.childCount; ++i ) {
			add_bone_recursive( _dict_bones, _bone.GetChild( i ) );
		}
	}

	/// <summary>
	/// 編集データのエフェクト設定を実行用に変換する(空の枠は飛ばす).
	/// </summary>
	public static EffectParameter[] ConvertToEffectParameters( EnemyEditor.ExportEditDataEffect[] _array_effect )
	{
		// A null input gives an empty array, never null.
		if( null == _array_effect ) {
			return new EffectParameter[0];
		}
		List<EffectParameter> list_effect = new List<EffectParameter>( _array_effect.Length );
		for( int i = 0; i < _array_effect.Length; ++i ) {
			// Null slots are dropped, so the result can be shorter and its indices shift: [e0,
			// null, e2] becomes a two-element array holding e0 and e2.
			if( null == _array_effect[i] ) {
				continue;
			}
			list_effect.Add( new EffectParameter( _array_effect[i] ) );
		}
		return list_effect.ToArray();
	}

	#endregion

	#region 武器

	/// <summary>
	/// Only the six blade forms map to a blade type; gun forms, shield forms and anything else give
	/// BLADE_TYPE.None.
	/// </summary>
	public static BLADE_TYPE ArmsFormToBladeType( ArmsFormCategory _form )
	{
		switch( _form ) {
			case ArmsFormCategory.ShortBlade:		return BLADE_TYPE.Short;
			case ArmsFormCategory.LongBlade:		return BLADE_TYPE.Long;
			case ArmsFormCategory.BusterBlade:		return BLADE_TYPE.Buster;
			case ArmsFormCategory.BoostHammer:		return BLADE_TYPE.Hammer;
			case ArmsFormCategory.ChargeSpear:		return BLADE_TYPE.Spear;
			case ArmsFormCategory.VariantScythe:	return BLADE_TYPE.Scythe;
			default:								return BLADE_TYPE.None;
		}
	}

	/// <summary>
	/// Inverse of ArmsFormToBladeType for the six blade types, so a round trip returns the same
	/// value for each of them; None and unknown values give ArmsFormCategory.None.
	/// </summary>
	public static ArmsFormCategory BladeTypeToArmsForm( BLADE_TYPE _blade_type )
	{
		switch( _blade_type ) {
			case BLADE_TYPE.Short:	return ArmsFormCategory.ShortBlade;
			case BLADE_TYPE.Long:	return ArmsFormCategory.LongBlade;
			case BLADE_TYPE.Buster:	return ArmsFormCategory.BusterBlade;
			case BLADE_TYPE.Hammer:	return ArmsFormCategory.BoostHammer;
			case BLADE_TYPE.Spear:	return ArmsFormCategory.ChargeSpear;
			case BLADE_TYPE.Scythe:	return ArmsFormCategory.VariantScythe;
			default:				return ArmsFormCategory.None;
		}
	}

	/// <summary>
	/// Only the four gun forms map to a gun type; every other form gives GUN_TYPE.None.
	/// </summary>
	public static GUN_TYPE ArmsFormToGunType( ArmsFormCategory _form )
	{
		switch( _form ) {
			case ArmsFormCategory.Sniper:	return GUN_TYPE.Sniper;
			case ArmsFormCategory.Blast:	return GUN_TYPE.Bluster;
			case ArmsFormCategory.Assault:	return GUN_TYPE.Assault;
			case ArmsFormCategory.Shotgun:	return GUN_TYPE.ShotGun;
			default:						return GUN_TYPE.None;
		}
	}

	/// <summary>
	/// Only the three shield forms map to a shield type; every other form gives SHIELD_TYPE.None.
	/// </summary>
	public static SHIELD_TYPE ArmsFormToShieldType( ArmsFormCategory _form )
	{
		switch( _form ) {
			case ArmsFormCategory.BucklerShield:	return SHIELD_TYPE.Buckler;
			case ArmsFormCategory.Shield:			return SHIELD_TYPE.Shield;
			case ArmsFormCategory.TowerShield:		return SHIELD_TYPE.TowerShield;
			default:								return SHIELD_TYPE.None;
		}
	}

	/// <summary>
	/// 武装状態から武器の形態を決める(銃形態以外は剣形態).
	/// </summary>
	public static ArmsMotion.ARMS_FORM GetArmsMode( StayingFieldType _field_type, ArmsModeType _arms_mode )
	{
		// Only ArmsModeType.Guns yields the gun form; every other mode value falls through to
		// Blade.
		if( _arms_mode == ArmsModeType.Guns ) {
			return ArmsMotion.ARMS_FORM.Gun;
		}
		return ArmsMotion.ARMS_FORM.Blade;
	}

	/// <summary>
	/// 戦闘時に武器を持たせるボーン名(長柄は両手持ち用のボーン).
	/// </summary>
	public static string GetArmsOffsetNameAtBattle( BLADE_TYPE _blade_type )
	{
		// Spear and Scythe use the pole bone; every other value, None included, gets the sword
		// bone.
		switch( _blade_type ) {
			case BLADE_TYPE.Spear:
			case BLADE_TYPE.Scythe:
				return POLE_OFFSET;
			default:
				return SWORD_OFFSET;
		}
	}

	/// <summary>
	/// 街で武器を持たせるボーン名.
	/// </summary>
	public static string GetArmsOffsetNameAtCity( BLADE_TYPE _blade_type )
	{
		// Returns the same bone as in battle for every blade type.
		return GetArmsOffsetNameAtBattle( _blade_type );
	}

	#endregion

	#region 移動

	/// <summary>
	/// スティックの入力を向きに対する移動方向にする.
	/// </summary>
	/// <param name="_input_dir">スティックの入力(x:右, z:上)</param>
	/// <param name="_transform">プレイヤー</param>
	/// <param name="_camera_rotation">カメラの回転</param>
	/// <param name="_sync_rotation">プレイヤーをカメラの向きに合わせる場合 true(カメラに対する方向になる)</param>
	public static ActionControl.MOVE_DIRECTION CalcMoveDirection( Vector3 _input_dir, Transform _transform, Quaternion _camera_rotation, bool _sync_rotation )
	{
		// The y component is discarded, so only the horizontal stick input counts.
		Vector3 input = new Vector3( _input_dir.x, 0.0f, _input_dir.z );
		// Zero input is caught here because Atan2(0, 0) returns 0, which would otherwise read as
		// Forward.
		if( input.sqrMagnitude <= Mathf.Epsilon ) {
			return ActionControl.MOVE_DIRECTION.Neutral;
		}

		Vector3 local_dir = input;
		// When synced, the player already faces the camera, so the raw input is already in the
		// player's frame. Otherwise the input is turned by the camera yaw into world space and
		// then by the inverse player yaw into player space. A null transform falls back to the raw
		// input. Only yaw is used, so camera pitch never tilts the direction.
		if( !_sync_rotation && null != _transform ) {
			Quaternion camera_yaw = Quaternion.Euler( 0.0f, _camera_rotation.eulerAngles.y, 0.0f );
			Quaternion player_yaw = Quaternion.Euler( 0.0f, _transform.eulerAngles.y, 0.0f );
			local_dir = Quaternion.Inverse( player_yaw ) * ( camera_yaw * input );
		}

		// The angle is measured from +z toward +x, in the range -180 to 180. Example: synced input
		// (1, 0, 1) gives 45, which is Forward because the bound is inclusive. Input (1, 0, 0.5)
		// gives about 63.4, which is Right. Unsynced, with camera yaw 90, player yaw 0 and input
		// (0, 0, 1), local_dir is (1, 0, 0), giving 90, which is Right.
		float angle = Mathf.Atan2( local_dir.x, local_dir.z ) * Mathf.Rad2Deg;
		if( Mathf.Abs( angle ) <= FORWARD_HALF_ANGLE ) {
			return ActionControl.MOVE_DIRECTION.Forward;
		}
		// With a half angle of 45 the threshold is 135, so an angle of -170 counts as Backward.
		if( 180.0f - BACKWARD_HALF_ANGLE <= Mathf.Abs( angle ) ) {
			return ActionControl.MOVE_DIRECTION.Backward;
		}
		// A positive angle leans toward +x, so it is Right; negative is Left.
		return ( 0.0f < angle ) ? ActionControl.MOVE_DIRECTION.Right : ActionControl.MOVE_DIRECTION.Left;
	}

	#endregion

	#region 当たり判定送信データ

	/// <summary>
	/// プレイヤー(APC)の近接攻撃が敵に当たった.
	/// </summary>
	public static FieldObjectCollided CreatePlayerMeleeCollidedData( FieldObjectType _from_type, FieldObjectId _from_object_id, int _enemy_pop_id, int _attack_param_id, EnemyPartsId _parts_id )
	{
		FieldObjectCollided collided = new FieldObjectCollided();
		// The target is always an enemy identified by its pop id. Shot and action ids are left
		// unset.
		collided.Type = CollidedType.PlayerMelee;
		collided.FromFieldObjectType = _from_type;
		collided.FromFieldObjectIdParameter = _from_object_id.Value;
		collided.ToFieldObjectType = FieldObjectType.Enemy;
		collided.ToFieldObjectIdParameter = _enemy_pop_id;
		collided.AttackParameterId = _attack_param_id;
		collided.EnemyPartsId = _parts_id;
		return collided;
	}

	/// <summary>
	/// プレイヤー(APC)の射撃が当たった.
	/// </summary>
	public static FieldObjectCollided CreatePlayerProjectileCollidedData( FieldObjectType _from_type, FieldObjectId _from_object_id, short _shot_unique_id, int _projectile_master_id, EnemyPartsId _parts_id, FieldObjectType _to_type, int _to_id )
	{
		FieldObjectCollided collided = new FieldObjectCollided();
		// Unlike melee, the target type and id come from the caller, so the target need not be an
		// enemy; the parts id is still filled in.
		collided.Type = CollidedType.PlayerProjectile;
		collided.FromFieldObjectType = _from_type;
		collided.FromFieldObjectIdParameter = _from_object_id.Value;
		collided.ToFieldObjectType = _to_type;
		collided.ToFieldObjectIdParameter = _to_id;
		collided.ShotUniqueId = _shot_unique_id;
		collided.ProjectileMasterId = _projectile_master_id;
		collided.EnemyPartsId = _parts_id;
		return collided;
	}

	/// <summary>
	/// 敵の近接攻撃(と射撃)がプレイヤーに当たった.
	/// </summary>
	public static FieldObjectCollided CreateEnemyMeleeCollidedData( int _enemy_pop_id, short _action_unique_id, int _attack_param_id, FieldObjectType _to_type, FieldObjectId _to_object_id, DamageLevel _damage_level, GuardLevel _guard_level )
	{
		FieldObjectCollided collided = new FieldObjectCollided();
		// The source is always an enemy identified by its pop id, and the packet carries the
		// damage and guard levels of the hit.
		collided.Type = CollidedType.EnemyMelee;
		collided.FromFieldObjectType = FieldObjectType.Enemy;
		collided.FromFieldObjectIdParameter = _enemy_pop_id;
		collided.ToFieldObjectType = _to_type;
		collided.ToFieldObjectIdParameter = _to_object_id.Value;
		collided.AttackParameterId = _attack_param_id;
		collided.ActionUniqueId = _action_unique_id;
		collided.DamageLevel = _damage_level;
		collided.GuardLevel = _guard_level;
		return collided;
	}

	/// <summary>
	/// 範囲攻撃がプレイヤーに当たった.
	/// </summary>
	public static FieldObjectCollided CreateEnemyAoeCollidedData( int _attack_param_id, int _aoe_id, FieldObjectType _to_type, FieldObjectId _to_object_id, DamageLevel _damage_level, GuardLevel _guard_level )
	{
		FieldObjectCollided collided = new FieldObjectCollided();
		// FromFieldObjectType is not assigned here, so it keeps whatever FieldObjectCollided
		// starts with; the source id is the area-attack id.
		collided.Type = CollidedType.Aoe;
		collided.FromFieldObjectIdParameter = _aoe_id;
		collided.ToFieldObjectType = _to_type;
		collided.ToFieldObjectIdParameter = _to_object_id.Value;
		collided.AttackParameterId = _attack_param_id;
		collided.DamageLevel = _damage_level;
		collided.GuardLevel = _guard_level;
		return collided;
	}

	#endregion
}
