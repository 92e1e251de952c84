/*
 * Runs the UGUI layer from one singleton. Awake finds the canvas at a fixed path and keeps its
 * whole root alive across scene loads. It then builds the helper managers, creates the other UI
 * singletons, and stores named canvas children in an array indexed by UIIndex. Start sets up fonts
 * and the EventSystem drag threshold, and only then reports IsReady. Each Update runs flick,
 * button and input processing in a fixed order, then recomputes whether UI input is allowed.
 * Static helpers convert between screen pixels and a 1920x1080 reference using a lazily cached
 * scale, and a few small types at the end carry click, raycast, touch and web-view button data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// UGUIの管理を担う。
/// ボタンの重なりと押下状態の検証はこのクラスで判断する。
/// 
/// ボタンはAddButtonで追加すること。
/// AddButtonを実行したときのボタン配列の順番が優先度度になる。
/// </summary>
class UIManager : SingletonMonoBehaviour<UIManager>
{
	/// <summary>
	/// Reference resolution: RelativeUIScale and ConvertFullHdPosition divide the screen size by
	/// these two values.
	/// </summary>
	public const float FULL_HD_SIZE_HORZ = 1920f;
	public const float FULL_HD_SIZE_VERT = 1080f;

	private const string ugui_root = "UGuiRoot";
	/// <summary>
	/// Awake looks this path up with GameObject.Find, so the canvas must already exist in the
	/// loaded scene; otherwise canvas is null and the GetComponent call that follows fails.
	/// </summary>
	private const string canvas_root = "UGuiRoot/Canvas";
	/// <summary>
	/// Only read by initalize_event_system; if the object or its EventSystem is missing, the drag
	/// threshold is simply left unchanged.
	/// </summary>
	private const string path_event_system = "UGuiRoot/EventSystem";

	// スクロールと判定される指の移動量しきい値（ドラッグ操作などはここの値以上動かす）
	private const int SCROLL_THERS_HOLD_PIXEL = 20;

	/// <summary>
	/// Recomputed every Update: true only while no message box is awake and the SceneManager
	/// reports idle.
	/// </summary>
	public bool canUseUi { get; private set; }

	/// <summary>
	/// The setter can replace the handler found in Awake; Update calls whichever handler is current
	/// and skips the call while it is null.
	/// </summary>
	public UITouchInputHandler inputHandler
	{
		get{ return input_handler; }
		set{ input_handler = value; }
	}
	public ButtonListManager buttonManager { get { return button_manager; } }
	public FlickUpdater flickUpdater { get { return flick_update; } }
	public UIBtlSpritesManager BtlSpriteManager { get { return sprite_man; } }
	public FontManager fontManager { get { return font_man; } }
	public bool IsReady { get{ return is_ready; } }
	public IMenuExecutorManager menuExecutor{ get{ return menu_executor; } }

	private GameObject canvas;
	private Canvas canvas_root_ui;
	UITouchInputHandler input_handler;
	ButtonListManager button_manager;
	/// <summary>
	/// Selects which canvas camera RectangleContainsUI passes to the hit test; Awake resets it to
	/// DefaultCanvas.
	/// </summary>
	private CanvasType canvas_type_rectangle_contains = CanvasType.DefaultCanvas;
	UIBtlSpritesManager sprite_man;
	FontManager font_man;
	/// <summary>
	/// Created at field initialisation, so Update can call it without a null check.
	/// </summary>
	FlickUpdater flick_update = new FlickUpdater();
	/// <summary>
	/// Slots are indexed by (int)UIIndex, so any index below Total is valid; a slot stays null
	/// until it is registered.
	/// </summary>
	private GameObject[] a_root_ui=new GameObject[ (int)UIIndex.Total];
	/// <summary>
	/// Set only at the end of Start, so other objects see IsReady false during their Awake and
	/// before this Start runs.
	/// </summary>
	bool is_ready = false;
	UICanvasManager canvas_manager = null;
	MenuExecutorManager menu_executor;

	/// <summary>
	/// Per-axis bounds applied before taking the minimum; e.g. a 240 px wide screen gives 240/1920
	/// = 0.125, which is raised to 0.16.
	/// </summary>
	private const float SCREEN_SCALE_MIN = 0.16f;	// この倍率を使用
	private const float SCREEN_SCALE_MAX = 1.5f;	// この倍率を使用

	/// <summary>
	/// -1 marks "not computed". Both caches are filled once from ScreenManager and never reset, so
	/// later screen size changes do not alter them.
	/// </summary>
	private static float st_inv_anchor_scale = -1f;
	private static float st_ui_scale = -1f;

	void Awake()
	{
		SetParent("SysManager");

		Singleton<WindowFocusManager>.Instance.Create();

		input_handler = UITouchInputHandler.FindSelf();
		sprite_man = new UIBtlSpritesManager();
		sprite_man.Init();
		
		font_man = new FontManager();
		menu_executor = new MenuExecutorManager();

		// The canvas lookup must come before every RegisterRootUIObject call below, because those
		// search children under canvas.transform.
		canvas = GameObject.Find(canvas_root);
		canvas_root_ui = canvas.GetComponent<Canvas>();
		SetCanvasRectangleContains(CanvasType.DefaultCanvas);
		
		canvas_manager = new UICanvasManager();

		// The canvas parent is the UGuiRoot object, which also holds the EventSystem path used in
		// Start, so the whole UI tree survives scene loads.
		DontDestroyOnLoad(canvas.transform.parent.gameObject );
		
		button_manager = new ButtonListManager();


		SingletonMonoBehaviour<UIBtlManager>.Instance.Create();
		SingletonMonoBehaviour<TouchManager>.Instance.Create();
		SingletonMonoBehaviour<UIEffectTouch>.Instance.Create();
		SingletonMonoBehaviour<UIWebViewManager>.Instance.Create();
		
		// 生成が必要なマネージャーをnewしておく
		SingletonMonoBehaviour<UICommonManager>.Instance.Create();
		SingletonMonoBehaviour<MessageBoxManager>.Instance.Create();
		SingletonMonoBehaviour<MessageBoxScrollManager>.Instance.Create();
		SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance.Create();
		SingletonMonoBehaviour<UIMessageBoxAccountLinkingManager>.Instance.Create();
		SingletonMonoBehaviour<UIMessageBoxImageManager>.Instance.Create();
		SingletonMonoBehaviour<UIExplanationManager>.Instance.Create();
		SingletonMonoBehaviour<UICollisionMaskManager>.Instance.Create();
		SingletonMonoBehaviour<UIFadeManager>.Instance.Create();
		SingletonMonoBehaviour<UILoadingManager>.Instance.Create();
		SingletonMonoBehaviour<ErrorDialogManager>.Instance.Create();
		SingletonMonoBehaviour<UIGenericMenuManager>.Instance.Create();
		SingletonMonoBehaviour<GarageMenuManager>.Instance.Create();
		SingletonMonoBehaviour<ShopMenuManager>.Instance.Create();
		SingletonMonoBehaviour<ForgeManager>.Instance.Create();

		// The path overload finds the child by name under the canvas, so each index registered
		// here needs a child whose name get_root_ui_path returns.
		RegisterRootUIObject(UIIndex.BattleUI);
		RegisterRootUIObject(UIIndex.TalkUI);

		RegisterRootUIObject(UIIndex.ChatWindow);
		RegisterRootUIObject(UIIndex.SubMenu);

		// ルートUIを登録する場合は合わせてget_root_ui_path(UIIndex)にも追加
		// ↓↓ モーダル処理したい場合は子のOrderを一番後にすると良い ↓↓
		RegisterRootUIObject(UIIndex.Explanation);		// 説明ガイド
		RegisterRootUIObject(UIIndex.MessageBox);			// メッセージボックス
		RegisterRootUIObject(UIIndex.MessageBoxUserPolicy);
		RegisterRootUIObject(UIIndex.MessageBoxAccountLinking);
		RegisterRootUIObject(UIIndex.MessageBoxImage);
		RegisterRootUIObject(UIIndex.MessageBoxScroll);
		RegisterRootUIObject(UIIndex.ToastMessage);		// トーストは一番上
        RegisterRootUIObject(UIIndex.TouchEffect);
        RegisterRootUIObject(UIIndex.EffectGlow);
		RegisterRootUIObject(UIIndex.FadeUI);
		RegisterRootUIObject(UIIndex.LoadingUI);
		RegisterRootUIObject(UIIndex.WebView);
		RegisterRootUIObject(UIIndex.CollisionMask);
		RegisterRootUIObject(UIIndex.GenericMenu);

		// Runs after every registration so that the reordering covers all the roots registered
		// above.
		AlignmentSiblingUI();
    }

	void Start ()
	{
		// Font setup and the drag threshold are done in Start, after every Awake has run, rather
		// than in Awake.
		font_man.Init();
		initalize_event_system();
		is_ready = true;
	}

	/// <summary>
	/// Must be started as a coroutine. The inner load runs on this MonoBehaviour, so it stops if
	/// this object is deactivated or destroyed.
	/// </summary>
	public IEnumerator LoadInitialDataCoroutine()
	{
		// UIBtlSkillPanels 初期化
		yield return StartCoroutine( SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.LoadInitialDataCoroutine() );
	}

	// visible 操作はこのクラスから行う。
	public void RegisterRootUIObject( UIIndex _index )
	{
		// Index に対応した子を登録
		a_root_ui[ (int)_index ] = canvas.transform.Find( get_root_ui_path( _index ) ).gameObject;
	}
	/// <summary>
	/// Parents the object under the canvas while keeping its world position, then stores it. It
	/// does not reorder siblings; call AlignmentSiblingUI to reapply the drawing order.
	/// </summary>
	public void RegisterRootUIObject( UIIndex _index, GameObject _obj )
	{
		_obj.transform.SetParent(canvas.transform);
		
		a_root_ui[ (int)_index ] = _obj;
	}
	/// <summary>
	/// Only drops the reference: the object stays in the hierarchy but is skipped afterwards by
	/// UpdateRootUIScale and AlignmentSiblingUI.
	/// </summary>
	public void RemoveRootUIObject( UIIndex _index )
	{
		a_root_ui[ (int)_index ] = null;
	}


	/// <summary>
	/// Maps an index to a child name under the canvas. Briefing maps to "MainMenu", and indexes not
	/// listed return an empty string.
	/// </summary>
	private string get_root_ui_path( UIIndex _index )
	{
		switch( _index )
		{
		case UIIndex.FieldText:		return "FieldText";
		case UIIndex.LinkAidBar:	return "LinkAidBar";
		case UIIndex.BattleUI:		return "BattleUI";
		case UIIndex.TalkUI:		return "TalkUI";
		case UIIndex.Briefing:		return "MainMenu";
		case UIIndex.CharaSelect:	return "CharaSelect";
		case UIIndex.CharaCreate:	return "CharaCreate";
		case UIIndex.ChatWindow:	return "ChatWindow";
		case UIIndex.OtherPlayerInfo:    return "OtherPlayerInfo";
		case UIIndex.SubMenu:		return "SubMenu";
		case UIIndex.GenericMenu:	return "GenericMenu";
		case UIIndex.Explanation:	return "Explanation";
		case UIIndex.CollisionMask:	return "CollisionMask";
		case UIIndex.Result:		return "Result";
		case UIIndex.StoryPart:		return "StoryPart";
		case UIIndex.ResourceDownloadUI:	return "ResourceDownloadUI";
		case UIIndex.Title:			return "Title";
		case UIIndex.Check:			return "Check";
		case UIIndex.MessageBox:				return "MessageBox";
		case UIIndex.MessageBoxImage:			return "MessageBoxImage";
		case UIIndex.MessageBoxUserPolicy:		return "MessageBoxUserPolicy";
		case UIIndex.MessageBoxAccountLinking:	return "MessageBoxAccountLinking";
		case UIIndex.MessageBoxScroll:			return "MessageBoxScroll";
		case UIIndex.VirtualMoneyReduceDialogBox:	return "VirtualMoneyReduceDialogBox";
		case UIIndex.ToastMessage:	return "ToastMessage";
		case UIIndex.FadeUI:		return "FadeUI";
		case UIIndex.LoadingUI:		return "LoadingUI";
		case UIIndex.TouchEffect:	return "TouchEffect";
        case UIIndex.EffectGlow:    return "EffectGlow";
		case UIIndex.WebView:		return "WebView";
		default:
			break;
		}
		return string.Empty;
	}

	/// <summary>
	/// Null buttons are ignored; the same null guard applies to the ID variant below.
	/// </summary>
	public void AddButton(GameObject _button)
	{
		if( _button != null ) button_manager.Add( _button );
	}
	public void AddButtonwithID( GameObject _button, ButtonListIdDefine.ButtonId _id )
	{
		if( _button != null ) button_manager.AddwithID( _button, _id );
	}

	/// <summary>
	/// Null delegates are ignored for both registering and removing callbacks.
	/// </summary>
	public void AddButtonEvent( OnButtonEvent _eventDelegate )
	{
		if ( _eventDelegate != null )
		{
			button_manager.AddEventCallback( _eventDelegate );
		}
	}
	public void DelButtonEvent( OnButtonEvent _eventDelegate )
	{
		if ( _eventDelegate != null )
		{
			button_manager.DelEventCallback( _eventDelegate );
		}
	}

	/// <summary>
	/// Forwards to the singleton created in Awake.
	/// </summary>
	public TouchManager touchManager
	{
		get
		{
			return SingletonMonoBehaviour<TouchManager>.Instance;
		}
	}

	public UIBtlSkillPanels uiSkillPanels
	{
		get
		{
			return SingletonMonoBehaviour<UIBtlSkillPanels>.Instance;
		}
	}
	
	/// <summary>
	/// _pathで指定された子Objectを返す
	/// </summary>
	public static GameObject FindChildObject( string _path )
	{
		// Returns null when the path is empty or the canvas has not been found yet; the path is
		// relative to the canvas and may contain slash-separated nested names.
		if( string.IsNullOrEmpty( _path ) || null == SingletonMonoBehaviour<UIManager>.Instance.canvas ) return null;

		Transform d = SingletonMonoBehaviour<UIManager>.Instance.canvas.transform.Find( _path );

		return ( null != d ) ? d.gameObject : null;
	}

	/// <summary>
	/// _pathで指定された子ObjectからComponentを返す
	///  _powCountで、objectが増える場合はここで調整できる
	///  _powCount = 1なら1のみ,_powCount = 2なら 1 と 10 のオブジェクトに登録されているスクリプトを返す..
	///  パスは最初から番号はつけない
	///  _powcount以下の数字を検索し、オブジェクトがあった場合は配列にコンポーネントを格納する
	/// _例:
	/// MonthCard( 1 )
	/// MonthCard1
	/// </summary>
	public static T[] FindNumberedChildObject<T>( string _path, int _powCount )
		where T : MonoBehaviour
	{
		// Counts below 1 are raised to 1, so at least the suffix "1" is always checked.
		if( _powCount < 1 ) _powCount = 1;

		List< T > buffer = new List<T>();

		// The suffix is multiplied by ten each pass: with _powCount = 3 the names checked are
		// path+"1", path+"10" and path+"100".
		int chk_num = 1;

		for( int i = 0; i < _powCount; i++ )
		{
			GameObject go = FindChildObject( _path + chk_num );

			if( null != go )
			{
				T buf = go.GetComponent<T>();

				// Missing objects and missing components are skipped, so an array position does
				// not tell which suffix it came from.
				if( null != buf ) buffer.Add( buf );
			}
			
			chk_num *= 10;
		}


		// Returns null rather than an empty array when nothing is found, so callers must
		// null-check the result.
		if( buffer.Count == 0 ) return null;
		
		return buffer.ToArray();
	}

	/// <summary>
	/// Sets the anchor-relative position and silently does nothing on a null object or one without
	/// a RectTransform.
	/// </summary>
	public static void SetRectTransformPos(GameObject _go, Vector2 _pos)
	{
		if(null == _go) return;
		
		RectTransform rt = _go.GetComponent<RectTransform>();
		if(null == rt) return;
		
		rt.anchoredPosition = new Vector3(_pos.x, _pos.y, 0.0f);
	}

	/// <summary>
	/// Sets the world position instead, and reports through the return value whether it could.
	/// </summary>
	public static bool SetRectTransformPosition(GameObject _go, Vector2 _pos)
	{
		if(null == _go) return false;
		
		RectTransform rt = _go.GetComponent<RectTransform>();
		if(null == rt) return false;
		
		rt.position = new Vector3(_pos.x, _pos.y, 0.0f);
		return true;
	}

	/// <summary>
	/// Indexed by the integer value of UIBtlSpritesManager.Skill.
	/// </summary>
	private string[] a_skill_names = {
		"skill_s1",
		"skill_s2",
		"skill_s3",
		"skill_s4",
		"skill_s5",
		"skill_l",
		"page_change",
		"item_change"
	};
	public string SkillGameObjName( UIBtlSpritesManager.Skill  _skill )
	{
		// Negative values and values at or past Skill.MAX return an empty string instead of
		// indexing the array.
		if( (int)_skill < 0 || (int)UIBtlSpritesManager.Skill.MAX <= (int)_skill ) return string.Empty;

		return a_skill_names[ (int)_skill ];
	}

	/// <summary>
	/// スクリーンサイズの1/2～マイナスがポジション基準値(0～375,-0～-375)
	/// _horzのデフォルト値： -1( 水平方向指定しない -> Vector.Zero):
	/// _vertのデフォルト値： -1( 垂直方向指定しない -> Vector.Zero):
	/// ex) 水平方向左指定、垂直方向真ん中指定 -> 指定された仮想解像度からスクリーンサイズの1/2が水平方向のx軸と考え
	///     x座標を-screenwith/2 -> screenwith/2, y軸は全て０. の値を返す
	/// デフォルトはスクリーンサイズ方向 ( 2013/06/12 )
	/// </summary>
	/// <param name="_horz"></param>
	/// <param name="_vert"></param>
	public static Vector3 AnchorPositionLaw( AnchorHoriz _horz, AnchorVert _vert )
	{
		// The origin is the screen centre and offsets are half the ScreenManager size; e.g. at
		// 1280x720, Left/Top gives (-640, 360, 0). Center and unlisted values leave the axis at 0.
		Vector3 v = Vector3.zero;

		switch( _horz )
		{
		case AnchorHoriz.Left:
			v.x = -Singleton<ScreenManager>.Instance.screenWidth / 2.0f ;
			break;
		case AnchorHoriz.Center:
			break;
		case AnchorHoriz.Right:
			v.x = Singleton<ScreenManager>.Instance.screenWidth / 2.0f ;
			break;
		}

		switch( _vert )
		{
		case AnchorVert.Top:
			v.y = Singleton<ScreenManager>.Instance.screenHeight / 2.0f ;
			break;
		case AnchorVert.Center:
			break;
		case AnchorVert.Bottom:
			v.y = -Singleton<ScreenManager>.Instance.screenHeight / 2.0f ;
			break;
		}
		return v;
	}

	public static Vector3 AnchorPosition( AnchorHoriz _horz, AnchorVert _vert )
	{
		// Divides by the UI scale so the point still reaches the edge under a root scaled by
		// RelativeUIScale: at 1280x720 the scale is 0.667, so Left becomes -640 × 1.5 = -960.
		if( st_inv_anchor_scale < 0f ) st_inv_anchor_scale = 1f /  RelativeUIScale;
		return AnchorPositionLaw( _horz, _vert ) * st_inv_anchor_scale;
	}

	public static float RelativeUIScale
	{
		get
		{
			// Example at 2560x1080: x = 1.333 and y = 1.0, both inside the clamp, and the minimum
			// gives 1.0, so the layout fits the tighter axis.
			if( st_ui_scale < 0f )
			{
				float x = Singleton<ScreenManager>.Instance.screenWidth / FULL_HD_SIZE_HORZ;
				float y = Singleton<ScreenManager>.Instance.screenHeight / FULL_HD_SIZE_VERT;

				x = Mathf.Clamp( x, SCREEN_SCALE_MIN, SCREEN_SCALE_MAX );
				y = Mathf.Clamp( y, SCREEN_SCALE_MIN, SCREEN_SCALE_MAX );

				st_ui_scale = 1f;
				st_ui_scale = Mathf.Min( x, y );
			}
			return st_ui_scale;
		}
	}

	/// <summary>
	/// Shares its cache with AnchorPosition, so whichever is called first computes the value for
	/// both.
	/// </summary>
	public static float InverseRelativeUIScale
	{
		get
		{
			if( st_inv_anchor_scale < 0f ) st_inv_anchor_scale = 1f /  RelativeUIScale;
			return st_inv_anchor_scale;
		}
	}


	/// <summary>
	/// 画面表示の基準となる拡大率を求め、各UI配下に拡大を表すScale値をセットする
	/// </summary>
	public void UpdateRootUIScale()
	{
		// Applies the same scale to x and y and leaves z at 1, then passes the value on to
		// UICommonManager for the roots it handles.
		float scale = RelativeUIScale;

		foreach( GameObject go in a_root_ui )
		{
			if( null != go )
			{
				go.transform.localScale = new Vector3( scale, scale, 1f );
			}
		}

		SingletonMonoBehaviour<UICommonManager>.Instance.UpdateRootUIScale( scale );
	}

	/// <summary>
	/// Walks the array in UIIndex order, not registration order, moving each non-null root to last
	/// sibling. The root with the highest index therefore ends up last and is drawn above the
	/// others.
	/// </summary>
	public void AlignmentSiblingUI()
	{
		foreach( GameObject go in a_root_ui )
		{
			if( null != go )
			{
				go.transform.SetAsLastSibling();
			}
		}
	}

	/// <summary>
	/// ボタンIDがデフォルトの値かどうかを判定する
	/// </summary>
	/// <param name="_id"></param>
	public static bool CheckDefaultButtonID(int _id) {
		// True only for the Default button ID.
		if (_id == (int)ButtonListIdDefine.ButtonId.Default) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定したオブジェクトがタッチされたか判定
	/// </summary>
	/// <param name="_rect"></param>
	/// <param name="_screen_point"></param>
	/// <returns></returns>
	public bool RectangleContainsUI(ref RectTransform _rect, ref Vector2 _screen_point)
	{
		// Hit-tests the screen point with the camera that UICanvasManager returns for the selected
		// canvas type; the ref parameters are only read here.
		return RectTransformUtility.RectangleContainsScreenPoint(_rect, _screen_point, canvas_manager.GetCanvasCamera(canvas_type_rectangle_contains));
	}

	public void SetCanvasChild( Transform _transform)
	{
		// Keeps the world position, so the local position and scale are recalculated relative to
		// the canvas.
		_transform.SetParent(canvas_root_ui.transform, true);
	}

	/// <summary>
	/// UI更新関数
	/// </summary>
	void Update()
	{
		// The order matters: the per-frame flick and button touch state are reset before the input
		// handler emits this frame's events. Button events are processed after that, and the swipe
		// is decided last on the same frame's data.
		flick_update.FrameInitialize();

		if( null != button_manager )
		{
			button_manager.InitializePreTouchIvent();
		}

		if( null != input_handler )
		{
			input_handler.UpdateInputEvent();
		}

		if( null != button_manager )
		{
			button_manager.UpdateButtonEvent();
		}

		// スワイプ？
		flick_update.FrameDecide();
		

		// メッセージボックスが見えてない && シーン遷移中ではない場合、UI操作を許可
		if( !SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake && SingletonMonoBehaviour<SceneManager>.Instance.isIdle )
		{
			// Only writes when the value changes.
			if ( !canUseUi )
			{
				canUseUi = true;
			}
		}
		else
		{
			if ( canUseUi )
			{
				canUseUi = false;
			}
		}

		// ESCキーが押されたらフォーカス中のUIを閉じる
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Escape is handed to WindowFocusManager, which Awake created.
			Singleton<WindowFocusManager>.Instance.OnEscapeEvent();
		}

		// メニュー実行マネージャの更新
		menu_executor.Update();
	}

	/// <summary>
	/// Returns early if Awake has not found the canvas.
	/// </summary>
	public void SetCanvasRenderMode(RenderMode _mode, Camera _camera)
	{
		if(null == canvas_root_ui) return;
		
		if(_mode != RenderMode.ScreenSpaceOverlay)
		{
			// Non-overlay modes render through the given camera at a plane distance of 1000;
			// overlay mode clears the camera.
			canvas_root_ui.worldCamera = _camera;
			canvas_root_ui.planeDistance = 1000.0f;
		}
		else
		{
			canvas_root_ui.worldCamera = null;
		}
		
		{
			// The canvas z position is reset to 0 before the new render mode is applied.
			Vector3 pos = canvas_root_ui.transform.position;
			pos.z = 0.0f;
			canvas_root_ui.transform.position = pos;
		}
		
		canvas_root_ui.renderMode = _mode;
	}
	
	public void SetCanvasRectangleContains(CanvasType _canvas_type)
	{
		canvas_type_rectangle_contains = _canvas_type;
	}

	/// <summary>
	/// FullHD寸法に変換
	/// </summary>
	public static Vector2 ConvertFullHdPosition( Vector2 _window_pos )
	{
		// Uses Unity's actual Screen size, not ScreenManager. Example: in a 1280x720 window, (640,
		// 360) divides by (0.667, 0.667) to give (960, 540).
		Vector2 one_pixel;
		one_pixel.x = Screen.width / FULL_HD_SIZE_HORZ;
		one_pixel.y = Screen.height / FULL_HD_SIZE_VERT;
		return new Vector2( _window_pos.x / one_pixel.x, _window_pos.y / one_pixel.y );
	}

	private void initalize_event_system()
	{
		GameObject go = GameObject.Find( path_event_system );

		if ( null == go ) return;

		EventSystem event_system = go.GetComponent<EventSystem>();

		if ( null == event_system ) return;

		// Scales the 20 px threshold and truncates: at 1280x720, 20 × 0.667 = 13.3 becomes 13,
		// while 1920x1080 keeps 20.
		event_system.pixelDragThreshold = (int)( SCROLL_THERS_HOLD_PIXEL  * RelativeUIScale );
	}

	/// <summary>
	/// Canvas-type overload that looks up through UICanvasManager; it returns null for an empty
	/// path or before Awake has created the manager.
	/// </summary>
	public static GameObject FindChildObject( CanvasType _canvas_type, string _path_from_canvas )
	{
		if( string.IsNullOrEmpty( _path_from_canvas ) || null == SingletonMonoBehaviour<UIManager>.Instance.canvas_manager ) return null;

		return SingletonMonoBehaviour<UIManager>.Instance.canvas_manager.FindChildObject( _canvas_type, _path_from_canvas );
	}

	public void SetCanvasChild( CanvasType _canvas_type, Transform _transform)
	{
		canvas_manager.SetParent( _canvas_type, _transform);
	}

	/// <summary>
	/// Calls to this method are removed unless IOS_DEBUG_LOG is defined.
	/// </summary>
	[Conditional("IOS_DEBUG_LOG")]
	private static void ios_debuglog( string _dbgstr )
	{
	}
}

/// <summary>
/// UIボタン処理.
///
/// ボタンを押した場合はIPointerClickHandlerが使用される
///  (レイキャスト判定でUGUIのRaycastTargetがオンの場合)
/// </summary>
public class UIOnClickHandler :
	MonoBehaviour,
UnityEngine.EventSystems.IPointerClickHandler
{
	///UI上への登録が必要
	public void OnPointerClick(PointerEventData _ped)
	{
	}
}

/// <summary>
/// RectTransform上へのレイキャストを実装
/// RaycastTargetのオンオフでレイキャストの通過を設定できるが、
/// 一方で子を全て設定する必要があるため実装
/// </summary>
class UIRaycastFilter :
	MonoBehaviour,
	ICanvasRaycastFilter
{
	
	#region ICanvasRaycastFilter
	/// <summary>
	/// 通常レイキャストが無効になっている（RaycastTargetがオフ）の場合に、
	/// 押下されたが不明なときに使用されさます
	/// RaycastTargetの判定を上書きする場合はこの中に実装してください。
	/// </summary>
	/// <param name="sp"></param>
	/// <param name="eventCamera"></param>
	/// <returns>タッチ扱いにならない場合はfalse</returns>
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		// Always returns false, so Unity's graphic raycast treats any hit on this object's
		// graphics, or on its children's, as invalid and the touch passes through.
		return false;
	}
	#endregion
}

/// <summary>
/// UGUI用のタッチ情報
/// </summary>
public struct TouchEventData
{
	// ポインタIDを取得
	public int pointerId { get; private set; }
	// タッチ位置を取得
	public Vector2 touchPosition { get; private set; }
	// タッチされたかを判断する
	public bool isTouchDown { get; private set; }
	// イベントの送信者
	public GameObject touchObject { get; private set; }
	
	
	/// <summary>
	/// Chaining to this() zero-initialises the auto-properties. A null event therefore yields
	/// pointer 0, a zero position, false and a null object.
	/// </summary>
	public TouchEventData(PointerEventData _event_data, bool _is_touch_down) : this()
	{
		if(null == _event_data) return;
		
		pointerId = _event_data.pointerId;
		touchPosition = _event_data.position;
		isTouchDown = _is_touch_down;
		// pointerPress is the object that received the press, which can be null.
		touchObject = _event_data.pointerPress;
	}
	
}

public class UIWebViewButton
{
	public string Label { get; set;}
	public int FontSize { get; set; }
	public int Width { get; set;}
	/// <summary>
	/// Settable only through the constructor, unlike the other properties.
	/// </summary>
	public Action Action { get; private set; }
	public UIWebViewButton(string _label, int _font_size, int _width, Action _action)
	{
		Label = _label;
		FontSize = _font_size;
		Width = _width;
		Action = _action;
	}
}
