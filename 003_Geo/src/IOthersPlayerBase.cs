/*
 * Shared contract for players not under local control: initialization, spawn position and
 * rotation, equipment, direct rotation, starting death with a link aid time, and rotation from
 * stick input.
 */
using UnityEngine;
using Geo.Common;

public interface IOthersPlayerBase : IUniqueFunctions, IPlayerOperationUnit
{
    // 外部からは参照のみ
    Vector3 moveVectorDirection { get; }

    void InitNonControlablePlayer();

    void InitPositionAndRotation(Vector3 _v_init_pos, float _roty_degree);

    void SetEquip();

    void SetRotationDirect(ref Quaternion _q_rot);

    void EnableDeadStart(float _link_aid_remain_sec);

    /// <summary>
    /// 移動入力から回転処理を実行
    /// </summary>
    void UpdateMoveRotateFromStickHolding();
}
