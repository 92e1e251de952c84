/*
 * Turns an enemy to a target yaw by splitting the angle into a queue of turn steps. Each animated
 * step plays a rotate clip, and its angle is registered with the handler when the clip ends. A
 * direct step or an empty queue finishes the task, and a direct step registers the last animated
 * angle plus its own.
 */
using System.Collections.Generic;
using Geo.Common.Enemy;

public class StateTaskRotateAction : EnemyStateTask {

    private List<EnemyTurnInfo> stack_turn_list = null;

    /// <summary>
    /// Angle of the most recent animated step; 0 when the first step is direct.
    /// </summary>
    float direct_rotate_degree = 0.0f;

    EnemyStateHandler state_handler = null;

    public StateTaskRotateAction(EnemyStateHandler _handler, EnemyStateParam _param)
        : base(_handler, _param) {

        // With a missing handler or param the task finishes at once and the queue stays null.
        if (_handler == null || _param == null)
        {
            IsFinish = true;
            return;
        }
        state_handler = _handler;

        var degree = _param.TargetRotateAngleDegreeY;
        stack_turn_list = new List<EnemyTurnInfo>(EnemyDefine.CalculateTurnInfo(degree));
        rotate_command();
    }

    private void rotate_command()
    {
        if (stack_turn_list.Count < 1)
        {
            IsFinish = true;
            return;
        }

        EnemyTurnInfo _enemy_turn_info = stack_turn_list[0];
        stack_turn_list.RemoveAt(0);
        if (_enemy_turn_info.isDirectTurn)
        {
            //指定した向きを直接設定する
            IsFinish = true;

            state_handler.RegisterRotateYForNextAnimation(direct_rotate_degree + _enemy_turn_info.TurnAngleDegree);

            return;
        }
        //移動速度を初期化しておく
        moveSpeedMeterSec = 0f;

        play_rotate_animation(_enemy_turn_info);
    }

    private void play_rotate_animation(EnemyTurnInfo _enemy_turn_info)
    {
        var part_number = EnemyAnimationTypeEnumsDefinitions.RotateTypeToPartNumber(_enemy_turn_info.enemyActionPartType);
        PlayAnimation(part_number, false);
        direct_rotate_degree = _enemy_turn_info.TurnAngleDegree;
    }
    
    public override void OnAnimationEnd()
    {
        state_handler.RegisterRotateYForNextAnimation(direct_rotate_degree);

        if (IsFinish)
        {
            //もうアニメーション終わったのでいりませんとかで終了
            return;
        }

        rotate_command();
    }
    
}
