/*
 * Describes one requested enemy state: an action id, a target position or yaw, a target object, a
 * unique id, and optional action and loop times. Instances come only from the static factories,
 * because the constructor is private. Loop time works in three ranges: negative means infinite,
 * zero means no loop time, and positive means a duration. Action time uses float.MinValue to mean
 * it is not set. Only CreateActionParam sets IsFitPosition, which decides whether
 * TryGetCurrentPosition and TryGetDestination return real values.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.GameParameter;

public class EnemyStateParam
{
    public const float LoopTimeInfinite = -1.0f;
    const float ACTION_TIME = 1.0f;

    bool is_remove_path_point = false;
    float action_time_sec = float.MinValue;
    /// <summary>
    /// CreateRotateParam leaves this at LoopTimeInfinite, so rotate requests loop without limit.
    /// </summary>
    float loop_time = LoopTimeInfinite;

    EnemyStateParam()
    {
    }


    public static EnemyStateParam CreateRotateParam(EnemyActionID _action_id, float _target_rotation_y, short _action_unique_id)
    {
        return new EnemyStateParam()
        {
            ActionId = _action_id,
            TargetRotateAngleDegreeY = _target_rotation_y,
            TargetObjectId = FieldObjectId.InvalidFieldObjectId,
            ActionUniqueId = _action_unique_id
        };
    }

    /// <summary>
    /// The loop time is normally 0. A target equal to Vector3.zero switches it to float.MaxValue.
    /// Vector3 == compares approximately, so a target very close to the origin also counts.
    /// </summary>
    public static EnemyStateParam CreateBasicParam(EnemyActionID _action_id, Vector3 _target_position, short _unique_action_id = -1)
    {
        var state_param = new EnemyStateParam()
        {
            ActionId = _action_id,
            TargetPosition = _target_position,
            DestinationPosition = _target_position,
            loop_time = 0.0f,
            ActionUniqueId = _unique_action_id
        };

        if (_target_position == Vector3.zero)
        {
            state_param.loop_time = float.MaxValue;
        }

        return state_param;
    }


    /// <summary>
    /// The default action time is 1 second. A negative time sets action_time_sec to the not-set
    /// value, but loop_time keeps the raw number. For example, -2 makes IsAvailableActionTime false
    /// and IsLoopInfinite true.
    /// </summary>
    public static EnemyStateParam CreateBasicParamWithTime(EnemyActionID _action_id, Vector3 _target_position, float _action_time_sec = ACTION_TIME)
    {
        return new EnemyStateParam()
        {
            ActionId = _action_id,
            TargetPosition = _target_position,
            DestinationPosition = _target_position,
            action_time_sec = _action_time_sec < 0.0f ? float.MinValue: _action_time_sec,
            loop_time = _action_time_sec,
            TargetRotateAngleDegreeY = 0.0f
        };
    }

    public static EnemyStateParam CreateBasicParam(EnemyActionID _action_id, Vector3 _target_position, FieldObjectId _target_object_id, short _action_unique_id, float _loop_time)
    {
        return new EnemyStateParam()
        {
            ActionId = _action_id,
            TargetPosition = _target_position,
            DestinationPosition = _target_position,
            TargetObjectId = _target_object_id,
            ActionUniqueId = _action_unique_id,
            loop_time = _loop_time
        };
    }

    /// <summary>
    /// The current rotation and the target yaw go to separate properties. Only the position fields
    /// become readable through the TryGet methods.
    /// </summary>
    public static EnemyStateParam CreateActionParam(EnemyActionID _action_id, Vector3 _current_position, float _current_rotation, Vector3 _target_position, Vector3 _destination_position, float _target_rot_y, FieldObjectId _target_object_id, short _action_unique_id, float _loop_time)
    {
        return new EnemyStateParam()
        { 
            IsFitPosition = true, 
            ActionId = _action_id,
            CurrentPosition = _current_position, 
            CurrentRotation = _current_rotation,
            TargetPosition = _target_position,
            TargetRotateAngleDegreeY = _target_rot_y,
            DestinationPosition =  _destination_position,
            TargetObjectId = _target_object_id,
            ActionUniqueId = _action_unique_id,
            loop_time = _loop_time
        };
    }

    public EnemyActionID ActionId { get; private set; }
    public Vector3 TargetPosition { get; private set; }
    public float TargetRotateAngleDegreeY { get; private set; }

    public float ActionTimeSec
    {
        get { return action_time_sec; }
    }
    
    public bool IsAvailableActionTime
    {
        get { return action_time_sec != float.MinValue; }
    }

    public float LoopTime
    {
        get { return this.loop_time; }
    }
    
    public bool IsLoopInfinite
    {
        // A loop time of 0 makes both this and IsEnableLoopTime false.
        get { return this.loop_time < 0.0f; }
    }

    public bool IsEnableLoopTime
    {
        get { return 0.0f < this.loop_time; }
    }

    public bool isDashAction
    {
        // This counts four dash ids, BackStep included, which EnemyStateHandler.isDashState leaves
        // out.
        get
        {
            if (EnemyActionID.Backward == ActionId)
            {
                return true;
            }
            if (EnemyActionID.BackStep == ActionId)
            {
                return true;
            }
            if (EnemyActionID.FrontStep == ActionId)
            {
                return true;
            }
            if (EnemyActionID.FrontDash == ActionId)
            {
                return true;
            }
            return false;
        }
    }

    public short ActionUniqueId { get; private set; }
    public FieldObjectId TargetObjectId { get; private set; }

    public bool IsRemovePathPoint
    {
        get { return this.is_remove_path_point; }
    }

    public void SetRemovePathPoint(bool _is_remove)
    {
        this.is_remove_path_point = _is_remove;
    }


    public bool IsFitPosition { get; private set; }
    Vector3 CurrentPosition { get; set; }
    float CurrentRotation { get; set; }
    Vector3 DestinationPosition { get; set; }


    public bool TryGetCurrentPosition(out Vector3 _current_position, out float _current_rotation)
    {
        // Returns false with zero outputs unless the param came from CreateActionParam.
        if (IsFitPosition)
        {
            _current_position = this.CurrentPosition;
            _current_rotation = CurrentRotation;
            return true;
        }

        _current_position = Vector3.zero;
        _current_rotation = 0.0f;
        return false;
    }

    public bool TryGetDestination(out Vector3 _destination)
    {
        if (IsFitPosition)
        {
            _destination = DestinationPosition;
            return true;
        }

        _destination = Vector3.zero;
        return false;
    }

    /// <summary>
    /// This is the only way to change the target yaw after a factory has built the param.
    /// </summary>
    [System.ObsoleteAttribute]
    public void SetTargetRotateAngleDegreeY(float _value)
    {
        this.TargetRotateAngleDegreeY = _value;
    }

    public string dbgString
    {
        get { return string.Empty; }
    }
}
