/*
 * Keeps a 1920 by 1080 black overlay that starts transparent. Each ExecFade animates its alpha
 * from the current value to a new level, so repeated calls step the darkness up or down.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一定間隔ごとに切り替わるフェードクラス
/// </summary>
public class StoryPartIntervalFade
{
    /// <summary>フェードに利用するカラー</summary>
    private readonly Color DEFAULT_COLOR = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
    /// <summary>アルファの最大値</summary>
    private const float ALPHA_MAX = 255.0f;
    /// <summary>フェード用画像</summary>
    private Image image;
    /// <summary>アニメーションコントローラー</summary>
    private UIAnimationController animation_controller;

    //========================================= method

    /// <param name="_root_obj">親にするオブジェクト</param>
    public StoryPartIntervalFade( GameObject _root_obj )
    {
        // With no root nothing is built, and every other member then returns early or reports
        // finished.
        if ( null == _root_obj ) { return; }

        GameObject node = new GameObject();
        node.transform.SetParent( _root_obj.transform );

        image = node.AddComponent<Image>();
        image.color = DEFAULT_COLOR;
        image.rectTransform.sizeDelta = new Vector2( 1920.0f, 1080.0f );
        image.rectTransform.anchoredPosition = Vector2.zero;
        // The overlay does not receive raycasts, so input still reaches what lies beneath it.
        image.raycastTarget = false;

        animation_controller = node.AddComponent<UIAnimationController>();
    }

    /// <summary>
    /// アニメーション終了を判定
    /// </summary>
    public bool isEndAnimation
    {
        get {
            return null != animation_controller ? 
                animation_controller.is_end : true;
        }
    }


    /// <summary>
    /// フェードの実行
    /// </summary>
    /// <param name="_alpha">アルファチャネル値</param>
    /// <param name="_animation_time">アニメーションタイム</param>
    public void ExecFade( int _alpha, float _animation_time )
    {
        if ( null == image || null == animation_controller ) { return; }

        var anim_param = new ParamUIAnimation();
        anim_param.SetAnimationTime( _animation_time );

        Color tmp_color = DEFAULT_COLOR;
        // The alpha argument uses a 0 to 255 scale; 128 becomes about 0.502 and 255 becomes 1.
        tmp_color.a = (float)_alpha / ALPHA_MAX;

        // Starting from the image's current color lets each call continue from wherever the
        // previous fade left off. The interpolation type is the enum's default value.
        anim_param.SetColorAnimation( image.color, tmp_color, default(InterpolationType) );

        animation_controller.RunAnimation( anim_param );
    }


    /// <summary>
    /// アニメーションの終了
    /// </summary>
    public void ForceAnimationEnd()
    {
        // Only a controller that is still running is sent to its end.
        if ( null == animation_controller
          || animation_controller.is_end ) { return; }

        animation_controller.SetToEnd();
    }
}
