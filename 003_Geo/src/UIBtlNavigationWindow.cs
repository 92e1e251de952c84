/*
 * Shows queued navigation messages one at a time in a window that slides in from the left edge.
 * The window stays for the entry's draw time, then slides out, and the entry is removed.
 * AddNavigation appends the texts for a group and state from TextDataManager, optionally clearing
 * first. Update steps through the None, In and Out states, always using the head of the list, and
 * plays the head entry's voice in the frame its text is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBtlNavigationWindow : SingletonMonoBehaviour<UIBtlNavigationWindow>, IVisibleHandler
{
	private enum AnimationState
	{
		None,
		In,
		Out,
	}

	private const string path_navigation_window		= "BattleUI/NavigationWindow";
	private const string path_character_name		= "BattleUI/NavigationWindow/Name";
	private const string path_message				= "BattleUI/NavigationWindow/Dot/Message";
	private const int navigation_window_size_w		= 660;
	private const int extra_space_w					= 100;	//!< 画面端に隙間を作らない為の補正値.
	private const float animation_time				= 0.2f;
	private const float out_wait_time				= 0.1f;
	/// <summary>
	/// When idle, the window sits one window width (660) left of the left-centre anchor.
	/// ClearNavigation returns it here.
	/// </summary>
	private Vector3 relative_position				= new Vector3( -navigation_window_size_w, 0, 0 );	// 描画中心からの相対位置

	private GameObject navigation_window;	//!< ナビゲーションウィンドウ.
	private UnityEngine.UI.Text character_name;		//!< 名前.
	private UnityEngine.UI.Text message;			//!< メッセージ.

	private UIAnimationController animation_controller;
	private ParamUIAnimation animation_param_in;
	private ParamUIAnimation animation_param_out;
	private AnimationState animation_state;
	private List<NavigationText> navigations = new List<NavigationText>();
	private float animation_timer;
	private float draw_time;
	private int request_voice_id;

	private void Awake()
	{
		this.SetParent( "UIBtlManager" );

		this.navigation_window = UIManager.FindChildObject( path_navigation_window );

		GameObject gobj = UIManager.FindChildObject( path_character_name );
		// A missing Name or Message object ends Awake early and leaves the matching Text fields
		// null.
		if ( gobj == null ) {
			return;
		}
		this.character_name = gobj.GetComponent<UnityEngine.UI.Text>();

		gobj = UIManager.FindChildObject( path_message );
		if ( gobj == null ) {
			return;
		}
		this.message = gobj.GetComponent<UnityEngine.UI.Text>();
	}

	private void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();
		if ( this.navigation_window != null ) {
			Vector3 pos = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );	//	左中央を中心に配置
			this.navigation_window.transform.localPosition = pos + relative_position;		//	ウィンドウサイズ分内側に
		}

		this.animation_controller = this.navigation_window.GetComponentWithAdd<UIAnimationController>();

		// アニメーションIn開始位置
		this.animation_param_in = new ParamUIAnimation();
		this.animation_param_in.SetAnimationTime( animation_time );
		// Slides in from anchor x - 660 to anchor x - 100. For example, with an anchor x of -480,
		// the window moves from -1140 to -580.
		Vector2 anchor_position = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );
		anchor_position.x -= navigation_window_size_w;
		Vector2 target_position = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );
		target_position.x -= extra_space_w;
		this.animation_param_in.SetTranslateAnimation( anchor_position, target_position, InterpolationType.MAGNIFICATION );

		// アニメーションOut終了位置
		this.animation_param_out = new ParamUIAnimation();
		this.animation_param_out.SetAnimationTime( animation_time );
		target_position = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );
		target_position.x -= navigation_window_size_w;
		anchor_position = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );
		anchor_position.x -= extra_space_w;
		this.animation_param_out.SetTranslateAnimation( anchor_position, target_position, InterpolationType.MAGNIFICATION );
	}

	private void Update()
	{
		// In終了.
		if ( this.animation_state == AnimationState.In &&
			 this.animation_controller.is_end ) {
			// The timer runs only after the slide-in ends, so draw_time is measured from when the
			// window is fully in. The comparison is strict, so a draw_time of 0 still waits one
			// frame.
			this.animation_timer += Time.deltaTime;
			if ( this.animation_timer > draw_time ) {
				this.run_animation( AnimationState.Out );
			}
		}
		// Out終了.
		if ( this.animation_state == AnimationState.Out &&
			 this.animation_controller.is_end ) {
			animation_timer += Time.deltaTime;
			// After the slide-out ends, the window waits 0.1 s, then drops the head entry and
			// returns to None.
			if ( animation_timer >= out_wait_time ) {
				this.animation_state = AnimationState.None;
				this.remove_navigation( this.navigations[0] );
			}
		}
		// This runs in the same frame as the reset to None, so the next entry starts sliding in
		// with no idle frame.
		if ( this.navigations.Count != 0 &&
			 this.animation_state == AnimationState.None ) {
			this.edit_navigations();
			this.run_animation( AnimationState.In );
		}

		// 0 means no voice. The id is cleared after playing so each entry's voice plays once.
		if ( this.request_voice_id != 0 ) {
			SoundManager.Instance.Play2dVoice( request_voice_id, request_voice_id );
			this.request_voice_id = 0;
		}
	}

	/// <summary>
	/// 描画チェック.
	/// </summary>
	/// <returns>描画中はtrue</returns>
	public bool IsDrawNavigation()
	{
		// 描画中はナビゲーションがクリアされない為、StateおよびNavigationで判定.
		if ( this.navigations.Count > 0 ) {
			return true;
		}
		if ( this.animation_state != AnimationState.None ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void ClearNavigation()
	{
		// Drops the queue and any pending voice, resets the state machine, moves the window back
		// to its idle spot and blanks both texts.
		this.navigations.Clear();
		animation_state = AnimationState.None;
		animation_timer = 0;
		Vector3 pos = UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Center );
		navigation_window.transform.localPosition = pos + relative_position;
		character_name.text = string.Empty;
		message.text = string.Empty;
		request_voice_id = 0;
		draw_time = 0;
	}

	public void AddNavigation( int _group_id, int _state_id, bool _is_clear )
	{
		if ( _is_clear ) {
			this.ClearNavigation();
		}
		NavigationText[] navigation_texts = Singleton<TextDataManager>.Instance.GetNavigationTexts( _group_id, _state_id );
		// A null result leaves the queue as it is, after any clear.
		if ( navigation_texts == null ) {
			return;
		}
		foreach ( NavigationText navi_text in navigation_texts ) {
			this.add_navigation( navi_text );
		}
	}

	/// <summary>
	/// ナビゲーション項目を追加.
	/// </summary>
	/// <param name="_navigation_text">ナビゲーション項目</param>
	private void add_navigation( NavigationText _navigation_text )
	{
		this.navigations.Add( _navigation_text );
	}

	/// <summary>
	/// ナビゲーション項目を削除.
	/// </summary>
	private void remove_navigation( NavigationText _navigation_text )
	{
		if ( this.navigations == null ||
			 this.navigations.Count == 0 ) {
			return;
		}
		this.navigations.Remove( _navigation_text );
	}

	/// <summary>
	/// ナビゲーションの状態を編集.
	/// </summary>
	private void edit_navigations()
	{
		// Loads the head entry into the UI and records its voice and draw time. The entry stays in
		// the list until its slide-out has finished.
		character_name.text = this.navigations[0].character_name.strText;
		message.text = this.navigations[0].message.strText;
		request_voice_id = this.navigations[0].voice_id;
		draw_time = this.navigations[0].draw_time;
	}

	/// <summary>
	/// アニメーション実行.
	/// </summary>
	/// <param name="_animation_state">実行するアニメーション状態</param>
	private void run_animation( AnimationState _animation_state )
	{
		switch ( _animation_state ) {
		case AnimationState.In:
			this.animation_controller.RunAnimation( this.animation_param_in );
			break;
		case AnimationState.Out:
			this.animation_controller.RunAnimation( this.animation_param_out );
			break;
		default:
			break;
		}

		// The timer is reset here, but Update advances it only once the controller reports the
		// animation has ended.
		this.animation_state = _animation_state;
		this.animation_timer = 0.0f;
	}

	/// <summary>
	/// 表示ハンドラアタッチメソッド
	/// </summary>
	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type ) {
		// Returns the same window for every view type.
		return this.navigation_window;
	}
}
