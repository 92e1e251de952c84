/*
 * Builds the two story buttons under a root: a full-screen "next" hit area and a "skip" icon with
 * a text label in the top-right corner. Each CommonButton calls a private handler. The handler
 * forwards to whatever callback was last given to RegisterCallBack and then re-registers itself
 * with SetResponse. Callbacks are read at press time, so they can be registered or replaced after
 * construction.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物語1パートのボタン処理 
/// </summary>
//--------------------------------------------------------------
public class StoryPartButtonUI {
	// --------------------------------------------------------- //
	// 外部設定用変数
	// --------------------------------------------------------- //
	private const string next_name					= "NextButtonFilter";
	private const string skip_name					= "SkipIcon";

	/// <summary>
	/// Gap in pixels between the skip icon and the right edge of the 1920x1080 frame.
	/// </summary>
	private const float clearance_hor				= 10f;

	/// <summary>
	/// Gap in pixels between the skip icon and the top edge.
	/// </summary>
	private const float clearance_vert				= 20f;

	private const int font_size						= 40;

	private readonly Vector2 skip_size				= new Vector2( 194f , 86f );
	/// <summary>
	/// Offset of the label from the icon's centre, shifting the text 34 px to the right.
	/// </summary>
	private readonly Vector2 pos_text				= new Vector2( 34f , 0 );
	private readonly Color32 color_text				= new Color32( 75 , 71 , 71 , 255 );
	private readonly Color32 color_outline			= new Color32( 255 , 255 , 255 , 255 );
	// --------------------------------------------------------- //
	// データ格納用変数
	// --------------------------------------------------------- //
	private CommonButton button_next;
	private CommonButton button_skip;

	private StoryPartUIController.StoryButtonCallBack callback_next;
	private StoryPartUIController.StoryButtonCallBack callback_skip;
	

	//=========================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//=========================================================
	public StoryPartButtonUI( GameObject _root ) {
		/// next button
		GameObject next_node			= new GameObject();
		next_node.name					= next_name;
		next_node.transform.SetParent( _root.transform );

		GraphicCast next_raycast		= next_node.AddComponent<GraphicCast>();
		next_raycast.rectTransform.anchoredPosition	= Vector2.zero;
		// A 1920x1920 hit area, so a press almost anywhere on the screen triggers the next event.
		next_raycast.rectTransform.sizeDelta		= new Vector2( 1920 , 1920f );

		next_node.AddComponent<UIOnClickHandler>();

		button_next						= next_node.AddComponent<CommonButton>();
		next_node.AddComponent<CommonButtonLinker>();

		button_next.SetResponse( this.on_next_event );


		/// skip button
		GameObject skip_node			= new GameObject();
		skip_node.name					= skip_name;
		// Parented after the next node, so the skip icon comes later in sibling order and is drawn
		// above the full-screen hit area.
		skip_node.transform.SetParent( _root.transform );

		Image skip_image					= skip_node.AddComponent<Image>();
		skip_image.rectTransform.sizeDelta	= this.skip_size;
		skip_image.sprite					= SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.GetStoryPartSprite( UIBtlSpritesManager.StoryPartSprite.SkipButton );

		Vector2 skip_pos					= new Vector2( 960f ,	540f );
		skip_pos.x							-= ( this.skip_size.x * 0.5f + clearance_hor );
		// The icon centre sits half its size plus the clearance in from the top-right corner (960,
		// 540). That gives (960 - (97 + 10), 540 - (43 + 20)) = (853, 477).
		skip_pos.y							-= ( this.skip_size.y * 0.5f + StoryPartButtonUI.clearance_vert );

		skip_image.rectTransform.anchoredPosition	= skip_pos;

		skip_node.AddComponent<UIOnClickHandler>();

		button_skip							= skip_node.AddComponent<CommonButton>();
		skip_node.AddComponent<CommonButtonLinker>();

		button_skip.SetResponse( this.on_skip_event );


		/// skip button string
		GameObject skip_text_node			= new GameObject();
		// The label is a child of the skip button, so it moves with the icon.
		skip_text_node.transform.SetParent( button_skip.transform );

		Text skip_text						= skip_text_node.AddComponent<Text>();
		skip_text.font						= SingletonMonoBehaviour<UIManager>.Instance.fontManager.GetFont( FontManager.FontType.Chiaro );
		skip_text.fontSize					= font_size;
		skip_text.lineSpacing				= 1.0f;
		skip_text.alignment					= TextAnchor.MiddleCenter;
		skip_text.rectTransform.anchoredPosition	= this.pos_text;
		// Overflow on both axes lets the label draw past its rect instead of wrapping or clipping.
		skip_text.horizontalOverflow		= HorizontalWrapMode.Overflow;
		skip_text.verticalOverflow			= VerticalWrapMode.Overflow;
		skip_text.color						= this.color_text;
		skip_text.text						= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.Skip );

		Outline skip_outline				= skip_text_node.AddComponent<Outline>();
		skip_outline.effectColor			= this.color_outline;
	}

	/// <summary>
	/// A null callback is skipped, so a press before RegisterCallBack does nothing beyond
	/// re-registering this handler.
	/// </summary>
	private void on_next_event() {
		if( null != this.callback_next ) {
			this.callback_next();
		}

		// SetResponse is called again after each press, with the callback already run.
		this.button_next.SetResponse( this.on_next_event );
	}

	private void on_skip_event() {
		if( null != this.callback_skip ) {
			this.callback_skip();
		}

		this.button_skip.SetResponse( this.on_skip_event );
	}

	/// <summary>
	/// Either argument may be null, which turns that button's press into a no-op.
	/// </summary>
	public void RegisterCallBack( StoryPartUIController.StoryButtonCallBack _call_back_next , StoryPartUIController.StoryButtonCallBack _call_back_skip ) {
		this.callback_next		= _call_back_next;
		this.callback_skip		= _call_back_skip;
	}

}
