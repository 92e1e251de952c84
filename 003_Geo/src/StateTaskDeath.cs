/*
 * Plays an enemy's death: a start clip, then a looping clip until a vanish request, then a timed
 * fade from white to black to transparent with an exit effect and sounds, and finally destroys the
 * enemy controller. Run keeps the enemy on the ground along the clip's root motion from a saved
 * start point, and the death state decides what extra work each frame does. OnAnimationEnd moves
 * Start to Loop, and in End destroys the controller at once; otherwise a 2.5 s guard destroys it.
 * Requests can force the loop or begin the vanish.
 */
using UnityEngine;

public class StateTaskDeath : EnemyStateTask {
    private const int PART_START = 0;
    private const int PART_LOOP = 1;

    private enum State {
        Start,
        Loop,
        End,
    }
    private State state;

    private const float DARK_ANIMATION_TIME = 0.5f;
    private const float HIDE_ANIMATION_WAIT_TIME = 0.5f;
    private const float HIDE_ANIMATION_TIME = 1.5f;

    private const float DARK_ANIMATION_END_TIME = 0.5f;
    private const float HIDE_ANIMATION_WAIT_END_TIME = 1.0f;
    private const float HIDE_ANIMATION_END_TIME = 2.5f;

    private const float END_STATE_GUARD_LIMIT_TIME = 2.5f; //! Vanishメッセージが来ない時に来ない時用のガード用の時間

    private static readonly Color START_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private static readonly Color DARK_COLOR = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    private static readonly Color HIDE_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    private EnemyStateHandler handler;

    /// <summary>
    /// Base point for root motion; saved again whenever a new clip starts, so motion is measured
    /// from that clip's start.
    /// </summary>
    private Vector3 start_position = Vector3.zero;
    private Quaternion start_rotation = Quaternion.identity;

    public StateTaskDeath(EnemyStateHandler _handler, EnemyStateParam _param)
        : base(_handler, _param) {
        state = State.Start;

        color_animation_state = ColorAnimationState.None;

        handler = _handler;

        start_position = handler.GetEnemyPosition();
        start_rotation = UnityEngine.Quaternion.Euler(0f, handler.EnemyRotation, 0f);

        PlayAnimation(PART_START, false);
        handler.StopBuffEffectAll();
    }

    public override void OnAnimationEnd() {
        switch(state) {
            case State.Start:
                start_position = handler.GetEnemyPosition();
                start_rotation = UnityEngine.Quaternion.Euler(0f, handler.EnemyRotation, 0f);
                PlayAnimation(PART_LOOP, true);
                state = State.Loop;
                break;
            case State.End:
                start_position = handler.GetEnemyPosition();
                start_rotation = UnityEngine.Quaternion.Euler(0f, handler.EnemyRotation, 0f);
                // An animation end while in End destroys the controller without waiting for the
                // time guard.
                exec_destroy_controller(false);
                break;
            default:
                break;
        }
    }

    public override void Run() {
        var mv = handler.GetMovePositionIgnoreDown();
        // Root motion is turned by the saved facing, then added to the saved position and placed
        // through a raycast each frame.
        mv = start_rotation * mv;
        handler.SetRaycastPosition(start_position + mv, true, true);

        switch(state) {
            case State.Start:
                break;
            case State.End:
                // The guard call must come first: it advances state_end_elapsed_sec, which the
                // color animation reads.
                exec_destroy_controller(true);
                exec_color_animation();
                break;
            default:
                break;
        }
    }

    private void set_force_death_loop() {
        if(state == State.Loop || state == State.End) {
            return;
        }

        // Forces the switch from start to loop through the same path as a finished start clip.
        state = State.Start;
        OnAnimationEnd();
    }

    private void set_loop_end() {
        if(state == State.End) {
            return;
        }

        // Resets the elapsed time so both the guard and the fade count from the vanish request.
        state = State.End;
        init_state_call_exit();
        init_color_animation_state_exit();
    }

    protected override void OnEnemyActRequestParam(EnemyActRequestParam _actReqCmdParam) {
        var cmd = _actReqCmdParam.ActionReqCmd();
        switch(cmd) {
            case EnemyActRequestCmd.Force_Death_Loop:
                set_force_death_loop();
                break;
            case EnemyActRequestCmd.Death_Vanish:
                set_loop_end();
                break;
            default:
                break;
        }
    }

    //死亡エフェクト(フィールドに配置用)
    private void play_exit_effect() {
        string effect_name = null;

        // Unknown sizes return before any effect or sound plays.
        switch(enemyID.size) {
            case Geo.Common.Enemy.EnemySize.Small: effect_name = "ef_c_enemydis_s"; break;
            case Geo.Common.Enemy.EnemySize.Middle: effect_name = "ef_c_enemydis_m"; break;
            case Geo.Common.Enemy.EnemySize.Large: effect_name = "ef_c_enemydis_L"; break;
            case Geo.Common.Enemy.EnemySize.Huge: effect_name = "ef_c_enemydis_LL"; break;
            default: return;
        }

        int entry_effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(effect_name, null, enemyCurrentPosition);
        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(entry_effect_id);

        EnemyCommonSEList.PlaySE(EnemyCommonSEList.EnemyCommonSE.VANISH_1, enemyCurrentPosition);
        EnemyCommonSEList.PlaySE(EnemyCommonSEList.EnemyCommonSE.VANISH_2, enemyCurrentPosition);
    }

    private enum ColorAnimationState {
        None,       // なんもしない.透明になるまで
        Dark,       // 暗くなる演出中
        WaitHide,   // 見えなくなって演出を待ってる間
        Hide,       // 透明になる演出中
    }
    private ColorAnimationState color_animation_state;
    /// <summary>
    /// Seconds since entering End; advanced only in exec_destroy_controller when the guard is
    /// checked.
    /// </summary>
    private float state_end_elapsed_sec;
    private bool is_called_enemy_exit = false;

    private void init_color_animation_state_exit() {
        color_animation_state = ColorAnimationState.Dark;
    }
    private void exec_color_animation() {
        if(is_called_enemy_exit) {
            return;
        }

        // Timeline from the vanish request: 0 to 0.5 s darkens, 0.5 to 1.0 s waits, then from 1.0
        // s it fades to transparent; the controller is destroyed at 2.5 s at the latest, after
        // which nothing here runs.
        switch(color_animation_state) {
            case ColorAnimationState.Dark:
                exec_change_color_dark();
                break;
            case ColorAnimationState.WaitHide:
                if(HIDE_ANIMATION_WAIT_END_TIME <= state_end_elapsed_sec) {
                    color_animation_state = ColorAnimationState.Hide;
                }
                break;
            case ColorAnimationState.Hide:
                exec_change_color_hide();
                break;
            default:
                break;
        }
    }
    private void exec_change_color_dark() {
        var time = state_end_elapsed_sec;
        var color = Interpolator.ColorInterpolation(from: START_COLOR, to: DARK_COLOR, time: time, period: DARK_ANIMATION_TIME);
        // The exit effect plays once, on the frame that leaves Dark.
        if(DARK_ANIMATION_TIME <= state_end_elapsed_sec) {
            color_animation_state = ColorAnimationState.WaitHide;
            play_exit_effect();
        }
        set_color(color);
    }
    private void exec_change_color_hide() {
        // Hide time counts from the end of the wait; 1.75 s since the request gives 0.75 s,
        // halfway through the 1.5 s fade.
        var time = UnityEngine.Mathf.Clamp(state_end_elapsed_sec - HIDE_ANIMATION_WAIT_END_TIME, 0f, state_end_elapsed_sec);
        var color = Interpolator.ColorInterpolation(from: DARK_COLOR, to: HIDE_COLOR, time: time, period: HIDE_ANIMATION_TIME);
        if(HIDE_ANIMATION_END_TIME <= state_end_elapsed_sec) {
            color_animation_state = ColorAnimationState.None;
        }
        set_color(color);
    }

    private void init_state_call_exit() {
        state_end_elapsed_sec = 0f;
        is_called_enemy_exit = false;
    }
    private void exec_destroy_controller(bool _withCheckTimeGuard) {
        if(is_called_enemy_exit) {
            return;
        }

        // With the guard, destruction waits until 2.5 s have passed in End; without it,
        // destruction happens at once. The flag lets it happen only once.
        if(_withCheckTimeGuard) {
            state_end_elapsed_sec += UnityEngine.Time.deltaTime;
            if(state_end_elapsed_sec < END_STATE_GUARD_LIMIT_TIME) {
                return;
            }
        }

        DestroyEnemyController();
        is_called_enemy_exit = true;
    }
}
