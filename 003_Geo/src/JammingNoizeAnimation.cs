/// <summary>
/// ジャミングのノイズのアニメーション
/// </summary>

using UnityEngine;

/// <summary>
/// Scrolls two noise strips downward and wraps them, making a looping jamming effect.
/// </summary>
public class JammingNoizeAnimation : MonoBehaviour {

    // スピード
    private const float move_speed = 400f * -1f;

    // RectTransform のノイズ関連
    [SerializeField]
    private RectTransform rect_noize_1;
    [SerializeField]
    private RectTransform rect_noize_2;

    // 動かすy側の距離
    [SerializeField]
    private float move_height = 200f;

	// 更新
	void Update () {

        if( null == rect_noize_1 || null == rect_noize_2 ) {
            return;
        }

        Vector2 anchor = rect_noize_1.anchoredPosition;
        anchor.y += move_speed * Time.deltaTime;

        // Once a strip passes half the height below its origin, it moves up by a full height. With
        // 200, it wraps at -100 back to +100.
        if( anchor.y < -move_height * 0.5f ) {
            anchor.y += move_height;
        }

        rect_noize_1.anchoredPosition = anchor;



        // Each strip is wrapped on its own, so their relative offset must be set in the scene.
        anchor = rect_noize_2.anchoredPosition;
        anchor.y += move_speed * Time.deltaTime;

        if( anchor.y < -move_height * 0.5f ) {
            anchor.y += move_height;
        }
        rect_noize_2.anchoredPosition = anchor;

	}
}
