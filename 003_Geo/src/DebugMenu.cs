/*
 * Runs an IMGUI debug menu whose entries are grouped into pages, plus an optional
 * frames-per-second readout drawn on the uGUI DebugCanvas. Items added with Add collect in a_items
 * until ChangePage copies them into a new DebugMenuPage and clears the list, so a_items must first
 * be allocated by InitialForTitle or LoadInitialDataCoroutine. Start registers tap callbacks, sets
 * ui_scale, waits for the menu font to load, and then creates the window manager and DebugCanvas.
 * Size properties are recomputed from ui_scale on each read.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using Geo;
using Geo.UI;
using Geo.Sound;

class DebugMenu : SingletonMonoBehaviour<DebugMenu> 
{

	//***************************
	//表示関連
	//***************************
	// 表示座標
	private const int DBGMENU_POS_X = 16;
	private int DBGMENU_POS_Y { get { return (int)( 48f * ui_scale ); } }

	// 表題ボタンの基本サイズ
	private const int DBGMENU_TITLE_BTN_W = 240;
	private const int DBGMENU_TITLR_BTN_H = 40;

	// ページ切り替えの基本サイズ
	private const int PAGE_BUTTON_SIZE_W = 60;
	private const int PAGE_INTERVAL_X = 8;
	private const int PAGE_LABEL_SIZE_W = 55;

	// フォントのパス
	private const string path_font = "Font/ChiaroStd-B-Custom";
	
	// 間隔
	private const int DBGMENU_SPACE_Y = 16;
	
	// フォントサイズ
	private int ui_font_size { get { return (int)( 20f * ui_scale ); } }
	public int uiFontSize { get { return ui_font_size; } }

	// 横幅
	private int title_button_width { get { return (int)( 240f * ui_scale ); } }
	// 高さ
	private int title_button_height { get { return (int)( 40f * ui_scale ); } }
	
	// ボタンサイズ
	private int ui_page_button_w { get { return (int)( 60f * ui_scale ); } }
	// ボタン間隔
	private int ui_page_button_interval_x { get { return (int)( 8f * ui_scale ); } }
	// 表題との間隔
	private int ui_page_titol_to_button_interval_x { get { return ui_page_button_interval_x * 5; } }
	// ページ表示サイズ
	private int ui_page_label_size_w { get { return (int)( 55f * ui_scale ); } }

	/// <summary>
	/// Initial capacity of a_items when it is allocated; the list still grows past it.
	/// </summary>
	private const int DEFAULT_ITEM_SIZE = 8;
	
	public void Add(DebugMenuItem _item)
	{
		a_items.Add(_item);
	}
	
	private int totalItemsCount
	{
		get{ return a_items.Count; }
	}
	
	// Common
	private ArrayList a_items;
	
	//ページの追加（呼び出し次第ページが作成される）
	public void ChangePage()
	{	
		// DebugMenuPage copies the items into its own list, so clearing a_items afterwards leaves
		// the new page intact and starts the next page empty.
		DebugMenuPage buffer = new DebugMenuPage(ref a_items);
		a_pages.Add(buffer);
		a_items.Clear();
	}
	
	ArrayList a_pages;
	
	int current_page;
	
	private void draw_page(int _posY){
		if ( a_pages.Count > 0 && a_pages.Count > current_page ) {
			DebugMenuPage temp = (DebugMenuPage)a_pages[current_page];
			temp.DrawPage( _posY, ui_font_size, ui_font );
		}
	}
	float frame_rate_time;
	int frame_rate_count;
	float frame_rate;
	
	[System.Diagnostics.Conditional("ENABLE_FPS")]
	void update_frame_rate () {
		
		float timeDelta = Time.deltaTime;
		frame_rate_time += timeDelta;
		frame_rate_count++;
		// Frames are counted until at least one second has accumulated; for example, 58 frames
		// over 1.01 s gives a rate of about 57.43, and both counters then restart.
		if (frame_rate_time >= 1.0f) {
			frame_rate = frame_rate_count / frame_rate_time;
			frame_rate_time = 0;
			frame_rate_count = 0;
		}
	}

	float fps_rect_width { get { return 200f * ui_scale; } }
	float fps_rect_height { get { return 48f * ui_scale; } }

	private UguiTextWithSprite fps_text;
	
	void Awake() {
	}

	IEnumerator Start() {

		if ( null != SingletonMonoBehaviour<UIManager>.Instance.touchManager ) {
			SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapUp ( event_tap_up );
			SingletonMonoBehaviour<UIManager>.Instance.touchManager.AddCallbackEventTapDown ( event_tap_down );
		}

		// Sizes read before this line use the field's default of 1; a relative scale of 1.0
		// becomes 1.5 here.
		ui_scale = (float)( UIManager.RelativeUIScale ) + 0.5f;

		SetParent( "SysManager" );

		if( null == ui_font ){
			// The coroutine yields each frame until on_load_callback stores the font, so the
			// window manager and DebugCanvas are created only after the font is available.
			Singleton<ResourceManager> .Instance.LoadResourceFromResourcesAsync<Font> ( path_font, 0, on_load_callback );
			while( null == ui_font ){
				yield return null;
			}
		}

		SingletonMonoBehaviour<DebugDispWindowManager> .Instance.Create();

		DebugCanvas.Create ();

		yield break;
	}
	
	public IEnumerator LoadInitialDataCoroutine() {

		debug_menu_add_function();

		yield break;
	}

	public void InitialForTitle() {
		
		a_items = new ArrayList(DEFAULT_ITEM_SIZE);
		a_pages = new ArrayList();
		
		if( a_items.Count > 0 ) {
			ChangePage();
		}
	}
	
	private void on_load_callback( ResourceHolder _load_object, int _kickback_id ){
		ui_font = ResourceHolder.GetResource< Font >( _load_object );
	}

	[System.Diagnostics.Conditional("ENABLE_FPS")]
	void update_frame_text () {

		if ( !SingletonDeletableMonoBehaviour<DebugCanvas>.IsEntityInstance ) {
			return;
		}

		// The first call creates the text with its backdrop and styling; later calls only refresh
		// the string, so the styling below runs once.
		if ( null != fps_text ) {

			fps_text.SetText ( ToFPSString () );

		} else {

			fps_text = SingletonDeletableMonoBehaviour<DebugCanvas>.Instance.CreateUguiTextWithSprite ( "TEXT-FPS", ToFPSString () );
			fps_text.SetFontSize ( (int)(ui_font_size * 1.5f));
			
			// Screen.width / 2 is integer division; with a 1280-wide screen and ui_scale 1.5, x is
			// 640 - 300 - 16 = 324, and the pivot set below puts the readout's left edge there.
			float pos_x = ( Screen.width / 2 ) - fps_rect_width - 16;
			float pos_y = -( Screen.height / 2 ) + fps_rect_height;
			fps_text.SetAnchoredPosition( pos_x, pos_y );
			fps_text.SetSizeDelta ( fps_rect_width, fps_rect_height );
			fps_text.SetTextAnchor( TextAnchor.MiddleLeft );
			fps_text.SetPivot( 0, 0.5f);
			fps_text.SetTextColor ( Color.red );

			fps_text.SetSpriteType( UnityEngine.UI.Image.Type.Sliced );
			fps_text.SetSpriteColor( new Color32( 64, 64, 64, 192 )); 
		}
	}
	
	private string ToFPSString() {
		return "FPS:" + frame_rate.ToString("F2");
	}

	public void SetDispFPSText( bool _is_disp ) {

		// Does nothing until update_frame_text has created the readout, and skips the call when
		// the visibility already matches.
		if ( null == fps_text ) {
			return;
		}
		
		if( fps_text.isVisible == _is_disp) {
			return;
		}

		fps_text.SetVisible( _is_disp );
	}

	
	/// <summary>
	///  ページ切り替えボタンとページ表記を描画する関数
	/// </summary>
	private void draw_button_set_page()
	{
		GUIStyle ui_button_style = new GUIStyle( GUI.skin.button );
		GUIStyle ui_button_label = new GUIStyle( GUI.skin.label );
		ui_button_style.fontSize = ui_font_size;
		ui_button_label.fontSize = ui_font_size;
		
		ui_button_label.alignment = TextAnchor.MiddleCenter;
		
		// Index of the last page, used when stepping back from the first page wraps around.
		int n_pend = ( a_pages == null ) ? 0 : a_pages.Count - 1;
		
		float draw_x_position = DBGMENU_POS_X;
		//ページ表記と表題の間隔
		draw_x_position += title_button_width  + ui_page_titol_to_button_interval_x;
		// The page controls start to the right of the title button; with ui_scale 1.5 the <<
		// button sits at x = 16 + 360 + 12 * 5 = 436.
		if( GUI.Button(new Rect(draw_x_position, DBGMENU_POS_Y, ui_page_button_w, title_button_height), "<<", ui_button_style) )
		{
			current_page--;
		}
		
		draw_x_position +=  ui_page_button_w  + ui_page_button_interval_x;
		GUI.Label(new Rect(draw_x_position, DBGMENU_POS_Y, ui_page_label_size_w, title_button_height), (current_page + 1).ToString() + "/" + a_pages.Count.ToString(), ui_button_label );
		
		draw_x_position += ui_page_label_size_w + ui_page_button_interval_x;
		if( GUI.Button(new Rect (draw_x_position, DBGMENU_POS_Y, ui_page_button_w, title_button_height), ">>", ui_button_style ))
		{
			current_page++;
		}
		
		// Wraps the index after a click: with 3 pages, << on the first gives -1 and becomes 2, and
		// >> on the last gives 3 and becomes 0; the label above shows index plus one, such as 1/3.
		if(current_page < 0)
		{
			current_page = n_pend;
		}
		else if(current_page >= a_pages.Count)
		{
			current_page = 0;
		}
	}

	private void event_tap_up( int _fingerID, Vector2 _pos ) {

		// A pending hide request is taken on the next lift of finger 0 and hides the button.
		if ( _fingerID == 0 && b_req_hide_debug_button ) {
			b_req_hide_debug_button = false;
			b_hide_debug_button = true;

		} else {
			if ( _fingerID == 0 ) {
				// Shows the button again only on a short tap with finger 0: the lift must be
				// within 2 units of the press, and the press must lie in the left 15% of the width
				// and at or beyond 85% of the height.
				if ( ( pos_tap_down - _pos ).sqrMagnitude <= DBGTAP_THRESHOLD_SQRDIST &&
				     pos_tap_down.x <= Screen.width * 0.15f &&
				     Screen.height * 0.85f <= pos_tap_down.y ) {
					b_hide_debug_button = false;
				}
			}
		}
	}
	
	//背景表示
	void disp_background()
	{
		GUIStyle ui_localStyle = new GUIStyle( GUI.skin.button );
		ui_localStyle.fixedHeight = Screen.height - 8;
		GUILayout.BeginArea( new Rect( 4, 4, Screen.width - 8, Screen.height - 8 ), ui_localStyle );
		GUILayout.EndArea();
	}
	
	private bool b_disp_background = true;
	public bool isDispBGScreen { get { return b_disp_background; } }
	public void DispBGScreen( bool _bDisp ) { b_disp_background = _bDisp; }
	
	private bool b_hide_debug_button = true;
	private bool b_req_hide_debug_button;
	
	private float ui_scale = 1f;
	
	#region SMALL_TAP
	private const float TAP_AREA_HORZ = 0.15f;
	private const float TAP_AREA_VERT = 0.85f;
	
	private const float DBGTAP_THRESHOLD_SQRDIST = 4;
	private Vector2 pos_tap_down;
	
	private void event_tap_down( int _fingerID, Vector2 _pos ) {
		if ( _fingerID == 0 ) {
			pos_tap_down = _pos;
		}
	}
	
	#endregion

	#region TEXT_BG

	public void DispTextWithBackground( string _text, ref Rect _rect ) {

		GUIStyle ui_style_box = new GUIStyle( GUI.skin.button );
		ui_style_box.fixedHeight = _rect.height;
		ui_style_box.fontSize = (int)( ui_font_size * 1.5f );
		ui_style_box.alignment = TextAnchor.UpperLeft;
		// The area uses the box style as its background; the label then reuses the same style 8
		// pixels shorter, so the text sits inside the box.
		GUILayout.BeginArea( _rect, ui_style_box );
		
		ui_style_box.fixedHeight = _rect.height - 8;

		GUILayout.Label( _text, ui_style_box );

		GUILayout.EndArea();
	}
	#endregion

    private void debug_menu_add_function()
    {
		{
			// Both lists are replaced, so any items or pages added earlier are dropped.
			a_items = new ArrayList(DEFAULT_ITEM_SIZE);
			a_pages = new ArrayList();
		}
    }


	private UnityEngine.Font ui_font;
}
