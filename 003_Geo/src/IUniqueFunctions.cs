/*
 * Per-control-type player behavior: reports its control type, updates, handles melee and
 * projectile hits with hit volume, object id and abyss drive flag, and tries auto guard toward an
 * integer y rotation.
 */
using UnityEngine;

public interface IUniqueFunctions : IPlayerOperationUnit {
    PlayerControlType ControlType { get; }

    void Update();

    void OnHitMeleeAttack(Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info, Geo.Common.FieldObjectId _field_object_id, Vector3 _player_pos, BLADE_TYPE _blade_type, bool _is_abyss_drive);
    void OnHitProjectile(Vector3 _hit_position, HitVolumeInfo _hit_info, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, PlayerProjectileMaster _projectile_data, Geo.Common.FieldObjectId _field_object_id);

    // オートガード用に向ける方向を調整するメソッド
    bool TryAutoGuard(int _rotation_y);
}
