/*
 * Shows a battle mission countdown as two minute digits, two second digits and a shrinking gauge.
 * A total is set in seconds or minutes. Update then subtracts whole elapsed seconds until the
 * count reaches zero and pauses, and each change redraws the digits and the gauge. A value of zero
 * or less hides the display and pauses instead, which InitTime does from Awake. A one-time warning
 * voice plays once the remaining fraction drops to a fifth.
 */
using UnityEngine;

class UIBtlMissionTime : SingletonMonoBehaviour<UIBtlMissionTime>,IVisibleHandler {
	private	string	path_mission_time		= "BattleUI/MissionTime";
	private	string	path_mission_time_base	= "/base";
	private	string	path_images_min			= "/base/min_";
	private	string	path_images_sec			= "/base/sec_";
	private	string	path_image_gauge		= "/base/gauge_time";
	private	string	path_image_colon		= "/base/colon";

	// ミッションタイム表示
	// フレームごとに UnityEngine.UI.Text に文字を流し込む形なのでメモリ確保が発生しまくる
	// 自作手描き画像スプライトに変更する
	private	GameObject				gobj_mission_time;
	private	GameObject				gobj_mission_time_base;
	private	UnityEngine.UI.Image[]	a_num_min;
	private	UnityEngine.UI.Image[]	a_num_sec;

	private	Vector3	pos_mission_time	= new Vector3( 10, -218, 0 );

	private	Color	min_sec_color	= new Color( 100f / 255f, 60f / 255f, 30f / 255f );

	/// <summary>
	/// -1 means no time has been set yet. Update counts only while the current value is 0 or more.
	/// </summary>
	private	int		mission_total_sec		= -1;
	private	int		mission_current_sec		= -1;

	private	float	mission_total_sec_inv	= 1.0f;	// 除算高速化用、(1.0f / 総秒数)
	private	float	past_time_sec			= 0.0f;	// 経過した時間
	private bool	b_pause					= false;

	private RectTransform gauge;					//!< 残り時間ゲージ
	
	private	float			GAUGE_SIZE_MAX		= 100f;
	
	// ====================================================

	// 外部からの操作 Property
	public bool Pause	{ set { this.b_pause = value; }	}

	// 外部からの操作 総数
	public void SetMissionTimeTotalSecond( int _second ) {
		this.set_mission_time_second_all( _second, true );
	}
	// 外部からの操作 現在数
	public void SetMissionTimeCurrentSecond( int _second ) {
		this.set_mission_time_second_all( _second, false );
	}

	/// <summary>
	/// 秒数を設定する
	/// </summary>
	/// <param name="_second">秒数</param>
	/// <param name="_b_update_total">総数フラグ</param>
	private void set_mission_time_second_all( int _second, bool _b_update_total ) {
		// A non-positive value hides the display and pauses without changing the stored total or
		// current seconds.
		if ( _second <= 0 ) {
			this.gobj_mission_time_base.SetActive( false );
			this.Pause = true;
			return;
		}
		if ( _b_update_total ) {
			this.mission_total_sec = _second;
			this.mission_total_sec_inv = ( 1f / (float)_second );
		}
		// Setting only the current second keeps the old total, so the gauge compares the new value
		// against that total.
		this.mission_current_sec = _second;
		this.update_time();
		this.update_gauge();

		this.gobj_mission_time_base.SetActive( true );
		this.Pause = false;
	}

	// 分を指定
	public void SetMissionTimeTotalMinute( int _minute )
	{
		// For example, 5 minutes becomes 300 seconds. Only this method re-arms the warning voice;
		// SetMissionTimeTotalSecond alone does not.
		this.SetMissionTimeTotalSecond( _minute * 60 );
		this.is_sounded_voice_nick_of_time	= false;
	}

	// 時間初期化
	public void InitTime() {
		this.SetMissionTimeTotalSecond( 0 );
	}

	public int missionCurrentSec {
		get { return this.mission_current_sec; }
	}

	public int elapsedTimeSec {
		// Total seconds minus the remaining seconds.
		get { return this.mission_total_sec - this.mission_current_sec; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		this.SetParent( "UIBtlManager" );

		// 秒数部分
		this.gobj_mission_time	= UIManager.FindChildObject( this.path_mission_time );
		this.gobj_mission_time_base = UIManager.FindChildObject( this.path_mission_time + this.path_mission_time_base );
		this.a_num_min	= UIManager.FindNumberedChildObject< UnityEngine.UI.Image >( this.path_mission_time + this.path_images_min, 2 );
		this.a_num_sec	= UIManager.FindNumberedChildObject< UnityEngine.UI.Image >( this.path_mission_time + this.path_images_sec, 2 );

		GameObject	gobj_image	= UIManager.FindChildObject( this.path_mission_time + this.path_image_colon );
		gobj_image.GetComponent< UnityEngine.UI.Image >().color	= this.min_sec_color;

		foreach ( UnityEngine.UI.Image image in this.a_num_min ) {	image.color = this.min_sec_color;	}
		foreach ( UnityEngine.UI.Image image in this.a_num_sec ) {	image.color = this.min_sec_color;	}

		this.gauge = UIManager.FindChildObject( this.path_mission_time + this.path_image_gauge ).GetComponent< RectTransform >();
		this.InitTime();
	}

	private void Start() {
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();
		//	位置調整
		if ( null != this.gobj_mission_time ) {
			Vector3	pos	= UIManager.AnchorPosition( AnchorHoriz.Left, AnchorVert.Top ) + this.pos_mission_time;
			this.gobj_mission_time.transform.localPosition	= pos;
		}
	}

	private	const	float	sub_rate_sound_nick_of_time	= 0.2f;	//!< 音を再生するゲージ残量 0.0f - 1.0f
	/// <summary>
	/// Starts true, so no warning voice plays until SetMissionTimeTotalMinute clears it.
	/// </summary>
	private	bool	is_sounded_voice_nick_of_time	= true;

	private void Update() {
		if ( this.b_pause == false && 0 <= this.mission_current_sec ) {
			// Fractions carry over between frames, and whole seconds are taken off once at least
			// one has built up. For example, 1.3 s accrued removes 1 and leaves 0.3, while a 2.4 s
			// frame removes 2.
			this.past_time_sec += Time.deltaTime;
			if ( 1f <= this.past_time_sec ) {
				int	floor_past_sec	= (int)this.past_time_sec;
				this.past_time_sec -= floor_past_sec;
				this.mission_current_sec -= floor_past_sec;
				// Reaching zero pauses the count, but the display stays visible.
				if ( this.mission_current_sec <= 0 ) {
					this.Pause = true;
				}
				this.update_time();
				this.update_gauge();
			}
		}
	}

	private void update_time() {
		// For example, 125 remaining seconds gives minute 2 and second 5.
		int	minute	= this.mission_current_sec / 60;
		int	second	= this.mission_current_sec % 60;

		SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.SetDecimalNumbers( minute, this.a_num_min );
		SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.SetDecimalNumbers( second, this.a_num_sec );
	}

	/// <summary>
	/// ゲージ変更
	/// </summary>
	private void update_gauge() {
		if ( this.mission_total_sec == 0 ) {
			return;
		}

		if ( this.is_sounded_voice_nick_of_time == false ) {
			// The warning plays once when remaining over total is 0.2 or less, for example at 60
			// of 300 seconds.
			float	rate	= ( (float)this.mission_current_sec / (float)this.mission_total_sec );
			if ( rate <= sub_rate_sound_nick_of_time ) {
				GameManager.Instance.playerController.PlaySystemVoice( SystemVoiceId.NickOfTime );
				this.is_sounded_voice_nick_of_time	= true;
			}
		}

		// For example, 150 of 300 seconds gives 0.5, so the gauge is 50 of its 100 width. Clamping
		// keeps the width between 0 and 100.
		float rate_time	= (float)this.mission_current_sec * this.mission_total_sec_inv;
		rate_time = Mathf.Clamp( rate_time, 0.0f, 1.0f );
		// サイズを可変
		this.gauge.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, this.GAUGE_SIZE_MAX * rate_time );
	}

	/// <summary>
	/// 表示ハンドラアタッチメソッド
	/// </summary>
	public GameObject AttachVisibleHandler( VisibleHandler _visible_handler, UI_VIEW_TYPES _type ) {
		// Returns the same root for every view type.
		return this.gobj_mission_time;
	}
}
