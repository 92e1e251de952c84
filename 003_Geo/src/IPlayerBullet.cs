/*
 * Bullet reservation for a player: reserve calls record a bullet type, aragami bullet or bullet
 * edit id with targets, the reserved values can be read or cleared, and ShotBullet fires at a
 * position and rotation.
 */
using Geo.Common;
using UnityEngine;

public interface IPlayerBullet : IPlayerOperationUnit
{
    // 現在予約されているバレットの種類を取得する
    PlayerBulletType reservedBulletType { get; }

    // 外部からロックオン対象を取得
    FieldObjectId reserveTargetObjectId { get; }

    // 予約されているバレットエディット ID
    int reservedBulletEditId { get; }

    // 予約を解除
    void ClearReservedBullet();

    // 各種バレット(VRG用、AradamaShot以外の対応型)を予約
    void ReserveNextBulletType(PlayerBulletType _next_bullet, FieldObjectId _target_enemy, FieldObjectId _target_player);
    /// <summary>
    /// Takes the player target before the enemy target, the reverse of ReserveNextBulletType; both
    /// are FieldObjectId, so swapped arguments still compile.
    /// </summary>
    void ReserveNextAragamiBullet(int _aragami_bullet_id, FieldObjectId _target_player, FieldObjectId _target_enemy, GUN_TYPE _gun_type);

    // バレットエディットに登録されている任意の弾（アラガミシュート専用）の予約を実行
    void ReserveNextBullet(int _bullet_edit_id, FieldObjectId _target_id);

    // 現在のエディットIDに対応する弾種類の必要OPを返す
    int GetNeedOP();

    // 登録してある弾種を、指定の座標と回転量に発射する
    void ShotBullet(Vector3 _start_position, Quaternion _shot_rotation, bool _is_controle_player, GUN_TYPE _gun_type, bool isPlaySe, int _player_id);
}
