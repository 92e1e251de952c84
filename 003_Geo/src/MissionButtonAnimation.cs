/*
 * Fades a filter object in and out through its CanvasRenderer while a separate blink runs on its
 * Image alpha between 0.6 and 1 over 0.5 seconds. Play starts a 0.2-second fade-in, and Stop
 * starts a 0.2-second fade-out after which the object counts as disabled; both fades share
 * current_time. Update must be called each frame and does nothing while disabled.
 */
using UnityEngine;

/// <summary>
/// フィルターのアニメーションに使用する.
/// </summary>
public class MissionButtonAnimation
{
	private const float animation_time = 0.5f;							// アニメーション時間
	private const float start_alpha = 0.6f;								// 起動時アルファ値
	private const float goal_alpha = 1f;								// 終了時アルファ値
	private const float end_time = 0.2f;								// 決定、キャンセル時の演出

	private BlinkAlphaAnimation alpha_animation;						// 点滅アルファアニメーション
	private CanvasRenderer renderer;									// レンダラー

	private float current_time;											// 現在の時間
	private bool is_start_animation;									// 起動時アニメーション中か
	private bool is_end_animation;										// 終了時アニメーション中か

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionButtonAnimation( GameObject _gobj )
	{
		if( _gobj == null ){
			return;
		}

		gameObject = _gobj;
		renderer = gameObject.GetComponent<CanvasRenderer>();
		
		alpha_animation = new BlinkAlphaAnimation( animation_time );
		alpha_animation.AddAnimationParam( new BlinkAlphaAnimationParam<UnityEngine.UI.Graphic>( gameObject.GetComponent<UnityEngine.UI.Image>(), start_alpha, goal_alpha ));
		
		Init();
	}
	
	// 制御対象のオブジェクト
	public GameObject gameObject { get; private set; }

	// 表示中か
	public bool isEnable { get; private set; }


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		alpha_animation.Init();

		is_start_animation = false;
		is_end_animation = false;
		
		isEnable = false;
		// Init leaves the object invisible at alpha 0 until Play is called.
		renderer.SetAlpha( 0 );
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		if( !isEnable ){
			return;
		}

		// アニメーション
		alpha_animation.UpdateAnimation();

		update_start_animation();

		update_end_animation();
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	private void update_start_animation()
	{
		if( !is_start_animation ){
			return;
		}
		
		current_time += Time.deltaTime;
		
		float alpha = Interpolator.Interpolation( 0, 1f, current_time, end_time );
		
		renderer.SetAlpha( alpha );
		
		if( current_time >= end_time ){
			is_start_animation = false;
		}
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	private void update_end_animation()
	{
		if( !is_end_animation ){
			return;
		}

		current_time += Time.deltaTime;
		
		float alpha = Interpolator.Interpolation( 1f, 0, current_time, end_time );
		
		renderer.SetAlpha( alpha );

		if( current_time >= end_time ){
			// Only the end of the fade-out clears isEnable, which lets Play start again.
			is_end_animation = false;

			// 自身が無効になる
			isEnable = false;
		}
	}

	/// <summary>
	/// 起動
	/// </summary>
	public void Play()
	{
		// Play is ignored while enabled, including during a fade-out, so it cannot restart a
		// fading button until isEnable is cleared.
		if( isEnable ){
			return;
		}

		isEnable = true;

		// 時間をゼロに戻す
		current_time = 0;

		// 開始モードにしてアニメーションさせる
		is_start_animation = true;

		is_end_animation = false;
	}

	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		// Stop cancels a running fade-in and restarts the clock, so the fade-out lasts the full
		// end_time from this moment. If Stop is called while disabled, Update returns early and
		// the pending fade-out is cleared by the next Play.
		current_time = 0;
		
		// 終了アニメーション開始
		is_end_animation = true;

		is_start_animation = false;
	}
}
