/*
 * Moves the item-change element between two stored positions with a small overshoot, and tints the
 * weapon-change image to show which slot is open. StartAnimation runs the first leg to a point 12
 * units past the target. It hands update to the animation controller as its callback. When that
 * leg ends, update starts a shorter leg back from the overshoot point to the exact target, then
 * returns to Idle. Every callback also resizes the background from the horizontal gap between the
 * two elements. Init and SetTranslateParam must be called before StartAnimation or InitAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器装備変更パネルのアニメーションを再生する
/// </summary>
public class UIBtlChangePanelAnimator
{
    private const float over_run_distance = 12.0f;        //移動後のオーバーラン距離
    /// <summary>
    /// The first leg takes 0.1 s and the return leg 0.06 s, so one full switch lasts about 0.16 s.
    /// </summary>
    private const float animation_time_befor_over_run = 0.1f;
    private const float animation_time_after_over_run = 0.06f;

    /// <summary>
    /// Drives the tween of the item-change object; rect_item_change is the RectTransform of that
    /// same object.
    /// </summary>
    private UIAnimationController animation_item_change;
    private RectTransform rect_item_change;
    private Image image_weapon_change;
    private RectTransform rect_change_back;

    private Vector2 pos_item_change = Vector2.zero;
    /// <summary>
    /// The overshoot point for the weapon-side leg lies 12 units left of the item position, e.g.
    /// item (40, 0) gives (28, 0).
    /// </summary>
    private Vector2 pos_item_change_over_run
    { get { return new Vector2(pos_item_change.x - over_run_distance, pos_item_change.y); } }
    /// <summary>
    /// The overshoot point for the item-side leg lies 12 units right of this position, e.g. (100,
    /// 0) gives (112, 0).
    /// </summary>
    private Vector2 pos_weapom_change = Vector2.zero;
    private Vector2 pos_weapon_change_over_run
    { get { return new Vector2(pos_weapom_change.x + over_run_distance, pos_weapom_change.y); } }
    private Color32 color_dark = new Color32(80, 80, 80, 255);
    private Color32 color_white = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Background size when the two elements share the same x; update_back_size adds the x gap to
    /// the width.
    /// </summary>
    private Vector2 back_size_default = new Vector2(160.0f, 165.0f);

    /// <summary>
    /// アニメーションの状態
    /// </summary>
    private enum State
    {
        /// <summary>
        /// Idle is the enum default, so a new instance reports isAnimationEnd as true before any
        /// animation runs.
        /// </summary>
        Idle,

        AnimToItem,
        AnimToItem_OverRun,
        AnimToWeapon,
        AnimToWeapon_OverRun,
    };

    /// <summary>
    /// アニメーション再生タイプ
    /// </summary>
    public enum AnimationType
    {
        OpenItemSlot,
        OpenWeaponSlot,
    }

    /// <summary>
    /// 現在の状態
    /// </summary>
    private State current_state;

    /// <summary>
    /// アニメーション再生終了フラグ
    /// </summary>
    public bool isAnimationEnd { get { return current_state == State.Idle; } }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_obj_item_change"></param>
    /// <param name="_obj_weapon_change"></param>
    /// <param name="_obj_back"></param>
    public void Init(GameObject _obj_item_change, GameObject _obj_weapon_change, GameObject _obj_back)
    {
        // If any object is missing, every field stays null; StartAnimation then returns at once
        // because animation_item_change is null.
        if(null == _obj_item_change
            || null == _obj_weapon_change
            || null == _obj_back)
        {
            return;
        }

        // The animation controller sits on the item-change object, so the tweened position is that
        // object's own position.
        animation_item_change = _obj_item_change.GetComponentWithAdd<UIAnimationController>();
        rect_item_change = _obj_item_change.GetComponent<RectTransform>();
        image_weapon_change = _obj_weapon_change.GetComponent<Image>();
        rect_change_back = _obj_back.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 再生座標を設定する
    /// </summary>
    /// <param name="_pos_item_change"></param>
    /// <param name="_pos_weapon_change"></param>
    public void SetTranslateParam(Vector2 _pos_item_change, Vector2 _pos_weapon_change)
    {
        pos_item_change = _pos_item_change;
        pos_weapom_change = _pos_weapon_change;
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="_type"></param>
    public void StartAnimation(AnimationType _type)
    {
        if(null == animation_item_change)
        {
            return;
        }

        // The state selects which branch of update handles the end of the first leg.
        current_state = (AnimationType.OpenItemSlot == _type) ? State.AnimToItem : State.AnimToWeapon;
        Color32 color = (AnimationType.OpenItemSlot == _type) ? color_dark : color_white;

        ParamUIAnimation param_anim = new ParamUIAnimation();

        if (AnimationType.OpenItemSlot == _type)
        {
            param_anim.SetAnimationTime(animation_time_befor_over_run);
            // Despite the position names, OpenItemSlot tweens from pos_item_change to 12 units
            // past pos_weapom_change; update later brings it back onto pos_weapom_change.
            param_anim.SetTranslateAnimation(pos_item_change, pos_weapon_change_over_run);
            
        }
        else
        {
            param_anim.SetAnimationTime(animation_time_befor_over_run);
            // OpenWeaponSlot runs the mirror path, from the weapon position to 12 units left of
            // the item position.
            param_anim.SetTranslateAnimation(pos_weapom_change, pos_item_change_over_run);
           
        }

        // update is passed as the callback, so state changes and background resizing happen only
        // while the controller calls it.
        animation_item_change.RunAnimation(param_anim, update);

        // Dark (80,80,80) while the item slot is open, white otherwise; the tint is applied at
        // once, not tweened.
        image_weapon_change.color = color;
    }

    /// <summary>
    /// オーバーランから戻るように再生する
    /// </summary>
    /// <param name="_current_state"></param>
    private void return_over_run_animation(State _current_state)
    {
        if (null == animation_item_change)
        {
            return;
        }

        ParamUIAnimation param_anim = new ParamUIAnimation();
        param_anim.SetAnimationTime(animation_time_after_over_run);

        // Only the two overshoot states build a tween; any other state returns without starting an
        // animation.
        switch (_current_state)
        {
            // 移動 → オーバーランから元に戻る場合
        case State.AnimToItem_OverRun:
            param_anim.SetTranslateAnimation(pos_weapon_change_over_run, pos_weapom_change);
            break;

            // 装備 → オーバーランから元に戻る場合
        case State.AnimToWeapon_OverRun:
            param_anim.SetTranslateAnimation(pos_item_change_over_run, pos_item_change);
            break;
        default:
            return;
        }

        animation_item_change.RunAnimation(param_anim, update);
    }

    /// <summary>
    /// アニメーション開始位置へ再生を行う
    /// </summary>
    /// <param name="_type"></param>
    public void InitAnimation(AnimationType _type)
    {
        // Snaps to the final layout without playing it: it builds the return leg for the chosen
        // side and jumps straight to its end. current_state is not changed here.
        State state = (AnimationType.OpenItemSlot == _type) ? State.AnimToItem_OverRun : State.AnimToWeapon_OverRun;
        return_over_run_animation(state);

        // SetToEnd is called after RunAnimation so that the return tween just queued is the one
        // completed.
        animation_item_change.SetToEnd();

        Color32 color = (AnimationType.OpenItemSlot == _type) ? color_dark : color_white;

        image_weapon_change.color = color;
    }

    /// <summary>
    /// アニメーション更新
    /// </summary>
    private void update()
    {
        // Each first leg, when done, moves to its overshoot state and starts the return leg; each
        // overshoot state, when done, goes to Idle.
        switch (current_state)
        {
            case State.Idle:
                break;

            case State.AnimToItem:
                if (animation_item_change.is_end)
                {
                    current_state = State.AnimToItem_OverRun;
                    return_over_run_animation(current_state);
                }
                break;

            case State.AnimToItem_OverRun:
                if (animation_item_change.is_end)
                {
                    current_state = State.Idle;
                }
                break;

            case State.AnimToWeapon:
                if(animation_item_change.is_end)
                {
                    current_state = State.AnimToWeapon_OverRun;
                    return_over_run_animation(current_state);
                }
                break;

            case State.AnimToWeapon_OverRun:
                if (animation_item_change.is_end)
                {
                    current_state = State.Idle;
                }
                break;
        }

        // Runs on every callback, in any state, so the background follows the element during both
        // legs.
        update_back_size();
    }

    /// <summary>
    /// 背景サイズの調整
    /// </summary>
    private void update_back_size()
    {
        // Width = 160 + (weapon image x − item-change x); e.g. weapon at 100 and item at 40 give
        // 220, and equal x gives 160.
        float pos_default = rect_item_change.anchoredPosition.x;
        float pos_current = image_weapon_change.rectTransform.anchoredPosition.x;

        float pos_diff = pos_current - pos_default;

        Vector2 size = back_size_default;
        size.x += pos_diff;

        // sizeDelta is written only when the width changes, which also resets the height to 165.
        if (rect_change_back.sizeDelta.x != size.x)
        {
            rect_change_back.sizeDelta = size;
        }
    }
}
