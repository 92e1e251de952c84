/*
 * Runs the in-game submenu as a singleton component: a menu button toggles an animated panel of
 * icons, and each icon either opens another manager's menu or asks for confirmation in a message
 * box before leaving the scene, mission or order. Awake creates the child menu managers and builds
 * the confirmation boxes once text data is ready. Start finds the UI objects, sets up the
 * animations and icons, and force-closes the panel. set_text_coroutine then fills the labels and
 * sets is_enable_manager, and change_active does nothing until that flag is set. Opening and
 * closing step through State in Update, and SceneInitialize plus the Set*Usable methods pick which
 * icons can be used from fixed flag tables indexed by SubMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Geo;
using Geo.Common;
using Geo.Common.Packet;

/// <summary>
/// サブメニュー管理クラス.
/// </summary>
public class SubMenuManager : SingletonMonoBehaviour<SubMenuManager>,IVisibleHandler, IWindow
{
	/// <summary>サブメニューパス</summary>
	private const string		path_submenu		= "SubMenu";
	/// <summary>バッグベースパス</summary>
	private const string		path_menu_base		= "MenuBase";
	/// <summary>メニューアイコンパス</summary>
	private const string		path_menu_icon		= "MenuIcon";
	/// <summary>リソース文面画像タグ</summary>
	private const string		path_menu_icon_text = "Text";
	/// <summary>閉じるボタン</summary>
	private const string		path_close			= "Close";
	/// <summary>ルビ文面パス</summary>
	private const string		path_ruby			= "Text_ruby";
	/// <summary>ラベル文面パス</summary>
	private const string		path_label_text		= "Labelbase/Text";
	/// <summary>NEW画像</summary>
	private const string		path_news			= "NewsImage";
	/// <summary>ユーザーの所持金パス(数字)</summary>
	private const string		path_money_value	= "BG/FrameFc/NumText";
	/// <summary>所持金のパラメータ表示名</summary>
	private const string		path_money_label	= "BG/FrameFc/MoneyText";

	/// <summary>SubMenuの状態</summary>
	private enum State
	{
		/// <summary>
		/// The values follow the open sequence: the base panel animates first, then the icons zoom
		/// in, then Idle; closing runs the icons out before the base shrinks.
		/// </summary>
		InBase			= 0,	// 起動中
		InIcon			= 1,	// 起動中
		Idle			= 2,	// 待機中
		OutIcon			= 3,	// 終了中
		OutBase			= 4,	// 終了中
		/// <summary>
		/// Blank is the fully closed state; isOpen is true in every other state, including while an
		/// animation is still running.
		/// </summary>
		Blank			= 5,	// 何もなし
	};

	/// <summary>サブメニューのタイプ</summary>
	public enum SubMenu
	{
		/// <summary>
		/// Values 0 to 11 index both icons and every USABLE_FLAGS table, so a value added before
		/// IconTotal needs a matching entry in each table.
		/// </summary>
		Item,		// 所持品
		Equipment,	// 装備
		Status,		// ステータス
		Factor,		// スキル
		Slot,		// スロット
		Order,		// オーダー
		Community,	// コミュニティ
		Party,		// パーティー
		Guild,		// ギルド
		Option,		// 設定
		MainMenu,	// メインメニュー

		LogOut,		// ログアウト
		/// <summary>
		/// IconTotal equals 12 and sizes icons and the flag tables; it is not a real menu.
		/// </summary>
		IconTotal,	// アイコン合計
		/// <summary>
		/// Ruby lies past IconTotal, so no icon or usable flag exists for it.
		/// </summary>
		Ruby,		// ルビ
	}

	/// <summary>リソース文面倍率</summary>
	private const float menu_icon_clearance	= 0.1f;
	/// <summary>アニメーション時間</summary>
	private const float animation_time		= 0.4f;
	/// <summary>アニメーション開始時の表示位置の右からずれ値</summary>
	private const float animation_start_horizon_pos	= 300f;

	/// <summary>フェンリルクレジットのポップアップ</summary>
	private const string path_common_popup	= "BG";
	/// <summary>
	/// Object under SubMenu that holds the UIBackFadeFilter shown behind the common popup by
	/// SetUpPopWindow.
	/// </summary>
	private const string path_common_fade	= "FadeUI";

	/// <summary>バッグの矩形位置</summary>
	private RectTransform rect_menu_base = null;
	/// <summary>メニューアイコンのRectTransform</summary>
	private RectTransform rect_menu_icon = null;
	/// <summary>メニューアイコンの文面</summary>
	private Text text_menu_icon = null;
	/// <summary>NEW表示</summary>
	private GameObject news_object = null;
	/// <summary>ユーザーの所持金(数字)</summary>
	private Text text_money_value = null;

	/// <summary>メニューアイコンの配列</summary>
	private SubMenuIcon[] icons = new SubMenuIcon[(int)SubMenu.IconTotal];

	/// <summary>メニューボタン</summary>
	private CommonButton button_menu = null;
	/// <summary>閉じるボタン</summary>
	private CommonButton button_close = null;
	/// <summary>二重処理防止フラグ</summary>
	private bool duplicate_flg = false;
	/// <summary>SubMenuの状態</summary>
	private State state = State.Blank;
	/// <summary>起動表示位置</summary>
	private Vector2 default_base_pos = new Vector2(0f, -50f);

	/// <summary>UIAnimationController</summary>
	private UIAnimationController ctr_anim_menu = null;
	/// <summary>ParamUIAnimation</summary>
	private ParamUIAnimation param_in = null;
	/// <summary>ParamUIAnimation</summary>
	private ParamUIAnimation param_out = null;

	/// <summary>Menu Cut-In Animation</summary>
	private UIAnimationController ctr_anim_cut_in = null;
	/// <summary>ParamUIAnimation</summary>
	private ParamUIAnimation param_cut_in = new ParamUIAnimation();

	/// <summary>コモンポップアップ</summary>
	private PopUpWindow common_popup = null;
	/// <summary>背景フィルター(真っ黒くろすけ出ないhoでておいで～♪)</summary>
	private UIBackFadeFilter back_fade_ui = null;

	/// <summary>強制リターンをしている最中はサブメニューを開かせない為のFlag</summary>
	private bool	is_use_message_box	= false;

	/// <summary> 使用可能アイコン(フィールド) </summary>
	private readonly bool[] USABLE_FLAGS_FIELD_3D				= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true,  true, true, false, true, true, true };
	/// <summary> 使用可能アイコン(ブリーフィング、ショップ) </summary>
	private readonly bool[] USABLE_FLAGS_MAIN_MENU				= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true,  true, true, false, true, false, true };
	/// <summary> 使用可能アイコン(デフォルト) </summary>
	private readonly bool[] USABLE_FLAGS_DEFAULT				= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true, false, true, false, true, false, false };
	/// <summary> 使用可能アイコン(チュートリアル01) </summary>
	private readonly bool[] USABLE_FLAGS_TUTORIAL				= new bool[(int)SubMenu.IconTotal]{ false, false, false, false, false, false, false,false, false, true, false, false };
	/// <summary> 使用可能アイコン(チュートリアル02) </summary>
	private readonly bool[] USABLE_FLAGS_TUTORIAL_02			= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  false, false, false, false,false, false, true, false, false };
	/// <summary> 使用可能アイコン(クラフトチュートリアル) </summary>
	private readonly bool[] USABLE_FLAGS_TUTORIAL_CRAFT			= new bool[(int)SubMenu.IconTotal]{ false, false, false, false, false, false, false,false, false, false,true,  false };
	/// <summary> 使用可能アイコン(オーダーチュートリアル) </summary>
	private readonly bool[] USABLE_FLAGS_ORDER_TUTORIAL			= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true, false,false, false, true, false, false };
	/// <summary> 使用可能アイコン(オーダー編成画面) </summary>
	private readonly bool[] USABLE_FLAGS_ORDER_READY			= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true, false,true,  false, true, false, false };
	/// <summary> 使用可能アイコン(オーダー中 出撃して不場合) </summary>
	private readonly bool[] USABLE_FLAGS_ORDER_MAIN_LEADER_NONMEMBER = new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true,	false,true,  false, true, true, true };
	/// <summary> 使用可能アイコン(オーダー中 出撃している場合) </summary>
	private readonly bool[] USABLE_FLAGS_ORDER_MAIN_GUEST		= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  true,	false,true,  false, true, true, true };
	/// <summary> 使用可能アイコン(ミッション中) </summary>
	private readonly bool[] USABLE_FLAGS_MISSION				= new bool[(int)SubMenu.IconTotal]{ true,  true,  true,  true,  true,  false,false,false, false, true, true, true };

	/// <summary>ブリーフィングに戻る(マスター表現)</summary>
	private ParamMessageBox	param_return_mainmenu = new ParamMessageBox();
	/// <summary>タイトルに戻る(マスター表現)</summary>
	private ParamMessageBox	param_return_title = new ParamMessageBox();
	/// <summary>ミッション中断(マスター表現)</summary>
	private ParamMessageBox	param_mission_destruction = new ParamMessageBox();
	/// <summary>ミッションスキップ(マスター表現)</summary>
	private ParamMessageBox param_mission_skip = new ParamMessageBox();
	/// <summary>オーダー離脱(確認)</summary>
	private ParamMessageBox param_order_destruction = new ParamMessageBox();

	/// <summary>NewのアクティブにしているSubmenu用の集合</summary>
	private HashSet<SubMenu> news_hash_set = new HashSet<SubMenu>();

	/// <summary>終了コールバック</summary>
	private DelBackSceneFinalize del_back_finalize = null;
	/// <summary>初期化コールバック</summary>
	private DelBackSceneInitialize del_back_initialize = null;
	/// <summary>終了コールバックデリゲート</summary>
	public delegate	void DelBackSceneFinalize();
	/// <summary>初期化コールバックデリゲート</summary>
	public delegate void DelBackSceneInitialize();

	/// <summary>メニューボタンゲームオブジェクト</summary>
	private GameObject	go_menu_button	= null;
	/// <summary>
	/// True from the moment opening starts until the close animation reaches Blank.
	/// </summary>
	public bool isOpen { get{ return State.Blank != state; } }
	/// <summary>
	/// RunMenu dispatches only in this state, so icons do nothing while the panel is animating.
	/// </summary>
	public bool IsIdle { get { return state == State.Idle; } }

	/// <summary>
	/// Set true only when Update reaches Idle; every close path, and ForceClose, puts it back to
	/// false.
	/// </summary>
	public bool IsEnableControll { get; private set; }

	/// <summary>ウィンドウ優先度</summary>
	public WindowPriority Priority { get { return WindowPriority.SubMenu; } }

	/// <summary>
	/// Reads common_popup, which is assigned in Start; RunMenu checks it so no icon reacts while
	/// the popup is shown.
	/// </summary>
	public bool isShowCommonPopUp { get { return common_popup.isShow; } }

	/// <summary>若干特殊処理 EquipSelectツりー</summary>
	private bool is_use_child_manager { get { return Singleton<EquipSelectManager>.Instance.isAwake ||
														SingletonMonoBehaviour<ItemMenuManager>.Instance.isAwake ||
														SingletonMonoBehaviour<StatusMenuManager>.Instance.isAwake ||
														SingletonMonoBehaviour<SkillMenuManager>.Instance.isAwake ||
														Singleton<CommunityMenuManager>.Instance.isAwake ||
														SingletonMonoBehaviour<PartyMenuManager>.Instance.isOpen;
												} }
	/// <summary>パーティ通信 事故り防止</summary>
	private bool is_party_comm = false;
	/// <summary>有効な場合は、マネージャー各所Updateいりクス</summary>
	private bool	is_enable_manager = false;



	/// <summary>
	/// BackSceneInitializeイベント登録関数
	/// </summary>
	/// <param name="_callback">デリゲート</param>
	public void RegisterInitialize( DelBackSceneInitialize _callback )
	{
		// The first callback is assigned and later ones are chained, so every registered callback
		// runs in registration order each time ForceClose runs; registering the same method twice
		// makes it run twice.
		if( null == del_back_initialize )
		{
			del_back_initialize = _callback;
		}
		else
		{
			del_back_initialize += _callback;
		}
	}

	/// <summary>
	/// BackSceneFinalizeイベント登録関数
	/// </summary>
	/// <param name="_callback">デリゲート</param>
	public void RegisterFinalize( DelBackSceneFinalize _callback )
	{
		// Same chaining as RegisterInitialize; these callbacks run from SceneFinalize.
		if( null == del_back_finalize )
		{
			del_back_finalize = _callback;
		}
		else
		{
			del_back_finalize += _callback;
		}
	}

	/// <summary>
	/// Awake関数
	/// </summary>
	private void Awake()
	{
		SetParent( "UICommonManager" );
		// Found here in Awake so that AttachVisibleHandler can return it; Start logs again and
		// stops its setup if this stays null.
		go_menu_button	= UIManager.FindChildObject( path_submenu + "/" + path_menu_icon );
		if( null == go_menu_button )
		{
			Debug.LogError("[SubMenuManager] Awake() Can't Find GameObject Path:" + path_submenu + "/" + path_menu_icon );
		}

		// Creates the child menu managers up front; RunMenu opens them through the same
		// singletons, and is_use_child_manager polls several of them to block icon input while one
		// is awake.
		SingletonMonoBehaviour<ItemMenuManager>.Instance.Create();
		Singleton<EquipSelectManager>.Instance.Create();
		SingletonMonoBehaviour<SkillMenuManager>.Instance.Create();
		SingletonMonoBehaviour<StatusMenuManager>.Instance.Create();
		SingletonMonoBehaviour<UiOptionManager>.Instance.Create();
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.Create();
		Singleton<CommunityMenuManager>.Instance.Create();
		SingletonMonoBehaviour<PartyMenuManager>.Instance.Create();

		// Built in a coroutine because the button captions and messages come from TextDataManager,
		// which may not be ready yet.
		StartCoroutine( async_create_message_box_parameter() );
	}

	/// <summary>
	/// メッセージボックスパラメータ作成関数
	/// </summary>
	private IEnumerator async_create_message_box_parameter()
	{
		while( !Singleton<TextDataManager>.Instance.isReady ) yield return null;	// 言語切り替え対応

		// メインメニューに戻る
		{
			// The Yes chain runs the action first, then the enter sound; the No button only plays
			// the cancel sound.
			GeneralWindowButtonManager.OnGeneralWindowButton del_menu  = null;
			del_menu  = go_to_briefiing;
			del_menu  += se_enter;

			param_return_mainmenu.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),true,se_cancel,false );
			param_return_mainmenu.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ),true,del_menu,false );
			// Whichever button closes the box clears is_use_message_box, which RunMenu sets just
			// before calling CreateMessageBox.
			param_return_mainmenu.AddCallBackAll( reset_use_messagebox_flag );
			param_return_mainmenu.SetParameters( MessageBoxType.Selections2 , Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.SubMenuText_ReturnToMainMenu ) , true , ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter	);
		}
		// タイトルに戻る
		{
			GeneralWindowButtonManager.OnGeneralWindowButton del_title  = null;
			del_title  = go_to_title;
			del_title  += se_enter;

			param_return_title.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),true,se_cancel,false );
			param_return_title.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ),true,del_title,false );
			param_return_title.AddCallBackAll( reset_use_messagebox_flag );
			param_return_title.SetParameters( MessageBoxType.Selections2 , Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.SubMenuText_DoLogout ) , true , ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter	);
		}

		// ミッション中断確認メッセージ
		{
			GeneralWindowButtonManager.OnGeneralWindowButton del_mission  = null;
			del_mission  = go_to_mission_destruction;
			// The mission abort, mission skip and order retire chains also call on_close_event so
			// the panel starts closing after the request; the main-menu and title chains close it
			// through change_active inside their own handlers.
			del_mission  += on_close_event;
			del_mission  += se_enter;

			param_mission_destruction.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),true,se_cancel,false );
			param_mission_destruction.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ),true,del_mission,false );
			param_mission_destruction.AddCallBackAll( reset_use_messagebox_flag );
			param_mission_destruction.SetParameters( MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.MissionCancel ) , true , ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter	);
		}
		// ミッションスキップ確認メッセージ
		{
			GeneralWindowButtonManager.OnGeneralWindowButton del_mission_skip  = null;
			del_mission_skip  =  go_to_mission_count_down_skip;
			del_mission_skip  += on_close_event;
			del_mission_skip  += se_enter;

			param_mission_skip.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),true,se_cancel,false );
			param_mission_skip.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ),true,del_mission_skip,false );
			param_mission_skip.AddCallBackAll( reset_use_messagebox_flag );
			param_mission_skip.SetParameters( MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.MissionSkip ), true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter	);
		}
		// オーダー離脱確認メッセージ
		{
			GeneralWindowButtonManager.OnGeneralWindowButton del_order  = null;
			del_order  =  order_rerire_main_menu;
			del_order  += on_close_event;
			del_order  += se_enter;

			param_order_destruction.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.No ),true,se_cancel,false );
			param_order_destruction.AddButtonParamater( Singleton<TextDataManager>.Instance.GetChoiceText( WordsAndText.ChoiceTextID.Yes ),true,del_order,false );
			param_order_destruction.AddCallBackAll( reset_use_messagebox_flag );
			param_order_destruction.SetParameters( MessageBoxType.Selections2, Singleton<TextDataManager>.Instance.GetOrderMenuTextData( WordsAndText.OrderMenuID.MessageBoxRerireSelect ), true, ParamMessageBox.AlphaStrength.LIGHT, TextAnchor.MiddleCenter	);
		}
	}

	/// <summary>
	/// メッセージボックス拒否レスポンス
	/// （拒否適応範囲が広すぎるので隠れた場所へ）
	/// </summary>
	private void reset_use_messagebox_flag()
	{
		// Runs from every confirmation button and from ForceClose, so a box that closes any way
		// lets RunMenu accept icons again.
		is_use_message_box = false;
	}

	/// <summary>
	/// ビジブルハンドラーコールバック
	/// </summary>
	/// <param name="visible_handler">ビジブルハンドラー</param>
	/// <param name="type">表示タイプ</param>
	/// <returns>ゲームオブジェクト</returns>
	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler , UI_VIEW_TYPES _type )
	{
		// Both arguments are ignored; the caller always receives the menu button found in Awake.
		return go_menu_button;
	}

	/// <summary>
	/// Start関数
	/// </summary>
	private void Start()
	{
		string	a_base_path	= path_submenu + "/" + path_menu_base;
		// Every early return in Start skips all the remaining setup, including the icon creation
		// and the closing ForceClose call.
		GameObject a_go = UIManager.FindChildObject( a_base_path + "/" + path_close );
		if( null == a_go )
		{
			Debug.LogError("SetupDefaultState() Can't GameObject path:" + a_base_path + "/" + path_close );
			return;
		}
		button_close = a_go.GetComponent<CommonButton>();
		button_close.SetResponse( on_close_event );

		if( null == go_menu_button )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject Path:" + path_submenu + "/" + path_menu_icon );
			return;
		}

		button_menu = go_menu_button.GetComponent<CommonButton>();
		if( null == button_menu )
		{
			// A missing CommonButton is only logged here, and Start keeps going.
			Debug.Log("[SubMenuManager] Start() Can't Get GetComponent<CommonButton>();" );
		}

		// The root scale is refreshed before the anchor position below is read.
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();
		// メニューアイコン位置
		rect_menu_icon							= go_menu_button.GetComponent<RectTransform>();
		// Puts the icon's center inside the top-right corner by half its size plus 10% clearance;
		// for a 100×80 icon the offset is x = -50 - 10 = -60 and y = -40 - 8 = -48.
		rect_menu_icon.anchoredPosition			= UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Top)
													+ new Vector3(rect_menu_icon.sizeDelta.x * -0.5f + rect_menu_icon.sizeDelta.x * -menu_icon_clearance,
																	rect_menu_icon.sizeDelta.y * -0.5f + rect_menu_icon.sizeDelta.y * -menu_icon_clearance,
																	0f);

		// The cut-in animation moves the menu button itself, not the panel.
		ctr_anim_cut_in = go_menu_button.GetComponentWithAdd<UIAnimationController>();
		param_cut_in.SetAnimationTime( animation_time );

		Vector2 pos = go_menu_button.GetComponent<RectTransform>().anchoredPosition;
		Vector2 start_pos = pos;
		start_pos.x += animation_start_horizon_pos;
		// The button slides in from 300 units to its right; with an anchored x of -60 the slide
		// starts at 240 and ends at -60.
		param_cut_in.SetTranslateAnimation( start_pos , pos , InterpolationType.INTERPOLATE_CIRCLE );

		// バッグの矩形
		a_go = UIManager.FindChildObject( a_base_path );
		if( null == a_go )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject :" + a_base_path );
			return;
		}
		rect_menu_base = a_go.GetComponent<RectTransform>();

		// コモンポップアップ設定
		a_go = UIManager.FindChildObject( path_submenu + "/" + path_common_popup );
		if( null == a_go )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject :" + path_submenu + "/" + path_common_popup );
			return;
		}
		// Centered under SubMenu and hidden at once, so the popup never shows until
		// SetUpPopWindow(true).
		a_go.transform.localPosition = Vector3.zero;
		common_popup = a_go.GetComponentWithAdd<PopUpWindow>();
		common_popup.HideImmediately();

		a_go = UIManager.FindChildObject( path_submenu + "/" + path_common_fade );
		if( null == a_go )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject :" + path_submenu + "/" + path_common_fade );
			return;
		}
		a_go.transform.localPosition = Vector3.zero;
		back_fade_ui = a_go.GetComponent<UIBackFadeFilter>();
		back_fade_ui.SetVisibleImmediate( false );

		// バッグアニメーション設定
		ctr_anim_menu = rect_menu_base.gameObject.GetComponentWithAdd<UIAnimationController>();
		// アニメーション設定
		param_in = new ParamUIAnimation();
		// 0.4 × 0.3 gives a 0.12-second open: the panel grows from zero scale at the icon's
		// position to full size at default_base_pos (0, -50).
		param_in.SetAnimationTime(animation_time * 0.3f);
		param_in.SetScaleAnimation(new Vector2(0f, 0f), Vector2.one, InterpolationType.INTERPOLATE_DECELERATION);
		// The start point is the icon position as it is right now; moving the icon later does not
		// change these animations.
		param_in.SetTranslateAnimation(rect_menu_icon.anchoredPosition, default_base_pos, InterpolationType.INTERPOLATE_DECELERATION);

		param_out = new ParamUIAnimation();
		param_out.SetAnimationTime(animation_time * 0.3f);
		param_out.SetScaleAnimation(Vector2.one, new Vector2(0f, 0f), InterpolationType.INTERPOLATE_DECELERATION);
		// param_out is the exact reverse of param_in, shrinking the panel back into the icon.
		param_out.SetTranslateAnimation(default_base_pos, rect_menu_icon.anchoredPosition, InterpolationType.INTERPOLATE_DECELERATION);

		// メニューアイコンを作成
		string	menu_icon_base_path	= a_base_path;
		// Builds one SubMenuIcon per value 0 to 11; the null checks on icons elsewhere cover calls
		// made before this loop has run.
		for( int i = 0; i < (int)SubMenu.IconTotal; ++i) {
			icons[i]	= new SubMenuIcon( menu_icon_base_path , (SubMenu)i );
		}

		// NEW
		news_object = UIManager.FindChildObject( path_submenu + "/" + path_menu_icon + "/" + path_news );
		// The shared NEW badge on the menu button starts hidden; SetActiveNews turns it on while
		// any icon has news.
		news_object.SetActive( false );

		// 所持金
		GameObject a_go_money = UIManager.FindChildObject( path_submenu + "/" + path_money_value );
		text_money_value = a_go_money.GetComponent<Text>();

		// Leaves the panel in Blank with its animation snapped to the end and the initialize
		// callbacks run.
		ForceClose();

		// テキスト設定が終わるまでは無効
		is_enable_manager = false;

		StartCoroutine( set_text_coroutine() );

	}

	/// <summary>
	/// テキスト設定コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator set_text_coroutine()
	{
		while( !Singleton<TextDataManager>.Instance.isReady ) yield return null;

		string	a_base_path	= path_submenu + "/" + path_menu_base;

		// 矩形リセット(工数削減の為にこのタイミングで行うo(`ω´*)o グッ！)
		rect_menu_base.anchoredPosition			= default_base_pos;

		// ルビ文章
		GameObject a_go = UIManager.FindChildObject( a_base_path + "/" + path_ruby );
		if( null == a_go )
		{
			Debug.LogError("SetupDefaultState() Can't GameObject path:" + a_base_path + "/" + path_ruby );
		}else
		{
			Text a_resource_text		= a_go.GetComponent<Text>();
			a_resource_text.text		= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.SubMenuLabel_Ruby );
		}
		// ラベル文章
		a_go = UIManager.FindChildObject( a_base_path + "/" + path_label_text );
		if( null == a_go )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject Path:" + a_base_path + "/" + path_label_text );
		}else
		{
			Text a_resource_text		= a_go.GetComponent<Text>();
			a_resource_text.text		= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Menu );
		}
		// メニューの文章(漢字)
		a_go = UIManager.FindChildObject( path_submenu + "/" + path_menu_icon + "/" + path_menu_icon_text );
		if( null == a_go )
		{
			Debug.LogError("[SubMenuManager] Start() Can't Find GameObject Path:" + path_submenu + "/" + path_menu_icon + "/" + path_menu_icon_text );
		}else
		{
			text_menu_icon = a_go.GetComponent<Text>();
			text_menu_icon.text		= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Menu );
		}

		//各アイコンにメニューの名前をセット
		for ( int i = 0; i < (int)SubMenu.IconTotal; ++i)
		{
			// Runs only after TextDataManager is ready, so each icon can read its caption.
			icons[i].InitText();
		}

		//Credit
		GameObject a_go_money_label = UIManager.FindChildObject( path_submenu + "/" + path_money_label );
		Text text_money_label = a_go_money_label.GetComponent<Text>();
		// The label object itself is used without a null check; only the Text component is
		// checked.
		if( null != text_money_label )
		{
			text_money_label.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.HasMoney );
		}

		a_go = UIManager.FindChildObject( path_submenu );
		// The whole submenu root is anchored at zero before the manager is enabled.
		a_go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		// 全部OK
		is_enable_manager = true;
		yield break;
	}

	/// <summary>
	/// メニューを開閉するボタンの押下イベント
	/// </summary>
	private void on_menu_button_event()
	{
		// 再登録(上書き注意)
		button_menu.SetResponse(on_menu_button_event);

		// Taps are ignored while any message box is shown.
		if (SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake) { return; }

		// The button toggles only from the two resting states; presses during an animation fall to
		// default and do nothing.
		switch (state)
		{
			case State.Blank:
				change_active(true);
				se_window();
				break;
			case State.Idle:
				change_active(false);
				se_window();
				break;
			default:
				// OMG～
				break;
		}
	}

	/// <summary>メニューをオープンする</summary>
	public void ShowMenuWindow() {
		// Open-only entry point: it never closes, and it also refuses when the menu button is
		// inactive or a message box is shown.
		if (State.Blank != state) { return; }
		// Button非アクティブ中は開かせないでおく
		if( null == go_menu_button ||
			false==go_menu_button.activeSelf ) { return; }

		if ( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ) { return; }

		change_active(true);
		se_window();
	}

	/// <summary>
	/// 閉じるボタンの押下イベント
	/// </summary>
	private void on_close_event()
	{
		// 再登録
		button_close.SetResponse( on_close_event );

		// Closing is allowed only from Idle, so the close button does nothing mid-animation.
		if (State.Idle != state) {  return;  }

		change_active(false);
		se_window();
	}

	/// <summary>Escape時の対応</summary>
	public void OnEscape() {
		// The sound plays even if change_active returns early; with no state check, closing from
		// InBase reverses the base directly and from any other state it zooms the icons out and
		// enters OutIcon.
		se_window();
		change_active( false );
	}

	/// <summary>閉じるボタンを反応させるよう内部登録し直す</summary>
	public void SetResponseButtonClose() {
		button_close.SetResponse( on_close_event );
	}

	/// <summary>閉じるボタンを反応しなくさせる</summary>
	public void SetDeactiveButtonClose() {
		button_close.SetDeactive();
	}

	/// <summary>
	/// 毎フレームごとに呼ばれる
	/// </summary>
	private void Update()
	{
		// Advances the open and close sequences one check per frame; each state waits for its
		// animation to report that it has ended.
		switch (state)
		{
			case State.InBase:
				// Once the base panel has grown, every icon starts its zoom-in.
				if (ctr_anim_menu.is_end)
				{
					//アイコンのアニメーション開始
					for (int i = 0; i < icons.Length; ++i)
					{
						icons[i].Activate();
					}
					state = State.InIcon;
				}
				break;
			case State.InIcon:
				// Controls are enabled only after every icon has finished.
				if (is_icon_anim_end())
				{
					state		= State.Idle;
					IsEnableControll = true;
				}
				break;
			case State.Idle:
				break;
			case State.OutIcon:
				// When every icon has zoomed out, the base shrink starts.
				if (is_icon_anim_end())
				{
					ctr_anim_menu.RunAnimation(param_out);
					state = State.OutBase;
				}
				break;
			case State.OutBase:
				if (ctr_anim_menu.is_end)
				{
					state = State.Blank;
					ctr_anim_menu.gameObject.SetActive(false);
					Singleton<WindowFocusManager>.Instance.CloseWindow(this);
				}
				break;
			case State.Blank:
				break;
		}

		// Cleared at the end of every frame, so RunMenu dispatches at most one icon per frame.
		duplicate_flg = false;
	}

	/// <summary>
	/// アイコンのアニメーションが終了しているか
	/// </summary>
	/// <returns>true アニメーション終了</returns>
	private bool is_icon_anim_end()
	{
		// Returns true only when every icon reports zoomIsEnd; one icon still moving keeps Update
		// in its current state.
		for (int i = 0; i < icons.Length; ++i)
		{
			bool isEnd = icons[i].zoomIsEnd;
			if (!isEnd)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// シーンに最初に入った時の初期化
	/// </summary>
	/// <param name="scene_id">SceneID</param>
	public void SceneInitialize(Scenes _scene_id) {
		// Tables are applied in priority: the scene picks first (Field3D, Briefing, otherwise
		// DEFAULT), an order tutorial or own active order overrides it, and a running mission
		// overrides everything; for example Field3D during a mission ends with
		// USABLE_FLAGS_MISSION.
		bool[] fbinary	= USABLE_FLAGS_DEFAULT;
		switch( _scene_id ) {
		case Scenes.Field3D:						// フィールドでは一部のアイコンが使用不可
			fbinary		= USABLE_FLAGS_FIELD_3D;
			break;
		case Scenes.Briefing:
			fbinary		= USABLE_FLAGS_MAIN_MENU;	// ブリーフィングではミニマップとスキルを使用可能
			break;
		}

		if( OrderCommon.isOrderTutorial )
		{
			fbinary = USABLE_FLAGS_ORDER_TUTORIAL;
		}else
		if( SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderStart )
		{
			// Leader and NonMember share one table and every other position uses the guest table;
			// the two tables hold the same values.
			switch( SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() )
			{
			case PartyManager.Position.NonMember:
			case PartyManager.Position.Leader:
				fbinary = USABLE_FLAGS_ORDER_MAIN_LEADER_NONMEMBER;
				break;
			default:
				fbinary = USABLE_FLAGS_ORDER_MAIN_GUEST;
				break;
			}

		}

		// IsEntity is tested before Instance is read.
		if( SingletonMonoBehaviour<MissionManager>.IsEntity
			&& SingletonMonoBehaviour<MissionManager>.Instance.isMission )
		{
			fbinary = USABLE_FLAGS_MISSION;
		}

		//　New情報はタイトルに戻った時にリセットする
		if( _scene_id == Scenes.Title )
		{
			// News state lives only until the game is back at Title: the set and the shared badge
			// are cleared here, and each icon's badge below.
			news_hash_set.Clear();
			news_object.SetActive( false );
		}

		for(int i=0;i<(int)SubMenu.IconTotal;++i) {
			if(null!=icons[i]) {
				// 使用不可なものをリストから除外
				icons[i].SetUsable(fbinary[i]);
				// タイトルに来る時はもう使ってなんかいない筈だからインチキ抜きへ
				if( _scene_id == Scenes.Title ) {
					icons[i].SetActiveNews( false );
				}
			}
		}
		// The menu button is re-enabled before the panel is snapped closed.
		SetMenuButtonState(true);

		//	初期化
		ForceClose();

	}

	/// <summary>
	/// SubMenuに関わるイベントが終了した時の終了処理
	/// </summary>
	/// <param name="scene_id">SceneID</param>
	public void SceneFinalize( Scenes _scene_id ) {

		// Runs every callback chained by RegisterFinalize, in registration order; the scene id is
		// not used.
		if( del_back_finalize != null ){
			del_back_finalize();
		}
	}

	/// <summary>チュートリアルの使用可能UI設定</summary>
	public void SetTutorialUsable()
	{
		//フィールドから移ってくるので初期化が終わった後に呼ぶ
		bool[]	fbinary		  = USABLE_FLAGS_TUTORIAL;
		// In this table only Option (index 9) is usable; unlike SetField3DUsable, no order check
		// follows.
		for( int i = 0 ; i < (int)SubMenu.IconTotal ; ++i )
		{
			if( null != icons[i] )
			{
				// 使用不可なものをリストから除外
				icons[i].SetUsable( fbinary[i] );
			}
		}
	}

	/// <summary>チュートリアル2の使用可能UI設定</summary>
	public void SetTutorial02Usable()
	{
		//フィールドから移ってくるので初期化が終わった後に呼ぶ
		bool[]	fbinary		  = USABLE_FLAGS_TUTORIAL_02;
		// Leaves Item, Equipment, Status and Option usable, and the rest disabled.
		for( int i = 0 ; i < (int)SubMenu.IconTotal ; ++i )
		{
			if( null != icons[i] )
			{
				// 使用不可なものをリストから除外
				icons[i].SetUsable( fbinary[i] );
			}
		}
	}

	/// <summary>クラフトチュートリアルの使用可能UI設定</summary>
	public void SetTutorialCraftUsable() {
		// フィールドから移ってくるので初期化が終わった後に呼ぶ
		bool[]	fbinary	= USABLE_FLAGS_TUTORIAL_CRAFT;
		// Only MainMenu (index 10) stays usable in the craft tutorial.
		for( int i=0; i<(int)SubMenu.IconTotal; ++i ) {
			if( null!=icons[i] ) {
				// 使用不可なものをリストから除外
				icons[i].SetUsable( fbinary[i] );
			}
		}
	}

	/// <summary>出撃前のオーダー準備場面での使用可能UI設定</summary>
	public void SetOrderReadyUsable()
	{
		// Same table as the default except that Party (index 7) is usable.
		bool[]	fbinary		  = USABLE_FLAGS_ORDER_READY;
		for( int i = 0 ; i < (int)SubMenu.IconTotal ; ++i )
		{
			if( null != icons[i] )
			{
				// 使用不可なものをリストから除外
				icons[i].SetUsable( fbinary[i] );
			}
		}
	}

	/// <summary>フィールド内での使用可能UI設定</summary>
	public void SetField3DUsable()
	{
		// The order check afterwards can still disable MainMenu and LogOut on top of this table.
		bool[]	fbinary		  = USABLE_FLAGS_FIELD_3D;
		for( int i = 0 ; i < (int)SubMenu.IconTotal ; ++i )
		{
			if( null != icons[i] )
			{
				// 使用不可なものをリストから除外
				icons[i].SetUsable(fbinary[i]);
			}
		}

		set_order_discontinuation_usable();
	}


	/// <summary>オーダー中行動中の使用可能UI設定</summary>
	public void SetOrderUsable()
	{
		// Changes nothing unless the player's own order has started.
		if( !SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderStart ) return;

		bool[] fbinary = null;
		switch( SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() )
		{
		case PartyManager.Position.NonMember:
		case PartyManager.Position.Leader:
			fbinary = USABLE_FLAGS_ORDER_MAIN_LEADER_NONMEMBER;
			break;
		default:
			fbinary = USABLE_FLAGS_ORDER_MAIN_GUEST;
			break;
		}
	
		for( int i = 0 ; i < (int)SubMenu.IconTotal ; ++i )
		{
			if( null != icons[i] )
			{
				// 使用不可なものをリストから除外
				icons[i].SetUsable( fbinary[i] );
			}
		}

		set_order_discontinuation_usable();
	}

	/// <summary>オーダー中止可不可UI設定</summary>
	public void set_order_discontinuation_usable() {
		// Can only disable MainMenu and LogOut; it never enables them again, so a later table call
		// is needed to restore them.
		if( false == is_order_discontinuation() )
		{
			icons[(int)SubMenu.MainMenu].SetUsable( false );
			icons[(int)SubMenu.LogOut].SetUsable( false );
		}
	}

	/// <summary>サブメニューを強制的に閉じる</summary>
	public void ForceClose() {
		//アイコンアニメーションリセット
		for( int i=0; i<icons.Length; ++i ) {
			// Snaps everything closed without animation: icons are reset, and param_out is started
			// and jumped to its end so the panel is at zero scale before it is hidden.
			SubMenuIcon icon = icons[i];
			if( null==icon ) { continue; }
			icon.AnimationInitialize();
		}
		//外枠アニメーションリセット
		ctr_anim_menu.RunAnimation( param_out );
		ctr_anim_menu.SetToEnd();
		ctr_anim_menu.gameObject.SetActive(false);

		state = State.Blank;

		// The popup and fade are hidden at once rather than animated.
		if( common_popup.isShow ) {
			common_popup.HideImmediately();
		}

		if( back_fade_ui.isVisible ) {
			back_fade_ui.SetVisibleImmediate( false );
		}
		
		// Runs every callback chained by RegisterInitialize; this happens on each ForceClose,
		// which Start and SceneInitialize both call.
		if( null != del_back_initialize ) {
			del_back_initialize();
		}

		// Cleared here as well, so a force-close while a box is open does not leave RunMenu
		// blocked.
		reset_use_messagebox_flag();

		// Re-enables the virtual stick that SetUpPopWindow(true) disabled.
		SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
		IsEnableControll	= false;

		// Released whatever the state was, because the panel is now closed.
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}

	/// <summary>
	/// メニューを起動する
	/// </summary>
	/// <param name="_menu">SubMenuの種類</param>
	public void RunMenu(SubMenu _menu)
	{
		// 二重処理防止チェック
		if (duplicate_flg) {  return; }
		// 準備中もダメってな
		if (isShowCommonPopUp) { return; }

		// Together with the checks above and below, an icon dispatches only in Idle, with no
		// popup, message box, awake child menu or party request pending.
		if ( is_use_message_box ) { return; }

		if ( is_use_child_manager ) { return; }

		if( is_party_comm ) { return; }

		if (State.Idle != state) {  return;  }

		// Each case hands off to another manager; the submenu itself stays open behind it.
		switch( _menu ) {
		case SubMenu.Item:			//持ち物のメニュー呼び出し
			SingletonMonoBehaviour<ItemMenuManager>.Instance.Show();
			break;
		case SubMenu.Equipment:		//装備のメニュー呼び出し
			go_to_equip();
			break;
		case SubMenu.Status:		//ステータスのメニュー呼び出し
			SingletonMonoBehaviour<StatusMenuManager>.Instance.SetActive(true);
			break;
		case SubMenu.Factor:		//スキルのメニュー呼び出し
			SingletonMonoBehaviour<SkillMenuManager>.Instance.UISetActive(true);
			// Only the Factor case plays its own window sound here.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
			break;
		case SubMenu.Slot:			//スロットのメニュー呼び出し
			SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SetActive( true );
			break;
		case SubMenu.Order:
			SingletonMonoBehaviour<OrderSubMenuManager>.Instance.Open();
			break;
		case SubMenu.Community:
			Singleton<CommunityMenuManager>.Instance.SetActive(true);
			break;
		case SubMenu.Party:
			// Blocks further icons until the party response arrives; the callback clears the flag
			// and hides the loading screen even when the response is null.
			is_party_comm = true;
			SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
			// パーティー登録情報取得
			SingletonDeletable<PartyCommManager>.Instance.RequestRegisterInfo( ( PartyRes _res_packet )=>{
				is_party_comm = false;
				SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
				if( null==_res_packet ) { return; }
				var res = _res_packet.CreatePartyPacket<PartyRegisterInfoRes>();
				if( null==res ) { return; }

				PartyManager.Position pos = SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition();
				bool is_can_comm = false;
				// Communication is allowed whenever Intention differs from Purpose.None, for
				// example any purpose set by the player.
				if( (byte)PartyManager.Purpose.None!=res.Intention ) { is_can_comm = true; }
				SingletonMonoBehaviour<PartyMenuManager>.Instance.Open( pos , is_can_comm );
			});
			break;
		case SubMenu.Guild:			//ギルドのメニュー呼び出し
			// No action is taken, although duplicate_flg is still set below.
			break;
		case SubMenu.Option:		//オプションのメニュー呼び出し
			SingletonMonoBehaviour<UiOptionManager>.Instance.OpenmMenu();
			break;
		case SubMenu.MainMenu:		// メインメニューに戻る
			// Nothing happens during a fade or while the order cannot be stopped; otherwise the
			// box is chosen as order battle, then mission waiting for clear (skip), then mission
			// (abort), then plain return to main menu.
			if ( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) { break; }
			if( !is_order_discontinuation() ) { break; }
			if( SingletonMonoBehaviour<OrderManager>.Instance.isMyOrderBattle ) {// 戦闘中にオーダー起動してたらなー
				is_use_message_box = true;
				SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_order_destruction );
			}else {
				is_use_message_box = true;
				if( SingletonMonoBehaviour<MissionManager>.Instance.isMission ) {
					if( SingletonMonoBehaviour<MissionManager>.Instance.isWaitClear ) {// クリア待ちならスキップ確認
						SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_mission_skip );
					}else {
						SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_mission_destruction );
					}
				}else {
					SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_return_mainmenu );
				}
			}

			break;
		case SubMenu.LogOut:		// ログアウト
			// The fade and order checks for logout run only after Yes, inside go_to_title.
			is_use_message_box = true;
			SingletonMonoBehaviour<MessageBoxManager>.Instance.CreateMessageBox( param_return_title );
			break;
		default:
			break;
		}

		// Set even when the chosen case did nothing, so RunMenu stays blocked until Update clears
		// the flag at the end of the frame.
		duplicate_flg = true;
	
	}

	/// <summary>
	/// サブメニューボタンのアクティブ状態設定
	/// </summary>
	/// <param name="_is_valid">Valid状態の設定</param>
	public void SetMenuButtonState(bool _is_valid)
	{
		// True re-binds the button's response and false disables it; the color is refreshed in
		// both cases.
		if ( _is_valid )
		{
			button_menu.SetResponse(on_menu_button_event);
		}
		else
		{
			button_menu.SetDeactive();
		}

		button_menu.SetDestinationColor();
	}

	// メインメニューに戻る
	private void go_to_briefiing() {
		// Closing starts before the scene change is requested.
		change_active(false);
		SingletonMonoBehaviour<SceneManager>.Instance.ChangeToMainMenuWithFieldExit();
	}

	// メインメニューへ帰還命令
	private void go_to_mainmenu_callback( bool _bis_time_out , bool _bis_success ,int _result )
	{
		// The scene changes to Briefing whatever the time-out and success flags hold.
		string	result_msg = "# go_to_mainmenu_callback() isTimeOut=" + _bis_time_out + " isSuccess=" + _bis_success + " Result:"
								+ ( (Geo.Common.GameParameter.RequestResult)_result ).ToString() ;

		SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene( Scenes.Briefing , SceneManager.ChangeType.Normal );
	}

	/// <summary>
	/// タイトルに戻る
	/// </summary>
	private void go_to_title()
	{
		// During a fade, or while the order cannot be stopped, Yes only closes the submenu instead
		// of logging out.
		if( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) { on_close_event(); return; }
		if( !is_order_discontinuation() ) { on_close_event(); return; }

		GoToTitleExec();
	}


	/// <summary>
	/// Returns false only when a FieldOrderManager exists and its isDiscontinuation is false; with
	/// no FieldOrderManager it returns true.
	/// </summary>
	private bool is_order_discontinuation() {
		if( SingletonDeletableMonoBehaviour<FieldOrderManager>.IsEntityInstance &&
			!SingletonDeletableMonoBehaviour<FieldOrderManager>.Instance.isDiscontinuation ) { return false; }
		return true;
	}

	/// <summary>
	/// タイトルへ戻る実行
	/// </summary>
	public void GoToTitleExec()
	{
		// Public entry with no fade or order checks: the panel starts closing, player updates
		// stop, and the logout scene change is requested.
		this.change_active(false);
		SingletonMonoBehaviour<GameManager>.Instance.playerController.StopPlayerUpdate();
		SingletonMonoBehaviour<SceneManager>.Instance.LogoutSceneChange( SceneManager.ChangeType.Normal , null );
	}

	// ミッション中断
	private void go_to_mission_destruction()
	{
		// Only sends the retire request; the close itself comes from on_close_event in the same
		// chain.
		SingletonMonoBehaviour<MissionCommManager>.Instance.MissionRetireReq();
	}
	// ミッション待機中のスキップ
	private void go_to_mission_count_down_skip()
	{
		SingletonMonoBehaviour<MissionManager>.Instance.SkipCountDown();
	}
	// 装備選択シーンへ
	private void go_to_equip()
	{
		Singleton<EquipSelectManager>.Instance.Show();
	}

	/// <summary>
	/// サブメニュー起動・終了切替
	/// </summary>
	/// <param name="isActive">true 起動　false 終了</param>
	private void change_active(bool _is_active) {
		// Ignored until set_text_coroutine finishes, so early open or close requests are dropped.
		if( !is_enable_manager ) return;

		if (_is_active)
		{
			// Opening from a state other than Blank skips the animation restart but still closes
			// the other overlays and takes window focus.
			if (state == State.Blank)
			{
				ctr_anim_menu.gameObject.SetActive(true);
				ctr_anim_menu.RunAnimation(param_in);
				state = State.InBase;
			}

			// The buff list, big map and filter menu are closed so they do not overlap the panel.
			SingletonMonoBehaviour<UIBtlBuffList>.Instance.TryClose();
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.TryCloseBigmap();
			SingletonMonoBehaviour<FilterMenuManager>.Instance.TryClose();
			IsEnableControll		= false;

			Singleton<WindowFocusManager>.Instance.OpenWindow(this);
		}
		else
		{
			IsEnableControll		= false;

			// From InBase the icons have not started yet, so the base reverses directly; from any
			// other state the icons zoom out first and Update then shrinks the base.
			if (state == State.InBase) {
				ctr_anim_menu.RunAnimation(param_out);
				state = State.OutBase;
			}else {
				//アイコンのアニメーション終了
				for (int i = 0; i < icons.Length; ++i)
				{
					SubMenuIcon icon = icons[i];
					if( null==icon ) { continue; }
					icon.ZoomOut();
				}
				state = State.OutIcon;
			}
		}
	}

	/// <summary>
	/// カットインアニメーション開始
	/// </summary>
	public void StartCutIn()
	{
		// Replays the slide-in of the menu button set up in Start.
		ctr_anim_cut_in.RunAnimation( param_cut_in );
	}
	
	/// <summary>
	/// カットインアニメーションが終了しているか
	/// </summary>
	/// <returns>true 終了</returns>
	public bool IsCutinAnimationEnd()
	{
		// Lets callers wait for the cut-in before going on.
		return ctr_anim_cut_in.is_end;
	}

	//=========================================================================
	/// <summary>
	/// カーソルを動かした時のSE
	/// </summary>
	private void se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}

	/// <summary>
	/// メニューを選択した時のSE
	/// </summary>
	private void se_enter()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// メニューを戻る時のSE
	/// </summary>
	private void se_cancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	/// <summary>
	/// 各ウインドウを開く時のSE
	/// </summary>
	private void se_window()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_WINDOW1);
	}

	/// <summary> リソース表示ON/OFF </summary>
	public void SetUpPopWindow( bool _is_show ) {
		// The popup, fade and virtual stick are switched together, so true must be matched by
		// false, or by ForceClose, to get the stick back.
		if( _is_show ) {
			common_popup.Show();
			back_fade_ui.SetVisible( true );
			SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(false);
		}else {
			common_popup.Hide();
			back_fade_ui.SetVisible( false );
			SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
		}
	}


	/// <summary>Newの表示状態を管理設定する</summary>
	public void SetActiveNews( SubMenu _type , bool _is_active ) {
		// Out-of-range values, such as Ruby or IconTotal, are ignored.
		int		icon_id	= (int)_type;
		if( icon_id < 0 || icon_id >= (int)SubMenu.IconTotal ) { return; }

		if( _is_active ) {// 出したい状態はHashSetに登録しておくべしのべし
			// Repeating the current state returns early, leaving the icon and badge untouched.
			if( news_hash_set.Contains( _type ) ) { return; }// こり
			news_hash_set.Add( _type );
		}else {// 消したいのであれば削除するが(ら）
			if( !news_hash_set.Contains( _type ) ) { return; }// こり
			news_hash_set.Remove( _type );
		}
		// The icon badge shows the single menu, while the shared badge below stays on while any
		// menu has news; with Item and Party set, clearing Item leaves a count of 1 and the badge
		// shown.
		icons[icon_id].SetActiveNews( _is_active );
		
		// 0以下の時はEmptyだということ
		bool is_sp_new		= 0<news_hash_set.Count;
		news_object.SetActive( is_sp_new );
	}

	// オーダー離脱
	private void order_rerire_main_menu()
	{
		// 演出中はダメだぞ
		if( SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation() ) return;

		// Also ignored during a fade; the close already requested through on_close_event still
		// goes on.
		SingletonMonoBehaviour<OrderManager>.Instance.RequestRetire( OrderManager.RetireGoToScene.MainMenu );
	}

	/// <summary>フェンリルクレジットを更新する</summary>
	public void UIRefreshTaldavexCredit() {
		// The "#,0" format groups thousands, so 1234567 shows as "1,234,567" under a
		// comma-grouping culture and 0 shows as "0".
		text_money_value.text		= SingletonMonoBehaviour<CreditManager>.Instance.taldavexCredit.ToString("#,0");
	}

	/// <summary>メニューアイコンの表示場所の取得</summary>
	/// <returns>場所</returns>
	public Vector2 GetPositionMenuIcon() {
		// nullエラー版に本当に直す
		if( null==go_menu_button ) { return Vector2.zero; }
		// Returns the anchored position set in Start, not a screen position.
		return go_menu_button.GetComponent<RectTransform>().anchoredPosition;
	}
}
