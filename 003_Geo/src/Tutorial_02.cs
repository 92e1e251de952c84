/*
 * Drives the second tutorial mission as a state machine stepped once per Update through Init,
 * Loading, Begin, WaitNavigation, Predator, Battle and End. set_state runs the one-time setup for
 * a state as it is entered and then records it, while each update_* method polls flags or UI
 * managers and calls set_state to move on. The flags are set outside the per-frame loop, by the
 * wall-load callback, the mission-state callback registered on entering Init, and OnEnemyExit. The
 * loaded wall instance is shared by the WaitNavigation and Battle entry code, so Loading waits for
 * it. OnFinalizeTutorial undoes the camera freeze, the mask, the button slots and the navigation
 * messages.
 */
using UnityEngine;
using System;
using Geo.Common;

public class Tutorial_02 : TutorialBase
{
	/*===========================================================================*/
	/* CONST VALUE
	/*===========================================================================*/
	public const int MISSION_ID = 101;

	 /// <summary>
	 /// Pop group whose exit, reported through OnEnemyExit, marks the predator step as done and
	 /// lets update_predator move on to Battle.
	 /// </summary>
	 private const int ENEMY_POP_GROUP_ID = 8010100;

	/// <summary>
	/// Prefab loaded asynchronously in Loading. Its instance is kept in wall_collision, which stays
	/// null until the load callback runs and is repositioned on entering WaitNavigation and again
	/// on entering Battle.
	/// </summary>
	private const string PATH_WALL_COLLISION = "Obj/Obj_Wall/CommonWallCollision";
	// チュートリアル２メッセージ画像
	private const string PATH_MESSAGE_BOX_IMAGE = "StoryPart/CharacterImage/conbo_hosyoku";

	/*===========================================================================*/
	/* VALUE
	/*===========================================================================*/
	private GameObject wall_collision;

	/// <summary>
	/// Only set_state writes this, and only after the new state's entry setup has run, so Update
	/// always dispatches on a state whose setup is done.
	/// </summary>
	private TUTORIAL_02_STATE current_state;
	/// <summary>
	/// Navigation message id within text group 2. It is reset to 0 in Begin, becomes 1 on entering
	/// WaitNavigation and 2 on entering Battle.
	/// </summary>
	private int message_index;

	/// <summary>
	/// Highlights skill buttons. It is ticked every frame from Update and released in
	/// OnFinalizeTutorial.
	/// </summary>
	private TutorialSkillPanels effect_player;

	/// <summary>
	/// Set by OnEnemyExit and read only by update_predator.
	/// </summary>
	private bool is_finished_predator;
	/// <summary>
	/// Keeps the broken-blade navigation message in update_battle to a single showing.
	/// </summary>
	private bool is_message_arms_broke;
	/// <summary>
	/// Set by the mission callback on CountDownSuccess but acted on only while in Battle, so a
	/// success reported earlier waits until Battle is entered.
	/// </summary>
	private bool is_finished_battle;
	private bool is_end_load_wall;
	/// <summary>
	/// Lets update_wait_navigation open the image box only once and afterwards just wait for it to
	/// close.
	/// </summary>
	private bool is_end_open_image;		// メッセージ画像オープン終了フラグ

	/*===========================================================================*/
	/* INTERFACE METHOD
	/*===========================================================================*/
	public Tutorial_02()
	{
		effect_player = new TutorialSkillPanels();

		set_state(TUTORIAL_02_STATE.Init);
	}

    private int[] NAVIGATION_GROUP_ID = { 2 };        // ナビゲーションウィンドウ表示のクルー群ID
    protected override int[] GetNavigationGroupId()    // ナビゲーションウィンドウ表示のクルー群ID
    {
        return NAVIGATION_GROUP_ID;
    }

	/*===========================================================================*/
	/* PRIVATE METHOD
	/*===========================================================================*/
	private void set_state(TUTORIAL_02_STATE _state)
	{
		// Requesting the state already held does nothing, so update methods can ask for a state
		// repeatedly without rerunning its setup.
		if (_state == current_state)
		{
			return;
		}

		// 更新前設定
		switch (_state)
		{
			case TUTORIAL_02_STATE.Init:
				// Mission state changes are routed to callback_change_state_mission, which either
				// sets is_finished_battle or ends the tutorial.
				SingletonMonoBehaviour<MissionManager>.Instance.AddMissionChangeStateEvent(callback_change_state_mission);
				SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotDefault();
				// The UI is hidden except the lock-on target; later states reveal it piece by
				// piece.
				set_visible_all(false);
				set_visible_lockon(true);
				break;

			case TUTORIAL_02_STATE.Loading:
				LoadVoice();
				// Cleared before the request so update_loading cannot leave Loading on a stale
				// true before the new wall exists.
				is_end_load_wall = false;
				Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_WALL_COLLISION, 0, callback_load_async_model_wall, ResourceManager.ResourceLocation.Auto);
				break;

			case TUTORIAL_02_STATE.Begin:
				// Reset so that the first increment, in WaitNavigation, shows message 1.
				message_index = 0;
				break;

			case TUTORIAL_02_STATE.WaitNavigation:
				// 衝突判定の壁を移設
				wall_collision.transform.position = new Vector3(7900, 0, -2640);
				// The wall's height is scaled tenfold and its width twelvefold, and it is turned
				// 290 degrees about the vertical axis.
				wall_collision.transform.localScale = new Vector3(1, 10, 12);
				wall_collision.transform.rotation = Quaternion.AngleAxis(290, Vector3.up);

				set_visible_navigation_window(true);
				// message_index goes from 0 to 1 here, and update_wait_navigation holds until this
				// message stops drawing.
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_02_STATE.Predator:
				set_visible_mini_map(true);
				set_visible_virtual_stick(true);
				set_visible_skill_panels(true);

				// Every skill button is switched off first. Then only the BLADE-page buttons
				// mapped to SlashVEat and SlashHCharge are switched back on, so the player can use
				// just those two moves.
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, false);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, false);

				// GetSkillButton returns the slot the action occupies on the BLADE page, so the
				// enabled buttons follow the current button config.
				UIBtlSpritesManager.Skill active_button_0 = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashVEat, UIBtlSpritesManager.PageType.BLADE);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(active_button_0, true);
				UIBtlSpritesManager.Skill active_button_1 = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.GetSkillButton(ActionButtons.ACTION_BUTTONS.SlashHCharge, UIBtlSpritesManager.PageType.BLADE);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(active_button_1, true);
				// The highlight on the SlashVEat button stays on until Battle entry stops it.
				effect_player.PlayEffect(ActionButtons.ACTION_BUTTONS.SlashVEat);

				// The instruction stays open until update_predator closes it while leaving this
				// state.
				SingletonMonoBehaviour<UIBtlInstructionManager>.Instance.Open(TypeUiInstruction.ComboPredator);

				break;

			// Battle entry keeps the wall's x and z and drops it 10000 units down.
			case TUTORIAL_02_STATE.Battle:
				// 衝突判定の壁を移設
				wall_collision.transform.position = new Vector3(-2705, -10000, -5348);

				SingletonMonoBehaviour<SubMenuManager>.Instance.SetTutorial02Usable();

				// Restores the whole UI, camera suppression and every skill button that Predator
				// entry switched off.
				set_visible_all(true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveCameraSuppression(true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL1, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL2, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL3, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL4, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_SMALL5, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_LARGE, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_PAGE, true);
				SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.SetActiveSkillPanels(UIBtlSpritesManager.Skill.BTN_ITEM, true);
				effect_player.StopEffect();
				// message_index goes from 1 to 2.
				message_index++;
				set_navigation_message(message_index);
				break;

			case TUTORIAL_02_STATE.End:
				// none.
				break;

			default:
				break;
		}
		current_state = _state;
	}

	private void callback_load_async_model_wall(ResourceHolder _load_object, int _kickback_id)
	{
		// If the resource is missing, the flag stays false and update_loading keeps the tutorial
		// in Loading.
		var res = ResourceHolder.GetResource<GameObject>(_load_object);
		if (null == res) { return; }

		wall_collision = UnityEngine.Object.Instantiate(res);
		is_end_load_wall = true;
	}

	private void callback_change_state_mission(MissionProgress.MissionState _mission_state)
	{
		switch (_mission_state)
		{
			case MissionProgress.MissionState.Begin:
				break;

			// Countdown success only sets a flag; update_battle turns it into the End state.
			case MissionProgress.MissionState.CountDownSuccess:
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
			case TUTORIAL_02_STATE.Init:
				update_init();
				break;

			case TUTORIAL_02_STATE.Loading:
				update_loading();
				break;

			case TUTORIAL_02_STATE.Begin:
				update_begin();
				break;

			case TUTORIAL_02_STATE.WaitNavigation:
				update_wait_navigation();
				break;

			case TUTORIAL_02_STATE.Predator:
				update_predator();
				break;

			case TUTORIAL_02_STATE.Battle:
				update_battle();
				break;

			case TUTORIAL_02_STATE.End:
				update_end();
				break;

			default:
				break;
		}
	}

	private void update_init()
	{
		set_state(TUTORIAL_02_STATE.Loading);
	}

	private void update_loading()
	{
		// Both the voices and the wall must be ready before Begin, because WaitNavigation entry
		// moves the wall.
		if (IsEndLoadVoice() && is_end_load_wall)
		{
			set_state(TUTORIAL_02_STATE.Begin);
		}
	}

	private void update_begin()
	{
		set_state(TUTORIAL_02_STATE.WaitNavigation);
	}

	private void update_wait_navigation()
	{
		// Holds while navigation message 1 is still being drawn.
		if (SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.IsDrawNavigation())
		{
			return;
		}

		if (is_end_open_image == false)
        {
			// Opens the image box with tips texts 19 and 20 and the PATH_MESSAGE_BOX_IMAGE
			// picture, shows the collision mask and freezes camera rotation on both axes.
			SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.Open(Singleton<TextDataManager>.Instance.GetTipsText(19), PATH_MESSAGE_BOX_IMAGE, Singleton<TextDataManager>.Instance.GetTipsText(20));
			SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Open();
			SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = true;
			SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = true;

			is_end_open_image = true;
		}

		// Once the box has been opened and has closed again, the mask and camera freeze are undone
		// before Predator starts.
		if (is_end_open_image == true && SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.IsOpen() == false)
		{
			SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Close();
			SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;
			SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;

			set_state(TUTORIAL_02_STATE.Predator);
		}
	}

	private void update_predator()
	{
		if (is_finished_predator)
		{
			// Closes the ComboPredator instruction opened on entering Predator.
			SingletonMonoBehaviour<UIBtlInstructionManager>.Instance.Close();

			set_state(TUTORIAL_02_STATE.Battle);
		}
	}

	public override void OnEnemyExit(int _enemy_pop_group_id)
	{
		// Exits of other pop groups are ignored.
		if (_enemy_pop_group_id == ENEMY_POP_GROUP_ID)
		{
			is_finished_predator = true;
		}
	}

	private void update_battle()
	{
		if (is_finished_battle)
		{
			// The rest of this method still runs in the same frame after End is entered.
			set_state(TUTORIAL_02_STATE.End);
		}

		// 「中装備変更」メッセージ表示
		if (is_message_arms_broke == false)
		{
			// Checked every frame until the blades are reported broken, then message 1 of
			// navigation group 5 is queued once.
			if (SingletonDeletable<InventoryDataManager>.Instance.IsArmsBroke(GameParameter.EquipPartsType.Blades) == true)
			{
				SingletonMonoBehaviour<UIBtlNavigationWindow>.Instance.AddNavigation(5, 1, false);
				is_message_arms_broke = true;
			}
		}
	}

	private void update_end()
	{
		// none.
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
		const int txt_group_id = 2;	// 作戦ヘルプメッセージ群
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

	private void set_visible_mini_map(bool _is_visible)
	{
		// The mini map and the big map are toggled together.
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.MiniMap);
		SingletonMonoBehaviour<UIBtlManager>.Instance.SetVisibleFilterType(_is_visible, UI_VIEW_TYPES.BigMap);
	}

	public override void OnFinalizeTutorial()
	{
		// The cleanup does not depend on the state reached, so the mask and camera freeze from
		// WaitNavigation are lifted even if the tutorial ends while the image box is open.
		clear_navigation_message();

		UnloadVoice();
		
		SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Close();
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotX = false;
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.IsFreezeRotY = false;

		// ボタン設定を元に戻す
		SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetSlotCurrent(SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId);

		// Releases the skill-panel effects after the button slots are put back to the controlling
		// player's current set.
		effect_player.FinalizeSkillPanels();
	}
}
