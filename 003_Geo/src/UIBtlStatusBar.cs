/*
 * Drives the battle status bar: four horizontal gauges (hp, op, reserve, st), each sized as a
 * percentage of one fixed width, plus a two-digit level number, a circular EXP gauge and a
 * level-up flash run by StatusBarLevelUpEffect. Awake finds the frames under the status root and
 * gives each gauge it finds a starting value of 50. Each frame, Update applies any deferred level
 * text, advances the level-up effect and then steps every gauge animation. SetGaugeVal only
 * records a start and an end value, and the per-frame animation moves between them. While the
 * level-up effect plays, writes to the level and EXP are held in next_level and next_gauge_value
 * and applied when the effect finishes.
 */
using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// バトルUIのステータスバー
/// </summary>
class UIBtlStatusBar : SingletonMonoBehaviour<UIBtlStatusBar>, IVisibleHandler
{
	/// <summary>
	/// Width of a bar at value 100; a value v gives GAUGE_SIZE_MAX * v * 0.01, so 50 gives 373.
	/// </summary>
	private const float GAUGE_SIZE_MAX = 746.0f;

	/// <summary>
	/// SetReserveGaugeActive sets the stamina frame's y to -46 when the reserve gauge is shown and
	/// back to -16 when it is hidden.
	/// </summary>
	private const float STAMINA_GAUGE_POS_RESERVE_ON = -46.0f;
	private const float STAMINA_GAUGE_POS_RESERVE_OFF = -16.0f;

	/// <summary>
	/// 円ゲージの最小値(Fill Amountの値)
	/// </summary>
	private const float CIRCLE_GAUGE_AMOUNT_MIN = 0.125f;
	/// <summary>
	/// 円ゲージの最小値～最大値の幅
	/// </summary>
	private const float CIRCLE_GAUGE_AMOUNT_RANGE = 0.74f;

	/// <summary>
	/// Each value indexes a_gauge_info, and its name is appended to child object names such as
	/// "gauge_frm_hp" and "gauge_hp"; MAX only sizes the array.
	/// </summary>
	public enum GaugeType
	{
		hp = 0,
		op,
		reserve,
		st,
		MAX
	}

	// Object名類

	private string	path_status = "BattleUI/StatusBar";

	/// <summary> ステータス生成時のポジション </summary>
	private Vector2	pos_status = new Vector2( -37.0f, 16.0f );

	private string	path_frame = "base/frame/gauge_frm_";					// プレハブ配下のパス名( + タイプ(ストリングに変換) )
	private string	path_lv_num = "base/Lv_num";							// プレハブ配下のパス名
	private string	path_exp_gauge						= "base/circle_gauge";				// プレハブ配下のパス名
	private string	path_filter_gauge					= "base/filter_gauge";				// プレハブ配下のパス名
	private string	path_filter_level					= "base/filter_level";				// プレハブ配下のパス名

	/// <summary>
	/// Because this is a struct in an array, the code changes it through the array index or a ref
	/// parameter; changes made to a local copy would not reach the array.
	/// </summary>
	private struct GaugeInfo
	{
		public RectTransform rootRect;
		public RectTransform barRect;
		/// <summary>
		/// Target value, 0 to 100 after clamping; this is not the width currently drawn.
		/// </summary>
		public int	gauge_val;

		#region HP、OPゲージ演出

		/// <summary>
		/// Set by SetGaugeVal and cleared by gaugeAnimeUpdate after 30 frames, or 45 for a falling
		/// hp gauge.
		/// </summary>
		public bool gauge_anime;

		/// <summary> カウンタ </summary>
		public int gauge_anime_frame;
		
		/// <summary>
		/// Looked up only for hp and op; for reserve and st these stay null.
		/// </summary>
		public RectTransform	rect_trans_anime;
		public Image	image_anime;
		
		/// <summary> 開始時ゲージ値 </summary>
		public int gauge_anime_val_start;
		/// <summary> 終点時ゲージ値 </summary>
		public int gauge_anime_val_end;

		#endregion
	}

	/// <summary> ステータスバー. </summary>
	private GaugeInfo[]	a_gauge_info	= new GaugeInfo[(int)GaugeType.MAX];

	/// <summary>
	/// Circle形式でのEXP Val
	/// </summary>
	int	exp_gauge_value		= -1;

	/// <summary>
	/// ゲージ値指定
	/// </summary>
	/// <param name="_type"></param>
	/// <param name="_value"></param>
	public void SetGaugeVal(GaugeType _type , int _value)
	{
		// The stored value is compared with the raw argument before clamping, so passing 150
		// against a stored 100 still restarts the animation, with start and end both 100.
		int prev = a_gauge_info[(int)_type].gauge_val;

		if (prev == _value)
		{
			return;
		}

		int val = Mathf.Clamp(_value, 0, 100);
		// The start is the previous target, not the width drawn at this moment, so a new call
		// during an animation begins from the old end value.
		a_gauge_info[(int)_type].gauge_anime_val_start	= a_gauge_info[(int)_type].gauge_val;
		a_gauge_info[(int)_type].gauge_val				= val;
		a_gauge_info[(int)_type].gauge_anime_val_end	= val;
		a_gauge_info[(int)_type].gauge_anime			= true;
		a_gauge_info[(int)_type].gauge_anime_frame		= 0;

		// Without an overlay the bar is sized at once; for hp and op, sizing is left to
		// gaugeAnimeUpdate.
		if(null == a_gauge_info[(int)_type].rect_trans_anime ||
			null == a_gauge_info[(int)_type].image_anime)
		{
			// At zero the bar is hidden rather than given zero width.
			if (val == 0)
			{
				a_gauge_info[(int)_type].barRect.gameObject.SetActive(false);
			}
			else
			{
				a_gauge_info[(int)_type].barRect.gameObject.SetActive(true);
				a_gauge_info[(int)_type].barRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GAUGE_SIZE_MAX * val * 0.01f);
			}
		}
	}

	/// <summary>
	/// ゲージ値取得
	/// </summary>
	/// <param name="_type"></param>
	/// <returns></returns>
	int gaugeValue(GaugeType _type)
	{
		return a_gauge_info[(int)_type].gauge_val;
	}

	/// <summary>
	/// プレイヤーレベル数字表示組織に直書き
	/// </summary>
	public int dispPlayerLevel
	{
		// While the level-up effect plays, the value is only stored, and on_levelup_effect_finish
		// applies it afterwards.
		set
		{
			if (level_up_effect.isPlaying)
			{
				next_level = value;
				return;
			}

			if (n_disp_level == value)
				return;

			// Clamped to 1 to 99 so the value always fits the two-digit format.
			n_disp_level = Mathf.Clamp(value, 1, 99);

			// While an attached handler reports that the bar is not visible, the text is marked
			// dirty and Update writes it later; if no handler is attached, the text is written
			// now.
			if (visible_handler != null && !visible_handler.isVisibleSet)
			{
				b_is_level_disp_dirty = true;
				return;
			}
			update_level_disp_impl();
		}
	}
	private int n_disp_level;
	private bool b_is_level_disp_dirty;

	private UnityEngine.UI.Text text_lv;

	private void update_level_disp_impl()
	{
		// "D2" pads with zeros, so 7 shows as "07".
		text_lv.text = n_disp_level.ToString("D2");
	}

	public int expGaugeValue
	{
		set
		{
			if (level_up_effect.isPlaying)
			{
				next_gauge_value = value;
				return;
			}
			if (value == exp_gauge_value)
			{
				return;
			}

			int val = Mathf.Clamp(value, 0, 100);
			// Maps 0 to 100 onto a fill of 0.125 to 0.865; for example, 50 gives 0.125 + 0.74 *
			// 0.5 = 0.495.
			exp_circle.fillAmount = CIRCLE_GAUGE_AMOUNT_MIN + CIRCLE_GAUGE_AMOUNT_RANGE * (0.01f * val);
			// The field starts at -1, so the first assignment (0 in Awake) is never skipped as
			// unchanged.
			exp_gauge_value = val;
		}
	}

	public void SetExpCurrentMax(int _current, int _max)
	{
		// A max of at least 1 avoids division by zero, and the current value is kept within 0 to
		// max.
		_max = Mathf.Clamp(_max, 1, int.MaxValue);
		_current = Mathf.Clamp(_current, 0, _max);
		// The percentage is truncated: 30 of 120 gives 25, and 119 of 120 gives 99, so only
		// current equal to max reaches 100.
		int gauge_value = (int)(((float)_current / (float)_max) * 100.0f);
		expGaugeValue = gauge_value;
	}

	// 予約OP対応 =====================================================

	public void SetReserveGaugeActive(bool _is_active)
	{
		// If the reserve frame is missing, nothing changes; if only the stamina frame is missing,
		// the reserve gauge is still toggled but nothing is moved.
		RectTransform op = a_gauge_info[(int)GaugeType.reserve].rootRect;

		if(null == op)
		{
			return;
		}

		op.gameObject.SetActive(_is_active);

		RectTransform st = a_gauge_info[(int)GaugeType.st].rootRect;

		if(null == st)
		{
			return;
		}

		Vector2 pos = st.anchoredPosition;
		float y		= _is_active ? STAMINA_GAUGE_POS_RESERVE_ON : STAMINA_GAUGE_POS_RESERVE_OFF;
		pos.y		= y;

		st.anchoredPosition = pos;
	}
	
	void Awake()
	{
		SetParent("UIBtlManager");

		// ステータスバー
		{
			// 親ゲームオブジェクト
			GameObject	status_root	= UIManager.FindChildObject(path_status);

			// If no root is found, the gauges, level text, EXP circle and level-up effect stay
			// unset, and the expGaugeValue assignment at the end is skipped as well.
			if(null == status_root)
			{
				return;
			}

			gobj_status_root	= status_root;

			// (HP、OP、Reserve、S.T) でループ
			for (int i = 0; i < a_gauge_info.Length; ++i)
			{
				GaugeType type = (GaugeType)i;

				// プレハブから枠の子供のパス名を取得( フォーマット : PathTail + x n 回 ) + ゲージタイプ名でフレーム名
				Transform frame = gobj_status_root.transform.FindChild( path_frame + type.ToString() );

				// A missing frame leaves that entry's rects null and skips its starting value.
				if(null == frame)
				{
					continue;
				}

				a_gauge_info[i].rootRect	= frame.gameObject.GetComponent<RectTransform>();

				// 上記フレームから子供のゲージを取得 ( フォーマット : GaugeTail + x n回 )
				Transform gauge = frame.FindChild( "gauge_" + type.ToString() );

				a_gauge_info[i].barRect	= gauge.gameObject.GetComponent<RectTransform>();

				// Indices 0 and 1 are hp and op, the only gauges that get an animation overlay.
				if (i == 0 || i == 1)
				{
					Transform anime = frame.FindChild("gauge_anime_" + type.ToString());
					GameObject gobj_anime = anime.gameObject;
					a_gauge_info[i].rect_trans_anime = gobj_anime.GetComponent<RectTransform>();
					a_gauge_info[i].image_anime = gobj_anime.GetComponent<Image>();
				}

				// ゲージ値初期化
				SetGaugeVal(type, 50);
			}

			// Lvテキスト
			GameObject	lv_text	= gobj_status_root.transform.FindChild( path_lv_num ).gameObject;
			
			text_lv	= lv_text.GetComponent<Text>();

			// EXP Circle Image
			Transform exp_gauge = gobj_status_root.transform.FindChild(path_exp_gauge);
			exp_circle = exp_gauge.gameObject.GetComponent<UnityEngine.UI.Image>();

			// Level Up Filter
			GameObject filter_gauge = gobj_status_root.transform.FindChild(path_filter_gauge).gameObject;
			GameObject filter_level = gobj_status_root.transform.FindChild(path_filter_level).gameObject;
			// The effect receives the two filter objects and calls on_levelup_effect_finish when
			// its hide phase ends.
			level_up_effect = new StatusBarLevelUpEffect(filter_gauge, filter_level, on_levelup_effect_finish);
		}

			// This changes the stored value from -1 to 0, so the circle starts at its minimum fill
			// of 0.125.
			expGaugeValue = 0;
	}

	public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
	{
		// Stores the handler that dispPlayerLevel and Update check for visibility, and returns the
		// status root.
		visible_handler = _visible_handler;
		return gobj_status_root;
	}

	private GameObject gobj_status_root;
	private VisibleHandler visible_handler;

	void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

		UIManager.SetRectTransformPos( gobj_status_root , pos_status );

		if( null != gobj_status_root )
		{
			Vector3 anchor	= UIManager.AnchorPosition( AnchorHoriz.Left , AnchorVert.Top );
			gobj_status_root.transform.localPosition = anchor;
		}
	}

	private void Update()
	{
		// The dirty flag is set only when a handler exists, so visible_handler is non-null
		// whenever it is read here.
		if (b_is_level_disp_dirty && visible_handler.isVisibleSet)
		{
			update_level_disp_impl();
			b_is_level_disp_dirty = false;
		}

		// The effect is updated first, so a finish callback in this frame updates the level and
		// EXP before the gauges animate.
		level_up_effect.Update();
		gaugeAnimeUpdate();
	}

	/// <summary>
	/// ゲージ演出
	/// </summary>
	private void gaugeAnimeUpdate()
	{
		for( int n = 0 ; n < a_gauge_info.Length; n++)
		{
			GaugeType type = (GaugeType)n;
			gaugeAnimeUpdate(ref a_gauge_info[(int)type], type);
		}
	}

	/// <summary>
	/// ゲージ演出
	/// </summary>
	private void gaugeAnimeUpdate(ref GaugeInfo _info , GaugeType _type)
	{
		if (_info.gauge_anime)
		{
			_info.gauge_anime_frame ++;
			
			// Timing counts frames, not seconds, so the animation's length on screen depends on
			// the frame rate.
			float AnimeTime		= 30.0f; // 30フレーム

			float TimeStamp		= 0.0f;  // 時間ずらし演出

			// A falling hp gauge waits 15 frames before moving, which makes the whole animation 45
			// frames.
			if (_type == GaugeType.hp)
			{
				if(_info.gauge_anime_val_start > _info.gauge_anime_val_end)
				{
					TimeStamp = 15.0f;
				}
			}

			// At the end, the overlay is hidden and the bar gets its final width, or is hidden at
			// zero.
			if (_info.gauge_anime_frame >= AnimeTime + TimeStamp )
			{
				// 演出終了
				_info.gauge_anime = false;

				if(null != _info.rect_trans_anime)
				{
					_info.rect_trans_anime.gameObject.SetActive(false);
				}

				if (_info.gauge_val == 0)
				{
					_info.barRect.gameObject.SetActive(false);

				}
				else
				{
					_info.barRect.gameObject.SetActive(true);
					_info.barRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GAUGE_SIZE_MAX * _info.gauge_val * 0.01f);
				}

				return;
			}

			// 演出中

			if(null != _info.rect_trans_anime &&
				null != _info.image_anime)
			{
				// 固定値

				RectTransform anime = (_info.gauge_anime_val_end - _info.gauge_anime_val_start) > 0 ? _info.rect_trans_anime : _info.barRect;
				
				anime.gameObject.SetActive(true);

				// One rect holds the end value: the overlay when the value rises, the bar when it
				// falls or is unchanged.
				anime.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GAUGE_SIZE_MAX * _info.gauge_anime_val_end * 0.01f);

				// 滑らかに動く値

				RectTransform anime2 = (_info.gauge_anime_val_end - _info.gauge_anime_val_start) < 0 ? _info.rect_trans_anime : _info.barRect;

				// During the hp delay t is zero or negative, so v stays 0 and the moving rect
				// stays at the start value.
				float t = _info.gauge_anime_frame - TimeStamp;

				float v = 0.0f;

				// 演出の滑らかさパラメータ
				if( t > 0)
				{
					// This is the sine of 3t degrees: t = 15 gives about 0.707 and t = 30 gives 1,
					// so the motion slows as it nears the end.
					v = Mathf.Sin ( t * 90.0f / 30.0f * (Mathf.PI / 180.0f) );
				}

				// Example: from 80 to 40 at t = 15, val is 80 - 40 * 0.707, about 51.7, which
				// gives a width of about 386.
				float val	= _info.gauge_anime_val_start + ( ( (_info.gauge_anime_val_end - _info.gauge_anime_val_start) * v) );

				anime2.gameObject.SetActive(true);

				//演出値
				anime2.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GAUGE_SIZE_MAX * val * 0.01f);

				//tをみてオブジェクトに応じて色をかえていく。

				int c = 255;
				// On a falling hp gauge, c is 255 times (frame % 4), so every fourth frame it is 0
				// and the overlay's RGB turns black.
				if( _type == GaugeType.hp )
				{
					if(_info.gauge_anime_val_start > _info.gauge_anime_val_end)
					{
						c = 255 * (_info.gauge_anime_frame % 4);
					}	
				}

				// The overlay's current alpha is kept; only RGB changes.
				Color colore = new Color( c,c,c, _info.image_anime.color.a); 

				_info.image_anime.color = colore;
			}
		}
	}

	/// <summary>
	/// レベルアップ演出を開始する。
	/// </summary>
	public void LevelUp(int _next_level)
	{
		// Both saves and the fill to 100 happen before Play, because the expGaugeValue setter only
		// stores the value while the effect is playing.
		next_level = _next_level;
		next_gauge_value = exp_gauge_value;
		expGaugeValue = 100;
		level_up_effect.Play();
	}

	private void on_levelup_effect_finish()
	{
		// The effect sets its type to None before calling this, so isPlaying is false and both
		// setters apply their values directly.
		dispPlayerLevel = next_level;
		expGaugeValue = next_gauge_value;
	}

	// EXP Circle Image 用.
	private UnityEngine.UI.Image exp_circle;

	// レベルUP演出
	private StatusBarLevelUpEffect level_up_effect;
	private int next_level;
	private int next_gauge_value;
}

/// <summary>
/// ステータスバーのレベルアップ演出.
/// </summary>
public class StatusBarLevelUpEffect
{
    /// <summary> アニメーションの種類. </summary>
	private enum AnimationType
	{
		/// <summary>
		/// Play starts Show; Show moves to Hide, and Hide moves to None, which is the idle state.
		/// </summary>
		Show = 0,
		Hide = 1,
		None = 2,
    }

	public delegate void LevelUpFinishCallback();

	// オブジェクト名関連 ======

	/// <summary>
	/// ゲージ演出用のフィルター.
	/// </summary>
	private const string FILTER_GAUGE_NAME = "filter_gauge";
	/// <summary>
	/// レベル演出用のフィルタ.
	/// </summary>
	private const string FILTER_LEVEL_NAME = "filter_level";

	
	// 定数定義 =========
	/// <summary>
	/// ゲージ演出の目標カラー. RGBA( 255, 205,   0, 255 )
	/// </summary>
	private static readonly Color GAUGE_GOAL_COLOR 			= new Color32(255, 205,   0, 255 );
	/// <summary>
	/// レベル演出の開始カラー. RGBA(   9,  53, 103, 128 )
	/// </summary>
	private static readonly Color EFFECT_LEVEL_START_COLOR 	= new Color32(9,  53, 103, 128 );
	/// <summary>
	/// レベル演出の目標カラー. RGBA(  88, 105,  12, 128 )
	/// </summary>
	private static readonly Color EFFECT_LEVEL_GOAL_COLOR 	= new Color32( 88, 105,  12, 128 );

	// 縁取りの色.
	private static readonly Color GRADATION_LEVEL_COLOR = new Color32(0xFF, 0x00, 0xC3, 0x00);

	/// <summary>
	/// 演出の時間.
	/// </summary>
	private const float EFFECT_TIME = 1f;

	// UI関連 ======

	/// <summary>
	/// Damage Filter Image.
	/// </summary>
	private Image image_filter_gauge;
	/// <summary>
	/// Effect Filter Image.
	/// </summary>
	private Image image_filter_level;
	/// <summary>
	/// 縁取りフィルター.
	/// </summary>
	private OutlineAndGradation gradation_filter_level;

	// アニメーション関連 ======

	/// <summary>
	/// 演出する時間.
	/// </summary>
	private float current_time = 0.0f;
	/// <summary>
	/// 演出の種類.
	/// </summary>
	private AnimationType animation_type = AnimationType.None;
	/// <summary>
	/// 演出終了後に呼び出すコールバック関数.
	/// </summary>
	private LevelUpFinishCallback finish_callback = null;

	// Method（全域）

	public bool isPlaying { get { return animation_type != StatusBarLevelUpEffect.AnimationType.None; } }

	/// <summary>
	/// 生成関数.
	/// </summary>
	public StatusBarLevelUpEffect(GameObject _gobj_filter_gauge, GameObject _gobj_filter_level, LevelUpFinishCallback _finish_callback)
	{
		image_filter_gauge = _gobj_filter_gauge.GetComponent<Image>();

		image_filter_level = _gobj_filter_level.GetComponent<Image>();

		gradation_filter_level = _gobj_filter_level.GetComponent<OutlineAndGradation>();
		gradation_filter_level.gradationColor = GRADATION_LEVEL_COLOR;

		finish_callback = _finish_callback;

		// Both filters stay hidden until Play activates them.
		image_filter_gauge.gameObject.SetActive( false );
		image_filter_level.gameObject.SetActive( false );
		animation_type = AnimationType.None;
	}

	/// <summary>
	/// 更新関数.
	/// </summary>
	public void Update()
	{
		switch ( animation_type )
		{
			case AnimationType.Show:
				update_show_animation();
				break;
			case AnimationType.Hide:
				update_hide_animation();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 演出表示の更新.
	/// </summary>
	private void update_show_animation()
	{
		// This timing uses Time.deltaTime, so it counts seconds, unlike the frame-counted gauges.
		current_time += Time.deltaTime;
		
		// Show takes the gauge filter from black toward GAUGE_GOAL_COLOR, the level filter from
		// clear to black, and the outline from the start color to the goal color.
		Color color = Interpolator.ColorInterpolation( Color.black, GAUGE_GOAL_COLOR, current_time, EFFECT_TIME );
		image_filter_gauge.color = color;

		color = Interpolator.ColorInterpolation( Color.clear, Color.black, current_time, EFFECT_TIME );
		image_filter_level.color = color;

		Color gadation_color = Interpolator.ColorInterpolation( EFFECT_LEVEL_START_COLOR, EFFECT_LEVEL_GOAL_COLOR, current_time, EFFECT_TIME );
		gradation_filter_level.effectColor = gadation_color;

		// After EFFECT_TIME, the effect switches to Hide with the timer reset, so the full effect
		// takes two periods.
		if(current_time >= EFFECT_TIME)
		{
			current_time = 0f;
			animation_type = AnimationType.Hide;
		}
	}

	/// <summary>
	/// 演出終了表示の更新.
	/// </summary>
	private void update_hide_animation()
	{
		current_time += Time.deltaTime;

		// Hide runs the same three blends in reverse.
		Color color = Interpolator.ColorInterpolation(GAUGE_GOAL_COLOR, Color.black, current_time, EFFECT_TIME);
		image_filter_gauge.color = color;

		color = Interpolator.ColorInterpolation(Color.black, Color.clear, current_time, EFFECT_TIME);
		image_filter_level.color = color;

		Color gadation_color = Interpolator.ColorInterpolation(EFFECT_LEVEL_GOAL_COLOR, EFFECT_LEVEL_START_COLOR, current_time, EFFECT_TIME);
		gradation_filter_level.effectColor = gadation_color;

		if (current_time >= EFFECT_TIME)
		{
			current_time = 0f;
			// The type is set to None before the callback runs, so isPlaying already reads false
			// inside the callback.
			animation_type = AnimationType.None;
			image_filter_gauge.gameObject.SetActive(false);
			image_filter_level.gameObject.SetActive(false);

			if (finish_callback != null)
			{
				finish_callback();
			}
		}
	}

	/// <summary>
	/// Calling Play always restarts from the start of Show, even while the effect is already
	/// playing.
	/// </summary>
	public void Play()
	{
		current_time = 0f;
		animation_type = AnimationType.Show;
		image_filter_gauge.gameObject.SetActive(true);
		image_filter_level.gameObject.SetActive(true);
	}
}
