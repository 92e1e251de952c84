/*
 * Flips a UI panel about its X axis to switch between a blade icon and a gun icon. PlayAnimation
 * picks a target page, resets the clock and enters Move. Update then adds frame time and passes
 * the total to the panel, which samples that target's curve, rotates, swaps icons past the edge-on
 * angle and returns true at the animation time, so the state goes back to Stop. Awake and
 * ForceSetPageType jump straight to the end pose.
 */
using UnityEngine;

public class UIArmsFormChangeAnimation : MonoBehaviour {

    [System.Serializable]
    private class OnePanel {
        public enum TargetPage {
            Blade,
            Gun,
        }

        [SerializeField]
        private RectTransform rect_transform;
        [SerializeField]
        [Tooltip("Y軸の値は360倍します")]
        private AnimationCurve rotation_curve_to_guns;
		[Tooltip("Y軸の値は360倍します")]
		[SerializeField]
        private AnimationCurve rotation_curve_to_blades;
        [SerializeField]
        private GameObject blade_icon;
        [SerializeField]
        private GameObject gun_icon;
        [SerializeField]
        [Tooltip("アニメーションの時間です")]
        private float animation_time = 1.0f;

        /// <summary>
        /// Returns true when finished or when no panel is set. A time past animation_time is
        /// clamped to it, so the final call always samples the curve's end.
        /// </summary>
        public bool UpdateAnimation(TargetPage _type, float _time) {
            if (null == rect_transform) {
                return true;
            }

            bool is_finish = false;
            if (animation_time <= _time) {
                is_finish = true;
                _time = animation_time;
            }

            float rotation_curve_rate = 0.0f;
            switch (_type) {
            case TargetPage.Blade:
                rotation_curve_rate = rotation_curve_to_blades.Evaluate(_time);
                break;
            case TargetPage.Gun:
                rotation_curve_rate = rotation_curve_to_guns.Evaluate(_time);
                break;
            }

            // Curve values count turns, so 0.5 becomes 180 degrees. The remainder is folded into 0
            // to 360, so -0.25 gives -90 and then 270.
            float rotation_deg = rotation_curve_rate * 360.0f;
            float degree = rotation_deg % 360.0f;
            if (degree < 0.0f) {
                degree = 360.0f + degree;
            }

            switch (_type) {
            // For the blade target the icons swap between 0 and 90 or 270 and 360 degrees, and
            // only while the gun icon is still active, so later frames leave them alone.
            case TargetPage.Blade:
				//ガンを表示中かつ、中間地点を超えていたら、アイコン変更。
				if (90.0f >= degree || 270.0f <= degree) {
					if (gun_icon.activeSelf) {
						blade_icon.SetActive(true);
						gun_icon.SetActive(false);
					}
				}
                break;
            // For the gun target the icons swap between 90 and 270 degrees, where the panel's back
            // faces the viewer.
            case TargetPage.Gun:
				//ブレードを表示中かつ、中間地点を超えていたら、アイコン変更。
				if (270.0f >= degree && 90.0f <= degree) {
					if (blade_icon.activeSelf) {
						blade_icon.SetActive(false);
						gun_icon.SetActive(true);
					}
				}
                break;
            }

            rect_transform.localRotation = Quaternion.Euler(degree, 0.0f, 0.0f);

            return is_finish;
        }
        public void ForceChange(TargetPage _page) {
            UpdateAnimation(_page, animation_time);
        }
    };

    private enum AnimationState {
        Stop,
        Move,
    };
    [SerializeField]
    private OnePanel change_panel;

    private AnimationState current_state = AnimationState.Stop;

    private OnePanel.TargetPage target_page;
    private float elapsed_time = 0.0f;

    void Awake() {
        // target_page still holds its default, Blade, here, so the panel starts at the end pose of
        // the blade curve.
        change_panel.ForceChange(target_page);
    }

    void Update () {
        if (AnimationState.Stop == current_state){return;}
        elapsed_time += Time.deltaTime;
        update_animation();
    }

    private void update_animation () {
        bool finished = change_panel.UpdateAnimation(target_page, elapsed_time);
        if (finished) {
            current_state = AnimationState.Stop;
        }
    }

    /// <summary>
    /// Page types other than BLADE and GUN are ignored and leave any running animation untouched.
    /// </summary>
    public void PlayAnimation(UIBtlSpritesManager.PageType _target_page_type) {
        switch (_target_page_type) {
        case UIBtlSpritesManager.PageType.BLADE:
            target_page = OnePanel.TargetPage.Blade;
            break;
        case UIBtlSpritesManager.PageType.GUN:
            target_page = OnePanel.TargetPage.Gun;
            break;
        default:
            return;
        }
        elapsed_time = 0.0f;
        current_state = AnimationState.Move;
        update_animation();
    }
    /// <summary>
    /// An unknown page type keeps the previous target but still snaps to its end pose and stops the
    /// animation.
    /// </summary>
    public void ForceSetPageType(UIBtlSpritesManager.PageType _target_page_type) {
        switch (_target_page_type) {
        case UIBtlSpritesManager.PageType.BLADE:
            target_page = OnePanel.TargetPage.Blade;
            break;
        case UIBtlSpritesManager.PageType.GUN:
            target_page = OnePanel.TargetPage.Gun;
            break;
        default:
            break;
        }
        change_panel.ForceChange(target_page);
        current_state = AnimationState.Stop;
    }

}
