/*
 * Turns UI button events into player actions. The constructor subscribes on_button_event to
 * UIManager, which drops default IDs and blocked UI, maps the button ID to an ActionButtons value
 * through the current skill-panel page, forwards the event to the display panels and records its
 * state. Down events go to on_down_event, which drops disabled buttons and, when InvalidAir is
 * set, airborne presses. It then lets receive_body cut a damage reaction short before
 * event_cancel_checker decides whether the press continues. Presses that survive run per-button
 * side effects and report the chosen action through IOwnPlayerOnly.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

public class PlayerButtonEvent : IPlayerButtonEvent, IPlayerOperationUnit
{
    private PlayerController player_controller;

    private IDamageManager damage_manager;

    /// <summary>
    /// Holds the disabled buttons, keyed by the enum's int value with the button itself as the
    /// value. A disabled button blocks both on_down_event and the panel forwarding in
    /// on_button_event, whatever the event state.
    /// </summary>
    private Dictionary<int, ActionButtons.ACTION_BUTTONS> invalid_button = new Dictionary<int, ActionButtons.ACTION_BUTTONS>();

    /// <summary>
    /// Holds the last state seen by on_button_event. It is set for every handled state, even when
    /// on_down_event rejects the press.
    /// </summary>
    public ButtonEventState current_button_state { get; private set; }

    /// <summary>
    /// Set only when a down press passes the disabled-button and InvalidAir checks, and before any
    /// cancel check, so it can name a button whose action was then cancelled.
    /// </summary>
    public ActionButtons.ACTION_BUTTONS current_button { get; private set; }

    /// <summary>
    /// When true, down presses are ignored whenever the player is not Grounded, which covers both
    /// Aerial and Hanging.
    /// </summary>
    public bool InvalidAir { get; set; }

    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.PlayerButtonEvent; }
    }

    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>
    /// Subscribes at once, so events can arrive before SetReferences; until that call
    /// damage_manager is null and receive_body returns false.
    /// </summary>
    public PlayerButtonEvent(PlayerController _pc)
    {
        player_controller = _pc;
        SingletonMonoBehaviour<UIManager>.Instance.AddButtonEvent(on_button_event);
    }

    public void SetReferences()
    {
        // A null result here turns off the damage-cancel path in receive_body without raising an
        // error.
        damage_manager = player_controller.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
    }

    public void RemoveEvent()
    {
        // Detaches the same delegate the constructor registered; call it before discarding the
        // instance.
        SingletonMonoBehaviour<UIManager>.Instance.DelButtonEvent(on_button_event);
    }

    public void AddInvalidButton(ActionButtons.ACTION_BUTTONS _button)
    {
        // Adding a button that is already disabled does nothing, so repeated calls never reach
        // Dictionary.Add with a duplicate key and throw.
        if (invalid_button.ContainsKey((int)_button))
        {
            return;
        }
        invalid_button.Add((int)_button, _button);
    }

    public void RemoveInvalidButton(ActionButtons.ACTION_BUTTONS _button)
    {
        // Removing a button that is not disabled also does nothing.
        if (invalid_button.ContainsKey((int)_button) == false)
        {
            return;
        }
        invalid_button.Remove((int)_button);
    }

    public void ClearInvalidButton()
    {
        invalid_button.Clear();
    }

    public void ResetButtonInfo()
    {
        // Returns to the idle pair None and Free; the disabled-button set is left as it is.
        current_button       = ActionButtons.ACTION_BUTTONS.None;
        current_button_state = ButtonEventState.Free;
    }

    private void on_button_event (ButtonEventState _state, GameObject _caster_object, int _id)
    {
        // Events are dropped for default button IDs, while the UI is locked, or while a sub menu
        // exists and is open; no state is recorded in those cases.
        if (UIManager.CheckDefaultButtonID(_id)) return;
        if (SingletonMonoBehaviour<UIManager>.Instance.canUseUi == false) return;
        if (SingletonMonoBehaviour<SubMenuManager>.IsEntity &&
            SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen) return;

        UIBtlSpritesManager.Skill skillType = ButtonListIdDefine.ConvertButtonIdToSkill(_id);

        // The same ID can give different action buttons depending on the skill panel's current
        // sprite page.
        ActionButtons actionButtons = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons;
        ActionButtons.ACTION_BUTTONS actionButton = ActionButtons.ACTION_BUTTONS.None;
        // buttonIdからアクションボタンへ変換
        actionButton = actionButtons.GetActionButton(skillType, SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType);

        // 無効ボタンでなければ表示用ボタンのダウン押下イベントを処理
        if (false == invalid_button.ContainsKey((int)actionButton))
        {
            // 表示用ボタンを押下した時のイベント
            SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.OnButtonEvent(skillType, _state);
        }

        // Only Down starts action logic, and it runs before the state is stored; the other states
        // only record themselves, apart from ending LinkAid.
        switch (_state)
        {
            case ButtonEventState.Down:
                on_down_event(actionButton);
                current_button_state = ButtonEventState.Down;
                break;
            case ButtonEventState.Up:
                current_button_state = ButtonEventState.Up;
                break;
            case ButtonEventState.Press:
                current_button_state = ButtonEventState.Press;
                break;
            case ButtonEventState.Cancel:
                // Cancelling or interrupting a held LinkAid press must end the aid, otherwise it
                // stays active after the finger leaves. Like the down path, this checks
                // the controller for null.
                if (actionButton == ActionButtons.ACTION_BUTTONS.LinkAid)
                {
                    ILinkAidController aid = player_controller.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
                    if (aid != null) aid.LinkAidEnd();
                }
                current_button_state = ButtonEventState.Cancel;
                break;
            case ButtonEventState.Interrupt:
                // Handled the same way as Cancel: an interrupted LinkAid hold is ended before the
                // state is stored.
                if (actionButton == ActionButtons.ACTION_BUTTONS.LinkAid)
                {
                    ILinkAidController aid = player_controller.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
                    if (aid != null) aid.LinkAidEnd();
                }
                current_button_state = ButtonEventState.Interrupt;
                break;
            case ButtonEventState.Free:
                current_button_state = ButtonEventState.Free;
                break;
            default:
                break;
        }

        return;
    }

    /// <summary>
    /// Picks an action for a down press. The disabled-button and InvalidAir checks run first. Next,
    /// receive_body may end a damage reaction and re-enable control. Only after that does
    /// event_cancel_checker read isEnabledControl, so a valid recovery input is not rejected just
    /// because control was off.
    /// </summary>
    private void on_down_event(ActionButtons.ACTION_BUTTONS _button)
    {
        ActionControl.ACTIONS action                 = ActionControl.ACTIONS.NO_SPECIAL_ACTION;
        bool                  can_select_action      = false;
        // Hanging counts as not grounded here, so presses while hanging take the aerial branches.
        bool                  is_ground              = player_controller.LocationState == PlayerLocationState.Grounded;
        IOwnPlayerOnly        own_player_only        = player_controller.GetOperationUnit<IOwnPlayerOnly>(OperationUnitType.UniqueOperation);
        // Falls back to zero movement when the unit is missing, which makes the Change button
        // select CHANGE_MODE.
        Vector3               input_move_direction   = own_player_only == null ? Vector3.zero : own_player_only.inputMoveDir;

        // 入力不許可のボタン
        if (invalid_button.ContainsKey((int)_button)) return;
        // 入力不許可の座標
        if (InvalidAir && is_ground == false) return;


        current_button = _button;


        // Runs before the cancel check and keeps its effects even when that check then drops the
        // press. For example, an aerial Dodge without a Scythe can reset the damage state and
        // still be cancelled.
        bool is_received = receive_body(_button);

        bool is_event_cancel = event_cancel_checker(_button, is_received);
        if (is_event_cancel) return;


        switch (_button)
        {
            case ActionButtons.ACTION_BUTTONS.SlashHCharge:
                if (is_ground)
                {
                    action = ActionControl.ACTIONS.SLASH_H_CHARGE;
                }
                else
                {
                    action = ActionControl.ACTIONS.AERIAL_SLASH_H_CHARGE;
                }
                can_select_action = true;
                break;
            case ActionButtons.ACTION_BUTTONS.SlashVEat:
                if (is_ground)
                {
                    action = ActionControl.ACTIONS.SLASH_V_EAT;
                }
                else
                {
                    action = ActionControl.ACTIONS.AERIAL_SLASH_V_EAT;
                }
                can_select_action = true;
                break;
            // In the air nothing is selected; event_cancel_checker already stops this button
            // there.
            case ActionButtons.ACTION_BUTTONS.BladeUnique:
                if (is_ground)
                {
                    action = ActionControl.ACTIONS.BLADE_UNIQUE;
                    can_select_action = true;
                }
                break;
            case ActionButtons.ACTION_BUTTONS.Guard:
                {
                    action = is_ground ? ActionControl.ACTIONS.GUARD : ActionControl.ACTIONS.AERIAL_GUARD;
                    can_select_action = true;
                    break;
                }
            case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
                {
                    if (is_ground)
                    {
                        action = ActionControl.ACTIONS.SHOT_NORMAL;
                    }
                    else
                    {
                        action = ActionControl.ACTIONS.AERIAL_SHOT_NORMAL;
                    }
                    // The Main and Sub shots share the same action and differ only in the bullet
                    // type reserved.
                    player_controller.ReserveShotBullet(PlayerBulletType.Main);
                    can_select_action = true;
                }
                break;
            case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                {
                    if (is_ground)
                    {
                        action = ActionControl.ACTIONS.SHOT_NORMAL;
                    }
                    else
                    {
                        action = ActionControl.ACTIONS.AERIAL_SHOT_NORMAL;
                    }
                    player_controller.ReserveShotBullet(PlayerBulletType.Sub);
                    can_select_action = true;
                }
                break;
            case ActionButtons.ACTION_BUTTONS.ShotAragami:
                {
                    if (is_ground)
                    {
                        action = ActionControl.ACTIONS.SHOT_AIMING;
                    }
                    else
                    {
                        // In the air the aragami button selects AERIAL_SHOT_NORMAL;
                        // ReserveAragamiBullet is called in both cases.
                        action = ActionControl.ACTIONS.AERIAL_SHOT_NORMAL;
                    }
                    player_controller.ReserveAragamiBullet();
                    can_select_action = true;
                }
                break;
            // エイム
            case ActionButtons.ACTION_BUTTONS.Aim:
                action            = ActionControl.ACTIONS.GUN_AIM;
                can_select_action = true;
                break;
            // ガンユニーク
            case ActionButtons.ACTION_BUTTONS.GunUnique:
                action            = ActionControl.ACTIONS.GUN_UNIQUE;
                can_select_action = true;
                break;
            // ジャンプ
            case ActionButtons.ACTION_BUTTONS.Jump:
                action            = ActionControl.ACTIONS.JUMP;
                can_select_action = true;
                break;
            // 回避
            case ActionButtons.ACTION_BUTTONS.Dodge:
                // An aerial dodge needs both Blade mode and the Scythe blade. event_cancel_checker
                // lets any Scythe through, so Scythe outside Blade mode reaches this point but
                // selects nothing.
                if (is_ground == false)
                {
                    if ((player_controller.armsMode == GameParameter.ArmsModeType.Blade) &&
                        (player_controller.bladeType == BLADE_TYPE.Scythe))
                    {
                        action            = ActionControl.ACTIONS.AERIAL_EVASIVE;
                        can_select_action = true;
                    }
                }
                else
                {
                    if (player_controller.armsMode == GameParameter.ArmsModeType.Blade)
                    {
                        action = ActionControl.ACTIONS.DODGE;
                    }
                    else
                    {
                        // On the ground, any arms mode other than Blade gives DODGE_AIM.
                        action = ActionControl.ACTIONS.DODGE_AIM;
                    }
                    can_select_action = true;
                }
                break;
            case ActionButtons.ACTION_BUTTONS.Change:
                {
                    // Holding a move direction changes arms on the move (ChangeMove); a neutral
                    // stick changes them standing (Change).
                    if (input_move_direction != Vector3.zero)
                    {
                        // Non-zero stick input selects CHANGE_BULLET, a neutral stick selects
                        // CHANGE_MODE; airborne Change presses are cancelled before this point.
                        action = ActionControl.ACTIONS.CHANGE_BULLET;
                    }
                    else
                    {
                        action = ActionControl.ACTIONS.CHANGE_MODE;
                    }
                    can_select_action = true;
                    break;
                }
            case ActionButtons.ACTION_BUTTONS.ChangeItem:
                {
                    // Toggles the item belt. Opening it hides the chat selector, and closing it
                    // shows the selector again and starts its cut-in selector. No action is
                    // selected, so SelectAction is not called.
                    if (Singleton<ItemBeltManager>.Instance.isOpen)
                    {
                        Singleton<ItemBeltManager>.Instance.Close();
                        SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatSelector(true);
                        SingletonMonoBehaviour<UICommonChatWindow>.Instance.StartCutInSelector();
                    }
                    else
                    {
                        Singleton<ItemBeltManager>.Instance.Open();
                        SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatSelector(false);
                    }

                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_MENU);
                }
                break;

            case ActionButtons.ACTION_BUTTONS.Emotion1:
            case ActionButtons.ACTION_BUTTONS.Emotion2:
            case ActionButtons.ACTION_BUTTONS.Emotion3:
            case ActionButtons.ACTION_BUTTONS.Emotion4:
                // Emotions, talk and LinkAid are all cancelled in the air, so these branches run
                // only on the ground.
                IEmotionalActionManager emotional_action = player_controller.GetOperationUnit<IEmotionalActionManager>(OperationUnitType.EmotionalActionManager);
                emotional_action.PlayEmotion(SingletonMonoBehaviour<GameManager>.Instance.slotConfig.GetEmotionAction(_button));
                break;
            case ActionButtons.ACTION_BUTTONS.TalkOff:
                break;
            case ActionButtons.ACTION_BUTTONS.TalkOn:
                // Talks to whichever NPC FieldManager currently reports as hit.
                SingletonDeletableMonoBehaviour<NpcManager>.Instance.Talk(SingletonDeletableMonoBehaviour<FieldManager>.Instance.HitNpcId);
                break;
            case ActionButtons.ACTION_BUTTONS.LinkAid:
                ILinkAidController aid = player_controller.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
                if (aid != null)
                {
                    aid.LinkAidInvoke();
                }
                break;

            case ActionButtons.ACTION_BUTTONS.Gather:
                // Gather is not in the aerial cancel list, so GatherStart can run in the air
                // unless InvalidAir is set.
                player_controller.GatherStart();
                break;
            default:
                break;
        }


        // Presses while hanging can still run the side effects above, such as bullet reservation,
        // but never report an action.
        bool is_hanging = player_controller.LocationState == PlayerLocationState.Hanging;
        if (can_select_action && is_hanging == false && own_player_only != null)
        {
            // 選んだ行動の通知
            own_player_only.SelectAction(action);
        }

        return;
    }

    /// <summary>
    /// Returns true when the press must be dropped. With control disabled, a press is dropped
    /// unless receive_body has just ended a damage reaction. Otherwise only Aerial or Hanging
    /// presses of the listed buttons are dropped.
    /// </summary>
    private bool event_cancel_checker(ActionButtons.ACTION_BUTTONS _button, bool _can_receiving_body)
    {
        // キャラクターの行動をキャンセルできないようにしているのに、被弾状態ではない
        if (player_controller.isEnabledControl == false && _can_receiving_body == false)
        {
            return true;
        }

        bool is_cancel = false;


        // 空中にいるなら一部の行動をキャンセル
        if (player_controller.LocationState == PlayerLocationState.Aerial ||
            player_controller.LocationState == PlayerLocationState.Hanging)
        {
            switch (_button)
            {
                case ActionButtons.ACTION_BUTTONS.BladeUnique:
                case ActionButtons.ACTION_BUTTONS.GunUnique:
                case ActionButtons.ACTION_BUTTONS.Aim:
                case ActionButtons.ACTION_BUTTONS.Change:
                    is_cancel = true;
                    break;

                // ブレードが回転状態なら回避行動可能
                case ActionButtons.ACTION_BUTTONS.Dodge:
                    // Only the Scythe blade type may dodge in the air; on_down_event checks the
                    // arms mode after this.
                    if (player_controller.bladeType != BLADE_TYPE.Scythe)
                    {
                        is_cancel = true;
                    }
                    break;
                case ActionButtons.ACTION_BUTTONS.Emotion1:
                case ActionButtons.ACTION_BUTTONS.Emotion2:
                case ActionButtons.ACTION_BUTTONS.Emotion3:
                case ActionButtons.ACTION_BUTTONS.Emotion4:
                case ActionButtons.ACTION_BUTTONS.TalkOff:
                case ActionButtons.ACTION_BUTTONS.TalkOn:
                case ActionButtons.ACTION_BUTTONS.LinkAid:
                    is_cancel = true;
                    break;
                default:
                    break;
            }

        }

        return is_cancel;
    }

    /// <summary>
    /// Lets Jump, Dodge or Guard end a damage reaction early. When damage_manager allows it and the
    /// timing check passes, it clears the damage state, finishes any blown-off move and re-enables
    /// control, then returns true.
    /// </summary>
    private bool receive_body(ActionButtons.ACTION_BUTTONS _button)
    {
        bool can_receive_body = false;

        // 被弾リアクション中なら
        bool is_received = damage_manager != null && damage_manager.canReceiveBody;
        if (is_received)
        {
            bool is_able_to_cancel = receiving_body_checker(_button, damage_manager.damageLevel);
            if (is_able_to_cancel)
            {
                can_receive_body = true;

                // ダメージステータスを無効化
                damage_manager.InitState();
                // 吹っ飛び着地処理
                player_controller.FinishBlownOffMove();
                // プレイヤー入力を有効化
                player_controller.SwitchEnableControl(true);
            }
        }
        return can_receive_body;
    }

    private bool receiving_body_checker(ActionButtons.ACTION_BUTTONS _button, GameParameter.DamageLevel _damage_level)
    {
        bool able_to_cancel = false;

        // Any other button leaves able_to_cancel false, so it can never cut a damage reaction
        // short.
        switch (_button)
        {
            case ActionButtons.ACTION_BUTTONS.Jump:
            case ActionButtons.ACTION_BUTTONS.Dodge:
            case ActionButtons.ACTION_BUTTONS.Guard:
                float passed_time       = player_controller.PassedTime;
                float input_start_time  = MasterDataManager.playerReceivingBodyData.GetInputStartTime(_damage_level);
                // The elapsed time must be strictly later than the master-data start time for this
                // damage level. With a start time of 0.5, a press at 0.5 fails and one at 0.6
                // succeeds.
                if (passed_time > input_start_time)
                {
                    able_to_cancel = true;
                }
                break;
        }

        return able_to_cancel;
    }
}
