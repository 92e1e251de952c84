/*
 * Runs a full-screen shop for buying items into the bag or garage, or selling them from the bag.
 * ShowReq stores the request and shows a loading screen. Update then waits for that screen and
 * starts five asynchronous loads, each tagged with a kickback id, and init runs once
 * add_load_state has removed every id. After init the user picks an item, opens an amount popup
 * and confirms, which sends a buy or sell request; on success an inventory refresh follows, and
 * its finish event rebuilds the list and shows a result message. shop_state decides which buttons
 * are live, and hide or OnEscape tears everything down through finalize before firing the close
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds window focus through WindowFocusManager from ShowReq until finalize, including the loading
/// wait before the prefab exists.
/// </summary>
public class ShopMenuManager : SingletonMonoBehaviour<ShopMenuManager>, IWindow
{
	#region 定数

	//=========================================================================================
	//=========================================================================================
	//
	//  定数
	//
	//=========================================================================================
	//=========================================================================================
	#region VARIABLES

	/// <summary>
	/// ガレージプレハブのパス
	/// </summary>
	private const string PATH_GARAGE_PREFAB = "Prefabs/ShopMenu";

	/// <summary>
	/// ガレージルートのパス
	/// </summary>
	public const string PATH_ROOT = "ShopMenu";

	/// <summary>
	/// アイテム選択コントローラーのパス
	/// </summary>
	private const string PATH_ITEM_SELECT = "ItemList";

	/// <summary>
	/// アイテム詳細コントローラーのパス
	/// </summary>
	private const string PATH_ITEM_DETAILS = "Details";

	/// <summary>
	/// カテゴリー回路メニューのパス
	/// </summary>
	private const string PATH_ITEM_CATEGORY = "CategoryMenu";

	/// <summary>
	/// 背景フェードのパス
	/// </summary>
	private const string PATH_BACK_FADE = "BackFade";

	/// <summary>
	/// インベントリアイコンのパス
	/// </summary>
	private const string PATH_BAG_ICON = "ItemList/InventoryCount/image";

	/// <summary>
	/// フェンリルクレジットテキストのパス
	/// </summary>
	private const string PATH_FC_TEXT = "HasFc/text_value";
	/// <summary>
	/// Path of the label beside the credit value; init fills it from the menu text data.
	/// </summary>
	private const string PATH_FC_LABEL = "HasFc/text_label";

	/// <summary>
	/// スクロールバー（拡大）表示するボタン数
	/// </summary>
	private const int SHOW_SCROLLBAR_BUTTON_COUNT = 5;

	#endregion

	#endregion

	#region 定義

	//=========================================================================================
	//=========================================================================================
	//
	//  定義
	//
	//=========================================================================================
	//=========================================================================================
	#region DEFINITIONP

	/// <summary>
	/// 状態
	/// </summary>
	private enum State
	{
		/// <summary>
		/// アイテムの選択中
		/// </summary>
		Select,
		/// <summary>
		/// カテゴリーの選択中
		/// </summary>
		Category,
		/// <summary>
		/// ポップアップメニュー
		/// </summary>
		Popup,
		/// <summary>
		/// 武器スキルの開始
		/// </summary>
		ArmsSkill,
		/// <summary>
		/// メッセージボックス表示中
		/// </summary>
		MessageBox,
		/// <summary>
		/// 通信中
		/// </summary>
		Connection
	};
	/// <summary>
	/// Current interaction mode, changed only through set_shop_state, which also switches the back
	/// fade, the buttons and the loading screen to match. IsEnableControll reports control only
	/// while this is Select.
	/// </summary>
	private State shop_state = State.Select;

	/// <summary>
	/// 閉じた時のコールバック
	/// </summary>
	public delegate void CallbackClose();

	/// <summary>
	/// Records which inventory list request is in flight, so on_inventory_req_finish_event knows
	/// whether to fill the list for the first time or to report a buy or sell result.
	/// </summary>
	private enum InventoryReqState
	{
		None,
		Initalize,
		ItemBuyToBag,
		ItemBuyToGarage,
		ItemSellFromBag
	}
	/// <summary>
	/// Set by inventory_list_req when a request is issued and put back to None after the finish
	/// event handles it; finish events that arrive while it is None do nothing.
	/// </summary>
	private InventoryReqState inventory_req_state = InventoryReqState.None;

	#endregion

	#endregion

	#region 変数

	//=========================================================================================
	//=========================================================================================
	//
	//  変数
	//
	//=========================================================================================
	//=========================================================================================
	#region VARIABLES

	/// <summary>
	/// 常設タイトルのカラー
	/// </summary>
	private readonly Color color_title = new Color32(205, 130, 65, 255);

	/// <summary>
	/// 自身のGameObject
	/// </summary>
	private GameObject gobj_shop_menu = null;

	/// <summary>
	/// 全画面ウィンドウ
	/// </summary>
	private CommonFullScreenWindow full_screen_window = null;

	/// <summary>
	/// カテゴリーとフィルターのウィンドウ
	/// </summary>
	private ItemCategoryAndFilterWindow category_filter_window = null;

	/// <summary>
	/// ガレージ共通ボタン
	/// </summary>
	private ShopMenuButtons shop_menu_buttons = null;
	
	/// <summary>
	/// アイテム選択
	/// </summary>
	private ItemSelect item_select = null;

	/// <summary>
	/// アイテム詳細ボタン
	/// </summary>
	private FullScreenMenuItemDetail item_detail = null;

	/// <summary>
	/// アイテム詳細の表示タイプ
	/// </summary>
	private ItemDetailShowType item_detail_show_type = ItemDetailShowType.None;

	/// <summary>
	/// ポップアップウィンドウ
	/// </summary>
	private ItemAmountPopupMenu shop_popup_window = null;

	/// <summary>
	/// 全ショップのデータ
	/// </summary>
	private ShopItemDataHolder shop_data = null;

	/// <summary>
	/// 選択されたアイテム名
	/// </summary>
	private string select_item_name = string.Empty;

	/// <summary>
	/// ロード終了を待つかどうか
	/// </summary>
	private bool is_load_fade_wait = false;

	/// <summary>
	/// 現在表示されているショップ
	/// </summary>
	public ShopType currentShopType { get; private set; }

	/// <summary>
	/// 表示されているかどうか
	/// </summary>
	public bool isShow
	{
		// currentShopType is set in show once the prefab arrives and reset to None in finalize, so
		// this stays false during the loading wait before the prefab is instantiated.
		get { return ShopType.None != this.currentShopType; }
	}

	/// <summary>
	/// 表示されているショップID
	/// </summary>
	public int currentShopId
	{
		get { return this.show_shop_id; }
	}
	/// <summary>
	/// Set by ShowReq, then used for the master data lookup in init and passed with every buy
	/// request.
	/// </summary>
	private int show_shop_id = 1;

	/// <summary>
	/// ロードが終了したかどうか
	/// </summary>
	private bool is_load_end
	{
		// A null list means no opening is in progress (none started, or finalize ran), which
		// counts as not loaded; an empty list means add_load_state has removed every kickback id.
		get
		{
			if (null == this.list_load_kickback_ids)
			{
				return false;
			}
			return (0 == this.list_load_kickback_ids.Count) ? true : false;
		}
	}

	/// <summary>
	/// 背景フェードフィルター
	/// </summary>
	private UIBackFadeFilter back_fade = null;

	/// <summary>
	/// フェンリルクレジットテキスト
	/// </summary>
	private Text text_taldavex_credit = null;


	/// <summary>
	/// Kickback ids of the pending loads for one opening: filled with 1 to 5 in load_fade_wait and
	/// drained by add_load_state.
	/// </summary>
	private List<int> list_load_kickback_ids = null;

	/// <summary>
	/// Id that stands for the credit request; update_load_state removes it once CreditManager
	/// reports that the response has arrived.
	/// </summary>
	private int comm_end_kickback_id = 0;


	/// <summary>
	/// ショップのタイプ
	/// </summary>
	private ShopType req_shop_type = ShopType.None;

	/// <summary>
	/// Inventory that buys go into and sells come from. init sets it from the shop type (bag for
	/// BuyToBag and SellFromBag, garage for BuyToGarage), and it also picks which counts
	/// SetInventoryCount shows.
	/// </summary>
	private Geo.Common.GameParameter.InventoryType inventory_type = Geo.Common.GameParameter.InventoryType.Bag;

	/// <summary>
	/// 選択アイテムのタイプ
	/// </summary>
	private Geo.Common.GameParameter.ItemType select_item_type = Geo.Common.GameParameter.ItemType.None;

	/// <summary>
	/// 選択アイテムの個数
	/// </summary>
	private int select_item_amount = 0;

	/// <summary>
	/// 選択アイテムのユニークID
	/// </summary>
	private long select_item_unique_id = 0;

	/// <summary>
	/// 閉じた時のコールバック
	/// </summary>
	private CallbackClose callback_close = null;

	#endregion

	#endregion

	#region 関数

	//=========================================================================================
	//=========================================================================================
	//
	//  関数
	//
	//=========================================================================================
	//=========================================================================================
	#region FUNCTIONS

	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 起動時に親オブジェクトを設定する
	/// </summary>
	private void Awake()
	{
		SetParent( "UIManager" );
		// shop_data is created once for the component's lifetime; init refills it from the master
		// data on each opening.
		this.shop_data = new ShopItemDataHolder();
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 指定した方法から子オブジェクトを検索する
	/// </summary>
	/// <param name="_path_from_garage_root">ガレージルートからのパス</param>
	/// <returns>GameObject</returns>
	public GameObject FindChildObject( string _path_from_garage_root )
	{
		// Valid only after show has instantiated gobj_shop_menu. Returns null when the path does
		// not resolve, and init uses the result directly, so each path constant must exist in the
		// prefab.
		Transform trans = this.gobj_shop_menu.transform.Find( _path_from_garage_root );
		if ( null == trans )
		{
			return null;
		}
		return trans.gameObject;
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void init()
	{
		// Registered here and removed in finalize, so inventory finish events reach this menu only
		// while it is open.
		SingletonDeletable<InventoryCommManager>.Instance.AddInventoryReqEndEvent(on_inventory_req_finish_event);

		// 全画面ウィンドウ
		this.full_screen_window.SetParentAndSiblingIndex( gobj_shop_menu.transform, 0 );
		// The window's exit button closes the shop the same way OnEscape does.
		this.full_screen_window.SetExitButtonResponse( hide ); 
		string window_title = string.Empty;
		// The title is chosen from the shop type; any other type leaves the title empty.
		switch (currentShopType)
		{
			case ShopType.BuyToBag:
				window_title = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemBuyToBag);
				break;
			case ShopType.BuyToGarage:
				window_title = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemBuyToGarage);
				break;
			case ShopType.SellFromBag:
				window_title = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ItemSell);
				break;
			default:
				break;
		}
		this.full_screen_window.SetTitleText( window_title, color_title );

		// カテゴリーとフィルターウィンドウ
		this.category_filter_window.SetParentAndSiblingIndex( gobj_shop_menu.transform, 10 );
		this.category_filter_window.HideImmediately();

		// ポップアップウィンドウ
		this.shop_popup_window.Init( gobj_shop_menu.transform, 11 );

		//------------------------------------------------------
		// ボタンの情報を取得
		//------------------------------------------------------
		this.shop_menu_buttons	= new ShopMenuButtons();
		{
			// カテゴリー
			this.shop_menu_buttons.SetCallbackCategoryAndFilterButton( this.on_category_button, this.on_filter_button );

			// カテゴリー選択時
			this.shop_menu_buttons.SetCategory( this.category_filter_window.selectCategory );
			// The button labels start from whatever category and filter the newly created window
			// holds.
			this.shop_menu_buttons.SetFilter( this.category_filter_window.selectFilter );
		}

		// 右リストアイテムの詳細
		GameObject gobj = this.FindChildObject(PATH_ITEM_DETAILS);
		// The detail panel is part of the prefab rather than loaded on its own; load_fade_wait
		// chose its show type (buy or sell), and it is applied here.
		this.item_detail = gobj.GetComponent< FullScreenMenuItemDetail >();
		this.item_detail.InitalizeCreated(item_detail_show_type);
		this.item_detail.SetButtonEnable( true );

		// アイテム選択
		if ( null == this.item_select )
		{
			// item_select is null on every opening because finalize clears it, so the list
			// controller is rebuilt against the new prefab instance each time.
			GameObject gobj_item_list = this.FindChildObject(PATH_ITEM_SELECT);
			ItemListType item_list_type;
			switch (this.currentShopType)
			{
				case ShopType.BuyToBag:
				case ShopType.BuyToGarage:
					item_list_type = ItemListType.ShopBuyMenu;
					break;
				case ShopType.SellFromBag:
					item_list_type = ItemListType.ShopSellMenu;
					break;
				default:
					// For an unsupported shop type, init returns here and skips the rest of setup;
					// ShowReq accepts only the three supported types.
					return;
			}
			this.item_select = new ItemSelect( gobj_item_list, SHOW_SCROLLBAR_BUTTON_COUNT, item_list_type );
			this.item_select.SetSelectEvent( this.callback_item_select );
		}
		this.item_select.Init();
		{
			switch( this.currentShopType )
			{
				case ShopType.BuyToBag:
				case ShopType.SellFromBag:
					inventory_type = Geo.Common.GameParameter.InventoryType.Bag;
					break;
				case ShopType.BuyToGarage:
					inventory_type = Geo.Common.GameParameter.InventoryType.Garage;
					break;
				default:
					break;
			}
			this.item_select.SetInventoryIcon( inventory_type );
		}
		
		// 背景フェードフィルター
		gobj = this.FindChildObject(PATH_BACK_FADE);
		this.back_fade = gobj.GetComponent<UIBackFadeFilter>();
		// The fade starts hidden; set_shop_state shows it for Category, Popup and ArmsSkill and
		// hides it again on the return to Select.
		this.back_fade.SetVisibleImmediate(false);

		// フェンリルクレジットの更新
		gobj = this.FindChildObject(PATH_FC_TEXT);
		this.text_taldavex_credit = gobj.GetComponent<Text>();

		gobj = this.FindChildObject(PATH_FC_LABEL);
		gobj.GetComponent<Text>().text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.HasMoney);

		// ショップデータをセットする
		this.shop_data.SetShopItem( Singleton<ShopMasterDataManager>.Instance.GetArrayShopMasterData(this.show_shop_id) );

		// Needs text_taldavex_credit and item_select set above. It also rebuilds the item list once
		// from shop_data.
		this.UIRefreshTaldavexCredit();

		//--インベントリの再取得が必要かどうか--//
		bool isReq = SingletonDeletable<InventoryCommManager>.Instance.InventoryListReqDirty(false);
		// When a fresh inventory is needed, the list is filled only after it arrives, through the
		// Initalize case of on_inventory_req_finish_event. Otherwise the list is filled right away
		// from the data already held.
		if( isReq )
		{
			//--画面が表示されていない場合はフェードインを全画面フェード--//
			if (!SingletonMonoBehaviour<UIFadeManager>.Instance.IsFadeIn)
			{
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
			}
			this.inventory_list_req( InventoryReqState.Initalize );
			// Connection keeps the loading screen up until the list request finishes and the
			// finish event moves the state to Select.
			set_shop_state(State.Connection);
		}
		else
		{
			this.change_category_and_inventory_data( category_filter_window.selectFilter, true );
			set_shop_state( State.Select );
			this.inventory_req_state = InventoryReqState.None;
		}
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 終了処理
	/// </summary>
	private void finalize()
	{
		// Undoes init. The event is unregistered first, so an inventory response that arrives
		// after closing is not handled here.
		SingletonDeletable<InventoryCommManager>.Instance.DelInventoryReqEndEvent(on_inventory_req_finish_event);

		// 自機の描画をオンにする
		SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(true);

		// フィルターウィンドウを消す
		if ( this.category_filter_window.isShow )
		{
			this.category_filter_window.HideImmediately();
		}

		// ポップアップウィンドウを消す
		this.shop_popup_window.HideImmediately();

		// Destroying the root also removes the detail panel, back fade and texts found under it.
		// item_select is dropped so that the next opening builds a new one.
		GameObject.Destroy( gobj_shop_menu );

		this.item_select = null;

		// このウィンドウを閉じる
		this.currentShopType = ShopType.None;

		// With the type set to None above, Update goes back to load_fade_wait, which stays idle
		// until the next ShowReq. The null list keeps is_load_end false.
		this.list_load_kickback_ids = null;

		// Releases the focus taken in ShowReq.
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// シーン切り替っていた時にオブジェクトを殺す
	/// </summary>
	public void SceneInitalize()
	{
		// Does nothing while the shop is not shown, including the loading wait before the prefab
		// arrives.
		if (!this.isShow)
		{
			return;
		}
		this.finalize();
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// オブジェクトロードのコールバック
	/// </summary>
	private void load_object_callback( ResourceHolder _load_object, int _kickback_id )
	{
		// If the prefab can't be read, show is never called, id 1 stays in the pending list and
		// init does not run.
		GameObject prefab_shop_menu = ResourceHolder.GetResource<GameObject>( _load_object );
		if ( null == prefab_shop_menu )
		{
			return;
		}

		// 表示する
		this.show(this.req_shop_type, prefab_shop_menu, _kickback_id);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ロードした時のコールバック
	/// </summary>
	private void add_load_state( int _load_kickback_id )
	{
		// A null list means no opening is in progress, so a late callback is dropped.
		if (null == this.list_load_kickback_ids)
		{
			return;
		}
		// Remove ignores ids that are no longer in the list, such as the credit id after an
		// earlier frame has already removed it.
		this.list_load_kickback_ids.Remove(_load_kickback_id);
		// Only the call that removes the last id starts init. Because id 1 is removed only inside
		// show, gobj_shop_menu exists before init. Example: pending {1,2,3,4,5}; the three window
		// loads finish (3, 4 and 5 removed), then the prefab arrives (1 removed, {2} left), and
		// the next frame that sees the credit response removes 2 and triggers init.
		if (this.is_load_end)
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.HideWithFade();

			this.init();

			// 自機の描画をオフにする
			SingletonMonoBehaviour<GameManager>.Instance.SetCameraRendererEnable(false);

			// Only the sell shop plays a voice on opening.
			switch (this.currentShopType)
			{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
				break;
			case ShopType.SellFromBag:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_SHOP_START_SELL);
				break;
			}

		}
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ガレージの状態
	/// </summary>
	private void set_shop_state( State _state )
	{
		// 通信中→通信中以外に遷移時はローディング画面を消す
		if (State.Connection == this.shop_state)
		{
			// The check reads the old state, so the loading screen is hidden whenever the state
			// leaves Connection, before the new state is applied below.
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}

		// 状態を変更する
		switch ( _state )
		{
			case State.Select:
				{
					// Select is the only state that re-enables the buttons. The fade is hidden
					// only if it is currently visible.
					if ( this.back_fade.isVisible )
					{
						this.back_fade.SetVisible(false);
					}
					this.set_button_enable(true);
				}
				break;
			case State.Category:
			case State.Popup:
			case State.ArmsSkill:
				{
					this.back_fade.SetVisible(true);
					this.set_button_enable(false);
				}
				break;
			case State.MessageBox:
				{
					// ポップアップメニューは消さない
					this.set_button_enable(false);
				}
				break;
			case State.Connection:
				{
					// Connection leaves the buttons as they were and only shows the loading
					// screen.
					SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
				}
				break;
		}
		this.shop_state = _state;
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ショップメニューのボタンを全て操作するかどうか
	/// </summary>
	private void set_button_enable( bool _enable )
	{
		// All four parts are assigned in init, and set_shop_state also uses back_fade, so shop
		// states can be set only after init.
		this.full_screen_window.SetExitButtonEnable( _enable );
		this.shop_menu_buttons.SetButtonsEnable( _enable );
		this.item_select.SetButtonEnable( _enable );
		this.item_detail.SetButtonEnable( _enable );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ガレージ表示
	/// </summary>
	private void show(ShopType _show_type, GameObject _prefab, int _kickback_id)
	{
		if (null == _prefab)
		{
			return;
		}
		// Setting the type makes isShow true and moves Update from load_fade_wait to polling the
		// credit request.
		this.currentShopType = _show_type;

		// インスタンス化
		this.gobj_shop_menu = GameObject.Instantiate(_prefab);
		// Renaming the instance to PATH_ROOT drops the "(Clone)" suffix that Unity's Instantiate
		// adds to the name.
		this.gobj_shop_menu.name = PATH_ROOT;

		// UIウィンドウにオブジェクトを登録・位置を合わせる
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.FullScreenMenu, this.gobj_shop_menu);
		this.gobj_shop_menu.GetComponent<RectTransform>().anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
		this.gobj_shop_menu.transform.localScale = new Vector2(UIManager.RelativeUIScale, UIManager.RelativeUIScale);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
		// Removes the prefab's kickback id (1). If it was the last one pending, init runs inside
		// this call.
		this.add_load_state(_kickback_id);
	}
	//-------------------------------------------------------------------------------------
	private void Update()
	{
		// ロード待ち中
		if (ShopType.None == this.currentShopType)
		{
			// Until the prefab is shown, each frame only checks whether loading can start.
			this.load_fade_wait();
			return;
		}
		else if (!this.is_load_end)
		{
			this.update_load_state();
		}
		else
		{
			switch (this.currentShopType)
			{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
				// After loading, buy shops animate blinking list text every frame; the sell shop
				// has no per-frame work.
				this.item_select.UpdateBlinkAlphaText();
				break;
			}
		}
	}
	//-------------------------------------------------------------------------------------
	private void update_load_state()
	{
		// Polled every frame until the response flag is set. After that, add_load_state removes
		// the credit id, and later calls before loading ends find the id gone and do nothing more.
		if (!SingletonMonoBehaviour<CreditManager>.Instance.isTaldavexCreditRequestRecieved)
		{
			return;
		}
		this.add_load_state(this.comm_end_kickback_id);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ガレージ表示リクエスト
	/// </summary>
	public void ShowReq(ShopType _show_type, int _shop_id, CallbackClose _callback_close)
	{
		// Accepts only the three concrete shop types; a request made while a shop is shown is
		// ignored.
		switch (_show_type)
		{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
			case ShopType.SellFromBag:
				break;
			default:
				return;
		}

		if (ShopType.None != this.currentShopType)
		{
			return;
		}

		this.req_shop_type = _show_type;
		this.show_shop_id = _shop_id;
		this.callback_close = _callback_close;
		SingletonMonoBehaviour<UILoadingManager>.Instance.ShowWithFade();
		// Update picks this flag up through load_fade_wait once the loading screen reports that it
		// is awake.
		this.is_load_fade_wait = true;

		// ウィンドウ使用権をとる
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}
	//-------------------------------------------------------------------------------------
	private void load_fade_wait()
	{
		if (!this.is_load_fade_wait)
		{
			return;
		}
		if (ShopType.None == this.req_shop_type)
		{
			return;
		}
		// Loads start only when the loading screen is up, so the shop is built behind it.
		if (!SingletonMonoBehaviour<UILoadingManager>.Instance.isAwakeLoad )
		{
			return;
		}

		// オブジェクトのロードリクエストを行う
		int load_kickback_id = 0;
		// A fresh list for each opening. The ids run 1 to 5 in the order they are added below:
		// prefab, credit request, full-screen window, category/filter window, popup.
		this.list_load_kickback_ids = new List<int>();

		this.list_load_kickback_ids.Add(++load_kickback_id);
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_GARAGE_PREFAB, load_kickback_id, this.load_object_callback, ResourceManager.ResourceLocation.Auto);

		this.list_load_kickback_ids.Add(++load_kickback_id);
		// The credit request has no callback here. Its id is kept so that update_load_state can
		// remove it after the response flag is set.
		this.comm_end_kickback_id = load_kickback_id;
		SingletonMonoBehaviour<CreditManager>.Instance.TaldavexCreditDataReq();

		// 全画面メニュー
		this.full_screen_window = new CommonFullScreenWindow();
		this.list_load_kickback_ids.Add(++load_kickback_id);
		this.full_screen_window.CreateObjectAndInstantiateReq(this.add_load_state, load_kickback_id);

		// カテゴリーフィルタウィンドウ
		ItemCategoryAndFilterType category_filter_ID;
		// Buy and sell shops both open the category window on All.
		switch (this.req_shop_type)
		{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
				category_filter_ID = ItemCategoryAndFilterType.All;
				break;
			case ShopType.SellFromBag:
				category_filter_ID = ItemCategoryAndFilterType.All;
				break;
			default:
				return;
		}
		this.category_filter_window = new ItemCategoryAndFilterWindow(category_filter_ID, ItemCategoryAndFilterType.All, ItemCategoryAndFilterShowType.All);
		this.list_load_kickback_ids.Add(++load_kickback_id);
		this.category_filter_window.CreateObjectAndInstantiateReq(this.add_load_state, load_kickback_id);

		// The detail show type is stored here and applied in init when the detail panel is found.
		switch (this.req_shop_type)
		{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
				this.item_detail_show_type = ItemDetailShowType.ShopMenuBuy;
				break;
			case ShopType.SellFromBag:
				this.item_detail_show_type = ItemDetailShowType.ShopMenuSell;
				break;
			default:
				return;
		}

		this.shop_popup_window = new ItemAmountPopupMenu();
		this.list_load_kickback_ids.Add(++load_kickback_id);
		this.shop_popup_window.CreateObjectAndInstantiateReq(this.add_load_state, load_kickback_id);

		// Cleared last, so the loads are requested only once for each ShowReq.
		this.is_load_fade_wait = false;
	}
	//-------------------------------------------------------------------------------------
	private void hide()
	{
		// finalize runs before the callback, so the callback sees the shop already closed. The
		// callback is cleared after one call.
		this.finalize();

		if (null != this.callback_close)
		{
			this.callback_close();
			this.callback_close = null;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}
	//-------------------------------------------------------------------------------------
	private void callback_item_select(InventoryItemParameter _parameter)
	{
		// Called by item_select when the selection changes, and again after a buy or sell result,
		// so the button row and the detail panel stay on the same item.
		this.shop_menu_buttons.ItemChangeButton( this.item_select.selectButtonData );

		// パラメータ（アイテム情報）を詳細に渡す
		this.item_detail.SetDetail(_parameter);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 武器スキルを開始するボタン
	/// </summary>
	private void callback_arms_skill_select()
	{
		// ArmsSkill dims the background and disables the buttons like the popup does;
		// callback_arms_skill_close returns to Select.
		this.set_shop_state( State.ArmsSkill );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 武器スキルを開じる
	/// </summary>
	private void callback_arms_skill_close()
	{
		this.set_shop_state( State.Select );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// カテゴリーとインベントリのデータを変更する
	/// </summary>
	private void change_category_and_inventory_data(ItemCategoryAndFilterType _category_type, bool _move_top)
	{
		InventoryItemParameter[] arid = null;
		// Buy shops list the shop's own stock from shop_data, while the sell shop lists the
		// player's bag inventory.
		switch (this.currentShopType)
		{
			case ShopType.BuyToBag:
				arid = this.shop_data.arrayShopDataBuyToBag;
				break;
			case ShopType.BuyToGarage:
				arid = this.shop_data.arrayShopDataBuyToGarage;
				break;
			case ShopType.SellFromBag:
				arid = SingletonDeletable<InventoryDataManager>.Instance.GetInventoryArrayData(Geo.Common.GameParameter.InventoryType.Bag);
				break;
			default:
				return;
		}

		// カテゴリとフィルターでソートする
		arid = ItemCategoryAndFilterWindow.ConvertCategoryAndFilterParameterArray(arid, this.category_filter_window.selectCategory, this.category_filter_window.selectFilter);
		// Locked items are dropped only for selling, so they never appear in the sell list.
		if (ShopType.SellFromBag == this.currentShopType)
		{
			arid = this.remove_lock_data(arid);
		}
		// A null array leaves the current list and counts unchanged.
		if (null == arid)
		{
			return;
		}
		// マスターデータからfc情報を入れる
		foreach (InventoryItemParameter item in arid)
		{
			// Items without master data keep whatever price they already show.
			ItemMasterData master = item.masterData;
			if (master == null)
			{
				continue;
			}
			switch (this.currentShopType)
			{
				case ShopType.BuyToBag:
				case ShopType.BuyToGarage:
					// The shown price is the master buy price in buy shops and the master sell
					// price in the sell shop.
					item.SetShowTaldavexCredit(master.BuyPrice);
					break;
				case ShopType.SellFromBag:
					item.SetShowTaldavexCredit(master.SellPrice);
					break;
				default:
					break;
			}
		}

		// アイテム選択にセット
		this.item_select.SetItemList(arid, _move_top, true);

		// 所持数の設定
		int amount = SingletonDeletable<InventoryDataManager>.Instance.InventoryAmount( this.inventory_type );
		// The counts come from inventory_type, so a garage shop shows garage usage against the
		// garage maximum.
		int max_amount = SingletonDeletable<InventoryDataManager>.Instance.InventoryMaxCount( this.inventory_type );
		this.item_select.SetInventoryCount( amount, max_amount );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ロックしているデータを削除する
	/// </summary>
	private InventoryItemParameter[] remove_lock_data(InventoryItemParameter[] _array_inventory_item)
	{
		// Returns a new array and leaves the input untouched. Null in gives null out, and a bag
		// where every item is locked gives an empty array.
		if (null == _array_inventory_item)
		{
			return null;
		}
		List<InventoryItemParameter> list_item = new List<InventoryItemParameter>();
		foreach (InventoryItemParameter item in _array_inventory_item)
		{
			if (item.isLock)
			{
				continue;
			}
			list_item.Add(item);
		}
		return list_item.ToArray();
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// カテゴリーのボタンをタップしたとき
	/// </summary>
	private void on_category_button()
	{
		// Buy shops open the buy-category window and the sell shop opens the all-category window;
		// callback_category_filter_select later reads which one was shown.
		switch (currentShopType)
		{
			case ShopType.BuyToBag:
			case ShopType.BuyToGarage:
				this.category_filter_window.ShowCategoryBuyWindow( this.callback_category_filter_select );
				break;
			case ShopType.SellFromBag:
				this.category_filter_window.ShowCategoryAllWindow( this.callback_category_filter_select );
				break;
			default:
				return;
		}

		this.set_shop_state( State.Category );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// フィルターのボタンをタップしたとき
	/// </summary>
	private void on_filter_button()
	{
		// Filter and category share the Category state and the same close callback.
		this.category_filter_window.ShowFilterWindow( this.callback_category_filter_select );
		this.set_shop_state( State.Category );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// カテゴリーかフィルターを選択して閉じた時
	/// </summary>
	private void callback_category_filter_select( ItemCategoryAndFilterType _type, bool _is_changed )
	{
		// The state returns to Select before the list is touched, which re-enables the buttons
		// even when nothing changed.
		this.set_shop_state( State.Select );

		// categoryShowType tells which window was closed: CategoryBuy or CategoryAll means a
		// category was chosen, anything else a filter. The list is rebuilt and scrolled to the top
		// only when _is_changed is true.
		if ( ItemCategoryAndFilterShowType.CategoryBuy == this.category_filter_window.categoryShowType ||
			this.category_filter_window.categoryShowType == ItemCategoryAndFilterShowType.CategoryAll )
		{
			this.shop_menu_buttons.SetCategory( _type );

			if ( !_is_changed )
			{
				return;
			}

			this.change_category_and_inventory_data( _type, true );	// カテゴリーではソート必要
		}
		else
		{
			this.shop_menu_buttons.SetFilter( _type );

			if ( !_is_changed )
			{
				return;
			}

			this.change_category_and_inventory_data( _type, true );	// フィルターはソート必要
		}
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ポップアップを表示
	/// </summary>
	public void ShowPopupMenu( ItemAmountPopupMenu.ShowType _show_type, bool _is_max_amount )
	{
		// 表示されてなかったら終了
		if (!this.isShow)
		{
			return;
		}

		// 表示出来ない時はメッセージが表示されるのではじいて終了
		if (false == check_show_popup_show_message(_show_type))
		{
			// check_show_popup_show_message has already shown the reason and set the MessageBox
			// state; this only adds the error sound.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ERROR1);
			return;
		}

		// ポップアップを開く
		this.shop_popup_window.Show(_show_type, popup_select, popup_close, item_select.selectButtonData.Parameter, _is_max_amount );

		// ショップ状態を変更
		this.set_shop_state(State.Popup);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ポップアップを表示
	/// </summary>
	private bool check_show_popup_show_message(ItemAmountPopupMenu.ShowType _show_type)
	{
		// Only buys are checked; sell and any other popup type return true at once. For a buy, the
		// price is checked against credit first, then whether max_amount more items fit in the
		// target inventory.
		Geo.Common.GameParameter.InventoryType inventory_type = Geo.Common.GameParameter.InventoryType.Bag;
		switch (_show_type)
		{
			case ItemAmountPopupMenu.ShowType.BuyToBag:
				inventory_type = Geo.Common.GameParameter.InventoryType.Bag;
				break;
			case ItemAmountPopupMenu.ShowType.BuyToGarage:
				inventory_type = Geo.Common.GameParameter.InventoryType.Garage;
				break;
			default:
				return true;
		}

		// 最大購入可能個数を取得
		int max_amount = 0;
		switch (_show_type)
		{
			case ItemAmountPopupMenu.ShowType.BuyToBag:
			case ItemAmountPopupMenu.ShowType.BuyToGarage:
				max_amount = item_select.selectItemParameter.maxAmount;
				break;
			default:
				return true;
		}

		// フェンリルクレジットが足りない場合
		switch (_show_type)
		{
			case ItemAmountPopupMenu.ShowType.BuyToBag:
			case ItemAmountPopupMenu.ShowType.BuyToGarage:
				// Compares the price of one item only. Example: a BuyPrice of 500 with 300 credit
				// fails and shows BuyNgMoney; a BuyPrice of 300 with 300 credit passes.
				if (item_select.selectItemParameter.masterData.BuyPrice > SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit)
				{
					this.set_shop_state( State.MessageBox );
					ItemMessageBox.Show(ItemMessageBox.MessageType.BuyNgMoney, () =>
					{
						this.set_shop_state( State.Select );
					}, null);
					return false;
				}
				break;
		}

		// The amount tested is the selected item's maxAmount, so the popup opens only when that
		// many more of this master id would fit.
		bool can_add_invnetory = SingletonDeletable<InventoryDataManager>.Instance.CanAddInventory(inventory_type, item_select.selectButtonData.Parameter.masterID, max_amount);
		if (can_add_invnetory)
		{
			return true;
		}

		switch (_show_type)
		{
			case ItemAmountPopupMenu.ShowType.BuyToBag:
				{
					this.set_shop_state( State.MessageBox );
					// The first callback returns to Select with the enter sound; the second only
					// plays the cancel sound.
					ItemMessageBox.Show(ItemMessageBox.MessageType.BuyBagMax, () =>
					{
						this.set_shop_state( State.Select );
						SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
					}, () =>
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
					});
					return false;
				}
			case ItemAmountPopupMenu.ShowType.BuyToGarage:
				{
					this.set_shop_state(State.MessageBox);
					ItemMessageBox.Show(ItemMessageBox.MessageType.BuyGarageMax, () =>
					{
						this.set_shop_state(State.Select);
						SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1); 
					}, () =>
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
					});
					return false;
				}
		}

		return true;
	}
	//-------------------------------------------------------------------------------------
	private void popup_select(ItemAmountPopupMenu.ShowType _show_type, int _number)
	{
		// Nothing is sent without a current selection.
		if (null == this.item_select.selectItemParameter)
		{
			return;
		}

		long item_unique_id = this.item_select.selectItemParameter.uniqueID;
		// The selection is cached because item_sell may run later from a message box callback, and
		// item_comm_end_show_message_box reports these values after the inventory refresh.
		this.select_item_unique_id = item_unique_id;
		this.select_item_type = item_select.selectItemParameter.itemType;
		this.select_item_name = this.item_select.selectButtonData.Name;
		this.select_item_amount = _number;
		switch( _show_type )
		{
			case ItemAmountPopupMenu.ShowType.SellFromBag:
				{
					bool is_sell_rank_warning = false;
					bool is_sell_max_fc = false;

					// rank4以上のアイテムはワーニングを出す
					if( 4 <= (int)item_select.selectItemParameter.itemRank )
					{
						is_sell_rank_warning = true;
					}

					// 所持FC + 売却金額の値が999999999を越えないか
					long after_sell_fc = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit + (item_select.selectItemParameter.masterData.SellPrice * _number);
					if ( 999999999 < after_sell_fc )
					{
						is_sell_max_fc = true;
					}

					// いずれにも当てはまらない場合はそのまま売却
					if ( !is_sell_rank_warning && !is_sell_max_fc )
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CASH);
						// With neither warning, the sell request goes out at once and the state
						// stays at Connection until item_sell_end.
						SingletonDeletable<InventoryCommManager>.Instance.SellItemReq(item_unique_id, _number, inventory_type, this.item_sell_end );
						set_shop_state(State.Connection);
					}
					else
					{
						// Each warning's confirm callback calls item_sell. When both apply, the
						// credit warning is shown first and its confirm opens the rank warning, so
						// the sale needs two confirmations. The cancel callback is null, so
						// declining sends nothing.
						if ( is_sell_rank_warning && !is_sell_max_fc )
						{
							ItemMessageBox.Show(ItemMessageBox.MessageType.SellRankWarning, () =>
							{
								this.item_sell();
							}, null);
						}
						else if ( !is_sell_rank_warning && is_sell_max_fc )
						{
							ItemMessageBox.Show(ItemMessageBox.MessageType.SellMaxFc, () =>
							{
								this.item_sell();
							}, null);
						}
						else
						{
							// 最大所持FCを越えたら
							ItemMessageBox.Show(ItemMessageBox.MessageType.SellMaxFc, () =>
							{
								ItemMessageBox.Show(ItemMessageBox.MessageType.SellRankWarning, () =>
								{
									this.item_sell();
								}, null);
							}, null);
						}
						// The popup closes and the state returns to Select while the warning boxes
						// are open; item_sell later switches to Connection.
						this.popup_close();
					}
				}
				break;
			case ItemAmountPopupMenu.ShowType.BuyToBag:
			case ItemAmountPopupMenu.ShowType.BuyToGarage:
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CASH);
				// Buys send the shop id and the item's display id, not its unique id, with the
				// amount chosen in the popup.
				SingletonDeletable<InventoryCommManager>.Instance.BuyItemReq(this.show_shop_id, this.inventory_type, item_select.selectItemParameter.displayID, this.select_item_amount, this.item_buy_end );
				set_shop_state(State.Connection);
				break;
			default:
				return;
		}
	}
	//-------------------------------------------------------------------------------------
	private void item_sell_end(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_res)
	{
		// パケットの初回解析時にキャストできない場合はエラー
		Geo.Common.Packet.ShopItemSellRes packet_res =
			ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.ShopItemSellRes>( _packet_res );

		// リザルトが成功でない場合はエラー
		if ( ReqResTimeoutResult.Success != _result || packet_res == null || packet_res.Result != Geo.Common.GameParameter.RequestResult.Success )
		{
			// On any failure, closing the error box hides the whole shop. The popup is closed
			// right away, which returns the state to Select.
			ItemMessageBox.ShowErrorMessage(string.Empty, () =>
			{
				this.hide();
			});
			this.popup_close();
			return;
		}

		// Success does not update the list directly; it refreshes the bag inventory, and
		// on_inventory_req_finish_event reports the result once that completes.
		this.inventory_list_req( InventoryReqState.ItemSellFromBag );
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// 通信が終了した時
	/// </summary>
	private void item_buy_end(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_res)
	{
		// パケットの初回解析時にキャストできない場合はエラー
		Geo.Common.Packet.ShopItemBuyRes packet_res =
			ReqResTimeoutTask.ResponsePacketCast<Geo.Common.Packet.ShopItemBuyRes>( _packet_res );

		// リザルトが成功でない場合はエラー
		if ( ReqResTimeoutResult.Success != _result || packet_res == null || packet_res.Result != Geo.Common.GameParameter.RequestResult.Success )
		{
			ItemMessageBox.ShowErrorMessage(string.Empty, () => 
			{
				this.hide();
			});
			this.popup_close();
			return;
		}

		InventoryReqState state = InventoryReqState.None;
		// The open shop type decides both which list is requested and which voice plays; any other
		// type stops without a refresh.
		switch (this.currentShopType)
		{
			case ShopType.BuyToBag:
				state = InventoryReqState.ItemBuyToBag;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_SHOP_BUY_BAG);
				break;
			case ShopType.BuyToGarage:
				state = InventoryReqState.ItemBuyToGarage;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_VO_SHOP_BUT_GARAGE);
				break;
			default:
				return;
		}

		this.inventory_list_req( state );
	}
	//-------------------------------------------------------------------------------------
	private void inventory_list_req( InventoryReqState _req_state )
	{
		// Bag lists are fetched for the first opening, bag buys and sells; only garage buys fetch
		// the garage. An unknown state sends nothing and leaves inventory_req_state unchanged.
		switch( _req_state )
		{
			case InventoryReqState.Initalize:
			case InventoryReqState.ItemBuyToBag:
			case InventoryReqState.ItemSellFromBag:
				SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq( InventoryCommManager.InventoryListReqType.Bag, false );
				break;
			case InventoryReqState.ItemBuyToGarage:
				SingletonDeletable<InventoryCommManager>.Instance.InventoryListReq( InventoryCommManager.InventoryListReqType.Garage, false );
				break;
			default:
				return;
		}

		inventory_req_state = _req_state;
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// インベントリリクエストが終了イベント
	/// </summary>
	private void on_inventory_req_finish_event()
	{
		// Ignores events while the shop is closed, on top of the unregistering in finalize.
		if (!this.isShow)
		{
			return;
		}
		switch (inventory_req_state)
		{
			case InventoryReqState.Initalize:
				// 通信後に取得開始、なければここ
				this.change_category_and_inventory_data(this.category_filter_window.selectFilter, true);
				set_shop_state(State.Select);
				break;
			case InventoryReqState.ItemBuyToBag:
			case InventoryReqState.ItemBuyToGarage:
				// Buying into the bag and buying into the garage show the same BuyEnd message.
				ItemMessageBox.ItemMessageType item_message_type = ItemMessageBox.ItemMessageType.BuyEnd;
				this.item_comm_end_show_message_box( item_message_type );				
				break;
			case InventoryReqState.ItemSellFromBag:
				item_message_type = ItemMessageBox.ItemMessageType.SellEnd;
				this.item_comm_end_show_message_box( item_message_type );
				break;
			default:
				return;
		}
		// Reset only after a handled case; the default branch returns first and leaves the state
		// as it was.
		this.inventory_req_state = InventoryReqState.None;
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// アイテムの通信が行われた時のメッセージボックスを表示
	/// </summary>
	private void item_comm_end_show_message_box( ItemMessageBox.ItemMessageType _type )
	{
		// ポップアップを消して、データを取得しに行く
		this.popup_close();
		// The list is rebuilt without scrolling to the top, so the selection stays in place. Then
		// the detail panel and buttons are refreshed for the item now selected, whose stock or
		// amount may have changed.
		this.change_category_and_inventory_data(this.category_filter_window.selectCategory, false);
		this.callback_item_select(item_select.selectItemParameter);
		// The message uses the values cached in popup_select; closing it returns to Select with
		// the enter sound.
		ItemMessageBox.ShowItemMessage(_type, this.select_item_type, this.select_item_name, this.select_item_amount, () =>
		{
			// メッセージが消えた時
			this.set_shop_state(State.Select);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
		});
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// アイテムを売却
	/// </summary>
	private void item_sell()
	{
		// The item and the amount come from the values stored when the popup was answered.
		long item_unique_id = this.select_item_unique_id;
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CASH);
		SingletonDeletable<InventoryCommManager>.Instance.SellItemReq(item_unique_id, this.select_item_amount, inventory_type, this.item_sell_end );
		set_shop_state(State.Connection);
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// ポップアップメニューを閉じる
	/// </summary>
	private void popup_close()
	{
		// Error and warning paths also use this to put the state back to Select.
		this.shop_popup_window.Hide();
		this.set_shop_state( State.Select );
	}
	//=====================================================================================
	/// <summary>
	/// フェンリルクレジットの表示更新
	/// </summary>
	public void UIRefreshTaldavexCredit()
	{
		// Public so other code can refresh the display after the credit changes. Does nothing
		// while the shop is closed or before init has found the text.
		if (false == this.isShow)
		{
			return;
		}

		if (null != this.text_taldavex_credit)
		{
			// パラメータを更新し、アイテム選択にセットする。
			this.text_taldavex_credit.text = SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString("#,0");
			// The "#,0" format groups thousands, so 1234567 shows as 1,234,567. Rebuilding the
			// list afterwards keeps the shown prices and counts in step without moving the scroll
			// position.
			this.change_category_and_inventory_data(this.category_filter_window.selectCategory, false);
		}
	}

	#endregion

	#endregion

	#region IWindow

	//=========================================================================================
	//=========================================================================================
	//
	//  IWindow
	//
	//=========================================================================================
	//=========================================================================================
	#region

	public WindowPriority Priority
	{
		get
		{
			// The priority WindowFocusManager gets for the window opened in ShowReq.
			return WindowPriority.ShopMenuRoot;
		}
	}

	/// <summary>
	/// is_load_end is false during loading, and every state other than Select blocks control, so
	/// the menu reports itself controllable only in Select once loaded.
	/// </summary>
	public bool IsEnableControll
	{
		get
		{
			// 操作していい状態は、表示されていて、ロードが終了、入力待ちの時
			return this.isShow && this.is_load_end && this.shop_state == State.Select;
		}
	}

	/// <summary>
	/// Runs the same path as the exit button: finalize, then the close callback, then the enter
	/// sound.
	/// </summary>
	public void OnEscape()
	{
		// 閉じるボタンを押した時と同等
		this.hide();
	}
	#endregion

	#endregion
}
