/*
 * Attack step of the first tutorial. It shows the sub menu, stick and maps, hides every skill
 * panel except the one bound to SlashHCharge on the blade page, highlights that panel and seals
 * jumping. Execute then waits in order for the navigation message to finish, a ComboA action, an
 * enemy death and arrival in the TUTORIAL_01_JUMP_BEFORE area. After that it moves the wall and
 * marker and steers the navigator toward the next spot. The callbacks only latch flags, so an
 * event that arrives before Execute reaches its wait still counts.
 */
using System.Collections;
using UnityEngine;

public class Tutorial_01_StateAttack : TutorialReceiveEvent, TutorialStateBase
{
	private bool is_end;

	/// <summary>
	/// Set by OnActionComboA and never cleared.
	/// </summary>
	private bool is_clear_attack;

	/// <summary>
	/// Set by any enemy death, whatever the pop group.
	/// </summary>
	private bool is_dead_enemy_attack;

	private bool is_arrived_area_jump_before;

	private TutorialSkillPanels effect_player;

	private GameObject wall_collision_forward;

	private GameObject marker;

	private OrderReadyNavigator navigator;

	public Tutorial_01_StateAttack(TutorialSkillPanels _effect_player, GameObject _wall_collision_forward, GameObject _marker, OrderReadyNavigator _navigator)
	{
		effect_player = _effect_player;
		wall_collision_forward = _wall_collision_forward;
		marker = _marker;
		navigator = _navigator;
		is_end = false;
		is_clear_attack = false;
	}

	public bool IsNextState()
	{
		return is_end;
	}

	public IEnumerator Execute()
	{
		set_visible_sub_menu(true);
		set_visible_virtual_stick(true);
		set_visible_mini_map(true);
		SingletonMonoBehaviour<UIBtlInstructionManager>.Instance.Open(TypeUiInstruction.AttackNormal);
		SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
		set_visible_skill_panels(true);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, false);
		// The panel is looked up from the current button config, so it follows wherever
		// SlashHCharge is assigned on the blade page.
		UIBtlSpritesManager.Skill _button_guard = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashHCharge, UIBtlSpritesManager.PageType.BLADE);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(_button_guard, true);
		effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.SlashHCharge);
		ActionControl.IActCtrlsManager _action_manager = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<ActionControl.IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		// Jump stays sealed after this state ends; OnFinalizeTutorial releases all sealed actions.
		_action_manager.SealAction(ActionControl.ACTIONS.JUMP);
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.SetVisibleLockOn(true);
		set_navigation_message(4);
		// Waits for the navigation window to finish drawing message 4. An attack made earlier is
		// still counted through the latched flag.
		while (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			yield return null;
		}
		while (!is_clear_attack)
		{
			yield return null;
		}
		// The highlight on the SlashHCharge panel stops as soon as ComboA is seen, even if the
		// enemy is still alive.
		effect_player.StopEffect();
		while (!is_dead_enemy_attack)
		{
			yield return null;
		}
		set_navigation_message(5);
		if (wall_collision_forward != null)
		{
			// The forward wall is null-checked; the marker is used directly, since Update only
			// starts states after both loads have set their objects.
			wall_collision_forward.transform.position = new Vector3(-1500f, -600f, 1600f);
		}
		// The marker is reset to no rotation and unit scale and placed at (0, -500, -1700), and
		// the navigator then targets it.
		marker.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		marker.transform.localScale = new Vector3(1f, 1f, 1f);
		marker.transform.position = new Vector3(0f, -500f, -1700f);
		navigator.SetTargetPos(marker.transform.position);
		navigator.Play();
		while (!is_arrived_area_jump_before)
		{
			yield return null;
		}
		// Closes the AttackNormal instruction opened at the start.
		SingletonMonoBehaviour<UIBtlInstructionManager>.Instance.Close();
		is_end = true;
	}

	public void OnActionComboA()
	{
		is_clear_attack = true;
	}

	public void OnActionComboB()
	{
	}

	public void OnActionComboEat()
	{
	}

	public void OnActionChargeFinish()
	{
	}

	public void OnActionJump()
	{
	}

	public void OnFieldEventArea(FieldEventAreaID _field_event_area_id)
	{
		if (_field_event_area_id == FieldEventAreaID.TUTORIAL_01_JUMP_BEFORE)
		{
			is_arrived_area_jump_before = true;
		}
	}

	public void OnEnemyDead(int _enemy_pop_group_id)
	{
		is_dead_enemy_attack = true;
	}

	public void OnChangeMissionState(MissionProgress.MissionState _mission_state)
	{
	}

	public void OnEventId(int _event_id)
	{
	}

	private void set_navigation_message(int _state_id)
	{
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(1, _state_id, false);
	}

	private void set_visible_sub_menu(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SubMenu);
	}

	private void set_visible_virtual_stick(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.VirtualStick);
	}

	private void set_visible_skill_panels(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.SkillPanels);
	}

	private void set_visible_mini_map(bool _is_visible)
	{
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MiniMap);
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.BigMap);
	}
}
