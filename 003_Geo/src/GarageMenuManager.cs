/*
 * Runs a full-screen menu for moving items between the bag and garage storage, selling garage
 * items and buying capacity expansions. ShowReq starts a loading screen, and Update then waits for
 * it and begins three asynchronous loads tracked by kickback ids. When the last load completes,
 * init builds the UI. The menu runs in PickUp mode, which lists the garage, or Deposit mode, which
 * lists the bag, and show_switch re-runs init to flip modes in place. Popup choices send server
 * requests whose replies trigger an inventory refresh, and the shared comm_state tells
 * on_inventory_req_finish_event which result message to show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Payment;
using Geo.Common.Packet;
using Geo.Common.Packet.Billing;
using Garnorex.Photon.Packet;
using WordsAndText;



/// <summary>
/// Registers itself with WindowFocusManager while open, and the IWindow members at the end supply
/// its priority, input gating and escape handling.
/// </summary>
public class GarageMenuManager : SingletonMonoBehaviour<GarageMenuManager>, IWindow
{
	private const string PATH_GARAGE_PREFAB = "Prefabs/GarageMenu";
	public const string PATH_ROOT = "GarageMenu";
	private const string PATH_ITEM_SELECT = "ItemList";
	private const string PATH_ITEM_DETAILS = "Details";
	private const string PATH_ITEM_CATEGORY = "CategoryMenu";
	private const string PATH_POPUP_MENU = "GaragePopupMenu";
	private const string PATH_BACK_FADE = "BackFade";
	/// <summary>
	/// This icon is shown only in Deposit mode.
	/// </summary>
	private const string PATH_BAG_ICON = "ItemList/InventoryCount/image";

	private const int SHOW_SCROLLBAR_BUTTON_COUNT = 4;

	/// <summary>
	/// Requested mode, held from ShowReq until the prefab load completes, when show copies it into
	/// currentGarageType.
	/// </summary>
	private GarageType req_garage_type;

	private GameObject	gobj_garage_menu;
	private GameObject	gobj_bag_icon;

	private CommonFullScreenWindow		full_screen_window;
	private FullScreenMenuItemDetail	item_detail;
	private GarageMenuButtons			garage_menu_buttons;
	private ItemSelect					item_select;
	private ItemCategory				item_category;
	private ItemAmountPopupMenu			popup_menu;
	private UIBackFadeFilter			back_fade;

	/// <summary>
	/// init uses the first colour for PickUp titles and the second for every other mode.
	/// </summary>
	private Color color_title_pick_up = new Color32(0x7D, 0x9B, 0x23, 0xFF);
	private Color color_title_deposit = new Color32(0xCD, 0x5F, 0x41, 0xFF);

	/// <summary>
	/// These are cached in popup_select before a request goes out, so the completion message, and
	/// item_sell when it runs after a confirmation box, still know the item's type, name and
	/// amount.
	/// </summary>
	private ItemType	item_move_item_type;
	private string		item_move_name		= string.Empty;
	private int			item_move_amount	= 0;

	private bool						is_load_fade_wait = false;

	/// <summary>
	/// Ids of loads still pending: null before loading starts and after finalize, empty once every
	/// load has reported.
	/// </summary>
	private List<int> list_load_kickback_ids;
	private State			garage_state	= State.Select;
	/// <summary>
	/// Names the request in flight; on_inventory_req_finish_event reads it to choose the follow-up,
	/// then resets it to None.
	/// </summary>
	private CommState		comm_state		= CommState.None;
	private CallbackClose	callback_close	= null;

	private enum CommState
	{
		None,
		Initalize,
		Sell,
		PickUp,
		Deposit,
	}

	public enum State
	{
		Select,
		Category,
		Popup,
		ArmsSkill,
		MessageBox,
		Connection,
	}

	public delegate void CallbackClose();

	/// <summary>
	/// None means the menu is hidden. Only show, show_switch, Hide and finalize assign it.
	/// </summary>
	public GarageType currentGarageType { get; private set; }

	private InventoryItemParameter select_item_parameter
	{
		// Null when no list button is selected.
		get { 
			return item_select.selectButtonData == null ? null : item_select.selectButtonData.Parameter; 
		}
	}

	public bool isShow
	{
		get { return currentGarageType != GarageType.None; }
	}

	private bool is_load_end
	{
		// A null list reads as not loaded, so Update and IsEnableControll stay inactive both
		// before loading and after finalize.
		get {
			if (list_load_kickback_ids == null) { return false; }
			return list_load_kickback_ids.Count == 0;
		}
	}
	/// <summary>
	/// Both flags turn true once the product detail request has answered, whether it succeeded or
	/// failed.
	/// </summary>
	private bool is_setup_extend_garage_button
	{
		get { return is_setup_garage_purchase_controller; }
	}
	private bool is_setup_extend_bag_button
	{
		get { return is_setup_bag_purchase_controller; }
	}
	private bool is_setup_garage_purchase_controller = false;
	private bool is_setup_bag_purchase_controller = false;
	/// <summary>
	/// The controllers are not cleared by finalize and are reused on the next open.
	/// </summary>
	private ProductPurchaseController	purchase_controller_for_garage = null;
	private ProductPurchaseController	purchase_controller_for_bag = null;


	void Awake()
	{
		SetParent("UIManager");
	}

	public GameObject FindChildObject(string _path_from_garage_root)
	{
		// Valid only after show has instantiated the menu. Before that, gobj_garage_menu is null.
		Transform child = gobj_garage_menu.transform.Find(_path_from_garage_root);
		if (null == child) { return null; }
		return child.gameObject;
	}

	private void init(bool _is_first)
	{
		// The handler is registered only on the first init, so the init(false) calls from
		// show_switch and the extend coroutine do not add it again. finalize removes it.
		if (_is_first) {
			InventoryCommManager.Instance.AddInventoryReqEndEvent(
				new InventoryCommManager.CallbackInventoryReqEnd(
					on_inventory_req_finish_event
				)
			);
		}

		full_screen_window.SetParentAndSiblingIndex(gobj_garage_menu.transform, 0);
		full_screen_window.SetExitButtonResponse(new CommonButton.CommonCallback(Hide));
		Color title_color = currentGarageType == GarageType.PickUp ? color_title_pick_up : color_title_deposit;
		full_screen_window.SetTitleText(TextDataManager.Instance.GetMenuTextData(MenuTextID.Garage), title_color);

		if (null == gobj_bag_icon) {
			gobj_bag_icon = FindChildObject(PATH_BAG_ICON);
		}
		// The bag icon is visible only while depositing.
		bool is_deposit	= currentGarageType == GarageType.Deposit ? true : false;
		gobj_bag_icon.SetActive(is_deposit);

		// Created once and kept across mode switches. Its change callback is show_switch, which
		// flips between PickUp and Deposit.
		if (garage_menu_buttons == null) {
			garage_menu_buttons	= new GarageMenuButtons();

			garage_menu_buttons.SetChangeCallback(new GarageMenuButtons.CallbackChange(show_switch));
		}
		garage_menu_buttons.Init(_is_first);

		// The detail panel and its callbacks are wired once. Later inits only re-enable its
		// button.
		if (_is_first) {
			GameObject		gobj_item_detail;
			gobj_item_detail	= FindChildObject(PATH_ITEM_DETAILS);
			item_detail			= gobj_item_detail.GetComponent<FullScreenMenuItemDetail>();
			item_detail.InitalizeCreated(ItemDetailShowType.GarageMenu);
			item_detail.SetCallbackLock(new DetailCaption.CallbackLockEvent(callback_lock));
			item_detail.SetCallbackArmsSkill(
				new System.Action(callback_arms_skill_select), 
				new System.Action(callback_arms_skill_close)
			);
		}

		item_detail.SetButtonEnable(true);

		if (item_select == null) {
			GameObject		gobj_item_select;
			gobj_item_select	= FindChildObject(PATH_ITEM_SELECT);
			item_select			= new ItemSelect(gobj_item_select, SHOW_SCROLLBAR_BUTTON_COUNT, ItemListType.LockIcon);
			item_select.SetSelectEvent(new ItemSelect.CallbackEvent(callback_item_select));
		}
		item_select.Init();

		if (item_category == null) {
			GameObject		gobj_item_category;
			gobj_item_category	= FindChildObject(PATH_ITEM_CATEGORY);
			item_category		= new ItemCategory(gobj_item_category);
			item_category.SetCallbackCategory(
				new ItemCategory.CallbackChangeEvent(callback_category_change),
				new ItemCategory.CallbackCloseEvent(() => {
					// カテゴリメニューが閉じられたらボタンのカテゴリ名を更新させる
					garage_menu_buttons.ChangeCategoryName(item_category.selectCategoryName);
					set_state(State.Select);
				})
			);
		}
		item_category.Init();

		garage_menu_buttons.ChangeCategoryName(item_category.selectCategoryName);

		GameObject gobj_popup_menu;
		gobj_popup_menu = FindChildObject(PATH_POPUP_MENU);
		// popup_menu is created in load_fade_wait, so init only attaches it under the menu here.
		popup_menu.Init(gobj_popup_menu.transform, 0);

		if (null == back_fade) {
			GameObject gobj_back_fade;
			gobj_back_fade	= FindChildObject(PATH_BACK_FADE);
			back_fade		= gobj_back_fade.GetComponentWithAdd<UIBackFadeFilter>();
		}
		back_fade.SetVisibleImmediate(false);

		// Product detail requests go out only for controllers whose flag is still false.
		setup_purchase_controller();

		// When this reports true, the list is filled later by on_inventory_req_finish_event under
		// CommState.Initalize. Otherwise the list is filled at once with the scroll reset to the
		// top.
		bool inventory_req = InventoryCommManager.Instance.InventoryListReqDirty(false);

		if (inventory_req) {
			if (!SingletonMonoBehaviour<UIFadeManager>.Instance.IsFadeIn) {
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
			}

			comm_state	= CommState.Initalize;
			set_state(State.Connection);
		}
		else {
			change_category_and_inventory_data(item_category.selectCategoryType, true);
			garage_menu_buttons.ChangeExtendButtonLabel(currentGarageType);
			update_extend_button_state();
			set_state(State.Select);
			comm_state	= CommState.None;
		}
	}

	private void finalize()
	{
		// Pending product detail requests are cancelled before the buttons they update are
		// released below.
		setup_cancel_purchase_controller();

		InventoryCommManager.Instance.DelInventoryReqEndEvent(
			new InventoryCommManager.CallbackInventoryReqEnd(
				on_inventory_req_finish_event
			)
		);

		// Camera rendering, switched off in add_load_state while the menu covers the screen, is
		// restored.
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);

		Destroy(gobj_garage_menu);

		gobj_bag_icon		= null;
		gobj_garage_menu	= null;
		garage_menu_buttons.Release();
		garage_menu_buttons = null;
		item_select			= null;
		item_detail			= null;
		item_category		= null;
		popup_menu			= null;
		back_fade			= null;
		currentGarageType	= GarageType.None;

		// Clearing the list makes add_load_state ignore late load callbacks and makes is_load_end
		// false.
		list_load_kickback_ids	= null;
		comm_state				= CommState.None;
		// Resetting the flags makes the next open request product details again.
		is_setup_garage_purchase_controller = false;
		is_setup_bag_purchase_controller = false;
	}

	public void SceneInitalize()
	{
		// Unlike Hide, this tears down without invoking the close callback or releasing window
		// focus.
		if (!isShow) { return; }
		finalize();
	}

	void Update()
	{
		// While hidden, Update only polls for the load that ShowReq asked for.
		if (currentGarageType == GarageType.None) {
			load_fade_wait();
		}
		else {
			// Until every load has finished, nothing runs per frame. After that, only the menu
			// buttons are updated.
			if (!is_load_end) { return; }

			garage_menu_buttons.Update();

			switch (garage_state) {
			case State.Select:
				break;
			case State.Popup:
				break;
			case State.ArmsSkill:
				break;
			}
		}
	}

	private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
	{
		GameObject garage_prefab = ResourceHolder.GetResource<GameObject>(_load_object);
		if (null == garage_prefab) { return; }

		show(req_garage_type, garage_prefab, _kickback_id);
	}

	public void ShowReq(GarageType _show_type, CallbackClose _callback_close)
	{
		// Only PickUp and Deposit can be opened, and a request made while the menu is already
		// shown is ignored.
		if (_show_type != GarageType.PickUp && _show_type != GarageType.Deposit) {
			return;
		}
		if (isShow) {
			return;
		}

		req_garage_type = _show_type;
		callback_close = _callback_close;

		// The actual loading is deferred to Update, which waits until the loading screen reports
		// it is awake.
		SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
		is_load_fade_wait = true;

		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	private void show_switch()
	{
		// Re-running init(false) refreshes the title colour, bag icon, list and extend button for
		// the new mode without reloading the prefab.
		if (!isShow) { return; }

		GarageType next_garage_type;
		switch (currentGarageType) {
		case GarageType.PickUp:
			next_garage_type = GarageType.Deposit;
			break;
		case GarageType.Deposit:
			next_garage_type = GarageType.PickUp;
			break;
		default:
			return;
		}

		currentGarageType = next_garage_type;
		init(false);
	}

	private void load_fade_wait()
	{
		// This runs once per request because is_load_fade_wait is cleared at the end.
		if (!is_load_fade_wait) { return; }
		if (req_garage_type == GarageType.None) { return; }
		if (!SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad) { return; }

		// The ids are 1 for the prefab, 2 for the full-screen window and 3 for the popup. Each
		// completion removes its id through add_load_state, so the order does not matter: if the
		// popup finishes first, {1,2} remains and init waits for both.
		int load_count		= 0;
		list_load_kickback_ids	= new List<int>();

		// 倉庫メニューのリソースをロード
		list_load_kickback_ids.Add(++load_count);
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
			PATH_GARAGE_PREFAB, load_count, load_object_callback, ResourceManager.ResourceLocation.Auto
		);

		// 全画面メニューのオブジェクトを生成
		list_load_kickback_ids.Add(++load_count);
		full_screen_window = new CommonFullScreenWindow();
		full_screen_window.CreateObjectAndInstantiateReq(
			new CommonFullScreenWindow.CallbackCreatedObject(add_load_state), load_count
		);

		list_load_kickback_ids.Add(++load_count);
		popup_menu = new ItemAmountPopupMenu();
		popup_menu.CreateObjectAndInstantiateReq(
			new ItemAmountSelectWindow.CallbackCreatedObject(add_load_state), load_count
		);

		is_load_fade_wait = false;
	}

	public void Hide()
	{
		// The mode is cleared before teardown so that isShow is false. The close callback fires at
		// most once, then is dropped.
		currentGarageType = GarageType.None;
		finalize();
		if (callback_close != null) {
			callback_close();
			callback_close = null;
		}
		play_se_close();

		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	private void show(GarageType _show_type, GameObject _prefab, int _kickback_id)
	{
		if (null == _prefab) {
			return;
		}
		currentGarageType = _show_type;
		gobj_garage_menu = (GameObject)Instantiate(_prefab);
		gobj_garage_menu.name = PATH_ROOT;
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.FullScreenMenu, gobj_garage_menu);
		gobj_garage_menu.GetComponent<RectTransform>().anchoredPosition	= UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
		// The menu is scaled uniformly by the relative UI scale on both axes.
		gobj_garage_menu.transform.localScale = new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

		// Counts the prefab as one of the finished loads.
		add_load_state(_kickback_id);
	}

	private void add_load_state(int _load_kickback_id)
	{
		// Hideを叩かれた時は何もしない
		if (list_load_kickback_ids == null) { return; }

		// Removing an id that is not in the list leaves it unchanged.
		list_load_kickback_ids.Remove(_load_kickback_id);

		if (is_load_end) {
			// On the last load: hide the loading screen, stop camera rendering behind the
			// full-screen menu, build the UI, then play the open sound.
			SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
			SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);
			init(true);
			play_se_show();
		}
	}

	private void set_state(State _state)
	{
		if (garage_state == State.Connection) {
			// 前の状態が通信中だったならローディング状態を解除しておく
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}
		// Category, Popup and ArmsSkill show the back fade and lock the buttons. MessageBox locks
		// the buttons without the fade, and Connection shows the loading screen without touching
		// the buttons. Select unlocks everything, and leaving Connection hides the loading screen
		// above.
		switch (_state) {
		case State.Select:
			if (back_fade.isVisible) {
				back_fade.SetVisible(false);
			}
			set_button_enable(true);
			break;
		case State.Category:
		case State.Popup:
		case State.ArmsSkill:
			back_fade.SetVisible(true);
			set_button_enable(false);
			break;
		case State.MessageBox:
			set_button_enable(false);
			break;
		case State.Connection:
			SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
			break;
		default:
			break;
		}
		garage_state = _state;
	}

	/// <summary>
	/// Locks or unlocks the exit button, menu buttons, item list and detail buttons together.
	/// </summary>
	private void set_button_enable(bool _enable)
	{
		full_screen_window.SetExitButtonEnable(_enable);
		garage_menu_buttons.SetButtonsEnable(_enable);
		item_select.SetButtonEnable(_enable);
		item_detail.SetButtonEnable(_enable);
	}

	// アイテム選択時のコールバック
	private void callback_item_select(InventoryItemParameter _parameter)
	{
		item_detail.SetDetail(_parameter);

		garage_menu_buttons.ItemChangeButton(_parameter);
	}

	private void callback_lock(InventoryItemParameter _parameter)
	{
		// Toggling a lock changes the list, so the current category is reloaded with the scroll
		// position kept.
		change_category_and_inventory_data(item_category.selectCategoryType, false);
		garage_menu_buttons.ItemChangeButton(_parameter);
	}

	private void callback_arms_skill_select()
	{
		set_state(State.ArmsSkill);
	}

	private void callback_arms_skill_close()
	{
		set_state(State.Select);
	}

	public void ShowCategoryMenu()
	{
		if (!isShow) { return; }

		item_category.Show();
		set_state(State.Category);
	}

	public void ShowPopupMenu(ItemAmountPopupMenu.ShowType _show_type, bool _is_default_max)
	{
		if (!isShow) { return; }

		// A false return means a message box was shown instead of the popup.
		if (!check_show_popup_show_message(_show_type)) {
			return;
		}

		popup_menu.Show(
			_show_type, new ItemAmountPopupMenu.CallbackSelect(popup_select),
			new ItemAmountPopupMenu.CallbackCancel(popup_close) + new ItemAmountPopupMenu.CallbackCancel(play_se_cancel),
			item_select.selectButtonData.Parameter,
			_is_default_max
		);
		set_state(State.Popup);
	}

	private bool check_show_popup_show_message(ItemAmountPopupMenu.ShowType _show_type)
	{
		// The check targets the destination: a deposit checks the garage and a pick-up checks the
		// bag.
		InventoryType inventory_type = InventoryType.Bag;

		switch (_show_type) {
		case ItemAmountPopupMenu.ShowType.Deposit:
			inventory_type = InventoryType.Garage;
			break;
		case ItemAmountPopupMenu.ShowType.PickUp:
			inventory_type = InventoryType.Bag;
			break;
		default:
			return true;
		}

		bool is_inventory_max = SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(inventory_type);
		// If the destination is not full, the popup opens.
		if (!is_inventory_max) { return true; }

		// This is the amount of the same item already in the destination.
		int has_item_count = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount(inventory_type, item_select.selectButtonData.Parameter.masterID);
		int max_move_count = 0;
		switch (_show_type) {
		case ItemAmountPopupMenu.ShowType.Deposit:
			if (item_select.selectButtonData.Parameter.masterData == null) { return false; }
			max_move_count = item_select.selectButtonData.Parameter.masterData.GarageMaxStack;
			break;
		case ItemAmountPopupMenu.ShowType.PickUp:
			max_move_count = item_select.selectButtonData.Parameter.maxAmountBag;
			break;
		default:
			return true;
		}
		// With a full destination, a move fits only into a partial stack. With a stack size of 99,
		// holding 150 gives 150 % 99 = 51 and the popup opens. Holding 198 or 0 gives 0, so the
		// full message is shown instead.
		bool can_move = (has_item_count % max_move_count) == 0;

		if (!can_move) { return true; }

		// メッセージを出す
		ItemMessageBox.MessageType message_type;
		switch (_show_type) {
		case ItemAmountPopupMenu.ShowType.Deposit:
			message_type = ItemMessageBox.MessageType.DepositMax;
			break;
		case ItemAmountPopupMenu.ShowType.PickUp:
			message_type = ItemMessageBox.MessageType.PickUpMax;
			break;
		default:
			return true;
		}

		set_state(State.MessageBox);

		// Closing the message returns to Select.
		ItemMessageBox.Show(message_type, delegate() {
			set_state(State.Select);
		}, null);

		return false;
	}

	private void popup_select(ItemAmountPopupMenu.ShowType _show_type, int _number)
	{
		// The selection is read when the popup confirms, before any request changes the list.
		long unique_id	 = item_select.selectButtonData.Parameter.uniqueID;
		item_move_item_type	= item_select.selectButtonData.Parameter.itemType;
		item_move_name		= item_select.selectButtonData.Name;
		item_move_amount	= _number;
		switch (_show_type) {
		case ItemAmountPopupMenu.ShowType.PickUp:
			SingletonDeletable<InventoryCommManager>.Instance.PickUpItemReq(unique_id, _number, item_move_end);
			set_state(State.Connection);
			comm_state	= CommState.PickUp;
			break;
		case ItemAmountPopupMenu.ShowType.Deposit:
			SingletonDeletable<InventoryCommManager>.Instance.DesipotItemReq(unique_id, _number, item_move_end);
			set_state(State.Connection);
			comm_state	= CommState.Deposit;
			break;
		case ItemAmountPopupMenu.ShowType.SellFromGarage:
			// 所持上限を超える場合は確認する
			long total = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit
				+ item_select.selectItemParameter.masterData.SellPrice * _number;
			if (total > 999999999L) {
				ItemMessageBox.Show(
					ItemMessageBox.MessageType.SellMaxFc,
					item_sell,
					delegate() {
						set_state(State.Select);
					}
				);
				// popup_close sets the state to Select, so the state is moved to MessageBox while the box is open.
				popup_close();
				set_state(State.MessageBox);
			}
			else {
				item_sell();
			}
			break;
		default:
			return;
		}
		// The enter sound plays for each of the three handled types. Other types return before
		// reaching it.
		play_se_enter();
	}

	private void item_sell()
	{
		long unique_id = item_select.selectButtonData.Parameter.uniqueID;
		// The cached item_move_amount is used because this may run later from the confirmation box
		// rather than straight from the popup.
		SingletonDeletable<InventoryCommManager>.Instance.SellItemReq(unique_id, item_move_amount, InventoryType.Garage, item_sell_end);
		set_state(State.Connection);
		comm_state = CommState.Sell;
	}

	private void item_move_end(ReqResTimeoutResult _result, PacketBase _packet)
	{
		// When the exchange did not complete, this returns without changing the state.
		if (_result != ReqResTimeoutResult.Success) { return; }			// 通信未了

		InventoryItemMoveRes res	= ReqResTimeoutTask.ResponsePacketCast<InventoryItemMoveRes>(_packet);
		if (res == null) {
			// パケットが不正
			set_state(State.Select);
			return;
		}

		if (res.Result != RequestResult.Success) {
			// リクエスト失敗
			set_state(State.Select);
			return;
		}
		// On success the inventory is refetched. Its completion arrives in
		// on_inventory_req_finish_event, which uses the comm_state set in popup_select.
		inventory_list_req();
	}

	private void item_sell_end(ReqResTimeoutResult _result, PacketBase _packet)
	{
		// This mirrors item_move_end for a sale response.
		if (_result != ReqResTimeoutResult.Success) { return; }			// 通信未了

		ShopItemSellRes res		= ReqResTimeoutTask.ResponsePacketCast<ShopItemSellRes>(_packet);
		if (res == null) {
			// パケットが不正
			set_state(State.Select);
			return;
		}

		if (res.Result != RequestResult.Success) {
			// リクエスト失敗
			set_state(State.Select);
			return;
		}
		inventory_list_req();
	}

	private void inventory_list_req()
	{
		SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.All, false);
	}

	private void on_inventory_req_finish_event()
	{
		// The handler stays registered until finalize, so completions that arrive while hidden are
		// ignored here.
		if (!isShow) { return; }

		switch (comm_state) {
		case CommState.Initalize:
			change_category_and_inventory_data(item_category.selectCategoryType, true);
			set_state(State.Select);
			break;
		case CommState.PickUp:
			item_comm_end_show_message_box(ItemMessageBox.ItemMessageType.PickUpEnd);
			break;
		case CommState.Deposit:
			item_comm_end_show_message_box(ItemMessageBox.ItemMessageType.DepositEnd);
			break;
		case CommState.Sell:
			item_comm_end_show_message_box(ItemMessageBox.ItemMessageType.SellEnd);
			play_se_cash();
			break;
		default:
			return;
		}
		// The reset happens only for handled states. The default case returns early with
		// comm_state already None.
		comm_state = CommState.None;
	}

	private void item_comm_end_show_message_box(ItemMessageBox.ItemMessageType _type)
	{
		// Closing the popup also moves the state to Select, which hides the loading screen. The
		// list is then reloaded with its scroll position kept, and the current item is reselected
		// so the detail panel shows the new amounts.
		popup_close();
		change_category_and_inventory_data(item_category.selectCategoryType);
		callback_item_select(select_item_parameter);
		popup_close();

		// The message uses the values cached in popup_select, because the selection may have
		// changed after the refresh.
		ItemMessageBox.ShowItemMessage(_type, item_move_item_type, item_move_name, item_move_amount,
			delegate() {
				set_state(State.Select);
				play_se_enter();
			}
		);
	}

	private void popup_close()
	{
		popup_menu.Hide();
		set_state(State.Select);
	}

	private void callback_category_change(ItemCategoryType _category_type, bool _move_top)
	{
		change_category_and_inventory_data(_category_type, _move_top);
		set_state(State.Select);
	}

	private void change_category_and_inventory_data(ItemCategoryType _category_type, bool _move_top = false)
	{
		InventoryType inventory_type;

		// The list shows the source inventory: the bag when depositing and the garage when picking
		// up. With no mode set, nothing is listed.
		switch (currentGarageType) {
		case GarageType.Deposit:
			inventory_type	= InventoryType.Bag;
			break;
		case GarageType.PickUp:
			inventory_type	= InventoryType.Garage;
			break;
		default:
			return;
		}

		InventoryItemParameter[]	parameter_list	= SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(inventory_type, _category_type);

		garage_menu_buttons.ChangeCategoryName(item_category.selectCategoryName);

		item_select.SetItemList(parameter_list, _move_top, true);

		// The counter shows the listed inventory's amount against its maximum.
		int amount		= SingletonDeletable<InventoryDataManager>.Instance.InventoryAmount(inventory_type);
  		int max_count	= SingletonDeletable<InventoryDataManager>.Instance.InventoryMaxCount(inventory_type);

		item_select.SetInventoryCount(amount, max_count);
	}

	private void play_se_show()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW2);
	}

	private void play_se_close()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SLEEP);
	}
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	private void play_se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	private void play_se_cash()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CASH);
	}

	private void update_extend_button_state()
	{
		bool is_enable = true;

		// The expansion applies to the listed inventory: the garage in PickUp mode and the bag in
		// Deposit mode. It stays disabled until that controller has answered and the purchase
		// limit is not reached.
		switch (currentGarageType) {
		case GarageType.PickUp:
			if (is_setup_garage_purchase_controller && purchase_controller_for_garage != null) {
				is_enable = !purchase_controller_for_garage.isPurchaseLimit;
			}
			else {
				is_enable = false;
			}
			break;
		case GarageType.Deposit:
			if (is_setup_bag_purchase_controller && purchase_controller_for_bag != null) {
				is_enable = !purchase_controller_for_bag.isPurchaseLimit;
			}
			else {
				is_enable = false;
			}
			break;
		case GarageType.None:
		default:
			is_enable = false;
			break;
		}

		// On a battle field this returns before touching the button, so the button keeps its
		// previous state.
		if (SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance && SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsBattleField()) {
			is_enable = false;
			return;
		}

		if (is_enable) {
			garage_menu_buttons.EnableExtendButton();
		}
		else {
			garage_menu_buttons.DisableExtendButton();
		}
	}

	private void setup_purchase_controller()
	{
		// The flags turn true after any answer, so a failed detail request is not sent again until
		// finalize clears them.
		if (!is_setup_extend_garage_button) {
			if (purchase_controller_for_garage == null) {
				purchase_controller_for_garage = new ProductPurchaseController(SystemProductId.ExpandStorage);
			}
			purchase_controller_for_garage.RequestProductDetail(callback_purchase_detail_for_garage);
		}

		if (!is_setup_extend_bag_button) {
			if (purchase_controller_for_bag == null) {
				purchase_controller_for_bag = new ProductPurchaseController(SystemProductId.ExpandBag);
			}
			purchase_controller_for_bag.RequestProductDetail(callback_purchase_detail_for_bag);
		}
	}

	private void setup_cancel_purchase_controller()
	{
		if (purchase_controller_for_garage != null) {
			purchase_controller_for_garage.RequestCancelProductDetail();
		}
		if (purchase_controller_for_bag != null) {
			purchase_controller_for_bag.RequestCancelProductDetail();
		}
	}

	private void callback_purchase_detail_for_garage(bool _is_success)
	{
		if (_is_success) {
			is_setup_garage_purchase_controller = true;
			string button_text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.GarageExtend);
			garage_menu_buttons.SetExtendButtonLabel(
				InventoryType.Garage, button_text, purchase_controller_for_garage.needPurchaseVirtualMoney.ToString()
			);

			// The label is reapplied only when the current mode uses this controller.
			if (currentGarageType == GarageType.PickUp) {
				// 引き出しボタンに変わるタイミングで拡張ボタン表示が崩れるのを防ぐ
				garage_menu_buttons.ChangeExtendButtonLabel(currentGarageType);
				update_extend_button_state();
			}
		}
		else {
			// A failed detail request still marks the controller as set up, so it is not requested
			// again on mode switches.
			is_setup_garage_purchase_controller = true;
		}
	}

	private void callback_purchase_detail_for_bag(bool _is_success)
	{
		if (_is_success) {
			is_setup_bag_purchase_controller = true;
			string button_text = TextDataManager.Instance.GetChoiceText(ChoiceTextID.BagExtend);
			garage_menu_buttons.SetExtendButtonLabel(
				InventoryType.Bag, button_text, purchase_controller_for_bag.needPurchaseVirtualMoney.ToString()
			);

			if (currentGarageType == GarageType.Deposit) {
				garage_menu_buttons.ChangeExtendButtonLabel(currentGarageType);
				update_extend_button_state();
			}
		}
		else {
			is_setup_bag_purchase_controller = true;
		}
	}

	public void RequestExtend()
	{
		// The purchase starts on the controller for the shown mode. When hidden, nothing happens.
		switch (currentGarageType) {
		case GarageType.PickUp:
			if (purchase_controller_for_garage != null) {
				purchase_controller_for_garage.Begin(callback_on_finish_extend_purchase, callback_on_cancel_extend_purchase);
			}
			break;
		case GarageType.Deposit:
			if (purchase_controller_for_bag != null) {
				purchase_controller_for_bag.Begin(callback_on_finish_extend_purchase, callback_on_cancel_extend_purchase);
			}
			break;
		case GarageType.None:
		default:
			break;
		}
	}

	private void callback_on_finish_extend_purchase(
		OrbShopErrorCode _orbshop_result,
		ApplyStoreProductRes.ResultCode _apply_result,
		SystemProductId[] _applied_product_ids
	)
	{
		// A failed purchase re-enables the button for another try. A failed apply after a
		// successful purchase disables it.
		if (_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess) {
			garage_menu_buttons.EnableExtendButton();
			return;
		}

		if (_apply_result != ApplyStoreProductRes.ResultCode.Success) {
			// 本来はここに来ないはず
			garage_menu_buttons.DisableExtendButton();
			return;
		}

		StartCoroutine(coroutine_extend_process());
	}

	private void callback_on_cancel_extend_purchase()
	{
		update_extend_button_state();
	}

	private IEnumerator coroutine_extend_process()
	{
		// Waits one frame before refreshing the inventory.
		yield return null;

		// All is kept as the fallback when no mode is set.
		InventoryDirtyFlag dirty_type = InventoryDirtyFlag.All;
		InventoryCommManager.InventoryListReqType req_type = InventoryCommManager.InventoryListReqType.All;
		switch (currentGarageType) {
		case GarageType.PickUp:
			dirty_type = InventoryDirtyFlag.Garage;
			req_type = InventoryCommManager.InventoryListReqType.Garage;
			break;
		case GarageType.Deposit:
			dirty_type = InventoryDirtyFlag.Bag;
			req_type = InventoryCommManager.InventoryListReqType.Bag;
			break;
		}
		InventoryCommManager.Instance.AddDirtyFlag(dirty_type);
		InventoryCommManager.Instance.InventoryListReq(req_type, true);
		// Polls each frame until the list request finishes, then rebuilds the UI with the new
		// capacity.
		while (!InventoryCommManager.Instance.isFinishInventoryReq) {
			yield return null;
		}

		init(false);

		update_extend_button_state();
	}

	public WindowPriority Priority
	{
		get {
			return WindowPriority.GarageMenu;
		}
	}

	public bool IsEnableControll
	{
		get {
			// Input is accepted only once the menu is shown and every load has finished.
			return isShow && is_load_end;
		}
	}

	public void OnEscape()
	{
		// Escape closes the menu the same way the exit button does.
		Hide();
	}

}
