using Geo.Common;
using UnityEngine;

/// <summary>
/// Fires player projectiles and tracks their hits.
/// </summary>
public interface IProjectileController : IPlayerOperationUnit {
    /// <summary>
    /// ダメージ計算用の情報だけを持たせる
    /// </summary>
    void SetEnableDamageCalculate(bool _enable);

    /// <summary>
    /// ヒット時のコールバックを登録する
    /// </summary>
    void SetHitCallback(OnHitProjectile _hit_callback);

    /// <summary>
    /// プロジェクタイルをエディット ID 指定し弾発射する
    /// </summary>
    /// <param name="_edit_projectile_id">エディット ID</param>
    /// <param name="_position">位置</param>
    /// <param name="_rotation">回転</param>
    /// <param name="_target_enemy">追従するオブジェクト(相性解決用の情報を兼ねる)</param>
    bool EmitProjectilePlayer(int _edit_projectile_id, Vector3 _position, Quaternion _rotation, bool _is_abyss_drive, FieldObjectId _target_enemy, FieldObjectId _target_player, PlayerAttackStatus _attack_status, FieldObjectId _own_object_id);

    /// <summary>
    /// 射出中の弾プロジェクタイルのトランスフォームを更新する
    /// </summary>
    void UpdateTransform();
}
