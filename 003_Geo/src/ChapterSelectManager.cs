/*
 * Runs the chapter list of the mission select menu. Six ChapterButton wrappers are built over the
 * scene objects ChapterButton_0 to ChapterButton_5 and recycled by an ItemReuseScroll, whose
 * callback fills each visible button with a chapter from MissionSelectManager in reverse index
 * order. The panel slides in and out through a SlideWindow and is registered with
 * WindowFocusManager while shown. Update must run every frame: once the slide has finished, it
 * releases the mission mask and advances the two blink animations that all buttons share. A tapped
 * chapter is stored and read back through UpdateSelectChapter until InitSelectNo clears it.
 */
using UnityEngine;

using System.Collections.Generic;

/**
 * チャプター選択管理クラス
 */
public class ChapterSelectManager : IWindow
{
	/**
	 * チャプターのパス
	 */
	private const string str_path_chapter	= "/ChapterMenu";

	/**
	 * マスクのパス
	 */
	private const string str_path_mask		= "/ChapterMask";

	/**
	 * ボタンのスクロールオブジェクトのパス
	 */
	private const string str_path_vertical	= "/ChapterVertical";

	/**
	 * スクロールバーのパス
	 */
	private const string str_path_scroll	= "/ScrollBar";

	/**
	 * Textのオブジェクトパス
	 */
	private const string str_path_text		= "/text";

	/**
	 * エフェクトのオブジェクトパス
	 */
	private const string str_path_effect	= "/effect";

	/**
	 * ボタンのオブジェクト名
	 */
	private const string str_name_button	= "ChapterButton_";

	/**
	 * ボタンの最大数
	 */
	private const int MAX_CHAPTER_BUTTON = 6;

	/**
	 * アニメーションまでの時間
	 */
	private const float animation_time = 0.24f;

	/**
	 * 隠れるときのX位置
	 */
	private const float slide_chapter_win_hide_pos_x = 1900.0f;

	/**
	 * 何個以上の時スクロールバーを表示するか
	 */
	private const int show_scrollbar_count = 5;

	/**
	 * 達成したかどうか表示用テキストの点滅時間
	 */
	private const float ALPHA_ANIMATION_TIME_ACHIEVEMENT = 0.8f;

	/**
	 * 新規表示オブジェクトの点滅時間
	 */
	private const float NEW_OBJECT_ANIMATION_TIME = 0.5f;

	// 対象オブジェクト
	private GameObject gobj_chapter_vertical_root;

	/**
	 * RectTransform
	 */
	private RectTransform rt_vertical;

	// ミッションボタン管理基底クラス
	private MissionSelectManager mission_select_manager;

	/**
	 * チャプタースライド
	 */
	private SlideWindow slide_chapter_win;

	/**
	 * スクロールバーのアイテム
	 */
	private ItemReuseScroll item_scroll;

	/**
	// スクロール管理
	 */
	private ItemReuseScrollBar scroll_bar;

	/**
	 * 新規情報オブジェクトの点滅アニメーション
	 */
	private BlinkAlphaAnimation new_object_animation;

	/**
	 * 達成したかどうか表示用テキスト点滅アニメーション
	 */
	private BlinkAlphaAnimation alpha_animation_achievement;
	
	/**
	 * ボタンタップ可能あるか
	 */
	private bool is_touch_ok;

	/**
	 * タップ時の選択しているチャプター番号
	 */
	private int tapdown_select_chapter_no;

	// ボタンデータの入れたDictionary　名前ーボタンデータ
	private Dictionary<string, ChapterButton> dic_chapter_button = new Dictionary<string, ChapterButton>();
	// ボタンリスト
	private List<ChapterButton> list_chapter_btn = new List<ChapterButton>();
	
	// 選択したチャプターの番号
	private int select_chapter_no = -1;

	/**
	 * チャプターが有効な数.
	 */
	private int enable_chapter_count { get{ return mission_select_manager.enableChapterCount; } }

	/**
	 * コンストラクタ
	 */
	public ChapterSelectManager( MissionSelectManager _mission_select_manager )
	{
		// Assigned first because enable_chapter_count reads through it, and the Init call at the
		// end of the constructor needs it.
		mission_select_manager = _mission_select_manager;

		// RootのGameObject
		string str_path = "MainMenu/MissionSelectMenu/SlideMask";

		// Verticalオブジェクトのパス
		string path_vertical = str_path + "/ChapterMenu/ChapterMask/ChapterVertical";

		gobj_chapter_vertical_root = find_gameobject( path_vertical );
		
		// RectTransformを取得
		RectTransform rt = gobj_chapter_vertical_root.GetComponent<RectTransform>();
		rt_vertical = rt;

		// ボタンのスクロールを取得
		item_scroll = gobj_chapter_vertical_root.GetComponent<ItemReuseScroll>();
		// callback_change_scroll_button only acts on object names present in dic_chapter_button,
		// which find_chapter_button fills below.
		item_scroll.RegisterEvent( callback_change_scroll_button );

		// Both animations must exist before find_chapter_button, since each ChapterButton
		// constructor adds its params to them. One instance of each is shared by all six buttons,
		// so their blinking stays in step.
		alpha_animation_achievement = new BlinkAlphaAnimation( ALPHA_ANIMATION_TIME_ACHIEVEMENT );
		new_object_animation = new BlinkAlphaAnimation( NEW_OBJECT_ANIMATION_TIME );

		// ボタンオブジェクト見つける
		find_chapter_button( str_path + "/ChapterMenu/ChapterMask/ChapterVertical" );

		string path_scroll = str_path + "/ChapterMenu/ScrollBar";
		
		GameObject gobj_scroll = find_gameobject( path_scroll );
		
		// スクロールを取得
		scroll_bar = gobj_scroll.GetComponent<ItemReuseScrollBar>();
		// チャプターが5つ以上ならスクロールバーを表示
		if( enable_chapter_count >= show_scrollbar_count )
		{
			// The threshold is inclusive: 4 chapters hide the bar and 5 show it. This is decided
			// only once here, not in Init.
			scroll_bar.SetVisible( true );
		}
		else
		{
			scroll_bar.SetVisible( false );
		}

		// チャプターをスライドさせるオブジェクトを取得
		slide_chapter_win = new SlideWindow( str_path + str_path_chapter );

		// 隠れているときの位置を事前にそらしておく（親オブジェクトがマスクなので、そのぶん移動幅上げる）
		Vector2 pos2 = slide_chapter_win.hidePos;
		// Only x is overridden; y keeps the SlideWindow's own hide position.
		pos2.x = slide_chapter_win_hide_pos_x;

		slide_chapter_win.SetHidePos( pos2 );

		// 移動アニメーション時間
		slide_chapter_win.SetAnimationTime( animation_time );

		// 初期化
		Init();
	}

	/* ---------------------------------------------- */
	// getter setter
	
	/**
	 * 表示中か
	 */
	public bool isShow 
	{
		get { return slide_chapter_win.isShow; }
	}

	/**
	 * 初期化
	 */
	public void Init()
	{
		// 表示数設定
		item_scroll.SetDataSize( enable_chapter_count );

		// ボタンのデータを最初に更新しておく
		item_scroll.ForceDataSelect( 0 );

		// スライド初期化
		slide_chapter_win.Init();
	}

	////////////////////////////////
	// ミッションを選択された番号初期化

	public void InitSelectNo()
	{
		// 選択しているチャプターの番号モード初期化
		select_chapter_no = -1;
	}

	/*
	 * 表示初期化
	 */
	public void InitShow()
	{
		// Verticalを(0,0)に戻す
		rt_vertical.anchoredPosition = Vector2.zero;

		// ボタンを初期化
		foreach( ChapterButton v in list_chapter_btn ){
			// Resets each button to its chapter's BlackOutDisable or deselected state before the
			// list is reused.
			v.Init();
		}

		// ボタンのデータを最初に更新しておく
		item_scroll.ForceDataSelect( 0 );

		// 隠れているときの位置を事前にそらしておく（親オブジェクトがマスクなので、そのぶん移動幅上げる）
		Vector2 pos2 = slide_chapter_win.hidePos;
		// The hide position is +1900 while Show runs and is switched to -1900 right after, so the
		// next Hide uses the opposite side.
		pos2.x = slide_chapter_win_hide_pos_x;
		slide_chapter_win.SetHidePos( pos2 );

		// The mission mask stays enabled until Update sees that the slide has finished and
		// disables it.
		mission_select_manager.EnableMask();
		
		// 呼び出し位置に戻す
		slide_chapter_win.Show();

		// 隠れている位置は反対側にしておく
		pos2 = slide_chapter_win.hidePos;
		pos2.x = -slide_chapter_win_hide_pos_x;
		slide_chapter_win.SetHidePos( pos2 );

		// IsEnableControll still refuses control until the slide animation ends.
		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/*
	 * 表示
	 */
	public void Show()
	{
		// ボタンを初期化
		foreach( ChapterButton v in list_chapter_btn ){
			v.Init();
		}

		// Unlike InitShow, Show keeps the scroll position and the current hide position.
		mission_select_manager.EnableMask();
		
		slide_chapter_win.Show();

		Singleton<WindowFocusManager>.Instance.OpenWindow( this );
	}

	/*
	 *  非表示
	 */
	public void Hide()
	{
		// スライド
		slide_chapter_win.Hide();

		Singleton<WindowFocusManager>.Instance.CloseWindow( this );
	}

	/* ------------------------------------------------ */
	// 初期化関数
	
	/*
	 * オブジェクト取得
	 */
	private GameObject find_gameobject( string _path )
	{
		GameObject gobj = UIManager.FindChildObject ( _path );
		
		return gobj;
	}

	/*
	 * ボタンを取得
	 */ 
	private void find_chapter_button( string _path_button_root )
	{
		// Clearing first stops a repeated call from adding duplicate keys, which Dictionary.Add
		// would reject with an exception.
		dic_chapter_button.Clear();
		list_chapter_btn.Clear();

		// ボタンの数分取得
		for( int i = 0; i < MAX_CHAPTER_BUTTON; ++i )
		{
			// Each object name here is also the key that the scroll callback later receives as
			// _obj_name.
			GameObject gobj = find_gameobject( _path_button_root + "/" + str_name_button + i );
			
			ChapterButton cb = new ChapterButton( 
				gobj,
				callback_button_select,
				alpha_animation_achievement, new_object_animation );

			list_chapter_btn.Add( cb );

			dic_chapter_button.Add( str_name_button + i, cb );
		}
	}

	/* ------------------------------------------------ */
	// アニメーション

	/*
	 * アニメーション開始
	 */
	public bool Update()
	{
		// アニメーションが終了していなければ何もせず返る
		if( slide_chapter_win.isEndAnimation == false ){
			// While the slide is animating, neither the mask nor the blink animations advance, so
			// the buttons' blinking pauses.
			return false;
		}

		// ミッション管理クラスが有効になっていれば無効にする
		if( mission_select_manager.isEnableMask ){
			// 無効化
			mission_select_manager.DisableMask();
		}

		// 点滅アニメーション
		new_object_animation.UpdateAnimation();

		// 点滅アニメーション
		alpha_animation_achievement.UpdateAnimation();

		// ミッションボタンのスライド
		if( slide_chapter_win.Update() )
		{
			// Returns the SlideWindow's own Update result; false also comes back whenever the
			// slide is still animating.
			return true;
		}

		return false;
	}

	/**
	 * 有効設定.
	 */
	public void SetEnable( bool _enable )
	{
		// 各ボタンに対して有効/無効を指定.
		foreach( ChapterButton btn in this.list_chapter_btn )
		{
			btn.SetEnable( _enable );
		}

		// スクロールバーの有効/無効を指定.
		this.scroll_bar.SetEnable( _enable );
		
		// アイテムスクロールの種別.
		this.item_scroll.SetEnableMove( _enable );
	}

	/*
	 * 選択しているチャプターの情報を返す
	 */
	public int UpdateSelectChapter()
	{
		if( select_chapter_no >= 0 )
		{
			// select_chapter_no stays set after it is read; only InitSelectNo returns it to -1.
			return select_chapter_no;
		}

		return -1;
	}

	/* ----------------------------------------------- */
	// コールバック

	/*
	 * スクロール関連コールバック関数
	 */
	private void callback_change_scroll_button( int _data_number, string _obj_name )
	{
		// 設定上回っていれば関数終了
		if( _data_number >= enable_chapter_count ){
			return;
		}

		// ボタンかどうかチェック( この関数は全部のvalueに送られているため)
		if( dic_chapter_button.ContainsKey( _obj_name ) == false ){
			return;
		}

		// Data numbers are mapped in reverse: with 5 enabled chapters, data 0 shows chapter index
		// 4 and data 4 shows index 0. The bound check above runs on the unmapped number.
		_data_number = enable_chapter_count - 1 - _data_number;

		// ボタンデータ更新
		ChapterButton cb = dic_chapter_button[ _obj_name ];

		// The chapter is fetched through the MissionSelectManager singleton instance rather than
		// the mission_select_manager field.
		cb.ChangeButtonData( SingletonDeletableMonoBehaviour<MissionSelectManager>.Instance.GetChapter( _data_number ) );
	}

	/*
	 * ボタン選択時コールバック関数
	 */
	private void callback_button_select( int _chapter_no )
	{
		// サブメニューが開いている時は反応させない
		if( SingletonMonoBehaviour<SubMenuManager>.Instance.isOpen ){
			return;
		}

		// スクロール移動中なら反応させない
		if( item_scroll.isScrollMove ){
			return;
		}

		// Only 0 to enable_chapter_count − 1 is accepted. With 3 enabled chapters, 3 and −1 are
		// rejected and no sound plays.
		if( 0 > _chapter_no ||
		    0 <= _chapter_no && this.enable_chapter_count <= _chapter_no ) {
			// 有効な数値が指定されていない.
			return;
		}

		// 選択番号を保管
		select_chapter_no = _chapter_no;

		// ボタンを選択したときのSE
		play_se_select();
	}

	/* ------------------------------------------------ */
	// SE

	/*
	 * SE
	 */
	private void play_se_select()
	{
		// ボタン
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
	}
	
	
	/* ------------------------------------------------ */
	// IWindow

	//ウィンドウ表示優先度
	public WindowPriority Priority
	{
		get{return WindowPriority.MissionChapter;}
	}
	
	//操作権を得るか
	public bool IsEnableControll
	{
		// Control is granted only while the panel is shown and not mid-slide.
		get{return isShow && slide_chapter_win.isEndAnimation;}
	}

	//Escape時の処理
	public void OnEscape()
	{
		// respond as close chapter window
		mission_select_manager.OnEscape();
	}
}
