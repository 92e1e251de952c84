/*
 * Runs the first mission's tutorial as a chain of state objects: Begin, VirtualStick, Movie,
 * Attack, Jump, Skill, Battle, Predator, End. The constructor hides the UI and starts voice
 * loading and two asynchronous prefab loads; Update stays in Invalid until all three finish. Each
 * state gets the shared scene objects it needs (walls, marker, navigator, skill panel effects),
 * and Update steps its Execute coroutine once per frame until IsNextState reports true. Input,
 * enemy, event, field area and mission callbacks reach only states that implement
 * TutorialReceiveEvent. OnFinalizeTutorial undoes the player, camera and UI restrictions the
 * states impose.
 */
using ActionControl;
using Geo.Client;
using System.Collections;
using UnityEngine;

public class Tutorial_01 : TutorialBase
{
	public const int MISSION_ID = 1;

	/// <summary>
	/// Navigation group 1; LoadVoice preloads its voices, and the states post their messages under
	/// the same group id.
	/// </summary>
	private int[] NAVIGATION_GROUP_ID = new int[1] { 1 };

	private const float DISTANCE_MOVE_Y_AXIS = 10f;

	private const float DISTANCE_MOVE_X_AXIS = 10f;

	private const string wall_collision_path = "Obj/Obj_Wall/CommonWallCollision";

	private const string marker_path = "Obj/Obj_008/Obj_008";

	private TUTORIAL_01_STATE current_state;

	private bool is_touch;

	private bool is_selected_invert_y_axis;

	private bool is_selected_invert_x_axis;

	private GameObject wall_collision_forward;

	private GameObject wall_collision_backward;

	private GameObject marker;

	private OrderReadyNavigator navigator;

	/// <summary>
	/// Shared with the states that take it, so skill panel effects started in one state are updated
	/// here every frame.
	/// </summary>
	private TutorialSkillPanels effect_player;

	private bool is_end_load_wall;

	private bool is_end_load_marker;

	private TutorialStateBase current_tutorial_state;

	/// <summary>
	/// Coroutine of current_tutorial_state; set_state resets it to null so the next Update starts
	/// the new state's Execute.
	/// </summary>
	private IEnumerator enumerator;

	public Tutorial_01()
	{
		effect_player = new TutorialSkillPanels();
		init();
	}

	private void init()
	{
		// Routes field area and mission state changes to on_field_event_area and
		// on_change_mission_state; the Battle state later removes the field area callback.
		SingletonDeletableMonoBehaviour<FieldManager>.Instance.AddCallbackFieldEventArea(on_field_event_area);
		SingletonMonoBehaviour<MissionManager>.Instance.AddMissionChangeStateEvent(on_change_mission_state);
		// All UI is hidden up front; the states reveal pieces as they teach them, and
		// OnFinalizeTutorial shows everything again.
		set_visible_all(false);
		LoadVoice();
		is_end_load_wall = false;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>("Obj/Obj_Wall/CommonWallCollision", 0, callback_load_async_wall, ResourceManager.ResourceLocation.Auto);
		is_end_load_marker = false;
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>("Obj/Obj_008/Obj_008", 0, callback_load_async_marker, ResourceManager.ResourceLocation.Auto);
		// The navigator lives on a new empty GameObject and starts stopped; states set its target
		// and play or stop it.
		GameObject navigator_object = new GameObject();
		navigator = navigator_object.AddComponent<OrderReadyNavigator>();
		navigator.Stop();
	}

	/// <summary>
	/// Gate for leaving Invalid: voices, wall and marker must all be loaded.
	/// </summary>
	private bool is_end_load()
	{
		if (!IsEndLoadVoice())
		{
			return false;
		}
		if (!is_end_load_wall)
		{
			return false;
		}
		if (!is_end_load_marker)
		{
			return false;
		}
		return true;
	}

	private void callback_load_async_wall(ResourceHolder _load_object, int _kickback_id)
	{
		GameObject resource = ResourceHolder.GetResource<GameObject>(_load_object);
		// On a null resource the flag stays false, so is_end_load never passes and the tutorial
		// never begins.
		if (resource == null)
		{
			return;
		}
		// Two copies of the same collision prefab start far off at x 2000 and 4000; the states
		// move them to set positions.
		wall_collision_forward = Object.Instantiate(resource);
		wall_collision_backward = Object.Instantiate(resource);
		wall_collision_forward.transform.position = new Vector3(2000f, 0f, 0f);
		wall_collision_backward.transform.position = new Vector3(4000f, 0f, 0f);
		is_end_load_wall = true;
	}

	private void callback_load_async_marker(ResourceHolder _load_object, int _kickback_id)
	{
		GameObject resource = ResourceHolder.GetResource<GameObject>(_load_object);
		if (resource == null)
		{
			return;
		}
		marker = Object.Instantiate(resource);
		// Parked at (4000, 0, 0), the same spot the Battle state returns it to whenever navigation
		// stops.
		marker.transform.position = new Vector3(4000f, 0f, 0f);
		is_end_load_marker = true;
	}

	protected override int[] GetNavigationGroupId()
	{
		return NAVIGATION_GROUP_ID;
	}

	public override void Update()
	{
		if (current_state == TUTORIAL_01_STATE.Invalid && is_end_load())
		{
			set_state(TUTORIAL_01_STATE.Begin);
		}
		// Skill panel effects pause while a common popup is shown, but the state coroutine below
		// still advances.
		if (!SingletonMonoBehaviour<SubMenuManager>.Instance.isShowCommonPopUp)
		{
			effect_player.Update();
		}
		if (current_tutorial_state == null)
		{
			return;
		}
		// Calling Execute only builds the iterator, and its body first runs on the next Update's
		// MoveNext, so each state starts one frame after it is created. The MoveNext result is not
		// checked, so a finished coroutine keeps being stepped until the state changes.
		if (enumerator == null)
		{
			enumerator = current_tutorial_state.Execute();
		}
		else
		{
			enumerator.MoveNext();
		}
		// IsNextState is read after the step, so a state that sets is_end during this MoveNext
		// moves on in the same frame.
		if (!current_tutorial_state.IsNextState())
		{
			return;
		}
		// Fixed linear order. End has no successor, but Tutorial_01_StateEnd never reports
		// IsNextState, so this switch is not reached from End.
		TUTORIAL_01_STATE state = TUTORIAL_01_STATE.Invalid;
		switch (current_state)
		{
		case TUTORIAL_01_STATE.Begin:
			state = TUTORIAL_01_STATE.VirtualStick;
			break;
		case TUTORIAL_01_STATE.VirtualStick:
			state = TUTORIAL_01_STATE.Movie;
			break;
		case TUTORIAL_01_STATE.Movie:
			state = TUTORIAL_01_STATE.Attack;
			break;
		case TUTORIAL_01_STATE.Attack:
			state = TUTORIAL_01_STATE.Jump;
			break;
		case TUTORIAL_01_STATE.Jump:
			state = TUTORIAL_01_STATE.Skill;
			break;
		case TUTORIAL_01_STATE.Skill:
			state = TUTORIAL_01_STATE.Battle;
			break;
		case TUTORIAL_01_STATE.Battle:
			state = TUTORIAL_01_STATE.Predator;
			break;
		case TUTORIAL_01_STATE.Predator:
			state = TUTORIAL_01_STATE.End;
			break;
		}
		set_state(state);
	}

	private void set_state(TUTORIAL_01_STATE _state)
	{
		// Setting the same state again does nothing, so the running state object and coroutine are
		// kept.
		if (_state == current_state)
		{
			return;
		}
		current_state = _state;
		current_tutorial_state = create_tutorial_state(current_state);
		enumerator = null;
	}

	/// <summary>
	/// Builds a fresh state object each time and passes the shared walls, marker, navigator and
	/// effect player only to the states that take them. Other values give null, which Update treats
	/// as no state.
	/// </summary>
	private TutorialStateBase create_tutorial_state(TUTORIAL_01_STATE _state)
	{
		switch (_state)
		{
		case TUTORIAL_01_STATE.Begin:
			return new Tutorial_01_StateBegin();
		case TUTORIAL_01_STATE.VirtualStick:
			return new Tutorial_01_StateVirtualStick(effect_player, marker, navigator);
		case TUTORIAL_01_STATE.Movie:
			return new Tutorial_01_StateMovie(wall_collision_forward, wall_collision_backward);
		case TUTORIAL_01_STATE.Attack:
			return new Tutorial_01_StateAttack(effect_player, wall_collision_forward, marker, navigator);
		case TUTORIAL_01_STATE.Jump:
			return new Tutorial_01_StateJump(effect_player, marker, navigator);
		case TUTORIAL_01_STATE.Skill:
			return new Tutorial_01_StateSkill(effect_player, wall_collision_forward, wall_collision_backward, marker, navigator);
		case TUTORIAL_01_STATE.Battle:
			return new Tutorial_01_StateBattle(wall_collision_forward, wall_collision_backward, on_field_event_area, marker, navigator);
		case TUTORIAL_01_STATE.Predator:
			return new Tutorial_01_StatePredator();
		case TUTORIAL_01_STATE.End:
			return new Tutorial_01_StateEnd();
		default:
			return null;
		}
	}

	private void set_navigation_message(int _state_id)
	{
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(1, _state_id, false);
	}

	public override void OnActionComboA()
	{
		// States that do not implement TutorialReceiveEvent drop the event, as does the loading
		// period with no state. The other forwarding methods follow the same pattern.
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnActionComboA();
		}
	}

	public override void OnActionComboB()
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnActionComboB();
		}
	}

	public override void OnActionComboEat()
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnActionComboEat();
		}
	}

	public override void OnActionChargeFinish()
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnActionChargeFinish();
		}
	}

	public override void OnActionJump()
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnActionJump();
		}
	}

	public override void OnEnemyDead(int _enemy_pop_group_id)
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnEnemyDead(_enemy_pop_group_id);
		}
	}

	public override void OnEventId(int _event_id)
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnEventId(_event_id);
		}
	}

	private void on_field_event_area(FieldEventAreaID _field_event_area_id)
	{
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnFieldEventArea(_field_event_area_id);
		}
	}

	private void on_change_mission_state(MissionProgress.MissionState _mission_state)
	{
		// Mission end asks TutorialManager to end the tutorial before the current state is also
		// told of the change.
		if (_mission_state == MissionProgress.MissionState.End)
		{
			EndTutorial();
		}
		if (current_tutorial_state != null && current_tutorial_state is TutorialReceiveEvent)
		{
			((TutorialReceiveEvent)current_tutorial_state).OnChangeMissionState(_mission_state);
		}
	}

	/// <summary>
	/// Restores what the states restricted: stamina use, sealed actions such as the jump sealed in
	/// Attack, the camera rotation freezes, the SlashHCharge button and air restrictions, hidden UI
	/// and skill panel effects. Also closes any open tips box and collision mask.
	/// </summary>
	public override void OnFinalizeTutorial()
	{
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableUsingStamina(true);
		IActCtrlsManager act_ctrls_manager = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		act_ctrls_manager.ReleaseAllSealedActions();
		clear_navigation_message();
		UnloadVoice();
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;
		SingletonMonoBehaviour<UICommonChatWindow>.Instance.SetActiveChatSelector(true);
		set_visible_all(true);
		SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
		IPlayerButtonEvent player_button_event = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<IPlayerButtonEvent>(OperationUnitType.PlayerButtonEvent);
		player_button_event.RemoveInvalidButton(ActionButtons.ACTION_BUTTONS.SlashHCharge);
		player_button_event.InvalidAir = false;
		UIBtlSpritesManager.Skill skillButton = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashHCharge, UIBtlSpritesManager.PageType.BLADE);
		SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetTransparentSkillPanels(skillButton, false);
		// Slots go back to the controlled player's setting after Begin forced the defaults.
		SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotCurrent(SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId);
		effect_player.FinalizeSkillPanels();
		if (SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.IsOpen())
		{
			SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.Close();
		}
		SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Close();
	}

	private void set_visible_all(bool _is_visible)
	{
		SingletonMonoBehaviour<UICommonManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.All);
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.All);
	}

	private void clear_navigation_message()
	{
		SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.ClearNavigation();
	}
}
