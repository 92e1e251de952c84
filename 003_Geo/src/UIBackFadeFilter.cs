/*
 * Dims what lies behind by fading filter_image between clear black and half-opaque black (alpha
 * 128 of 255) over 0.12 s. SetVisible switches the image on and starts the fade. Update switches
 * the image off once a fade to hidden has ended.
 */
using UnityEngine;

public class UIBackFadeFilter : MonoBehaviour {
	[SerializeField] UnityEngine.UI.Image filter_image;
	UIAnimationController animation_controller;
	bool visible;
	const float ANIMATION_TIME = 0.12f;
	readonly Color color_disable_visible = new Color32 (0, 0, 0, 0);
	readonly Color color_enable_visible = new Color32 (0, 0, 0, 128);

	public bool isVisible { get { return visible; } }
	
	void Awake () {
		animation_controller = filter_image.gameObject.GetComponentWithAdd<UIAnimationController> ();
	}
	
	void Start () {
	}
	
	void Update () {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (!visible && filter_image.gameObject.activeSelf && animation_controller.is_end) {
			filter_image.gameObject.SetActive(false);
		}
	}

	public void SetVisibleImmediate (bool _visible) {
		SetVisible (_visible);
		// Starts the same fade, then calls SetToEnd so the final colour applies without waiting.
		animation_controller.SetToEnd ();
	}

	public void SetVisible (bool _visible) {
		visible = _visible;
		ParamUIAnimation param = new ParamUIAnimation ();
		param.SetAnimationTime (ANIMATION_TIME);
		// Each fade starts from the opposite end, not from the current colour: showing goes from
		// alpha 0 to 128, and hiding from 128 to 0.
		Color before_color = _visible ? color_disable_visible : color_enable_visible;
		Color after_color = _visible ? color_enable_visible : color_disable_visible;
		param.SetColorAnimation (before_color, after_color, InterpolationType.EaseOut);

		// The image is switched on even when hiding, so the fade-out can play.
		filter_image.gameObject.SetActive (true);
		animation_controller.RunAnimation (param);
	}
}
