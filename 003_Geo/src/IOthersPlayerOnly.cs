/*
 * Adds requests that drive another player from outside: move to a position with body, muzzle and
 * camera angles, or run an action.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.Player;

public interface IOthersPlayerOnly : IUniqueFunctions, IOthersPlayerBase
{
    // 外部のクライアントから実行するメソッドとして分類.
    void RequestMoveToPosition(ref Vector3 _destPos, float _rotYDegrees, float _muzzle_direction, float _camera_rot_y);
    void RequestAction(ActionControl.ACTIONS _action, int _combo_count, int _action_parameter, bool _is_abyss_drives, FieldObjectId _target_object_id, float _rotation_y);
}
