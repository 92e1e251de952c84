/*
 * Runs one ParamUIAnimation at a time on the RectTransform, Image and Text of its own GameObject.
 * RunAnimation stores a copy of the parameters, applies each enabled channel's start values at
 * once and clears is_end. Each Update then interpolates toward the goals with current_time. Once
 * the duration is reached, it writes the exact goals and sets is_end, which callers such as
 * ItemBeltAnimation poll. An optional callback runs after each animated frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIアニメーションを実装したクラスです。
/// </summary>
public class UIAnimationController : MonoBehaviour
{
    public delegate void DelBackLateAnimationUpadate();

    /// <summary>
    /// 演出終了フラグ
    /// </summary>
    public bool is_end
    {
        get;
        private set;
    }

    /// <summary>
    /// アニメーションに関する情報
    /// </summary>
    ParamUIAnimation param;

    /// <summary>
    /// 演出対象のRect
    /// </summary>
    RectTransform rect;

    /// <summary>
    /// Kept across later RunAnimation calls, because the one-argument overload does not clear it.
    /// </summary>
    DelBackLateAnimationUpadate late_update_callback;

    Image image;
    Text text_component;

    /// <summary>
    /// 現在の経過時間
    /// </summary>
    float current_time;

    /// <summary>
    /// コンポーネント初期化が完了しているかのフラグ
    /// </summary>
    bool end_initialize_flg;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        this.rect = this.transform.GetComponent<RectTransform>();

        // Image and Text may both be absent, and colour changes skip whichever one is null.
        this.image = this.transform.GetComponent<Image>();

        this.text_component = this.transform.GetComponent<Text>();

        // Starts true, so pollers see an idle controller before any animation has run.
        this.is_end = true;
        // RunAnimation does nothing until Awake has run, for example on an object that has never
        // been active.
        this.end_initialize_flg = true;
    }

    /// <summary>
    /// アニメーションを実行する
    /// </summary>
    /// <param name="_param">アニメーション情報</param>
    public void RunAnimation(ParamUIAnimation _param)
    {
        if (false == this.end_initialize_flg)
        { // 初期化されていない場合は、アニメーションを実行しない
            return;
        }

        // Copied so that later changes to the caller's instance do not affect the running
        // animation.
        this.param = (ParamUIAnimation)_param.Clone();

        this.current_time = 0.0f;
        this.is_end = false;

        // アニメーションの初期状態をセットする
        if (this.param.isScaleAnimation)
        {
            // Start values are written here so they show before the first Update. The z scale is
            // always set to 1.
            rect.localScale = new Vector3(this.param.startScale.x, this.param.startScale.y, 1.0f);
        }

        if (this.param.isTranslateAnimation)
        {
            rect.anchoredPosition = this.param.startPos;
        }

        if (this.param.isColorAnimation)
        {
            if (null != image)
            {
                image.color = this.param.startColor;
            }

            if (null != this.text_component)
            {
                this.text_component.color = this.param.startColor;
            }
        }

        if (this.param.isSizeAnimation)
        {
            this.rect.sizeDelta = this.param.startSize;
        }
    }

    public void RunAnimation(ParamUIAnimation _param, DelBackLateAnimationUpadate _late_update)
    {
        this.late_update_callback = _late_update;
        RunAnimation(_param);
    }

    /// <summary>
    /// Sets current_time to the duration and runs Update once, which writes the goals and sets
    /// is_end. If no animation is running, Update does nothing.
    /// </summary>
    public void SetToEnd()
    {
        if (null != this.param)
        {
            this.current_time = this.param.animationTime;
            Update();
        }
    }

    public void Stop()
    {
        // Leaves the current values as they are, with no goal applied, and the callback stops
        // firing.
        this.is_end = true;
    }

    /// <summary>
    /// アニメーション実行中処理
    /// </summary>
    void Update()
    {
        if (this.is_end == false)
        {
            if (this.param.isScaleAnimation)
            {
                // Each frame interpolates at the time before deltaTime is added, so the first
                // Update shows the start values.
                var value = Interpolator.Vec2Interpolation(param.startScale, param.goalScale, current_time, param.animationTime, param.scaleType);
                rect.localScale = new Vector3(value.x, value.y, 1.0f);
            }

            if (this.param.isTranslateAnimation)
            {
                rect.anchoredPosition = Interpolator.Vec2Interpolation(param.startPos, param.goalPos, current_time, param.animationTime, param.translateType);
            }

            if (this.param.isColorAnimation)
            {
                if (null != image)
                {
                    image.color = Interpolator.ColorInterpolation(param.startColor, param.goalColor, current_time, param.animationTime, param.colorType);
                }

                if (null != this.text_component)
                {
                    this.text_component.color = Interpolator.ColorInterpolation(param.startColor, param.goalColor, current_time, param.animationTime, param.colorType);
                }
            }

            if (this.param.isSizeAnimation)
            {
                this.rect.sizeDelta = Interpolator.Vec2Interpolation(param.startSize, param.goalSize, current_time, param.animationTime, param.colorType);
            }

            current_time += Time.deltaTime;
            // e.g. a 1 s duration with 0.25 s frames interpolates at 0, 0.25, 0.5 and 0.75. The
            // fourth Update then reaches 1.0 and overwrites everything with the goals.
            if (current_time >= param.animationTime)
            {
                if (this.param.isScaleAnimation)
                {
                    rect.localScale = new Vector3(param.goalScale.x, param.goalScale.y, 1.0f);
                }

                if (this.param.isTranslateAnimation)
                {
                    rect.anchoredPosition = param.goalPos;
                }

                if (this.param.isColorAnimation)
                {
                    if (null != image)
                    {
                        image.color = param.goalColor;
                    }

                    if (null != this.text_component)
                    {
                        this.text_component.color = param.goalColor;
                    }
                }

                if (this.param.isSizeAnimation)
                {
                    this.rect.sizeDelta = param.goalSize;
                }
                this.is_end = true;
            }

            // Runs on every animated frame, including the final one after is_end has been set.
            if (this.late_update_callback != null)
            {
                this.late_update_callback();
            }
        }
    }
}
