/*
 * Blinks a UI Image between two scale and colour endpoints supplied by StartBlink. Each time a
 * UIAnimationController run ends, it swaps the endpoints so the next run plays back the other way.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleBlinkUIAnimation : MonoBehaviour {
	UIAnimationController animation_controller	= null;

	float anim_time						= 0.0f;
	Vector2 anim_scale1					= Vector2.zero;
	Vector2 anim_scale2					= Vector2.zero;
	Color anim_color1					= Color.white;
	Color anim_color2					= Color.white;

	bool start_flg						= false;

	void Awake () {
		if(null == transform.GetComponent<Image>()) { return; }

		animation_controller = gameObject.GetComponentWithAdd<UIAnimationController>();
		// Runs once with the field defaults; StartBlink replaces them and starts the run again.
		update_effect_anim();
	}

	void Update () {
		// The back-and-forth begins only after StartBlink has set start_flg.
		if(false == start_flg) { return; }

		if(null != animation_controller && animation_controller.is_end)
		{
			var temp_col = this.anim_color1;
			anim_color1	= anim_color2;
			anim_color2	= temp_col;

			var temp_scale = this.anim_scale1;
			anim_scale1 = anim_scale2;
			anim_scale2 = temp_scale;

			update_effect_anim();
		}
	}

	void update_effect_anim() {
		var param = new ParamUIAnimation();
		param.SetAnimationTime(anim_time);
		param.SetColorAnimation(anim_color1, anim_color2, InterpolationType.Linear);
		param.SetScaleAnimation(anim_scale1, anim_scale2, InterpolationType.Linear);
		animation_controller.RunAnimation(param);
	}

	/// <summary>
	/// The first run goes from the max values to the min values; for example, the factor menu's
	/// highlight shrinks from 1.1 to 0.7 while turning yellow over 0.8 s.
	/// </summary>
	public void StartBlink(Vector2 _max_scale, Vector2 _min_scale, Color _max_color , Color _min_color, float _animation_time) {
		anim_scale1	= _max_scale;
		anim_scale2	= _min_scale;
		anim_color1	= _max_color;
		anim_color2	= _min_color;
		anim_time	= _animation_time;
		start_flg	= true;

		update_effect_anim();
	}
}
