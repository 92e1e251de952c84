/*
 *  移動情報
 */
 public class MoveInfo
 {
    /// <summary>
    /// Every property has a private setter and is set only by the constructor, so an instance
    /// cannot change after it is built.
    /// </summary>
    public Geo.Common.GameParameter.EnemyActionID ActionID         { get; private set; } // アクション
    public Vector3Bridge    CurrentPosition    { get; private set; }
    public float            CurrentRotation    { get; private set; }
    public Vector3Bridge    DestinationPosition{ get; private set; }
    public float            DestinationRotation{ get; private set; }
    public float            TurnTime           { get; private set; } // 向く時間
    public float            MoveTime           { get; private set; } // 移動時間
    public short            ActionUniqueId     { get; private set; }

    public MoveInfo(Geo.Common.GameParameter.EnemyActionID _action_id,
                    Vector3Bridge _current_pos, float _current_rot,
                    Vector3Bridge _destination_pos, float _destination_rot, 
                    float _turn_time, float _move_time, short _action_unique_id
                   )
    {
        ActionID            = _action_id;
        CurrentPosition     = _current_pos;
        CurrentRotation     = _current_rot;
        DestinationPosition = _destination_pos;
        DestinationRotation = _destination_rot;
        TurnTime            = _turn_time;
        MoveTime            = _move_time;
        ActionUniqueId      = _action_unique_id;
    }

    /// <summary>
    /// Chooses the action used while turning: a plain MOVE turns with IDLE, and every other action,
    /// such as CAUTION_MOVE, turns with BATTLE_TURN.
    /// </summary>
    public Geo.Common.GameParameter.EnemyActionID RotateActionID
    {
        get 
        {
            if (ActionID == Geo.Common.GameParameter.EnemyActionID.MOVE)
            {
                return Geo.Common.GameParameter.EnemyActionID.IDLE;
            }
            return Geo.Common.GameParameter.EnemyActionID.BATTLE_TURN;
        }
    }
 }
