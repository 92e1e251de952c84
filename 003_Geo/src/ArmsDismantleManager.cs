/*
 * Runs the arms dismantle menu as a singleton window. AwakeMenu takes window focus and starts a
 * loading fade, and Update then moves UIState from WaitFade through WaitInitialize to Show.
 * Initialization waits for any pending inventory request, then loads the menu prefab
 * asynchronously; the load callback builds the ArmsCreateMenu UI and subscribes
 * update_inventory_item to inventory refreshes. While the menu is shown, change_menu_state drives
 * each dismantle: selecting an item fills the preview, Decide opens a confirm window, Yes sends
 * the request, and a successful response leads through the Done and ResultDismantle windows back
 * to item selection. Hide destroys the UI, drops the subscription and the prefab hold, restores
 * focus and calls the stored close callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/// <summary>
/// 武具分解の管理
/// </summary>
public class ArmsDismantleManager : Singleton<ArmsDismantleManager> , IWindow
{
	// ==============================
	// child types
	// ==============================


	private enum UIState
	{
		/// <summary>
		/// None means closed; AwakeMenu only proceeds from it, and IsOpenMenu and Hide treat every
		/// other value as open.
		/// </summary>
		None = 0,
		WaitFade,
		WaitInitialize,
		Show,
	}

	/// <summary>
	/// Steps of one dismantle; no field stores the current one, and change_menu_state acts on the
	/// value it is given.
	/// </summary>
	private enum DismantleState
	{
		// 武具選択中
		WaitSelectItem = 0,
		// 分解を行いますか
		ConfirmExecDismantle,
		// 完了
		Done,
		// 分解結果
		ResultDismantle,
	}

	// ==============================
	// const/static
	// ==============================


	private const string PATH_PREFAB = "Prefabs/ArmsCraftMenu";
	
	// ==============================
	// valiable
	// ==============================

	private ArmsCreateMenu ui_menu;

	/// <summary>
	/// Holds the loaded prefab's ResourceHolder until Hide releases it.
	/// </summary>
	private readonly ResourceHolderManager resource_holder_manager = new ResourceHolderManager();
	
	private UIState current_state = UIState.None;
	
	/// <summary>
	/// Set by start_initialize and cleared at the end of load_object_callback; Update stays in
	/// WaitInitialize while it is true.
	/// </summary>
	private bool is_wait_initialize = false;
	
	/// <summary>
	/// Called at the very end of Hide, after focus and camera rendering are restored.
	/// </summary>
	private ForgeManager.CallbackClose callback_close;

	// 強化の情報
	private InventoryItemParameter[] a_inventory_item;
	/// <summary>
	/// a_inventory_item is every dismantlable arm from bag and garage; a_filtered_inventory is that
	/// list after the current category filter, which on_change_sort re-sorts without filtering
	/// again.
	/// </summary>
	private InventoryItemParameter[] a_filtered_inventory;
	private InventoryItemParameter selected_arms;
	/// <summary>
	/// Dismantle master of selected_arms; a null value keeps the Decide button deactivated and
	/// stops show_confirm_exec and show_done.
	/// </summary>
	private ArmsDismantleMaster selected_master;
	/// <summary>
	/// Items granted by the last successful response, read by show_result.
	/// </summary>
	private InventoryItemParameter[] a_earn_item; 
	/// <summary>
	/// Credit captured just before the request so show_done can show before, cost and remainder
	/// even after the balance changes.
	/// </summary>
	private long before_fc;

	private readonly Color32 color_title = new Color32(205, 130, 65, 255);

	// ==============================
	// Property
	// ==============================

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.ArmsDismantleMenu;
		}
	}

	/// <summary>
	/// Reports the window as controllable only once Update has reached Show, so it is not
	/// controllable during the fade or while loading.
	/// </summary>
	public bool IsEnableControll
	{
		get
		{
			return (this.current_state == UIState.Show);
		}
	}

	/// <summary>
	/// Escape behaves like the close button: cancel sound, then Hide.
	/// </summary>
	public void OnEscape()
	{
		this.se_cancel();
		this.Hide();
	}

	public bool IsOpenMenu
	{
		get
		{
			return (this.current_state != UIState.None);
		}
	}

	/// <summary>
	/// プロパティーのリセット
	/// </summary>
	private void reset_parameter()
	{
		// before_fc returns to 0 and a_earn_item to null, so a later show_result without a new
		// response falls back to item selection.
		this.selected_arms = null;
		this.selected_master = null;
		this.a_earn_item = null;
		this.before_fc = 0;
	}

	/// <summary>
	/// uiのリセット
	/// </summary>
	private void reset_ui()
	{
		// Clears the detail pane and both buttons after the list is refiltered or resorted, so no
		// stale selection stays on screen.
		this.ui_menu.SetActiveDetail(false);
		this.ui_menu.SetDetailItem(null);
		this.ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Decide, false);
		this.ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Preview, false);
		this.ui_menu.ResetSelectItemScroll();
	}

	// ==============================
	// public
	// ==============================

	public void AwakeMenu(ForgeManager.CallbackClose _callback_close)
	{
		// A second call while the menu is open is ignored and keeps the first close callback.
		if (this.current_state != UIState.None)
		{
			return;
		}
		
		this.callback_close = _callback_close;

		// Update leaves WaitFade only when the loading manager reports isAwakeLoad.
		this.current_state = UIState.WaitFade;
		// レイヤー変更
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		// 全てのパラメータリセット
		this.reset_parameter();

		SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
	}
	
	/// <summary>
	/// 閉じる処理
	/// </summary>
	public void Hide()
	{
		if (this.current_state == UIState.None)
		{
			return;
		}
		
		if (this.ui_menu != null)
		{
			// The UI is destroyed and the reference cleared, so the null checks in Update and
			// SetTaldavexCredit skip it afterwards.
			this.ui_menu.DestroyUI();
			this.ui_menu = null;
		}

		this.current_state = UIState.None;
		// Removes the refresh handler registered in load_object_callback, so inventory updates no
		// longer reach this menu.
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(this.update_inventory_item);
		this.resource_holder_manager.Release();
		// レイヤー復元
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
		
		// カメラレンダラーを有効化
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);
		
		if (this.callback_close != null)
		{
			this.callback_close();
		}
	}
	
	public void Update()
	{
		switch(this.current_state)
		{
		case UIState.None:
			break;
		case UIState.WaitFade:
			// The fade-in has finished, so initialization starts exactly once from here.
			if (SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad)
			{
				this.current_state = UIState.WaitInitialize;
				this.start_initialize();
			}
			break;
		case UIState.WaitInitialize:
			// Moves to Show in the frame after load_object_callback clears the flag.
			if (!this.is_wait_initialize)
			{
				this.current_state = UIState.Show;
			}
			break;
		case UIState.Show:
			// Per-frame UI updates run only in Show.
			if (this.ui_menu != null)
			{
				this.ui_menu.Update();
			}
			
			break;
		default:
			break;
		}
	}

	// ==============================
	// private
	// ==============================

	/// <summary>
	/// 初期化の開始
	/// </summary>
	private void start_initialize()
	{
		// Raised before any request, so Update cannot reach Show until the prefab has been loaded
		// and set up.
		this.is_wait_initialize = true;
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(this.on_inventry_update_initialize);
		
		// When InventoryListReqDirty returns false no request-end event is expected, so the
		// handler is removed and the prefab loads at once; otherwise on_inventry_update_initialize
		// starts the load after the request ends.
		if (!SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty (false))
		{
			SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(this.on_inventry_update_initialize);
			
			Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, this.load_object_callback, ResourceManager.ResourceLocation.Auto);
		}
	}
	
	/// <summary>
	/// １回目の初期化
	/// </summary>
	private void on_inventry_update_initialize()
	{
		// The handler removes itself so later inventory refreshes do not load the prefab again.
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(this.on_inventry_update_initialize);
		
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, this.load_object_callback, ResourceManager.ResourceLocation.Auto);
	}
	
	/// <summary>
	/// プレハブのロードコールバック
	/// </summary>
	/// <param name="_load_object">_load_object.</param>
	/// <param name="_kickback_id">_kickback_id.</param>
	private void load_object_callback (ResourceHolder _load_object, int _kickback_id)
	{
		GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);
		// A missing prefab returns before the holder is kept or the UI is built.
		if (null == prefab)
		{
			return;
		}
		
		this.resource_holder_manager.Add(_load_object);
		
		// uiを初期化
		this.initialize_ui(prefab);
		// The refresh handler is added only after the UI exists, because update_inventory_item
		// writes to ui_menu.
		this.SetTaldavexCredit();
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(this.update_inventory_item);
		// Clearing the flag lets Update move from WaitInitialize to Show.
		this.is_wait_initialize = false;

		// WaitSelectItem fills the item list, now or when the inventory request ends.
		change_menu_state(DismantleState.WaitSelectItem);
		// Camera rendering stays off while the menu is open; Hide turns it back on.
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);
		SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_FORGE_DISMANTLE);
	}
	
	private void initialize_ui(GameObject _prefab)
	{
		// The instance is expected to carry an ArmsCreateMenuUI component, which ArmsCreateMenu
		// wraps.
		GameObject menu_object = UnityEngine.Object.Instantiate(_prefab) as GameObject;
		ArmsCreateMenuUI script = menu_object.GetComponent<ArmsCreateMenuUI>();
		// Category and sort changes come back through on_change_category and on_change_sort.
		ui_menu = new ArmsCreateMenu(script, this.on_change_category, this.on_change_sort);
		ui_menu.Initialize(ArmsGradeUpDetail.DetailType.Dismantle, ItemDetailShowType.ForgeDefault, ItemListType.ShopBuyMenu, ItemListType.ItemAmount);
		ui_menu.SetCloseCallback(this.on_close_button);
		ui_menu.SetCallbackSelectItemScroll(this.on_select_dismantle_target);
		ui_menu.SetTitleText(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Dismantle), color_title);
		ui_menu.SetDetailTabButtonText(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleResult));
		ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Preview, Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Preview));
		ui_menu.SetButtonText(ArmsCreateMenu.ButtonType.Decide, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.Dismantle));
	}

	/// <summary>
	/// フェンリルクレジットの数をセットする
	/// </summary>
	public void SetTaldavexCredit()
	{
		// Does nothing before the UI is built or after Hide.
		if (this.ui_menu == null)
		{
			return;
		}
		this.ui_menu.SetCurrentFc(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit);
	}

	// --------------
	// select methods
	// --------------

	private void on_select_dismantle_target(InventoryItemParameter _parameter)
	{
		// A null selection leaves the current selection and panel unchanged.
		if (_parameter == null)
		{
			return;
		}
		
		this.selected_arms = _parameter;
		this.ui_menu.SetActiveDetail(true);
		this.ui_menu.SetDetailItem(_parameter);

		// 分解結果
		List<InventoryItemParameter> result_list = new List<InventoryItemParameter>();
		// Stays 0 and the preview list stays empty when the item has no dismantle master.
		int cost_fc = 0;
		this.selected_master = _parameter.masterData.armsDismantleMaster;
		if (this.selected_master != null)
		{
			for (int n = 0; n < this.selected_master.DismantleItems.Length; n++)
			{
				DismantleItemParameter di_param = this.selected_master.DismantleItems[n];
				// Each preview entry is built from the master item id and the master's GetRate
				// value, not from a server result.
				result_list.Add(new InventoryItemParameter(di_param.ItemMasterId, di_param.GetRate));
			}
			
			cost_fc = this.selected_master.Money;
		}
		this.ui_menu.SetDismantleResult(result_list.ToArray(), cost_fc);
		// Decide is turned on first and then either deactivated or given its handler by the check
		// below.
		this.ui_menu.SetButtonActive(ArmsCreateMenu.ButtonType.Decide, true);

		// 分解可能判定
		if (this.selected_master == null ||
		    SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < cost_fc ||
		    _parameter.isLock ||
		    SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts(_parameter.uniqueID))
		{
			// Decide is disabled when there is no master, the credit is below the cost, the item
			// is locked, or it is equipped; for example 100 credit against a cost of 150 disables
			// it.
			this.ui_menu.SetButtonDeactive(ArmsCreateMenu.ButtonType.Decide);
		}
		else
		{
			this.ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, this.on_select_decide_button);
		}
	}

	/// <summary>
	///  分解確定のボタンコールバック
	/// </summary>
	private void on_select_decide_button(int _kickback)
	{
		// Sets this handler on Decide again at entry, including on the early returns below.
		this.ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Decide, this.on_select_decide_button);

		// se
		this.se_enter();

		// Nothing happens without a selection, apart from the sound.
		if (this.selected_arms == null)
		{
			return;
		}

		// インベントリの空きをチェック
		if (SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(InventoryType.Bag) &&
		    SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(InventoryType.Garage))
		{
			// Reached only when both bag and garage are full; a single-button message box is shown
			// and the confirm step is skipped.
			ParamMessageBox param = new ParamMessageBox();
			param.AddButtonParamater(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Close), true, this.on_select_warning_message);
			param.SetParameters(MessageBoxType.Selections1, Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.EmptyInventory), true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(param);
			return;
		}

		change_menu_state(DismantleState.ConfirmExecDismantle);
	}

	/// <summary>
	/// Closing the warning returns to selection, which refreshes the list.
	/// </summary>
	private void on_select_warning_message()
	{
		//se
		se_enter();

		change_menu_state(DismantleState.WaitSelectItem);
	}

	private void on_select_preview_button(int _kickback)
	{
		this.ui_menu.SetButtonCallback(ArmsCreateMenu.ButtonType.Preview, this.on_select_preview_button);
		
		// se
		this.se_enter();
	}

	/// <summary>
	/// カテゴリー変更コールバック
	/// </summary>
	private void on_change_category()
	{
		// No list exists before the first update_inventory_item, so category changes before then
		// are ignored.
		if (this.a_inventory_item == null)
		{
			return;
		}
		
		// Filter first, then sort, then clear the detail pane, since the selected item may no
		// longer be listed.
		this.a_filtered_inventory = this.ui_menu.ExecuteFiltering(this.a_inventory_item);
		InventoryItemParameter[] sorted_array = this.ui_menu.ExecuteSort(this.a_filtered_inventory);
		this.ui_menu.SetItemScroll(sorted_array);
		this.reset_ui();
	}

	/// <summary>
	/// ソート変更コールバック
	/// </summary>
	private void on_change_sort()
	{
		// Sorting reuses the last filtered array and needs a prior filtering pass.
		if (this.a_filtered_inventory == null)
		{
			return;
		}
		
		InventoryItemParameter[] sorted_array = this.ui_menu.ExecuteSort(this.a_filtered_inventory);
		this.ui_menu.SetItemScroll(sorted_array);
		this.reset_ui();
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	private void on_close_button()
	{
		// se
		this.se_cancel();

		this.Hide();
	}

	/// <summary>
	/// キャンセルse
	/// </summary>
	private void se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	/// <summary>
	/// 決定se
	/// </summary>
	private void se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	
	// --------------
	// state methods
	// --------------

	/// <summary>
	/// ステート切替
	/// </summary>
	/// <param name="_state"></param>
	private void change_menu_state(DismantleState _state)
	{
		// The dialog states all show the back fade; update_inventory_item hides it again when
		// selection resumes.
		switch(_state)
		{
		case DismantleState.WaitSelectItem:
			// If no inventory request is started the list is rebuilt now; otherwise the subscribed
			// update_inventory_item rebuilds it when the request ends.
			if (!SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(true))
			{
				this.update_inventory_item();
			}
			break;

		case DismantleState.ConfirmExecDismantle:
			this.ui_menu.SetVisibleBackFade(true);
			this.show_confirm_exec();
			break;

		case DismantleState.Done:
			this.ui_menu.SetVisibleBackFade(true);
			this.show_done();
			break;

		case DismantleState.ResultDismantle:
			this.ui_menu.SetVisibleBackFade(true);
			this.show_result();
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// 分解を行いますか
	/// </summary>
	private void show_confirm_exec()
	{
		// The confirm window needs both the item and its master for the cost text; without them
		// the menu falls back to selection.
		if (this.selected_arms == null || this.selected_master == null)
		{
			this.change_menu_state(DismantleState.WaitSelectItem);
			return;
		}
		
		// はい、いいえ
		CaptionAndButtonWindowParameter caption_param = new CaptionAndButtonWindowParameter();
		// No is added with the extra true argument and Yes without it.
		caption_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.No), this.select_confirm_exec_no, true);
		caption_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Yes), this.select_confirm_exec_yes);
		caption_param.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleConfirm));
		caption_param.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleCost), CaptionAndButtonWindow.LabelType.Normal);
		
		ForgeWindowParameter param = new ForgeWindowParameter(ForgeWindow.ShowType.JudgeMoney);
		param.SetItemParameter(this.selected_arms);
		// Shows current credit and the cost; the third text slot stays empty at this step.
		param.SetText(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString(), this.selected_master.Money.ToString(), string.Empty);
		param.SetCaptionAndButtonWindowParameter(caption_param);
		
		this.ui_menu.ShowForgeWindow(param);
	}

	/// <summary>
	/// はいを押した
	/// </summary>
	private void select_confirm_exec_yes()
	{
		// Without a selection no request is sent and the menu returns to selection.
		if (this.selected_arms == null)
		{
			this.change_menu_state(DismantleState.WaitSelectItem);
			return;
		}
		
		// Captured before the request so the done window can show the balance from before the
		// deduction.
		this.before_fc = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit;
		
		// se
		this.se_enter();
		
		// 通信
		SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsDismantle(this.selected_arms.uniqueID, this.res_dismantle);
		// The loading display stays up until res_dismantle hides it.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
	}

	/// <summary>
	/// いいえを押した
	/// </summary>
	private void select_confirm_exec_no()
	{
		this.change_menu_state(DismantleState.WaitSelectItem);
		
		// se
		this.se_cancel();
	}

	/// <summary>
	/// サーバーからのレスポンス
	/// </summary>
	/// <param name="_result"></param>
	/// <param name="_dismantle_res"></param>
	private void res_dismantle(ReqResTimeoutResult _result, ArmsDismantleRes _dismantle_res)
	{
		// Inventory is marked dirty even on failure, so the next WaitSelectItem requests a fresh
		// list.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.All);
		
		// A timeout, missing response or non-success result all return to selection without
		// showing any result.
		if (_result != ReqResTimeoutResult.Success ||
		    _dismantle_res == null ||
		    _dismantle_res.Result != ArmsDismantleRes.ResultCode.Success)
		{
			// 失敗（タイムアウト。本来ならないはず）
			this.change_menu_state(DismantleState.WaitSelectItem);
			return;
		}
		
		List<InventoryItemParameter> tmp_list = new List<InventoryItemParameter>();
		foreach (ArmsDismantleRes.DismantleItem item in _dismantle_res.GetDismantleItems)
		{
			// Null entries in the response are skipped.
			if (item == null)
			{
				continue;
			}
			// ここではUniqueIDは使用しない=0
			tmp_list.Add (new InventoryItemParameter(0, item.ItemMasterId, item.Amount, ItemInventoryType.Bag, true));
		}
		// Stored for show_result, which runs after the player presses Next in the done window.
		this.a_earn_item = tmp_list.ToArray();
		
		// 成功
		this.change_menu_state(DismantleState.Done);
	}

	/// <summary>
	/// 分解完了
	/// </summary>
	private void show_done()
	{
		// Needs the master for the cost, so a missing selection or master returns to selection.
		if (this.selected_arms == null || this.selected_master == null)
		{
			this.change_menu_state(DismantleState.WaitSelectItem);
			return;
		}
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_BREAK);
		
		CaptionAndButtonWindowParameter caption_param = new CaptionAndButtonWindowParameter();
		caption_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Next), this.select_done_next, true);
		caption_param.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleFinish));
		caption_param.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleResult), CaptionAndButtonWindow.LabelType.Normal);
		
		ForgeWindowParameter param = new ForgeWindowParameter(ForgeWindow.ShowType.MoneyEnd);
		param.SetItemParameter(this.selected_arms);
		// Shows before, cost and their difference; with 1000 before and a cost of 150 the
		// remainder is 850.
		param.SetText(this.before_fc.ToString(), this.selected_master.Money.ToString(), (this.before_fc - this.selected_master.Money).ToString());
		param.SetCaptionAndButtonWindowParameter(caption_param);
		
		this.ui_menu.ShowForgeWindow(param);
	}

	/// <summary>
	/// 分解完了
	/// </summary>
	private void select_done_next()
	{
		// Next leads to the earned-items window.
		this.change_menu_state(DismantleState.ResultDismantle);

		// se
		this.se_enter();
	}
	
	/// <summary>
	/// 分解結果
	/// </summary>
	private void show_result()
	{
		// Without earned items from a successful response the result window is skipped.
		if (this.selected_arms == null || this.a_earn_item == null)
		{
			this.change_menu_state(DismantleState.WaitSelectItem);
			return;
		}
		
		CaptionAndButtonWindowParameter caption_param = new CaptionAndButtonWindowParameter();
		caption_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Close), this.select_result_close, true);
		caption_param.SetCaption(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleEarn));
		caption_param.SetLabel(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.DismantleResult), CaptionAndButtonWindow.LabelType.Normal);
		
		ForgeWindowParameter param = new ForgeWindowParameter(ForgeWindow.ShowType.ShowDismantleResult);
		param.SetInventoryParams(this.a_earn_item);
		param.SetCaptionAndButtonWindowParameter(caption_param);
		
		this.ui_menu.ShowForgeWindow(param);
	}

	/// <summary>
	/// 分解結果　閉じるボタン
	/// </summary>
	private void select_result_close()
	{
		// Returning to selection rebuilds the list, which drops the dismantled item and resets the
		// selection.
		change_menu_state(DismantleState.WaitSelectItem);
		
		// se
		se_enter();

		// The end voice plays after the enter sound.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_FORGE_DISMANTLE_END);
	}

	/// <summary>
	/// 武具リストの更新
	/// </summary>
	private void update_inventory_item()
	{
		// Selection is cleared first because the selected item may have been dismantled or moved.
		this.reset_parameter();

		// アイテム取得
		List<InventoryItemParameter> a_arms_list = new List<InventoryItemParameter>(SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(InventoryType.Bag));
		// Garage items follow bag items in one list before filtering.
		a_arms_list.AddRange(SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(InventoryType.Garage));

		// 分解できないもの削除 -> ロックされてるかどうかは表示側の為、ここでは削除しない
		List<InventoryItemParameter> a_remove_list = new List<InventoryItemParameter>();
		for (int n = 0; n < a_arms_list.Count; n++)
		{
			InventoryItemParameter parameter = a_arms_list[n];
			// Null items, items without master data, and items whose dismantle master has no
			// DismantleItems are dropped.
			if (parameter == null || parameter.masterData == null || parameter.masterData.armsDismantleMaster == null || parameter.masterData.armsDismantleMaster.DismantleItems == null || parameter.masterData.armsDismantleMaster.DismantleItems.Length == 0)
			{
				a_remove_list.Add(parameter);
				continue;
			}

			// Each kept item is given its dismantle cost as the credit value to display.
			parameter.SetShowTaldavexCredit(parameter.masterData.armsDismantleMaster.Money);
		}

		// Removal happens after the scan so the indexed loop above never sees the list shift.
		for (int n = 0; n < a_remove_list.Count; n++)
		{
			a_arms_list.Remove(a_remove_list[n]);
		}
		
		// Both fields share one array here; on_change_category then stores the filtered result in
		// a_filtered_inventory.
		this.a_filtered_inventory = this.a_inventory_item = a_arms_list.ToArray();
		this.on_change_category();
		// Selection is interactive again, so the dialog back fade is hidden.
		this.ui_menu.SetVisibleBackFade(false);
	}

}
