/*
 * Battle step of the first tutorial, run as a coroutine with event flags latched by its callbacks.
 * It first lifts the SlashHCharge and air restrictions. Then, message by message, it waits for the
 * player to reach TUTORIAL_01_BATTLE_AFTER, for an enemy death, and for arrival at
 * TUTORIAL_01_PREDATOR, moving the walls and guiding the marker and navigator between these
 * points. IsNextState turns true once two more enemies die after the predator area is reached.
 */
using System.Collections;
using UnityEngine;

public class Tutorial_01_StateBattle : TutorialReceiveEvent, TutorialStateBase
{
	private bool is_end;

	private bool is_arrived_area_battle_after;

	private bool is_dead_enemy_battle;

	private bool is_arrived_area_predator;

	private GameObject wall_collision_forward;

	private GameObject wall_collision_backward;

	private CallbackFieldEventArea on_field_event_area;

	/// <summary>
	/// Counts only deaths that happen after is_arrived_area_predator is set.
	/// </summary>
	private int count_dead_enemy_battle_final;

	private GameObject marker;

	private OrderReadyNavigator navigator;

	public Tutorial_01_StateBattle(GameObject _wall_collision_forward, GameObject _wall_collision_backward, CallbackFieldEventArea _on_field_event_area, GameObject _marker, OrderReadyNavigator _navigator)
	{
		wall_collision_forward = _wall_collision_forward;
		wall_collision_backward = _wall_collision_backward;
		on_field_event_area = _on_field_event_area;
		marker = _marker;
		navigator = _navigator;
		is_end = false;
		is_arrived_area_battle_after = false;
		is_dead_enemy_battle = false;
		is_arrived_area_predator = false;
		count_dead_enemy_battle_final = 0;
	}

	public bool IsNextState()
	{
		return is_end;
	}

	public IEnumerator Execute()
	{
		IPlayerButtonEvent _player_button_event = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
		// Undoes the SlashHCharge and air-action restrictions; OnFinalizeTutorial resets the same
		// two settings.
		_player_button_event.RemoveInvalidButton(ActionButtons.ACTION_BUTTONS.SlashHCharge);
		_player_button_event.InvalidAir = false;
		UIBtlSpritesManager.Skill _button = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashHCharge, UIBtlSpritesManager.PageType.BLADE);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(_button, false);
		set_navigation_message(10);
		while (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			yield return null;
		}
		while (!is_arrived_area_battle_after)
		{
			yield return null;
		}
		set_navigation_message(11);
		// The marker is parked back at (4000, 0, 0) and the navigator stopped while the battle
		// message runs.
		marker.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		marker.transform.localScale = new Vector3(1f, 1f, 1f);
		marker.transform.position = new Vector3(4000f, 0f, 0f);
		navigator.Stop();
		while (!SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			yield return null;
		}
		while (!is_dead_enemy_battle)
		{
			yield return null;
		}
		// The forward wall returns to (2000, 0, 0), its position after loading.
		if (wall_collision_forward != null)
		{
			wall_collision_forward.transform.position = new Vector3(2000f, 0f, 0f);
		}
		marker.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		marker.transform.localScale = new Vector3(1f, 1f, 1f);
		// The marker moves to (0, -500, 6000), and the navigator points at it for the walk to the
		// predator area.
		marker.transform.position = new Vector3(0f, -500f, 6000f);
		navigator.SetTargetPos(marker.transform.position);
		navigator.Play();
		while (!is_arrived_area_predator)
		{
			yield return null;
		}
		marker.transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
		marker.transform.localScale = new Vector3(1f, 1f, 1f);
		marker.transform.position = new Vector3(4000f, 0f, 0f);
		navigator.Stop();
		if (wall_collision_backward != null)
		{
			wall_collision_backward.transform.position = new Vector3(-1500f, -600f, 2350f);
		}
		// From here Tutorial_01's field area callback is unregistered, so neither this state nor
		// any later one receives area events.
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.RemoveCallbackFieldEventArea(on_field_event_area);
		set_navigation_message(12);
		while (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			yield return null;
		}
		// For example, one enemy dying before the predator area leaves the count at 0; two deaths
		// after arrival bring it to 2 and end the state.
		while (count_dead_enemy_battle_final < 2)
		{
			yield return null;
		}
		is_end = true;
	}

	public void OnActionComboA()
	{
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
		if (_field_event_area_id == FieldEventAreaID.TUTORIAL_01_BATTLE_AFTER)
		{
			is_arrived_area_battle_after = true;
		}
		if (_field_event_area_id == FieldEventAreaID.TUTORIAL_01_PREDATOR)
		{
			is_arrived_area_predator = true;
		}
	}

	public void OnEnemyDead(int _enemy_pop_group_id)
	{
		// Any death sets the flag, so a kill made before BATTLE_AFTER is reached already satisfies
		// the later wait.
		is_dead_enemy_battle = true;
		if (is_arrived_area_predator)
		{
			count_dead_enemy_battle_final++;
		}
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
}
