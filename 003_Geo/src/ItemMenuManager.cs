/*
 * Runs the bag sub-menu popup. Start finds its UI parts under the root object once, and the menu
 * is shown only after the bag inventory and a one-time item detail view are both ready. Show
 * subscribes to the inventory request event and, if the bag is marked dirty, requests it first;
 * Update polls each frame and opens the popup once all readiness flags are set. A state enum with
 * a history stack decides which controls respond, and CanChangeState gates moves into the
 * category, equip-part and equip-change views. A purchase controller drives the bag extension
 * button, and both hide and the screen-transition reset unsubscribe and clear the flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Packet;
using Geo.Common.Packet.Billing;
using Geo.Common.Payment;

// メニューマネージャー
public class ItemMenuManager :
	SingletonMonoBehaviour<ItemMenuManager>,
	IWindow
{
	// 状態
	public enum ItemState
	{
		Select,			// 通常
		ArmsSkill,		// スキル選択
		Category,		// カテゴリー選択
		EquipParts,		// 装備箇所選択
		EquipChange,	// 装備変更
		MessageWindow,	// 汎用ウインドウ
	}
	public const string PATH_ROOT = "SubMenu/ItemMenu";

	const string PATH_TITLE = "ItemTitle";
	const string PATH_DETAILS = "Details";
	const string PATH_EQUIP = "Equip";
	const string PATH_CLOSE = "/" + "ItemClose";
	const string PATH_TEXT = "/" + "text";
	const string PATH_LIST = "ItemList";
	const string PATH_CATEGORY = "CategoryMenu";
	const string PATH_ARMS_SKILL = "ArmsSkillWindowHierarchy";
	const string PATH_EQUIP_CHANGE_PARTS = "Equip/ChangeParts";
	const int SCROLLBAR_SHOW_BUTTON_COUNT = 6;

	PopUpWindow popup_item_menu;
	RectTransform transform_equip_target;			// 装備ステータスの移動先

	ItemSelect item_select;
	public ItemDetail item_detail;				// 専用で生成する
	ItemCategory item_category;
	ItemSelectMenu item_select_menu;
	EquipChangePartsSelect equip_parts_select;

	CommonButton button_close;						// 閉じるボタン

	ItemState item_state;								// 状態
	/// <summary>
	/// Holds the states to return to. ChangeItemState pushes the current state, and entering Select
	/// empties the stack, so Select is the base that back navigation cannot go below.
	/// </summary>
	Stack<ItemState> stack_item_state = new Stack<ItemState>();		// 状態の履歴を作る(ついでにポップアップの制御を行う)

	/// <summary>
	/// Set by exec_show_impl and cleared only when show_inventory_finished actually opens the
	/// popup; while true, IsEnableControll refuses input.
	/// </summary>
	bool has_show_req;
	Transform target_item_detail;					// 詳細ステータスの親
	/// <summary>
	/// Once true it stays true, because finalize does not reset it, so the detail object is created
	/// on the first show and reused on later ones.
	/// </summary>
	bool is_item_detail_loadend;			// アイテム詳細が終わったか？

	/// <summary>
	/// True while a bag refresh started by Show is in flight; on_finish_inventory_bag then
	/// continues the show.
	/// </summary>
	bool b_is_updating_bag;

	bool is_awake = false;		// 起動中か
	bool is_setup_extend_button = false;	// 拡張ボタンの制御はできているか

	ProductPurchaseController purchase_controller = null;

	/// <summary>
	/// Stays false until Start has found every UI part, so Show calls made before that are ignored.
	/// </summary>
	bool is_enable_manager = false;		// マネージャーが機能する状態かどうか。

	public bool isShow
	{
		get
		{
			if( null == popup_item_menu ) { return false; }
			return popup_item_menu.isShow;
		}
	}

	public ItemButtonData selectButtonData
	{
		get { return item_select.selectButtonData; }
	}

	public bool isAwake
	{
		get { return is_awake; }
	}


	//====================================
	// Unityイベント
	//====================================
	void Awake()
	{
		SetParent("SubMenuManager");

		is_enable_manager = false;
	}

	IEnumerator Start()
	{
		// インスタンスの初期化
		GameObject _gobj = UIManager.FindChildObject( PATH_ROOT );
		if( null == _gobj )
		{
		}

		popup_item_menu = _gobj.GetComponentWithAdd<PopUpWindow>();

		popup_item_menu.SetTranslate(Vector2.zero, Vector2.zero, InterpolationType.EaseOutBack);
		popup_item_menu.HideImmediately();

		// Waits for text data because the title text is read from it on the next lines.
		while( !Singleton<TextDataManager>.Instance.isReady ) { yield return null; }

		_gobj = FindChildObject( PATH_TITLE + PATH_TEXT );
		_gobj.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.BagTitle);

		_gobj = FindChildObject( PATH_EQUIP );
		transform_equip_target	= _gobj.GetComponent<RectTransform>();

		_gobj = FindChildObject( PATH_TITLE + PATH_CLOSE );
		button_close = _gobj.GetComponent<CommonButton>();

		GameObject _gobj_change_parts = FindChildObject(PATH_EQUIP_CHANGE_PARTS);
		equip_parts_select	= _gobj_change_parts.GetComponent<EquipChangePartsSelect>();

		// アイテム選択
		GameObject _gobj_item_list = FindChildObject( PATH_LIST );
		item_select = new ItemSelect(_gobj_item_list,
									SCROLLBAR_SHOW_BUTTON_COUNT ,
									ItemListType.ItemMenu);
		// Selecting an item updates both the action buttons and the detail view through the
		// singleton instance.
		item_select.SetSelectEvent(( _parameter ) =>
			{
				SingletonMonoBehaviour<ItemMenuManager>.Instance.SetItemButtonParameter( _parameter );
				SingletonMonoBehaviour<ItemMenuManager>.Instance.SetDetail( _parameter );
			});
		
		// カテゴリーの選択		
		GameObject _gobj_category = FindChildObject( PATH_CATEGORY );
		item_category= new ItemCategory(_gobj_category );
		// Choosing a category rebuilds the list through change_category; the second callback
		// returns to the Select state.
		item_category.SetCallbackCategory(change_category, () =>
		{
			SingletonMonoBehaviour<ItemMenuManager>.Instance.ChangeItemState( ItemState.Select );

		});

		// 選択窓
		item_select_menu = new ItemSelectMenu();
		
		// 詳細ステータスの親
		_gobj = FindChildObject( PATH_DETAILS );
		target_item_detail = _gobj.transform;
		
		// 画面遷移イベントの設定
		SubMenuManager.Instance.RegisterInitialize(init_window);

		is_enable_manager = true;
	}

	void init_window()
	{
		if(null == popup_item_menu) { return; }
		if(false == popup_item_menu.isShow) { return; }
		popup_item_menu.HideImmediately();
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);

		finalize();
	}

	/// <summary>
	/// Undoes what Show set up: it removes the inventory callback, cancels any pending product
	/// detail request, gives the equip view back, and resets the flags so the next Show starts from
	/// scratch.
	/// </summary>
	void finalize()
	{
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent( on_finish_inventory_bag );

		setup_cancel_purchase_controller();

		Singleton<UIEquipChangeManager>.Instance.InitHierarcy();

		is_awake = false;

		b_is_updating_bag = false;

		has_show_req = false;
		is_setup_extend_button = false;
	}


	// 検索
	public GameObject FindChildObject( string _path )
	{
		// The path is relative to the popup root; a missing child gives null.
		Transform transform = popup_item_menu.gameObject.transform.Find(_path);
		if( null == transform )	{ return null; }
		return transform.gameObject;
	}

	void Update()
	{
		// Polled every frame, but it returns early until a show request is pending and its data is
		// ready.
		show_inventory_finished();
	}

	void callback_close_event()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		hide();
	}
	
	
	//====================================
	// メニュー設定
	//====================================

	// 表示
	public void Show()
	{
		if(false == is_enable_manager) { return; }	// 機能しない状態なら何もしない。
		is_awake = true;

		Singleton<WindowFocusManager>.Instance.OpenWindow(this);

		// Registered on every Show; finalize removes it again.
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_finish_inventory_bag);
		setup_purchase_controller();

		// A bag refresh already in flight will call exec_show_impl when it ends, so nothing more
		// is done here.
		if(b_is_updating_bag) { return; }
		if( SingletonDeletable<InventoryCommManager>.Instance.IsDirty( InventoryDirtyFlag.Bag ) )
		{	// 他で変更される可能性のあるデータはリクエスト
			SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.Bag, true );
			b_is_updating_bag = true;
		}
		else
		{
			exec_show_impl();
		}
	}

	void exec_show_impl()
	{
		// Only marks a pending show; the popup itself opens later in show_inventory_finished.
		has_show_req = true;

		// 選択アイテム詳細を生成
		if( !is_item_detail_loadend )
		{
			// The detail view is created asynchronously. The callback places it as the first child
			// of the Details area and wires the lock and arms-skill callbacks before setting the
			// load flag that unblocks the show.
			ItemDetail.CreateObjectAndInstantiateReq( ( ItemDetail _item_detail, int _kickback_id ) =>
			{
				item_detail = _item_detail;
				item_detail.InitalizeCreated( ItemDetailShowType.ItemMenu );
				item_detail.SetParentAndSiblingIndex( target_item_detail, 0 );

				item_detail.SetCallbackLock( SetItemButtonParameter );
				item_detail.SetCallbackArmsSkill( callback_arms_skill_select, ChangePrevItemState );



				GameObject _gobj_arms_skill = FindChildObject( PATH_ARMS_SKILL );
				if( null != _gobj_arms_skill )
				{
					item_detail.SetArmsSkillWindowHierarchy( _gobj_arms_skill.transform );
				}

				is_item_detail_loadend = true;
			}, 0 );
		}
	}
	void on_finish_inventory_bag()
	{
		// Only a refresh started by Show continues the show. Other bag requests, such as the one
		// after a bag extension, only refresh the menu when it is open.
		if( b_is_updating_bag )
		{
			exec_show_impl();

			b_is_updating_bag = false;
		}

		if( this.isShow )
		{
			ItemMenuManager.Instance.Refresh();
		}
	}

	void show_inventory_finished()
	{
		// データ読み込みが終わっていなければ
		if( !has_show_req || !is_item_detail_loadend || !SingletonDeletable<InventoryCommManager>.Instance.isFinishInventoryReq ) { return; }
		has_show_req = false;

		// Moves the shared equip status view under this menu's Equip area; finalize calls
		// InitHierarcy to give it back.
		Singleton<UIEquipChangeManager>.Instance.ChangeHierarcy(transform_equip_target);

		popup_item_menu.Show();
		// Rebuilds the list for the last selected category and scrolls it to the top, which also
		// resets the state to Select.
		change_category( item_category.selectCategoryType, true );

		SubMenuManager.Instance.SetUpPopWindow(true);

		button_close.SetResponse(callback_close_event);

		item_select.Init();
		item_category.Init();
		item_detail.Init();

		equip_parts_select.InitaizeItemMenu();

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
	}

	/// <summary>
	/// Unlike init_window, this plays the animated hide and also releases the sub-menu popup flag.
	/// </summary>
	void hide()
	{
		popup_item_menu.Hide();

		finalize();



		SubMenuManager.Instance.SetUpPopWindow(false);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);

		is_awake = false;

		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	public void Refresh()
	{
		if(false == isShow) { return; }
		// Passing false keeps the scroll position. The detail is then shown for the current
		// selection, or null when nothing is selected.
		change_category(item_category.selectCategoryType, false);

		SetDetail(selectButtonData != null ? selectButtonData.Parameter : null);
	}

	/// <summary>
	/// Applies the current state to the controls. Only Select enables the list, detail, action
	/// buttons and close button; every other state disables them after its own case runs. ArmsSkill
	/// and MessageWindow have no case of their own and only get the disabling.
	/// </summary>
	void init_item_state()
	{
		switch(item_state)
		{
		case ItemState.Select:
			item_select.SetButtonEnable(true);
			item_detail.SetButtonEnable(true);
			item_select_menu.SetButtonEnable(true);
			button_close.SetResponse( callback_close_event );
			break;
		case ItemState.Category:
			break;
		case ItemState.EquipParts:
			equip_parts_select.InitalizeState();
			equip_parts_select.SetButtonEnable(true);
			break;
		case ItemState.EquipChange:
			equip_parts_select.SetButtonEnable(false);
			break;
		}

		// 通常状態以外はフィルタ
		if( item_state != ItemState.Select )
		{
			item_select.SetButtonEnable( false );
			item_detail.SetButtonEnable( false );
			item_select_menu.SetButtonEnable( false );
			button_close.SetNonResponse();
		}
	}

	public void ChangeItemState( ItemState _state )
	{
		// Example: going from Select to Category pushes Select. Choosing a category then calls
		// this with Select, which pushes Category and clears the stack, leaving it empty.
		stack_item_state.Push( item_state );
		
		if( _state == ItemState.Select )
		{
			stack_item_state.Clear();
		}

		item_state = _state;

		init_item_state();
	}

	public void ChangePrevItemState()
	{
		// On an empty stack Pop throws and the state is left unchanged, so repeated back calls
		// while in Select do nothing.
		try
		{
			item_state = stack_item_state.Pop();
		}
		catch( System.InvalidOperationException )
		{
			return;
		}
		
		init_item_state();
	}

	public bool CanChangeState( ItemState _next_state )
	{
		// From Select any state is allowed; from EquipParts only Select or EquipChange; from every
		// other state only Select. For example, CategoryShow while already in Category is refused.
		switch( item_state )
		{
		case ItemState.Select: return true;
		case ItemState.EquipParts:
			if( _next_state == ItemState.Select || _next_state == ItemState.EquipChange )
			{
				return true;
			}
			break;
		default:
			if( _next_state == ItemState.Select )
			{
				return true;
			}
			break;
		}

		return false;
	}


	//====================================
	// アイテム詳細設定
	//====================================

	// ステータス設定
	public void SetDetail( InventoryItemParameter _param )
	{
		item_detail.SetDetail(_param, null);
	}
	

	//====================================
	// カテゴリー設定
	//====================================
	public void CategoryShow()
	{
		if(false == CanChangeState(ItemState.Category)) { return; }

		item_category.Show();
		ChangeItemState( ItemState.Category );
	}


	//====================================
	// 装備変更
	//====================================
	public void PartsChangeShow( ItemMasterData _master_data )
	{
		if(false == CanChangeState(ItemState.EquipParts)) { return; }

		// Back from the parts selector goes through ChangePrevItemState, which returns to the
		// state pushed by the next line.
		equip_parts_select.Show( _master_data, ChangePrevItemState );
		ChangeItemState( ItemState.EquipParts );
	}


	//====================================
	// アイテムボタン設定
	//====================================
	public void SetItemButtonParameter(InventoryItemParameter _param)
	{	// アイテムボタンのデータ設定
		item_select_menu.SetButtonParameter(_param);
	}


	// スキル選択
	void callback_arms_skill_select()
	{	// スキル選択
		ChangeItemState( ItemState.ArmsSkill );
	}


	// カテゴリー変更
	void change_category( ItemCategoryType _category_type, bool _move_top )
	{
		InventoryItemParameter[] itemlist = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData( InventoryType.Bag, _category_type );
		
		item_select_menu.SetCategoryName( item_category.selectCategoryName );
		item_select.SetItemList( itemlist, _move_top, true );

		UpdateInventoryCount();
		
		stack_item_state.Clear();

		ChangeItemState(ItemState.Select);
	}

	/// <summary>
	/// 所持数更新
	/// </summary>
	void UpdateInventoryCount()
	{
		int _have_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryAmount( InventoryType.Bag );
		int _max_count = SingletonDeletable<InventoryDataManager>.Instance.InventoryMaxCount( InventoryType.Bag );
		item_select.SetInventoryCount( _have_count , _max_count );
	}

	//========================
	// 装備

	public void ShowEquipChange(InventoryItemParameter _param, EquipPartsType _parts_type, bool _is_slot_lock)
	{
		if(false == CanChangeState(ItemState.EquipChange)) { return; }


		if( _is_slot_lock )
		{	// ロック中は装備出来ないメッセージを表示

			EquipMenuMessageBox.ShowEquipSlotLockMessage( _parts_type, callback_change_cancel );

		}
		else
		{
			// 選択アイテムを渡す(パーツ装備を一つ前に戻って行う場合があるので、そのまま渡すと装備決定後にパーツ装備を開いた時のアイテムが、最後に装備したアイテムになってしまう。)
			InventoryItemParameter _select_item_param = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData.Parameter;

			Singleton<UIEquipChangeManager>.Instance.Show(_parts_type, _param, _select_item_param, callback_change_enter, callback_change_cancel);
		}

		// The state becomes EquipChange in both branches, so a cancel from either the lock message
		// or the equip screen pops back to EquipParts.
		ChangeItemState( ItemState.EquipChange );
	}

	void callback_change_enter(EquipPartsType _parts_type, long _unique_id, int _master_id)
	{
		// 選択アイテムを再度読み込む(swapの為)
		InventoryItemParameter _item_param = SingletonMonoBehaviour<ItemMenuManager>.Instance.selectButtonData.Parameter;

		// グローバルパラメータに装備品を反映
		SingletonMonoBehaviour<GameManager>.Instance.SetCurrentEquip( _parts_type, _unique_id, _master_id );

		// ボタンのパラメータを設定
		SetItemButtonParameter( _item_param );

		// 終わって閉じるまでにボタンを押下していると操作できてしまうので、即閉じます。
		equip_parts_select.HideImmediately();
		
		// 終了処理
		ChangeItemState(ItemState.Select);

		// Resets the player's animation and arms state once the new equipment is applied.
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SetDefaultAnimation();
		SingletonMonoBehaviour<GameManager>.Instance.playerController.SetDefaultArmsState();
	}
	void callback_change_cancel()
	{
		ChangePrevItemState();
	}

	public void TryResetItemUseButton()
	{	// アイテムを使用可能化する
		if(item_select_menu != null)
		{
			item_select_menu.ResetItemUseButton();
		}
	}


	//
	//=== バッグ所持数拡張
	//
	void update_extend_button_state()
	{
		// The button is enabled only with a controller whose purchase limit is not reached and
		// outside a battle field; the battle check overrides the rest.
		bool is_enable_button = true;		// ボタンを有効化するかどうか

		// 状態に応じて変更

		if(purchase_controller == null)
		{
			is_enable_button = false;	// この場合は残念だが、購入出来ない
		}
		else
		{	// 上限値に達しているか
			is_enable_button = !purchase_controller.isPurchaseLimit;
		}

		if(FieldManager.IsEntityInstance && FieldManager.Instance.IsBattleField())
		{	// バトル中は購入出来ない。
			is_enable_button = false;
		}

		// ボタン有効化
		if(is_enable_button)
		{
			item_select_menu.EnableExtendButton();
		}
		else
		{	
			item_select_menu.DisableExtendButton();
		}
	}

	public void RequestStartExtendBag()
	{	// 所持数拡張ボタン押下リクエスト
		// Presses are ignored until the product details have arrived, because only that sets
		// is_setup_extend_button.
		if(!is_setup_extend_button) { return; }
		if(purchase_controller == null) { return; }

		purchase_controller.Begin(callback_on_finish_extend_purchase, callback_on_cancel_extend_purchase);
	}

	void setup_purchase_controller()
	{	// 購入制御クラスの初期化
		// If details were already received since the last finalize, only the button is rechecked
		// and no new request is sent.
		if(is_setup_extend_button)
		{
			update_extend_button_state();
			return;
		}

		// 購入制御クラスを生成し、商品情報リクエストを行う
		if(purchase_controller == null)
		{	
			// The controller is created once and kept across shows; only its detail request
			// repeats.
			purchase_controller = new ProductPurchaseController((SystemProductId)99000008);
		}
		purchase_controller.RequestProductDetail(callback_purchase_detail_for_bag);
	}

	void setup_cancel_purchase_controller()
	{
		if(purchase_controller != null)
		{
			purchase_controller.RequestCancelProductDetail();
		}
	}

	void callback_purchase_detail_for_bag(bool _is_success)
	{
		// On failure the price is cleared and is_setup_extend_button stays false, so
		// RequestStartExtendBag keeps ignoring presses.
		if(_is_success)
		{
			is_setup_extend_button = true;				// ボタンの制御が完了した

			if(item_select_menu != null)
			{	// 料金を更新
				int _need_money = purchase_controller.needPurchaseVirtualMoney;
				if(_need_money >= 0)
				{
					item_select_menu.text_extend_price.text = purchase_controller.needPurchaseVirtualMoney.ToString();
				}
				else
				{	// マイナス価格はメッセージ表示しない(データ取得失敗か無料商品)
					item_select_menu.text_extend_price.text = string.Empty;
				}
			}

			update_extend_button_state();
		}
		else
		{	// 失敗
			item_select_menu.text_extend_price.text = string.Empty;
		}
	}

	void callback_on_finish_extend_purchase(OrbShopErrorCode _orbshop_result, ApplyStoreProductRes.ResultCode _apply_result, SystemProductId[] _applied_product_ids)
	{	// オーブショップ処理完了
		// A failed purchase re-enables the button so it can be pressed again, while a failed grant
		// disables it.
		if(_orbshop_result != OrbShopErrorCode.PurchaseProductSuccess)
		{	// 購入失敗
			item_select_menu.EnableExtendButton();
			return;
		}

		if(_apply_result != ApplyStoreProductRes.ResultCode.Success)
		{	// 付与失敗
			item_select_menu.DisableExtendButton();
			return;
		}

		//
		// 成功
		//
		StartCoroutine(coroutine_extend_process());
	}

	void callback_on_cancel_extend_purchase()
	{	// オーブショップキャンセル処理
		update_extend_button_state();
	}

	/// <summary>
	/// Waits one frame, marks the bag dirty and requests it, then waits for the request to finish
	/// before rechecking the button. If the menu is open, that same completion also fires
	/// on_finish_inventory_bag, which refreshes the list.
	/// </summary>
	IEnumerator coroutine_extend_process()
	{
		yield return null;

		// アイテム最新化リクエスト
		SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag( InventoryDirtyFlag.Bag );
		SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq(InventoryCommManager.InventoryListReqType.Bag, true );

		while(!SingletonDeletable<InventoryCommManager>.Instance.isFinishInventoryReq)
		{	// 完了待ち
			yield return null;
		}

		// 状態更新
		update_extend_button_state();
	}


	//
	//=== IWindow系
	//

	// ウインドウ優先度
	public WindowPriority Priority
	{
		get { return WindowPriority.ItemMenuRoot; }
	}

	// 入力が有効かどうか
	public bool IsEnableControll
	{
		// Input is refused while the popup is hidden, a show is still pending, or a bag refresh is
		// in flight.
		get { return popup_item_menu.isShow && !has_show_req && !b_is_updating_bag; }
	}

	// キャンセルボタン押下
	public void OnEscape()
	{
		// Closes the whole menu with the enter sound, whatever the current item_state is.
		callback_close_event();
	}
}
