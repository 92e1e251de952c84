/*
 * Shows and hides the charge indicator on the battle skill panels while the local player charges
 * an action. UpdateUI is meant to be called repeatedly: it does nothing for other players or APCs,
 * starts the indicator when a watched button is held during its matching action, and ends it once
 * the hold is released. current_charge_ui_button records which indicator is showing.
 * is_selected_charge_ui latches after a start, so no second start happens until InitState clears
 * it.
 */
using Geo.Common;

/// <summary>
/// チャージ中のアクションに応じて、スキルパネルのチャージ表記を切り替える。
/// </summary>
public class ChargeActionUISelector
{
    readonly ActionControl.ActCtrlInfo action_info;
    readonly ActionControl.ActCtrlInput action_input;
    readonly PlayerController player_controller;

    /// <summary>
    /// None while no indicator is showing; otherwise it is the button whose indicator
    /// charge_ui_exit has to turn off.
    /// </summary>
    ActionButtons.ACTION_BUTTONS current_charge_ui_button;
    /// <summary>
    /// Stays true after ChargeUIExit, which allows only one start per InitState.
    /// </summary>
    bool is_selected_charge_ui;

    private static ActionButtons action_buttons
    {
        // Read fresh on each use from GameManager's button config.
        get { return GameManager.Instance.buttonConfig.actionButtons; }
    }

	public ChargeActionUISelector(PlayerController _player_controller, ActionControl.ActCtrlInfo _action_info, ActionControl.ActCtrlInput _action_input)
	{
		player_controller = _player_controller;
        action_info = _action_info;
        action_input = _action_input;

        current_charge_ui_button = ActionButtons.ACTION_BUTTONS.None;
        is_selected_charge_ui = false;
	}

    private bool is_charge_ui_playing{
        // ある場合が選ばれた状態で、noneの場合がまだ、判定の最前中。
        get { return current_charge_ui_button != ActionButtons.ACTION_BUTTONS.None;}
    }

    public void InitState()
    {

        current_charge_ui_button = ActionButtons.ACTION_BUTTONS.None;
        is_selected_charge_ui = false;

    }

	public void UpdateUI()
	{
        // チャージ表記のケース
        // 1.チャージ中かどうかの確認
        // 2.どの攻撃かどうかの確認
        // 3.チャージ表記を起動させる

        if (player_controller.isOtherPlayerOrApc) return;
        // While an indicator is showing, only the release of the hold is checked; the current
        // action is not examined again.
        if (is_charge_ui_playing)
        {
            if(!action_input.isHoldAction)
            {
                ChargeUIExit();
            }

            return;
        }

        if(is_selected_charge_ui){ 
            return;
        }

        // Each button starts the indicator only together with its action, and the horizontal
        // charge slash also needs a Buster blade. Example: SlashVEat pressed while currAction is
        // SLASH_VERTICAL_EAT starts the indicator.
        switch (action_input.button)
        {
            case ActionButtons.ACTION_BUTTONS.SlashHCharge:

                if (action_info.currAction == ActionControl.ACTIONS.SLASH_HORIZONTAL_BOTH && player_controller.bladeType == BLADE_TYPE.Buster)
                {

                    update_begin_ui_effect();
                }
                break;
            case ActionButtons.ACTION_BUTTONS.SlashVEat:

                if (action_info.currAction == ActionControl.ACTIONS.SLASH_VERTICAL_EAT)
                {

                    update_begin_ui_effect();
                }
                break;
            case ActionButtons.ACTION_BUTTONS.ShotAragami:

                if (action_info.currAction == ActionControl.ACTIONS.SHOT_PASS)
                {

                    update_begin_ui_effect();
                }
                break;

            default:

                break;

        }
	}

    private void update_begin_ui_effect(){
        
        // Starts only on the command start or while pressing; other button states leave everything
        // for a later call.
        if (action_input.buttonState == ButtonEventState.COMMAND_BEGIN || action_input.buttonState == ButtonEventState.PRESSING)
        {

            current_charge_ui_button = action_input.button;
            is_selected_charge_ui = true;
            charge_ui_begin(current_charge_ui_button);
        }   
    }

    /// <summary>
    /// Clears the button but keeps the latch. With nothing showing it passes None, which matches no
    /// case in charge_ui_exit.
    /// </summary>
    public void ChargeUIExit()
    {
        charge_ui_exit(current_charge_ui_button);
        current_charge_ui_button = ActionButtons.ACTION_BUTTONS.None;
    }

    private static void charge_ui_begin(ActionButtons.ACTION_BUTTONS _action_button)
    {
        switch (_action_button)
        {
            case ActionButtons.ACTION_BUTTONS.ShotAragami:
                switch_skill_panel_charge_pass_shot(true);
                break;

            case ActionButtons.ACTION_BUTTONS.SlashVEat:
                switch_skill_panel_charge_eat(true);
                break;

            case ActionButtons.ACTION_BUTTONS.SlashHCharge:
                set_charge_ui(ActionButtons.ACTION_BUTTONS.SlashHCharge, true);
                break;
        }
    }

    private static void charge_ui_exit(ActionButtons.ACTION_BUTTONS _action_button)
    {
        switch (_action_button)
        {
            case ActionButtons.ACTION_BUTTONS.ShotAragami:
                switch_skill_panel_charge_pass_shot(false);
                break;

            case ActionButtons.ACTION_BUTTONS.SlashVEat:
                switch_skill_panel_charge_eat(false);
                break;

            case ActionButtons.ACTION_BUTTONS.SlashHCharge:
                set_charge_ui(ActionButtons.ACTION_BUTTONS.SlashHCharge, false);
                break;
        }
    }

    /// <summary>
    /// While charging, the gun icon shows the pass parameters; ending restores the normal gun
    /// parameters. The charge effect is then set to match.
    /// </summary>
    private static void switch_skill_panel_charge_pass_shot(bool _is_charging)
    {
        ActionButtons.ACTION_BUTTONS action_button = ActionButtons.ACTION_BUTTONS.ShotAragami;
        GunParam gun_param;

        if(_is_charging)
        {
            gun_param = GameManager.Instance.aragamiBulletController.GetPassParam();
        }
        else
        {
            gun_param = GameManager.Instance.aragamiBulletController.GetGunParam();
        }

        UIBtlSpritesManager.Skill ui_skill_type = action_buttons.GetSkillButton(action_button, UIBtlSpritesManager.PageType.GUN);
        UIManager.Instance.uiSkillPanels.SetGunIconWithCheckCurrentPage(ui_skill_type, gun_param);
        UIManager.Instance.uiSkillPanels.SetChargeEffect(ui_skill_type, _is_charging);
    }

    /// <summary>
    /// The eat button's icon shows eating while charging and the vertical slash otherwise.
    /// </summary>
    private static void switch_skill_panel_charge_eat(bool _is_charging)
    {
        ActionButtons.ACTION_BUTTONS action_button = ActionButtons.ACTION_BUTTONS.SlashVEat;
        UIBtlSpritesManager.ActionType action_type;

        if(_is_charging)
        {
            action_type = UIBtlSpritesManager.ActionType.EATING;
        }
        else
        {
            action_type = UIBtlSpritesManager.ActionType.SLASH_VERTICAL;
        }

        UIBtlSpritesManager.Skill ui_skill_type = GameManager.Instance.buttonConfig.actionButtons.GetSkillButton(action_button, UIBtlSpritesManager.PageType.BLADE);
        UIBtlSpritesManager.FrameType frame_type = action_buttons.FrameType(action_button);
        UIManager.Instance.uiSkillPanels.SetActionIcon(ui_skill_type, action_type, frame_type);
        UIManager.Instance.uiSkillPanels.SetChargeEffect(ui_skill_type, _is_charging);
    }

    /// <summary>
    /// Only the charge effect changes; the icon is left as it is.
    /// </summary>
    private static void set_charge_ui(ActionButtons.ACTION_BUTTONS _target, bool _is_charging)
    {
        UIBtlSpritesManager.Skill ui_skill_type = GameManager.Instance.buttonConfig.actionButtons.GetSkillButton(_target, UIBtlSpritesManager.PageType.BLADE);
        UIManager.Instance.uiSkillPanels.SetChargeEffect(ui_skill_type, _is_charging);
    }
}
