/*
 * Runs the resource-download progress screen found in the scene by name. Awake finds the root,
 * attaches it to the UIManager canvas, looks up its text and bar components by path, blanks the
 * texts and records the bar's starting x and full width. Update animates the "Now Loading" dots.
 * SetProgress updates the count text, the bar and the percent text. Show and Hide toggle the root,
 * and OnDestroy destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リソースダウンロード中UI管理クラス
/// </summary>
public class UIResourceDownloadManager : SingletonDeletableMonoBehaviour<UIResourceDownloadManager>
{
	// オブジェクト名
	private const string	ROOT_OBJECT_NAME						= "ResourceDownloadUI";
	/// <summary>
	/// Paths are built by joining names, for example "ResourceDownloadUI/UI/title".
	/// </summary>
	private const string	ROOT_UI_OBJECT_NAME						= ROOT_OBJECT_NAME + "/UI";
	private const string	ANIMATION_IMAGE_OBJECT_NAME				= ROOT_UI_OBJECT_NAME + "/image";
	private const string	ANIMATION_TEXT_OBJECT_NAME				= ROOT_UI_OBJECT_NAME + "/loading_text";
	private const string	TITLE_TEXT_OBJECT_NAME					= ROOT_UI_OBJECT_NAME + "/title";
	private const string	MESSAGE_TEXT_OBJECT_NAME				= ROOT_UI_OBJECT_NAME + "/message";
	private const string	PROGRESS_COUNT_TEXT_OBJECT_NAME			= ROOT_UI_OBJECT_NAME + "/indivisual_progress_text";
	private const string	PROGRESS_TEXT_OBJECT_NAME				= ROOT_UI_OBJECT_NAME + "/overall_progress_text";
	private const string	PROGRESS_BAR_OBJECT_NAME				= ROOT_UI_OBJECT_NAME + "/overall_progress_bar";

	// テキスト
	private const string	LOADING_TEXT                            = "Now Loading";
	private const string	LOADING_DOT_TEXT                        = ".";
	/// <summary>
	/// Format examples: 3 and 10 give "3/10", and 42.5 gives "42.50%".
	/// </summary>
	private const string	PROGRESS_COUNT_TEXT_FORMAT              = "{0}/{1}";
	private const string	PROGRESS_TEXT_FORMAT                    = "{0:0.00}%";

	// UI
	private const float		UPDATE_ANIME_TIME						= 0.5f;			// 何秒ごとに点滅アニメするか
	private const int		MAX_ANIME_TEXT_CNT						= 4;			// 点滅アニメのサイクル数
	// ロード中UIアニメーション
	private const float		LOADING_ANIMATION_TIME					= 0.12f;		// アニメーションの切り替え時間
	// プログレスバー
	private static readonly Color PROGRESS_DEFAULT_COLOR			= new Color(1.00f, 0.19607843f, 0.11764706f);
	private static readonly Color PROGRESS_FINISH_COLOR				= new Color(0.47058824f, 0.76470590f, 0.21568628f);

	// 表示要素
	GameObject	root_object;

	// アニメーション
	Text		loading_text;                                                   // ローディング中テキスト
	/// <summary>
	/// Time.time of the last dot change. It starts at 0.
	/// </summary>
	float		loading_text_time;                                              // アニメーションさせるまでの時間
	int			loading_text_dot_count;                                         // ローディング中の「.」の数

	// テキスト類
	Text		title_text;                                                     // 「データダウンロード中」テキスト
	Text		message_text;                                                   // 「ダウンロード中です。しばらくおまちください。」テキスト
	Text		progress_text;                                                  // 進捗率表示テキスト
	Text		progress_count_text;                                            // ダウンロード済みファイル量/合計ファイル量テキスト
	RectTransform	progress_bar_rect;                                              // ダウンロード済みデータ量バーのRect
	/// <summary>
	/// Both values are captured once in Awake as the bar's full-size baseline, and
	/// update_progress_bar derives every later size from them.
	/// </summary>
	float		progress_bar_x;                                                 // インジケータを左端から開始させる位置
	float		progress_bar_w;                                                 // インジケータの幅
	Image		progress_bar_image;                                             // インジケータのスプライト


	/// <summary>
	/// Unity Scriptの初期化処理です。
	/// </summary>
	void Awake()
	{
		// オブジェクトの取得
		root_object = GameObject.Find(ROOT_OBJECT_NAME);
		// GameObject.Find returns only an active object, and root_object is used here without a
		// null check.
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(this.root_object.transform);
		SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.ResourceDownloadUI);
		SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();

		SetParent("UIManager");
		root_object.SetActive(true);

		// ロード中 アニメーション/テキスト
		loading_text					= get_ui_component<Text>(ANIMATION_TEXT_OBJECT_NAME);        // ローディング中テキスト

		// テキスト類
		title_text						= get_ui_component<Text>(TITLE_TEXT_OBJECT_NAME);            // 「データダウンロード中」テキスト
		message_text					= get_ui_component<Text>(MESSAGE_TEXT_OBJECT_NAME);          // 「ダウンロード中です。しばらくおまちください。」テキスト
		// progress_text comes from the individual-progress path and progress_count_text from the
		// overall-progress path. Percent strings from both SetProgress and SetIndivisualProgress
		// go to the former.
		progress_text					= get_ui_component<Text>(PROGRESS_COUNT_TEXT_OBJECT_NAME);   // 進捗率表示テキスト
		progress_count_text				= get_ui_component<Text>(PROGRESS_TEXT_OBJECT_NAME);         // ダウンロード済みファイル量/合計ファイル量テキスト
		progress_bar_rect				= get_ui_component<RectTransform>(PROGRESS_BAR_OBJECT_NAME); // ダウンロード済みデータ量バーのRect
		progress_bar_image				= get_ui_component<Image>(PROGRESS_BAR_OBJECT_NAME);         // インジケータのスプライト

		// 枠
		title_text.text					= string.Empty;                     // 「データダウンロード中」テキスト
		message_text.text				= string.Empty;                     // 「ダウンロード中です。しばらくおまちください。」テキスト
		progress_text.text				= string.Empty;                     // 進捗率表示テキスト
		progress_count_text.text		= string.Empty;                     // ダウンロード済みファイル量/合計ファイル量テキスト
		// Read before any SetProgress call has moved or resized the bar.
		progress_bar_x					= this.progress_bar_rect.anchoredPosition.x;                 // インジケータを左端から開始させる位置
		progress_bar_w					= this.progress_bar_rect.sizeDelta.x;                        // インジケータの幅
	}

	/// <summary>
	/// 起動時に１回実行します。
	/// </summary>
	void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();
		// Centers the root after UIManager has recomputed the root UI scale.
		this.root_object.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
	}

	/// <summary>
	/// フレーム毎に呼び出されます。
	/// </summary>
	void Update()
	{
		update_now_loading_text();          // NowLoading文字
	}

	/// <summary>
	/// 破棄
	/// </summary>
	void OnDestroy()
	{
		// The root is a separate scene object, so it is destroyed explicitly along with this
		// component.
		Destroy(this.root_object);
	}

	/// <summary>
	/// UI内容を表示します。
	/// </summary>
	public void Show()
	{
		root_object.SetActive(true);
	}

	/// <summary>
	/// UI内容を非表示にします。
	/// </summary>
	public void Hide()
	{
		root_object.SetActive(false);
	}

	/// <summary>
	/// タイトルテキストを登録する
	/// </summary>
	public void SetTitle(string _title)
	{
		// Guards against a title object that was not found.
		if (this.title_text == null)
		{
			return;
		}
		this.title_text.text	= _title;
	}

	/// <summary>
	/// メッセージテキストを登録する
	/// </summary>
	public void SetMessage(string _message)
	{
		if (this.message_text == null)
		{
			return;
		}
		this.message_text.text	= _message;
	}

	/// <summary>
	/// 進捗率を設定する
	/// </summary>
	public void SetProgress(int _current_count, int _total_count, float  _progress)
	{
		// The same _progress drives both the bar and the percent text.
		update_progress_count_text(_current_count,_total_count);
		update_progress_bar(_progress);
		update_progress_text(_progress);
	}

	/// <summary>
	/// 進行度(個別)を設定する
	/// </summary>
	public void SetIndivisualProgress( float _progress )
	{
		update_progress_text( _progress );
	}

	/// <summary>
	/// UIObjectを取得する
	/// </summary>
	private GameObject get_game_object_from_ui_manager(string _object_name)
	{
		// UIObjectの取得
		var ui_game_object = UIManager.FindChildObject(_object_name);
		// A missing child gives null instead of throwing.
		if(null == ui_game_object)
		{
			return null;
		}

		return ui_game_object.gameObject;
	}

	/// <summary>
	/// UIComponentを取得する
	/// </summary>
	private Type get_ui_component<Type>(string _object_name) where Type : UnityEngine.Object
	{
		// UIObjectの取得
		GameObject ui_game_object = get_game_object_from_ui_manager(_object_name);
		if(null == ui_game_object)
		{
			return (Type)(object)null;
		}

		// コンポーネントを取得
		Type component = ui_game_object.GetComponent<Type>();
		if(null == component)
		{
			return (Type)(object)null;
		}

		return component;
	}

	/// <summary>
	/// 進行度テキストの更新処理
	/// </summary>
	private void update_progress_count_text(int _current,int _total)
	{
		progress_count_text.text = string.Format(PROGRESS_COUNT_TEXT_FORMAT, _current, _total);
	}

	/// <summary>
	/// 進行度バーの更新処理
	/// </summary>
	private void update_progress_bar(float _progress)
	{
		// 新規インジケータ幅の算出
		float new_w = progress_bar_w * _progress;
		// The left edge stays at x - w/2 when the pivot is centered. For example, x 0, w 400 and
		// progress 0.25 give width 100 and x -150. _progress is not clamped here.
		float new_x = (progress_bar_x - (progress_bar_w * 0.5f)) + new_w * 0.5f;

		// 位置情報更新
		progress_bar_rect.anchoredPosition = new Vector2(new_x,progress_bar_rect.anchoredPosition.y);
		// 幅更新
		progress_bar_rect.sizeDelta = new Vector2(new_w,progress_bar_rect.sizeDelta.y);
			// 色更新
		if(1.0f == _progress)
		{
			progress_bar_image.color = PROGRESS_FINISH_COLOR;
		}
		else
		{
			progress_bar_image.color = PROGRESS_DEFAULT_COLOR;
		}
	}

	/// <summary>
	/// 進行度テキストの更新処理
	/// </summary>
	private void update_progress_text(float _progress)
	{
		// For example, 1.2 is clamped to 1 and shows "100.00%".
		_progress = Mathf.Clamp(_progress, 0f, 1f);
		progress_text.text = string.Format(PROGRESS_TEXT_FORMAT, _progress * 100.0f ); // 「％」表示更新
	}

	/// <summary>
	/// NowLouding更新処理
	/// </summary>
	private void update_now_loading_text()
	{
		if(null == this.loading_text)
		{
			return;
		}

		// Text changes only after 0.5 seconds have passed since the last change: "Now Loading."
		// then "..", "...", and then no dots.
		if(Time.time > loading_text_time + UPDATE_ANIME_TIME)
		{
			loading_text_dot_count = (loading_text_dot_count + 1) % MAX_ANIME_TEXT_CNT;
			string set_text = LOADING_TEXT;
			for(int ii = 0;ii < loading_text_dot_count;ii++)
			{
				set_text += LOADING_DOT_TEXT;
			}

			loading_text.text = set_text;

			loading_text_time = Time.time;
		}
	}
}
