/*
 * Registers UI elements found by path in a single BlinkAlphaAnimation, created with animation_time
 * 0.5, and gives each kind of element its own alpha range. All registered elements then blink
 * together whenever UpdateAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewObjectAnimation {
    private const float                     animation_time      = 0.5f;
    private const float        start_alpha_text    = 0.0f;
    private const float        goal_alpha_text     = 1.0f;
    /// <summary>
    /// Outlines never go fully transparent (0.2 to 1), and images stop at 0.6 alpha; text goes from
    /// 0 to 1.
    /// </summary>
    private const float        start_alpha_outline = 0.2f;
    private const float        goal_alpha_outline  = 1.0f;
    private const float        start_alpha_image   = 0.0f;
    private const float        goal_alpha_image    = 0.6f;

    private BlinkAlphaAnimation alpha_animation;

    public NewObjectAnimation() {
        alpha_animation = new BlinkAlphaAnimation(animation_time);
    }

    // アニメーション更新.
    public void UpdateAnimation() {
        // Advances every registered element in one call, so elements added at any point share the
        // same phase.
        alpha_animation.UpdateAnimation();
    }

    // イメージの追加.
    public void AddImage(string _str_path_image) {
        // The path is looked up from the UI root by UIManager.FindChildObject, not relative to any
        // object here.
        GameObject gobj = UIManager.FindChildObject(_str_path_image);
        if (null == gobj) { }

        Image image = gobj.GetComponent<Image>();
        alpha_animation.AddAnimationParam(new BlinkAlphaAnimationParam<Graphic>(image, start_alpha_image, goal_alpha_image));
    }

    // テキストの追加.
    public void AddText(string _str_path_text) {
        GameObject gobj = UIManager.FindChildObject(_str_path_text);
        if (null == gobj) { }

        Text text = gobj.GetComponent<Text>();
        alpha_animation.AddAnimationParam(new BlinkAlphaAnimationParam<Graphic>(text, start_alpha_text, goal_alpha_text));
    }

    // 縁取りの追加.
    public void AddOutline(string _str_path_outline) {
        GameObject gobj = UIManager.FindChildObject(_str_path_outline);
        if (null == gobj) { }

        Outline outline = gobj.GetComponent<Outline>();
        alpha_animation.AddAnimationParam(new BlinkAlphaAnimationParam<Outline>(outline, start_alpha_outline, goal_alpha_outline));
    }

    // キャンバスグループの追加.
    public void AddCanvasGroup(string _str_path_cancas_group) {
        GameObject gobj = UIManager.FindChildObject(_str_path_cancas_group);
        if (null == gobj) { }

        CanvasGroup group = gobj.GetComponent<CanvasGroup>();
        // Canvas groups reuse the text range of 0 to 1.
        alpha_animation.AddAnimationParam(new BlinkAlphaAnimationParam<CanvasGroup>(group, start_alpha_text, goal_alpha_text));
    }



}
