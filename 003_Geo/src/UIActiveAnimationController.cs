/*
 * Plays a show or hide tween on a RectTransform and a CanvasGroup, using curves set in the
 * inspector. Position, scale and alpha each take part only when their curve has keys. The curve
 * value at the elapsed time blends From toward To, and the last key time of the longest curve,
 * read once in Awake, is the full length. SetActive(true) runs the elapsed time forward from 0 and
 * stops at that length. SetActive(false) runs it backward from wherever it is to 0 and then
 * deactivates the object. SetActiveImmediate jumps to either end with no tween.
 */
using UnityEngine;

public class UIActiveAnimationController : MonoBehaviour
{
    /// <summary>
    /// Position控制用パラメータ
    /// </summary>
    [System.Serializable]
    class UITweenPositionParameter
    {
        /// <summary>
        /// アニメーションカーブ
        /// </summary>
        public AnimationCurve Curve;

        /// <summary>
        /// 開始座標
        /// </summary>
        public Vector3 FromPosition = Vector3.zero;

        /// <summary>
        /// 終了座標
        /// </summary>
        public Vector3 ToPosition = Vector3.zero;

        /// <summary>
        /// アニメーションの有無
        /// </summary>
        public bool isValid
        {
            get
            {
                // A curve with no keys turns this channel off.
                return Curve.length > 0;
            }
        }

        /// <summary>
        /// アニメーション時間
        /// </summary>
        public float animationTime
        {
            // The length is the time of the last key, e.g. keys at 0 and 0.25 give 0.25 s. The
            // scale and alpha parameters use the same rule.
            get { return isValid ? Curve.keys[Curve.length - 1].time : 0.0f; }
        }
    }

    /// <summary>
    /// Scale制御用パラメータ
    /// </summary>
    [System.Serializable]
    class UITweenScaleParameter
    {
        /// <summary>
        /// アニメーションカーブ
        /// </summary>
        public AnimationCurve Curve;

        /// <summary>
        /// 開始スケール
        /// </summary>
        public Vector3 FromScale = Vector3.zero;

        /// <summary>
        /// 終了スケール
        /// </summary>
        public Vector3 ToScale = Vector3.zero;

        /// <summary>
        /// アニメーションの有無
        /// </summary>
        public bool isValid
        {
            get
            {
                return Curve.length > 0;
            }
        }

        /// <summary>
        /// アニメーション時間
        /// </summary>
        public float animationTime
        {
            get { return isValid ? Curve.keys[Curve.length - 1].time : 0.0f; }
        }
    }

    /// <summary>
    /// Alpha制御用パラメータ
    /// </summary>
    [System.Serializable]
    class UITweenAlphaParameter
    {
        /// <summary>
        /// 初期アルファ値
        /// </summary>
        public float FromAlpha = 0.0f;

        /// <summary>
        /// アニメーションカーブ
        /// </summary>
        public AnimationCurve Curve;
        
        /// <summary>
        /// 制御アルファ値
        /// </summary>
        public float ToAlpha = 1.0f;

        /// <summary>
        /// アニメーションの有無
        /// </summary>
        public bool isValid
        {
            get
            {
                return Curve.length > 0;
            }
        }

        /// <summary>
        /// アニメーション時間
        /// </summary>
        public float animationTime
        {
            get { return isValid ? Curve.keys[Curve.length - 1].time : 0.0f; }
        }
    }

    /// <summary>
    /// アニメーション状態
    /// </summary>
    public enum AnimationState
    {
        /// <summary>
        /// アニメーション中でない状態
        /// </summary>
        None,
        /// <summary>
        /// 表示状態
        /// </summary>
        Show,
        /// <summary>
        /// 非表示状態
        /// </summary>
        Hide
    }

    /// <summary>
    /// 座標操作用パラメータ
    /// </summary>
    [SerializeField]
    UITweenPositionParameter position_parameter;

    /// <summary>
    /// スケール制御用パラメータ
    /// </summary>
    [SerializeField]
    UITweenScaleParameter scale_parameter;

    /// <summary>
    /// Alpha制御用パラメータ
    /// </summary>
    [SerializeField]
    UITweenAlphaParameter alpha_parameter;

    /// <summary>
    /// 操作対象
    /// </summary>
    [SerializeField]
    RectTransform target_transform;

    /// <summary>
    /// 操作対象
    /// </summary>
    [SerializeField]
    CanvasGroup canvas_group;

    /// <summary>
    /// アニメーションの終了時間
    /// </summary>
    float finish_animation_time;

    /// <summary>
    /// アニメーションの最大時間
    /// </summary>
    float max_animation_time
    {
        get
        {
            return this.finish_animation_time;
        }
    }

    /// <summary>
    /// 時間計測
    /// </summary>
    float elapsed_time = 0.0f;

    /// <summary>
    /// アニメーション状態
    /// </summary>
    AnimationState current_animation_state = AnimationState.None;

    /// <summary>
    /// アニメーション中かどうか
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return !(this.current_animation_state == AnimationState.None);
        }
    }

    /// <summary>
    /// 現在のアニメーション状態を取得する
    /// </summary>
    public AnimationState currentAnimationState
    {
        get { return this.current_animation_state; }
    }

    void Awake()
    {
        // 最大アニメーション時間を計算
        this.finish_animation_time = this.calc_max_animation_time();
    }

    float calc_max_animation_time()
    {
        float result = 0.0f;

        // e.g. position 0.3 s, scale 0.2 s and an alpha curve with no keys (0) give 0.3 s.
        result = position_parameter.animationTime;

        float work = this.scale_parameter.animationTime;
        if (work > result)
        {
            result = work;
        }

        work = this.alpha_parameter.animationTime;
        if (work > result)
        {
            result = work;
        }

        return result;
    }

    // 状態変更
    void set_state(AnimationState _state)
    {
        // Show restarts from time 0, while Hide keeps elapsed_time, so a hide that starts during a
        // show reverses from the current point. Both activate the object so that Update runs.
        switch (_state)
        {
            case AnimationState.Show:
                this.elapsed_time = 0.0f;
                this.gameObject.SetActive(true);
                break;
            case AnimationState.Hide:
                this.gameObject.SetActive(true);
                break;
            case AnimationState.None:
                break;
        }

        this.current_animation_state = _state;
    }

    /// <summary>
    /// アニメーション状態進行処理
    /// </summary>
    void Update()
    {
        switch (this.current_animation_state)
        {
            case AnimationState.Show:
                this.elapsed_time = this.elapsed_time + Time.deltaTime;
                if (this.elapsed_time >= this.max_animation_time)
                {
                    // Clamped before the last update_animation, so the final frame lands exactly
                    // on the curves' end time.
                    this.elapsed_time = this.max_animation_time;
                    set_state(AnimationState.None);
                }
                this.update_animation();
                break;
            case AnimationState.Hide:
                // Counts down toward 0. On reaching it, the state goes to None and the object is
                // deactivated, and update_animation still applies the pose for that frame.
                this.elapsed_time = this.elapsed_time - Time.deltaTime;
                if (this.elapsed_time <= 0.0f)
                {
                    set_state(AnimationState.None);
                    this.gameObject.SetActive(false);
                }
                this.update_animation();
                break;
            case AnimationState.None:
                break;
        }
    }

    void update_animation()
    {
        if (null != this.target_transform)
        {
            if (position_parameter.isValid)
            {
                // Position is From + (To - From) * rate, e.g. From (0,0), To (0,100) and rate 0.5
                // give (0,50). Curve values outside 0..1 go past From or To.
                float rate = position_parameter.Curve.Evaluate(this.elapsed_time);
                Vector3 diff = position_parameter.ToPosition - position_parameter.FromPosition;
                Vector3 curret_position = diff * rate;
                this.target_transform.anchoredPosition = position_parameter.FromPosition + curret_position;
            }

            if (scale_parameter.isValid)
            {
                float rate = scale_parameter.Curve.Evaluate(this.elapsed_time);
                Vector3 diff = scale_parameter.ToScale - scale_parameter.FromScale;
                Vector3 curret_scale = diff * rate;
                this.target_transform.localScale = scale_parameter.FromScale + curret_scale;
            }
        }

        // Alpha needs only canvas_group, while position and scale above need target_transform.
        if (null != this.canvas_group && alpha_parameter.isValid)
        {
            float rate = alpha_parameter.Curve.Evaluate(this.elapsed_time);
            float diff = alpha_parameter.ToAlpha - alpha_parameter.FromAlpha;
            float curret_alpha = diff * rate;
            this.canvas_group.alpha = alpha_parameter.FromAlpha + curret_alpha;
        }
    }

    // アニメーションを開始する
    public void SetActive(bool _is_active)
    {
        if (_is_active)
        {
            // This only starts the tween. On hide, the object is deactivated later, when Update
            // counts the elapsed time back down to 0.
            set_state(AnimationState.Show);
        }
        else
        {
            set_state(AnimationState.Hide);
        }
    }

    // アニメーション終了状態で設定する
    public void SetActiveImmediate(bool _is_active)
    {
        // Sets activity first, then applies the end pose, which is the full length when shown and
        // time 0 when hidden. The state is left at None, so Update does nothing afterwards.
        this.gameObject.SetActive(_is_active);

        if (_is_active)
        {
            this.elapsed_time = this.max_animation_time;
        }
        else
        {
            this.elapsed_time = 0.0f;
        }
        update_animation();
        set_state(AnimationState.None);
    }
}
