/// <summary>
/// Lock-on and target indicator: fades in, then pulses alpha between 0.5 and 1.0 until hidden,
/// while the root is scaled by the animation controller.
/// </summary>
public class UIPlayerTarget : IUITargetLockon {

    private enum UpdateState {
        Show,               // 表示切り替え中
        Hide,               // 非表示切り替え中
        UpdateBright,       // 明るくなるアニメーション
        UpdateDark,         // 暗くなるアニメーション
        None,               // 無し
    }

    private const float ANIMATION_TIME = 0.2f;              // アニメーション時間

    private const float UPDATE_ANIMATION_TIME = 0.5f;       // 点滅のアニメーション時間

    private readonly UnityEngine.Vector2 start_lockon_scale = new UnityEngine.Vector2( 3.0f, 3.0f );      // ロックオン時始点スケール
    private readonly UnityEngine.Vector2 goal_lockon_scale  = new UnityEngine.Vector2( 1.0f, 1.0f );      // ロックオン時終点スケール

    private readonly UnityEngine.Vector2 start_target_scale = new UnityEngine.Vector2( 1.0f, 1.0f );      // ターゲット時始点スケール
    private readonly UnityEngine.Vector2 goal_target_scale  = new UnityEngine.Vector2( 0.6f, 0.6f );      // ターゲット時終点スケール

    private UnityEngine.GameObject      gobj_root;          // ルートオブジェクト
    private float                       current_time;       // アニメーションの現在時間
    private UnityEngine.CanvasGroup     canvas_group;       // キャンバスグループ
    private UIAnimationController       anim_ctrl;          // アニメーションコントローラー
    private ParamUIAnimation            anim_param;         // アニメーションパラメータ
    private UpdateState                 update_state;       // 更新状態


    // コンストラクタ
    public UIPlayerTarget( string _path_root ) {

        // _path_root配下から「ROOT」のパスで名前があるオブジェクトを取得
        gobj_root = UIManager.FindChildObject( _path_root );

        // アニメーション用コンポーネント付与
        canvas_group = gobj_root.GetComponentWithAdd<UnityEngine.CanvasGroup>();
        anim_ctrl = gobj_root.GetComponentWithAdd<UIAnimationController>();

        // アニメーションパラメータ生成
        anim_param = new ParamUIAnimation();

        // アニメーション時間設定
        anim_param.SetAnimationTime( ANIMATION_TIME );

        // 初期状態は無し
        update_state = UpdateState.None;
    }

    // 起動状態取得
    public bool isActive {
        get { return( gobj_root.activeSelf ); }
    }

    // 表示状態かどうか
    public bool isShowState {
        get { return( update_state == UpdateState.Show ); }
    }

    // 非表示状態かどうか
    public bool isHideState {
        get { return( update_state == UpdateState.Hide ); }
    }


    // 更新
    public void Update() {

        // Only None shortcuts here; every other state falls through to the per-frame alpha update.
        switch( update_state ) {
            case UpdateState.None:
                if( gobj_root.activeSelf ) {
                    gobj_root.SetActive( false );
                }
                return;
        }

        // アニメーション更新
        update_animation();
    }

    // アニメーション更新
    private void update_animation() {

        if( update_state == UpdateState.None ) {
            return;
        }

        current_time += UnityEngine.Time.deltaTime;

        float alpha;
        switch( update_state ) {
            case UpdateState.Show: // ロックオン時
                // Show and Hide last 0.2 s; at the end, Show hands over to the 0.5 s dark/bright
                // pulse and never stops on its own.
                alpha = Interpolator.Interpolation( 0.0f, 1.0f, current_time, ANIMATION_TIME, InterpolationType.EASE_OUT );
                if( current_time >= ANIMATION_TIME ) {
                    // Entering UpdateDark goes through run_animation without a scale case, so only
                    // the state and timer reset and the scale stays where Show left it.
                    run_animation( UpdateState.UpdateDark );
                }
                break;

            case UpdateState.Hide:
                alpha = Interpolator.Interpolation( 1.0f, 0.0f, current_time, ANIMATION_TIME, InterpolationType.EASE_OUT );
                if( current_time >= ANIMATION_TIME ) {
                    run_animation( UpdateState.None );
                }
                break;

            case UpdateState.UpdateBright:              // ターゲット対象後の明るくなるアニメーション
                // Bright and Dark chain into each other forever, so alpha cycles 0.5 to 1.0 to 0.5
                // with a period of 1.0 s.
                alpha = Interpolator.Interpolation( 0.5f, 1.0f, current_time, UPDATE_ANIMATION_TIME, InterpolationType.EASE_IN_OUT );
                if( current_time >= UPDATE_ANIMATION_TIME ) {
                    run_animation( UpdateState.UpdateDark );
                }
                break;

            case UpdateState.UpdateDark:                // ターゲット対象後の暗くなるアニメーション
                alpha = Interpolator.Interpolation( 1.0f, 0.5f, current_time, UPDATE_ANIMATION_TIME, InterpolationType.EASE_IN_OUT );
                if( current_time >= UPDATE_ANIMATION_TIME ) {
                    run_animation( UpdateState.UpdateBright );
                }
                break;

            default:
                return;
        }

        // Alpha is set after run_animation may have reset current_time, so the final frame of each
        // phase still writes its end value.
        canvas_group.alpha = alpha;
    }

    // アニメーション開始
    private void run_animation( UpdateState _next_state, bool _is_lockon = false ) {

        UnityEngine.Vector2 start_scale, goal_scale;
        // A lock-on shrinks from 3x to 1x; a plain target shrinks from 1x to 0.6x.
        if( _is_lockon ) {
            start_scale = start_lockon_scale;
            goal_scale = goal_lockon_scale;
        } else {
            start_scale = start_target_scale;
            goal_scale = goal_target_scale;
        }

        switch( _next_state ) {
            case UpdateState.Show:
                anim_param.SetScaleAnimation( start_scale, goal_scale, InterpolationType.EASE_OUT );
                anim_ctrl.RunAnimation( anim_param );
                break;

            case UpdateState.Hide:
                // Hide plays the same pair in reverse, so the caller must pass the same lock-on
                // flag it used for Show or the indicator jumps scale.
                anim_param.SetScaleAnimation( goal_scale, start_scale, InterpolationType.EASE_OUT);
                anim_ctrl.RunAnimation( anim_param );
                break;

            case UpdateState.None:
                gobj_root.SetActive( false );
                break;

            default:
                break;
        }

        // The timer is reset on every transition so each phase interpolates from zero.
        update_state = _next_state;
        current_time = 0.0f;
    }

    // アクティブ状態設定
    public void SetActive( bool _is_active, bool _is_lockon ) {

        if( _is_active ) {
            // The root must be active before the animation starts, or the controller's scale
            // animation would run on an inactive object.
            gobj_root.SetActive( _is_active );
            run_animation( UpdateState.Show, _is_lockon );
            return;
        }
        run_animation( UpdateState.Hide, _is_lockon );
    }

    // 無効状態に
    public void Disable() {
        // Unlike Hide, this stops at once with no fade or scale animation.
        gobj_root.SetActive( false );
        update_state = UpdateState.None;
    }
}
