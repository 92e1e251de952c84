/*
 * Root window of the equip menu. Awake starts a coroutine that waits for text data, creates the
 * equip managers and links the category, select, detail and skill-list panels. is_enable_manager
 * turns true only after that, and Show is ignored until then. Show resets state and opens the
 * window. If the bag inventory is dirty, it first requests it and enters the InventoryList comm
 * state. Update finishes the display in update_show once no request is pending. It then advances
 * the EquipState from Init to Select when the opening animation ends. EquipState changes push onto
 * a stack for going back. Hide and finalize tear down the controllers, the light and the event
 * hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class UIEquipSelectMenu : MonoBehaviour, IWindow
{
	/// <summary>
	/// InventoryList holds the display back until the bag request ends. Any value other than None
	/// shows the loading overlay and disables buttons.
	/// </summary>
	private enum CommState
	{
		None,
		EquipChange,
		InventoryList
	}

	public enum EquipState
	{
		Init,
		Select,
		Popup,
		Details,
		SkillDetails,
		SkillList,
		Change,
		Comm
	}

	/// <summary>
	/// The literal paths in init_gameobject equal PATH_ROOT joined with PATH_TITLE, PATH_TEXT,
	/// NAME_CLOSE and PATH_WINDOW.
	/// </summary>
	public const string PATH_ROOT = "SubMenu/EquipMenu";

	private const string PATH_SUBMENU = "SubMenu";

	private const string PATH_TITLE = "/EquipTitle";

	private const string PATH_WINDOW = "/Window";

	private const string PATH_TEXT = "/text";

	private const string PATH_DETAILS = "/Details";

	private const string NAME_EQUIPMENU = "EquipMenu";

	private const string NAME_CLOSE = "EquipClose";

	private PopUpWindow equip_menu_window;

	private EquipPopUp equip_pop_up;

	[SerializeField]
	[Tooltip("装備カテゴリ選択")]
	private EquipCategorySelect category_select;

	[SerializeField]
	[Tooltip("装備選択")]
	private EquipSelect equip_select;

	[SerializeField]
	[Tooltip("装備詳細")]
	private EquipDetailWindow equip_details;

	[SerializeField]
	[Tooltip("神機特性一覧")]
	private EquipSkillList equip_skill_list;

	/// <summary>
	/// ChangeEquipState pushes the state being left, and ChangePrevEquipState pops it back;
	/// entering Select clears the stack.
	/// </summary>
	private Stack<EquipState> stack_state = new Stack<EquipState>();

	private EquipPlayerCtrl equip_player_ctrl;

	private EquipCamera equip_camera_ctrl;

	private EquipCanvas equip_canvas;

	private GameObject gobj_window;

	private CommState comm_state;

	private bool is_awake;

	private CommonButton close_button;

	/// <summary>
	/// Id from LightManager in create_light, used to destroy that light in finalize.
	/// </summary>
	private int light_id;

	/// <summary>
	/// Set by Show and cleared by update_show once display completes. While set, further Show calls
	/// are ignored and on_finish_inventory_bag may act.
	/// </summary>
	private bool has_show_req;

	/// <summary>
	/// These fields define one directional white light at intensity 1, limited to the
	/// Player_Equip_Lighting layer mask, built in create_light.
	/// </summary>
	private readonly Vector3 light_pos = new Vector3(106f, 522f, -775f);

	private readonly Vector3 light_rot = new Vector3(11.8f, 359.19f, 7.020538f);

	private readonly LightType light_type = LightType.Directional;

	private readonly Color light_color = Color.white;

	private readonly Layer.Type light_layer_type = Layer.Type.Player_Equip_Lighting;

	private readonly int light_intensity = 1;

	/// <summary>
	/// Stays false until initalize_coroutine has created every dependency.
	/// </summary>
	private bool is_enable_manager;

	public EquipState equipState { get; private set; }

	public bool isShow { get; private set; }

	public bool isAwake
	{
		get
		{
			return is_awake;
		}
	}

	private PlayerController player_ctrl
	{
		get
		{
			return SingletonMonoBehaviour<GameManager>.Instance.playerController;
		}
	}

	private void Awake()
	{
		is_enable_manager = false;
		has_show_req = false;
		// Initialization runs as a fiber so it can wait across frames.
		SysManager.AddFiber(initalize_coroutine());
	}

	private IEnumerator initalize_coroutine()
	{
		SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize(callback_scene_initalize);
		equip_menu_window = GameObjectExtention.GetComponentWithAdd<PopUpWindow>(base.gameObject);
		equip_menu_window.SetTranslate(Vector2.zero, Vector2.zero, InterpolationType.Linear);
		equip_menu_window.HideImmediately();
		// init_gameobject reads menu text, so the coroutine waits until TextDataManager is ready.
		while (!Singleton<TextDataManager>.Instance.isReady)
		{
			yield return null;
		}
		Singleton<EquipCommManager>.Instance.Create();
		init_gameobject();
		Singleton<UIEquipChangeManager>.Instance.Create();
		// The popup is built before the panels that take it in their InitalizeSetting calls.
		equip_pop_up = new EquipPopUp();
		equip_pop_up.InitalizeSetting(equip_select);
		category_select.InitalizeSetting(equip_pop_up, equip_select);
		equip_select.InitalizeSetting(equip_pop_up, equip_details, equip_skill_list);
		equip_canvas = new EquipCanvas();
		is_enable_manager = true;
	}

	private void init()
	{
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_finish_inventory_bag);
		// Clearing first leaves only the pre-reset state on the stack after the push into Init.
		stack_state.Clear();
		ChangeEquipState(EquipState.Init);
		equip_select.InitHide();
		category_select.InitHide();
		equip_menu_window.HideImmediately();
		equip_pop_up.Init();
		equip_details.HideImmediately();
		equip_skill_list.Init();
		Singleton<UIEquipChangeManager>.Instance.Init();
		set_comm_state(CommState.None);
	}

	private void init_gameobject()
	{
		GameObject gameObject = find_gameobject("SubMenu/EquipMenu/EquipTitle/text");
		gameObject.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.SubIconName_Equip);
		gameObject = find_gameobject("SubMenu/EquipMenu/EquipTitle/EquipClose");
		close_button = gameObject.GetComponent<CommonButton>();
		close_button.SetResponse(callback_close);
		gobj_window = find_gameobject("SubMenu/EquipMenu/Window");
	}

	private GameObject find_gameobject(string _pass)
	{
		GameObject gameObject = UIManager.FindChildObject(_pass);
		return gameObject;
	}

	public void ChangeEquipSelectData(Geo.Common.GameParameter.EquipPartsType _parts_type)
	{
		equip_select.SetEquipButton(_parts_type);
	}

	private void Update()
	{
		update_show();
		if (isShow)
		{
			update_state();
			update_player_camera();
		}
	}

	/// <summary>
	/// Completes a pending Show, but waits while a bag inventory request is still running. It then
	/// rebinds close, shows the panels, plays the window sound, creates the light and makes the
	/// mannequin visible.
	/// </summary>
	private void update_show()
	{
		if (!has_show_req)
		{
			return;
		}
		if (comm_state == CommState.InventoryList)
		{
			return;
		}
		close_button.SetResponse(callback_close);
		equip_select.Show();
		category_select.Show();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
		create_light();
		has_show_req = false;
		isShow = true;
		SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(true, true);
	}

	/// <summary>
	/// Moving to None hides the loading overlay only if a request had been active, and then
	/// reapplies the button enables for the current EquipState. The busy states show the overlay
	/// and disable every button.
	/// </summary>
	private void set_comm_state(CommState _state)
	{
		CommState commState = comm_state;
		switch (_state)
		{
		default:
			return;
		case CommState.None:
			if (commState != 0)
			{
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
			}
			init_change_equip_state();
			break;
		case CommState.EquipChange:
		case CommState.InventoryList:
			SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
			disable_button();
			break;
		}
		comm_state = _state;
	}

	/// <summary>
	/// Only Init and Popup need per-frame work; the other states are driven by their panels.
	/// </summary>
	private void update_state()
	{
		switch (equipState)
		{
		case EquipState.Init:
			update_init();
			break;
		case EquipState.Select:
			break;
		case EquipState.Popup:
			equip_pop_up.Update();
			break;
		case EquipState.Details:
			break;
		case EquipState.SkillDetails:
			break;
		case EquipState.SkillList:
			break;
		case EquipState.Change:
			break;
		}
	}

	/// <summary>
	/// Applies the button enable pattern for the current state without touching the stack. For
	/// example, Select→Popup→Details leaves [Select, Popup], and going back twice returns to
	/// Select, which empties the stack.
	/// </summary>
	private void init_change_equip_state()
	{
		switch (equipState)
		{
		case EquipState.Init:
			break;
		case EquipState.Select:
			equip_select.SetButtonNonSelectState();
			stack_state.Clear();
			gobj_window.SetActive(true);
			category_select.SetButtonEnable(true);
			break;
		case EquipState.Popup:
			equip_select.SetEnableButton(false);
			category_select.SetButtonEnable(true);
			equip_pop_up.SetEnable(true);
			break;
		case EquipState.Details:
			equip_select.SetEnableButton(false);
			category_select.SetButtonEnable(false);
			equip_pop_up.SetEnable(false);
			break;
		case EquipState.SkillDetails:
			break;
		case EquipState.SkillList:
			break;
		case EquipState.Change:
			category_select.SetButtonEnable(false);
			equip_pop_up.SetEnable(false);
			break;
		}
	}

	private void disable_button()
	{
		category_select.SetButtonEnable(false);
		equip_select.SetEnableButton(false);
		equip_pop_up.SetEnable(false);
	}

	public void ChangeEquipState(EquipState _next_state)
	{
		stack_state.Push(equipState);
		equipState = _next_state;
		init_change_equip_state();
	}

	/// <summary>
	/// Pop throws InvalidOperationException on an empty stack. Catching it makes going back from
	/// the bottom a no-op that also skips reapplying button state.
	/// </summary>
	public void ChangePrevEquipState()
	{
		try
		{
			equipState = stack_state.Pop();
		}
		catch (InvalidOperationException)
		{
			return;
		}
		init_change_equip_state();
	}

	private void update_player_camera()
	{
		if (equip_player_ctrl != null)
		{
			equip_player_ctrl.Update();
		}
		if (equip_camera_ctrl != null)
		{
			equip_camera_ctrl.Update();
		}
	}

	private void callback_close()
	{
		play_se_enter();
		Hide();
		close_button.SetResponse(callback_close);
	}

	/// <summary>
	/// Waits for the window's opening animation to end, then builds the player and camera
	/// controllers and moves to Select.
	/// </summary>
	private void update_init()
	{
		if (equip_menu_window.isEndAnimation)
		{
			equip_skill_list.ChangeSkillList();
			equip_canvas.Init();
			equip_player_ctrl = new EquipPlayerCtrl(equip_pop_up, equip_skill_list);
			equip_camera_ctrl = new EquipCamera();
			ChangeEquipState(EquipState.Select);
		}
	}

	/// <summary>
	/// Requests the bag inventory list when its dirty flag is set. Otherwise it refreshes every
	/// equip button right away; either way, update_show does the rest.
	/// </summary>
	public void Show()
	{
		if (is_enable_manager && !has_show_req)
		{
			is_awake = true;
			init();
			equip_menu_window.Show();
			SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(true);
			if (SingletonDeletable<InventoryCommManager>.Instance.IsDirty(InventoryDirtyFlag.Bag))
			{
				SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.Bag, false);
				set_comm_state(CommState.InventoryList);
			}
			else
			{
				refrect_button_all_data();
			}
			has_show_req = true;
			Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		}
	}

	public void Hide()
	{
		equip_menu_window.Hide();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(false);
		// finalize runs after the hide animation starts and before focus is released.
		finalize();
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// Removes the inventory hook added in init and clears the controllers, so update_player_camera
	/// skips them. It also destroys the light and hides the mannequin and the open popups.
	/// </summary>
	private void finalize()
	{
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_finish_inventory_bag);
		if (equip_camera_ctrl != null)
		{
			equip_player_ctrl.Remove();
			equip_player_ctrl = null;
		}
		if (equip_camera_ctrl != null)
		{
			equip_camera_ctrl.Remove();
			equip_camera_ctrl = null;
		}
		if (equip_canvas != null)
		{
			equip_canvas.Uninit();
		}
		if (equip_pop_up.isShow)
		{
			equip_pop_up.HideImmediately();
		}
		if (equip_details.isShow)
		{
			equip_details.HideImmediately();
		}
		SingletonMonoBehaviour<LightManager>.Instance.DestroyLightObject(light_id);
		isShow = false;
		SingletonMonoBehaviour<GameManager>.Instance.mannequin.SetVisible(false, false);
		equip_details.HideImmediately();
		is_awake = false;
	}

	private void create_light()
	{
		Quaternion quaternion = default(Quaternion);
		quaternion.eulerAngles = light_rot;
		Quaternion rot = quaternion;
		LightParameter lightParameter = new LightParameter(light_type, light_pos, rot, light_color);
		lightParameter.SetIntensity(light_intensity);
		lightParameter.SetLayer(Layer.MaskFromType(light_layer_type));
		light_id = SingletonMonoBehaviour<LightManager>.Instance.CreateLightObject(lightParameter);
	}

	/// <summary>
	/// When the scene reinitializes while the menu is open, it tears down at once, without
	/// animation and without the SubMenuManager call Hide makes.
	/// </summary>
	private void callback_scene_initalize()
	{
		if (is_awake && null != equip_menu_window && equip_menu_window.isShow)
		{
			equip_menu_window.HideImmediately();
			finalize();
			Singleton<WindowFocusManager>.Instance.CloseWindow(this);
		}
	}

	/// <summary>
	/// Acts only when this menu is waiting on its own bag request. Resetting to None hides the
	/// overlay, so the next Update can finish showing.
	/// </summary>
	private void on_finish_inventory_bag()
	{
		if (has_show_req && comm_state == CommState.InventoryList)
		{
			refrect_button_all_data();
			set_comm_state(CommState.None);
			init_change_equip_state();
		}
	}

	private void refrect_button_all_data()
	{
		// Refreshes the button for every parts type below MAX.
		for (int i = 0; i < (int)Geo.Common.GameParameter.EquipPartsType.MAX; i++)
		{
			Geo.Common.GameParameter.EquipPartsType parts_type = (Geo.Common.GameParameter.EquipPartsType)i;
			equip_select.SetEquipButton(parts_type);
		}
	}

	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.EquipMenuRoot;
		}
	}

	public bool IsEnableControll
	{
		get
		{
			return equip_menu_window.isShow;
		}
	}

	public void OnEscape()
	{
		callback_close();
	}
}
