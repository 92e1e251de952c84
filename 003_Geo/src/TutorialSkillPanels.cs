/*
 * Highlights one tutorial target at a time with a glow made of two Animators under EffectGlow; the
 * target can be a skill button, the page change button or the virtual stick. The constructor
 * caches the targets' world positions and holds the animators at speed 0. PlayEffect moves and
 * scales the shared parent onto a target and starts both animations. Update must be called every
 * frame so that a finished cycle restarts while a request stands, and StopEffect only clears that
 * request. The class also lets single skill buttons accept or ignore presses through the player's
 * invalid-button set, and FinalizeSkillPanels undoes all of it.
 */
using UnityEngine;
using Geo.Common;

/// <summary>
/// チュートリアルでスキルパネルをエフェクトで示し，指示する．
/// </summary>
public class TutorialSkillPanels
{
    /// <summary>エフェクトをアタッチしているアセットのパス．</summary>
    private const string effect_path = "EffectGlow";
    /// <summary>
    /// There is one Animator per entry of effect_name, at the same index, and both are driven
    /// together.
    /// </summary>
    private Animator[] effect_animator;
    private RectTransform effect_rect_transform;
    private string[] effect_name = { "ef_touch_00", "ef_touch_s" };

    // フィールドのスキルパネルレイアウトを考慮したエフェクト表示位置
    /// <summary>ページ切り替えボタンの表示位置</summary>
    private Vector2 position_page_change;
    /// <summary>バーチャルスティックの表示位置</summary>
    private Vector2 position_virtual_stick;
    /// <summary>ラージスキルボタンの表示位置</summary>
    private Vector2 position_skill_panel_large;
    /// <summary>スモールスキルボタンの表示位置</summary>
    private Vector2[] position_skill_panel_smalls;
    
    // エフェクト表示の拡縮は，フィールドのスキルパネルレイアウトに合わせて，定数として保持
    /// <summary>ラージスキルボタンのエフェクト拡縮</summary>
    private const float SCALE_SKILL_PANEL_LARGE = 1.3f;
    /// <summary>スモールスキルボタンのエフェクト拡縮</summary>
    private const float SCALE_SKILL_PANEL_SMALL = 1.0f;
    /// <summary>ページ切り替えボタンのエフェクト拡縮</summary>
    private const float SCALE_PAGE_CHANGE = 1.0f;
    /// <summary>バーチャルスティックのエフェクト拡縮</summary>
    private const float SCALE_VIRTUAL_STICK = 1.7f;

    /// <summary>
    /// This is the length of position_skill_panel_smalls, one slot for each of BTN_SMALL1 to
    /// BTN_SMALL5.
    /// </summary>
    private const int MAX_SMALL_BUTTON = 5;

    /// <summary>エフェクトを表示するかどうか．ループ再生で状態遷移が面倒なので，このフラグでハンドリング</summary>
    private bool is_playing_effect;
    /// <summary>
    /// PlayEffect sets this and StopEffect clears it. While it is set, update_loop_effect restarts
    /// the effect each time it ends; once it is cleared, the cycle in progress is the last one.
    /// </summary>
    private bool is_play_effect_request;

    /// <summary>
    /// エフェクトをループ再生するための更新処理
    /// </summary>
    private void update_loop_effect() {
        // There is nothing to do before any PlayEffect, or once the last cycle has ended.
        if (!is_playing_effect) { return; }
        for (int i = 0; i < effect_name.Length; ++i) {
            if (effect_animator[i] == null) { continue; }
            // A normalizedTime of 1 or more means the current state on layer 0 has played through
            // once, and speed 0 then holds it on its end frame. play_effect restarts both
            // animators whenever either one finishes.
            if (effect_animator[i].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) {
                effect_animator[i].speed = 0.0f;

                if (is_play_effect_request) {
                    play_effect();   // エフェクトを最初から再生
                } else {
                    is_playing_effect = false;
                }
            }
        }
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public TutorialSkillPanels() {
        // Speed 0 keeps the glow from animating until PlayEffect is called.
        effect_animator = new Animator[effect_name.Length];
        for (int i = 0; i < effect_animator.Length; ++i) {
            GameObject go = UIManager.FindChildObject(effect_path + "/" + effect_name[i]);
            effect_animator[i] = go.GetComponent<Animator>();
            effect_animator[i].speed = 0.0f;
        }

        effect_rect_transform = UIManager.FindChildObject(effect_path).GetComponent<RectTransform>();

        // エフェクトをアタッチしていない，親オブジェクトである EffectGlow の方にアタッチする必要がある．
        // これは，親のスケールもエフェクトのスケールに含まれているため．
        effect_rect_transform = UIManager.FindChildObject(effect_path).GetComponent<RectTransform>();

        // Target positions are read only once, here, so later moves of the stick or the buttons
        // are not followed, and the panels must already be laid out when this object is built.
        position_virtual_stick = SingletonMonoBehaviour<UIVirtualStick>.Instance.GetBaseWorldPosition();
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_LARGE, out position_skill_panel_large);
        position_skill_panel_smalls = new Vector2[MAX_SMALL_BUTTON];
        // Small button positions fill slots 0 to 4 in order, which matches ButtonSmall1 to
        // ButtonSmall5 in set_effect_data.
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_SMALL1, out position_skill_panel_smalls[0]);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_SMALL2, out position_skill_panel_smalls[1]);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_SMALL3, out position_skill_panel_smalls[2]);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_SMALL4, out position_skill_panel_smalls[3]);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_SMALL5, out position_skill_panel_smalls[4]);
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.TryGetButtonWorldPosition(UIBtlSpritesManager.Skill.BTN_PAGE, out position_page_change);
    }

    public void Update() {
        update_loop_effect();
    }

    /// <summary>
    /// スキルパネルから，カスタマイズしているスキルに対応するスキルパネルを探し，
    /// 盤面に配置されていたスキルパネルと比較して，バインディングし直す．
    /// </summary>
    public void FinalizeSkillPanels() {
        // Clears every button the tutorial marked invalid, rebinds the action buttons to the
        // panels of the current sprite page, and ends the effect loop.
        IPlayerButtonEvent ipbe = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
        ipbe.ClearInvalidButton();
        SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetPanels(SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType);
        StopEffect();
    }
    
    /// <summary>
    /// エフェクトの表示位置タイプに合わせて，座標の設定をする．
    /// </summary>
    /// <param name="_pos_type"></param>
    /// <returns></returns>
    private bool set_effect_data(EffectPosType _pos_type) {
        float scale;
        // Positions are stored as Vector2 and widened here, so z is always 0.
        Vector3 position;
        switch (_pos_type) {
            case EffectPosType.ButtonSmall1:
                scale = SCALE_SKILL_PANEL_SMALL;
                position = position_skill_panel_smalls[0];
                break;
            case EffectPosType.ButtonSmall2:
                scale = SCALE_SKILL_PANEL_SMALL;
                position = position_skill_panel_smalls[1];
                break;
            case EffectPosType.ButtonSmall3:
                scale = SCALE_SKILL_PANEL_SMALL;
                position = position_skill_panel_smalls[2];
                break;
            case EffectPosType.ButtonSmall4:
                scale = SCALE_SKILL_PANEL_SMALL;
                position = position_skill_panel_smalls[3];
                break;
            case EffectPosType.ButtonSmall5:
                scale = SCALE_SKILL_PANEL_SMALL;
                position = position_skill_panel_smalls[4];
                break;
            case EffectPosType.ButtonLarge:
                scale = SCALE_SKILL_PANEL_LARGE;
                position = position_skill_panel_large;
                break;
            case EffectPosType.VirtualStick:
                scale = SCALE_VIRTUAL_STICK;
                position = position_virtual_stick;
                break;
            case EffectPosType.PageChange:
                scale = SCALE_PAGE_CHANGE;
                position = position_page_change;
                break;
            // Invalid, or any other value, returns false and leaves the effect's position and
            // scale untouched.
            default:
                return false;
        }
        
        this.effect_rect_transform.position = position;
        // Scale is set on the EffectGlow parent and is the same on every axis; ButtonLarge, for
        // example, gives 1.3 on x, y and z.
        this.effect_rect_transform.localScale = new Vector3(scale, scale, scale);
        return true;
    }

    /// <summary>
    /// エフェクトの表示位置タイプを返す．
    /// </summary>
    /// <param name="_action"></param>
    /// <returns></returns>
    private EffectPosType convert_effect_pos_type(ActionButtons.ACTION_BUTTONS _action) {
        // The action is first mapped to the skill button it is bound to on the current page.
        // VirtualStick is never produced here, so the stick can only be targeted through the
        // EffectPosType overload.
        UIBtlSpritesManager.Skill ub = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(_action, SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType);
        EffectPosType pos_type = EffectPosType.Invalid;
        switch (ub) {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:
                pos_type = EffectPosType.ButtonSmall1;
                break;
            case UIBtlSpritesManager.Skill.BTN_SMALL2:
                pos_type = EffectPosType.ButtonSmall2;
                break;
            case UIBtlSpritesManager.Skill.BTN_SMALL3:
                pos_type = EffectPosType.ButtonSmall3;
                break;
            case UIBtlSpritesManager.Skill.BTN_SMALL4:
                pos_type = EffectPosType.ButtonSmall4;
                break;
            case UIBtlSpritesManager.Skill.BTN_SMALL5:
                pos_type = EffectPosType.ButtonSmall5;
                break;
            case UIBtlSpritesManager.Skill.BTN_LARGE:
                pos_type = EffectPosType.ButtonLarge;
                break;
            case UIBtlSpritesManager.Skill.BTN_PAGE:
                pos_type = EffectPosType.PageChange;
                break;
            // INVALID and any unlisted button map to EffectPosType.Invalid.
            default:
                break;
        }
        return pos_type;
    }

    /// <summary>
    /// スキルパネルをクリック可能にする．
    /// </summary>
    /// <param name="_action"></param>
    public void SetValidButtonWithTransparentUI(ActionButtons.ACTION_BUTTONS _action, bool _is_valid) {
        UIBtlSpritesManager.Skill ub = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(_action, SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType);
        // An action with no button on the current page is ignored entirely: it is neither tinted
        // nor added to the invalid set.
        if (ub == UIBtlSpritesManager.Skill.INVALID) { return; }

        // An invalid button is drawn transparent and a valid one is drawn opaque.
        bool is_transparent = _is_valid ? false : true;
        SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(ub, is_transparent);
        IPlayerButtonEvent ipbe = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
        // A valid button is removed from the invalid set and an invalid one added, so only valid
        // buttons take presses.
        if (_is_valid == true) {
            ipbe.RemoveInvalidButton(_action);
        } else {
            ipbe.AddInvalidButton(_action);
        }
    }

    /// <summary>
    /// 表示位置タイプ
    /// </summary>
    public enum EffectPosType {
        VirtualStick,
        ButtonSmall1, ButtonSmall2, ButtonSmall3, ButtonSmall4, ButtonSmall5,
        ButtonLarge,
        PageChange,
        Invalid,
    };

    public void PlayEffect(EffectPosType _position_type) {
        // For Invalid, set_effect_data keeps the previous position and scale, and the effect still
        // starts there.
        set_effect_data(_position_type);
        this.is_play_effect_request = true;
        play_effect();
    }

    public void PlayEffect(ActionButtons.ACTION_BUTTONS _action) {
        EffectPosType pos_type = convert_effect_pos_type(_action);
        PlayEffect(pos_type);
    }

    public void StopEffect() {
        // The animators are not stopped here; update_loop_effect stops them at the end of the
        // current cycle.
        this.is_play_effect_request = false;
    }

    /// <summary>
    /// エフェクトの再生．すべてのエフェクトを最初から再生する．
    /// </summary>
    private void play_effect() {
        if (this.effect_rect_transform == null) { return; }
        for (int i = 0; i < effect_name.Length; ++i) {
            // Both animators are resumed together so the two effects stay in step, and
            // is_playing_effect lets update_loop_effect watch for the end of this cycle.
            effect_animator[i].speed = 1.0f;
            effect_animator[i].Play(0);
        }
        this.is_playing_effect = true;
    }
}
