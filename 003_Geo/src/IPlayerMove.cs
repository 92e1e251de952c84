/*
 * Player movement: positions and rotations are added, requested or overwritten, stick input feeds
 * movement and rotation updates, gravity and jump velocity give the vertical speed, and a push-out
 * vector and hanging push events can be registered.
 */
using System;
using UnityEngine;
using Geo.Common.GameParameter;

public interface IPlayerMove : IPlayerOperationUnit
{
    //---------------------------------------------------
    // properties
    //---------------------------------------------------
    float velocityVirtical { get; }
    Vector3 delta_position { get; }
    Vector3 push_out { get; }
    Quaternion registerRotate { get; }
    float jumpVelocity { get; }
    bool isAvailableUnreflectedMove { get; }

    //---------------------------------------------------
    // functions
    //---------------------------------------------------

    // フィールド行動 ジャンプの時点の初速度を設定する 
    void InitJumpState(float _initial_velocity);

    // デルタ移動
    void UpdatePosition();

    // デルタポジションへの追加
    void AddDeltaPosition(Vector3 _delta);

    // 押し出しベクトルの設定
    void SetPushOut(Vector3 _push_out);

    // 座標移動情報の更新
    void gravityMove();

    /// <summary>
    /// Resets the vertical velocity; InitJumpState is the call that sets an initial jump speed
    /// instead.
    /// </summary>
    void ResetVirticalVelocity();

    // スティック情報からの移動処理の更新
    void UpdateStickMovePos();

    // スティック情報からの回転処理の更新
    void UpdateStickMoveRot();

    //回転処理の追加
    void AddRotation(Quaternion _rot);

    // 回転処理の更新
    void UpdateRotate();

    void RequestAddPosition(Vector3 _pos);
    void RequestRotation(Quaternion _rot);

    void ForceOverWriteRotation(Quaternion _rot);

    void ResetStickFlags();

    void AddEventHangingPush(Action _event);
}
