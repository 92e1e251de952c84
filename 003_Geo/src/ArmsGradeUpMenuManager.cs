/*
 * Opens and runs the full-screen arms grade-up and craft menu as a deletable singleton. Show
 * records the requested type and starts a loading fade, and Update then drives a staged load
 * before handing control to ArmsGradeUpMenu each frame. Once the loading UI is awake,
 * load_fade_wait issues seven numbered requests (the menu prefab, the credit reply and five
 * windows) and keeps their IDs in list_load_object_ids. add_load_state removes each ID as it
 * completes, and init wires every window together only when none remain. After init, set_state
 * toggles input and the back fade per state, the list callbacks feed ArmsGradeUpMenu and the
 * detail panel, and Hide tears everything down and fires the close callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Garnorex.States;

/// <summary>
/// Show registers this with WindowFocusManager and finalize closes it; as an IWindow it reports
/// itself controllable only after loading has ended.
/// </summary>
public class ArmsGradeUpMenuManager : SingletonDeletable<ArmsGradeUpMenuManager>, IWindow
{
	/// <summary>
	/// Menu prefab path, loaded asynchronously under request ID 1 in load_fade_wait; its instance
	/// is renamed to PATH_ROOT in show.
	/// </summary>
	private const string PATH_GARAGE_PREFAB = "Prefabs/ArmsGradeUpMenu";
	/** ルート */
	public const string PATH_ROOT = "ArmsGradeUpMenu";
	/** 右上選択のパス */
	private const string PATH_ITEM_SELECT = "ItemList";
	/** 右下詳細のパス */
	private const string PATH_ITEM_DETAILS = "Details";
	/** フェードの色 */
	private const string PATH_BACK_FADE = "BackFade";
	/** バックアイコン画像のパス */
	private const string PATH_BAG_ICON = PATH_ITEM_SELECT + "/InventoryCount/image";
	/** フェンリルクレジット値のパス */
	private const string PATH_FC_TEXT = "HasFc/text_value";
	/** フェンリルクレジットラベルのパス */
	private const string PATH_FC_LABEL = "HasFc/text_label";
	/** カテゴリとソートのパス */
	private const string PATH_CATEGORY_SORT = "CategoryAndSort";
	/** 素体のパス */
	private const string PATH_ARMS_BASE = "ArmsBase";
	/** 素体のパス */
	private const string PATH_ARMS_GRADE_UP_BASE = PATH_ARMS_BASE + "/ArmsGradeUpBase";
	/** 素体テキストのパス */
	private const string PATH_ARMS_GRADE_UP_BASE_TEXT = PATH_ARMS_BASE + "/text_name";
	/** 決定時ウィンドウのパス */
	private const string PATH_WINDOW_SAVE = "WindowSaveObject";
	/** セーブ時ウィンドウのパス */
	private const string PATH_CAPTION_WINDOW = "CaptionWindowObject";
	/** パーツ選択のパス */
	private const string PATH_TARGET_SELECT = "TargetItemList";
	/** アームスの特徴ウィンドウのパス */
	private const string PATH_ARMS_SKILL = "ArmsSkillWindowHierarchy";

	/** The show scrollbar button count. */
	private const int SHOW_SCROLLBAR_BUTTON_COUNT = 4;

	/// <summary> 作成したオブジェクト </summary>
	private GameObject gobj_arms_grade_up_menu = null;
	/// <summary> UI: 強化メニュー統括部</summary>
	private ArmsGradeUpMenu grade_up_menu = null;
	/// <summary> UI: フルスクリーンウィンドウ </summary>
	private CommonFullScreenWindow full_screen_window = null;
	/// <summary> UI: アイテムのカテゴリとフィルター用ウィンドウ </summary>
	private ItemCategoryAndFilterWindow category_filter_window = null;
	/// <summary> UI: FC、倉庫の容量、設定、決定ボタン </summary>
	private ArmsGradeUpButtons menu_buttons = null;
	/// <summary> UI: 右下所持スクロールリスト </summary>
	private ItemSelect item_select = null;
	/// <summary> UI: 右下選択スクロールリスト </summary>
	private ItemSelect target_select = null;
	/** 詳細 */
	private ArmsGradeUpDetail detail = null;
	/** 詳細のゲームオブジェクト*/
	private GameObject gobj_detail = null;
	/// <summary> UI: 背景フェードフィルター </summary>
	private UIBackFadeFilter back_fade = null;
	/// <summary> 所持フェンリルクレジットのテキスト </summary>
	private UnityEngine.UI.Text text_has_taldavex_credit = null;
	/// <summary> UI: 注意ウィンドウのボタン テキストのみのウィンドウ</summary>
	private CaptionAndButtonWindow window = null;
	/// <summary> UI: アイテムフォージのウィンドウ</summary>
	private ForgeWindow forge_window = null;
	/// <summary> UI: アイテムソートのウィンドウ</summary>
	private ArmsSortWindow arms_sort_window = null;
	/// <summary> カテゴリとソートのオブジェクト </summary>
	private GameObject gobj_category_and_sort = null;
	/// <summary> 素体のオブジェクト </summary>
	private GameObject gobj_arms_base = null;
	/// <summary> 保存するオブジェクトのtransform </summary>
	private Transform transform_window_save = null;
	/// <summary> ロード待ちのIDリスト </summary>
	private List<int> list_load_object_ids = null;
	/// <summary> 通信 ロード成功確認用ID </summary>
	private int comm_kickback_id = 0;
	/// <summary> 現在のステータス </summary>
	private State state = State.Select;
	// 保存用
	/// <summary> 表示する内容のタイプ </summary>
	private ForgeManager.ForgeType req_show_type = ForgeManager.ForgeType.None;
	/// <summary> フォージのベースのボタン</summary>
	private ItemButton item_grade_up_base = null;
	/// <summary> インベントリリスト要求後の表示更新処理かどうか</summary>
	private bool is_dirty_inventory_connection = false;

	/// <summary> 閉じられた際に呼び出す </summary>
	private ForgeManager.CallbackClose callback_close;

	/// <summary> タグの色 </summary>
	public static readonly Color colorTitle = new Color32( 205,130,65,255);

	/// <summary> リソースを解放するクラスのリスト </summary>
	private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

	/// <summary> ステート </summary>
	private enum State
	{
		/// <summary>
		/// Normal browsing: set_state hides the back fade and re-enables the exit button, menu
		/// buttons, both lists and the detail panel.
		/// </summary>
		Select,
		/// <summary>
		/// Category, Popup and ArmsSkill share one case in set_state: the back fade is shown and
		/// every input behind it is disabled, so only the open window can be used.
		/// </summary>
		Category,
		Popup,
		ArmsSkill,
		/// <summary>
		/// set_state has no case for MessageBox, so entering it only records the state and leaves
		/// inputs as they were.
		/// </summary>
		MessageBox,
		/// <summary>
		/// Used while an inventory request from init is pending; entering it shows the loading UI,
		/// and the next set_state call hides it again.
		/// </summary>
		Connection,
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ArmsGradeUpMenuManager()
	{
		// on_finish_inventory_event ignores replies until the menu is shown and loaded; finalize
		// removes this handler.
		SingletonDeletable< InventoryCommManager >.Instance.AddInventoryReqEndEvent( on_finish_inventory_event );
	}

	/// <summary>
	/// ロードが終了したかどうか
	/// </summary>
	private bool is_load_end
	{
		get
		{
			// Null before load_fade_wait starts a load and again after finalize, so both cases
			// count as not loaded.
			if( null == list_load_object_ids ) {
				return false;
			}
			
			// True only once add_load_state has removed every requested ID.
			return list_load_object_ids.Count == 0;
		}
	}

	/// <summary>
	/// 現在表示しているオブジェクトの種類を返す
	/// </summary>
	public ForgeManager.ForgeType currentForgeType{ get ; private set ; }
	
	/// <summary>
	/// 表示されているかどうかを返す
	/// </summary>
	public bool isShow
	{
		get
		{
			// currentForgeType is set in show only after the prefab is instantiated, so this stays
			// false between Show and that callback, and Update keeps calling load_fade_wait
			// meanwhile.
			return( ForgeManager.ForgeType.None != currentForgeType );
		}
	}

	/// <summary>
	/// 関連リソースの解放
	/// </summary>
	public void PreDeleteInstance()
	{
		// Releases the resource holders gathered in load_object_callback, which hold the menu
		// prefab.
		resource_holder_manager.Release();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		// 倉庫全体のフルスクリーンウィンドウ作成
		full_screen_window.SetParentAndSiblingIndex( gobj_arms_grade_up_menu.transform , 0 );
		// The full-screen exit button closes the whole menu through Hide.
		full_screen_window.SetExitButtonResponse( Hide );
		
		//カテゴリーフィルターウィンドウ作成
		category_filter_window.SetParentAndSiblingIndex( gobj_arms_grade_up_menu.transform , 10 );
		// Starts hidden; ShowCategoryWindow and ShowFilterWindow open it later with
		// callback_category_filter_select.
		category_filter_window.HideImmediately();
		
		//決定等のボタン作成
		menu_buttons = new ArmsGradeUpButtons();
		// The buttons start with the window's current category and filter;
		// callback_category_filter_select keeps them in step afterward.
		menu_buttons.SetCategory( category_filter_window.selectCategory );
		menu_buttons.SetFilter( category_filter_window.selectFilter );
		// The Sort button opens the sort window through show_arms_visible_change and plays the
		// select sound.
		menu_buttons.SetCallback( () => {
			show_arms_visible_change();
			play_se_select();
		} , ArmsGradeUpButtons.ButtonType.Sort );

		// 所持詳細画面作成
		gobj_detail = FindChildObject( PATH_ITEM_DETAILS );
		detail = gobj_detail.GetComponent<ArmsGradeUpDetail>();
		gobj_detail.SetActive(false);
		detail.Initalize( gobj_detail , ItemDetailShowType.ForgeDefault );
		// Opening the arms skill window moves to ArmsSkill, which disables the menu behind it;
		// closing it returns to Select.
		detail.SetCallbackArmsSkill( () => {
			set_state( State.ArmsSkill );
		} , () => {
			set_state( State.Select );
		} );
		// Changing a lock refreshes the list through callback_lock_event, passing false to
		// RefreshItemList.
		detail.SetCallbackLock( callback_lock_event );
		
		detail.SetParentAndSiblingIndex( gobj_detail.transform , 2 );
		detail.SetButtonEnable(true);
		
		//アームスの特徴ウィンドウチェック
		var gobj_arms_skill = FindChildObject( PATH_ARMS_SKILL );
		// The skill window hierarchy is optional; when the prefab lacks it,
		// SetArmsSkillWindowHierarchy is not called.
		if( null != gobj_arms_skill ){
			detail.SetArmsSkillWindowHierarchy( gobj_arms_skill.transform );
		}
		
		// 選択リスト一覧
		GameObject gobj_item_select = FindChildObject( PATH_ITEM_SELECT );
		// Both lists use SHOW_SCROLLBAR_BUTTON_COUNT (4); this owned-item list reports picks to
		// callback_item_select, and the target list below uses the shop-buy layout and reports to
		// callback_target_select_event.
		item_select = new ItemSelect( gobj_item_select , SHOW_SCROLLBAR_BUTTON_COUNT , ItemListType.LockIcon );
		item_select.SetSelectEvent( callback_item_select );
		item_select.SetVisibleInventory( false );

		// 選択リスト一覧
		GameObject gobj_target_select = FindChildObject( PATH_TARGET_SELECT );
		target_select = new ItemSelect( gobj_target_select , SHOW_SCROLLBAR_BUTTON_COUNT , ItemListType.ShopBuyMenu );
		target_select.SetSelectEvent( callback_target_select_event );
		target_select.SetVisibleInventory( false );

		// 背景フェードフィルター
		GameObject gobj_back_fade = FindChildObject( PATH_BACK_FADE );
		back_fade = gobj_back_fade.GetComponent<UIBackFadeFilter>();
		// The back fade starts invisible without animation; set_state turns it on and off later.
		back_fade.SetVisibleImmediate( false );
		
		//確認ウィンドウ作成
		GameObject gobj_caption = FindChildObject( PATH_CAPTION_WINDOW );
		// This caption window is also handed to the forge and sort windows, so all three share one
		// prompt.
		window.SetParentAndSiblingIndex( gobj_caption.transform , 0 );
		window.HideImmediately();
		
		//決定時ウィンドウ作成
		transform_window_save = FindChildObject( PATH_WINDOW_SAVE ).transform;
		// The forge and sort windows share the save-window parent, and both start hidden.
		forge_window.SetParentAndSiblingIndex( transform_window_save , 0 );
		forge_window.SetCaptionAndButtonWindow( window );
		forge_window.HideImmediately();
		
		//ソート用ウィンドウの設定
		arms_sort_window.SetParentAndSiblingIndex( transform_window_save , 0 );
		arms_sort_window.HideImmediately();
		
		//フェンリルクレジット計算
		GameObject gobj_has_taldavex_credit = FindChildObject( PATH_FC_TEXT );
		// Kept for UIRefreshTaldavexCredit, which skips the update while this is null.
		text_has_taldavex_credit = gobj_has_taldavex_credit.GetComponent<UnityEngine.UI.Text>();
		
		//フェンリルクレジットの所持テキスト :所持
		GameObject gobj_has_fc_label = FindChildObject( PATH_FC_LABEL );
		gobj_has_fc_label.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.HasMoney );
		
		gobj_category_and_sort = FindChildObject( PATH_CATEGORY_SORT );
		gobj_arms_base = FindChildObject( PATH_ARMS_BASE );
		
		GameObject gobj_item_grade_up_base = FindChildObject( PATH_ARMS_GRADE_UP_BASE );
		// Button showing the chosen grade-up base item; it is passed to ArmsGradeUpMenu below.
		item_grade_up_base = new ItemButton( gobj_item_grade_up_base , ItemListType.IconAndName );
		
		GameObject gobj_text_grade_up_base = FindChildObject( PATH_ARMS_GRADE_UP_BASE_TEXT );
		gobj_text_grade_up_base.GetComponent<UnityEngine.UI.Text>().text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Base );
		
		// Runs after text_has_taldavex_credit is assigned, and the credit reply has already arrived
		// because it gates load completion.
		UIRefreshTaldavexCredit();
		// Must follow the assignments above, because set_state touches the back fade, the exit
		// button, the menu buttons, both lists and the detail panel.
		set_state( State.Select );

		//機能モジュール作成
		grade_up_menu = new ArmsGradeUpMenu( full_screen_window, menu_buttons, detail, item_select, target_select, item_grade_up_base, forge_window );
		grade_up_menu.Initalize();

		//入ってきたことを認知させるためにSE鳴らす
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_FORGE_GRADEUP);
		item_select.Init();
		is_dirty_inventory_connection = false;
		// A true result means an inventory request was issued: the flag routes its reply through
		// on_finish_inventory_event, which fills the list and leaves Connection; a false result
		// fills the list immediately.
		bool is_req = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty( true );
		if( is_req == true ){
			//データの更新要求
			is_dirty_inventory_connection = true;
			//フェードしていない場合はフェードさせる
			if( !SingletonMonoBehaviour<UIFadeManager>.Instance.IsFadeIn ){
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
			}
			set_state( State.Connection );
		}else{
			//カテゴリとフィルターに合わせたデータを表示する
			change_category_and_inventory_data(true);
		}
	}
	
	/// <summary>
	/// 選択リストの選択を外す
	/// </summary>
	public void InitSelectParameter()
	{
		// Passing null to both callbacks hides the detail panel, clears its item list and recipe,
		// and updates the menu buttons from each list's current selection.
		callback_item_select( null );
		callback_target_select_event( null );
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	private void finalize()
	{
		// Restores the camera renderer that add_load_state turned off when loading finished.
		SingletonMonoBehaviour< GameManager >.Instance.SetCameraRendererEnable( true );
		SingletonDeletable< InventoryCommManager >.Instance.DelInventoryReqEndEvent( on_finish_inventory_event );
		// 自身のオブジェクトを破棄
		UnityEngine.MonoBehaviour.Destroy( gobj_arms_grade_up_menu );
		// 参照先がなくなるのでヌルを代入
		item_select = null;

		// Resetting the type makes isShow false, so a later Show is accepted and Update returns to
		// load_fade_wait; clearing the ID list makes is_load_end false.
		currentForgeType = ForgeManager.ForgeType.None;
		list_load_object_ids = null;
		Singleton< WindowFocusManager >.Instance.CloseWindow( this );
	}

	/// <summary>
	/// ゲームオブジェクト検索
	/// </summary>
	/// <returns>見つけたゲームオブジェクト</returns>
	/// <param name="_path_from_garage_root">メニューの子からの相対パス</param>
	public GameObject FindChildObject( string _path_from_garage_root )
	{
		// Transform.Find takes a slash-separated path below the menu root, such as
		// ArmsBase/ArmsGradeUpBase, and gives null for a missing child.
		Transform transform_find = gobj_arms_grade_up_menu.transform.Find( _path_from_garage_root );

		if( null == transform_find ){
			return null;
		}
		
		return transform_find.gameObject;
	}

	/// <summary>
	/// ゲームオブジェクトの生成
	/// </summary>
	private void show( ForgeManager.ForgeType _show_type , GameObject _prefab , int _kickback_id )
	{
		if( null == _prefab ){
			return;
		}

		// Setting the type here makes isShow true, which moves Update from load_fade_wait on to
		// polling the credit reply.
		currentForgeType = _show_type;

		gobj_arms_grade_up_menu = GameObject.Instantiate< GameObject >( _prefab );
		gobj_arms_grade_up_menu.name = PATH_ROOT;
		// The root is registered as a full-screen menu, centred and scaled by the relative UI
		// scale before sibling order is realigned.
		SingletonMonoBehaviour< UIManager >.Instance.RegisterRootUIObject( UIIndex.FullScreenMenu , gobj_arms_grade_up_menu );

		gobj_arms_grade_up_menu.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition( AnchorHoriz.Center , AnchorVert.Center );
		gobj_arms_grade_up_menu.transform.localScale = new Vector2( UIManager.RelativeUIScale , UIManager.RelativeUIScale );

		SingletonMonoBehaviour< UIManager >.Instance.AlignmentSiblingUI();

		// Removed last, so if this completes the load, init already finds the instantiated root.
		add_load_state( _kickback_id );
	}
	
	/// <summary>
	/// アイテムプレファブ受取コールバック
	/// </summary>
	/// <param name="_load_object">Load object.</param>
	private void load_object_callback( ResourceHolder _load_object , int _kickback_id )
	{
		// If the resource is missing or not a GameObject, show is never called and ID 1 stays in
		// the pending list.
		GameObject gobj_prefab = ResourceHolder.GetResource<GameObject>( _load_object );
		if( null == gobj_prefab ){
			return;
		}

		// リソース領域の最後に追加
		resource_holder_manager.Add( _load_object );
		
		// ゲームオブジェクト作成
		show( req_show_type , gobj_prefab , _kickback_id );
	}

	/// <summary>
	/// ロード完了したかの追加
	/// </summary>
	/// <param name="_load_kick_back_id">Load kick back identifier.</param>
	private void add_load_state( int _load_kick_back_id )
	{
		// Does nothing when no load is in progress.
		if( null == list_load_object_ids ) {
			return;
		}
		
		// List.Remove ignores IDs that are not present, so a repeated call removes nothing.
		list_load_object_ids.Remove( _load_kick_back_id );
		
		// Example: with IDs 1 to 7 pending, only the call that removes the last remaining ID
		// reaches init, whatever the completion order.
		if( is_load_end ){
			// ロード用UIの削除
			SingletonMonoBehaviour< UILoadingManager >.Instance.HideWithFade();
			init();
			// Turns off the camera renderer behind the full-screen menu until finalize turns it
			// back on.
			SingletonMonoBehaviour< GameManager >.Instance.SetCameraRendererEnable( false );
		}
	}
	
	/// <summary>
	/// ステートの設定
	/// </summary>
	/// <param name="_state">State.</param>
	private void set_state( State _state )
	{
		// The check uses the state being left, so any change out of Connection hides the loading
		// UI; a change from Connection to Connection hides it and then shows it again.
		if( state == State.Connection ) {
			// ロード用UIの削除
			SingletonMonoBehaviour< UILoadingManager >.Instance.Hide();
		}

		switch( _state ){
		case State.Select:
			if( back_fade.isVisible ){
				back_fade.SetVisible( false );
			}
			full_screen_window.SetExitButtonEnable( true );
			menu_buttons.SetButtonsEnable( true );
			item_select.SetButtonEnable( true );
			target_select.SetButtonEnable( true );
			detail.SetButtonEnable( true );
			break;
		case State.Category:
		case State.Popup:
		case State.ArmsSkill:
			if( !back_fade.isVisible ){
				back_fade.SetVisible( true );
			}
			full_screen_window.SetExitButtonEnable( false );
			menu_buttons.SetButtonsEnable( false );
			item_select.SetButtonEnable( false );
			target_select.SetButtonEnable( false );
			detail.SetButtonEnable( false );
			break;
		case State.Connection:
			// ロード用UIの表示
			SingletonMonoBehaviour< UILoadingManager >.Instance.Show();
			break;
		}

		state = _state;
	}
	
	/// <summary>
	/// 表示オブジェクトの変更
	/// </summary>
	/// <param name="_state">State.</param>
	public void SetVisibleObject( ArmsGradeUpMenu.GradeUpSelectState _state )
	{
		// Picking the source shows the category and sort bar; picking the target shows the base
		// item display instead. Other values change nothing.
		switch( _state ){
		case ArmsGradeUpMenu.GradeUpSelectState.TargetFrom:
			gobj_category_and_sort.SetActive(true);
			gobj_arms_base.SetActive(false);
			break;
		case ArmsGradeUpMenu.GradeUpSelectState.TargetTo:
			gobj_category_and_sort.SetActive(false);
			gobj_arms_base.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// UIの表示
	/// </summary>
	public void Show( ForgeManager.ForgeType _show_type , ForgeManager.CallbackClose _callback_close )
	{
		// Only GradeUp and Craft are accepted; any other type returns without effect.
		switch( _show_type ){
		case ForgeManager.ForgeType.GradeUp:
		case ForgeManager.ForgeType.Craft:
			break;
		default:
			return;
		}

		// This guard relies on currentForgeType, which is set only when show instantiates the
		// prefab.
		if( ForgeManager.ForgeType.None != currentForgeType ){
			return;
		}
		
		//タイプの保存
		req_show_type = _show_type;
		callback_close = _callback_close;

		// Loading itself starts later in load_fade_wait, once the loading UI is awake.
		SingletonMonoBehaviour< UILoadingManager >.Instance.ShowWithFade();
		is_load_fade_wait = true;
		
		//ウィンドウログに追加
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/// <summary>
	/// ロードフェードウェイト状態
	/// </summary>
	bool is_load_fade_wait;
	/// <summary>
	/// ロードフェードウェイト処理
	/// </summary>
	private void load_fade_wait()
	{
		if( is_load_fade_wait == false ){
			return;
		}

		if( req_show_type == ForgeManager.ForgeType.None ){
			return;
		}
		
		// Requests start only after the loading UI reports it is awake.
		if( SingletonMonoBehaviour< UILoadingManager >.Instance.isAwakeLoad == false ){
			return;
		}

		// プレファブのロード
		int req_id = 0;
		// IDs run 1 to 7 in request order: prefab, credit reply, full-screen window, category
		// filter, caption window, forge window, sort window. Each ID is added before its request
		// starts, so an early callback always finds it.
		list_load_object_ids = new List<int>();
		list_load_object_ids.Add( ++req_id );
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>( PATH_GARAGE_PREFAB , req_id , load_object_callback );

		//コネクションリソース初期化
		list_load_object_ids.Add( ++req_id );
		// ID 2 has no callback of its own; update_load_state removes it once CreditManager reports
		// the reply received.
		comm_kickback_id = req_id;

		// Starts the credit request whose receipt update_load_state later polls.
		SingletonMonoBehaviour< CreditManager >.Instance.TaldavexCreditDataReq();// フェンリルクレジットの確認
		
		//ウィンドウ取得
		full_screen_window = new CommonFullScreenWindow();//フルスクリーンウィンドウ作成
		list_load_object_ids.Add( ++req_id );
		full_screen_window.CreateObjectAndInstantiateReq( add_load_state , req_id );
		category_filter_window = new ItemCategoryAndFilterWindow( ItemCategoryAndFilterType.AllArms, ItemCategoryAndFilterType.All, ItemCategoryAndFilterShowType.All );
		list_load_object_ids.Add( ++req_id );
		category_filter_window.CreateObjectAndInstantiateReq( add_load_state , req_id );
		
		window = new CaptionAndButtonWindow();
		list_load_object_ids.Add( ++req_id );
		window.CreateObjectAndInstantiateReq( add_load_state , req_id );

		list_load_object_ids.Add( ++req_id );
		forge_window = new ForgeWindow();
		forge_window.CreateObjectAndInstantiateReq( (int _kickback)=>{
			add_load_state( _kickback );
		} , req_id );

		arms_sort_window = new ArmsSortWindow();
		list_load_object_ids.Add( ++req_id );
		arms_sort_window.CreateObjectAndInstantiateReq( add_load_state , req_id );
		arms_sort_window.SetCaptionAndButtonWindow( window );
		
		// Cleared so later frames do not repeat the requests.
		is_load_fade_wait = false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		//ロード完了フェードまち
		if( isShow == false ){
			load_fade_wait();
			return;
		}
		
		//必要な材料データを受け取る
		if( is_load_end == false ){
			// Until every ID is removed, only the credit poll runs; the menu and windows are
			// updated only after init.
			update_load_state();
			return;
		}
		
		// Runs each frame in this order: menu logic, then the forge window, then the caption
		// window.
		grade_up_menu.Update();//強化メニューの更新
		forge_window.Update();//フォージ確認ウィンドウの更新
		window.Update();//フォーム確認ウィンドウの更新
	}
	
	/// <summary>
	/// ローディングの状態更新
	/// </summary>
	private void update_load_state()
	{
		// Polled every frame while loading; it cannot run before the prefab exists, because Update
		// reaches it only once isShow is true.
		if( SingletonMonoBehaviour< CreditManager >.Instance.isTaldavexCreditRequestRecieved == false ){
			return;
		}

		add_load_state( comm_kickback_id );
	}
	
	/// <summary>
	/// UIを隠す
	/// </summary>
	public void Hide()
	{
		// finalize runs before the close callback, so the callback already sees isShow as false.
		play_se_enter();
		this.finalize();
		if( callback_close != null ) {
			callback_close();
			// Cleared so the callback fires at most once per Show.
			callback_close = null;
		}
	}

	/// <summary>
	/// カテゴリーウィンドウ表示
	/// </summary>
	public void ShowCategoryWindow()
	{
		// Category and filter views share one window and one callback, which tells them apart by
		// categoryShowType.
		category_filter_window.ShowCategoryArmsWindow( callback_category_filter_select );
		set_state( State.Category );
	}
	
	/// <summary>
	/// フィルターウィンドウ表示
	/// </summary>
	public void ShowFilterWindow()
	{
		category_filter_window.ShowFilterWindow( callback_category_filter_select );
		set_state( State.Category );
	}

	/// <summary>
	/// カテゴリーフィルターウィンドウからコールバックを受け取る。
	/// </summary>
	/// <param name="_type">Type.</param>
	/// <param name="_is_changed">True.変わった</param>
	private void callback_category_filter_select( ItemCategoryAndFilterType _type , bool _is_changed )
	{
		// Returns to Select even when nothing changed, re-enabling the menu behind the window.
		set_state( State.Select );
		
		if( _is_changed == false ){
			return;
		}
		
		// The chosen value goes to the matching button, and the list is rebuilt with true passed
		// to RefreshItemList.
		if( category_filter_window.categoryShowType == ItemCategoryAndFilterShowType.CategoryArms ) {
			menu_buttons.SetCategory( _type );
			change_category_and_inventory_data( true );
		}else{
			menu_buttons.SetFilter( _type );
			change_category_and_inventory_data( true );
		}
	}

	/// <summary>
	/// 所持ボタンコールバック
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	private void callback_item_select( InventoryItemParameter _parameter )
	{
		// The detail panel is shown only for a non-null selection.
		bool visible = ( _parameter != null ) ? true : false;
		gobj_detail.SetActive(visible);
		
		// The buttons follow the list's current selection rather than the passed parameter.
		menu_buttons.ItemChangeButton( item_select.selectItemParameter );
		// An owned item is shown without a base; for a target, callback_target_select_event passes
		// grade_up_menu.baseParameter as the base.
		detail.SetDetail( _parameter , null );
		if( _parameter == null ) {
			detail.SetItemList( null , true , false );
		}
		else {
			//ここでグレードアップの場合左のItemListの内容を決めておく
			grade_up_menu.SetDetailTargetList( _parameter );
		}
	}
	
	/// <summary>
	/// 目標ボタンコールバック
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	private void callback_target_select_event( InventoryItemParameter _parameter )
	{
		bool visible = ( _parameter != null ) ? true : false;
		gobj_detail.SetActive(visible);

		menu_buttons.ItemChangeButton( target_select.selectItemParameter );
		detail.SetDetail( _parameter , grade_up_menu.baseParameter );
		if( _parameter == null ) {
			detail.SetRecipe( null , null );
		}
		else {
			// The recipe shown comes from the target's recipeId.
			grade_up_menu.SetRecipe( _parameter.recipeId );
		}
	}

	/// <summary>
	/// カテゴリーとフィルターに合わせたデータ取得
	/// </summary>
	private void change_category_and_inventory_data( bool _move_top )
	{
		// The flag is passed straight to RefreshItemList: callers pass true after category,
		// filter, sort or first inventory changes, and false after a lock change.
		grade_up_menu.RefreshItemList( _move_top );
	}
	
	/// <summary>
	/// InventoryItemParamterのリストをカテゴリーフィルター、ソートでコンバートする
	/// </summary>
	public InventoryItemParameter[] ConvertSortAndCategoryArray( InventoryItemParameter[] _array_parameter )
	{
		if( _array_parameter == null ){
			return null;
		}
		
		// カテゴリーフィルターを適応した内容に変更
		InventoryItemParameter[] convert_array = ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray( _array_parameter , category_filter_window.selectCategory , category_filter_window.selectFilter );
		// A null result from the category filter is returned as null without sorting; otherwise
		// only the filtered items are sorted.
		if( convert_array == null ){
			// カテゴリーに引っかかる物がない
			return null;
		}
		
		// アイテムのソート
		return arms_sort_window.Sort( convert_array );
	}
	
	/// <summary>
	/// ロック情報が変更されたとき
	/// </summary>
	/// <param name="_parameter">Parameter.</param>
	private void callback_lock_event( InventoryItemParameter _parameter )
	{
		//カテゴリに合わせて選択を初期化
		change_category_and_inventory_data( false );
	}
	/// <summary>
	/// GradeUpメニュー選択の表示
	/// </summary>
	public void ShowForgeWindow( ForgeWindowParameter _parameter )
	{
		// A null parameter returns to Select without opening the window.
		if( _parameter == null ){
			set_state( State.Select );
			return;
		}

		set_state( State.Popup );
		forge_window.Show( _parameter );
	}

	/// <summary>
	/// ソートウィンドウの表示
	/// </summary>
	private void show_arms_visible_change()
	{
		ArmsSortWindowParameter arms_parameter = new ArmsSortWindowParameter();
		
		CaptionAndButtonWindowParameter parameter = new CaptionAndButtonWindowParameter();
		parameter.SetCaption( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.LabelFilterChange ) );
		// The Close button rebuilds the list with true, returns to Select and plays the enter
		// sound.
		parameter.AddButtonParameter( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Close ) , () => {
			change_category_and_inventory_data(true);
			set_state( State.Select );
			play_se_enter();
		} , true );
		
		//カテゴリウィンドウにてどれが選択されているかで変更する
		switch( category_filter_window.selectCategory ) {
		case ItemCategoryAndFilterType.Blades:
			arms_parameter.SetShowCheckBoxType( UIArmsSortWindow.ShowCheckBoxType.Blades );
			break;
		case ItemCategoryAndFilterType.Guns:
			arms_parameter.SetShowCheckBoxType( UIArmsSortWindow.ShowCheckBoxType.Guns );
			break;
		case ItemCategoryAndFilterType.Shields:
			arms_parameter.SetShowCheckBoxType( UIArmsSortWindow.ShowCheckBoxType.Shields );
			break;
		default:
			arms_parameter.SetShowCheckBoxType( UIArmsSortWindow.ShowCheckBoxType.All );
			break;
		}

		// GradeUp offers attribute and rank priorities and Craft offers all of them; any other
		// type returns to Select without opening the window.
		switch( currentForgeType ){
		case ForgeManager.ForgeType.GradeUp:
			//アームスの属性とランク
			arms_parameter.SetShowPriorityType( UIArmsSortWindow.ShowPriorityType.AttributeAndRank );
			break;
		case ForgeManager.ForgeType.Craft:
			//アームスとアーマーの属性とランク
			arms_parameter.SetShowPriorityType( UIArmsSortWindow.ShowPriorityType.All );
			break;
		default:
			set_state( State.Select );
			return;
		}
		
		arms_parameter.SetCaptionAndButtonWindowParameter( parameter );
		arms_sort_window.Show( arms_parameter );
		set_state( State.Popup );
	}

	/// <summary>
	/// インベントリ受け取り後のコールバック
	/// </summary>
	private void on_finish_inventory_event()
	{
		// Replies arriving before the menu is shown and fully loaded are ignored.
		if( !isShow || !is_load_end ){
			return;
		}

		// A reply to the request made in init fills the list for the first time and leaves
		// Connection.
		if( is_dirty_inventory_connection ){
			set_state( State.Select );
			change_category_and_inventory_data( true );
			is_dirty_inventory_connection = false;
			return;
		}

		// Later replies are forwarded to the menu only for GradeUp; Craft ignores them.
		switch( currentForgeType ){
		case ForgeManager.ForgeType.GradeUp:
			grade_up_menu.OnFinishInventoryEvent();
			break;
		}

	}

	/// <summary>
	/// 表示されているフェンリルクレジットリフレッシュ
	/// </summary>
	public void UIRefreshTaldavexCredit()
	{
		if( isShow == false ){
			return;
		}

		if( null != text_has_taldavex_credit ){
			// Formats with digit grouping and no decimals, so 1234567 becomes 1,234,567 under a
			// culture that uses commas.
			text_has_taldavex_credit.text = SingletonMonoBehaviour< CreditManager >.Instance.taldavexCredit.ToString("#,0");
		}
	}
	
	/// <summary>
	/// 停止後再生
	/// </summary>
	/// <param name="_sound_id">Sound identifier.</param>
	/// <param name="_wait_sec">Wait sec.</param>
	public void PlaySeVoiceWaitSec( int _sound_id , float _wait_sec )
	{
		// The sound is played after the delay from a fiber, so this returns at once.
		SysManager.AddFiber( play_se_voice_coroutine( _sound_id , _wait_sec ) );
	}
	private IEnumerator play_se_voice_coroutine( int _sound_id , float _wait_sec )
	{
		float _current_time = 0.0f;
		// Time is added before the comparison, so a wait of 0 or less plays the sound without
		// yielding; a 0.5 s wait at 60 fps takes about 30 frames.
		while( ( _current_time += Time.deltaTime ) < _wait_sec ){
			yield return null;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( _sound_id );
	}
	
	/// <summary>
	/// Enterを押した際のSE
	/// </summary>
	private void play_se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
	}
	
	/// <summary>
	/// 戻った際のSE
	/// </summary>
	private void play_se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}

	#region IWindow

	/// <summary>
	/// ウィンドウ優先度
	/// </summary>
	public WindowPriority Priority
	{
		get
		{
			return WindowPriority.ArmsGradeupMenu;
		}
	}
	
	/// <summary>
	/// 操作可能状態かどうか
	/// </summary>
	public bool IsEnableControll
	{
		get
		{
			// Input is accepted only while the menu is shown and init has run.
			return isShow && is_load_end;
		}
	}

	/// <summary>
	/// エスケープ
	/// </summary>
	public void OnEscape()
	{
		// Escape handling is delegated entirely to the grade-up menu logic.
		grade_up_menu.OnEscape();
	}
	#endregion
}
