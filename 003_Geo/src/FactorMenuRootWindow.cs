/*
 * Drives the factor menu window, where a side menu switches between a learned-factor list and
 * three skill-tree pages, and a reset button buys and applies a factor reset. InitializeUI wires
 * the buttons and the blinking selection highlight, and InitializeGameStart fills the localized
 * labels and the list data. MenuActive opens the pop-up and Close hides it, and IsEnableControll
 * decides whether per-frame updates run. side_menu_state records the current page and is kept in
 * step with the force-selected button and the highlight's parent. The reset flow starts with a
 * product-detail request in Start, goes through a purchase with finish and cancel callbacks, and
 * ends in a coroutine that waits for the server refresh before rebuilding the list and tree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Geo.Common.Payment;
using Geo.Common.Packet.Billing;
using UnityEngine.UI;

public class FactorMenuRootWindow : MonoBehaviour, IWindow {
	/// <summary>
	/// Set by MenuActive and cleared by Close; Update ticks the tree and list controllers only
	/// while it is true.
	/// </summary>
	public bool IsEnableControll { get; private set; }
	const float anim_time = 0.8f;

	[SerializeField]
	PopUpWindow			pop_up_window;
	[SerializeField]
	CommonButton[]		a_button_sidemenu = new CommonButton[(int)SideMenu.Max];
	[SerializeField]
	CommonButton		close_button;
	[SerializeField]
	RectTransform		rect_sidemenu_select_effect;
	[SerializeField]
	Image				effect_image;
	[SerializeField]
	Text				text_factor_point;
	[SerializeField]
	CommonButton		skill_reset_button;
	[SerializeField]
	SkillTreeController skill_tree_controller				= new SkillTreeController();
	[SerializeField]
	SkillLearnedListController learned_list_controller		= new SkillLearnedListController();

	[SerializeField]
	Text label_title;
	[SerializeField]
	Text label_side_menu_0;
	[SerializeField]
	Text label_side_menu_1;
	[SerializeField]
	Text label_side_menu_2;
	[SerializeField]
	Text label_side_menu_3;
	[SerializeField]
	Text label_reset_factor;
	[SerializeField]
	Text label_fp;
	[SerializeField]
	Text label_reset_facter_num;

	/// <summary>
	/// Stays NonInitialized until the first successful select_side_menu, so that first call has no
	/// previous button to restore.
	/// </summary>
	SideMenu side_menu_state 								= SideMenu.NonInitialized;
	/// <summary>
	/// Anchored offset the highlight takes after it is reparented under the selected button.
	/// </summary>
	Vector2 effect_position = new Vector2(-200.0f, 0.0f);

	/// <summary>
	/// Blink endpoints handed to SimpleBlinkUIAnimation: the highlight swings between scale 1.1 in
	/// white and 0.7 in yellow, 0.8 s each way.
	/// </summary>
	Vector2 anim_scale1 = new Vector2(1.1f, 1.1f);
	Vector2 anim_scale2 = new Vector2(0.7f, 0.7f);
	Color anim_color1 = Color.white;
	Color anim_color2 = Color.yellow;

	OrbText orb_text;

	ProductPurchaseController purchase_controller;

	public WindowPriority Priority {
		get { return WindowPriority.FactorMenuRoot; }
	}

	public void OnEscape() {
		SingletonMonoBehaviour<SkillMenuManager>.Instance.UISetActive(false);
	}

	public void InitializeUI() {
		{
			// Each button's response carries its own index, which on_sidemenu_event casts back to
			// a SideMenu.
			for (int i=0; i<a_button_sidemenu.Length; ++i) {
				CommonButton button = a_button_sidemenu[i];
				button.SetResponse(on_sidemenu_event, i);
			}
		}

		{
			var comp = effect_image.gameObject.GetComponentWithAdd<SimpleBlinkUIAnimation>();
			comp.StartBlink(anim_scale1, anim_scale2, anim_color1, anim_color2, anim_time);
		}

		update_skill_reset_button_state();

		close_button.SetResponse(on_close_button);
		learned_list_controller.Initialize();

		pop_up_window.HideImmediately();

		// orb_text is built at most once, and only when the reset button carries an OrbTextUI.
		if(orb_text == null && skill_reset_button != null) {
			var orb_text_ui = skill_reset_button.gameObject.GetComponent<OrbTextUI>();
			if(orb_text_ui != null) { orb_text = new OrbText(orb_text_ui); }
		}
	}
	public void InitializeGameStart() {
		skill_tree_controller.Initialize();

		label_title.text 		= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AbyssFactor);
		label_side_menu_3.text	= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LearnedFactorList);
		label_side_menu_0.text	= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AbyssDrive);
		label_side_menu_1.text	= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AbyssTrigger);
		label_side_menu_2.text	= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.AbyssGear);
		label_reset_factor.text	= Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Initialize);
		label_fp.text			= Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.FactorPoint);

		learned_list_controller.SetupData();
	}

	/// <summary>
	/// A click on the page that is already shown returns before the sound plays; select_side_menu
	/// repeats the check for calls that do not come through here.
	/// </summary>
	void on_sidemenu_event(int _sidemenu_id) {
		SideMenu menu = (SideMenu)_sidemenu_id;
		if(menu == side_menu_state) { return; }

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);

		select_side_menu(_sidemenu_id);
	}

	void select_side_menu(int _sidemenu_id) {
		SideMenu menu = (SideMenu)_sidemenu_id;
		if(menu == side_menu_state) { return; }

		// Both panels are hidden first so that only the chosen one ends up active; a value outside
		// the four pages takes the default case and returns with both hidden and side_menu_state
		// unchanged.
		learned_list_controller.SetActive(false);
		skill_tree_controller.SetActive(false);

		switch(menu) {
		case SideMenu.LearnedList:
			learned_list_controller.SetActive(true);
			break;

		case SideMenu.AbyssDrive:
		case SideMenu.AbyssTrigger:
		case SideMenu.AbyssGear:
			skill_tree_controller.SetActive(true);
			skill_tree_controller.SettingBySideMenu(menu);
			break;
		default:
			return;
		}

		// The button losing the selection gets its handler and colour back; this is skipped on the
		// first selection, when there is no previous button.
		if(side_menu_state != SideMenu.NonInitialized) {
			int select_num = (int)side_menu_state;
			a_button_sidemenu[select_num].SetResponse(on_sidemenu_event, select_num);
			a_button_sidemenu[select_num].SetDestinationColor();
		}
		// The new button is force-selected and the highlight is moved under it at effect_position,
		// so it stays on that button.
		a_button_sidemenu[_sidemenu_id].SetForceSelect();
		rect_sidemenu_select_effect.transform.SetParent(a_button_sidemenu[_sidemenu_id].transform);
		rect_sidemenu_select_effect.anchoredPosition = effect_position;

		side_menu_state = menu;
	}

	void on_close_button() {
		close_button.SetResponse(on_close_button);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
		SingletonMonoBehaviour<SkillMenuManager>.Instance.UISetActive(false);
	}

	void on_reset_button() {
		start_factor_reset();
	}

	void Start () {
		if (label_reset_facter_num != null) {
			label_reset_facter_num.text = string.Empty;
		}

		setup_purchase_controller ();
	}

	void Update () {
		if(IsEnableControll) {
			skill_tree_controller.UpdateSkillTree();
			learned_list_controller.UpdateScroll();
		}
	}

	public void FocusWindow() {
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);	
	}

	/// <summary>
	/// If SkillMenuManager flags the character as first active, the list and tree are rebuilt once
	/// and the flag is cleared. The window always opens on the learned list with its scroll reset;
	/// if that page was already current, select_side_menu returns early and leaves the panels as
	/// they were.
	/// </summary>
	public void MenuActive() {
		IsEnableControll = true;

		pop_up_window.Show();
		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(true);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);

		if(SingletonMonoBehaviour<SkillMenuManager>.Instance.isCaracterFirstActive) {
			DirtyFactorLearn();
			SingletonMonoBehaviour<SkillMenuManager>.Instance.SetCharacterDirtyFlag(false);
		}

		select_side_menu((int)SideMenu.LearnedList);
		learned_list_controller.ResetScroll();

		update_skill_reset_button_state();
	}

	public void Close(bool _is_immidiate) {
		IsEnableControll = false;

		// An immediate close skips the pop-up's hide animation.
		if(_is_immidiate) {
			pop_up_window.HideImmediately();
		}
		else {
			pop_up_window.Hide();
		}

		SingletonMonoBehaviour<SubMenuManager>.Instance.SetUpPopWindow(false);
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// Selects the page for the place's skill base category directly, without going through
	/// select_side_menu, then makes the tree jump to that place's group; the list is hidden even
	/// when the page does not change.
	/// </summary>
	public void ChangeFactorTreeView(FactorTreePlaceMaster _place_master) {
		learned_list_controller.SetActive(false);
		skill_tree_controller.SetActive(true);

		SideMenu menu = SkillMenuEnumDefineList.GetSidemenu(_place_master.FactorTreeId.skillBaseCategoryID);
		if(side_menu_state != menu) {
			int select_num = (int)side_menu_state;
			a_button_sidemenu[select_num].SetResponse(on_sidemenu_event, select_num);
			a_button_sidemenu[select_num].SetDestinationColor();
		}
		a_button_sidemenu[(int)menu].SetForceSelect();
		rect_sidemenu_select_effect.transform.SetParent(a_button_sidemenu[(int)menu].transform);
		rect_sidemenu_select_effect.anchoredPosition = effect_position;
		side_menu_state = menu;

		skill_tree_controller.ChangeGroup(_place_master);
	}

	public void SetFactorPoint(int _num_of_point) {
		if(null == text_factor_point) {
			return;
		}
		text_factor_point.text = _num_of_point.ToString();
	}

	public void ChangeTreeCategory(SkillCategoryID _category_id) {
		skill_tree_controller.ChangeSkillCategory(_category_id);
	}

	/// <summary>
	/// Call after learned factors change. It rebuilds the list data, redraws the tree and re-checks
	/// the reset button, in that order, because the button reads hasLearnedSkill from the list.
	/// </summary>
	public void DirtyFactorLearn() {
		learned_list_controller.SetScrolData();
		skill_tree_controller.RefleshTree();
		update_skill_reset_button_state();
	}

	/// <summary>
	/// The reset button is usable only when something is learned and, if a FieldManager exists, the
	/// current field is not a battle field; otherwise it is deactivated.
	/// </summary>
	void update_skill_reset_button_state() {
		if(!learned_list_controller.hasLearnedSkill) {
			skill_reset_button.SetDeactive();
			return;
		}

		if(SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance) {
			var field_mangaer = SingletonDeletableMonoBehaviour<FieldManager>.Instance;
			if(field_mangaer.IsBattleField()) {
				skill_reset_button.SetDeactive();
				return;
			}
		}

		skill_reset_button.SetResponse(on_reset_button);
	}

	/// <summary>
	/// The controller is created once. The detail callback puts the required virtual-money amount
	/// into label_reset_facter_num, or clears it when the request fails.
	/// </summary>
	void setup_purchase_controller () {
		if (purchase_controller == null) {
			purchase_controller = new ProductPurchaseController(SystemProductId.ResetAbyssPoint);
		}

		purchase_controller.RequestProductDetail (callback_purchase_detail);
	}

	void callback_purchase_detail (bool _is_success) {
		if (label_reset_facter_num != null) {
			if (_is_success) {
				label_reset_facter_num.text = purchase_controller.needPurchaseVirtualMoney.ToString();
			} else {
				label_reset_facter_num.text = string.Empty;
			}
		}
	}

	void start_factor_reset () {
		purchase_controller.Begin(
			callback_on_finish_factor_reset_purchase,
			callback_on_cancel_factor_reset_purchase);
	}

	/// <summary>
	/// A failed purchase leaves the button usable for a retry, and a purchase that fails to apply
	/// deactivates it. Only full success starts the reset coroutine, which runs on the reset
	/// button's component.
	/// </summary>
	void callback_on_finish_factor_reset_purchase (
		OrbShopErrorCode _orbshop_result,
		ApplyStoreProductRes.ResultCode _apply_result,
		SystemProductId[] _applied_product_ids)
	{
		if(_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess) {
			skill_reset_button.SetResponse(on_reset_button);
			return;
		}
		if(_apply_result != ApplyStoreProductRes.ResultCode.Success) {
			skill_reset_button.SetDeactive();
			return;
		}

		skill_reset_button.StartCoroutine(coroutine_factor_reset_process());
	}

	/// <summary>
	/// Cancel restores the button state from the current learned data and hides the loading
	/// overlay.
	/// </summary>
	void callback_on_cancel_factor_reset_purchase() {
		update_skill_reset_button_state();
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
	}

	/// <summary>
	/// Shows the loading overlay, asks PlayerStatusManager to refresh the factor data and checks
	/// isRequestReceive once per frame. Only after the reply arrives are the local learned data
	/// cleared and the list, tree and button rebuilt.
	/// </summary>
	IEnumerator coroutine_factor_reset_process() {
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		SingletonMonoBehaviour<PlayerStatusManager>.Instance.RequestRefleshAbyssFactor();
		while(!SingletonMonoBehaviour<PlayerStatusManager>.Instance.isRequestReceive) {
			yield return null;
		}
		
		SingletonMonoBehaviour<FactorLearnParameterManager>.Instance.ResetLearnedFactorData();
		this.DirtyFactorLearn();
		update_skill_reset_button_state();
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
	}
}
