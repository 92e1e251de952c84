/*
 * Runs the third tutorial mission as a per-Update state machine through Init, Loading, Begin,
 * ChangeGun, Aim, Shot, Battle and End. set_state does each state's one-time entry setup. The
 * update_* methods then step through numbered navigation messages, waiting for each message to
 * finish drawing and for the matching player action before advancing. Player actions arrive as
 * flags through OnChangeSkillPanels, OnActionAim and OnActionShotNormal, and the update methods
 * consume them. Mission success and end arrive through the callback registered on entering Init.
 * The button restrictions placed during ChangeGun are lifted on entering Battle and again in
 * OnFinalizeTutorial.
 */
using UnityEngine;

public class Tutorial_03 : TutorialBase
{
	/*===========================================================================*/
	/* CONST VALUE
	/*===========================================================================*/
	public const int MISSION_ID = 102;

	/*===========================================================================*/
	/* VALUE
	/*===========================================================================*/
	private TUTORIAL_03_STATE current_state;
	/// <summary>
	/// Navigation message id in text group 3. Trace: ChangeGun sets 1, reaching the gun page sets
	/// 2, Aim sets 3, aiming sets 4, Shot sets 5, shooting sets 6 and Battle sets 7. Messages 8, 9
	/// and 10 are sent by id directly.
	/// </summary>
	private int message_index;

	private TutorialSkillPanels effect_player;

	/// <summary>
	/// Makes the page-button activation in update_change_gun happen once.
	/// </summary>
	private bool is_active_page;
	/// <summary>
	/// Set by OnChangeSkillPanels only while is_wait_event is true and consumed in
	/// update_change_gun.
	/// </summary>
	private bool is_change_arms;
	/// <summary>
	/// Makes the aim-button activation in update_aim happen once.
	/// </summary>
	private bool is_active_aim;
	/// <summary>
	/// Set by OnActionAim in any state and cleared on entering Aim, so only aims made during that
	/// step advance it.
	/// </summary>
	private bool is_aim;
	/// <summary>
	/// Set by OnActionShotNormal and cleared on entering Shot, so only shots made during that step
	/// count.
	/// </summary>
	private bool is_shot;
	private bool is_finished_battle;
	/// <summary>
	/// Together with is_navigation_op_full, alternates the low-OP message 8 and the full-OP message
	/// 9 in update_battle, so each is sent once per change rather than every frame.
	/// </summary>
	private bool is_navigation_op_short;
	private bool is_navigation_op_full;
	/// <summary>
	/// Records that update_battle started the page-change highlight, so the highlight is played
	/// once and stopped once.
	/// </summary>
	private bool is_effect_battle;
	/// <summary>
	/// Opens a window during ChangeGun in which only the first skill-panel change is acted on.
	/// </summary>
	private bool is_wait_event;

	/*===========================================================================*/
	/* INTERFACE METHOD
	/*===========================================================================*/
	public Tutorial_03()
	{
		effect_player = new TutorialSkillPanels();

		set_state(TUTORIAL_03_STATE.Init);
	}

    private int[] NAVIGATION_GROUP_ID = { 3 };        // ナビゲーションウィンドウ表示のクルー群ID
    protected override int[] GetNavigationGroupId()    // ナビゲーションウィンドウ表示のクルー群ID
    {
        return NAVIGATION_GROUP_ID;
    }

	/*===========================================================================*/
	/* PRIVATE METHOD
	/*===========================================================================*/
	private void set_state(TUTORIAL_03_STATE _state)
	{
		if (_state == current_state)
		{
			return;
		}

		// 更新前設定
		switch (_state)
		{
			case TUTORIAL_03_STATE.Init:
				// Mission state changes are routed to callback_change_state_mission.
				SingletonMonoBehaviour<MissionManager>.Instance.AddMissionChangeStateEvent(callback_change_state_mission);
				SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotDefault();
				// Only the lock-on target and the aim cursor stay visible at the start.
				set_visible_all(false);
				set_visible_lockon(true);
				set_visible_aim_cursor(true);
				break;

			case TUTORIAL_03_STATE.Loading:
				// Only voices are loaded here, and update_loading waits for them alone.
				LoadVoice();
				break;

			case TUTORIAL_03_STATE.Begin:
				set_visible_status_bar(true);
				set_visible_mini_map(true);
				set_visible_toast_message(true);
				// Reset so that ChangeGun's increment shows message 1.
				message_index = 0;
				break;

			case TUTORIAL_03_STATE.ChangeGun:
				set_visible_skill_panels(true);

				// Every skill button is disabled here. update_change_gun enables the page button
				// once message 1 has finished drawing.
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, false);

				set_visible_navigation_window(true);
				is_change_arms = false;
				// From here on, OnChangeSkillPanels records the player's first page change.
				is_wait_event = true;
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_03_STATE.Aim:
				// Clears any aims made before this step.
				is_aim = false;
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_03_STATE.Shot:
				// Enables the button mapped to ShotNormalMain on the GUN page and highlights it.
				UIBtlSpritesManager.Skill active_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.ShotNormalMain, UIBtlSpritesManager.PageType.GUN);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(active_button, true);
				effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.ShotNormalMain);
				is_shot = false;
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_03_STATE.Battle:
				// Undoes the restrictions that OnChangeSkillPanels placed: the Change button works
				// again, air actions are allowed, and the page button is opaque.
				IPlayerButtonEvent op_playerButtonEvent = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
				op_playerButtonEvent.RemoveInvalidButton(ActionButtons.ACTION_BUTTONS.Change);
				op_playerButtonEvent.InvalidAir = false;
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);

				// Reveals the remaining HUD parts for the free battle.
				set_visible_virtual_stick(true);
				set_visible_mini_map(true);
				set_visible_chat_window(true);
				set_visible_sub_menu(true);
				set_visible_item_belt(true);
				set_visible_mission_time(true);

				// Cleared so that only a CountDownSuccess reported after this point ends the
				// battle.
				is_finished_battle = false;
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_03_STATE.End:
				// Message 10 is sent by id rather than through message_index.
				set_navigation_message(10);
				effect_player.StopEffect();
				break;

			default:
				break;
		}
		current_state = _state;
	}

	private void callback_change_state_mission(MissionProgress.MissionState _mission_state)
	{
		switch (_mission_state)
		{
			case MissionProgress.MissionState.Begin:
				break;

			case MissionProgress.MissionState.CountDownSuccess:
				// Only sets a flag, which update_battle turns into the End state.
				is_finished_battle = true;
				break;

			case MissionProgress.MissionState.End:
				// Mission end finishes the tutorial whatever tutorial state is current.
				EndTutorial();
				break;

			default:
				break;
		}
	}

	/*===========================================================================*/
	/* UPDATE METHOD
	/*===========================================================================*/
	public override void Update()
	{
		// The effect ticks before the state logic, in every state.
		effect_player.Update();

		switch (current_state)
		{
			case TUTORIAL_03_STATE.Init:
				update_init();
				break;

			case TUTORIAL_03_STATE.Loading:
				update_loading();
				break;

			case TUTORIAL_03_STATE.Begin:
				update_begin();
				break;

			case TUTORIAL_03_STATE.ChangeGun:
				update_change_gun();
				break;

			case TUTORIAL_03_STATE.Aim:
				update_aim();
				break;

			case TUTORIAL_03_STATE.Shot:
				update_shot();
				break;

			case TUTORIAL_03_STATE.Battle:
				update_battle();
				break;

			case TUTORIAL_03_STATE.End:
				update_end();
				break;

			default:
				break;
		}
	}

	private void update_init()
	{
		set_state(TUTORIAL_03_STATE.Loading);
	}

	private void update_loading()
	{
		if (IsEndLoadVoice())
		{
			set_state(TUTORIAL_03_STATE.Begin);
		}
	}

	private void update_begin()
	{
		set_state(TUTORIAL_03_STATE.ChangeGun);
	}

	private void update_change_gun()
	{
		// Holds the step while message 1 is still drawing.
		if (message_index == 1 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			return;
		}

		if (is_active_page == false)
		{
			// Enables only the page button, highlights it and locks the panels. The lock stays
			// until the gun page is reached.
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, true);
			effect_player.PlayEffect(TutorialSkillPanels.EffectPosType.PageChange);
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.LockActiveSkillPanels();
			is_active_page = true;
		}

		// Advances when a page change has been recorded and the panels show the GUN page: it
		// unlocks the panels, turns camera suppression off and shows message 2.
		if (message_index == 1 && SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType == UIBtlSpritesManager.PageType.GUN && is_change_arms == true)
		{
			effect_player.StopEffect();
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.UnLockActiveSkillPanels();
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(false);
			message_index++;
			set_navigation_message(message_index);
			is_change_arms = false;
		}

		// Moves to Aim once message 2 has finished drawing.
		if (message_index == 2 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation() == false)
		{
			set_state(TUTORIAL_03_STATE.Aim);
		}
	}

	private void update_aim()
	{
		// Holds while message 3 is still drawing.
		if (message_index == 3 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			return;
		}

		if (is_active_aim == false)
		{
			// Enables and highlights the button mapped to Aim on the GUN page, once only.
			UIBtlSpritesManager.Skill active_button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.Aim, UIBtlSpritesManager.PageType.GUN);
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(active_button, true);
			effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.Aim);
			is_active_aim = true;
		}

		// An aim recorded at message 3 stops the highlight and shows message 4.
		if (message_index == 3 && is_aim == true)
		{
			effect_player.StopEffect();
			message_index++;
			set_navigation_message(message_index);
			is_aim = false;
		}

		// Moves to Shot once message 4 has finished drawing.
		if (message_index == 4 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation() == false)
		{
			set_state(TUTORIAL_03_STATE.Shot);
		}
	}

	private void update_shot()
	{
		// Holds while message 5 is still drawing.
		if (message_index == 5 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			return;
		}

		// A shot recorded at message 5 stops the highlight and shows message 6, and Battle follows
		// once that message has finished.
		if (message_index == 5 && is_shot == true)
		{
			effect_player.StopEffect();
			message_index++;
			set_navigation_message(message_index);
			is_shot = false;
		}

		if (message_index == 6 && SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation() == false)
		{
			set_state(TUTORIAL_03_STATE.Battle);
		}
	}

	private void update_battle()
	{
		// Highlights the page button when switching is suggested: on the GUN page with too little
		// OP, or on the BLADE page with full OP. Otherwise any highlight it started is stopped.
		if (SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType == UIBtlSpritesManager.PageType.GUN &&
			SingletonMonoBehaviour<GameManager>.Instance.playerController.IsEnoughOP() == false)
		{
			if (!is_effect_battle)
			{
				effect_player.PlayEffect(TutorialSkillPanels.EffectPosType.PageChange);
				is_effect_battle = true;
			}
		}
		else if (SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType == UIBtlSpritesManager.PageType.BLADE &&
			SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsFullOP())
		{
			if (!is_effect_battle)
			{
				effect_player.PlayEffect(TutorialSkillPanels.EffectPosType.PageChange);
				is_effect_battle = true;
			}
		}
		else if (is_effect_battle)
		{
			effect_player.StopEffect();
			is_effect_battle = false;
		}

		// Trace: OP runs short, so message 8 is sent and short becomes true. OP is then full, so
		// message 9 is sent and short becomes false. The next shortage sends message 8 again.
		if (!is_navigation_op_short && !SingletonMonoBehaviour<GameManager>.Instance.playerController.IsEnoughOP())
		{
			set_navigation_message(8);
			is_navigation_op_short = true;
			is_navigation_op_full = false;
		}

		if (is_navigation_op_short && !is_navigation_op_full && SingletonMonoBehaviour<PlayerStatusManager>.Instance.IsFullOP())
		{
			set_navigation_message(9);
			is_navigation_op_short = false;
			is_navigation_op_full = true;
		}

		// The flag is cleared after switching to End, and set_state ignores any further End
		// requests anyway.
		if (is_finished_battle)
		{
			set_state(TUTORIAL_03_STATE.End);
			is_finished_battle = false;
		}
	}

	private void update_end()
	{
		// none.
	}

	public override void OnChangeSkillPanels()
	{
		// Only the first change during ChangeGun counts. After it, page changing and air actions
		// are blocked and the page button is shown transparent until Battle entry.
		if (is_wait_event == true)
		{
			is_change_arms = true;
			IPlayerButtonEvent opPlayerButtonEvent = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
			opPlayerButtonEvent.AddInvalidButton(ActionButtons.ACTION_BUTTONS.Change);
			opPlayerButtonEvent.InvalidAir = true;
			SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, true);
			is_wait_event = false;
		}
	}

	public override void OnActionAim()
	{
		// Recorded in every state, but update_aim reacts only at message 3.
		is_aim = true;
	}

	public override void OnActionShotNormal()
	{
		// Recorded in every state, but update_shot reacts only at message 5.
		is_shot = true;
	}

	/*===========================================================================*/
	/* PRIVATE METHOD
	/*===========================================================================*/
	private void clear_navigation_message()
	{
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.ClearNavigation();
	}

	private void set_navigation_message(int _id)
	{
		const int txt_group_id = 3;	// スキルパネル(戦車)説明群
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(txt_group_id, _id, false);
	}

	private void set_visible_all(bool _is_visible)
	{
		// Shows or hides all filter types on both the common and the battle UI managers.
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.All);
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.All);
	}

	private void set_visible_lockon(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.LockOnTarget);
	}

	private void set_visible_aim_cursor(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.AimCursor);
	}

	private void set_visible_navigation_window(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.NavigationWindow);
	}

	private void set_visible_virtual_stick(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.VirtualStick);
	}

	private void set_visible_skill_panels(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SkillPanels);
	}

	private void set_visible_status_bar(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.StatusBar);
	}

	private void set_visible_mini_map(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MiniMap);
		// The mini map and the big map are toggled together.
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.BigMap);
	}

	private void set_visible_chat_window(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.ChatWindow);
	}

	private void set_visible_sub_menu(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SubMenu);
	}

	private void set_visible_item_belt(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.ItemBelt);
	}

	private void set_visible_mission_time(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MissionTime);
	}

	private void set_visible_toast_message(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.ToastMessage);
	}
	
	public override void OnFinalizeTutorial()
	{
		// Repeats the unlock and the button restoration from Battle entry, so they are undone even
		// if the tutorial ends before Battle.
		clear_navigation_message();

		UnloadVoice();
		// ボタン設定を元に戻す
		SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotCurrent(SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId);

		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.UnLockActiveSkillPanels();
		IPlayerButtonEvent op_playerButtonEvent = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
		op_playerButtonEvent.RemoveInvalidButton(ActionButtons.ACTION_BUTTONS.Change);
		op_playerButtonEvent.InvalidAir = false;
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);

		// Releases the skill-panel effects after the buttons and panels are restored.
		effect_player.FinalizeSkillPanels();
	}
}
