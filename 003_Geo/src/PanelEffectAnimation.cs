/*
 * Pulses an Image between scale 0.95 at half alpha and scale 1.05 at full alpha, one second each
 * way. It does this by starting a UIAnimationController run in the opposite direction whenever the
 * previous run reports that it has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEffectAnimation : MonoBehaviour {
	const float anim_time 						= 1.0f;
	UIAnimationController animation_controller	= null;

	Vector2 anim_scale_start				= new Vector2(0.95f, 0.95f);
	Vector2 anim_scale_end					= new Vector2(1.05f, 1.05f);
	Color anim_color_start					= new Color(1.0f, 1.0f, 1.0f, 0.5f);
	Color anim_color_end					= new Color(1.0f, 1.0f, 1.0f, 1.0f);

	bool is_start = true;

	void Awake () {
		// Without an Image the controller is never created, so Update and SetActive do nothing.
		if(null == transform.GetComponent<Image>()) { return; }

		animation_controller = gameObject.GetComponentWithAdd<UIAnimationController>();
		update_effect_anim();
	}

	void Update () {
		if(null != animation_controller && animation_controller.is_end) {
			is_start = !is_start;
			update_effect_anim();
		}
	}

	void update_effect_anim() {
		var param = new ParamUIAnimation();
		param.SetAnimationTime(anim_time);
		if(is_start) {
			param.SetColorAnimation(anim_color_start, anim_color_end, InterpolationType.Linear);
			param.SetScaleAnimation(anim_scale_start, anim_scale_end, InterpolationType.Linear);
		}
		else {
			param.SetColorAnimation(anim_color_end, anim_color_start, InterpolationType.Linear);
			param.SetScaleAnimation(anim_scale_end, anim_scale_start, InterpolationType.Linear);
		}

		animation_controller.RunAnimation(param);
	}

	/// <summary>
	/// Shows or hides the object that holds the controller; reactivating it restarts the pulse from
	/// the smaller, faded end.
	/// </summary>
	public void SetActive(bool _is_active) {
		if(null == animation_controller) { return; }

		if(animation_controller.gameObject.activeSelf != _is_active) {
			animation_controller.gameObject.SetActive(_is_active);
		}

		if(_is_active) {
			is_start = true;
			update_effect_anim();
		}
	}
}
