/*
 * Wraps one chapter-select button object. The constructor looks up the button's child texts, bar,
 * achievement badge and new mark by fixed paths. It also registers the badge and new-mark
 * CanvasGroups with two blink animations supplied by the caller, so whoever updates those
 * animations drives the blinking of every button that shares them. ChangeButtonData fills the
 * button from a Chapter and then resets its visual state; Init repeats only that reset and does
 * nothing until data has been assigned once. The BlinkAlphaButton reports select, play and stop
 * through callbacks registered here, which recolour the texts or forward chapterNo to the caller's
 * delegate.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チャプター選択ボタン
/// </summary>
public class ChapterButton
{
	// チャプター番号のText
	private const string str_path_chapter_no_text		= "text_no";
	// チャプター名のText
	private const string str_path_chapter_name_text		= "text_name";
	// マークオブジェクト
	private const string str_path_mark					= "Mark";
	// 達成率の親オブジェクト
	private const string str_path_level_of_achievement	= "LevelOfAchievement";
	// 達成したかどうかの表示
	private const string str_path_achievement			= "Achievement";
	// 達成した割合％
	private const string str_path_text_rate				= "/text_rate";
	// 達成したかどうか表示テキスト
	private const string str_path_text_comp				= "/text_comp";
	// 割合を示すバー
	private const string str_path_bar					= "/bar";
	// 達成したかどうか表示のエフェクト.
	private const string str_path_effect				= "/effect";
	// 新規表示オブジェクトのパス。
	private const string str_path_new					= "NewMark";

	/**
	 * バーの最大サイズ
	 */
	private const int max_bar_width = 208;

	// 「クリア」の場合のクリア率
	private const float clear_rate = 1;

	// 点滅アニメーション関連
	private const float start_animation_alpha = 1.0f;
	/// <summary>
	/// With a start of 1.0, the achievement badge's CanvasGroup blinks down to 0.4 and back, so it
	/// never fully vanishes.
	/// </summary>
	private const float goal_animation_alpha = 0.4f;
	/// <summary>
	/// The new mark instead runs between fully transparent and fully opaque.
	/// </summary>
	private const float start_animation_alpha_new_object = 0.0f;
	private const float goal_animation_alpha_new_object = 1.0f;

	// RectTransformルートコンポーネント
	private RectTransform rt_root;

	// チャプター名テキスト
	private Text text_chapter;

	// チャプター番号テキスト
	private Text text_chapter_no;

	// 達成率のテキスト
	private Text text_achievement_rate;

	/**
	 * 達成したかどうか表示テキストのエフェクト
	 */
	private RectTransform transform_achievement_effect;

	// 達成したかどうかのテキスト
	private Text text_achievement;

	// 達成したかどうか表示のアウトラインコンポーネント
	private Outline outline_achievement;

	/**
	 * 達成割合のバー
	 */
	private RectTransform transform_achievement_bar;

	// 達成したかどうか表示のオブジェクト
	private GameObject gobj_achievement;

	// 点滅アニメーション
	private BlinkAlphaAnimationParam<CanvasGroup> animation_param;

	// 新規情報オブジェクト
	private GameObject gobj_new;
	// 点滅アニメーション
	private BlinkAlphaAnimationParam<CanvasGroup> aniamtion_param_new_object;

	/**
	 * 達成したかどうか表示用テキストの色
	 */
	private Color[ , ] a_color_achievement = new Color[ , ] {
		{ new Color32( 160, 230, 110, 255 ), new Color32( 45, 80, 40, 255 ) },
		{ new Color32( 255, 255, 130, 255 ), new Color32( 80, 55, 40, 255 ) },
	};

	// ボタン拡縮と色相アニメーションコンポーネント
	private BlinkAlphaButton button;

	// 選択チャプター
	private Chapter chapter_data;

	// コールバックイベント型
	public delegate void CallbackEvent( int _chapter_no );

	// コールバックイベント
	private ChapterButton.CallbackEvent callback_event;

	// フォントの色
	private readonly Color enable_color = new Color32( 110, 50, 10, 255 );
	/// <summary>
	/// callback_event_stop gives the chapter name disable_chapter_color and the number and rate
	/// texts disable_color; callback_event_play sets all three to enable_color.
	/// </summary>
	private readonly Color disable_color = new Color32( 255, 255, 255, 255 );
	private readonly Color disable_chapter_color = new Color32( 255, 245, 210, 255 );

	/**
	 * 達成したかどうか.
	 */
	private enum AchievementType : int
	{
		NONE = 0,		// 何もなし.
		/// <summary>
		/// The enum names CLEAR and COMPLETE are shown as the badge text through ToString in
		/// ChangeButtonData. Row 0 of a_color_achievement is used for CLEAR and row 1 for COMPLETE,
		/// with column 0 as the text colour and column 1 as the outline colour.
		/// </summary>
		CLEAR,			// 達成率が100%に達している.
		COMPLETE,		// チャプターが完了している.
	};

	/**
	 * コンストラクタ
	 */
	public ChapterButton( GameObject _game_object, ChapterButton.CallbackEvent _callback, BlinkAlphaAnimation _alpha_animation, BlinkAlphaAnimation _new_object_animation )
	{
		// Must be set first, because find_in_button_obj searches under gobjButton and every later
		// lookup depends on it.
		gobjButton = _game_object;

		rt_root = gobjButton.GetComponent<RectTransform>();

		// BlinkAlphaButtonを取得
		button = gobjButton.GetComponent<BlinkAlphaButton>();
		// 択指定時は何も行わない
		button.SetCallbackEvent( this.callback_event_select, null, this.callback_event_play, this.callback_event_stop );

		// Markを取得する
		GameObject gobj = find_in_button_obj( str_path_mark );
		// Each child path looked up here is dereferenced directly, so it must exist under the
		// button; find_in_button_obj returns null for a missing path.
		markRectTransform = gobj.GetComponent<RectTransform>();
		// チャプター名テキストを取得
		gobj = find_in_button_obj( str_path_chapter_name_text );
		text_chapter = gobj.GetComponent<Text>();

		// チャプター番号テキストを取得
		gobj = find_in_button_obj( str_path_chapter_no_text );
		text_chapter_no = gobj.GetComponent<Text>();

		// 達成率
		gobj = find_in_button_obj( str_path_level_of_achievement + str_path_text_rate );
		// Paths are joined as parent plus child, relative to the button: "LevelOfAchievement" +
		// "/text_rate" gives "LevelOfAchievement/text_rate".
		text_achievement_rate = gobj.GetComponent<Text>();

		// 達成率のバー
		gobj = find_in_button_obj( str_path_level_of_achievement + str_path_bar );
		transform_achievement_bar = gobj.GetComponent<RectTransform>();

		// 達成したかどうか表示のオブジェクト.
		gobj_achievement = find_in_button_obj( str_path_achievement );
		// The badge's CanvasGroup is what blinks, so the text and effect under it fade together.
		CanvasGroup canvassgroup_achievement = gobj_achievement.GetComponent<CanvasGroup>();

		// 達成したかどうか表示用テキスト.
		GameObject gobj_text_comp = find_in_button_obj( str_path_achievement + str_path_text_comp );
		text_achievement = gobj_text_comp.GetComponent<Text>();
		// The Outline on the same object is recoloured per achievement type in ChangeButtonData.
		outline_achievement = gobj_text_comp.GetComponent<Outline>();

		// 達成したかどうか表示用エフェクト.
		GameObject gobj_effect = find_in_button_obj( str_path_achievement + str_path_effect );
		transform_achievement_effect = gobj_effect.GetComponent<RectTransform>();

		// 点滅アニメーション
		animation_param = new BlinkAlphaAnimationParam<CanvasGroup>( canvassgroup_achievement, start_animation_alpha, goal_animation_alpha );
		// The param is added to the caller's shared animation, and this button never updates it
		// itself.
		_alpha_animation.AddAnimationParam( animation_param );

		// 達成度表記テキストを取得
		gobj = find_in_button_obj( str_path_level_of_achievement + "/text_name" );
		Text txt = gobj.GetComponent<Text>();
		// The label is set once here, and ChangeButtonData does not change it.
		txt.text = Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Mission_Achievement );

		// 新規情報オブジェクト
		gobj_new = find_in_button_obj( str_path_new );
		// The local variable is reused for NewMark's CanvasGroup; the badge's CanvasGroup is
		// already captured in animation_param.
		canvassgroup_achievement = gobj_new.GetComponent<CanvasGroup>();

		// 点滅アニメーション
		aniamtion_param_new_object = new BlinkAlphaAnimationParam<CanvasGroup>( canvassgroup_achievement, start_animation_alpha_new_object, goal_animation_alpha_new_object );
		_new_object_animation.AddAnimationParam( aniamtion_param_new_object );


		// Until this assignment callback_event is null, and callback_event_select skips the call.
		callback_event = _callback;
	}

	// 対応するチャプター番号
	public int chapterNo { get; private set; }

	/** 
	 * ボタンオブジェクト
	 */
	public GameObject gobjButton { get; private set; }

	/**
	 * RootのRectTransformのanchoredPosition.
	 */
	public Vector2 rootPos
	{ 
		get{ return rt_root.anchoredPosition; }
	}

	/**
	 * RootのRectTransformのsizeDelta.
	 */
	public Vector2 Size
	{
		get{ return rt_root.sizeDelta; }
	}

	/**
	 * マークのRectTransform.
	 */
	public RectTransform markRectTransform { get; private set; }

	/**
	 * ボタンの中のオブジェクトを見つける
	 */ 
	private GameObject find_in_button_obj( string _str_path )
	{
		// Transform.Find takes a slash-separated path relative to the button, so nested children
		// such as "Achievement/effect" resolve in one call.
		Transform transform_obj = gobjButton.transform.Find( _str_path );
		if( null == transform_obj ){
			return null;
		}
		
		return transform_obj.gameObject;
	}

	/**
	 * 再生
	 */
	private void callback_event_play()
	{
		// テキストの色を変更
		text_chapter.color = enable_color;

		// テキストの色を変更
		text_chapter_no.color =enable_color;

		// テキストの色を変更
		text_achievement_rate.color =enable_color;
	}

	/**
	 * 停止
	 */
	private void callback_event_stop()
	{
		// テキストの色を変更
		text_chapter.color = disable_chapter_color;

		// テキストの色を変更
		text_chapter_no.color = disable_color;

		// テキストの色を変更
		text_achievement_rate.color = disable_color;
	}

	/**
	 * 選択
	 */
	private void callback_event_select()
	{
		// 再生しているアニメーションを停止させる
		button.Stop();

		// chapterNo is whatever ChangeButtonData last stored, so a recycled button reports the
		// chapter it currently shows. Before any data has been assigned, it is 0.
		if( callback_event != null ){
			callback_event( chapterNo );
		}
	}

	/**
	 *  初期化
	 */
	public void Init()
	{
		// Before ChangeButtonData has run, chapter_data is null and this does nothing.
		initialize_button_state();
	}

	// ボタンデータを入れ替える
	public void ChangeButtonData( Chapter _chapter_data )
	{
		// ボタンに入れたチャプター情報を保持しておく
		this.chapter_data = _chapter_data;

		// チャプター番号を保管
		this.chapterNo = _chapter_data.chapterNo;

		// 達成率を保管
		float clear_rate = _chapter_data.clearRate;

		// チャプター名の文字を変更
		text_chapter.text = _chapter_data.strChapter;

		// チャプター番号の文字を変更
		this.text_chapter_no.text = string.Format( Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Mission_Chapter ), chapterNo );

		// 達成率の文字を変更
		this.text_achievement_rate.text = ( (int)(clear_rate * 100) ).ToString();
		
		// 達成状況のバーのサイズ変更
		Vector2 size = transform_achievement_bar.sizeDelta;
		// The rate text above truncates, so 0.456 shows "45". The bar width scales linearly: 208 ×
		// 0.456 = 94.848. The rate is not clamped, so 1.2 would give 249.6.
		size.x = max_bar_width * clear_rate;
		// sizeDelta is a struct copy, so it must be written back for the change to take effect.
		transform_achievement_bar.sizeDelta = size;

		/**
		 * チャプター情報から達成状況を判断する.
		 */
		AchievementType achievement_type = AchievementType.NONE;
		/**
		 * 完了している場合を優先し、そうでなければ達成率で判断する.
		 */
		if( _chapter_data.isComplete )
		{
			// isComplete wins over the rate. A complete chapter at 0.5 shows COMPLETE, an
			// incomplete one at 1.0 shows CLEAR, and one at 0.99 shows no badge.
			achievement_type = AchievementType.COMPLETE;
		}
		else if( clear_rate >= 1 )
		{
			achievement_type = AchievementType.CLEAR;
		}

		switch( achievement_type )
		{
		case AchievementType.NONE:
			// With no achievement the badge is hidden, but it stays registered with the shared
			// blink animation.
			gobj_achievement.SetActive( false );
			break;
		case AchievementType.CLEAR:
			text_achievement.text = AchievementType.CLEAR.ToString();
			text_achievement.color = a_color_achievement[ 0 , 0 ];
			outline_achievement.effectColor = a_color_achievement[ 0 , 1 ];
			// The effect gets 1.5 times the text's preferred width and keeps its height, so text
			// 80 wide gives an effect 120 wide. preferredWidth is read after the text is set, so
			// it reflects the new word.
			transform_achievement_effect.sizeDelta = new Vector2( text_achievement.preferredWidth * 1.5f, transform_achievement_effect.sizeDelta.y );
			gobj_achievement.SetActive( true );
			break;
		case AchievementType.COMPLETE:
			text_achievement.text = AchievementType.COMPLETE.ToString();
			text_achievement.color = a_color_achievement[ 1 , 0 ];
			outline_achievement.effectColor = a_color_achievement[ 1 , 1 ];
			transform_achievement_effect.sizeDelta = new Vector2( text_achievement.preferredWidth * 1.5f, transform_achievement_effect.sizeDelta.y );
			gobj_achievement.SetActive( true );
			break;
		}

		// This is set on every data change because a recycled button may previously have shown a
		// new chapter.
		gobj_new.SetActive( _chapter_data.isNew );

		// ボタンの状態を初期化
		initialize_button_state();
	}

	/**
	 * 有効状態設定.
	 */
	public void SetEnable( bool _enable )
	{
		button.SetEnable( _enable, false );
	}

	/**
	 * ボタンの状態を初期化
	 */
	private void initialize_button_state()
	{
		if( chapter_data == null ){
			return;
		}

		// 選択されているボタンの場合はBlackOutDisable
		if( chapter_data.isBlackOutDisable ){
			// 選択状態にする
			button.BlackOutDisableImmediate();
		}
		// そうでない場合はDeselect
		else {
			// This runs every time data changes, so a recycled button takes the state of its new
			// chapter rather than keeping the previous one's.
			button.DeselectImmediate();
		}
	}
}
