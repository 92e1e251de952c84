/*
 * Runs the arms-craft menu. AwakeMenu shows a loading fade, Update waits for it, start_initialize
 * refreshes the inventory and loads the menu prefab, and load_object_callback builds the recipe
 * list and the UI. Picking a recipe checks Bag plus Garage materials and credit before Decide gets
 * a handler. Confirming sends a craft request, and the reply picks a chain of result windows that
 * all run through change_craft_state. Most chains end in WaitSelectRecipe, which refreshes the
 * inventory and clears the per-craft fields kept between steps, and Hide tears everything down.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Packet;
using UnityEngine;
using WordsAndText;

/// <summary>
/// Registered with WindowFocusManager as the IWindow while the menu is open, so focus and escape
/// handling reach this object.
/// </summary>
public class ArmsCraftManager : Singleton<ArmsCraftManager>, IWindow
{
	//==========================================================
	// 定数・静的変数

	private const string PATH_PREFAB = "Prefabs/ArmsCraftMenu";
	/// <summary>
	/// Master ID of the single recipe kept when IsCraftTutorial is set; load_object_callback
	/// reduces the recipe array to the entry with this ID.
	/// </summary>
	private const int MASTER_ID_CRAFT_TUTORIAL = 1000175;

	/// <summary>
	/// Open sequence: None until AwakeMenu, WaitFade until UILoadingManager reports isAwakeLoad,
	/// WaitInitialize until the prefab callback clears is_wait_initialize, then Show, the only
	/// state where ui_menu.Update runs and input is enabled.
	/// </summary>
	private enum UIState
	{
		None = 0,
		WaitFade,
		WaitInitialize,
		Show,
	}

	/// <summary>
	/// Each value is one window step; change_craft_state maps each one to a show_ method. Failure
	/// goes ResultFailed then LostMaterial; success goes ResultSuccess then DetailResultStatus and
	/// DetailResultArmsSkill; great success adds the cut-in, the bonus skill loop and, for one
	/// result kind, SelectArmsSkill and DecideArmsSkill before the status windows.
	/// </summary>
	private enum CraftState
	{
		WaitSelectRecipe,
		ConfirmCraft,
		ConfirmUseOrb,
		ResultFailed,
		LostMaterial,
		ResultSuccess,
		GreatSuccessCutIn,
		ResultGreatSuccess,
		ShowBonusArmsSkill,
		DetailBonusArmsSkill,
		SelectArmsSkill,
		DecideArmsSkill,
		DetailResultStatus,
		DetailResultArmsSkill,
	}
	
	//==========================================================
	// メンバ変数

	private readonly Color32 color_title = new Color32( 205, 130, 65, 255 );

	/// <summary>
	/// Null before load_object_callback and after Hide, so methods that use it without a check must
	/// only run while the menu is built.
	/// </summary>
	private ArmsCreateMenu ui_menu = null;
	/// <summary>
	/// Holds the loaded prefab holder until Hide releases it.
	/// </summary>
	private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();
	private UIState current_state = UIState.None;
	/// <summary>
	/// True from start_initialize until load_object_callback finishes; Update reads it to leave
	/// WaitInitialize.
	/// </summary>
	private bool is_wait_initialize = false;
	/// <summary>
	/// Invoked at the end of Hide, after all teardown, whichever path closed the menu.
	/// </summary>
	private ForgeManager.CallbackClose callback_close = null;

	private InventoryItemParameter[] array_all_recipe = null;	// レシピの配列
	/// <summary>
	/// Set only by on_change_category; on_change_sort sorts this array again, so a sort change
	/// keeps the current category filter.
	/// </summary>
	private InventoryItemParameter[] array_filtering_recipe = null;	// フィルタリング後の配列
	private InventoryItemParameter recipe_data_selected = null;			// 選択されたレシピ
	private ArmsCraftMaster master_selected = null;				// 選択されたマスタ情報
	/// <summary>
	/// Captured in request_craft before the request goes out; result windows compute the
	/// after-craft figure as this value minus the recipe's Money.
	/// </summary>
	private long before_craft_credit = 0;							// クラフト前のフェンリルクレジット
	/// <summary>
	/// Kept so LostMaterial can list the server's lost material IDs and to_show_next_bonus_arms can
	/// check which great-success kind was returned.
	/// </summary>
	private Geo.Common.Packet.ArmsCraftRes response_result = null;	// クラフト結果
	/// <summary>
	/// Built from the server's NewItem, or later from the skill-select reply; success, status and
	/// skill windows return to WaitSelectRecipe when it is null.
	/// </summary>
	private InventoryItemParameter craft_item_param = null;			// クラフトしたアイテムのパラメータ
	/// <summary>
	/// Bonus skills from the recipe's great-success list that the crafted item actually carries;
	/// index_show_bonus_arms_skill walks it one entry per name-and-detail window pair.
	/// </summary>
	private EquipSkill[] a_earn_bonus_arms_skill = null;			// 獲得した特異点武器効果
	private int index_show_bonus_arms_skill = 0;					// 表示している特異点武器効果

	/// <summary>
	/// Holds the caller's list object itself, not a copy, so when reset_wait_recipe_select removes
	/// entries the caller's list shrinks as well.
	/// </summary>
	private List<InventoryItemParameter> list_unfinish_arms = null;		// 別画面で使われる予定だった恩恵付き武器

	//==========================================================
	// IWindow

	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.ArmsCraftMenu;
		}
	}

	public bool IsEnableControll
	{
		get
		{
			// Input is accepted only once the menu is fully built; during the fade and the prefab
			// load this stays false.
			return ( current_state == UIState.Show );
		}
	}

	public void OnEscape()
	{
		se_cancel();
		this.Hide();
	}

	//==========================================================
	// ArmsCraftManager

	/// <summary>
	/// 武具クラフトメニューが開いているか
	/// </summary>
	public bool IsOpenMenu
	{
		get
		{
			// Any state after AwakeMenu counts as open, including the fade and load steps before
			// the UI exists.
			return ( current_state != UIState.None );
		}
	}

	/// <summary>
	/// 初期化が終了しているか
	/// </summary>
	public bool IsEndInit
	{
		// Set true in initialize_ui once the prefab is instantiated and its texts and callbacks
		// are wired.
		get;
		set;
	}

	/// <summary>
	/// 武具クラフト（チュートリアル用）か
	/// </summary>
	public bool IsCraftTutorial
	{
		// Must be set before load_object_callback runs for the recipe list to shrink to the
		// tutorial recipe; handlers also read it to fire tutorial events 1 to 4.
		get;
		set;
	}

	/// <summary>
	/// Clears only the per-craft state; the recipe arrays, callback_close and list_unfinish_arms
	/// survive, so another craft can start without reloading.
	/// </summary>
	private void reset_parameter()
	{
		this.recipe_data_selected = null;
		this.master_selected = null;
		this.before_craft_credit = 0;
		this.response_result = null;
		this.craft_item_param = null;
		this.a_earn_bonus_arms_skill = null;
		this.index_show_bonus_arms_skill = 0;
	}

	/// <summary>
	/// Returns the screen to having no selection, so no detail from an item of the previous list
	/// stays visible after a list rebuild.
	/// </summary>
	private void reset_ui()
	{
		this.ui_menu.SetActiveDetail( false );
		this.ui_menu.SetDetailItem( null );
		this.ui_menu.SetButtonActive( ArmsCreateMenu.ButtonType.Decide, false );
		this.ui_menu.SetButtonActive( ArmsCreateMenu.ButtonType.Preview, false );
		this.ui_menu.ResetSelectItemScroll();
	}

	/// <summary>
	/// 武具クラフトメニュー生成
	/// </summary>
	/// <param name="_callback_close"></param>
	public void AwakeMenu( ForgeManager.CallbackClose _callback_close )
	{
		// A second call in any non-None state is ignored, so callback_close from the first call is
		// kept.
		if ( current_state != UIState.None ) {
			return;
		}
		this.callback_close = _callback_close;
		this.current_state = UIState.WaitFade;

		// Registration happens at once, but IsEnableControll stays false until Update reaches
		// Show.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
		this.reset_parameter();
		// Update polls isAwakeLoad in WaitFade and starts initialization once it turns true.
		SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
	}

	/// <summary>
	/// 武具クラフトを閉じる
	/// </summary>
	public void Hide()
	{
		// Repeated calls do nothing, so callback_close fires at most once per opening.
		if ( current_state == UIState.None ) {
			return;
		}

		if ( this.ui_menu != null ) {
			this.ui_menu.DestroyUI();
			this.ui_menu = null;
		}
		// State goes to None before the window closes and the callback runs, so IsOpenMenu already
		// reads false inside callback_close and an AwakeMenu from there is accepted.
		this.current_state = UIState.None;
		Singleton<WindowFocusManager>.Instance.CloseWindow( this );

		// Removes the inventory listener added in load_object_callback so later inventory
		// refreshes no longer rebuild this menu.
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent( new InventoryCommManager.CallbackInventoryReqEnd( this.on_update_inventory ) );
		this.resource_holder_manager.Release();
		// Turns back on the camera rendering that load_object_callback switched off while the menu
		// is shown.
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable( true );
		if ( this.callback_close != null ) {
			this.callback_close();
		}
	}

	//==========================================================
	// MonoBehaviour

	/// <summary>
	/// 毎フレーム更新処理
	/// </summary>
	public void Update()
	{
		switch( this.current_state ) {

		case UIState.None:
		{
		}	break;

		case UIState.WaitFade:
		{
			if ( SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad ) {
				this.current_state = UIState.WaitInitialize;
				// The state changes before start_initialize, so later Update calls wait in
				// WaitInitialize instead of starting initialization again.
				this.start_initialize();
			}
		}	break;

		case UIState.WaitInitialize:
		{
			// is_wait_initialize is set true when initialization starts and false when loading
			// ends, so this check waits for the prefab to load.
			if ( !this.is_wait_initialize ) {
				this.current_state = UIState.Show;
			}
		}	break;

		case UIState.Show:
		{
			if ( this.ui_menu != null ) {
				this.ui_menu.Update();
			}
		}	break;
		}
	}
	/// <summary>
	/// 連続クラフトするアイテムが入ったリストを持つ
	/// </summary>
	/// <param name="_list_unfinish_arms">The list_unfinish_arms.</param>
	public void SetUnfinishedArms( System.Collections.Generic.List<InventoryItemParameter> _list_unfinish_arms ) {
		// A null or empty list is ignored, leaving any earlier list in place.
		if( _list_unfinish_arms == null || _list_unfinish_arms.Count == 0 ) {
			return;
		}
		list_unfinish_arms = _list_unfinish_arms;
	}

	/// <summary>
	/// 初期化開始
	/// </summary>
	private void start_initialize()
	{
		// Set before any request so Update stays in WaitInitialize until load_object_callback
		// clears it.
		this.is_wait_initialize = true;

		// 持ち物リストを生成
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent( new InventoryCommManager.CallbackInventoryReqEnd( this.on_inventry_update_initialize ) );
		bool is_ok_data = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty( false );
		// On a false return the handler is removed again and the prefab load starts at once, so
		// both paths end in load_object_callback.
		if (is_ok_data == false) {
			SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent( new InventoryCommManager.CallbackInventoryReqEnd( this.on_inventry_update_initialize ) );

			Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, this.load_object_callback, ResourceManager.ResourceLocation.Auto );
		}
	}

	/// <summary>
	/// 持ち物リストID取得完了通知
	/// </summary>
	private void on_inventry_update_initialize()
	{
		// Removes itself first so later inventory refreshes do not start another prefab load.
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent( new InventoryCommManager.CallbackInventoryReqEnd( this.on_inventry_update_initialize ) );
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, 0, this.load_object_callback, ResourceManager.ResourceLocation.Auto );
	}

	/// <summary>
	/// ロード完了・初期化処理開始
	/// </summary>
	/// <param name="_load_object"></param>
	/// <param name="_kickback_id"></param>
	private void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		GameObject load_object = ResourceHolder.GetResource<GameObject>(_load_object);
		// A null resource leaves is_wait_initialize true, so Update stays in WaitInitialize and
		// the loading screen is not faded out.
		if ( null == load_object ) {
			return;
		}
		this.resource_holder_manager.Add( _load_object );
		// The recipe array is read from master data again on every load.
		this.array_all_recipe = MasterDataManager.armsCraftMasterManager.GetArrayArmsCraftMaster();
		// Tutorial mode keeps a single recipe: the loop checks every entry and keeps the last one
		// whose masterID equals MASTER_ID_CRAFT_TUTORIAL.
		if (IsCraftTutorial) {
			InventoryItemParameter param = null;
			for (int i = 0; i < this.array_all_recipe.Length; i++) {
				if(this.array_all_recipe[i].masterID == MASTER_ID_CRAFT_TUTORIAL) {
					param = this.array_all_recipe[i];
				}
			}
			this.array_all_recipe = new InventoryItemParameter[1];
			this.array_all_recipe[0] = param;
		}

		// Enough-material flags are computed here before the UI exists, and again on every
		// inventory refresh through on_update_inventory.
		this.update_check_enough_material();
		this.initialize_ui( load_object );
		// SetTaldavexCredit does nothing without ui_menu, so it has to run after initialize_ui.
		this.SetTaldavexCredit();
		// The refresh listener is added only after ui_menu exists, because on_update_inventory
		// rebuilds the list through ui_menu.
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent( new InventoryCommManager.CallbackInventoryReqEnd( this.on_update_inventory ) );
		this.is_wait_initialize = false;
		// Clearing is_wait_initialize lets the next Update reach Show; change_craft_state then
		// either asks for an inventory refresh or resets the selection directly.
		this.change_craft_state( CraftState.WaitSelectRecipe );
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable( false );
		// The loading screen shown by AwakeMenu fades out only here, once the UI is ready.
		SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_VO_FORGE_CRAFT );
	}

	/// <summary>
	/// クラフトレシピの足りている素材を判定
	/// </summary>
	private void update_check_enough_material()
	{
		// Each recipe is first marked enough and then set false at its first short material, so a
		// recipe that was short before is cleared again once stock arrives. Amounts are Bag plus
		// Garage: needing 5 with 3 in the Bag and 1 in the Garage gives 4, which is short.
		for ( int i = 0; i < this.array_all_recipe.Length; ++i ) {
			this.array_all_recipe[i].OverwriteEnoughMaterial( true );
			ArmsCraftMaster master = this.array_all_recipe[i].craftMaster;
			for ( int j = 0; j < master.arrayRecipeMaterial.Length; ++j ) {
				RecipeMaterial material = master.arrayRecipeMaterial[j];
				int have_amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( GameParameter.InventoryType.Bag, material.masterID );
				have_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( GameParameter.InventoryType.Garage, material.masterID );
				if ( material.needAmount > have_amount ) {
					this.array_all_recipe[i].OverwriteEnoughMaterial( false );
					break;
				}
			}
		}
	}

	/// <summary>
	/// UI情報初期化
	/// </summary>
	private void initialize_ui( GameObject _prefab )
	{
		GameObject obj_ui = GameObject.Instantiate( _prefab ) as GameObject;
		ArmsCreateMenuUI menu_ui = obj_ui.GetComponent<ArmsCreateMenuUI>();
		// Category and sort changes from the menu call back into on_change_category and
		// on_change_sort, which rebuild the scroll list from array_all_recipe.
		this.ui_menu = new ArmsCreateMenu( menu_ui, this.on_change_category, this.on_change_sort );
		this.ui_menu.Initialize( ArmsGradeUpDetail.DetailType.Recipe, ItemDetailShowType.ForgeDefault, ItemListType.ShopBuyMenu, ItemListType.ItemAmount );
		this.ui_menu.SetCloseCallback( this.on_close_button );
		this.ui_menu.SetCallbackSelectItemScroll( this.on_select_craft_recipe );
		this.ui_menu.SetTitleText( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsCraft ), color_title );	// 武具クラフト
		this.ui_menu.SetDetailTabButtonText( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.NeedMaterial ) );	// 必要素材
		this.ui_menu.SetButtonText( ArmsCreateMenu.ButtonType.Preview, Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Preview ) );	// 武具を見る
		this.ui_menu.SetButtonText( ArmsCreateMenu.ButtonType.Decide, Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsCraft ) );
		this.IsEndInit = true;
	}

	/// <summary>
	/// フェンリルクレジットを再設定
	/// </summary>
	public void SetTaldavexCredit()
	{
		// Callable from outside at any time; before the UI is built it does nothing.
		if ( this.ui_menu == null ) {
			return;
		}
		this.ui_menu.SetCurrentFc( SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit );
	}
	/// <summary>
	/// カテゴリとソートのボタンをグレーアウトにする
	/// </summary>
	public  void SetButtonGrayOutCategoryAndSort()
	{
		// ui_menu is not checked here, so callers have to wait until the menu is built, for
		// example by checking IsEndInit.
		this.ui_menu.SetButtonGrayOutCategoryAndSort();
	}
	/// <summary>
	/// 戻るボタンをグレーアウトにする
	/// </summary>
	public void SetButtonGrayOutExit()
	{
		// Like the category greyout, this needs the menu to be built first.
		this.ui_menu.SetButtonGrayOutExit ();
	}
	/// <summary>
	/// レシピ選択
	/// </summary>
	/// <param name="_parameter"></param>
	private void on_select_craft_recipe( InventoryItemParameter _parameter )
	{
		if ( _parameter == null ) {
			return;
		}
		if (IsCraftTutorial) {
			// Tutorial event 1 fires when a recipe is picked; events 2 to 4 follow at Decide, at
			// craft confirmation and at the final close.
			SingletonMonoBehaviour<TutorialManager>.Instance.OnEventId( 1 );
		}
		this.recipe_data_selected = _parameter;
		this.ui_menu.SetActiveDetail( true );
		this.ui_menu.SetDetailItem( _parameter );

		// Without a craft master no material or credit check runs and the Decide button is left as
		// it was.
		this.master_selected = _parameter.craftMaster;
		if ( this.master_selected == null ) {
			return;
		}

		// Unlike update_check_enough_material this loop does not stop at the first short material,
		// because every have_amount is passed to SetCraftRecipe for display.
		bool can_craft = true;
		int[] have_amounts = new int[ this.master_selected.arrayRecipeMaterial.Length ];
		for ( int i = 0; i < this.master_selected.arrayRecipeMaterial.Length; ++i ) {
			int material_id = this.master_selected.arrayRecipeMaterial[i].masterID;
			int have_amount = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( GameParameter.InventoryType.Bag, material_id );
			have_amount += SingletonDeletable<InventoryDataManager>.Instance.GetInventoryHasAmount( GameParameter.InventoryType.Garage, material_id );
			have_amounts[i] = have_amount;
			if ( this.master_selected.arrayRecipeMaterial[i].needAmount > have_amount ) {
				can_craft = false;
			}
		}
		this.ui_menu.SetCraftRecipe( master_selected.arrayRecipeMaterial, have_amounts, master_selected.SuccessRate, _parameter.showTaldavexCredit );
		// Decide is made visible for every recipe that has a master; whether it also gets a
		// handler depends on the credit and material checks below.
		this.ui_menu.SetButtonActive( ArmsCreateMenu.ButtonType.Decide, true );

		// The credit check uses showTaldavexCredit, the figure shown to the player. Result screens
		// subtract master_selected.Money instead.
		bool enough_credit = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit >= _parameter.showTaldavexCredit;
		if( enough_credit && can_craft ) {
			this.ui_menu.SetButtonCallback( ArmsCreateMenu.ButtonType.Decide, on_select_decide_button, 0 );
		} else {
			this.ui_menu.SetButtonDeactive( ArmsCreateMenu.ButtonType.Decide );
		}
	}

	/// <summary>
	/// 武具クラフトボタン押下
	/// </summary>
	/// <param name="_kickback"></param>
	private void on_select_decide_button( int _kickback )
	{
		this.ui_menu.SetButtonCallback( ArmsCreateMenu.ButtonType.Decide, on_select_decide_button, 0 );
		se_enter();
		if ( this.recipe_data_selected == null ) {
			return;
		}
		// The full-inventory warning appears only when both Bag and Garage are full; with room in
		// either, the flow moves on to the confirmation window.
		if (SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(GameParameter.InventoryType.Bag) &&
			SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory(GameParameter.InventoryType.Garage)) {
			ParamMessageBox paramMessageBox = new ParamMessageBox ();
			paramMessageBox.AddButtonParamater (Singleton<TextDataManager>.Instance.GetChoiceText (ChoiceTextID.Close), true, this.on_select_warning_message, true);
			paramMessageBox.SetParameters (MessageBoxType.Selections1, Singleton<TextDataManager>.Instance.GetMenuTextData (MenuTextID.EmptyInventory), true, ParamMessageBox.AlphaStrength.MIDDLE, TextAnchor.MiddleCenter);
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox(paramMessageBox);
		} else {
			this.change_craft_state( CraftState.ConfirmCraft );
		}
		// Tutorial event 2 fires on both branches, including when the warning is shown.
		if (IsCraftTutorial) {
			SingletonMonoBehaviour<TutorialManager>.Instance.OnEventId( 2 );
		}
	}

	/// <summary>
	/// 警告メッセージOK選択時
	/// </summary>
	private void on_select_warning_message()
	{
		se_enter();
		// Going back to WaitSelectRecipe refreshes the inventory and clears the selection, so the
		// player has to pick a recipe again.
		this.change_craft_state (CraftState.WaitSelectRecipe);
	}

	/// <summary>
	/// 武具プレビューボタン押下
	/// </summary>
	/// <param name="_kickback"></param>
	private void on_select_preview_button( int _kickback )
	{
		this.ui_menu.SetButtonCallback( ArmsCreateMenu.ButtonType.Preview, on_select_preview_button, 0 );
		se_enter();
	}

	/// <summary>
	/// カテゴリー切り替え
	/// </summary>
	private void on_change_category()
	{
		// Filtering always starts from the full recipe array; the filtered result is kept for
		// on_change_sort and only the sorted result goes to the scroll list.
		this.array_filtering_recipe = this.ui_menu.ExecuteFiltering( this.array_all_recipe );
		InventoryItemParameter[] array_sort_recipe =  this.ui_menu.ExecuteSort( this.array_filtering_recipe );
		this.ui_menu.SetItemScroll( array_sort_recipe, true, false );
		this.reset_ui();
	}

	/// <summary>
	/// ソート切り替え
	/// </summary>
	private void on_change_sort()
	{
		// Uses array_filtering_recipe from the last on_change_category call, so the category
		// filter carries over to the new sort.
		InventoryItemParameter[] array_sort_recipe =  this.ui_menu.ExecuteSort( this.array_filtering_recipe );
		this.ui_menu.SetItemScroll( array_sort_recipe, true, false );
		this.reset_ui();
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	private void on_close_button()
	{
		se_cancel();
		this.Hide();
	}

	/// <summary>
	/// キャンセルをならす
	/// </summary>
	private void se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_CANCEL1 );
	}

	/// <summary>
	/// 決定をならす
	/// </summary>
	private void se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}

	/// <summary>
	/// 持ち物情報更新通知
	/// </summary>
	private void on_update_inventory()
	{
		// Runs at the end of each inventory request while the menu is loaded: flags are
		// recomputed, the list is rebuilt with the current category and sort, and the craft state
		// goes back to recipe selection.
		update_check_enough_material();
		this.on_change_category();
		this.change_craft_state( CraftState.WaitSelectRecipe );
	}

	/// <summary>
	/// クラフトの状態変更
	/// </summary>
	/// <param name="_state"></param>
	private void change_craft_state( CraftState _state )
	{
		switch ( _state ) {

		case CraftState.WaitSelectRecipe:
		{
			// Only a false return resets the selection here; on a true return the reset waits for
			// the inventory end event, which reaches on_update_inventory and comes back to this
			// case.
			bool is_ok_data = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty( true );
			if (is_ok_data == false) {
				this.reset_wait_recipe_select();
			}
		}	break;

		case CraftState.ConfirmCraft:
		{
			// Every state except WaitSelectRecipe dims the menu behind the window; the dimming is
			// lifted only in reset_wait_recipe_select when no unfinished arms are pending.
			this.ui_menu.SetVisibleBackFade( true );
			this.show_confirm_craft();
		}	break;
		
		case CraftState.ConfirmUseOrb:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_use_virtual_money();
		}	break;

		case CraftState.ResultFailed:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_resullt_failed();
		}	break;

		case CraftState.LostMaterial:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_lost_material();
		}	break;

		case CraftState.ResultSuccess:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_resullt_succcess();
		}	break;

		case CraftState.GreatSuccessCutIn:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_great_success_cut_in();
		}	break;

		case CraftState.ResultGreatSuccess:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_resullt_great_succcess();
		}	break;

		case CraftState.ShowBonusArmsSkill:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_bonus_arms_skill();
		}	break;
		
		case CraftState.DetailBonusArmsSkill:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_detail_arms_skill();
		}	break;
		
		case CraftState.SelectArmsSkill:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_select_arms_skill();
		}	break;

		case CraftState.DecideArmsSkill:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_decide_arms_skill();
		}	break;

		case CraftState.DetailResultStatus:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_resullt_status();
		}	break;

		case CraftState.DetailResultArmsSkill:
		{
			this.ui_menu.SetVisibleBackFade( true );
			this.show_result_arms_skill();
		}	break;
		}
	}

	/// <summary>
	/// 次のレシピ待ちへ戻る
	/// </summary>
	private void reset_wait_recipe_select()
	{
		// Per-craft fields and the selection UI are cleared first, then any pending weapon in
		// list_unfinish_arms is handled before the list is usable again.
		this.reset_parameter();
		this.reset_ui();
		// アームスキル選択途中の武具があれば続きを行う
		if(list_unfinish_arms != null && list_unfinish_arms.Count > 0 ) {
			// Takes the first pending weapon and removes it, so each pass handles one weapon and
			// the next starts after that weapon's chain ends back in WaitSelectRecipe.
			// master_selected is null on this path, and the skill and status windows do not need
			// it.
			this.craft_item_param = list_unfinish_arms[0];
			list_unfinish_arms.Remove( craft_item_param );
			//アームスキル選択状態へ移行
			this.change_craft_state( CraftState.SelectArmsSkill );
			return ;
		}

		// The back fade is removed only when no pending weapon is left.
		this.ui_menu.SetVisibleBackFade( false );
	}

	/// <summary>
	/// クラフト確認表示
	/// </summary>
	private void show_confirm_craft()
	{
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No ), select_confirm_craft_no, true );
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), select_confirm_craft_yes, false );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ConfirmCraft ) );	// 武具クラフト
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftResult ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ConfirmCraft );	// 武具クラフト確認の表示
		param.SetItemParameter( recipe_data_selected );
		// The success rate is a fraction shown as a floored percent: 0.755 becomes 75.5, then 75,
		// shown as 75 followed by the percent symbol.
		int percent = Mathf.FloorToInt( master_selected.SuccessRate * 100 );
		// Shows current credit and the recipe's showTaldavexCredit as the cost, while the result
		// windows later subtract master_selected.Money.
		param.SetText( SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString(), recipe_data_selected.showTaldavexCredit.ToString(),
			string.Format( "{0}{1}", percent, Singleton<TextDataManager>.Instance.GetSymbolText( SymbolTextID.Percent ) ) );

		param.SetCaptionAndButtonWindowParameter( window_param );
		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 値段確認用の確定ボタンをグレーアウトにする
	/// </summary>
	/// <param name="_index">Index.</param>
	public void SetGrayOutWindowButtonConfirmCraft( int _index )
	{
		// Greys out a button of the current forge window by index; ui_menu is not null-checked, so
		// the menu must be built.
		this.ui_menu.WindowDeactiveButton ( _index );
	}

	/// <summary>
	/// 確定ボタン選択
	/// </summary>
	private void select_confirm_craft_yes()
	{
		se_enter();
		if ( this.master_selected == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}
		if (IsCraftTutorial) {
			// In tutorial mode the checkpoint is sent before the craft request, whatever the craft
			// result turns out to be.
			Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs( GameParameter.TutorialCheckPoint.CompleteArmsCraft );
			SingletonMonoBehaviour<TutorialManager>.Instance.OnEventId( 3 );
		}
		// This path always passes false, so no virtual money is used.
		this.request_craft( false );
	}

	/// <summary>
	/// キャンセルボタン選択
	/// </summary>
	private void select_confirm_craft_no()
	{
		se_cancel();
		this.change_craft_state( CraftState.WaitSelectRecipe );
	}

	/// <summary>
	/// 武具クラフト際の仮想通貨使用確認
	/// </summary>
	private void show_use_virtual_money()
	{
		if ( this.master_selected == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		// Both answers send the craft: Yes asks to use virtual money and No crafts without it;
		// neither returns to recipe selection.
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.ExecUse ), select_use_virtual_money_yes, false );
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.CancelUse ), select_use_virtual_money_no, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftUseVirtualMoney ) );
		window_param.SetLabel( Singleton<AccountManager>.Instance.virtualMoney.ToString(), CaptionAndButtonWindow.LabelType.Accounting );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.UseVirtualMoney );	// 仮想通貨使用確認の表示
		param.SetItemParameter( recipe_data_selected );
		param.SetVirtualMoneyUse( Singleton<AccountManager>.Instance.virtualMoney, 1, master_selected.SuccessRate, 1f );

		param.SetCaptionAndButtonWindowParameter( window_param );
		this.ui_menu.ShowForgeWindow( param );
	}
	
	/// <summary>
	/// 　はいボタン選択
	/// </summary>
	private void select_use_virtual_money_yes()
	{
		se_enter();
		this.request_craft( true );
	}
	
	/// <summary>
	/// いいえボタン選択
	/// </summary>
	private void select_use_virtual_money_no()
	{
		se_enter();
		this.request_craft( false );
	}
	
	/// <summary>
	/// クラフト結果（失敗）を表示
	/// </summary>
	private void show_resullt_failed()
	{
		// The failure chain needs the server reply for LostMaterial and master_selected for the
		// cost; if either is missing it drops back to recipe selection.
		if ( this.master_selected == null || this.response_result == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_VO_FORGE_FAILED );
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_result_failed_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftFailed ) );	// 武具クラフト
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResultFailed ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.MoneyEnd );	// 武具クラフト結果（失敗）の表示
		param.SetItemParameter( this.master_selected.itemParameter );
		param.SetCaptionAndButtonWindowParameter( window_param );
		// The after figure is computed here: a before value of 10000 and a Money of 1500 give
		// 8500.
		param.SetText( this.before_craft_credit.ToString(), this.master_selected.Money.ToString(), ( this.before_craft_credit - this.master_selected.Money ).ToString() );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 失敗確定ボタン選択
	/// </summary>
	private void select_result_failed_next()
	{
		se_enter();
		this.change_craft_state( CraftState.LostMaterial );
	}

	/// <summary>
	/// 喪失素材を表示
	/// </summary>
	private void show_lost_material()
	{
		if ( this.master_selected == null || this.response_result == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close ), select_lost_material_end, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftFailed ) );	// 武具クラフト（失敗）
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.LostMaterial ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ItemAmount );	// 喪失した素材の表示
		// One entry per lost material ID from the server, with each amount taken from the recipe
		// master's GetAmount for that ID.
		InventoryItemParameter[] array_item_param = new InventoryItemParameter [ response_result.LostMaterialItemMasterIds.Length ];	// 消費した素材
		for ( int i = 0; i < array_item_param.Length; ++i ) {
			int material_id = response_result.LostMaterialItemMasterIds[ i ];
			array_item_param[ i ] = new InventoryItemParameter( 0, material_id, this.master_selected.GetAmount( material_id ) );
		}
		param.SetInventoryParams( array_item_param );
		param.SetCaptionAndButtonWindowParameter( window_param );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 喪失素材の確定ボタン選択
	/// </summary>
	private void select_lost_material_end()
	{
		se_enter();
		this.change_craft_state( CraftState.WaitSelectRecipe );
	}

	/// <summary>
	/// クラフト結果（成功）を表示
	/// </summary>
	private void show_resullt_succcess()
	{
		// Success windows need the crafted item; a reply without NewItem leaves craft_item_param
		// null and sends the flow back to recipe selection.
		if ( this.master_selected == null || this.craft_item_param == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_VO_FORGE_COMP1 );
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_result_success_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftSuccess ) );	// 武具クラフト
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResultSuccess ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.MoneyEnd );		// 武具クラフト結果（成功）の表示
		param.SetItemParameter( this.craft_item_param );
		param.SetCaptionAndButtonWindowParameter( window_param );
		param.SetText( this.before_craft_credit.ToString(), this.master_selected.Money.ToString(), (this.before_craft_credit - this.master_selected.Money ).ToString() );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 成功確定ボタン選択
	/// </summary>
	private void select_result_success_next()
	{
		se_enter();
		this.change_craft_state( CraftState.DetailResultStatus );	// クラフトした武具の性能の表示
	}
	
	/// <summary>
	/// GreatSuccess演出
	/// </summary>
	private void show_great_success_cut_in()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_VO_FORGE_CUT_IN );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_CUTIN );
		// The UI plays the cut-in and calls on_great_success_cut_in_end when it finishes, which
		// moves on to the great-success result window.
		ui_menu.ShowGreatSuccessCutIn( this.on_great_success_cut_in_end );
	}

	/// <summary>
	/// クラフト結果（Great Success）演出が終了
	/// </summary>
	private void on_great_success_cut_in_end()
	{
		this.change_craft_state( CraftState.ResultGreatSuccess );
	}

	/// <summary>
	/// クラフト結果（Great Success）を表示
	/// </summary>
	private void show_resullt_great_succcess()
	{
		if ( this.master_selected == null || this.craft_item_param == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_VO_FORGE_GREAT_SUCCESS );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_GREAT_SUCCESS );
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_result_great_success_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftGreatSuccess ) );	// 武具クラフト（Great Success）
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResultGreatSuccess ), CaptionAndButtonWindow.LabelType.Normal );	// Great Success

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.MoneyEnd );		// 武具クラフト結果（Great Success）の表示
		param.SetItemParameter( this.craft_item_param );
		param.SetCaptionAndButtonWindowParameter( window_param );
		param.SetText( this.before_craft_credit.ToString(), this.master_selected.Money.ToString(), (this.before_craft_credit - this.master_selected.Money ).ToString() );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// GreatSuccess確定ボタン選択
	/// </summary>
	private void select_result_great_success_next( )
	{
		se_enter();
		// The index restarts at 0 so the loop covers the whole bonus array;
		// to_show_next_bonus_arms then picks the bonus windows or the next step.
		this.index_show_bonus_arms_skill = 0;
		this.to_show_next_bonus_arms();
	}

	/// <summary>
	/// 獲得した特異点武器効果を表示
	/// </summary>
	private void show_bonus_arms_skill( )
	{
		// The range check ends the chain when the array is null or the index is past its end.
		if ( a_earn_bonus_arms_skill == null || a_earn_bonus_arms_skill.Length <= index_show_bonus_arms_skill ) {
			this.change_craft_state(  CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_bonus_arms_skill_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftGreatSuccess ) );	// 武具クラフト（Great Success）
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ResultGreatSuccess ), CaptionAndButtonWindow.LabelType.Normal );	// Great Success

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ShowBonusArmsName );	// 特異点武器効果獲得のお知らせを表示
		param.SetSingleArmsSkill( this.a_earn_bonus_arms_skill[index_show_bonus_arms_skill] );
		param.SetCaptionAndButtonWindowParameter( window_param );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 獲得した特異点武器効果表示からの確定ボタン選択
	/// </summary>
	private void select_bonus_arms_skill_next( )
	{
		se_enter();
		change_craft_state( CraftState.DetailBonusArmsSkill );
	}
	
	/// <summary>
	/// 獲得した特異点武器効果の詳細を表示
	/// </summary>
	private void show_detail_arms_skill( )
	{
		if ( a_earn_bonus_arms_skill == null || a_earn_bonus_arms_skill.Length <= index_show_bonus_arms_skill ) {
			this.change_craft_state(  CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_detail_arms_skill_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftGreatSuccess ) );	// 武具クラフト（Great Success）

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ShowDetailArmsSkill );	// 獲得した特異点武器効果の詳細を表示
		param.SetSingleArmsSkill( this.a_earn_bonus_arms_skill[index_show_bonus_arms_skill] );
		param.SetCaptionAndButtonWindowParameter( window_param );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 獲得した特異点武器効果の詳細表示からの確定ボタン選択
	/// </summary>
	private void select_detail_arms_skill_next()
	{
		se_enter();
		// Advancing after the detail window pairs each bonus skill with a name window and a detail
		// window: with two skills the index goes 0, 1, then 2, which equals the length and leaves
		// the loop.
		this.index_show_bonus_arms_skill ++;
		this.to_show_next_bonus_arms();
	}

	/// <summary>
	/// アームスキルの選択
	/// </summary>
	void show_select_arms_skill()
	{
		// Reached from to_show_next_bonus_arms, from select_decide_arms_skill_no or from
		// reset_wait_recipe_select for a pending weapon; only craft_item_param is needed.
		if ( this.craft_item_param == null ) {
			this.change_craft_state(  CraftState.WaitSelectRecipe );
			return;
		}
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_arms_skill_next, false );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CaptionGradeUpChoiceArmsSkill ) );	// 武器の強化効果

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.SelectArmsSkill );	// 恩恵の選択の表示
		param.SetItemParameter( this.craft_item_param );
		// Offers every arms skill of the item; the player's picks are read back from ui_menu as
		// indices.
		param.SetArmsSkills( this.craft_item_param.armsSkillCollection.armsSkills );
		param.SetCaptionAndButtonWindowParameter( window_param );
		this.ui_menu.ShowForgeWindow( param );
	}
	
	/// <summary>
	/// アームスキルの選択完了押下
	/// </summary>
	void select_arms_skill_next()
	{
		se_enter();
		change_craft_state( CraftState.DecideArmsSkill );
	}
	
	/// <summary>
	/// 選択されたアームスキル決定
	/// </summary>
	private void show_decide_arms_skill()
	{
		if ( this.craft_item_param == null ) {
			this.change_craft_state(  CraftState.WaitSelectRecipe );
			return;
		}

		// Indices come from the current UI selection; those for which GetArmsSkill returns null
		// are left out of the confirmation list, while the Yes handler sends the raw indices to
		// the server.
		int[] a_selected_index = this.ui_menu.GetSelectedArmsSkillIndex();
		List<EquipSkill> list_skill = new List<EquipSkill>();
		for ( int i = 0; i < a_selected_index.Length; ++i ) {
			EquipSkill skill = this.craft_item_param.armsSkillCollection.GetArmsSkill( a_selected_index[i] );
			if ( skill != null ) {
				list_skill.Add( skill );
			}
		}
		EquipSkill[] show_arms_skills = list_skill.ToArray();

		// 決定
		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.No ), select_decide_arms_skill_no, true );
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Yes ), select_decide_arms_skill_yes, false );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CaptionGradeUpArmsSkillDecide ) );	// これで武器に反映してよろしいですか？

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.JudgeArmsSkill );	// 選択したアームスキルの確認を表示
		param.SetItemParameter( this.craft_item_param );
		param.SetArmsSkills( show_arms_skills );
		param.SetCaptionAndButtonWindowParameter( window_param );

		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// 選択されたアームスキル決定開始
	/// </summary>
	private void select_decide_arms_skill_yes()
	{
		se_enter();
		if ( this.craft_item_param == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}
		// The loading overlay stays up until callback_res_arms_skill_Select hides it.
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsSkillSelect( this.craft_item_param.uniqueID, this.ui_menu.GetSelectedArmsSkillIndex(), this.callback_res_arms_skill_Select );
	}

	/// <summary>
	/// 選択されたアームスキル決定キャンセル
	/// </summary>
	private void select_decide_arms_skill_no()
	{
		se_cancel();
		// Going back reopens the selection window instead of leaving the chain.
		change_craft_state( CraftState.SelectArmsSkill );
	}

	/// <summary>
	/// クラフトした武具の性能の表示
	/// </summary>
	private void show_resullt_status()
	{
		if ( this.craft_item_param == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Next ), select_result_status_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftedArms ) );	// クラフトした武具
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsStatus ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ShowArmsStatus );	// クラフトした武具の性能の表示
		param.SetItemParameter( this.craft_item_param );
		param.SetCaptionAndButtonWindowParameter( window_param );
		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// クラフトした武具の性能の確定ボタン選択
	/// </summary>
	private void select_result_status_next()
	{
		se_enter();
		this.change_craft_state( CraftState.DetailResultArmsSkill );
	}

	/// <summary>
	/// クラフトで獲得したアームスキルを表示
	/// </summary>
	private void show_result_arms_skill()
	{
		if ( this.craft_item_param == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		CaptionAndButtonWindowParameter window_param = new CaptionAndButtonWindowParameter();
		window_param.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( ChoiceTextID.Close ), select_result_arms_skill_next, true );
		window_param.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.CraftedArms ) );	// クラフトした武具
		window_param.SetLabel( Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsSkill ), CaptionAndButtonWindow.LabelType.Normal );

		ForgeWindowParameter param = new ForgeWindowParameter( ForgeWindow.ShowType.ShowArmsSkill );	// クラフトした武具のアームスキルの表示
		param.SetItemParameter( this.craft_item_param );
		param.SetCaptionAndButtonWindowParameter( window_param );
		this.ui_menu.ShowForgeWindow( param );
	}

	/// <summary>
	/// クラフトで獲得したアームスキルの終了時ボタン選択
	/// </summary>
	private void select_result_arms_skill_next()
	{
		se_enter();
		// In tutorial mode the final close only fires event 4 and returns, without resetting
		// fields or changing the craft state.
		if (IsCraftTutorial) {
			SingletonMonoBehaviour<TutorialManager>.Instance.OnEventId( 4 );
			return;
		}
		this.reset_parameter();
		this.change_craft_state( CraftState.WaitSelectRecipe );
	}

	/// <summary>
	/// クラフトの通信処理を開始
	/// </summary>
	/// <param name="_is_use_virtual_money"></param>
	private void request_craft( bool _is_use_virtual_money )
	{
		if ( this.master_selected == null ) {
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}
		// The balance is stored before the request because the result windows compute the
		// after-craft figure from it.
		this.before_craft_credit = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit; // 実行前のクレジットを保存しておく

		// SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_STRENG );
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		// response_callback gets the reply; the loading overlay shown above stays up until then.
		SingletonMonoBehaviour<ForgeCommManager>.Instance.RequestArmsCraftStart( this.master_selected.CraftRecipeId, _is_use_virtual_money, this.response_callback );
	}

	/// <summary>
	/// クラフトの通信結果
	/// </summary>
	/// <param name="_result"></param>
	/// <param name="_craft_res"></param>
	private void response_callback( ReqResTimeoutResult _result, ArmsCraftRes _craft_res )
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();

		// クラフト結果判明時点で持ち物情報を再取得という形で、アイテムの情報を更新する
		SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag( InventoryDirtyFlag.All );

		// A timeout, a missing body or any result code other than Success shows an error and
		// resets; the message joins the request outcome name with Code and the result code when a
		// body exists.
		if ( _result != ReqResTimeoutResult.Success || _craft_res == null || _craft_res.Result != ArmsCraftRes.ResultCode.Success ) {
			string error_message = _result.ToString();
			if ( _craft_res != null ) {
				error_message += _craft_res.Code + _craft_res.Result.ToString();
			}
			ItemMessageBox.ShowErrorMessage( error_message, null );
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		this.response_result = _craft_res;	// 通信結果を保存しておく
		// If NewItem is missing, craft_item_param stays null and the success windows fall back to
		// recipe selection.
		if ( this.response_result.NewItem != null ) {
			this.craft_item_param = new InventoryItemParameter( this.response_result.NewItem, this.response_result.InventoryType );
		}

		// An ItemResult not listed here leaves the craft state unchanged.
		switch ( this.response_result.ItemResult ) {
		case ArmsCraftRes.CraftItemResult.Failure:
			this.change_craft_state( CraftState.ResultFailed );			// 武具クラフト結果（失敗）「Next」
			break;
		case ArmsCraftRes.CraftItemResult.Success:
			this.change_craft_state( CraftState.ResultSuccess );		// 武具クラフト結果（成功）「Next」
			break;
		case ArmsCraftRes.CraftItemResult.GreatSuccess:
		case ArmsCraftRes.CraftItemResult.GreatSuccessWithSelectArmsSkill:
			// 獲得した特異点武器効果をボーナス情報に組み込む
			if ( this.master_selected != null && this.craft_item_param != null ) {
				int[] a_arms_skill_master_ids = this.master_selected.greatSuccessArmsSkillIds;
				List<EquipSkill> list_bonus = new List<EquipSkill>();
				for ( int i = 0; i < a_arms_skill_master_ids.Length; ++i ) {
					int arms_skill_id = a_arms_skill_master_ids[i];
					EquipSkill skill = this.craft_item_param.armsSkillCollection.GetEquipArmsSkill( arms_skill_id );
					if ( skill != null ) {
						list_bonus.Add( skill );
					}
				}
				this.a_earn_bonus_arms_skill = list_bonus.ToArray();
			}
			this.change_craft_state( CraftState.GreatSuccessCutIn );	// 「Great Success演出後」
			break;
		}
	}

	/// <summary>
	/// 選択されたアームスキルのサーバー反映コールバック
	/// </summary>
	/// <param name="_result"></param>
	/// <param name="_skill_select_res"></param>
	private void callback_res_arms_skill_Select(ReqResTimeoutResult _result, ArmsSkillSelectRes _skill_select_res)
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		
		// Any failure shows an error and drops back to recipe selection, leaving the pending skill
		// choice unsent.
		if ( _result != ReqResTimeoutResult.Success || _skill_select_res == null || _skill_select_res.Result != ArmsSkillSelectRes.ResultCode.SUCCESS ) {
			string error_message = _result.ToString();
			if ( _skill_select_res != null ) {
				error_message += _skill_select_res.Code + _skill_select_res.Result.ToString();
			}
			ItemMessageBox.ShowErrorMessage( error_message, null );
			this.change_craft_state( CraftState.WaitSelectRecipe );
			return;
		}

		// The server's updated item replaces the local one, so the status windows show the chosen
		// skills.
		this.craft_item_param = new InventoryItemParameter( _skill_select_res.Item, _skill_select_res.InventoryType );
		this.change_craft_state( CraftState.DetailResultStatus );	// クラフトした武具の性能の表示
	}

	/// <summary>
	/// 次の特異点武器効果が表示できるか判定。無ければ終了
	/// </summary>
	private void to_show_next_bonus_arms()
	{
		// Shows the next bonus skill while the index is in range; after the last one, a
		// GreatSuccessWithSelectArmsSkill result goes to skill selection and any other result goes
		// to the status windows.
		if ( a_earn_bonus_arms_skill != null && index_show_bonus_arms_skill < a_earn_bonus_arms_skill.Length ) {
			this.change_craft_state( CraftState.ShowBonusArmsSkill );		// 獲得した特異点武器効果を表示
		} else {
			if ( response_result != null && response_result.ItemResult == ArmsCraftRes.CraftItemResult.GreatSuccessWithSelectArmsSkill ) {
				change_craft_state( CraftState.SelectArmsSkill );			// ノーマルアイテムを特異点武器にした場合の、アームスキル選択表示
			} else {
				this.change_craft_state( CraftState.DetailResultStatus );	// クラフトした武具の性能の表示
			}
		}
	}
}
