/*
 * Drives a full-screen color fade. The constructor places a black image named FadeImage under the
 * root and adds a UIAnimationController and a UIRaycastFilter to it. StartFade runs one alpha
 * animation on that image, and isAnimationEnd and ForceAnimationEnd let callers wait for the fade
 * or skip it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>フェードクラス</summary>
public class StoryPartFade
{
    /// <summary>フェードを扱う <see cref="Image"/> のNode名</summary>
    private const string name_fade = "FadeImage";

    /// <summary>フェードを行うための <see cref="Image"/></summary>
    private Image image_fade = null;
    /// <summary>アニメーションコントローラー</summary>
    private readonly UIAnimationController anim_controller;

    /// <summary><see cref="image_fade"/> に指定するサイズ</summary>
    private Vector2 size = new Vector2( 1920.0f, 1920.0f );

    public StoryPartFade( GameObject _root )
    {
        GameObject fade_node = new GameObject();
        fade_node.name = name_fade;
        {
            fade_node.transform.SetParent(_root.transform);
        }

        image_fade = fade_node.AddComponent<Image>();
        image_fade.color = Color.black;

        // The image is 1920 by 1920 and centered on its anchor.
        image_fade.rectTransform.sizeDelta = size;
        image_fade.rectTransform.anchoredPosition = Vector2.zero;      

        anim_controller = fade_node.AddComponent<UIAnimationController>();
        fade_node.AddComponent<UIRaycastFilter>();
    }

    /// <summary>
    /// フェードが終了しているか
    /// </summary>
    public bool isAnimationEnd
    {
        // If no controller exists, the fade counts as finished.
        get { return null == anim_controller ? true : anim_controller.is_end; }
    }

    /// <summary>
    /// フェードを開始する
    /// </summary>
    /// <param name="_pattern">フェードパターン</param>
    /// <param name="_color">フェードの色</param>
    /// <param name="_time">フェードにかける時間</param>
    public void StartFade( FadePattern _pattern, Color32 _color, float _time )
    {
        var anim = new ParamUIAnimation();
        anim.SetAnimationTime(_time);

        // Both end colors take the RGB of the given color; its own alpha is ignored and replaced
        // with 1 for one end and 0 for the other.
        var from_color = (Color)_color;
        from_color.a = 1.0F;

        var to_color = (Color)_color;
        to_color.a = 0.0F;

        switch ( _pattern )
        {
            // FadeIn goes from opaque to transparent, uncovering the scene, and FadeOut goes from
            // transparent to opaque, covering it. For example, red with a time of 0.5 under
            // FadeOut animates red at alpha 0 to red at alpha 1 over 0.5 seconds.
            case FadePattern.FadeIn:
                anim.SetColorAnimation(from_color, to_color, InterpolationType.LINEAR);
                break;
            case FadePattern.FadeOut:
                anim.SetColorAnimation(to_color, from_color, InterpolationType.LINEAR);
                break;
            // Any other pattern value returns without starting an animation.
            default:
                return;
        }

        anim_controller.RunAnimation(anim);
    }


    /// <summary>
    /// フェードを強制的に終了させる
    /// </summary>
    public void ForceAnimationEnd()
    {
        // This is sent even if the fade has already finished.
        anim_controller.SetToEnd();
    }


    /// <summary>フェードパターン</summary>
    public enum FadePattern
    {
        FadeIn = 0,    //!< FadeIn
        FadeOut = 1,    //!< FadeOut
    }
}
