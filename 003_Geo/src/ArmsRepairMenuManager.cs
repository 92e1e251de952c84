/*
 * Runs the equipment repair menu: Show requests the credit balance and loads the menu objects, and
 * at load end the window, item list and buttons are wired up. The list holds Bag and Garage items
 * below maximum durability, narrowed by the selected category and filter. Choosing one item or the
 * bulk-repair button opens a forge confirmation window; confirming sends a repair request with the
 * target unique IDs and then an inventory resync, whose completion event shows the result window.
 * A State value decides which controls are locked, and is_dirty_inventory lets that same inventory
 * event also serve as the first sync.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using WordsAndText;
using Geo.Common.GameParameter;
using Geo.Common.Game;
using Geo.Common.Packet;



/// <summary>
/// 装備修理メニュー.
/// </summary>
public class ArmsRepairMenuManager : SingletonDeletable<ArmsRepairMenuManager>
{
	//--------------------------------------
	//	const
	//--------------------------------------
	private const float PLAY_VOICE_START_TIME = 1f;

	/// <summary>
	/// Sound IDs passed to SoundManager.PlayOneShotSE.
	/// </summary>
	private const int SE_ID_MENU_OPEN		= 30307;
	private const int SE_ID_REPAIR_END		= 30035;
	private const int SE_ID_VOICE_REPAIR	= 30305;
	private const int SE_ID_SELECT_ENTER	= 30002;
	private const int SE_ID_SELECT_CANCEL	= 30003;

	//--------------------------------------
	//	variable
	//--------------------------------------
	private ArmsRepairObject repair_object;
	private ArmsRepairButtons menu_buttons;

	/// <summary>
	/// Set by Show and cleared after Hide invokes it, so it fires once per Show.
	/// </summary>
	private ForgeManager.CallbackClose callback_close_event;	//	閉じきったときのコールバック

	/// <summary>
	/// Sum of repairPrice over the shown list, recomputed by check_all_repair and held as long.
	/// </summary>
	private long all_repair_price;
    /// <summary>
    /// Credit balance captured when a single item is chosen; the MoneyEnd window shows it as the
    /// before amount and subtracts reserve_repair_price from it.
    /// </summary>
    private long repair_before_has_money;
    /// <summary>
    /// Price of the single item awaiting confirmation, copied when the confirmation opens and
    /// reused by the MoneyEnd result window.
    /// </summary>
    private int reserve_repair_price;

	/// <summary>
	/// The filtered list now shown; it is also the source of the bulk-repair targets and of the
	/// ShowArmsList result.
	/// </summary>
	private InventoryItemParameter[] array_show_parameter;

	private State state;

	private RepairState repair_state;
	/// <summary>
	/// True when the bag was dirty at load end; it tells on_finish_inventory_event that the next
	/// inventory completion is the first sync and not a repair result.
	/// </summary>
	private bool is_dirty_inventory;

	//--------------------------------------
	//	readonly variable
	//--------------------------------------
	private readonly Color color_title = new Color32(205, 130, 65, 255);
	/// <summary>
	/// Unique IDs of the repair in flight; a non-empty list blocks another send until
	/// select_item_cancel clears it.
	/// </summary>
	private List<long> list_target_unique_id = new List<long>();

	//--------------------------------------
	//	constructor
	//--------------------------------------
	public ArmsRepairMenuManager()
	{
		// on_finish_inventory_event stays subscribed from construction until finalize removes it.
		repair_object = new ArmsRepairObject();

		InventoryCommManager.Instance.AddInventoryReqEndEvent(on_finish_inventory_event);
	}

	//--------------------------------------
	//	properties
	//--------------------------------------
	private CommonFullScreenWindow full_screen_window { get { return repair_object.fullScreenWindow; } }
	/// <summary>
	/// These forward to parts of repair_object and are only usable once it has loaded.
	/// </summary>
	private ItemCategoryAndFilterWindow category_filter_window { get { return repair_object.categoryFilterWindow; } }
	private ItemSelect item_select { get { return repair_object.itemSelect; } }
	private ForgeWindow forge_window { get { return repair_object.forgeWindow; } }
	private UIBackFadeFilter back_fade { get { return repair_object.backFade; } }

	/// <summary>
	/// ロード終了時呼ばれる
	/// </summary>
	private void initalize_load_end()
	{
		// Runs as the load callback passed in Show, so every object found below already exists.
		full_screen_window.SetTitleText(TextDataManager.Instance.GetMenuTextData(MenuTextID.RepairTitle), color_title);
		// The exit button closes the menu through Hide and plays the enter sound.
		full_screen_window.SetExitButtonResponse(()=>{Hide();play_se_enter();});

		item_select.SetSelectEvent(callback_item_select);
		item_select.SetVisibleInventory(false);
		item_select.Init();

		// Built here and not in the constructor, because ArmsRepairButtons finds its children
		// through FindChildObject, which returns null before loading ends.
		menu_buttons = new ArmsRepairButtons();
		// The buttons start out showing the category window's current selection.
		menu_buttons.SetCategory(category_filter_window.selectCategory);
		menu_buttons.SetFilter(category_filter_window.selectFilter);
		menu_buttons.SetCallbackCategoryAndFilterButton(
			callback_show_category_window,
			callback_show_filter_window);

		menu_buttons.SetCallbackAllRepairButton(callback_repair_all);

        UIRefreshTaldavexCredit();
		
        // 地面カメラを非表示
        SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);

		//	SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SE_ID_MENU_OPEN);

		// With a dirty bag the list waits for a resync: Connection shows the loading icon, and
		// on_finish_inventory_event later builds the list and moves to Select. Otherwise the list
		// is built now from cached data.
		is_dirty_inventory = SingletonDeletable<InventoryCommManager>.Instance.IsDirty( InventoryDirtyFlag.Bag );
		if (is_dirty_inventory)
		{
			if (!SingletonMonoBehaviour<UIFadeManager>.Instance.IsFadeIn)
			{
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
			}

			set_state(State.Connection);
			//	インベントリ同期
			SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.All, false);
		}
		else
		{
			change_category_and_inventory_data(true);
			set_state(State.Select);
		}
	}

	/// <summary>
	/// オブジェクトの取得
	/// </summary>
	public GameObject FindChildObject(string _path)
	{
		// Returns null both when there is no repair object and when its load has not finished, so
		// child lookups must wait for load end.
		if (repair_object == null)
		{
			return null;
		}

		if (!repair_object.isLoadEnd)
		{
			return null;
		}

		return repair_object.FindChildObject(_path);
	}

	#region メニュー制御

	/// <summary>
	/// 装備修理のメニュー表示開始.
	/// </summary>
	public void Show(ForgeManager.CallbackClose _callback)
	{
		callback_close_event = _callback;
		
		//	フェンリルクレジット取得
		SingletonMonoBehaviour<CreditManager>.Instance.TaldavexCreditDataReq();
		// Requests credit before loading so the amount is likely current when
		// UIRefreshTaldavexCredit runs at load end.
		repair_object.Load(initalize_load_end);
	}

	/// <summary>
	/// 修理メニュー終了.
	/// </summary>
	private void finalize()
	{
		// Turns back on the ground camera that was disabled at load end, then releases the loaded
		// objects and the inventory event subscription.
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);
		repair_object.FinalizeObject();

		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_finish_inventory_event);
	}

	/// <summary>
	/// メニュー表示終了.
	/// </summary>
	public void Hide()
	{
		finalize();
		if (callback_close_event != null)
		{
			callback_close_event();
			callback_close_event = null;
		}
	}

	/// <summary>
	/// Leaving Connection hides the loading icon, then the new state is set up: Select unlocks the
	/// exit, menu and list buttons and hides the back fade; Category, Popup and ArmsSkill lock them
	/// behind the fade; MessageBox leaves them as they are; Connection shows the loading icon.
	/// </summary>
	private void set_state(State _state)
	{
		//	前の状態の最終処理
		//	ロード終了
		if (state == State.Connection)
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}
		//----------------------------------------------
		//	次の状態の初期処理
		switch (_state)
		{
		case State.Select:
			if (back_fade.isVisible)
			{
				back_fade.SetVisible(false);
			}
			full_screen_window.SetExitButtonEnable(true);
			menu_buttons.SetButtonsEnable(true);
			item_select.SetButtonEnable(true);
			break;

		case State.Category:
		case State.Popup:
		case State.ArmsSkill:
			if (!back_fade.isVisible)
			{
				back_fade.SetVisible(true);
			}
			full_screen_window.SetExitButtonEnable(false);
			menu_buttons.SetButtonsEnable(false);
			item_select.SetButtonEnable(false);
			break;
			
		case State.MessageBox:
			break;

		case State.Connection:
			//	ローディングアイコン表示
			SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
			break;
		}

		// Assigned last so the check at the top still sees the previous state.
		state = _state;
	}
	#endregion

	#region 表示設定コールバック

	/// <summary>
	/// カテゴリーウィンドウ表示.
	/// </summary>
	private void callback_show_category_window()
	{
		// Both windows report back through callback_category_filter_select; State.Category keeps
		// the menu locked until then.
		category_filter_window.ShowCategoryArmsWithPredatorUnitsWindow(callback_category_filter_select);
		set_state(State.Category);
	}

	/// <summary>
	/// フィルターウィンドウ表示.
	/// </summary>
	private void callback_show_filter_window()
	{
		category_filter_window.ShowFilterWindow(callback_category_filter_select);
		set_state(State.Category);
	}
	/// <summary>
	/// カテゴリー・フィルターウィンドウでの選択
	/// </summary>
	private void callback_category_filter_select(ItemCategoryAndFilterType _type, bool _is_changed)
	{
		// Unlocks first, so closing a window without a change only returns to Select.
		set_state(State.Select);
		if (!_is_changed) { return; }

		//-----------------------
		//	データ再取得
		if (category_filter_window.categoryShowType == ItemCategoryAndFilterShowType.CategoryArmsWithPredatorUnits)
		{
			menu_buttons.SetCategory(_type);
			change_category_and_inventory_data(true);
		}
		else
		{
			menu_buttons.SetFilter(_type);
			change_category_and_inventory_data(true);
		}
	}
	#endregion

	#region 修理
	/// <summary>
	/// 全体一括修理出来る物があるかどうかのチェック.
	/// </summary>
	private void check_all_repair(InventoryItemParameter[] _array_parameter)
	{
		// Reset before the early return so an empty or null list leaves the total at 0 and the
		// button deactivated.
		all_repair_price = 0;
		if (_array_parameter == null || _array_parameter.Length <= 0)
		{
			menu_buttons.SetAllRepairButtonDeactive(true);
			return;
		}

		foreach (var _param in _array_parameter)
		{
			all_repair_price += _param.repairPrice;
		}

		// Example: items costing 300 and 500 give 800; with 700 credit the button is deactivated,
		// while with 800 it stays active, since only a total strictly above the credit blocks it.
		if (all_repair_price > SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit)
		{
			menu_buttons.SetAllRepairButtonDeactive(true);
		}else{
			menu_buttons.SetAllRepairButtonDeactive(false);
		}
	}

	/// <summary>
	/// インベントリ情報再取得.
	/// </summary>
	private void change_category_and_inventory_data(bool _move_top)
	{
		//	データをカテゴリに分けて取得
		var _array_inventory = new List<InventoryItemParameter>();

		//	装備
		_array_inventory = new List<InventoryItemParameter>(SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(InventoryType.Bag));
		// Bag and Garage items go into one list, Bag first.
		_array_inventory.AddRange(SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(InventoryType.Garage));

		//	耐久が最大ではない物だけを残す
		for(var i = _array_inventory.Count - 1; i >= 0; i--)
		{
			// The loop runs backwards so removing entries does not skip any; null entries are
			// kept.
			var _param = _array_inventory[i];
			if (_param == null){continue;}

			// Items whose durability equals the maximum need no repair and are dropped.
			if (_param.armsDurability == _param.maxArmsDurability)
			{
				_array_inventory.Remove(_param);
			}
		}

		// The result may be null, which check_all_repair treats like an empty list.
		array_show_parameter = convert_category_array(_array_inventory.ToArray());

		item_select.SetItemList(
			array_show_parameter,
			_move_top,
			true);
			
		// Recomputed whenever the list changes so the bulk-repair button follows the items on
		// screen.
		check_all_repair(array_show_parameter);
	}

	/// <summary>
	/// カテゴリー・フィルター変換
	/// </summary>
	private InventoryItemParameter[] convert_category_array(InventoryItemParameter[] _array_parameter)
	{
		if(_array_parameter == null)
		{
			return null;
		}

		//	フィルタ変更
		var _array_convert_param = ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(
			_array_parameter,
			category_filter_window.selectCategory,
			category_filter_window.selectFilter);

		// A null result from the conversion is passed on instead of being looped over.
		if (_array_convert_param == null)
		{
			return null;
		}

		foreach (var _param in _array_convert_param)
		{
			// The credit shown for each listed item is its repair price.
			_param.SetShowTaldavexCredit(_param.repairPrice);
		}

		return _array_convert_param;
	}

	/// <summary>
	/// リストアイテム決定.
	/// </summary>
	private void callback_item_select(InventoryItemParameter _parameter)
	{
		if (_parameter == null) { return; }

		//	残りクレジットが足りているかどうか
		if (SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit < _parameter.repairPrice)
		{
			// Not enough credit: MessageBox keeps the controls as they were, and
			// select_item_cancel is passed to the message box for the way back to Select.
			set_state(State.MessageBox);
			ItemMessageBox.Show(ItemMessageBox.MessageType.RepairNgMoney, select_item_cancel, null);
			return;
		}

		// Captured before the request so the result window can show the before, cost and after
		// amounts.
		repair_before_has_money = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit;

		repair_state = RepairState.One;
		show_repair_window(ForgeWindow.ShowType.ShowArmsStatus);
	}


	/// <summary>
	/// 全体一括修理.
	/// </summary>
	private void callback_repair_all()
	{
		// No credit check here, because check_all_repair has already deactivated the button when
		// the total is above the credit.
		repair_state = RepairState.All;
		show_repair_window(ForgeWindow.ShowType.JudgeMoney);

		play_se_enter();
	}
	#endregion

	#region 表示設定

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// Until loading ends, Update only advances the load; afterwards it updates the loaded
		// menu.
		if (!repair_object.isLoadEnd)
		{
			repair_object.UpdateLoad();
			return;
		}

		repair_object.Update();
	}

	/// <summary>
	/// フォージウィンドウの表示
	/// </summary>
	private void show_forge_window(ForgeWindowParameter _parameter)
	{
		// A null parameter returns to Select instead of opening a window.
		if (_parameter == null)
		{
			set_state(State.Select);
			return;
		}

		set_state(State.Popup);
		forge_window.Show(_parameter);
	}
	#endregion

	/// <summary>
	/// 選択無しステートに戻す.
	/// </summary>
	private void select_item_cancel()
	{
		// Clearing the target list allows sending again, and item_select.Init resets the
		// selection.
		list_target_unique_id.Clear();
		item_select.Init();
		set_state(State.Select);//ボタン類ロック開放

		play_se_cancel();
	}

	/// <summary>
	/// 修理の最終処理
	/// </summary>
	private void arms_repair_end()
	{
		// Closing a result window resets the selection and rebuilds the list, which drops the
		// items now at full durability.
		play_se_enter();
		select_item_cancel();
		change_category_and_inventory_data(true);

	}

    /// <summary>
    /// Builds the forge window for one stage: ShowArmsStatus confirms one item, JudgeMoney confirms
    /// bulk repair with before, cost and after credit, and MoneyEnd and ShowArmsList show the
    /// results. When the data a stage needs is null, it returns without opening a window and the
    /// state does not change.
    /// </summary>
    private void show_repair_window(ForgeWindow.ShowType _show_type)
    {
		var _caption_parameter = new CaptionAndButtonWindowParameter();
		var _forge_window_parameter = new ForgeWindowParameter(_show_type);
		switch (_show_type)
		{
		case ForgeWindow.ShowType.ShowArmsStatus:
			if (item_select.selectItemParameter == null)
			{
				return;
			}

			// Stored so MoneyEnd can show the cost of this repair.
			reserve_repair_price = item_select.selectItemParameter.repairPrice;
			_forge_window_parameter.SetItemParameter(item_select.selectItemParameter);
			_caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(MenuTextID.CaptionRepairJadge));
			_caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.LabelRepairJadge), CaptionAndButtonWindow.LabelType.Normal);
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes), send_select_arms_repair);
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), select_item_cancel);
			break;
			
		case ForgeWindow.ShowType.MoneyEnd:
			if (item_select.selectItemParameter == null)
			{
				return;
			}

			_forge_window_parameter.SetItemParameter(item_select.selectItemParameter);
			_caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(MenuTextID.RepairEnd));
			_caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.RepairPrice), CaptionAndButtonWindow.LabelType.Normal);
			// Example: 12000 before and a 3500 repair give "12,000", "3,500" and "8,500"; the
			// "#,0" format adds group separators and no decimals.
			var _use_money = reserve_repair_price;
			var _after_money = (repair_before_has_money - _use_money).ToString("#,0");
            _forge_window_parameter.SetText(repair_before_has_money.ToString("#,0"), _use_money.ToString("#,0"), _after_money);
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close), arms_repair_end);
			break;

		case ForgeWindow.ShowType.ShowArmsList:
			_forge_window_parameter.SetInventoryParams(array_show_parameter);
			_caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(MenuTextID.RepairAllEnd));
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Close), arms_repair_end);
			break;

		case ForgeWindow.ShowType.JudgeMoney:
			if (array_show_parameter == null)
			{
				return;
			}

			//	修理所持金
			_forge_window_parameter.SetMoneyCaption(string.Format(TextDataManager.Instance.GetMenuTextData(MenuTextID.CaptionRepairAll), array_show_parameter.Length));
			_forge_window_parameter.SetText(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString("#,0"), all_repair_price.ToString("#,0"),
				(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit - all_repair_price).ToString("#,0"));

			_caption_parameter.SetCaption(TextDataManager.Instance.GetMenuTextData(MenuTextID.CaptionRepairAllJadge));
			_caption_parameter.SetLabel(TextDataManager.Instance.GetMenuTextData(MenuTextID.RepairPrice), CaptionAndButtonWindow.LabelType.Normal);
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.Yes), send_show_arms_all_repair);
			_caption_parameter.AddButtonParameter(TextDataManager.Instance.GetChoiceText(ChoiceTextID.No), select_item_cancel);
			break;
		}

		_forge_window_parameter.SetCaptionAndButtonWindowParameter(_caption_parameter);
        show_forge_window(_forge_window_parameter);
    }

	/// <summary>
	/// 修理して良いかの確認で -> はい
	/// </summary>
	private void send_select_arms_repair()
	{
		if (item_select.selectButtonData.Parameter == null)
		{
			return;
		}

		//---------------------------
		//	1個だけ送信で作ります

		//	重複していたら処理しない
		if (list_target_unique_id.Count != 0) { return; }

		// The count check above ignores presses while a request is still pending.
		play_se_enter();

		list_target_unique_id.Clear();
		list_target_unique_id.Add(item_select.selectButtonData.Parameter.uniqueID);
		send_arms_repair(list_target_unique_id);
	}
	/// <summary>
	/// 一括修理して良いかの確認で -> はい
	/// </summary>
	private void send_show_arms_all_repair()
	{
		// An empty list or a pending request goes back to Select instead of sending.
		if (array_show_parameter == null || array_show_parameter.Length <= 0)
		{
			select_item_cancel();
			return;
		}

		//	重複していたら処理しない
		if (list_target_unique_id.Count != 0) { select_item_cancel(); return; }

		play_se_enter();

		list_target_unique_id.Clear();
		// Every shown item is a target, matching the total kept in all_repair_price.
		foreach (var _param in array_show_parameter)
		{
			list_target_unique_id.Add(_param.uniqueID);
		}

		send_arms_repair(list_target_unique_id);
	}
	/// <summary>
	/// 装備修理送信
	/// </summary>
	private void send_arms_repair(List<long> _send_list)
	{
		// Connection shows the loading icon until the reply leads to another set_state.
		set_state(State.Connection);
		SingletonMonoBehaviour<ForgeCommManager>.Instance.ArmsRepairReq(_send_list, on_recv_arms_repair);
	}
	/// <summary>
	/// 装備修理通信コールバック.
	/// </summary>
	private void on_recv_arms_repair(ReqResTimeoutResult _result, ArmsRepairRes _repair_res)
	{
		// A timeout, a missing response or a non-SUCCESS code shows an error made of the timeout
		// result name followed by the response code name, then returns to Select; on success the
		// inventory is resynced and on_finish_inventory_event continues.
		if (_result != ReqResTimeoutResult.Success ||
			_repair_res == null ||
			_repair_res.Result != ArmsRepairRes.ResultCode.SUCCESS)
		{
			string _error_code = _result.ToString();
			if (_repair_res != null)
			{
				_error_code += _repair_res.Result.ToString();
			}

			ItemMessageBox.ShowErrorMessage(_error_code, null);
			//	選択無しステートに戻す
			select_item_cancel();
			return;
		}

		//	インベントリ同期
		SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.All, false);
	}

	/// <summary>
	/// 修理終了.
	/// </summary>
	private void on_finish_inventory_event()
	{
		// The first completion after a dirty load end builds the list and unlocks; clearing the
		// flag makes later completions count as repair results.
		if (is_dirty_inventory)
		{
			//	再取得
			change_category_and_inventory_data(true);
			set_state(State.Select);

			is_dirty_inventory = false;
			return;
		}

		//	SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SE_ID_REPAIR_END);
		//	インベントリ再取得完了
		//	ボイス
		SysManager.AddFiber(play_se_voice_repair_coroutine(SE_ID_VOICE_REPAIR));
		// Bulk repair refreshes the broken-arms panel in every case, single repair only when the
		// repaired item is equipped; show_repair_window moves from Connection to Popup, which
		// hides the loading icon.
		if (repair_state == RepairState.All)
		{
			show_repair_window(ForgeWindow.ShowType.ShowArmsList);
			SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.ArmsBrokeRefreshPanel();
		}else{
			show_repair_window(ForgeWindow.ShowType.MoneyEnd);
			if (item_select.selectItemParameter != null)
			{
				if(SingletonMonoBehaviour<GameManager>.Instance.IsEquipParts(item_select.selectItemParameter.uniqueID))
				{
					SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.ArmsBrokeRefreshPanel();
				}
			}
		}
	}

	/// <summary>
	/// SE + ボイス演出時間分待ってから再生.
	/// </summary>
	/// <param name="_sound_id"></param>
	private IEnumerator play_se_voice_repair_coroutine(int _sound_id)
	{
		// Adds each frame's time and yields once per frame until PLAY_VOICE_START_TIME (1 second)
		// has passed, about 60 frames at 60 fps; it runs as a fiber through SysManager.AddFiber.
		var _current_time = 0f;
		while ((_current_time += Time.deltaTime) < ArmsRepairMenuManager.PLAY_VOICE_START_TIME)
		{
			yield return null;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(_sound_id);
	}

	/// <summary>
	/// フェンリルクレジット最新化.
	/// </summary>
	public void UIRefreshTaldavexCredit()
	{
		// Shows whatever balance CreditManager holds when called, formatted with group separators.
		repair_object.SetHasFcText(SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString("#,0"));
	}

	/// <summary>
	/// SE決定
	/// </summary>
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SE_ID_SELECT_ENTER);
	}

	/// <summary>
	/// SEキャンセル
	/// </summary>
	private void play_se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SE_ID_SELECT_CANCEL);
	}

	//--------------------------------------
	//	private class
	//--------------------------------------
	/// <summary>
	/// 状態.
	/// </summary>
	private enum State
	{
		Select,			//	選択状態
		Category,		//	カテゴリー選択状態
		Popup,			//	ポップアップ表示中
		ArmsSkill,		//	武器スキル選択中
		MessageBox,		//	メッセージボックス
		Connection,		//	通信中
	}

	/// <summary>
	/// 修理タイプ.
	/// </summary>
	private enum RepairState
	{
		One,	//	単品
		All,	//	全体一括
	}
}
