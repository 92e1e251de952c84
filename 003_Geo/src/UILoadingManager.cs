/*
 * Shows and hides a "Now Loading" screen found under UIManager, optionally behind a fade through
 * UIFadeManager, and can show a random tip with an image while loading. A three-state machine
 * advanced in Update coordinates this. show() hides the web view, opens the window and scales the
 * UI in, or first waits for the fade-out to finish; update_show then cycles the trailing dots.
 * hide() squashes the UI flat, then update_hide deactivates it and either starts the fade-in or
 * runs the hide callback before returning to None. Leaving Hide for None closes the window and
 * shows the web view again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UILoadingManager : SingletonMonoBehaviour <UILoadingManager> , IWindow {
	#region define value
	private const string str_root = "LoadingUI";
	private const string str_ui = str_root + "/UI";
	private const string str_text_pass = str_ui + "/text";
	private const string str_image_path = str_ui + "/image";

	private const string str_loading = "Now Loading";
	private const string str_dot = ".";
	// 更新アニメ時間
	private const float UPDATE_ANIME_TIME = 0.5f;
	// アニメ文字数最大
	private const int MAX_ANIME_TEXT_CNT = 4;
	/// <summary>
	/// The scale animation time for both showing and hiding; show() also passes this value to
	/// UIFadeManager, so it sets the fade durations as well.
	/// </summary>
	private const float animation_time = 0.12f;
    #endregion
	#region member variable.
	private GameObject gobj_load;
	private Text text;
	private RectTransform rect_transform_text;
	private RectTransform rect_transform_image;
	private Animator animator;
	float run_animation_time;

	private UIAnimationController ctr_anim;
	/// <summary>
	/// Chosen on each show or hide call and read by update_show and update_hide to pick the faded
	/// path.
	/// </summary>
	private bool with_fade = false;
	
	float time;
	int anime_text_cnt;

	/// <summary>
	/// Set once the UI is deactivated during a faded hide, and held until a fade-in can be started.
	/// </summary>
	bool b_fadein = false;
	#endregion
	#region member variable2.
	// loading tipsに関与する変数.
	private UILoadingTipsRoot tips_root;
	private ParamUIAnimation param_anim = new ParamUIAnimation();

    Action hide_finished_callback;

	Vector2 show_scale = new Vector2(1.0f,1.0f);
	/// <summary>
	/// Hiding keeps the x scale at 1 and takes the y scale to 0, so the UI squashes vertically.
	/// </summary>
	Vector2 hide_scale = new Vector2(1.0f,0.0f);
    #endregion

	enum State{
		None,
		Show,
		Hide,
	}
	State loading_state;

    #region IWindow
	/// <summary>
	/// True from show() until hide().
	/// </summary>
	public bool IsEnableControll{get;private set;}
    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.Loading;
        }
    }
    public void OnEscape()
    {
    }
    #endregion

	/// <summary>
	/// Loading画面が表示しているかを取得する
	/// </summary>
	public bool isAwakeLoad{
		get{
			if(null == gobj_load){
				return false;
			}
			// Uses activeInHierarchy, so it also reports false when a parent is inactive.
			return gobj_load.activeInHierarchy;
		}
	}


	void Awake(){
		SetParent("UIManager");
		gobj_load = UIManager.FindChildObject(str_root);
		if(null == gobj_load){
			return;
		}
		// 初期化用だけ先にとっておく
		GameObject go = UIManager.FindChildObject(str_text_pass);
		if(null == go){
			return;
		}
		text = go.GetComponent<Text>();
		rect_transform_text = go.GetComponent<RectTransform>();

		GameObject go_image = UIManager.FindChildObject(str_image_path);
		if(null == go_image){
			return;
		}
		rect_transform_image = go_image.GetComponent<RectTransform>();

		animator = gobj_load.GetComponent<Animator>();
		if(null == animator){
		}
		gobj_load.SetActive(false);

		// loading_state already defaults to None, so this call returns early and opens or closes
		// no window.
		set_state(State.None);
		with_fade = false;
        b_fadein = false;
	}

	void Start(){
		if(null != gobj_load){
			gobj_load.transform.localPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);
		}

		// ローディングテキストのアニメーション実現
		GameObject gobj = UIManager.FindChildObject(str_ui);
		if(null == gobj){
			return;
		}
		ctr_anim = gobj.GetComponentWithAdd<UIAnimationController>();
		param_anim.SetAnimationTime(animation_time);

		// tipsルート生成
		UILoadingTips _tips_root = gobj_load.GetComponent<UILoadingTips>();
		// The tips panel is instantiated once here and reused by later requests, so
		// RequestTipsRandom needs Start to have run.
		tips_root = _tips_root.InstantiateTipsRoot();
		set_active_tips(false);
	}

	private void set_state(State _next_state){
		// A transition to the current state is ignored, so the window opens and closes only once
		// per cycle.
		if(loading_state == _next_state){
			return;
		}
		switch(_next_state){
		case State.Show:
			// The window opens only when coming from None; a Show issued during Hide just switches
			// state, and the window, which is still open, stays open.
			if(State.None == loading_state){
				Singleton<WindowFocusManager>.Instance.OpenWindow(this);
			}
			break;
		case State.None:
			// Only Hide to None closes the window and restores the web view.
			if(loading_state == State.Hide){
				Singleton<WindowFocusManager>.Instance.CloseWindow(this);
				SingletonMonoBehaviour<UIWebViewManager>.Instance.ShowWebView (true);
			}
			break;
		}

		loading_state = _next_state;
	}

	/// <summary>
	/// Tipsの画像を読み込む、読み込み完了後に
	/// tipsを表示する
	/// </summary>
	/// <param name="_image_name">画像名</param>
	private bool load_tips_image(string _image_name){
		string _image_path = "Tips/" + _image_name;
		AsyncLoadOperation _async = Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(
			_image_path, 
			0,
			callback_load_tips_image, 
			ResourceManager.ResourceLocation.Auto);
		return (null != _async);
	}

	private void callback_load_tips_image(ResourceHolder _load_object, int _kickback_id){
		// If the screen has left Show before the image arrives, the holder is disposed and no tip
		// is shown over a screen that is closing.
		if(!is_use_image()){
			_load_object.Dispose();
			return;
		}
		Texture2D _texture = ResourceHolder.GetResource<Texture2D>(_load_object);
		if(null == _texture){
			return;
		}
		tips_root.SetTipsSprite(_texture);
		set_active_tips(true);
		_load_object.Dispose();
	}

	private bool is_use_image(){
		if(State.Show != loading_state){
			return false;
		}
		return true;
	}

	/// <summary>
	/// tipsの表示を切り替え、ローディングアイコンの位置を合わせる
	/// </summary>
	private void set_active_tips(bool _is_active){
		if(_is_active){
			shift_loading_icon();
		} else {
			return_loading_icon();
		}
		tips_root.gameObject.SetActive(_is_active);
	}

	public void RequestTipsRandom(){
		Geo.MasterData.TipsData _tips_data = MasterDataManager.tipsDataManager.FindTipsDataRandom();
		load_tips_image(_tips_data.TextureName);
		// The text is set at once while the image arrives later; the tips panel stays hidden until
		// callback_load_tips_image activates it.
		tips_root.SetText(Singleton<TextDataManager>.Instance.GetTipsText(_tips_data.TitleId), Singleton<TextDataManager>.Instance.GetTipsText(_tips_data.TextId));
	}

	/// <summary>
	/// カウンター表示時のローディングアイコンの位置を変更する
	/// </summary>
	private void shift_loading_icon(){
		// With a tip shown, the text and icon move right and down and shrink: the font goes from
		// 70 to 50 and the image from 253x108 to 206x88.
		rect_transform_text.localPosition = new Vector3(820f, -470f, 0f);
		text.fontSize = 50;
		rect_transform_image.localPosition = new Vector3(750f, -380f, 0f);
		rect_transform_image.sizeDelta = new Vector3(206f, 88f, 0);
	}

	/// <summary>
	/// Tips非表示時のローディングアイコンの位置を戻す
	/// </summary>
	private void return_loading_icon(){
		rect_transform_text.localPosition = new Vector3(0f, -100f, 0f);
		text.fontSize = 70;
		rect_transform_image.localPosition = new Vector3(0f, 30f, 0f);
		rect_transform_image.sizeDelta = new Vector3(253f, 108f, 0);
	}


	void Update(){
		switch(loading_state){
		case State.Hide:
			update_hide();
			break;
		case State.Show:
			update_show();
			break;
		}
	}

	#region state update
	void update_hide(){ // hide中
		if(with_fade){ // to None
			// The scale-out has finished, so the UI is deactivated and the fade-in is queued.
			if(ctr_anim.is_end){
				gobj_load.SetActive(false);
				b_fadein = true;
			}
			// This waits until UIFadeManager is no longer in fade-in, then fades in over the
			// stored show time and returns to None. The faded path does not run
			// hide_finished_callback.
			if(b_fadein && !SingletonMonoBehaviour<UIFadeManager>.Instance.IsFadeIn){
				SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn(run_animation_time);				//明転させる
				b_fadein = false;
				set_state(State.None);
			}
		} else { // 即時非表示
			// Without a fade, the UI is deactivated and the callback runs as soon as the scale-out
			// ends.
			if(ctr_anim.is_end){
				gobj_load.SetActive(false);
				call_finish_hide_callback();
                set_state(State.None);
			}
		}
	}
	void update_show(){ // show中
		if(with_fade){
			// With a fade, the loading UI stays inactive until the fade-out has finished, and then
			// it appears and scales in.
			if(!gobj_load.activeSelf 
				&& !SingletonMonoBehaviour<UIFadeManager>.Instance.IsAnimation()){//暗転が完了している
				gobj_load.SetActive(true);
				ctr_anim.RunAnimation (param_anim);
			}
		}
		update_text_animation();
	}
	void update_text_animation(){
		if(null == text || null == gobj_load || !gobj_load.activeSelf ){
			return;
		}
		// Every 0.5 s the dot count steps through 0, 1, 2 and 3 and then wraps, giving "Now
		// Loading" up to "Now Loading...".
		if(Time.time > time + UPDATE_ANIME_TIME){
			anime_text_cnt = (anime_text_cnt + 1)%MAX_ANIME_TEXT_CNT;
			string str = str_loading;
			for(int cnt = 0 ; cnt < anime_text_cnt ; ++cnt){
				str += str_dot;
			}
			text.text = str;
			time = Time.time;
		}
	}
	#endregion
	#region public function

	/// <summary>
	/// ローディングを即時表示する
	/// </summary>
	/// <param name="_with_fade">true:暗転を行う false:暗転しない</param>
	/// <param name="_animation_time">スケールアウト/表示のアニメーション時間</param>
	private void show(bool _with_fade ,float _animation_time){
        // The web view is hidden for the duration of the screen and shown again when the state
        // returns to None after Hide.
        SingletonMonoBehaviour<UIWebViewManager>.Instance.ShowWebView (false);
		with_fade = _with_fade;
		run_animation_time = _animation_time;

		// アニメーション入力
		Vector2 before = Vector2.zero;
		Vector2 next = Vector2.zero;
		next = show_scale;
		// The animation starts from the current scale, so a show during a hide grows from the
		// partly squashed size.
		before = ctr_anim.gameObject.transform.localScale;
		param_anim.SetScaleAnimation (before, next, InterpolationType.EoutCubic);
		if(with_fade){
           SingletonMonoBehaviour<UIFadeManager>.Instance.FadeOut(run_animation_time);
		} else {
			gobj_load.SetActive(true);
			ctr_anim.RunAnimation (param_anim);
		}
		// With the UI active and more than 0.5 s since the last step, this shows one dot at once;
		// time is then reset, so the next step comes 0.5 s later.
		anime_text_cnt = 0;
		update_text_animation();
		set_state(State.Show);
		time = Time.time;
		IsEnableControll = true;
	}
	public void Show() {
		show(false ,animation_time);
	}

	public void ShowWithFade() {
		show(true, animation_time);
	}

	/// <summary>
	/// ローディングを非表示にする
	/// </summary>
	/// <param name="_with_fade">true:暗転から明転する false:即時に消す</param>
	private void hide(bool _with_fade){
		with_fade = _with_fade;
		Vector2 before = Vector2.zero;
		Vector2 next = Vector2.zero;

		next = hide_scale;
		before = ctr_anim.gameObject.transform.localScale;
		param_anim.SetScaleAnimation(before,next, InterpolationType.EoutCubic);

		// The scale-out runs on both paths, and update_hide waits for it to end.
		ctr_anim.RunAnimation (param_anim);

		set_state(State.Hide);
		// 「be loading icon」の表示位置を戻す
		set_active_tips(false);
		IsEnableControll = false;
	}

	public void Hide() {
        // The callback is cleared so that one left from an earlier Hide(Action) does not run.
        hide_finished_callback = null;
        hide(false);
    }
    public void HideWithFade() {
        hide_finished_callback = null;
        hide(true);
    }

    public void Hide(Action _hide_finished_callback)
    {
        hide_finished_callback = _hide_finished_callback;
        hide(false);
    }

	// Canvasの移動。
	public void MoveCanvas(CanvasType _canvas_type){
		// Moves the whole loading root, tips included, to the given canvas.
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(_canvas_type, gobj_load.transform);
	}
	public void InitalizeHierarch() {
		SingletonMonoBehaviour<UIManager>.Instance.SetCanvasChild(gobj_load.transform);
	}
    #endregion

	#region private function

	void call_finish_hide_callback(){
		if(null != hide_finished_callback){
            hide_finished_callback();
            // Cleared after the call, so each callback runs at most once.
            hide_finished_callback = null;
		}
	}

    #endregion
}
