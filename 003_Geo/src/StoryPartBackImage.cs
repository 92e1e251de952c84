/*
 * Owns one full-screen background Image and queues fade, move and scale requests for it. SetSprite
 * swaps the picture and may queue a fade-in. SetMoveAnimation and SetScaleAnimation queue the
 * other two channels. ExecuteAnimation merges whatever is queued into one UIAnimationController
 * run and then clears the queue. isAnimationEnd and ForceAnimationEnd read or finish that run.
 * Queued work does nothing until ExecuteAnimation is called.
 */
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------
/// <summary>
/// 物語1パートの背景処理 
/// </summary>
//--------------------------------------------------------------
public class StoryPartBackImage {

	// --------------------------------------------------------- //
	// 外部設定用変数
	// --------------------------------------------------------- //

	private readonly Color32 color_white			= new Color32( 255 , 255 , 255 , 255 );
	/// <summary>
	/// White with zero alpha, so a fade from here to color_white changes only opacity.
	/// </summary>
	private readonly Color32 color_clear			= new Color32( 255 , 255 , 255 , 0   );

	private Vector2 move_target			= Vector2.zero;

	// 背景オブジェクト名
	private const string obj_name = "BackImage";
	// --------------------------------------------------------- //
	// データ格納用変数
	// --------------------------------------------------------- //
	private Image image_back;			// バック画像
	/// <summary>
	/// Drives every queued animation on the background node; it is created in the constructor
	/// together with the Image.
	/// </summary>
	private UIAnimationController anim_controller;

	/// <summary>
	/// Shared duration for the next ExecuteAnimation call. Move and scale requests keep the longest
	/// time asked for, while SetSprite overwrites it with its fade time.
	/// </summary>
	private float stack_animation_time;
	private bool do_fade;
	private bool do_scale;
	private float scale_target;
	private bool do_move;



	//=========================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//=========================================================
	public StoryPartBackImage( GameObject _root ) {
		GameObject back_node = new GameObject();
		back_node.name		= obj_name;
		image_back			= back_node.AddComponent<Image>();
		image_back.rectTransform.pivot			= new Vector2( 0.5f , 0.5f );
		// 最背面につける
		back_node.transform.SetParent( _root.transform );
		image_back.rectTransform.anchoredPosition	= Vector2.zero;
		image_back.rectTransform.localScale			= Vector3.one;
		// 1920 by 1920 around a centered pivot, the same square the margin bars and the
		// next-button filter use.
		image_back.rectTransform.sizeDelta			= new Vector2( 1920 , 1920 );

		anim_controller = back_node.AddComponent<UIAnimationController>();
	}


	//=========================================================
	/// <summary>
	/// 終わったかどうか
	/// </summary>
	//=========================================================
	public bool isAnimationEnd {
		get {
			if( null == anim_controller ) {
				// With no controller there is nothing to wait for, so the background counts as
				// finished.
				return true;
			}
			return anim_controller.is_end;
		}
	}



	//=========================================================
	/// <summary>
	/// 画像のセット
	/// </summary>
	//=========================================================
	public void SetSprite( Sprite _sp , float _fade_time ) {
		// Stops any running animation so it cannot keep moving or fading the new sprite.
		anim_controller.Stop();

		image_back.rectTransform.anchoredPosition	= Vector2.zero;
		image_back.rectTransform.localScale			= Vector3.one;

		// 消しておく
		image_back.color				= color_clear;

		// スプライトをセット
		image_back.sprite				= _sp;

		// 前に持ってくる
		image_back.transform.SetAsLastSibling();

		// A zero or negative fade time shows the sprite at once. A positive one leaves it
		// transparent until ExecuteAnimation fades it in.
		if( _fade_time <= 0 ) {
			// フェードを行わない
			image_back.color			= color_white;
		}
		else {
			// 画像をホワイトに
			this.do_fade			= true;
			this.stack_animation_time	= _fade_time;
		}
	}

	public void SetMoveAnimation( Vector2 _target_pos , float _time ) {
		this.do_move				= true;
		this.move_target			= _target_pos;

		// Several requests run as one animation, so the longest requested time wins. For example,
		// move 0.5 s and scale 1.2 s both run over 1.2 s.
		if( this.stack_animation_time < _time ) {
			this.stack_animation_time	= _time;
		}
	}
	public void SetScaleAnimation( float _target_scale , float _time ) {
		this.do_scale				= true;
		this.scale_target			= _target_scale;
		
		if( this.stack_animation_time < _time ) {
			this.stack_animation_time	= _time;
		}
	}

	public void ExecuteAnimation() {
		// Nothing is queued, so no animation is started and the controller's current run is left
		// alone.
		if( !do_fade && !do_move && !do_scale ) {
			return;
		}

		ParamUIAnimation param = new ParamUIAnimation();
		if( do_fade ) {
			param.SetColorAnimation( color_clear , color_white , InterpolationType.Uniform );
		}

		if( do_move ) {
			// The target is given in units of 960 px, half the 1920 image. When scaling is queued
			// it is also multiplied by the target scale. For example, (0.5, 0) becomes (480, 0),
			// and with scale 2 it becomes (960, 0).
			move_target			*= 960f;

			if( do_scale ) {
				this.move_target	*= this.scale_target;
			}

			param.SetTranslateAnimation( image_back.rectTransform.anchoredPosition , move_target , InterpolationType.Uniform );
		}

		if( do_scale ) {
			// The scale starts from the image's current x/y scale, which SetSprite resets to one.
			Vector2 target_scale = new Vector2( this.image_back.rectTransform.localScale.x , this.image_back.rectTransform.localScale.y );

			param.SetScaleAnimation( target_scale , new Vector2( scale_target , scale_target ) , InterpolationType.Uniform );
		}

		param.SetAnimationTime( this.stack_animation_time );

		anim_controller.RunAnimation( param );


		// The flags and time are cleared after starting the run, so the next batch of requests
		// starts empty.
		this.do_move				= false;

		this.do_scale				= false;

		this.do_fade				= false;

		this.stack_animation_time	= 0;
	}


	public void ForceAnimationEnd() {
		anim_controller.SetToEnd();
	}

}
